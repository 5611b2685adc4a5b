using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace DotDash
{
    class InGameControlsScreen : GameScreen
    {
        #region Constants
        private const string BACK_EFFECT = "BackEffect";
        #endregion

        #region Member Variables
        ContentManager content = null;

        // Textures for the background
        private Texture2D backgroundTexture;
        Texture2D buttonB;
        #endregion

        #region Initialization
        public InGameControlsScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }

        /// <summary>
        /// Loads all the screen's content, into temporary RAM space
        /// </summary>
        public override void LoadContent()
        {
            // Initalise the content manager
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            backgroundTexture = content.Load<Texture2D>("Backgrounds/Screens/ControlsBG");
            buttonB = content.Load<Texture2D>("Sprites/GUI/ButtonB");

            ScreenManager.TimerSystem.ResetElapsedTime();
        }

        /// <summary>
        /// Frees the screen's temporary RAM space of all the screen's content
        /// </summary>
        public override void UnloadContent()
        {
            // Clear all the content and free the memory connected to the
            // screen
            content.Unload();
        }
        #endregion

        /// <summary>
        /// Updates the current screen, providing game control logic
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        /// <summary>
        /// Draws the screen, displaying the game world and sprites
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            DotDashGame.bloom.BeginDraw();

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();
                spriteBatch.Draw(this.backgroundTexture, new Rectangle(SafeEdge.LEFT, SafeEdge.TOP,SafeEdge.SAFE_EDGE_RECT.Width,SafeEdge.SAFE_EDGE_RECT.Height), Color.White);
                spriteBatch.Draw(buttonB, new Vector2(SafeEdge.RIGHT - 10 - buttonB.Width, SafeEdge.BOTTOM - buttonB.Height), Color.White);
            spriteBatch.End();
        }
        #region Update Methods
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            if (ControllingPlayerOne != null)
            {
                HandlePlayerInput(input, (PlayerIndex)ControllingPlayerOne);
            }
        }

        private bool HandlePlayerInput(InputState input, PlayerIndex playerIndex)
        {
            KeyboardState keyState = input.CurrentKeyboardStates[(int)playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[(int)playerIndex];

            PlayerIndex player;
            if (input.IsNewButtonPress(Buttons.B,ControllingPlayerOne, out player))
            {
                ExitScreen();
                ScreenManager.AddScreen(new GameplayOptionsScreen(), ControllingPlayerOne);
            }
            return true;
        }
        #endregion
    }
}
