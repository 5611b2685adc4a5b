/*
 * The first screen: the studio logo, shown for a moment. Then the BackgroundScreen, which loads
 * the audio and plays the menu music, and the title screen take its place.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace DotDash
{
    class DORDEVEXLogoScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Seconds the logo stays on screen.
        /// </summary>
        const float LOGO_DELAY = 3.0f;

        ContentManager content;
        Texture2D logoTexture;
        /// <summary>
        /// Accumulator handed to DelayTimer by reference; it starts at zero for each new logo
        /// screen.
        /// </summary>
        float timeNow = 0.0f;

        #endregion

        #region Initialization

        public DORDEVEXLogoScreen()
        {
            // The logo fades in over half a second, because UpdateTransition moves the position by
            // elapsed ms / 500 each frame, about 30 frames at 60 fps. With no off time, ExitScreen
            // removes the screen at once.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            logoTexture = content.Load<Texture2D>("Backgrounds/SplashScreens/DORDEVEXLogo");
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base update must run first, because it advances TransitionPosition, which the
            // fade in Draw reads.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Once DelayTimer returns true for LOGO_DELAY, the logo goes. The background screen is
            // added before the title screen so that it lies beneath it, since screens are drawn
            // bottom-up.
            if (UtilitiesClass.DelayTimer(gameTime, ref timeNow, LOGO_DELAY, true))
            {
                ExitScreen();
                // A null controlling player means input from any pad is read.
                ScreenManager.AddScreen(new BackgroundScreen(), null);
                ScreenManager.AddScreen(new SplashScreen(), null);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            spriteBatch.Begin();
            // The logo is stretched over the whole viewport, not just the safe area; scaling White
            // by TransitionAlpha turns the 0.5 s transition into a fade from transparent to
            // opaque.
            spriteBatch.Draw(logoTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White * TransitionAlpha);
            spriteBatch.End();
        }

        #endregion
    }
}
