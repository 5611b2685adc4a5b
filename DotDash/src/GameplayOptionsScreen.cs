/*
 * Runs a two-row options screen where player one picks music or sound-effect volume with up/down,
 * moves it with left/right, and sees each volume drawn as a row of bar segments. HandleInput
 * passes player one's input to HandlePlayerInput, which handles B and Y first and then calls
 * ChangeSetting before AlterSetting, so the row chosen in a poll is the one whose slider moves in
 * that same poll. The volumes live in the shared static Audio class and are pushed to the matching
 * audio engine category on each step. Draw reads them back every frame, so it never keeps a copy
 * of its own.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace DotDash
{
    /// <summary>
    /// Pressing B saves the options and leaves, and pressing Y leaves for the controls screen;
    /// apart from these, currentSetting and m_Option together pick which volume left/right changes.
    /// </summary>
    class GameplayOptionsScreen : GameScreen
    {
        #region Constant Fields

        const string BACK_EFFECT = "BackEffect";
        const string ACCEPT_EFFECT = "AcceptEffect";
        /// <summary>
        /// Bounds for currentSetting, where 1 is the music row and 2 the sound-effects row;
        /// ChangeSetting clamps to them and does not wrap around.
        /// </summary>
        const int MIN = 1;
        const int MAX = 2;
        /// <summary>
        /// Cue name played on every up/down press and every sound-effect volume step.
        /// </summary>
        const string SCROLL_EFFECT = "Menu";

        #endregion

        #region Fields

        ContentManager content;
        /// <summary>
        /// Elapsed-time accumulator passed by ref to DelayTimer in ScreenSaver.
        /// </summary>
        float timeNow;
        Texture2D background;
        bool m_IsExit;

        /// <summary>
        /// Row that left/right acts on; LoadContent sets it to MUSIC to match currentSetting
        /// starting at MIN, and ChangeSetting rewrites it from currentSetting on every input poll.
        /// </summary>
        Option m_Option;

        // Main screen textures.
        Texture2D statTexture;

        Texture2D buttonB;
        Texture2D buttonY;
        Texture2D indicator;
        /// <summary>
        /// Written only by AlterSetting, so it stays at Vector2.Zero until the first input poll.
        /// </summary>
        Vector2 indicatorPosition;

        // Menu choice information.
        int currentSetting = MIN;

        // Difficulty level options.
        public static int Difficulty = 1;
        public static bool FriendlyFire = false;

        #endregion

        #region Initialisation

        /// <summary>
        /// Zero transition times, so the screen appears and leaves without a transition.
        /// </summary>
        public GameplayOptionsScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }
        #endregion

        #region Loading and Unloading Content
        public override void LoadContent()
        {
            if (content == null)
            {
                // Created only once, so calling LoadContent again reuses the same manager.
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            // Load Graphics
            background = content.Load<Texture2D>("Backgrounds/Screens/CreditsBG");

            // Loading menu background image.
            background = content.Load<Texture2D>("Backgrounds/Screens/background");

            statTexture = content.Load<Texture2D>("Sprites/StatBar");

            m_Option = Option.MUSIC;

            buttonB = content.Load<Texture2D>("Sprites/GUI/ButtonB");
            buttonY = content.Load<Texture2D>("Sprites/GUI/Controls");
            indicator = content.Load<Texture2D>("Sprites/GUI/Options_Indicator");

            ScreenManager.TimerSystem.ResetElapsedTime();
        }    
        
        /// <summary>
        /// Unloads graphics content for this screen.
        /// </summary>
        public override void UnloadContent()
        {
            // Releases everything loaded through this screen's own content manager.
            content.Unload();
        }
        #endregion

        #region Updating and Drawing
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Always passes false for coveredByOtherScreen, whatever the caller supplied.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            // The bloom pass is started before the sprite batch opens.
            DotDashGame.bloom.BeginDraw();
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            Rectangle screenPos = SafeEdge.SAFE_EDGE_RECT;
            Vector2 centerScreen = new Vector2(screenPos.Center.X, SafeEdge.SAFE_EDGE_RECT.Center.Y);

            spriteBatch.Begin();

            // Draw volume information.
            decimal num = new decimal(Audio.MusicVolume * 100);
            // Rounding to one decimal removes float error left by repeated 0.1 steps: 70.00001
            // would become 7.000001 after the division and draw an eighth segment, but rounded it
            // is 70.0, then 7, and the loop draws exactly 7 segments, 20 px apart, starting 100 px
            // right of centre.
            num = decimal.Round(num, 1);
            // Update statbar with music counter.
            num = num / 10;

            for (int i = 0; i < num; i++)
            {
                // Draw stat bar elements.
                spriteBatch.Draw(statTexture, new Vector2(centerScreen.X + 100 + (i * 20), centerScreen.Y - 35), Color.White);
            }

            // Draw Volume Text.
            spriteBatch.DrawString(ScreenManager.GameFont, "Music Volume :", new Vector2(centerScreen.X - 250, centerScreen.Y - 40), Color.White);
            // The black copy is drawn after the white one and 2 px down-right, so it lies on top
            // of the white text.
            spriteBatch.DrawString(ScreenManager.GameFont, "Music Volume :", new Vector2(centerScreen.X - 250, centerScreen.Y - 40) + Vector2.One * 2, Color.Black);

            decimal num2 = new decimal(Audio.EffectsVolume * 100);
            num2 = decimal.Round(num2, 1);
            // Update statbar with SFX counter.
            num2 = num2 / 10;

            // Same segment count as the music row, drawn 50 px lower.
            for (int i = 0; i < num2; i++)
            {
                // Draw stat bar elements.
                spriteBatch.Draw(statTexture, new Vector2(centerScreen.X + 100 + (i * 20), centerScreen.Y + 15), Color.White);
            }

            // Draw Volume Text.
            spriteBatch.DrawString(ScreenManager.GameFont, "SFX Volume   :", new Vector2(centerScreen.X - 250, centerScreen.Y + 20), Color.White);
            spriteBatch.DrawString(ScreenManager.GameFont, "SFX Volume   :", new Vector2(centerScreen.X - 250, centerScreen.Y + 20) + Vector2.One * 2, Color.Black);

            // B prompt at the bottom right and controls prompt at the bottom left; both are lifted
            // by buttonB's height, so the two share a baseline.
            spriteBatch.Draw(buttonB, new Vector2(SafeEdge.RIGHT - 10 - buttonB.Width, SafeEdge.BOTTOM - buttonB.Height), Color.White);
            spriteBatch.Draw(buttonY, new Vector2(SafeEdge.LEFT + 10, SafeEdge.BOTTOM - buttonB.Height), Color.White);

            // Draw Indicator showing option to move the slider bar.
            spriteBatch.Draw(indicator, indicatorPosition, Color.White);

            spriteBatch.End();
        }   
         
        #endregion

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        { 
            #region Validate Parameters

            // A null input state is rejected before anything reads from it.
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            #endregion

            #region Poll for Player Input

            // Only player one's input is handled; with no controlling player one, the screen
            // ignores all input.
            if (ControllingPlayerOne != null)
            {
                HandlePlayerInput(input, ControllingPlayerOne.Value);
            }
            #endregion
        }

        /// <summary>
        /// Handles user requests to "back out" from the options screen.
        /// </summary>
        bool HandlePlayerInput(InputState input, PlayerIndex playerIndex)
        {
            #region Get Player Data for Input
            KeyboardState currentKeyboardState = input.CurrentKeyboardStates[(int)playerIndex];
            GamePadState currentGamePadState = input.CurrentGamePadStates[(int)playerIndex];
            #endregion

            #region Back

            // The out argument overwrites playerIndex with the player who pressed. Leaving with B
            // saves the current options; leaving with Y does not.
            if (input.IsNewButtonPress(Buttons.B, playerIndex, out playerIndex))
            {
                ExitScreen();

                // Save gameplay options.
                GlobalSaveDevice.SaveOptions();
            }

            // Replaces this screen with the controls screen for player one.
            if (input.IsNewButtonPress(Buttons.Y, playerIndex, out playerIndex))
            {
                ExitScreen();
                ScreenManager.AddScreen(new InGameControlsScreen(), ControllingPlayerOne);
            }

            #endregion

            // The row change must run before the slider change so that both use the same updated
            // m_Option. Both still run in a poll where B or Y has just requested exit.
            ChangeSetting(input);
            AlterSetting(input);

            // Always returns true; HandleInput ignores the result.
            return true;
        }

        /// <summary>
        /// Returns whatever DelayTimer reports for timeNow with a delay of 60 and its last argument
        /// true.
        /// </summary>
        private bool ScreenSaver(GameTime pGameTime)
        {
            if (UtilitiesClass.DelayTimer(pGameTime, ref timeNow, 60, true))
            {
                return true;
            }
            return false;
        }

        // Change option variable depending on currently selected option.
        private void AlterSetting(InputState input)
        {
            // Each case moves the indicator 320 px left of centre and 5 px above its row's label
            // (labels sit at -40 and +20, indicators at -45 and +15).
            switch (m_Option)
            {
                case Option.MUSIC:
                    // Update slider for changing music volume.
                    ChangeMusicVolume(input);

                    // Control position of slider indicator.
                    indicatorPosition = new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X - 320, SafeEdge.SAFE_EDGE_RECT.Center.Y - 45);
                    break;

                case Option.SOUND_EFFECTS:
                    // Update slider for changing sound effects volume.
                    ChangeSFXVolume(input);

                    // Control position of slider indicator.
                    indicatorPosition = new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X - 320, SafeEdge.SAFE_EDGE_RECT.Center.Y + 15);
                    break;
            }
        }

        // Control the music volume.
        private void ChangeMusicVolume(InputState input)
        {
            // Left is checked first, so left and right are never both applied in one poll. Each
            // step is 0.1, clamped to 0..1: for example 0.05 - 0.1 = -0.05, which becomes 0.
            if (input.IsMenuLeft(ControllingPlayerOne))
            {
                Audio.MusicVolume -= 0.1f;

                if (Audio.MusicVolume < 0f)
                {
                    Audio.MusicVolume = 0;
                }

                // Update music cue with new volume setting.
                AudioCategory musicCategory = Audio.ZC2AudioEngine.GetCategory("Music");

                // The new level only takes effect once it is set on the engine's "Music" category;
                // changing Audio.MusicVolume alone does not alter playback.
                musicCategory.SetVolume(Audio.MusicVolume);
            }
            else if (input.IsMenuRight(ControllingPlayerOne))
            {
                Audio.MusicVolume += 0.1f;

                if (Audio.MusicVolume > 1)
                {
                    Audio.MusicVolume = 1;
                }

                Audio.ZC2AudioEngine.GetCategory("Music").SetVolume(Audio.MusicVolume);
            }
        }

        // Control the SFX volume.
        private void ChangeSFXVolume(InputState input)
        {
            // Same 0.1 step and 0..1 clamp as the music slider, applied to the "SoundEffects"
            // category.
            if (input.IsMenuLeft(ControllingPlayerOne))
            {
                Audio.EffectsVolume -= 0.1f;

                if (Audio.EffectsVolume < 0f)
                {
                    Audio.EffectsVolume = 0;
                }

                // Update Sound Effects cue with new volume setting.
                AudioCategory soundCategory = Audio.ZC2AudioEngine.GetCategory("SoundEffects");

                soundCategory.SetVolume(Audio.EffectsVolume);

                // The cue plays after the new volume is set, and it also plays when the volume was
                // already at a limit.
                Cue cue = Audio.ZC2SoundBank.GetCue(SCROLL_EFFECT);
                cue.Play();
            }
            else if (input.IsMenuRight(ControllingPlayerOne))
            {
                Audio.EffectsVolume += 0.1f;

                if (Audio.EffectsVolume > 1)
                {
                    Audio.EffectsVolume = 1;
                }

                Audio.ZC2AudioEngine.GetCategory("SoundEffects").SetVolume(Audio.EffectsVolume);

                Cue cue = Audio.ZC2SoundBank.GetCue(SCROLL_EFFECT);
                cue.Play();
            }
        }

        /// <summary>
        /// Down moves to the next row and up to the previous one, clamped to MIN..MAX. The scroll
        /// cue plays even when the clamp leaves the row unchanged.
        /// </summary>
        private void ChangeSetting(InputState input)
        {
            if (input.IsMenuDown(ControllingPlayerOne))
            {
                currentSetting++;
                if (currentSetting > MAX)
                {
                    currentSetting = MAX;
                }

                Cue scrollEffect = Audio.ZC2SoundBank.GetCue(SCROLL_EFFECT);
                scrollEffect.Play();
            }
            else if (input.IsMenuUp(ControllingPlayerOne))
            {
                currentSetting--;

                if (currentSetting < MIN)
                {
                    currentSetting = MIN;
                }

                Cue scrollEffect = Audio.ZC2SoundBank.GetCue(SCROLL_EFFECT);
                scrollEffect.Play();
            }

            // Maps the clamped number onto m_Option; since the clamp keeps it at 1 or 2, one of
            // these two cases always matches.
            switch (currentSetting)
            {
                case 1:
                    m_Option = Option.MUSIC;
                    break;

                case 2:
                    m_Option = Option.SOUND_EFFECTS;
                    break;
            }           
        }

    }
}
