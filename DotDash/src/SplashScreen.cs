/*
 * The title screen, over the BackgroundScreen. It is where the player sets the safe area: the
 * left stick or d-pad grows or shrinks it and four arrows show its edges, which every later screen
 * lays out inside. Start or A on any pad, or Enter or Space, makes that player the controlling
 * one, opens the save device, loads the saved options, scores and awards, and goes on to the main
 * menu.
 */
using System;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace DotDash
{
    class SplashScreen : GameScreen
    {
        #region Fields

        const string TITLE = "DOT DASH";
        const string PRESS_START = "Press Start";

        ContentManager content;
        Texture2D[] arrows;

        #endregion

        #region Initialization

        public SplashScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            arrows = new Texture2D[]
            {
                content.Load<Texture2D>("Sprites/GUI/ArrowLeft"),
                content.Load<Texture2D>("Sprites/GUI/ArrowRight"),
                content.Load<Texture2D>("Sprites/GUI/ArrowUp"),
                content.Load<Texture2D>("Sprites/GUI/ArrowDown")
            };

            SafeEdge.InitSafeEdge(ScreenManager.GraphicsDevice.Viewport, arrows);

            ScreenManager.TimerSystem.ResetElapsedTime();
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
                SafeEdge.Update(ScreenManager.TimerSystem, ControllingPlayerOne ?? PlayerIndex.One);
            }
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            if (input.IsMenuSelect(null, out playerIndex))
            {
                if (GlobalSaveDevice.SaveDevice == null)
                {
                    GlobalSaveDevice.SaveDevice = new FolderSaveDevice();
                }
                GlobalSaveDevice.InitSaveData();

                ExitScreen();
                ScreenManager.AddScreen(new MainMenuScreen(), playerIndex);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            DotDashGame.bloom.BeginDraw();

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.GameFont;
            Vector2 center = new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X, SafeEdge.SAFE_EDGE_RECT.Center.Y);
            Color color = Color.White * TransitionAlpha;

            // "Press Start" pulses, so the screen is seen to wait.
            float pulse = 0.75f + 0.25f * (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 4);

            spriteBatch.Begin();
            spriteBatch.DrawString(font, TITLE, center - new Vector2(0, 100), color, 0,
                                   font.MeasureString(TITLE) / 2, 2.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, PRESS_START, center + new Vector2(0, 100), color * pulse, 0,
                                   font.MeasureString(PRESS_START) / 2, 1.0f, SpriteEffects.None, 0);
            SafeEdge.Draw(spriteBatch);
            spriteBatch.End();
        }

        #endregion
    }
}
