/*
 * The credits, opened from the main menu's first portal. B or Escape goes back to the main menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace DotDash
{
    class CreditsScreen : GameScreen
    {
        #region Fields

        ContentManager content;
        Texture2D backgroundTexture;
        Texture2D buttonB;

        #endregion

        #region Initialization

        public CreditsScreen()
        {
            // Both transition times are zero, so the screen is fully shown after its first update
            // and ExitScreen removes it at once rather than fading it out.
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }

        public override void LoadContent()
        {
            // The manager is created only on the first load and reused afterwards; UnloadContent
            // releases everything it loaded.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            backgroundTexture = content.Load<Texture2D>("Backgrounds/Screens/CreditsBG");
            buttonB = content.Load<Texture2D>("Sprites/GUI/ButtonB");

            ScreenManager.TimerSystem.ResetElapsedTime();
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        #endregion

        #region Update and Draw

        public override void HandleInput(InputState input)
        {
            PlayerIndex player;

            if (input.IsMenuCancel(ControllingPlayerOne, out player))
            {
                // The credits leave first and the main menu is added straight after, with the same
                // controlling player; because the off time is zero, the credits are already gone
                // when the menu arrives.
                ExitScreen();
                ScreenManager.AddScreen(new MainMenuScreen(), ControllingPlayerOne);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Begins the bloom pass before any sprite of this frame is drawn.
            DotDashGame.bloom.BeginDraw();

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();
            spriteBatch.Draw(backgroundTexture, SafeEdge.SAFE_EDGE_RECT, Color.White);
            // Places the B prompt 10 pixels inside the safe right edge, with its bottom on the
            // safe bottom edge. For example, with RIGHT at 1200 and a 64-pixel-wide button, x =
            // 1200 - 10 - 64 = 1126.
            spriteBatch.Draw(buttonB, new Vector2(SafeEdge.RIGHT - 10 - buttonB.Width, SafeEdge.BOTTOM - buttonB.Height), Color.White);
            spriteBatch.End();
        }

        #endregion
    }
}
