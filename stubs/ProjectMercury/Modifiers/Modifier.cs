// Stand-in for the ProjectMercury particle engine (not served by any package registry):
// a modifier changes each live particle of an emitter on every update.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ProjectMercury.Modifiers
{
    public abstract class Modifier
    {
        internal abstract void Process(float elapsedSeconds, ref Particle particle);

        // Initial at age 0, middle at middlePosition, final at age 1, linear between
        internal static float Interpolate(float initial, float middle, float middlePosition, float final, float age)
        {
            return Interpolate(new Vector3(initial), new Vector3(middle), middlePosition, new Vector3(final), age).X;
        }

        internal static Vector3 Interpolate(Vector3 initial, Vector3 middle, float middlePosition, Vector3 final, float age)
        {
            if (age < middlePosition)
                return Vector3.Lerp(initial, middle, age / middlePosition);
            if (middlePosition >= 1f)
                return middle;
            return Vector3.Lerp(middle, final, (age - middlePosition) / (1f - middlePosition));
        }
    }

    // The modifiers of one emitter, applied in order
    public class ModifierCollection : List<Modifier>
    {
    }
}
