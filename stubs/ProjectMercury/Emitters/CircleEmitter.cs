// Stand-in for the ProjectMercury particle engine (not served by any package registry):
// an emitter that releases particles on a circle around the trigger position.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ProjectMercury.Emitters
{
    public class CircleEmitter : Emitter
    {
        [ContentSerializer(Optional = true)]
        public float Radius { get; set; }

        // True: particles start on the edge of the circle, false: anywhere inside it
        [ContentSerializer(Optional = true)]
        public bool Ring { get; set; }

        // True: particles move outwards from the centre, false: in random directions
        [ContentSerializer(Optional = true)]
        public bool Radiate { get; set; }

        protected override void GenerateOffsetAndDirection(out Vector2 offset, out Vector2 direction)
        {
            Vector2 outward = RandomDirection();
            float distance = Ring ? Radius : Radius * (float)Math.Sqrt(VariableFloat.Random.NextDouble());

            offset = outward * distance;
            direction = Radiate ? outward : RandomDirection();
        }
    }
}
