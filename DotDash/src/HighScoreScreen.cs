/*
 * Displays one of three ten-row high-score tables and holds, as static fields, the arrays those
 * tables are stored in. Player one cycles through the tables with left/right, which wraps around,
 * and B leaves for a new main menu screen. Draw chooses the name and score arrays by hType and
 * skips empty slots. The static NewHiScore methods insert a score through BubbleSort, copy the new
 * first entry into the matching top score, and save through GlobalSaveDevice. The arrays must be
 * allocated elsewhere, each with at least MAX_SCORES entries, before Draw or any insertion runs.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace DotDash
{
    class HighScoreScreen : GameScreen
    {
        /// <summary>
        /// HandlePlayerInput cycles this by casting to int and wrapping at 0 and 2, so members must
        /// stay in this order, and adding one means changing those bounds.
        /// </summary>
        enum HighScoreType
        {
            MARATHON_HUNT,
            ZONES,
            TIME_EXTENSION
        }

        #region Constant Fields
        /// <summary>
        /// Number of rows drawn and the loop bound in BubbleSort; every score and name array must
        /// be at least this long.
        /// </summary>
        const int MAX_SCORES = 10;
        #endregion

        #region Fields
        ContentManager content;
        SpriteFont gameFont;
        /// <summary>
        /// Moves 0.03125 per Update toward 1 while covered and toward 0 otherwise, so a full fade
        /// takes 32 updates.
        /// </summary>
        float pauseAlpha;

        Texture2D background;
        Texture2D buttonB;

        // Hi-Score data lists.
        public static int[] MarathonHuntScores;
        /// <summary>
        /// Parallel to the score array: names[i] belongs to scores[i], both kept in descending
        /// score order, and the top score mirrors index 0 after each insertion.
        /// </summary>
        public static string[] MarathonHuntNames;
        public static int MarathonHunt_TopScore;

        public static int[] ZonesScores;
        public static string[] ZonesNames;
        public static int Zones_TopScore;

        public static int[] TimeExtensionScores;
        public static string[] TimeExtensionNames;
        public static int TimeExtension_TopScore;

        // Viewable hi-scores info.
        HighScoreType hType;
        #endregion

        #region Initialisation
        public HighScoreScreen()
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
                // Created only once and released in UnloadContent.
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            gameFont = content.Load<SpriteFont>("Fonts/gamefont");

            // Loading menu background image.
            background = content.Load<Texture2D>("Backgrounds/Screens/HiScoreBG");
            buttonB = content.Load<Texture2D>("Sprites/GUI/ButtonB");

            // Each load of the screen opens on the Marathon Hunt table.
            hType = HighScoreType.MARATHON_HUNT;

            ScreenManager.TimerSystem.ResetElapsedTime();
        }    
        
        /// <summary>
        /// Unloads graphics content for this screen.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
        }
        #endregion

        #region Updating and Drawing
        /// <summary>
        /// Passes false for coveredByOtherScreen to the base class, but uses the real value for
        /// pauseAlpha.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);

            // Gradually fade in or out depending on whether we are covered by the pause screen.
            if (coveredByOtherScreen)
            {
                // Example: starting at 0, after 8 covered updates pauseAlpha is 0.25; Math.Min
                // keeps it from passing 1.
                pauseAlpha = Math.Min(pauseAlpha + 0.03125f, 1f);
            }
            else
            {
                pauseAlpha = Math.Max(pauseAlpha - 0.03125f, 0f);
            }
        }

        public override void HandleInput(InputState input)
        {
            #region Validate Parameters
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            #endregion

            #region Poll for Player Input
            if ( ControllingPlayerOne != null )
            {
                HandlePlayerInput(input, ControllingPlayerOne.Value);
            }
            #endregion
        }

        /// <summary>
        /// Handles user requests to "back out" from the highscores screen.
        /// </summary>
        bool HandlePlayerInput(InputState input, PlayerIndex playerIndex)
        {
            #region Get Player Data for Input
            KeyboardState currentKeyboardState = input.CurrentKeyboardStates[(int)playerIndex];
            GamePadState currentGamePadState = input.CurrentGamePadStates[(int)playerIndex];

            #endregion

            #region Back

            // The check uses ControllingPlayerOne, and the out argument overwrites playerIndex
            // with whoever pressed B; that player is the one the new main menu is given to.
            if (input.IsNewButtonPress(Buttons.B, ControllingPlayerOne, out playerIndex))
            {
                ExitScreen();
                ScreenManager.AddScreen(new MainMenuScreen(), playerIndex);
            }

            #endregion

            #region Change High Score View

            // The cast is done before the range check, which is legal for any int, so going right
            // from TIME_EXTENSION (2) briefly gives 3 and then wraps to MARATHON_HUNT.
            if (input.IsMenuRight(ControllingPlayerOne))
            {
                hType = (HighScoreType)((int)hType + 1);
                if ((int)hType > 2)
                {
                    hType = HighScoreType.MARATHON_HUNT;
                }            
            }
            else if (input.IsMenuLeft(ControllingPlayerOne))
            {
                // Going left from MARATHON_HUNT gives -1, which wraps to TIME_EXTENSION.
                hType = (HighScoreType)((int)hType - 1);
                if ((int)hType < 0)
                {
                    hType = HighScoreType.TIME_EXTENSION;
                }
            }

            #endregion

            return true;
        }

        /// <summary>
        /// Names are drawn at LEFT+300 and scores at LEFT+800, with rows 40 px apart starting at
        /// TOP+185 once yOffset is added; row 9 lands at TOP+545.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // Amend height for hi-resolution screen.
            int yOffset = -20;

            // Immediate mode with non-premultiplied blending, so the background and text are drawn
            // in call order.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            spriteBatch.Draw(background, new Rectangle(SafeEdge.LEFT, SafeEdge.TOP, SafeEdge.SAFE_EDGE_RECT.Width, SafeEdge.SAFE_EDGE_RECT.Height), Color.White);
            spriteBatch.Draw(buttonB, new Vector2(SafeEdge.RIGHT - 10 - buttonB.Width, SafeEdge.BOTTOM - buttonB.Height), Color.White);

            if (hType == HighScoreType.MARATHON_HUNT)
            {
                // Draw each Hunt name entry by iteration through Hi-Score array.
                for (int i = 0; i < MAX_SCORES; i++)
                {
                    // Empty name slots (null) and zero scores are not drawn, so an entry stored
                    // with a score of 0 shows only its name.
                    if (MarathonHuntNames[i] != null)
                    {
                        spriteBatch.DrawString(ScreenManager.GameFont, MarathonHuntNames[i], new Vector2(SafeEdge.LEFT + 300, SafeEdge.TOP + 205 + (40 * i) + yOffset), Color.White, 0.0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0.0f);
                    }
                }

                // Draw each Hunt Score entry by iteration through Hi-Score array.
                for (int i = 0; i < MAX_SCORES; i++)
                {
                    if (MarathonHuntScores[i] != 0)
                    {
                        spriteBatch.DrawString(ScreenManager.GameFont, MarathonHuntScores[i].ToString(), new Vector2(SafeEdge.LEFT + 800, SafeEdge.TOP + 205 + (40 * i) + yOffset), Color.White, 0.0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0.0f);
                    }
                }

                // Half the text size is scaled by 0.8 to match the draw scale, which centres the
                // title 10 px right of the safe area's centre. It is drawn in black first and then
                // in white 2 px down-right, on top.
                Vector2 hCentre = ScreenManager.GameFont.MeasureString("Marathon Hunt") / 2 * 0.8f;
                // Draw High Score Type
                spriteBatch.DrawString(ScreenManager.GameFont, "Marathon Hunt", new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X + 10 - hCentre.X, SafeEdge.TOP + 130), Color.Black, 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(ScreenManager.GameFont, "Marathon Hunt", new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X + 10 - hCentre.X, SafeEdge.TOP + 130) + Vector2.One * 2, Color.White, 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);
            }
            else if( hType == HighScoreType.TIME_EXTENSION )
            {
                // Draw each Time Extension name entry by iteration through Hi-Score array.
                for (int i = 0; i < MAX_SCORES; i++)
                {
                    if (TimeExtensionNames[i] != null)
                    {
                        spriteBatch.DrawString(ScreenManager.GameFont, TimeExtensionNames[i], new Vector2(SafeEdge.LEFT + 300, SafeEdge.TOP + 205 + (40 * i) + yOffset), Color.White, 0.0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0.0f);
                    }
                }

                // Draw each Time Extension Score entry by iteration through Hi-Score array.
                for (int i = 0; i < MAX_SCORES; i++)
                {
                    if (TimeExtensionScores[i] != 0)
                    {
                        spriteBatch.DrawString(ScreenManager.GameFont, TimeExtensionScores[i].ToString(), new Vector2(SafeEdge.LEFT + 800, SafeEdge.TOP + 205 + (40 * i) + yOffset), Color.White, 0.0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0.0f);
                    }
                }

                Vector2 hCentre = ScreenManager.GameFont.MeasureString("Time Extension") / 2 * 0.8f;
                // Draw High Score Type
                spriteBatch.DrawString(ScreenManager.GameFont, "Time Extension", new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X + 10 - hCentre.X, SafeEdge.TOP + 130), Color.Black, 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(ScreenManager.GameFont, "Time Extension", new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X + 10 - hCentre.X, SafeEdge.TOP + 130) + Vector2.One * 2, Color.White, 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);
            }
            else if (hType == HighScoreType.ZONES)
            {
                // Draw each Zones name entry by iteration through Hi-Score array.
                for (int i = 0; i < MAX_SCORES; i++)
                {
                    if (ZonesNames[i] != null)
                    {
                        spriteBatch.DrawString(ScreenManager.GameFont, ZonesNames[i], new Vector2(SafeEdge.LEFT + 300, SafeEdge.TOP + 205 + (40 * i) + yOffset), Color.White, 0.0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0.0f);
                    }
                }

                // Draw each Zones Score entry by iteration through Hi-Score array.
                for (int i = 0; i < MAX_SCORES; i++)
                {
                    if (ZonesScores[i] != 0)
                    {
                        spriteBatch.DrawString(ScreenManager.GameFont, ZonesScores[i].ToString(), new Vector2(SafeEdge.LEFT + 800, SafeEdge.TOP + 205 + (40 * i) + yOffset), Color.White, 0.0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0.0f);
                    }
                }

                Vector2 hCentre = ScreenManager.GameFont.MeasureString("Zones") / 2 * 0.8f;
                // Draw High Score Type
                spriteBatch.DrawString(ScreenManager.GameFont, "Zones", new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X + 10 - hCentre.X, SafeEdge.TOP + 130), Color.Black, 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(ScreenManager.GameFont, "Zones", new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X + 10 - hCentre.X, SafeEdge.TOP + 130) + Vector2.One * 2, Color.White, 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);
            }      
            
            spriteBatch.End();
        }   
         
        #endregion

        #region High Score Tables
        /// <summary>
        /// Inserts newScore into the descending list in a single pass. At the first slot it beats,
        /// it swaps in and carries the displaced entry on, and that entry then displaces each lower
        /// one in turn. The entry carried past the end is dropped. Example: [50,40,30,…] with 45
        /// leaves 50 in place, puts 45 at index 1, moves 40 to index 2, 30 to index 3, and so on. A
        /// tie uses a strict &gt;, so it ranks below the existing equal score.
        /// </summary>
        private static void BubbleSort(int newScore, int[] oldScores, string newName, string[] oldNames)
        {
            int tempScore = oldScores[oldScores.Length - 1];
            string tempName = oldNames[oldNames.Length - 1];

            // The loop is bounded by MAX_SCORES, not by the array length, so shorter arrays throw.
            for (int i = 0; i < MAX_SCORES; i++)
            {
                if (newScore > oldScores[i])
                {
                    // Pass old new score by value.
                    tempScore = oldScores[i];
                    tempName = oldNames[i];
                    // Store new score by value - new high score.
                    oldScores[i] = newScore;
                    oldNames[i] = newName;
                    // Retrieve old score.
                    newScore = tempScore;
                    newName = tempName;
                }
            }
        }

        /// <summary>
        /// A score only enters if it beats the current lowest entry; equalling it is not enough.
        /// The top score is always taken from MarathonHuntScores, whichever arrays were passed, and
        /// the save runs even when nothing was inserted.
        /// </summary>
        public static void HuntNewHiScore(int newScore, string newName, int[] scores, string[] names)
        {
            if (newScore > scores[scores.Length - 1])
            {
                BubbleSort(newScore, scores, newName, names);
            }

            MarathonHunt_TopScore = MarathonHuntScores[0];

            GlobalSaveDevice.SaveHiScores();
        }

        /// <summary>
        /// Same rule as HuntNewHiScore, but it refreshes TimeExtension_TopScore from
        /// TimeExtensionScores.
        /// </summary>
        public static void ExtensionNewHiScore(int newScore, string newName, int[] scores, string[] names)
        {
            if (newScore > scores[scores.Length - 1])
            {
                BubbleSort(newScore, scores, newName, names);
            }

            TimeExtension_TopScore = TimeExtensionScores[0];

            GlobalSaveDevice.SaveHiScores();
        }

        /// <summary>
        /// Same rule as HuntNewHiScore, but it refreshes Zones_TopScore from ZonesScores.
        /// </summary>
        public static void ZonesNewHiScore(int newScore, string newName, int[] scores, string[] names)
        {
            if (newScore > scores[scores.Length - 1])
            {
                BubbleSort(newScore, scores, newName, names);
            }

            Zones_TopScore = ZonesScores[0];

            GlobalSaveDevice.SaveHiScores();
        }
        #endregion
    }
}
