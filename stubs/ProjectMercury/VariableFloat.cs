// Stand-in for the ProjectMercury particle engine (not served by any package registry):
// a float release value with a random variation either side of it.
using System;

namespace ProjectMercury
{
    public struct VariableFloat
    {
        // The value at the centre of the range
        public float Value;

        // How far either side of Value a sample may fall
        public float Variation;

        internal static readonly Random Random = new Random();

        // Returns Value plus or minus up to Variation
        public float Sample()
        {
            return Value + Variation * ((float)Random.NextDouble() * 2f - 1f);
        }
    }
}
