#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
#endregion  
namespace DotDash
{
    class BackgroundScreen : GameScreen
    {
        private string MENU ="MenuMusic";

        #region Static Variables
        private const int MAX_STAR = 150;
        #endregion

        #region Particle Information
        ContentManager content;
        Texture2D backgroundTexture;
        Texture2D buttonA, buttonB;
        #endregion

        #region Sound Info
        Cue currentCue;
        #endregion

        //Time Info
        public static float timeNow = 0;

        //Background Info
        BackgroundEffect[] starEffect1;
        BackgroundEffect[] starEffect2;
        
        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);         
        }

        public override void LoadContent()
        {
            // Create a new content manager to load content used just by this screen.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            //Load Background Texture
            backgroundTexture = content.Load<Texture2D>("Backgrounds/Screens/background");

            Texture2D starTex = content.Load<Texture2D>("Sprites/MainMenu/Star");

            //Background References
            Vector2 star;

            starEffect1 = new BackgroundEffect[MAX_STAR];
            starEffect2 = new BackgroundEffect[MAX_STAR];

            //Alive Star Animation
            for (int cd = 0; cd < MAX_STAR; cd++)
            {
                star = new Vector2(UtilitiesClass.random.Next(1280), UtilitiesClass.random.Next(720));
                starEffect1[cd] = new BackgroundEffect(starTex, star, new Rectangle(0, 0, 1280, 720), new Rectangle(0, 0, 32, 32));
            }

            //Dead Star Animation
            for (int cd = 0; cd < MAX_STAR; cd++)
            {
                star = new Vector2(UtilitiesClass.random.Next(1280), UtilitiesClass.random.Next(720));
                starEffect2[cd] = new BackgroundEffect(starTex, star, new Rectangle(0, 0, 1280, 720), new Rectangle(32, 0, 32, 32));
            }

            //Load Buttons
            buttonA = content.Load<Texture2D>("Sprites/GUI/ButtonA");
            buttonB = content.Load<Texture2D>("Sprites/GUI/ButtonB");

            Audio.LoadAudio();
            currentCue = Audio.ZC2SoundBank.GetCue(MENU);
            currentCue.Play();

            ScreenManager.TimerSystem.ResetElapsedTime();
        }

        public override void UnloadContent()
        {
            // Unload the screen and its content
            currentCue.Stop(AudioStopOptions.Immediate);
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            DotDashGame.bloom.BeginDraw();
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            spriteBatch.Begin();
            //Just to black out where they never see
            spriteBatch.Draw(backgroundTexture, fullscreen, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha));


            foreach (BackgroundEffect a in starEffect1)
            {
                a.Update(gameTime);
                a.Draw(spriteBatch);

            }

            foreach (BackgroundEffect a in starEffect2)
            {
                a.Update(gameTime);
                a.Draw(spriteBatch);

            }

            spriteBatch.End();
        }

        bool BuyGame()
        {
            // As this game is a trial version, see if the player is in trial
            // mode and show the marketplace so they can purchase the full version.
            bool empty = true;
            try
            {
                if (Guide.IsTrialMode == true)
                {
                    GamePadState currentState = GamePad.GetState((PlayerIndex)ControllingPlayerOne);

                    // Buy the game.
                    if (currentState.Buttons.Y == ButtonState.Pressed)
                    {
                        if (((PlayerIndex)ControllingPlayerOne).CanBuyGame())
                        {
                            Guide.ShowMarketplace(PlayerIndex.One);
                        }
                        else
                        {

                            f_NoRightsToBuy((int)ControllingPlayerOne);

                        }
                    }

                    // Return true because we're still in trial mode.
                    return Guide.IsTrialMode;
                }
            }
            catch
            {
                return empty;
            }

            // As the game is not in trial mode, we return false.
            return false;
        }

        public static void f_NoRightsToBuy(int idx)
        {

            try
            {
                // If the guide is not visible, display the nag screen.
                if (!Guide.IsVisible)
                {
                    Guide.BeginShowMessageBox((PlayerIndex)idx, "Invalid user Profile!",
                        "Player " + (idx + 1) + " the current profile you are using is not a valid profile to make this purchase. \n\nPlease sign in to a valid XBOX Live profile and try again!", new string[] { "Ok" }, 0,
                        MessageBoxIcon.Error, new AsyncCallback(confirmwarning), null);
                }
            }
            catch { }
        }

        private static void confirmwarning(IAsyncResult result)
        {
            try
            {
                Guide.EndShowMessageBox(result);
            }
            catch { }
        }
    }

    public static class PlayerIndexExtensions
    {
        /// <summary>
        /// Determines whether the player can purchase content.
        /// </summary>
        /// <param name="player">The player to check.</param>
        /// <returns>
        /// True if the player is signed in and allowed to purchase non-free content.
        /// </returns>
        public static bool CanBuyGame(this PlayerIndex player)
        {
            SignedInGamer gamer = Gamer.SignedInGamers[player];

            if (gamer == null)
            {
                return false;
            }

            return gamer.Privileges.AllowPurchaseContent;
        }
    }
}
