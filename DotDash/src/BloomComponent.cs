/*
 * Post-process that makes the bright parts of the picture glow. A screen calls BeginDraw before
 * drawing, which sends all further drawing of the frame into a full-size scene render target.
 * Draw, which runs after every other component, then takes the scene's bright parts into a
 * half-size target, shrinks them to quarter size, blurs them, and puts the scene and the glow
 * together on the back buffer, following the current BloomSettings.
 *
 * No shaders are used, only render targets, SpriteBatch and blend states:
 * - bright parts: the scene is copied at half size and the threshold subtracted from every
 *   channel (reverse-subtract blending, which stops at 0); what is left is stretched back to the
 *   0 to 1 range by multiplying blends;
 * - blur: shifted copies, weighted along a Gaussian curve, are added up, first across and then
 *   down, on quarter-size targets drawn with linear filtering;
 * - combining: the scene is drawn over the back buffer, darkened where the glow is strong, and
 *   the glow is added on top.
 * Colour saturation cannot be changed this way, so BloomSettings has no saturation values.
 *
 * BeginDraw may be called by several screens in a frame, and more than once by the same screen:
 * only the first call of a frame clears the scene target, so nothing drawn into it is lost. What
 * was drawn on the back buffer before that first call stays there: the back buffer is kept when
 * Draw switches back to it, and the scene is laid over it with alpha blending (the scene target
 * starts the frame transparent). Only the scene target's drawing glows. In a frame in which
 * nobody calls BeginDraw, Draw does nothing and the back buffer is left as it was drawn.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DotDash
{
    public class BloomComponent : DrawableGameComponent
    {
        #region Fields

        /// <summary>
        /// Largest distance, in texels, between two neighbouring samples of the blur. Wider
        /// blurs use more samples rather than wider gaps, so the copies do not show.
        /// </summary>
        private const float MAX_BLUR_STEP = 1.5f;

        private SpriteBatch m_SpriteBatch;

        /// <summary>
        /// A 1x1 white texture, stretched over a whole target to blend a flat colour into it.
        /// </summary>
        private Texture2D m_WhitePixel;

        /// <summary>
        /// Everything drawn after the frame's first BeginDraw, at back buffer size.
        /// </summary>
        private RenderTarget2D m_SceneRenderTarget;

        /// <summary>
        /// The scene's bright parts at half size.
        /// </summary>
        private RenderTarget2D m_HalfRenderTarget;

        /// <summary>
        /// The bright parts at quarter size; the two take turns as source and destination of the
        /// blur, and the first ends up holding the finished glow.
        /// </summary>
        private RenderTarget2D m_QuarterRenderTarget1, m_QuarterRenderTarget2;

        private BloomSettings m_Settings = BloomSettings.PresetSettings[0];

        /// <summary>
        /// True from the frame's first BeginDraw until Draw has used the scene target.
        /// </summary>
        private bool m_IsCapturing;

        /// <summary>
        /// Destination minus source: takes the threshold off every colour channel.
        /// </summary>
        private BlendState m_SubtractBlend = new BlendState
        {
            ColorBlendFunction = BlendFunction.ReverseSubtract,
            ColorSourceBlend = Blend.One,
            ColorDestinationBlend = Blend.One,
            AlphaSourceBlend = Blend.Zero,
            AlphaDestinationBlend = Blend.One
        };

        /// <summary>
        /// Destination times (1 + source): a grey of k makes the target 1 + k times brighter.
        /// </summary>
        private BlendState m_ScaleUpBlend = new BlendState
        {
            ColorSourceBlend = Blend.DestinationColor,
            ColorDestinationBlend = Blend.One,
            AlphaSourceBlend = Blend.Zero,
            AlphaDestinationBlend = Blend.One
        };

        /// <summary>
        /// Destination plus source, leaving the destination's alpha alone.
        /// </summary>
        private BlendState m_AddBlend = new BlendState
        {
            ColorSourceBlend = Blend.One,
            ColorDestinationBlend = Blend.One,
            AlphaSourceBlend = Blend.Zero,
            AlphaDestinationBlend = Blend.One
        };

        /// <summary>
        /// Destination times (1 - source): darkens the picture where the glow is strong.
        /// </summary>
        private BlendState m_DarkenBlend = new BlendState
        {
            ColorSourceBlend = Blend.Zero,
            ColorDestinationBlend = Blend.InverseSourceColor,
            AlphaSourceBlend = Blend.Zero,
            AlphaDestinationBlend = Blend.One
        };

        #endregion

        #region Constructor

        public BloomComponent(Game game)
            : base(game)
        {
            // Draw must come after the screens have drawn the frame. Components with the same
            // DrawOrder draw in the order they were added, which already puts this one after the
            // ScreenManager; the highest DrawOrder makes sure of it.
            DrawOrder = int.MaxValue;
        }

        #endregion

        #region Loading

        protected override void LoadContent()
        {
            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            int width = pp.BackBufferWidth;
            int height = pp.BackBufferHeight;

            m_SpriteBatch = new SpriteBatch(GraphicsDevice);

            m_WhitePixel = new Texture2D(GraphicsDevice, 1, 1);
            m_WhitePixel.SetData(new Color[] { Color.White });

            // PreserveContents, so that setting a target again does not clear it; each pass
            // clears or covers its target itself.
            m_SceneRenderTarget = new RenderTarget2D(GraphicsDevice, width, height, false,
                pp.BackBufferFormat, pp.DepthStencilFormat, 0, RenderTargetUsage.PreserveContents);

            m_HalfRenderTarget = new RenderTarget2D(GraphicsDevice, width / 2, height / 2, false,
                SurfaceFormat.Color, DepthFormat.None, 0, RenderTargetUsage.PreserveContents);

            m_QuarterRenderTarget1 = new RenderTarget2D(GraphicsDevice, width / 4, height / 4, false,
                SurfaceFormat.Color, DepthFormat.None, 0, RenderTargetUsage.PreserveContents);
            m_QuarterRenderTarget2 = new RenderTarget2D(GraphicsDevice, width / 4, height / 4, false,
                SurfaceFormat.Color, DepthFormat.None, 0, RenderTargetUsage.PreserveContents);

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            m_SceneRenderTarget.Dispose();
            m_HalfRenderTarget.Dispose();
            m_QuarterRenderTarget1.Dispose();
            m_QuarterRenderTarget2.Dispose();
            m_WhitePixel.Dispose();
            m_SpriteBatch.Dispose();

            base.UnloadContent();
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Sends the rest of the frame's drawing into the scene target, so that it glows. The
        /// first call of a frame clears the target; later calls leave what it holds.
        /// </summary>
        public void BeginDraw()
        {
            GraphicsDevice.SetRenderTarget(m_SceneRenderTarget);

            if (!m_IsCapturing)
            {
                GraphicsDevice.Clear(Color.Transparent);
                m_IsCapturing = true;
            }
        }

        /// <summary>
        /// Makes the glow from the scene target and puts the scene and the glow on the back
        /// buffer. Does nothing in a frame without a BeginDraw.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (!m_IsCapturing)
            {
                return;
            }
            m_IsCapturing = false;

            float threshold = m_Settings.BloomThreshold;
            float bloomIntensity = m_Settings.BloomIntensity;
            float baseIntensity = m_Settings.BaseIntensity;

            // Bright parts: half-size copy, minus the threshold, stretched back to 0 to 1.
            GraphicsDevice.SetRenderTarget(m_HalfRenderTarget);
            DrawStretched(m_SceneRenderTarget, BlendState.Opaque, Color.White);

            if (threshold > 0)
            {
                DrawStretched(m_WhitePixel, m_SubtractBlend, new Color(new Vector3(threshold)));

                if (threshold < 1)
                {
                    // The blend can at most double the target, so larger factors take more passes.
                    float scale = 1 / (1 - threshold);

                    while (scale > 1 + 1 / 255f)
                    {
                        float step = Math.Min(scale - 1, 1);
                        DrawStretched(m_WhitePixel, m_ScaleUpBlend, new Color(new Vector3(step)));
                        scale /= 1 + step;
                    }
                }
            }

            // Quarter size, then blurred across and down. BlurAmount is given in half-size
            // pixels, which are two quarter-size pixels.
            GraphicsDevice.SetRenderTarget(m_QuarterRenderTarget1);
            DrawStretched(m_HalfRenderTarget, BlendState.Opaque, Color.White);

            float deviation = m_Settings.BlurAmount / 2;
            Blur(m_QuarterRenderTarget1, m_QuarterRenderTarget2, Vector2.UnitX, deviation);
            Blur(m_QuarterRenderTarget2, m_QuarterRenderTarget1, Vector2.UnitY, deviation);

            // Back to the back buffer, keeping what was drawn on it before the first BeginDraw
            // (by default the back buffer is cleared whenever it is set again).
            GraphicsDevice.PresentationParameters.RenderTargetUsage = RenderTargetUsage.PreserveContents;
            GraphicsDevice.SetRenderTarget(null);

            // The scene over the back buffer. Its colours are premultiplied by alpha, as
            // SpriteBatch draws them, so its transparent parts let the back buffer show.
            DrawStretched(m_SceneRenderTarget, BlendState.AlphaBlend, new Color(baseIntensity, baseIntensity, baseIntensity, 1f));

            // Darken by the glow, then add the glow; an intensity above 1 adds it more than once.
            // The darkening stops at an intensity of 1.
            DrawStretched(m_QuarterRenderTarget1, m_DarkenBlend, new Color(new Vector3(Math.Min(bloomIntensity, 1))));

            for (float left = bloomIntensity; left > 0; left -= 1)
            {
                DrawStretched(m_QuarterRenderTarget1, m_AddBlend, new Color(new Vector3(Math.Min(left, 1))));
            }

            base.Draw(gameTime);
        }

        /// <summary>
        /// Draws pTexture over the whole of the current render target, with linear filtering.
        /// </summary>
        private void DrawStretched(Texture2D pTexture, BlendState pBlendState, Color pColour)
        {
            m_SpriteBatch.Begin(SpriteSortMode.Deferred, pBlendState, SamplerState.LinearClamp, null, null);
            m_SpriteBatch.Draw(pTexture, GraphicsDevice.Viewport.Bounds, pColour);
            m_SpriteBatch.End();
        }

        /// <summary>
        /// Blurs pSource into pDestination along pDirection: copies of pSource shifted up to two
        /// deviations either way are added up, each weighted by a Gaussian curve.
        /// </summary>
        private void Blur(RenderTarget2D pSource, RenderTarget2D pDestination, Vector2 pDirection, float pDeviation)
        {
            GraphicsDevice.SetRenderTarget(pDestination);
            GraphicsDevice.Clear(Color.Black);

            int samplesEachSide = (int)Math.Ceiling(2 * pDeviation / MAX_BLUR_STEP);
            float step = 2 * pDeviation / samplesEachSide;

            float total = 0;
            for (int i = -samplesEachSide; i <= samplesEachSide; i++)
            {
                total += Gaussian(i * step, pDeviation);
            }

            m_SpriteBatch.Begin(SpriteSortMode.Deferred, m_AddBlend, SamplerState.LinearClamp, null, null);
            for (int i = -samplesEachSide; i <= samplesEachSide; i++)
            {
                float weight = Gaussian(i * step, pDeviation) / total;
                m_SpriteBatch.Draw(pSource, pDirection * (i * step), new Color(new Vector3(weight)));
            }
            m_SpriteBatch.End();
        }

        /// <summary>
        /// The Gaussian curve's height at pDistance from its middle, 1 in the middle.
        /// </summary>
        private static float Gaussian(float pDistance, float pDeviation)
        {
            return (float)Math.Exp(-(pDistance * pDistance) / (2 * pDeviation * pDeviation));
        }

        #endregion
    }
}
