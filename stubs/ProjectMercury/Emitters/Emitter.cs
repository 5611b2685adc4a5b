// Stand-in for the ProjectMercury particle engine (not served by any package registry):
// an emitter releases particles from a point in random directions and keeps them
// alive for Term seconds while its modifiers act on them.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Modifiers;

namespace ProjectMercury.Emitters
{
    public enum EmitterBlendMode
    {
        Alpha,
        Additive
    }

    public class Emitter
    {
        // Every setting is optional in the effect XML, but present ones must keep this order
        [ContentSerializer(Optional = true)]
        public string Name { get; set; }
        [ContentSerializer(Optional = true)]
        public string ParticleTextureAssetName { get; set; }
        [ContentSerializer(Optional = true)]
        public int Budget { get; set; }
        [ContentSerializer(Optional = true)]
        public float Term { get; set; }
        [ContentSerializer(Optional = true)]
        public EmitterBlendMode BlendMode { get; set; }
        [ContentSerializer(Optional = true)]
        public Vector2 TriggerOffset { get; set; }
        [ContentSerializer(Optional = true)]
        public float MinimumTriggerPeriod { get; set; }
        [ContentSerializer(Optional = true)]
        public Vector3 ReleaseColour { get; set; }
        [ContentSerializer(Optional = true)]
        public VariableFloat ReleaseOpacity { get; set; }
        [ContentSerializer(Optional = true)]
        public int ReleaseQuantity { get; set; }
        [ContentSerializer(Optional = true)]
        public VariableFloat ReleaseRotation { get; set; }
        [ContentSerializer(Optional = true)]
        public VariableFloat ReleaseSpeed { get; set; }
        [ContentSerializer(Optional = true)]
        public VariableFloat ReleaseScale { get; set; }
        [ContentSerializer(Optional = true)]
        public ModifierCollection Modifiers { get; set; }

        internal Texture2D ParticleTexture;
        internal Particle[] Particles;
        int activeCount;
        float clock;
        float lastTriggerTime;
        bool triggered;

        public Emitter()
        {
            Budget = 100;
            Term = 1f;
            ReleaseColour = Vector3.One;
            ReleaseOpacity = new VariableFloat { Value = 1f };
            ReleaseQuantity = 1;
            ReleaseScale = new VariableFloat { Value = 32f };
            Modifiers = new ModifierCollection();
        }

        public int ActiveParticlesCount
        {
            get { return activeCount; }
        }

        // Allocates the particle buffer and forgets any live particles
        public void Initialise()
        {
            Particles = new Particle[Budget];
            activeCount = 0;
            triggered = false;
        }

        public void LoadContent(ContentManager content)
        {
            if (!string.IsNullOrEmpty(ParticleTextureAssetName))
                ParticleTexture = content.Load<Texture2D>(ParticleTextureAssetName);
        }

        // Releases ReleaseQuantity particles, within the budget and no sooner
        // than MinimumTriggerPeriod after the last release
        public void Trigger(Vector2 position)
        {
            if (triggered && clock - lastTriggerTime < MinimumTriggerPeriod)
                return;
            triggered = true;
            lastTriggerTime = clock;

            for (int i = 0; i < ReleaseQuantity && activeCount < Particles.Length; i++)
            {
                Vector2 offset, direction;
                GenerateOffsetAndDirection(out offset, out direction);

                Particle particle = new Particle();
                particle.Position = position + TriggerOffset + offset;
                particle.Velocity = direction * ReleaseSpeed.Sample();
                particle.Colour = ReleaseColour;
                particle.Opacity = ReleaseOpacity.Sample();
                particle.Scale = ReleaseScale.Sample();
                particle.Rotation = ReleaseRotation.Sample();
                Particles[activeCount++] = particle;
            }
        }

        // Where a particle starts relative to the trigger position, and which way it goes
        protected virtual void GenerateOffsetAndDirection(out Vector2 offset, out Vector2 direction)
        {
            offset = Vector2.Zero;
            direction = RandomDirection();
        }

        protected static Vector2 RandomDirection()
        {
            float angle = (float)(VariableFloat.Random.NextDouble() * MathHelper.TwoPi);
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        public void Update(float elapsedSeconds)
        {
            clock += elapsedSeconds;

            int i = 0;
            while (i < activeCount)
            {
                Particles[i].Age += elapsedSeconds / Term;
                if (Particles[i].Age >= 1f)
                {
                    // Expired: move the last live particle into its place
                    Particles[i] = Particles[--activeCount];
                    continue;
                }

                foreach (Modifier modifier in Modifiers)
                    modifier.Process(elapsedSeconds, ref Particles[i]);

                Particles[i].Position += Particles[i].Velocity * elapsedSeconds;
                i++;
            }
        }
    }
}
