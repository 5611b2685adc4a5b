/*
 * Drives a TestGame through the three game modes and the pause and game-over screens by starting a
 * mode, pressing keys or buttons and running update or draw frames, then checks the game's static
 * state: Camera2d, the Player, Enemy, Orb and Zone lists, the HighScoreScreen tables and
 * AwardsScreen. Collision and orb cases skip the frame loop and call CollisionManager.Update with
 * an empty GameTime, so the countdown and enemy movement play no part in them. Tests that draw use
 * DotPlace, the camera position plus (640, 360), as the spot where an enemy, orb or zone meets the
 * dot.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DotDash.Tests
{
    /// <summary>The three game modes and the awards won in play, and the rules of play: collisions, orbs, pause, game over.</summary>
    public class GameModeTests
    {
        /// <summary>The dot's place in the world: the centre of the camera's view.</summary>
        static Vector2 DotPlace => Camera2d.Position + new Vector2(640, 360);

        /// <summary>The 3-2-1 countdown, drawn with one-second frames.</summary>
        static void SkipCountdown(TestGame g, GameScreen mode)
        {
            // One DrawLong frame of one second per countdown step; a test that skips this still
            // has the dot held by the countdown.
            for (int i = 0; i < 3; i++)
                g.DrawLong(mode, 1);
        }

        /// <summary>A frame of the given seconds.</summary>
        static GameTime Frame(double seconds) => new GameTime(System.TimeSpan.FromMinutes(1), System.TimeSpan.FromSeconds(seconds));

        /// <summary>
        /// Turns the InlineData name into the mode; a name that is not in the enum throws.
        /// </summary>
        static Globals.GameMode Mode(string name) => System.Enum.Parse<Globals.GameMode>(name);

        static Orb OrbOf(GameColour colour)
        {
            // Rerolls the first orb with Reset until it is both available and of the wanted
            // colour, for at most 2000 tries; the assert then fails the test with the colour's
            // name instead of looping on.
            Orb orb = Orb.OrbList[0];
            for (int i = 0; i < 2000 && !(orb.IsAvalaible && orb.OrbColour == colour); i++)
                orb.Reset();
            Assert.True(orb.IsAvalaible && orb.OrbColour == colour, "no " + colour + " orb");
            return orb;
        }

        [Fact]
        public void MarathonHuntCountsDownThenTheStickMovesTheDotAmongFourColoursAndLevelsRise()
        {
            // withPad gives the game a connected pad, so g.Pad can set the stick.
            using (TestGame g = new TestGame(withPad: true))
            {
                g.StartGame(new MarathonHuntScreen(), Globals.GameMode.MARATHON_HUNT);
                // OrderBy sorts by enum value, so this needs the enemies to cover exactly these
                // four colours, with RED, GREEN, BLUE and YELLOW in that enum order.
                Assert.Equal(new[] { GameColour.RED, GameColour.GREEN, GameColour.BLUE, GameColour.YELLOW },
                             Enemy.EnemyList.Select(e => e.EnemyColour).Distinct().OrderBy(c => c));
                Assert.Equal(8, Orb.OrbList.Count);

                Vector2 start = Camera2d.Position;
                // Holding the stick right must leave the camera still for 60 updates while the
                // countdown runs, then move it within 240 more.
                g.Pad.Set(0, new Vector2(1, 0));
                g.Updates(60);
                Assert.Equal(start, Camera2d.Position);
                g.RunUntil(() => Camera2d.Position.X > start.X, 240, "the dot moving after the countdown");
                g.Pad.Set(0, Vector2.Zero);

                // A score of 5001 is enough to reach level 2 after a single update.
                Player.PlayerList.Single().PlayerScore = 5001;
                g.Updates(1);
                Assert.Equal(2, MarathonHuntScreen.levelIDX);
            }
        }

        [Fact]
        public void InTimeClockRunsOutIntoGameOverAndABlackOrbAddsFiveSeconds()
        {
            using (TestGame g = new TestGame(paid: true))
            {
                InTimeScreen inTime = g.StartGame(new InTimeScreen(), Globals.GameMode.IN_TIME);
                SkipCountdown(g, inTime);
                // After the countdown and one update, ten one-second draws take the 60-second
                // clock down to 0:50; the clock runs in draw frames.
                g.Updates(1);
                for (int i = 0; i < 10; i++)
                    g.DrawLong(inTime, 1);                 // 0:50 left
                // A black orb on the dot adds five seconds: 50 + 5 = 55 left.
                OrbOf(GameColour.BLACK).Position = DotPlace;
                g.Updates(1);                              // 0:55 left

                Player dot = Player.PlayerList[0];
                // 55 one-second draws bring the clock to zero with the dot still alive; the 56th
                // ends it. Reaching the game over screen can then take up to 90 frames.
                for (int i = 0; i < 55; i++)
                    g.DrawLong(inTime, 1);
                Assert.True(dot.IsAlive, "out of time too early");
                g.DrawLong(inTime, 1);
                Assert.False(dot.IsAlive, "still in time");
                g.RunUntil(() => g.Top is GameOverScreen, 90, "game over");
            }
        }

        [Fact]
        public void ZonesScoreOnlyWhileTheDotIsInsideTheZoneAndTheZoneMovesOn()
        {
            using (TestGame g = new TestGame(paid: true))
            {
                ZonesScreen zones = g.StartGame(new ZonesScreen(), Globals.GameMode.ZONES);
                SkipCountdown(g, zones);
                Player dot = Player.PlayerList[0];
                Zone zone = Zone.ZoneList.Single();
                // With the zone far from the dot, three updates must add no score.
                zone.Position = new Vector2(-2000, -2000);
                g.Updates(3);
                Assert.Equal(0, dot.PlayerScore);

                zone.Position = DotPlace;
                g.Updates(3);
                // Each update inside the zone adds 51, so three updates give at least 153 and the
                // total stays a multiple of 51.
                Assert.True(dot.PlayerScore >= 51 * 3 && dot.PlayerScore % 51 == 0, "score " + dot.PlayerScore);

                // A single five-second frame moves the zone off the dot.
                zone.Update(Frame(5));
                Assert.NotEqual(DotPlace, zone.Position);
            }
        }

        [Fact]
        public void EscapePausesTheGameAndResumeGoesBackToIt()
        {
            using (TestGame g = new TestGame())
            {
                MarathonHuntScreen hunt = g.StartGame(new MarathonHuntScreen(), Globals.GameMode.MARATHON_HUNT);
                // Escape puts a PauseMenuScreen on top, and after one frame the game screen is no
                // longer active.
                Input.Press(hunt, Keys.Escape);
                PauseMenuScreen pause = Assert.IsType<PauseMenuScreen>(g.Top);
                g.Frames(1);
                Assert.False(hunt.IsActive);
                // MenuScreen draws the title centred on y 80 at scale 1.25
                float titleBottom = 80 + g.Manager.GameFont.MeasureString("Paused").Y * 1.25f / 2;
                Assert.True(TestGame.EntryColumn(pause).Top > titleBottom, "entries under the title");

                // Resume is the first entry and is selected when the pause menu opens.
                Input.Press(pause, Keys.Enter);            // Resume Game
                g.RunUntil(() => g.Top == hunt, 90, "back in the game");
                g.Frames(1);
                Assert.True(hunt.IsActive);
            }
        }

        [Fact]
        public void PauseOptionsOpenTheControlsAndBComesBackToThePause()
        {
            using (TestGame g = new TestGame())
            {
                MarathonHuntScreen hunt = g.StartGame(new MarathonHuntScreen(), Globals.GameMode.MARATHON_HUNT);
                // Start also pauses; one Down selects Options, Y opens the controls, and each B
                // closes one screen, ending back on the same pause screen.
                Input.Press(hunt, Buttons.Start);
                PauseMenuScreen pause = Assert.IsType<PauseMenuScreen>(g.Top);
                Input.Press(pause, Keys.Down);
                Input.Press(pause, Keys.Enter);            // Options
                Input.Press(Assert.IsType<GameplayOptionsScreen>(g.Top), Buttons.Y);
                Input.Press(Assert.IsType<InGameControlsScreen>(g.Top), Buttons.B);
                Input.Press(Assert.IsType<GameplayOptionsScreen>(g.Top), Buttons.B);
                Assert.Same(pause, g.Top);
            }
        }

        [Fact]
        public void PauseQuitAsksFirstAndYesGoesBackToTheMainMenu()
        {
            using (TestGame g = new TestGame())
            {
                MarathonHuntScreen hunt = g.StartGame(new MarathonHuntScreen(), Globals.GameMode.MARATHON_HUNT);
                // The Back button pauses too; two Downs reach Quit, and Enter on the confirmation
                // box means yes.
                Input.Press(hunt, Buttons.Back);
                PauseMenuScreen pause = Assert.IsType<PauseMenuScreen>(g.Top);
                Input.Press(pause, Keys.Down);
                Input.Press(pause, Keys.Down);
                Input.Press(pause, Keys.Enter);            // Quit Game
                Input.Press(Assert.IsType<MessageBoxScreen>(g.Top), Keys.Enter);
                g.RunUntil(() => g.Top is MainMenuScreen, 120, "main menu");
                // The main menu sits over a fresh BackgroundScreen, and the game screen is gone
                // from the stack.
                Assert.IsType<BackgroundScreen>(g.Screens.First());
                Assert.Null(g.Find<MarathonHuntScreen>());
            }
        }

        [Fact]
        public void DeathEndsTheGameRecordsTheScoreAsGuestAndBGoesToTheMainMenu()
        {
            using (TestGame g = new TestGame(paid: true))
            {
                MarathonHuntScreen hunt = g.StartGame(new MarathonHuntScreen(), Globals.GameMode.MARATHON_HUNT);
                SkipCountdown(g, hunt);
                // The dot starts white after the countdown, so an enemy placed on it kills it; the
                // score of 4321 must then head the marathon table under the name Guest.
                Player.PlayerList[0].PlayerScore = 4321;
                Enemy.EnemyList[0].Position = DotPlace;    // every enemy's colour kills the white dot
                g.RunUntil(() => g.Top is GameOverScreen, 90, "game over");
                Assert.Equal("Guest", HighScoreScreen.MarathonHuntNames[0]);
                Assert.Equal(4321, HighScoreScreen.MarathonHuntScores[0]);
                g.Frames(1);
                // the first results line, "Final Score", is centred on the safe area's middle
                float resultsTop = SafeEdge.SAFE_EDGE_RECT.Center.Y - g.Manager.GameFont.MeasureString("Final Score: ").Y / 2;
                Assert.True(TestGame.EntryColumn((GameOverScreen)g.Top).Bottom <= resultsTop, "Retry and Exit above the results");

                // B on the game over screen goes straight to the main menu.
                Input.Press(g.Top, Buttons.B);
                g.RunUntil(() => g.Top is MainMenuScreen, 120, "main menu");
                Assert.IsType<BackgroundScreen>(g.Screens.First());
            }
        }

        [Fact]
        public void AComboMilestoneUnlocksItsAwardOnceAndThePopUpShowsInGame()
        {
            using (TestGame g = new TestGame(paid: true))
            {
                MarathonHuntScreen hunt = g.StartGame(new MarathonHuntScreen(), Globals.GameMode.MARATHON_HUNT);
                SkipCountdown(g, hunt);
                // A KillCount2 of 15 reaches the combo milestone; after 20 updates award 4 is set
                // and the list holds exactly one entry, so it was added once and not on each
                // update.
                Player.PlayerList[0].KillCount2 = 15;
                g.Updates(20);
                Assert.True(AwardsScreen.Achecivements[4]);
                Assert.Single(AwardsScreen.AchievmentList);
                // Bottom centre of the screen must show the award image: red above 200 and blue
                // under 120.
                Color popUp = g.Snapshot().At(640, 688);   // the award image, bottom centre
                Assert.True(popUp.R > 200 && popUp.B < 120, "pop-up " + popUp);
            }
        }

        [Theory]
        [InlineData(1, 1, 1000)]
        [InlineData(3, 2, 6000)]
        public void HittingAnEnemyOfTheDotsColourScoresTimesLevelAndMultiplier(int multiplier, int level, int score)
        {
            using (TestGame g = new TestGame())
            {
                g.StartGame(new MarathonHuntScreen(), Globals.GameMode.MARATHON_HUNT);
                Player dot = Player.PlayerList[0];
                Enemy enemy = Enemy.EnemyList[0];
                dot.PlayerColour = enemy.EnemyColour;
                dot.Multiplier = multiplier;
                MarathonHuntScreen.levelIDX = level;
                enemy.Scale = 0.8f;
                enemy.Position = DotPlace;

                // A hit of the dot's own colour keeps it alive, counts one kill in KillCount2 and
                // moves the enemy away from the dot.
                CollisionManager.Update(new GameTime());
                Assert.True(dot.IsAlive);
                Assert.Equal(score, dot.PlayerScore);
                Assert.Equal(1, dot.KillCount2);
                Assert.NotEqual(DotPlace, enemy.Position);
            }
        }

        [Fact]
        public void EveryThirdHitRaisesTheMultiplierUntilThreeSecondsPassWithoutAHit()
        {
            using (TestGame g = new TestGame())
            {
                g.StartGame(new MarathonHuntScreen(), Globals.GameMode.MARATHON_HUNT);
                Player dot = Player.PlayerList[0];
                Enemy enemy = Enemy.EnemyList[0];
                for (int hit = 1; hit <= 3; hit++)
                {
                    // The dot's colour is set again before each hit so that every pass is a hit of
                    // the dot's own colour.
                    dot.PlayerColour = enemy.EnemyColour;
                    enemy.Position = DotPlace;
                    CollisionManager.Update(new GameTime());
                    dot.Update(Frame(0.01));
                    // Hits one and two leave the multiplier at 1; the third raises it to 2.
                    Assert.Equal(hit < 3 ? 1 : 2, dot.Multiplier);
                }
                Assert.Equal(3, dot.KillCount2);

                // A three-second frame with no hit resets both the multiplier and KillCount2.
                dot.Update(Frame(3));
                Assert.Equal(1, dot.Multiplier);
                Assert.Equal(0, dot.KillCount2);
            }
        }

        [Fact]
        public void PassingTheTopScoreShowsNewHighScore()
        {
            using (TestGame g = new TestGame())
            {
                MarathonHuntScreen hunt = g.StartGame(new MarathonHuntScreen(), Globals.GameMode.MARATHON_HUNT);
                SkipCountdown(g, hunt);
                // A 200 × 40 box at the bottom of the view; a pixel counts as box blue when blue
                // is over 100 and at least 40 above red.
                Rectangle message = new Rectangle(540, 670, 200, 40);   // the box at the bottom
                System.Func<Color, bool> boxBlue = c => c.B > 100 && c.B > c.R + 40;
                // Before the top score is passed, no pixel there may be box blue; after two
                // updates more than 1000 of its 8000 pixels must be.
                Assert.Equal(0, g.Snapshot().Count(message, boxBlue));
                Player.PlayerList[0].PlayerScore = HighScoreScreen.MarathonHunt_TopScore + 1;
                g.Updates(2);
                Assert.True(g.Snapshot().Count(message, boxBlue) > 1000, "no New High Score box");
            }
        }

        [Fact]
        public void HittingAnEnemyOfAnotherColourKillsTheDot()
        {
            using (TestGame g = new TestGame())
            {
                g.StartGame(new MarathonHuntScreen(), Globals.GameMode.MARATHON_HUNT);
                Player dot = Player.PlayerList[0];
                Enemy enemy = Enemy.EnemyList[0];
                // Red, unless the enemy is red, in which case blue, so the colours always differ.
                dot.PlayerColour = enemy.EnemyColour == GameColour.RED ? GameColour.BLUE : GameColour.RED;
                enemy.Position = DotPlace;

                CollisionManager.Update(new GameTime());
                // Another colour kills the dot, marks it hit and gives no score.
                Assert.False(dot.IsAlive);
                Assert.True(dot.IsHit);
                Assert.Equal(0, dot.PlayerScore);
            }
        }

        [Fact]
        public void OrbsGiveTheirColourWhiteBoostsTheSpeedAndBlackSlowsTheWorld()
        {
            using (TestGame g = new TestGame())
            {
                g.StartGame(new MarathonHuntScreen(), Globals.GameMode.MARATHON_HUNT);
                Player dot = Player.PlayerList[0];
                float speed = dot.CurrentSpeed;

                OrbOf(GameColour.GREEN).Position = DotPlace;
                CollisionManager.Update(new GameTime());
                Assert.Equal(GameColour.GREEN, dot.PlayerColour);

                OrbOf(GameColour.WHITE).Position = DotPlace;
                CollisionManager.Update(new GameTime());
                Assert.True(dot.CurrentSpeed > speed);

                // The world runs at speed 1 until the black orb lowers it.
                Assert.Equal(1f, Camera2d.MatrixSpeed);
                OrbOf(GameColour.BLACK).Position = DotPlace;
                CollisionManager.Update(new GameTime());
                Assert.True(Camera2d.MatrixSpeed < 1f);
            }
        }

        [Fact]
        public void AColouredDotSoundsItsFadingWarningOnceBeforeItTurnsWhiteAgain()
        {
            using (TestGame g = new TestGame())
            {
                g.StartGame(new MarathonHuntScreen(), Globals.GameMode.MARATHON_HUNT);
                Player dot = Player.PlayerList[0];
                OrbOf(GameColour.GREEN).Position = DotPlace;
                CollisionManager.Update(new GameTime());
                Assert.Equal(GameColour.GREEN, dot.PlayerColour);

                // Every cue played since the last engine update (none runs here).
                var played = (System.Collections.Generic.List<Microsoft.Xna.Framework.Audio.Cue>)typeof(Microsoft.Xna.Framework.Audio.AudioEngine)
                    .GetField("ActiveCues", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Audio.ZC2AudioEngine);
                played.Clear();
                // 298 frames of 1/60 s is about 4.97 seconds, just short of five; the fading cue
                // must play exactly once in that span.
                for (int i = 0; i < 5 * 60 - 2; i++)
                    dot.Update(Frame(1 / 60.0));
                Assert.Equal(1, played.Count(cue => cue.Name == "FadingEffect"));
            }
        }

        [Theory]
        [InlineData("MARATHON_HUNT", true)]
        [InlineData("MARATHON_HUNT", false)]
        [InlineData("IN_TIME", true)]
        [InlineData("IN_TIME", false)]
        [InlineData("ZONES", true)]
        [InlineData("ZONES", false)]
        public void GameOverRecordsTheScoreInTheModesTableWhenPaidAndOnlyAsTopScoreInTrial(string modeName, bool paid)
        {
            using (TestGame g = new TestGame(paid))
            {
                Audio.LoadAudio();
                // Every table starts filled with 1000, so any other value in it comes from the
                // game over.
                GlobalSaveDevice.InitSaveData();             // tables of 1000
                Globals.GameMode mode = Mode(modeName);
                Globals.Mode = mode;
                // Building the GameOverScreen is enough to record a score of 2500; it is not added
                // to the manager.
                new GameOverScreen(g.Manager, 2500, 3, 2, 7, PlayerIndex.One);

                var tables = new[]
                {
                    (Globals.GameMode.MARATHON_HUNT, HighScoreScreen.MarathonHuntScores, HighScoreScreen.MarathonHuntNames, HighScoreScreen.MarathonHunt_TopScore),
                    (Globals.GameMode.IN_TIME, HighScoreScreen.TimeExtensionScores, HighScoreScreen.TimeExtensionNames, HighScoreScreen.TimeExtension_TopScore),
                    (Globals.GameMode.ZONES, HighScoreScreen.ZonesScores, HighScoreScreen.ZonesNames, HighScoreScreen.Zones_TopScore),
                };
                foreach (var (tableMode, scores, names, top) in tables)
                {
                    // Only the current mode's table, and only when paid, gets 2500 and Guest at
                    // its head; the other tables keep 1000 and the default name.
                    bool recorded = tableMode == mode && paid;
                    Assert.Equal(recorded ? 2500 : 1000, scores[0]);
                    Assert.Equal(recorded ? "Guest" : "DORDEVEX", names[0]);
                    // The second entry stays 1000 in both cases: after an insert it is the shifted
                    // first 1000.
                    Assert.Equal(1000, scores[1]);
                    // The mode's top score becomes 2500 even in the trial.
                    if (tableMode == mode)
                        Assert.Equal(2500, top);
                }
            }
        }

        [Theory]
        [InlineData("MARATHON_HUNT", typeof(MarathonHuntScreen))]
        [InlineData("IN_TIME", typeof(InTimeScreen))]
        [InlineData("ZONES", typeof(ZonesScreen))]
        public void GameOverRetryStartsTheSameModeAgain(string modeName, System.Type screen)
        {
            using (TestGame g = new TestGame(paid: true))
            {
                Audio.LoadAudio();
                GlobalSaveDevice.InitSaveData();
                Globals.Mode = Mode(modeName);
                GameOverScreen over = new GameOverScreen(g.Manager, 100, 1, 1, 0, PlayerIndex.One);
                // Retry is the first entry, so Enter picks it; the same mode's screen must come to
                // the top within 200 frames.
                g.Manager.AddScreen(over, PlayerIndex.One);
                Input.Press(over, Keys.Enter);             // Retry
                g.RunUntil(() => screen.IsInstanceOfType(g.Top), 200, screen.Name);
            }
        }
    }
}
