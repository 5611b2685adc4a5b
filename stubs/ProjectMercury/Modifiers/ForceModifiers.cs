// Stand-in for the ProjectMercury particle engine (not served by any package registry):
// modifiers that change a particle's velocity.
using Microsoft.Xna.Framework;

namespace ProjectMercury.Modifiers
{
    // Slows particles down: the velocity loses DampingCoefficient of itself per second
    public class DampingModifier : Modifier
    {
        public float DampingCoefficient;

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            particle.Velocity -= particle.Velocity * MathHelper.Clamp(DampingCoefficient * elapsedSeconds, 0f, 1f);
        }
    }

    // Accelerates particles by Gravity, in pixels per second per second
    public class LinearGravityModifier : Modifier
    {
        public Vector2 Gravity;

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            particle.Velocity += Gravity * elapsedSeconds;
        }
    }

    // Pulls particles within Radius of Position towards it by Strength pixels per
    // second per second; inside InnerRadius the pull stops so they do not overshoot
    public class RadialGravityModifier : Modifier
    {
        public Vector2 Position;
        public float Radius;
        public float InnerRadius;
        public float Strength;

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            Vector2 toCentre = Position - particle.Position;
            float distance = toCentre.Length();
            if (distance > Radius || distance <= InnerRadius)
                return;

            particle.Velocity += toCentre / distance * Strength * elapsedSeconds;
        }
    }
}
