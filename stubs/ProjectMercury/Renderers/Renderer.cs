// Stand-in for the ProjectMercury particle engine (not served by any package registry):
// a renderer draws the live particles of an effect.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ProjectMercury.Renderers
{
    public abstract class Renderer
    {
        public abstract void LoadContent(ContentManager content);

        public void RenderEffect(ParticleEffect effect)
        {
            Matrix transform = Matrix.Identity;
            RenderEffect(effect, ref transform);
        }

        public abstract void RenderEffect(ParticleEffect effect, ref Matrix transform);
    }
}
