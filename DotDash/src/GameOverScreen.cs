/*
 * Game-over menu offering Retry and Exit. The constructor stores the run's score, level,
 * multiplier and combo and loads the screen's textures. It records the score for the current game
 * mode under the player's gamertag, or in trial mode only as that mode's top score. It then adds
 * the two entries and starts the game-over cue. Retry reloads the same mode's gameplay screen,
 * while Exit and cancel both save awards and return to the main menu. Draw shifts the shared menu
 * down, then draws a dimmed results panel and stats anchored to the Retry entry, with button icons
 * along the safe area's bottom.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Emitters;
using DotDash;

namespace DotDash
{
    class GameOverScreen : MenuScreen
    {
        const string GAME_OVER = "GameOverMusic";

        #region Variables And Properties

        Texture2D buttonA;
        Texture2D buttonB;

        int finalScore;
        int multiplier;
        int combo;
        int level;

        Color screenColor;
        Texture2D resultsTextureBG;
        ContentManager content;

        #endregion

        #region Initializers

        /// <summary>
        /// Score is the value shown and recorded. playerIndex picks which signed-in gamer's tag is
        /// stored.
        /// </summary>
        public GameOverScreen(ScreenManager screenManager, int Score, int maxLevel, int multiplier, int combo, PlayerIndex playerIndex) : base("ONE MORE GO?")
        {

            if (content == null)
            {
                // A fresh ContentManager rooted at "Content" uses the game's services to load this
                // screen's textures.
                content = new ContentManager(screenManager.Game.Services, "Content");
            }
            finalScore = Score;
            this.multiplier = multiplier;
            this.combo = combo;
            level = maxLevel;

            buttonA = content.Load<Texture2D>("Sprites/GUI/ButtonA");
            buttonB = content.Load<Texture2D>("Sprites/GUI/ButtonB");

            resultsTextureBG = content.Load<Texture2D>("Backgrounds/Screens/background");
            // Retry and Exit route through their Selected events to the handlers below. They are
            // added to MenuEntries only after the score is recorded, at indices 0 and 1, and Draw
            // anchors the results panel on index 0.
            MenuEntry ok = new MenuEntry("Retry");
            MenuEntry back = new MenuEntry("Exit");

            ok.Selected += RetryMenuEntrySelected;
            back.Selected += ExitSelected;
            try
            {
                // Any exception thrown while recording is discarded, so the entries and music are
                // still set up. Modes not listed in this switch record nothing.
                switch (Globals.Mode)
                {
                    case Globals.GameMode.MARATHON_HUNT:
                        {
                            // In the full game, the score goes into the mode's table together with
                            // a name. In trial mode, only the mode's top score field is assigned,
                            // and no name is kept.
                            if (Guide.IsTrialMode == false)
                            {
                                string gamerTag;
                                // Indexing SignedInGamers by the pad gives null when nobody is
                                // signed in on that pad, and the name then falls back to Guest.
                                if (Gamer.SignedInGamers[playerIndex] != null)
                                {
                                    gamerTag = Gamer.SignedInGamers[playerIndex].Gamertag;
                                }
                                else
                                {
                                    gamerTag = "Guest";
                                }
                                // Names are cut to their first 15 characters, so a 20-character
                                // tag keeps characters 0 to 14. The same steps repeat for each
                                // mode, differing only in the table methods and arrays passed.
                                if (gamerTag.Length > 15)
                                {
                                    gamerTag = gamerTag.Remove(15);
                                }
                                HighScoreScreen.HuntNewHiScore(finalScore, gamerTag, HighScoreScreen.MarathonHuntScores, HighScoreScreen.MarathonHuntNames);
                            }
                            else
                            {
                                HighScoreScreen.MarathonHunt_TopScore = finalScore;
                            }
                        }
                        break;
                    case Globals.GameMode.IN_TIME:
                        {
                            if (Guide.IsTrialMode == false)
                            {
                                string gamerTag;
                                if (Gamer.SignedInGamers[playerIndex] != null)
                                {
                                    gamerTag = Gamer.SignedInGamers[playerIndex].Gamertag;
                                }
                                else
                                {
                                    gamerTag = "Guest";
                                }
                                if (gamerTag.Length > 15)
                                {
                                    gamerTag = gamerTag.Remove(15);
                                }
                                HighScoreScreen.ExtensionNewHiScore(finalScore, gamerTag, HighScoreScreen.TimeExtensionScores, HighScoreScreen.TimeExtensionNames);

                            }
                            else
                            {
                                HighScoreScreen.TimeExtension_TopScore = finalScore;
                            }
                        }
                        break;


                    case Globals.GameMode.ZONES:
                        {
                            if (Guide.IsTrialMode == false)
                            {
                                string gamerTag;
                                if (Gamer.SignedInGamers[playerIndex] != null)
                                {
                                    gamerTag = Gamer.SignedInGamers[playerIndex].Gamertag;
                                }
                                else
                                {
                                    gamerTag = "Guest";
                                }
                                if (gamerTag.Length > 15)
                                {
                                    gamerTag = gamerTag.Remove(15);
                                }
                                HighScoreScreen.ZonesNewHiScore(finalScore, gamerTag, HighScoreScreen.ZonesScores, HighScoreScreen.ZonesNames);
                            }
                            else
                            {
                                HighScoreScreen.Zones_TopScore = finalScore;
                            }
                        }
                        break;

                }

            }
            catch (Exception)
            {
                
            }
            MenuEntries.Add(ok);
            MenuEntries.Add(back);

            // The game-over cue starts when the screen is constructed.
            Microsoft.Xna.Framework.Audio.Cue bgSong = Audio.ZC2SoundBank.GetCue(GAME_OVER);
            bgSong.Play();

        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Retry starts a fresh screen for the same Globals.Mode through LoadingScreen, then saves
        /// awards. For a mode not listed here, it only saves awards.
        /// </summary>
        void RetryMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {

            
            switch (Globals.Mode)
            {
                case Globals.GameMode.MARATHON_HUNT:
                    {
                        LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                                       new MarathonHuntScreen());
                    } 
                    break;
                       
                case Globals.GameMode.IN_TIME:
                    {
                        LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                                           new InTimeScreen());
                    }
                    break;
                  
                    
                case Globals.GameMode.ZONES:
                    {
                        LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                                           new ZonesScreen());
                    } 
                    break;
                    
            }
            GlobalSaveDevice.SaveAwards();

        
        }

        /// <summary>
        /// Exit saves awards first, then loads a BackgroundScreen and a MainMenuScreen.
        /// </summary>
        void ExitSelected(object sender, PlayerIndexEventArgs e)
        {
            
            GlobalSaveDevice.SaveAwards();
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,new BackgroundScreen(), new MainMenuScreen());
        }

        /// <summary>
        /// Overrides the base cancel, which only closes the screen, so cancelling behaves exactly
        /// like choosing Exit.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            GlobalSaveDevice.SaveAwards();
            LoadingScreen.Load(ScreenManager, true, playerIndex, new BackgroundScreen(), new MainMenuScreen());
        }

        #endregion

        #region Draw Method
        /// <summary>
        /// Draws the game over screen.
        /// </summary>
        public override void Draw(GameTime gameTime, Vector2 position)
        {

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // Pushes the entry column 250 px below the given position before base.Draw lays out
            // and draws the entries and title. As a result, MenuEntries[0].Position below is this
            // frame's location of Retry.
            position = new Vector2(position.X, position.Y + 250);
            base.Draw(gameTime, position);

            // textSize is re-measured for each line. Every stat is drawn at Retry's X plus
            // width/1.5 minus width, which is X minus a third of the text's width, so a 300 px
            // line starts 100 px left of Retry.
            Vector2 textSize = ScreenManager.GameFont.MeasureString("Final Score: " + finalScore.ToString());
            // draw the background overlay for the results
            spriteBatch.Begin(SpriteSortMode.Texture, BlendState.NonPremultiplied);
            // Draws a 640x480 region of the background texture, placed up and to the left of Retry
            // so the panel sits behind the stats.
            Rectangle source = new Rectangle(0, 0, 640, 480);

            // Tinting with RGB 0 turns the texture black. Under non-premultiplied blending, alpha
            // 100 makes it about 39 percent opaque (100/255), dimming whatever lies behind the
            // stats.
            screenColor = new Color(0, 0, 0, 100);

            spriteBatch.Draw(resultsTextureBG, new Vector2(MenuEntries[0].Position.X - 297.6744f, MenuEntries[0].Position.Y - 120f), source, screenColor, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
            
            // Final Score is centred vertically on the middle of SafeEdge.SAFE_EDGE_RECT. The
            // later lines sit one full text height above that middle, plus offsets of 75, 125 and
            // 175 px.
            spriteBatch.DrawString(ScreenManager.GameFont, "Final Score: " + finalScore.ToString(), new Vector2(MenuEntries[0].Position.X + textSize.X / 1.5f - (textSize.X), SafeEdge.SAFE_EDGE_RECT.Center.Y - (textSize.Y / 2)), Color.White);
            textSize = ScreenManager.GameFont.MeasureString("Level Reached: " + level.ToString());
            spriteBatch.DrawString(ScreenManager.GameFont, "Level Reached: " + level.ToString(), new Vector2(MenuEntries[0].Position.X + textSize.X / 1.5f - (textSize.X), SafeEdge.SAFE_EDGE_RECT.Center.Y - (textSize.Y) + 75), Color.White);

            // Multiplier and combo rows appear only in MARATHON_HUNT. Other modes show score and
            // level alone.
            if (Globals.Mode == Globals.GameMode.MARATHON_HUNT)
            {
                textSize = ScreenManager.GameFont.MeasureString("Highest Multiplier: " + multiplier.ToString());
                spriteBatch.DrawString(ScreenManager.GameFont, "Highest Multiplier: " + multiplier.ToString(), new Vector2(MenuEntries[0].Position.X + textSize.X / 1.5f - (textSize.X), SafeEdge.SAFE_EDGE_RECT.Center.Y - (textSize.Y) + 125), Color.White);

                textSize = ScreenManager.GameFont.MeasureString("Highest Combo Hits: " + combo);
                spriteBatch.DrawString(ScreenManager.GameFont, "Highest Combo Hits: " + combo.ToString(), new Vector2(MenuEntries[0].Position.X + textSize.X / 1.5f - (textSize.X), SafeEdge.SAFE_EDGE_RECT.Center.Y - (textSize.Y) + 175), Color.White);

            }
            spriteBatch.End();

            // Draw the remaining Standard menu options. The A button icon sits 20 px in from the
            // safe area's left edge.
            spriteBatch.Begin(SpriteSortMode.Texture, BlendState.NonPremultiplied);
            spriteBatch.Draw(buttonA, new Vector2(SafeEdge.SAFE_EDGE_RECT.X + 20, SafeEdge.SAFE_EDGE_RECT.Height - buttonA.Height), Color.White);

            // B is right-aligned 10 px in from SAFE_EDGE_RECT.Width.
            spriteBatch.Draw(buttonB, new Vector2((SafeEdge.SAFE_EDGE_RECT.Width - 10 - buttonB.Width), SafeEdge.SAFE_EDGE_RECT.Height - buttonB.Height), Color.White);
            spriteBatch.End();
        }

        #endregion
    }
}
