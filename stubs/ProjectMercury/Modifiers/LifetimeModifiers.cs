// Stand-in for the ProjectMercury particle engine (not served by any package registry):
// modifiers that set opacity, colour or scale from how far through its term a particle is.
using Microsoft.Xna.Framework;

namespace ProjectMercury.Modifiers
{
    public class OpacityModifier : Modifier
    {
        public float Initial;
        public float Ultimate;

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            particle.Opacity = MathHelper.Lerp(Initial, Ultimate, particle.Age);
        }
    }

    public class OpacityInterpolatorModifier : Modifier
    {
        public float InitialOpacity;
        public float MiddleOpacity;
        public float MiddlePosition;
        public float FinalOpacity;

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            particle.Opacity = Interpolate(InitialOpacity, MiddleOpacity, MiddlePosition, FinalOpacity, particle.Age);
        }
    }

    public class ColourModifier : Modifier
    {
        public Vector3 InitialColour;
        public Vector3 UltimateColour;

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            particle.Colour = Vector3.Lerp(InitialColour, UltimateColour, particle.Age);
        }
    }

    public class ColourInterpolatorModifier : Modifier
    {
        public Vector3 InitialColour;
        public Vector3 MiddleColour;
        public float MiddlePosition;
        public Vector3 FinalColour;

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            particle.Colour = Interpolate(InitialColour, MiddleColour, MiddlePosition, FinalColour, particle.Age);
        }
    }

    public class ScaleInterpolatorModifier : Modifier
    {
        public float InitialScale;
        public float MiddleScale;
        public float MiddlePosition;
        public float FinalScale;

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            particle.Scale = Interpolate(InitialScale, MiddleScale, MiddlePosition, FinalScale, particle.Age);
        }
    }
}
