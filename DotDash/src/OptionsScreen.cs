/*
 * Runs the options menu. Each input pass first checks the buttons that leave for the main menu,
 * awards or controls screens. ChangeSetting then moves a cursor between the two rows, and
 * AlterSetting applies left and right to the chosen volume and places the indicator. Volumes live
 * in Audio's static fields and are pushed to the XACT categories on every step. Draw reads those
 * fields back to draw one bar segment per tenth. Pad B saves the options and sets a flag, and
 * Update leaves only once the save device is not busy.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using DotDash;

namespace DotDash
{
    class OptionsScreen : GameScreen
    {
        #region Constant

        /// <summary>
        /// Bounds for currentSetting. ChangeSetting maps 1 to the music row and 2 to the effects
        /// row.
        /// </summary>
        const int MIN = 1, MAX = 2;
        /// <summary>
        /// The cue played on every cursor move and on every effects volume step.
        /// </summary>
        const string SCROLL_EFFECT = "Menu";
        const string ACCEPT_EFFECT = "AcceptEffect";
        const string BACK_EFFECT = "BackEffect";

        #endregion

        ContentManager content;
        float pauseAlpha;
        /// <summary>
        /// Pad B sets this flag. Update polls it each frame and leaves the screen only when the
        /// save device reports it is not busy.
        /// </summary>
        bool m_IsExit = false;
        Texture2D background;
        float timeNow;
        Option m_Option;
        Texture2D statTexture;

        Texture2D buttonB, buttonY, indicator;
        /// <summary>
        /// Draw uses this position for the selection marker. AlterSetting rewrites it on every
        /// input pass.
        /// </summary>
        Vector2 indicatorPosition;
        /// <summary>
        /// Starts at MIN, so the music row is selected first.
        /// </summary>
        private int currentSetting = MIN;
        Texture2D buttonA;

        /// <summary>
        /// These are static, so other screens can read them without an instance. Nothing in this
        /// class changes them.
        /// </summary>
        public static int Difficulty = 1;
        public static bool FriendlyFire = false;

        /// <summary>
        /// Constructor.
        /// </summary>
        public OptionsScreen()
        {   
            // Zero-length transitions, so the screen switches in and out with no fade.
            TransitionOnTime = TimeSpan.FromSeconds(0.0f);
            TransitionOffTime = TimeSpan.FromSeconds(0.0f);
        }

        /// <summary>
        /// Load graphics content for the em.
        /// </summary>
        public override void LoadContent()
        {
            // The content manager is created only once. If content is loaded again, the existing
            // manager is reused.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            
            background = content.Load<Texture2D>("Backgrounds/Screens/background");

            statTexture = content.Load<Texture2D>(@"Sprites/StatBar");

            // Every load resets the selected option to music.
            m_Option = Option.MUSIC;

            buttonB = content.Load<Texture2D>("Sprites/GUI/ButtonB");
            buttonY = content.Load<Texture2D>("Sprites/GUI/Controls");
            indicator = content.Load<Texture2D>("Sprites/GUI/Options_Indicator");
            buttonA = content.Load<Texture2D>("Sprites/GUI/ButtonAwards");

            // Parks the indicator off screen until the first input pass gives it a real position.
            indicatorPosition = new Vector2(-1000, -1000);

            // Once the load has finished, we use ResetElapsedTime to tell the game's
            // timing mechanism that we have just finished a very long frame, and that
            // it should not try to catch up.
            ScreenManager.TimerSystem.ResetElapsedTime();
        }


        public override void UnloadContent()
        {
            content.Unload();
        }

        #region update and draw and screensaver
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base update is always told the screen is not covered, whatever the caller
            // passed.
            base.Update(gameTime, otherScreenHasFocus, false);

            BackgroundScreen.timeNow = 0;

            // pauseAlpha moves by 1/32 per update and is clamped to [0, 1], so a full fade takes
            // 32 updates.
            if (coveredByOtherScreen)
                pauseAlpha = Math.Min(pauseAlpha + 1f / 32, 1);
            else
                pauseAlpha = Math.Max(pauseAlpha - 1f / 32, 0);
            
            // Any exception here is swallowed. Because m_IsExit stays true, the check simply runs
            // again next update until the exit goes through.
            try// if we're in the guide wait till it is no longer busy
            {
                if (m_IsExit == true && GlobalSaveDevice.SaveDevice.IsBusy != true)
                {
                    ExitScreen();

                    ScreenManager.AddScreen(new MainMenuScreen(), ControllingPlayerOne);
                }
            }
            catch
            {
            }
        }

        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Input is read only when a controlling player is set. The nullable index is then cast
            // to the plain PlayerIndex that the pad checks need.
            if (ControllingPlayerOne != null)
                HandlePlayerInput(input, (PlayerIndex)ControllingPlayerOne);
        }

        private bool HandlePlayerInput(InputState input, PlayerIndex playerIndex)
        {
            KeyboardState keyboardState = input.CurrentKeyboardStates[(int)playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[(int)playerIndex];
            
            PlayerIndex player;

            // Pad B does not exit at once. It saves the options and defers the exit to Update. The
            // keyboard B and Escape path below exits straight away and does not call SaveOptions.
            if (input.IsNewButtonPress(Buttons.B, playerIndex, out player))
            {
                m_IsExit = true;

                GlobalSaveDevice.SaveOptions();
            }
            if (input.IsNewKeyPress(Keys.B, ControllingPlayerOne, out player) || input.IsNewKeyPress(Keys.Escape, ControllingPlayerOne, out player))
            {
                ExitScreen();
                // player holds the index reported by whichever key check succeeded. If B matched,
                // Escape is not tested because of the short-circuit.
                ScreenManager.AddScreen(new MainMenuScreen(), player);
            }
            //awards screen
            if (input.IsNewButtonPress(Buttons.A, playerIndex, out player))
            {
                ExitScreen();
                ScreenManager.AddScreen(new AwardsScreen(), ControllingPlayerOne);
            }
            if (input.IsNewKeyPress(Keys.A, ControllingPlayerOne, out player) || input.IsNewKeyPress(Keys.Enter, ControllingPlayerOne, out player))
            {
                ExitScreen();
                ScreenManager.AddScreen(new AwardsScreen(), ControllingPlayerOne);
            }
            //Controls screen
            if (input.IsNewButtonPress(Buttons.Y, playerIndex, out player))
            {
                ExitScreen();
                ScreenManager.AddScreen(new ControlsScreen(), ControllingPlayerOne);
            }
            if (input.IsNewKeyPress(Keys.Y, ControllingPlayerOne, out player))
            {
                ExitScreen();
                ScreenManager.AddScreen(new ControlsScreen(), ControllingPlayerOne);
            }
            
            // The row is chosen before it is altered. An up or down press moves the cursor, and
            // the same pass then applies left or right to the new row and repositions the
            // indicator.
            ChangeSetting(input);
            AlterSetting(input);
            
            // Always returns true; no path reports unhandled input.
            return true;
        }
        
        public override void Draw(GameTime gameTime)
        {
            #region BLOOM
            // Bloom capture starts before any sprite drawing, so the whole menu is drawn into it.
            DotDashGame.bloom.BeginDraw();
            #endregion
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // Every element is laid out relative to the centre of the safe area.
            Vector2 position = new Vector2 (SafeEdge.SAFE_EDGE_RECT.Center.X, SafeEdge.SAFE_EDGE_RECT.Center.Y);
            spriteBatch.Begin();
            
            //First Stat Bar, Music Volume
            decimal musicVolume = (decimal)(Audio.MusicVolume * 100);
            
            
            // Worked example: a volume of 0.7 becomes about 70 (possibly 69.99999 after 0.1 float
            // steps). Rounding to one decimal place gives 70.0, and dividing by 10 gives 7.0. The
            // loop then draws 7 segments. A value of 6.5 would still draw 7, because the loop runs
            // while i is less than 6.5.
            musicVolume = decimal.Round(musicVolume, 1);
            musicVolume = musicVolume / 10;

            // Segments start 100 pixels right of centre and are spaced 20 pixels apart, so a full
            // bar of 10 ends at +280.
            for (int i = 0; i < musicVolume; i++)
                spriteBatch.Draw(statTexture, new Vector2(position.X + 100 + (i * 20), position.Y - 35), Color.White);

            spriteBatch.DrawString(ScreenManager.GameFont, "Music Volume :", new Vector2(position.X - 250, position.Y - 40), Color.White);
            // The black copy is drawn after the white text, 2 pixels right and down, so it lies on
            // top of the white.
            spriteBatch.DrawString(ScreenManager.GameFont, "Music Volume :", new Vector2(position.X - 250, position.Y - 40) + (Vector2.One * 2), Color.Black);

            //Second Stat Bar, SFX Volume

            decimal sfxVolume = (decimal)(Audio.EffectsVolume * 100);


            // Same rounding and scaling as the music bar, drawn 50 pixels lower.
            sfxVolume = decimal.Round(sfxVolume, 1);
            sfxVolume = sfxVolume / 10;

            for (int i = 0; i < sfxVolume; i++)
                spriteBatch.Draw(statTexture, new Vector2(position.X + 100 + (i * 20), position.Y + 15), Color.White);

            spriteBatch.DrawString(ScreenManager.GameFont, "SFX Volume   :", new Vector2(position.X - 250, position.Y + 20), Color.White);
            spriteBatch.DrawString(ScreenManager.GameFont, "SFX Volume   :", new Vector2(position.X - 250, position.Y + 20) + (Vector2.One * 2), Color.Black);

            //Left, Right, & Center buttons

            spriteBatch.Draw(buttonB, new Vector2(SafeEdge.RIGHT - 10 - buttonB.Width, SafeEdge.BOTTOM - buttonB.Height), Color.White);
            // All three buttons use buttonB's height for their Y position, so they share one
            // baseline.
            spriteBatch.Draw(buttonY, new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X - buttonY.Width / 2 + 10, SafeEdge.BOTTOM - buttonB.Height), Color.White);
            spriteBatch.Draw(buttonA, new Vector2(SafeEdge.LEFT + 10, SafeEdge.BOTTOM - buttonB.Height), Color.White);

            // The indicator is drawn wherever AlterSetting last put it. Until the first input
            // pass, that is off screen.
            spriteBatch.Draw(indicator, indicatorPosition, Color.White);
            spriteBatch.End();
        }

        /// <summary>
        /// Returns true once DelayTimer, given timeNow by reference and 60f, reports that its delay
        /// has passed.
        /// </summary>
        private bool ScreenSaver(GameTime pGameTime)
        {
            if (UtilitiesClass.DelayTimer(pGameTime,ref timeNow, 60f, true))
            {
                //Activate screen saver
                return true;
            }
            return false;
        }
        #endregion
        
        #region Settings

        /// <summary>
        /// Only the selected row reacts to left and right, and the indicator moves next to that
        /// row's label.
        /// </summary>
        private void AlterSetting(InputState input)
        {
            switch (m_Option)
            {
                case Option.MUSIC:
                    ChangeMusicVolume(input);
                    // The marker sits 320 pixels left of centre, 70 pixels left of the label at
                    // -250, with its Y 5 pixels above the label's.
                    indicatorPosition = new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X - 320, SafeEdge.SAFE_EDGE_RECT.Center.Y - 45);
                    break;
                case Option.SOUND_EFFECTS:
                    ChangeSFXVolume(input);
                    // Same horizontal offset as the music row. The Y is centre + 15, 5 pixels
                    // above the effects label at +20.
                    indicatorPosition = new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X - 320, SafeEdge.SAFE_EDGE_RECT.Center.Y + 15);
                    break;
            }
        }

        private void ChangeMusicVolume(InputState input)
        {
            // Each press changes the volume by 0.1, clamped to [0, 1]. The new value goes straight
            // to the XACT Music category, so the change is heard at once.
            if (input.IsMenuLeft(ControllingPlayerOne))
            {
                Audio.MusicVolume -= .1f;
                if (Audio.MusicVolume < 0.0f)
                    Audio.MusicVolume = 0.0f;
                AudioCategory mus = Audio.ZC2AudioEngine.GetCategory("Music");
                mus.SetVolume(Audio.MusicVolume);
            }
            else if (input.IsMenuRight(ControllingPlayerOne))
            {
                Audio.MusicVolume += .1f;
                if (Audio.MusicVolume > 1.0f)
                    Audio.MusicVolume = 1.0f;
                Audio.ZC2AudioEngine.GetCategory("Music").SetVolume(Audio.MusicVolume);
            }
        }

        private void ChangeSFXVolume(InputState input)
        {
            if (input.IsMenuLeft(ControllingPlayerOne))
            {
                Audio.EffectsVolume -= .1f;
                if (Audio.EffectsVolume < 0.0f)
                    Audio.EffectsVolume = 0.0f;
                AudioCategory sfx = Audio.ZC2AudioEngine.GetCategory("SoundEffects");
                sfx.SetVolume(Audio.EffectsVolume);
                // The scroll cue plays after the new effects volume is set, so it sounds at the
                // level just chosen. Music steps play no cue.
                Cue cue = Audio.ZC2SoundBank.GetCue(SCROLL_EFFECT);
                cue.Play();
            }
            else if (input.IsMenuRight(ControllingPlayerOne))
            {
                Audio.EffectsVolume += .1f;
                if (Audio.EffectsVolume > 1.0f)
                    Audio.EffectsVolume = 1.0f;
                Audio.ZC2AudioEngine.GetCategory("SoundEffects").SetVolume(Audio.EffectsVolume);
                Cue cue = Audio.ZC2SoundBank.GetCue(SCROLL_EFFECT);
                cue.Play();
            }
        }

        private void ChangeSetting(InputState input)
        {

            if (input.IsMenuDown(ControllingPlayerOne))
            {
                currentSetting++;
                // The cursor clamps instead of wrapping. Pressing down on row 2 stays on row 2 but
                // still plays the scroll cue.
                if (currentSetting > MAX)
                    currentSetting = MAX;

                Cue cue = Audio.ZC2SoundBank.GetCue(SCROLL_EFFECT);
                cue.Play();
            }
            else if (input.IsMenuUp(ControllingPlayerOne))
            {
                currentSetting--;
                if (currentSetting < MIN)
                    currentSetting = MIN;

                Cue cue = Audio.ZC2SoundBank.GetCue(SCROLL_EFFECT);
                cue.Play();
            }

            // Rebuilds m_Option from currentSetting on every pass, even when no key was pressed.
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
        #endregion
    }
}
