// Stand-in for the ProjectMercury particle engine (not served by any package registry):
// draws particles with a SpriteBatch of its own, one batch per emitter so that
// each emitter gets its blend mode.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Emitters;

namespace ProjectMercury.Renderers
{
    public class SpriteBatchRenderer : Renderer
    {
        public IGraphicsDeviceService GraphicsDeviceService { get; set; }

        SpriteBatch spriteBatch;

        public override void LoadContent(ContentManager content)
        {
            spriteBatch = new SpriteBatch(GraphicsDeviceService.GraphicsDevice);
        }

        public override void RenderEffect(ParticleEffect effect, ref Matrix transform)
        {
            foreach (Emitter emitter in effect)
            {
                Texture2D texture = emitter.ParticleTexture;
                if (texture == null || emitter.ActiveParticlesCount == 0)
                    continue;

                // Content textures have premultiplied alpha, so the tint is premultiplied too
                BlendState blend = emitter.BlendMode == EmitterBlendMode.Additive ? BlendState.Additive : BlendState.AlphaBlend;
                Vector2 origin = new Vector2(texture.Width / 2f, texture.Height / 2f);

                spriteBatch.Begin(SpriteSortMode.Deferred, blend, null, null, null, null, transform);
                for (int i = 0; i < emitter.ActiveParticlesCount; i++)
                {
                    Particle particle = emitter.Particles[i];
                    if (particle.Scale <= 0f || particle.Opacity <= 0f)
                        continue;

                    Color colour = new Color(particle.Colour) * MathHelper.Clamp(particle.Opacity, 0f, 1f);
                    spriteBatch.Draw(texture, particle.Position, null, colour, particle.Rotation,
                                     origin, particle.Scale / texture.Width, SpriteEffects.None, 0f);
                }
                spriteBatch.End();
            }
        }
    }
}
