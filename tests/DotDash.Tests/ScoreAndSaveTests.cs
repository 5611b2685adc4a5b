/*
 * Checks saving and scoring: options, high-score tables and award flags written by one TestGame
 * are read back by the next, unreadable files fall back to defaults, a first start writes files
 * only when paid, and new scores and milestones follow fixed rules. The tables and award arrays
 * are static fields on HighScoreScreen and AwardsScreen, so tests null or overwrite them before
 * asserting, to prove that loading refilled them. Any check on written files comes after
 * TestGame.WaitForSaves. Guide.IsTrialMode is static and is set back to true in finally blocks,
 * because the other tests expect trial.
 */
using System.IO;
using System.Linq;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DotDash.Tests
{
    /// <summary>Saving and loading, and the rules of the high-score tables and the awards.</summary>
    public class ScoreAndSaveTests
    {
        /// <summary>
        /// Builds the path where the save device keeps a file: the save folder, then the container
        /// directory, then the file name.
        /// </summary>
        static string FileOf(string folder, string name) => Path.Combine(folder, GlobalSaveDevice.CONTAINER_NAME, name);

        [Fact]
        public void OptionsScoresAndAwardsSavedInOneRunAreReadBackOnTheNextStart()
        {
            // One folder serves both game runs, so the second run reads what the first one wrote.
            // The finally block deletes it even if an assertion fails.
            string folder = TestGame.NewFolder();
            try
            {
                using (TestGame g = new TestGame(paid: true, saveFolder: folder))
                {
                    // Going past the title readies the save device before any value is changed or
                    // saved.
                    Input.Press(g.StartAtTitle(), Keys.Enter);
                    Audio.MusicVolume = 0.2f;
                    Audio.EffectsVolume = 0.9f;
                    GlobalSaveDevice.SaveOptions();
                    // 7000 goes above a default table of 1000s, so after reloading the table must
                    // begin 7000, 1000.
                    HighScoreScreen.ZonesNewHiScore(7000, "Zed", HighScoreScreen.ZonesScores, HighScoreScreen.ZonesNames);
                    AwardsScreen.Achecivements[9] = true;
                    GlobalSaveDevice.SaveAwards();
                }
                // The static state is wiped between runs, so the assertions below can only pass if
                // the second start read the files.
                HighScoreScreen.ZonesScores = null;
                HighScoreScreen.Zones_TopScore = 0;
                AwardsScreen.InitAwards();

                using (TestGame g = new TestGame(paid: true, saveFolder: folder))
                {
                    Input.Press(g.StartAtTitle(), Keys.Enter);
                    Assert.Equal(0.2f, Audio.MusicVolume);
                    Assert.Equal(0.9f, Audio.EffectsVolume);
                    Assert.Equal(new[] { 7000, 1000 }, HighScoreScreen.ZonesScores.Take(2));
                    Assert.Equal("Zed", HighScoreScreen.ZonesNames[0]);
                    Assert.Equal(7000, HighScoreScreen.Zones_TopScore);
                    // Only award 9 may be set after the reload.
                    Assert.Equal(new[] { 9 }, Enumerable.Range(0, 10).Where(i => AwardsScreen.Achecivements[i]));
                }
            }
            finally
            {
                TestGame.DeleteFolder(folder);
            }
        }

        [Fact]
        public void UnreadableOptionsAndScoresFilesGiveTheirDefaultsAndTheAwardsStillLoad()
        {
            using (TestGame g = new TestGame())
            {
                Directory.CreateDirectory(Path.Combine(g.SaveFolder, GlobalSaveDevice.CONTAINER_NAME));
                // "loud" is not a number, so both volumes must fall back to 0.6 and 0.4.
                File.WriteAllText(FileOf(g.SaveFolder, GlobalSaveDevice.fileName_Options), "loud\n");
                File.WriteAllText(FileOf(g.SaveFolder, GlobalSaveDevice.fileName_HiScores), "Zed\n7000\n");   // cut short
                // These are nulled so the assertions show InitSaveData rebuilt every table and the
                // award array.
                HighScoreScreen.ZonesNames = null;
                AwardsScreen.Achecivements = null;
                Audio.LoadAudio();
                GlobalSaveDevice.InitSaveData();

                Assert.Equal(0.6f, Audio.MusicVolume);
                Assert.Equal(0.4f, Audio.EffectsVolume);
                Assert.Equal(Enumerable.Repeat(1000, 10), HighScoreScreen.MarathonHuntScores);
                // A cut-short scores file resets every table, not just the part that was read: ten
                // scores of 1000 under the default name.
                Assert.Equal(Enumerable.Repeat("DORDEVEX", 10), HighScoreScreen.ZonesNames);
                Assert.Equal(1000, HighScoreScreen.MarathonHunt_TopScore);
                // No awards file exists here, so the awards still load, with none unlocked.
                Assert.Empty(Unlocked);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AFirstStartWritesTheDefaultsOnlyWhenPaid(bool paid)
        {
            // The first constructor argument is paid. The test expects that a trial start writes
            // nothing.
            using (TestGame g = new TestGame(paid))
            {
                Audio.LoadAudio();
                GlobalSaveDevice.InitSaveData();
                TestGame.WaitForSaves();
                // All three files must exist when paid, and none in trial.
                foreach (string name in new[] { GlobalSaveDevice.fileName_Options, GlobalSaveDevice.fileName_HiScores, GlobalSaveDevice.fileName_Awards })
                    Assert.Equal(paid, File.Exists(FileOf(g.SaveFolder, name)));
            }
        }

        /// <summary>Ten scores from 1000 down to 100, named n0 to n9, as the Marathon Hunt table.</summary>
        static (int[] scores, string[] names) HuntTable()
        {
            // Scores run 1000, 900 and so on down to 100. The arrays returned are the same ones
            // stored on HighScoreScreen, so the test sees edits made in place.
            HighScoreScreen.MarathonHuntScores = Enumerable.Range(0, 10).Select(i => 1000 - 100 * i).ToArray();
            HighScoreScreen.MarathonHuntNames = Enumerable.Range(0, 10).Select(i => "n" + i).ToArray();
            return (HighScoreScreen.MarathonHuntScores, HighScoreScreen.MarathonHuntNames);
        }

        [Theory]
        [InlineData(1500, 0)]
        [InlineData(950, 1)]
        [InlineData(150, 9)]
        [InlineData(100, -1)]
        public void ANewScoreGoesInBelowTheHigherOnesAndPushesTheLastOut(int score, int place)
        {
            // 1500 beats every entry and goes to place 0. 950 falls between 1000 and 900, so place
            // 1. 150 falls between 200 and 100, so place 9, and 100 drops out. 100 only ties the
            // last entry, so it enters nowhere (−1).
            var (scores, names) = HuntTable();
            // Zip pairs each score with its name as a tuple with First and Second. Inserting at
            // the place and removing index 10 models the push-out.
            var expected = scores.Zip(names).ToList();
            if (place >= 0)
            {
                expected.Insert(place, (score, "new"));
                expected.RemoveAt(10);
            }
            HighScoreScreen.HuntNewHiScore(score, "new", scores, names);
            Assert.Equal(expected.Select(e => e.First), scores);
            Assert.Equal(expected.Select(e => e.Second), names);
            // The top score must always follow the head of the table.
            Assert.Equal(scores[0], HighScoreScreen.MarathonHunt_TopScore);
        }

        [Theory]
        [InlineData("MARATHON_HUNT")]
        [InlineData("IN_TIME")]
        [InlineData("ZONES")]
        public void EachModesNewHighScoreSetsThatModesTopScoreAndSavesTheTables(string mode)
        {
            string folder = TestGame.NewFolder();
            // Pointing the static save device at a folder lets a save happen without a TestGame.
            // The finally block clears it again.
            GlobalSaveDevice.SaveDevice = new FolderSaveDevice(folder);
            try
            {
                // Every table and top score starts at zero, so only the mode that was called can
                // show 5000.
                HighScoreScreen.MarathonHuntScores = new int[10]; HighScoreScreen.MarathonHuntNames = new string[10];
                HighScoreScreen.TimeExtensionScores = new int[10]; HighScoreScreen.TimeExtensionNames = new string[10];
                HighScoreScreen.ZonesScores = new int[10]; HighScoreScreen.ZonesNames = new string[10];
                HighScoreScreen.MarathonHunt_TopScore = HighScoreScreen.TimeExtension_TopScore = HighScoreScreen.Zones_TopScore = 0;

                if (mode == "MARATHON_HUNT")
                    HighScoreScreen.HuntNewHiScore(5000, "new", HighScoreScreen.MarathonHuntScores, HighScoreScreen.MarathonHuntNames);
                else if (mode == "IN_TIME")
                    HighScoreScreen.ExtensionNewHiScore(5000, "new", HighScoreScreen.TimeExtensionScores, HighScoreScreen.TimeExtensionNames);
                else
                    HighScoreScreen.ZonesNewHiScore(5000, "new", HighScoreScreen.ZonesScores, HighScoreScreen.ZonesNames);
                int[] tops = { HighScoreScreen.MarathonHunt_TopScore, HighScoreScreen.TimeExtension_TopScore, HighScoreScreen.Zones_TopScore };

                // The index maps the mode to its slot in tops. Only that slot may be 5000.
                int index = new[] { "MARATHON_HUNT", "IN_TIME", "ZONES" }.ToList().IndexOf(mode);
                Assert.Equal(Enumerable.Range(0, 3).Select(i => i == index ? 5000 : 0), tops);
                TestGame.WaitForSaves();
                // All three tables share the one scores file, so finding the "new" line shows this
                // table was saved.
                Assert.Contains("new", File.ReadAllLines(FileOf(folder, GlobalSaveDevice.fileName_HiScores)));
            }
            finally
            {
                GlobalSaveDevice.SaveDevice = null;
                TestGame.DeleteFolder(folder);
            }
        }

        static void Reach(string milestone, int value)
        {
            // Count milestones take the value directly. The timed ones treat it as seconds of
            // play.
            switch (milestone)
            {
                case "AllIAboutTheBenjamins": AwardsScreen.AllIAboutTheBenjamins(value); break;
                case "GoldDigga": AwardsScreen.GoldDigga(value); break;
                case "BlocksWithCollision1": AwardsScreen.BlocksWithCollision1(value); break;
                case "BlocksWithCollision2": AwardsScreen.BlocksWithCollision2(value); break;
                case "ComboMaster": AwardsScreen.ComboMaster(value); break;
                case "CombosRUs": AwardsScreen.CombosRUs(value); break;
                default:
                    // The timed awards: value is the seconds of play.
                    float timer = 0;
                    // The timer starts at 0 and the whole value arrives as one elapsed step, so a
                    // single call adds value seconds.
                    GameTime time = new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromSeconds(value));
                    if (milestone == "Hunter") AwardsScreen.Hunter(time, ref timer);
                    else if (milestone == "InTheZone") AwardsScreen.InTheZone(time, ref timer);
                    else AwardsScreen.InTime(time, ref timer);
                    break;
            }
        }

        /// <summary>
        /// Lists the indexes of the ten award flags that are set.
        /// </summary>
        static int[] Unlocked => Enumerable.Range(0, 10).Where(i => AwardsScreen.Achecivements[i]).ToArray();

        [Theory]
        [InlineData("AllIAboutTheBenjamins", 999999, 1000000, 0)]
        [InlineData("BlocksWithCollision1", 49, 50, 2)]
        [InlineData("BlocksWithCollision2", 99, 100, 3)]
        [InlineData("ComboMaster", 14, 15, 4)]
        [InlineData("CombosRUs", 24, 25, 5)]
        [InlineData("GoldDigga", 4999999, 5000000, 6)]
        [InlineData("Hunter", 299, 300, 7)]
        [InlineData("InTheZone", 299, 300, 8)]
        [InlineData("InTime", 299, 300, 9)]
        public void AMilestoneUnlocksItsAwardFromItsThresholdOnceWhenPaid(string milestone, int below, int at, int award)
        {
            // Awards need the paid state. It is static, so it is set back to true in finally.
            Guide.IsTrialMode = false;
            try
            {
                AwardsScreen.InitAwards();
                // The list is cleared so its count covers only the unlocks made by this test.
                AwardsScreen.AchievmentList.Clear();
                Reach(milestone, below);
                Assert.Empty(Unlocked);
                Reach(milestone, at);
                Assert.Equal(new[] { award }, Unlocked);
                // Going past the threshold again must not add a second entry, so an award is
                // announced only once.
                Reach(milestone, at + 1);
                Assert.Single(AwardsScreen.AchievmentList);
            }
            finally
            {
                Guide.IsTrialMode = true;
                AwardsScreen.AchievmentList.Clear();
            }
        }

        [Fact]
        public void NoAwardUnlocksInTrial()
        {
            // Trial is the default state here, so every milestone below is reached in trial.
            AwardsScreen.InitAwards();
            AwardsScreen.AchievmentList.Clear();
            // 10,000,000 is above every threshold in the table above, counts and seconds alike.
            foreach (string milestone in new[] { "AllIAboutTheBenjamins", "GoldDigga", "BlocksWithCollision1", "BlocksWithCollision2", "ComboMaster", "CombosRUs", "Hunter", "InTheZone", "InTime" })
                Reach(milestone, 10000000);
            AwardsScreen.AllIDoIsMultiply();
            Assert.Empty(Unlocked);
            Assert.Empty(AwardsScreen.AchievmentList);
        }
    }
}
