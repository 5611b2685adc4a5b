// Stand-in for the ProjectMercury particle engine (not served by any package registry):
// the state of one live particle.
using Microsoft.Xna.Framework;

namespace ProjectMercury
{
    internal struct Particle
    {
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector3 Colour;
        public float Opacity;
        public float Scale;     // size in pixels
        public float Rotation;
        public float Age;       // 0 when released, 1 at the end of the emitter's term
    }
}
