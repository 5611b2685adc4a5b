/*
 * Keeps ten unlock flags and a shared queue of pending pop-ups, shows the unlocked awards on a
 * two-page screen, and animates a pop-up for each queued unlock. InitAwards must run before
 * anything reads the flags, because the array stays null until then. Each static milestone method
 * checks trial mode and its flag, sets the flag once, and pushes one entry onto AchievmentList.
 * DrawAcheivement is called every frame with a sprite batch and takes those entries one at a time.
 * The screen draws flags 0–4 or 5–9 depending on the page chosen with left and right, and B
 * returns to the options screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;


namespace DotDash
{
    class AwardsScreen : GameScreen
    {
        #region Fields

        // Public Fields
        public static List<string> AchievmentList = new List<string>();
        /// <summary>
        /// Unlock flags indexed 0 to 9. Slots 0–4 appear on the first page and 5–9 on the second.
        /// The array is null until InitAwards runs.
        /// </summary>
        public static bool[] Achecivements;
        /// <summary>
        /// True while a pop-up is playing, so DrawAcheivement does not restart the sound and
        /// animation for the next entry.
        /// </summary>
        public static bool ListIsBusy = false;
        public static Vector2 AwardPosition;
        public static Vector2 StartAwardPosition;
        enum AwardType
        {
            AWARDS1,
            AWARDS2
        }
        // Private Fields
        private const string AWARD_EFFECT = "AwardEffect";
        /// <summary>
        /// Limit handed to UtilitiesClass.DelayTimer by the three timed awards.
        /// </summary>
        private const float AWARD_DELAY = 300.0f;

        ContentManager content;
        Texture2D backgroundTexture;
        Texture2D backgroundTexture2;
        Texture2D buttonB;
        /// <summary>
        /// Current page. It starts at AWARDS1 because that is the enum's zero value.
        /// </summary>
        AwardType page;

        /// <summary>
        /// Pop-up animation state shared by every caller of DrawAcheivement. The scale grows while
        /// Hide is false, then holds, then shrinks once slideOff is set; awardTimeNow times the
        /// hold.
        /// </summary>
        static bool slideOff = false;
        
        // Private Fields
        static bool showAward = false;
        static float scale;
        static float awardTimeNow = 0;
        static bool Hide = false;

        Texture2D award;
        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public AwardsScreen()
        {
            // Zero transition times make the screen appear and leave instantly.
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {

            // The screen owns its ContentManager, so UnloadContent releases these textures without
            // touching shared content.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            backgroundTexture = content.Load<Texture2D>("Backgrounds/Screens/AwardsBG1");
            backgroundTexture2 = content.Load<Texture2D>("Backgrounds/Screens/AwardsBG2");

            buttonB = content.Load<Texture2D>("Sprites/GUI/ButtonB");

            award = content.Load<Texture2D>("Sprites/Award");
            ScreenManager.TimerSystem.ResetElapsedTime();
        }


        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
        }

        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the state of the screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passes false for coveredByOtherScreen, so the base update never treats this screen
            // as covered.
            base.Update(gameTime, otherScreenHasFocus, false);
        }


        /// <summary>
        /// Draws the screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            DotDashGame.bloom.BeginDraw();
            SpriteBatch sp = ScreenManager.SpriteBatch;


            sp.Begin();
                // Fixed nudges applied to every award icon: 20 pixels right and 15 pixels up.
                int aOffsetX = 20;
                int aOffsetY = -15;
            if (page == AwardType.AWARDS1)
            {
                sp.Draw(backgroundTexture, new Rectangle(SafeEdge.LEFT, SafeEdge.TOP, SafeEdge.SAFE_EDGE_RECT.Width, SafeEdge.SAFE_EDGE_RECT.Height), Color.White);

                // Each flag has a fixed row, so a locked award leaves a gap. For example, with a
                // 50-pixel-tall icon, flag 2 sits at y = TOP + 180 + 50 × 1.18 × 2 − 15 = TOP +
                // 283, and at x = RIGHT − 380.
                for (int i = 0; i < 5; ++i)
                {
                    if (Achecivements[i])
                    {
                        sp.Draw(award, new Vector2((SafeEdge.RIGHT - 400) + aOffsetX, SafeEdge.TOP + 180 + ((award.Height * 1.18f) * i) + aOffsetY), Color.White);
                    }
                }
            }
            else if (page == AwardType.AWARDS2)
            {
                sp.Draw(backgroundTexture2, new Rectangle(SafeEdge.LEFT, SafeEdge.TOP, SafeEdge.SAFE_EDGE_RECT.Width, SafeEdge.SAFE_EDGE_RECT.Height), Color.White);

                // The second page reuses rows 0–4 by subtracting 5, so flag 7 lands where flag 2
                // does on the first page.
                for (int i = 5; i < 10; ++i)
                {
                    if (Achecivements[i])
                    {
                        sp.Draw(award, new Vector2((SafeEdge.RIGHT - 400) + aOffsetX, SafeEdge.TOP + 180 + ((award.Height * 1.18f) * (i - 5)) + aOffsetY), Color.White);
                    }
                }
            }

            // B-button hint placed 10 pixels in from the right edge and flush with the bottom of
            // the safe area.
            sp.Draw(buttonB, new Vector2(SafeEdge.RIGHT - 10 - buttonB.Width, SafeEdge.BOTTOM - buttonB.Height), Color.White);
            sp.End();
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input) {
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            if (ControllingPlayerOne != null)
                HandlePlayerInput(input, ControllingPlayerOne.Value);
        }

        /// <summary>
        /// Handles user input.
        /// </summary>
        bool HandlePlayerInput(InputState input, PlayerIndex playerIndex) {
            KeyboardState keyboardState = input.CurrentKeyboardStates[(int)playerIndex];
            GamePadState gamepadState = input.CurrentGamePadStates[(int)playerIndex];
            PlayerIndex temp = playerIndex;

            // B closes this screen and opens the options screen for whichever player pressed it,
            // as reported through temp.
            if (input.IsNewButtonPress(Buttons.B, ControllingPlayerOne, out temp))
            {
                ExitScreen();

                ScreenManager.AddScreen(new OptionsScreen(), temp);
            }
            
            // Left and right cycle the two pages with wrap-around. Stepping right from AWARDS2
            // gives 2, which exceeds 1 and wraps to AWARDS1. Stepping left from AWARDS1 gives −1,
            // which wraps to AWARDS2.
            if (input.IsMenuRight(ControllingPlayerOne))
            {
                page += 1;
                if ((int)page > 1)
                    page = AwardType.AWARDS1;
            }
            else if (input.IsMenuLeft(ControllingPlayerOne))
            {
                page -= 1;
                if ((int)page < 0)
                    page = AwardType.AWARDS2;
            }
            // Always true, and HandleInput ignores the result.
            return true;
        }

        #endregion

        /// <summary>
        /// Call every frame between Begin and End on the caller's sprite batch. The pop-up is drawn
        /// centred on positon, which is read again on each call, so the pop-up follows the caller.
        /// </summary>
        public static void DrawAcheivement(SpriteBatch spriteBatch, GameTime gameTime, Vector2 positon)
        {
            StartAwardPosition = AwardPosition = positon;
            if ((AchievmentList != null && AchievmentList.Count > 0))
            {
                // Starting an entry resets the hold timer and scale to zero, sets the busy flag so
                // the entry is not restarted, and plays the sound cue once.
                if ( !ListIsBusy )
                {
                    showAward = true;
                    awardTimeNow = 0;
                    Hide = false;
                    ListIsBusy = true;

                    scale = 0;
                    StartAwardPosition = AwardPosition = positon;
                    Cue cue = Audio.ZC2SoundBank.GetCue(AWARD_EFFECT);
                    cue.Play();
                }
                if (showAward)
                {
                    if (!Hide)
                    {                        
                        // Grows at 5 per second, so a pop-up reaches full size in 0.2 s. At 60
                        // frames per second each frame adds about 0.083, so the scale passes 1 on
                        // the 12th frame and is clamped to 1.
                        scale += 5 * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                        if (scale >= 1)
                        {
                            Hide = true;
                            slideOff = false;
                            scale = 1;
                        }
                    }
                    else
                    {
                        // When UtilitiesClass.DelayTimer returns true for awardTimeNow with the
                        // 2.5 hold, slideOff turns on. It stays on until the next pop-up finishes
                        // growing.
                        if (UtilitiesClass.DelayTimer(gameTime, ref awardTimeNow, 2.5f, true))
                        {
                            slideOff = true;
                        }
                        if (slideOff)
                        {
                            scale -= 5 * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                            // Shrinking back to zero finishes the pop-up. One queue entry is
                            // removed and the busy flag is cleared, so the next call starts the
                            // following entry.
                            if (scale <= 0)
                            {
                                showAward = false;

                                ListIsBusy = false;
                                AchievmentList.Remove(AchievmentList.Last());
                                scale = 0;
                            }
                        }
                    }

                    // Putting the origin at the texture centre makes the pop-up grow and shrink
                    // about positon. Layer depth is 1.
                    spriteBatch.Draw(Textures.AwardImage, AwardPosition, null, Color.White, 0, new Vector2(Textures.AwardImage.Width / 2, Textures.AwardImage.Height / 2), scale, SpriteEffects.None, 1);
                }
            }
        }

        #region Combat Achievements

        /// <summary>
        /// Each milestone method does nothing in trial mode. The flag test means it enqueues at
        /// most one pop-up per award, however often it is called.
        /// </summary>
        public static void AllIAboutTheBenjamins( int score )
        {
            if(Guide.IsTrialMode)//no awards in the trial
                return;

            // A score of at least 1,000,000 unlocks slot 0. GoldDigga uses 5,000,000 for slot 6.
            if ( !Achecivements[0] && score >= 1000000 )
            {
                Achecivements[0] = true;
                AchievmentList.Add("");
            }
        }

        public static void AllIDoIsMultiply( )
        {
            if(Guide.IsTrialMode)//no awards in the trial
                return;

            // No threshold: the first call unlocks slot 1.
            if ( !Achecivements[1] )
            {
                Achecivements[1] = true;
                AchievmentList.Add("");
            }
        }

        public static void BlocksWithCollision1( int count )
        {
            if(Guide.IsTrialMode)//no awards in the trial
                return;

            // A count of 50 unlocks slot 2. BlocksWithCollision2 needs 100 to unlock slot 3.
            if ( count >= 50  && !Achecivements[2] )
            {
                Achecivements[2] = true;
                AchievmentList.Add("");
            }
        }

        public static void BlocksWithCollision2( int count )
        {
            if(Guide.IsTrialMode)//no awards in the trial
                return;

            if ( count >= 100 && !Achecivements[3] )
            {
                Achecivements[3] = true;
                AchievmentList.Add("");
            }
        }

        public static void ComboMaster( int combo )
        {
            if(Guide.IsTrialMode)//no awards in the trial
                return;

            // A combo of 15 unlocks slot 4 on the first page. CombosRUs needs 25 to unlock slot 5
            // on the second page.
            if ( combo >= 15 && !Achecivements[4] )
            {
                Achecivements[4] = true;
                AchievmentList.Add("");
            }
        }

        public static void CombosRUs( int combo )
        {
            if(Guide.IsTrialMode)//no awards in the trial
                return;

            if ( combo >= 25 && !Achecivements[5] )
            {
                Achecivements[5] = true;
                AchievmentList.Add("");
            }
        }

        public static void GoldDigga( int score )
        {
            if(Guide.IsTrialMode)//no awards in the trial
                return;

            if ( !Achecivements[6] && score >= 5000000 )
            {
                Achecivements[6] = true;
                AchievmentList.Add("");
            }
        }

        /// <summary>
        /// The ref parameter hides the static awardTimeNow, so UtilitiesClass.DelayTimer works on
        /// the caller's timer with AWARD_DELAY and leaves the pop-up hold timer alone. InTheZone
        /// and InTime follow the same pattern for slots 8 and 9.
        /// </summary>
        public static void Hunter( GameTime gameTime, ref float awardTimeNow  )
        {
            if(Guide.IsTrialMode)//no awards in the trial
                return;

            if ( !Achecivements[7] && UtilitiesClass.DelayTimer(gameTime, ref awardTimeNow, AWARD_DELAY, true) )
            {
                Achecivements[7] = true;
                AchievmentList.Add("");
            }
        }

        public static void InTheZone( GameTime gameTime, ref float awardTimeNow )
        {
            if(Guide.IsTrialMode)//no awards in the trial
                return;

            if ( !Achecivements[8] && UtilitiesClass.DelayTimer(gameTime, ref awardTimeNow, AWARD_DELAY, true) )
            {
                Achecivements[8] = true;
                AchievmentList.Add("");
            }
        }

        public static void InTime( GameTime gameTime, ref float awardTimeNow  )
        {
            if(Guide.IsTrialMode)//no awards in the trial
                return;

            if ( !Achecivements[9] && UtilitiesClass.DelayTimer(gameTime, ref awardTimeNow, AWARD_DELAY, true) )
            {
                Achecivements[9] = true;
                AchievmentList.Add("");
            }
        }

        #endregion

        /// <summary>
        /// Creates a fresh all-false array, which clears every unlock. It leaves the pending queue
        /// as it is.
        /// </summary>
        public static void InitAwards()
        {
            Achecivements = new bool[10];
            for( int i = 0; i < 10; ++i)
                Achecivements[i] = false;
        }
    }
}
