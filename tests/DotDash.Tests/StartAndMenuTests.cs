/*
 * Drives the game through its screens: logo, title, main menu and the portals to credits, options,
 * awards, controls, game modes and the high scores or the store. TestGame steps frames and
 * updates, holds or taps pad input and samples rendered pixels, and Input presses keys or buttons
 * on a given screen. Most transitions are checked by the type on top of the screen stack after one
 * frame, or by RunUntil with a frame limit and a label for the failure message. Trial and paid
 * behaviour are switched through Guide.IsTrialMode or TestGame's paid argument, and Said captures
 * console text.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DotDash.Tests
{
    /// <summary>From the start through the menus, the high scores and the store.</summary>
    public class StartAndMenuTests
    {
        /// <summary>
        /// Strong red with little green and blue; used to count the red Demo pixels.
        /// </summary>
        static bool IsRed(Color c) => c.R > 150 && c.G < 90 && c.B < 90;

        [Fact]
        public void StartShowsTheLogoForThreeSecondsThenTheTitleOverTheMenuBackground()
        {
            // The sound is disposed first, so the non-null sound bank at the end shows that the
            // start loaded audio again.
            Audio.DisposeSound();
            using (TestGame g = new TestGame())
            {
                Assert.Equal(new Rectangle(0, 0, 1280, 720), g.Game.GraphicsDevice.Viewport.Bounds);
                Assert.IsType<DORDEVEXLogoScreen>(g.Screens.Single());
                // 170 updates fall short of the 180 that three seconds take at sixty a second, so
                // the logo must still be the only screen.
                g.Updates(170);
                Assert.IsType<DORDEVEXLogoScreen>(g.Screens.Single());

                g.RunUntil(() => g.Find<SplashScreen>() != null, 60, "title screen");
                // The background must sit below the title, in that order.
                Assert.Collection(g.Screens, s => Assert.IsType<BackgroundScreen>(s), s => Assert.IsType<SplashScreen>(s));
                Assert.NotNull(Audio.ZC2SoundBank);
            }
        }

        [Fact]
        public void TitleStickGrowsTheSafeAreaAndAPadsAPicksThePlayerLoadsTheSaveDataAndOpensTheMenu()
        {
            using (TestGame g = new TestGame(withPad: true))
            {
                SplashScreen title = g.StartAtTitle();
                Assert.Equal(new Rectangle(0, 0, 1280, 720), SafeEdge.SAFE_EDGE_RECT);
                // Holding the stick left for ten frames must push the safe area past both sides of
                // the screen.
                g.HoldStick(new Vector2(-1, 0), 10);
                Assert.True(SafeEdge.LEFT < 0 && SafeEdge.RIGHT > 1280, "safe area " + SafeEdge.SAFE_EDGE_RECT);

                // These are nulled and zeroed so the assertions after the press show the save data
                // was loaded and filled with defaults.
                HighScoreScreen.MarathonHuntScores = null;
                HighScoreScreen.TimeExtension_TopScore = HighScoreScreen.Zones_TopScore = 0;
                AwardsScreen.Achecivements = null;
                InputState input = new InputState();
                // A on pad index 1 is expected to make PlayerIndex.Two the controlling player.
                input.CurrentGamePadStates[1] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.A);
                title.HandleInput(input);

                Assert.True(GlobalSaveDevice.SaveDevice.IsReady);
                Assert.Equal(0.6f, Audio.MusicVolume);
                Assert.Equal(0.4f, Audio.EffectsVolume);
                Assert.All(HighScoreScreen.MarathonHuntScores, s => Assert.Equal(1000, s));
                Assert.Equal(new[] { 1000, 1000, 1000 }, new[] { HighScoreScreen.MarathonHunt_TopScore, HighScoreScreen.TimeExtension_TopScore, HighScoreScreen.Zones_TopScore });
                Assert.All(AwardsScreen.Achecivements, Assert.False);
                MainMenuScreen menu = Assert.IsType<MainMenuScreen>(g.Top);
                Assert.Equal(PlayerIndex.Two, menu.ControllingPlayerOne);
                Assert.Null(g.Find<SplashScreen>());
            }
        }

        [Fact]
        public void MainMenuShowsDemoOnlyInTrialAndEscapeGoesBackToTheTitle()
        {
            using (TestGame g = new TestGame())
            {
                MainMenuScreen menu = g.StartAtMainMenu();
                Rectangle demo = new Rectangle(10, 10, 100, 50);
                // The demo rectangle is sampled in the top-left. More than 20 red pixels means
                // Demo is drawn in trial. Zero after paid shows it disappears, and trial is set
                // back for the other tests.
                Assert.True(g.Snapshot().Count(demo, IsRed) > 20, "no red Demo in trial");
                Guide.IsTrialMode = false;
                Assert.Equal(0, g.Snapshot().Count(demo, IsRed));
                Guide.IsTrialMode = true;

                // Enter away from the portals chooses nothing, and must not keep Escape from working.
                Input.Press(menu, Keys.Enter);
                // One frame between the presses lets the menu handle Enter before Escape arrives.
                g.Frames(1);
                Input.Press(menu, Keys.Escape);
                g.RunUntil(() => g.Top is SplashScreen, 120, "title screen");
                Assert.Null(g.Find<MainMenuScreen>());
            }
        }

        [Fact]
        public void CreditsPortalOpensTheCreditsAndBGoesBackToTheMainMenu()
        {
            using (TestGame g = new TestGame())
            {
                CreditsScreen credits = g.OpenPortal<CreditsScreen>(g.StartAtMainMenu(), Keys.Left, 52);
                Input.Press(credits, Buttons.B);
                g.Frames(1);
                Assert.IsType<MainMenuScreen>(g.Top);
                Assert.Null(g.Find<CreditsScreen>());
            }
        }

        [Fact]
        public void OptionsPortalMovesTheVolumesAndPadBSavesThemAndLeaves()
        {
            using (TestGame g = new TestGame())
            {
                OptionsScreen options = g.OpenPortal<OptionsScreen>(g.StartAtMainMenu(), Keys.Right, 50);
                Input.Press(options, Keys.Right);
                Input.Press(options, Keys.Down);
                Input.Press(options, Keys.Left);
                // Right raises music from 0.6 to 0.7, Down moves to the effects row, and Left
                // lowers effects from 0.4 to 0.3. Three decimal places absorb float error.
                Assert.Equal(0.7f, Audio.MusicVolume, 3);
                Assert.Equal(0.3f, Audio.EffectsVolume, 3);

                Input.Press(options, Buttons.B);
                g.RunUntil(() => g.Top is MainMenuScreen, 10, "main menu");
                // The options file holds music on its first line and effects on its second.
                string[] saved = File.ReadAllLines(Path.Combine(g.SaveFolder, GlobalSaveDevice.CONTAINER_NAME, GlobalSaveDevice.fileName_Options));
                Assert.Equal(0.7f, float.Parse(saved[0]), 3);
                Assert.Equal(0.3f, float.Parse(saved[1]), 3);
            }
        }

        [Fact]
        public void AwardsFromOptionsShowTheUnlockedAwardsOnTwoPagesAndBGoesBackToOptions()
        {
            using (TestGame g = new TestGame())
            {
                OptionsScreen options = g.StartAt(new OptionsScreen());
                // Award 0 is unlocked before the screen opens, so its icon must be drawn in
                // colour.
                AwardsScreen.Achecivements[0] = true;
                Input.Press(options, Buttons.A);
                g.Frames(1);
                AwardsScreen awards = Assert.IsType<AwardsScreen>(g.Top);

                // AwardsBG1 is redder than AwardsBG2; award 0 (page 1, row 1) is a yellow icon.
                Assert.Equal(1, Page(g));
                Assert.True(g.Probe.At(932, 197).B < 120 && g.Probe.At(932, 197).R > 200, "award 0 shown");
                Input.Press(awards, Keys.Right);
                Assert.Equal(2, Page(g));
                // The same spot on page 2 holds award 5, still locked, so it must be dark.
                Assert.True(g.Probe.At(932, 197).R < 100, "award 5 shown while locked");
                Input.Press(awards, Keys.Right);
                // A second Right wraps from page 2 back to page 1.
                Assert.Equal(1, Page(g));

                Input.Press(awards, Buttons.B);
                g.Frames(1);
                Assert.IsType<OptionsScreen>(g.Top);
            }
        }

        static int Page(TestGame g)
        {
            Color c = g.Snapshot().At(640, 100);
            // The page is read from the background colour at (640, 100): redder means page 1,
            // greener means page 2. A tie gives 0, so an unknown background fails both page
            // checks.
            return c.R > c.G ? 1 : c.G > c.R ? 2 : 0;
        }

        [Fact]
        public void ControlsFromOptionsAndBackToOptions()
        {
            using (TestGame g = new TestGame())
            {
                // Y on the options screen is expected to open the controls screen.
                Input.Press(g.StartAt(new OptionsScreen()), Buttons.Y);
                g.Frames(1);
                ControlsScreen controls = Assert.IsType<ControlsScreen>(g.Top);
                Input.Press(controls, Buttons.B);
                g.Frames(1);
                Assert.IsType<OptionsScreen>(g.Top);
            }
        }

        [Fact]
        public void GameModesInTrialOpenOnlyMarathonHuntThroughTheLoadingScreen()
        {
            using (TestGame g = new TestGame(withPad: true))
            {
                // In trial, A on In Time and then on Zones must do nothing, and after three
                // updates the same mode screen is still on top.
                GameModeScreen modes = g.OpenPortal<GameModeScreen>(g.StartAtMainMenu(), Keys.Down, 18);
                g.HoldStick(new Vector2(0, -1), 25);      // onto In Time
                g.Tap(Buttons.A);
                g.HoldStick(new Vector2(1, 0), 45);       // onto Zones
                g.Tap(Buttons.A);
                g.Updates(3);
                Assert.Same(modes, g.Top);

                g.HoldStick(new Vector2(-1, 0), 70);      // onto Marathon Hunt
                g.Tap(Buttons.A);
                bool loading = false;
                // The |= latches once the loading screen has been on top, and && then requires the
                // hunt screen too. The condition passes only after a frame where loading was seen.
                g.RunUntil(() => (loading |= g.Top is LoadingScreen) && g.Top is MarathonHuntScreen, 200, "Marathon Hunt");
                Assert.Equal(Globals.GameMode.MARATHON_HUNT, Globals.Mode);
            }
        }

        [Theory]
        [InlineData(0, "IN_TIME", typeof(InTimeScreen))]
        [InlineData(45, "ZONES", typeof(ZonesScreen))]
        public void PaidGameModesOpenInTimeAndZones(int stickRight, string mode, Type screen)
        {
            using (TestGame g = new TestGame(paid: true, withPad: true))
            {
                g.StartAt(new GameModeScreen());
                g.HoldStick(new Vector2(0, -1), 25);
                // A value of 0 skips the sideways hold and leaves the selection on In Time.
                if (stickRight > 0)
                    g.HoldStick(new Vector2(1, 0), stickRight);
                g.Tap(Buttons.A);
                g.RunUntil(() => screen.IsInstanceOfType(g.Top), 200, screen.Name);
                Assert.Equal(mode, Globals.Mode.ToString());
            }
        }

        [Fact]
        public void BackOnTheGameModesGoesToTheMainMenu()
        {
            using (TestGame g = new TestGame())
            {
                // Back on the pad is expected to leave the game modes for the main menu.
                Input.Press(g.StartAt(new GameModeScreen()), Buttons.Back);
                g.Frames(1);
                Assert.IsType<MainMenuScreen>(g.Top);
            }
        }

        [Fact]
        public void PaidHighScorePortalOpensTheTablesAndBGoesBackToTheMainMenu()
        {
            using (TestGame g = new TestGame(paid: true))
            {
                HighScoreScreen scores = g.OpenPortal<HighScoreScreen>(g.StartAtMainMenu(), Keys.Up, 21);
                // Right switches to another table before B leaves, so leaving is checked from a
                // table other than the first.
                Input.Press(scores, Keys.Right);
                g.Frames(1);
                Input.Press(scores, Buttons.B);
                g.Frames(1);
                Assert.IsType<MainMenuScreen>(g.Top);
            }
        }

        [Fact]
        public void TrialHighScorePortalIsTheStoreItRefusesAGuestAndTheGameStaysTrial()
        {
            using (TestGame g = new TestGame())
            {
                MainMenuScreen menu = g.StartAtMainMenu();
                string said = Said(() =>
                {
                    // Twenty-one Up presses and then Enter select the high-score portal, which
                    // opens the store in trial. Forty updates give the attempt time to report.
                    for (int i = 0; i < 21; i++)
                        Input.Press(menu, Keys.Up);
                    Input.Press(menu, Keys.Enter);
                    g.Updates(40);
                });
                // The purchase is refused for a guest, so the menu stays on top and the game stays
                // in trial.
                Assert.Contains("not a valid profile", said);
                Assert.Same(menu, g.Top);
                Assert.True(Guide.IsTrialMode);
            }
        }

        /// <summary>What the code writes to the console meanwhile (the guide stand-in's messages).</summary>
        internal static string Said(Action action)
        {
            // The real console writer is kept and put back in finally, so output is restored even
            // if the action throws. Everything written in the meantime is returned.
            TextWriter console = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try { action(); }
            finally { Console.SetOut(console); }
            return writer.ToString();
        }
    }
}
