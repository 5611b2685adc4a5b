/*
 * Stores the game options, three high-score tables and ten award flags as line-per-value text
 * files in one container through an EasyStorage save device. InitSaveData runs at startup. For
 * each file, a missing file gives defaults to Audio, HighScoreScreen and AwardsScreen, and the
 * defaults are written back unless the game is in trial mode; a present file is parsed into those
 * same fields. The Save methods write the exact layouts the loader reads, so WriteLine order and
 * ReadLine order must stay in step. Every method here wraps its work in an empty outer catch, so
 * failures are silent.
 */
using System;
using EasyStorage;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

namespace DotDash
{
    class GlobalSaveDevice
    {
        /// <summary>
        /// The device must be assigned before any call. If it is null, each method throws on first
        /// use into its empty catch and does nothing.
        /// </summary>
        public static IAsyncSaveDevice SaveDevice = null;        
        /// <summary>
        /// File names inside CONTAINER_NAME. They are public, mutable statics, so changing one
        /// points both saving and loading at another file.
        /// </summary>
        public static string fileName_Options = "OPTIONS";
        public static string fileName_HiScores = "HISCORES";
        public static string CONTAINER_NAME = "DDEPISODE1SAVE";
        public static string fileName_Awards = "AWARDS";

        /// <summary>
        /// Audio engine category names whose volumes InitSaveData sets from the loaded or default
        /// values.
        /// </summary>
        private const string MUSIC = "Music";
        private const string SOUNDFX = "SoundEffects";
        #region SAVEOPTIONS
        /// <summary>
        /// Layout is two lines: music volume, then effects volume. Both are written with the
        /// float's ToString and read back with Single.Parse.
        /// </summary>
        public static void SaveOptions()
        {
            try
            {
                // When the device is not ready, nothing is written and no retry happens here.
                if (SaveDevice.IsReady)
                {
                    SaveDevice.SaveAsync(
                        CONTAINER_NAME,
                        fileName_Options,
                        stream =>
                        {
                            using (StreamWriter writer = new StreamWriter(stream))
                            {
                                writer.WriteLine(Audio.MusicVolume);
                                writer.WriteLine(Audio.EffectsVolume);
                            }
                        });
                }
            }
            catch
            {                
            }
        }
        #endregion SAVEOPTIONS

        #region SAVEHISCORES
        public static void SaveHiScores()
        {
            try
            {

                if (SaveDevice.IsReady)
                {
                    SaveDevice.SaveAsync(
                         CONTAINER_NAME,
                         fileName_HiScores,
                         stream =>
                         {
                             using (StreamWriter writer = new StreamWriter(stream))
                             {
                                 // The layout is sixty lines: ten rounds of name then score for
                                 // Marathon Hunt, Time Extension and Zones, where round i holds
                                 // rank i of each table. Each array needs at least ten entries.
                                 for (int i = 0; i < 10; i++)
                                 {
                                     writer.WriteLine(HighScoreScreen.MarathonHuntNames[i]);
                                     writer.WriteLine(HighScoreScreen.MarathonHuntScores[i]);
                                     writer.WriteLine(HighScoreScreen.TimeExtensionNames[i]);
                                     writer.WriteLine(HighScoreScreen.TimeExtensionScores[i]);
                                     writer.WriteLine(HighScoreScreen.ZonesNames[i]);
                                     writer.WriteLine(HighScoreScreen.ZonesScores[i]);
                                 }
                             }
                         });
                }
            }
            catch
            {                
            }
        }     

        #endregion SAVEHISCORES

        #region SAVEAWARDS

        public static void SaveAwards()
        {
            try
            {

                if (SaveDevice.IsReady)
                {
                    SaveDevice.SaveAsync(
                         CONTAINER_NAME,
                         fileName_Awards,
                         stream =>
                         {
                             using (StreamWriter writer = new StreamWriter(stream))
                             {
                                 // Writes ten lines of bool text, read back with bool.Parse in
                                 // InitSaveData.
                                 for (int i = 0; i < 10; i++)
                                 {
                                     writer.WriteLine(AwardsScreen.Achecivements[i]);
                                 }
                             }
                         });
                }
            }
            catch
            {
            }
        }
        #endregion SAVEAWARDS                

        #region INITSAVEDATA
        public static void InitSaveData()
        {
            // An exception outside the inner catches ends InitSaveData at once, so any files after
            // the failing step are not loaded.
            try
            {
                if (!SaveDevice.FileExists(CONTAINER_NAME, fileName_Options))
                {
                    // Default volumes for a missing options file: 0.6 for music, 0.4 for effects.
                    Audio.MusicVolume = 0.6f;
                    Audio.EffectsVolume = 0.4f;

                    // Setting the Audio fields alone does not change the engine's volume. The
                    // category volumes are pushed here for the defaults, and again after loading.
                    AudioCategory category = Audio.ZC2AudioEngine.GetCategory(MUSIC);
                    category.SetVolume(Audio.MusicVolume);

                    AudioCategory category2 = Audio.ZC2AudioEngine.GetCategory(SOUNDFX);
                    category2.SetVolume(Audio.EffectsVolume);
                    // In trial mode the defaults apply for the session but are not written, so the
                    // file stays missing and the next launch takes this branch again.
                    if ((!Guide.IsTrialMode))
                    {
                        SaveOptions();
                    }
                }
                else if (SaveDevice.FileExists(CONTAINER_NAME, fileName_Options))
                {
                    try
                    {
                    // A missing or unparsable line throws into the inner catch below, which
                    // restores both defaults.
                    SaveDevice.Load(
                        CONTAINER_NAME,
                        fileName_Options,
                        stream =>
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                Audio.MusicVolume = Single.Parse(reader.ReadLine());
                                Audio.EffectsVolume = Single.Parse(reader.ReadLine());
                            }
                        });
                    }
                    catch
                    {
                        // A file that cannot be read gives the defaults, and the scores and
                        // awards below still load.
                        Audio.MusicVolume = 0.6f;
                        Audio.EffectsVolume = 0.4f;
                    }
                    // Runs after either a successful load or the fallback, so the engine always
                    // gets the final values.
                    AudioCategory category = Audio.ZC2AudioEngine.GetCategory(MUSIC);
                    category.SetVolume(Audio.MusicVolume);

                    AudioCategory category2 = Audio.ZC2AudioEngine.GetCategory(SOUNDFX);
                    category2.SetVolume(Audio.EffectsVolume);
                }
                // HiScores init
                if (!SaveDevice.FileExists(CONTAINER_NAME, fileName_HiScores))
                {
                    // Marathon Hunt                    
                    HighScoreScreen.MarathonHuntScores = new int[10];
                    // Fresh ten-slot arrays replace any existing tables before they are filled.
                    HighScoreScreen.MarathonHuntNames = new string[10];
                    // Time Extension
                    HighScoreScreen.TimeExtensionScores = new int[10];
                    HighScoreScreen.TimeExtensionNames = new string[10];
                    // Zones
                    HighScoreScreen.ZonesScores = new int[10];
                    HighScoreScreen.ZonesNames = new string[10];
                    // Every rank in all three tables starts with the same default name and a score
                    // of 1000.
                    for (int i = 0; i < 10; i++)
                    {
                        //Marathon Hunt
                        HighScoreScreen.MarathonHuntNames[i] = "DORDEVEX";
                        HighScoreScreen.MarathonHuntScores[i] = 1000;
                        // Time Extension
                        HighScoreScreen.TimeExtensionNames[i] = "DORDEVEX";
                        HighScoreScreen.TimeExtensionScores[i] = 1000;
                        // Zones
                        HighScoreScreen.ZonesNames[i] = "DORDEVEX";
                        HighScoreScreen.ZonesScores[i] = 1000;
                    }
                    if ((!Guide.IsTrialMode))
                    {
                        SaveHiScores();
                    }
                    // Top scores are read from slot 0, so each table is kept highest first; the
                    // saved file keeps that order.
                    HighScoreScreen.MarathonHunt_TopScore = HighScoreScreen.MarathonHuntScores[0];
                    HighScoreScreen.TimeExtension_TopScore = HighScoreScreen.TimeExtensionScores[0];
                    HighScoreScreen.Zones_TopScore = HighScoreScreen.ZonesScores[0];
                }
                else if (SaveDevice.FileExists(CONTAINER_NAME, fileName_HiScores))
                {
                    // Marathon Hunt
                    HighScoreScreen.MarathonHuntScores = new int[10];
                    HighScoreScreen.MarathonHuntNames = new string[10];
                    // Time Extension
                    HighScoreScreen.TimeExtensionScores = new int[10];
                    HighScoreScreen.TimeExtensionNames = new string[10];
                    // Zones
                    HighScoreScreen.ZonesScores = new int[10];
                    HighScoreScreen.ZonesNames = new string[10];
                    // The arrays are allocated before loading. A failure partway through leaves
                    // some rows parsed, and the catch then overwrites all ten rows with defaults.
                    try
                    {
                    SaveDevice.Load(
                         CONTAINER_NAME,
                         fileName_HiScores,
                         stream =>
                         {
                             using (StreamReader reader = new StreamReader(stream))
                             {
                                 for (int i = 0; i < 10; i++)
                                 {
                                     // Marathon Hunt
                                     HighScoreScreen.MarathonHuntNames[i] = reader.ReadLine();
                                     // ReadLine returns null at end of stream and Int32.Parse
                                     // rejects null or non-numeric text, so a short or damaged
                                     // file lands in the catch.
                                     HighScoreScreen.MarathonHuntScores[i] = Int32.Parse(reader.ReadLine());
                                     // Time Extension
                                     HighScoreScreen.TimeExtensionNames[i] = reader.ReadLine();
                                     HighScoreScreen.TimeExtensionScores[i] = Int32.Parse(reader.ReadLine());
                                     // Zones
                                     HighScoreScreen.ZonesNames[i] = reader.ReadLine();
                                     HighScoreScreen.ZonesScores[i] = Int32.Parse(reader.ReadLine());
                                 }
                             }
                         });
                    }
                    catch
                    {
                        // A file that cannot be read gives the default tables.
                        for (int i = 0; i < 10; i++)
                        {
                            HighScoreScreen.MarathonHuntNames[i] = HighScoreScreen.TimeExtensionNames[i] = HighScoreScreen.ZonesNames[i] = "DORDEVEX";
                            HighScoreScreen.MarathonHuntScores[i] = HighScoreScreen.TimeExtensionScores[i] = HighScoreScreen.ZonesScores[i] = 1000;
                        }
                    }
                    // Top scores are refreshed from slot 0 after either a load or the default
                    // fallback.
                    HighScoreScreen.MarathonHunt_TopScore = HighScoreScreen.MarathonHuntScores[0];
                    HighScoreScreen.TimeExtension_TopScore = HighScoreScreen.TimeExtensionScores[0];
                    HighScoreScreen.Zones_TopScore = HighScoreScreen.ZonesScores[0];
                }

                if (!SaveDevice.FileExists(CONTAINER_NAME, fileName_Awards))
                {
                    // InitAwards prepares the awards before they are saved, and is skipped for
                    // saving in trial mode as with the other files.
                    AwardsScreen.InitAwards();

                    if ((!Guide.IsTrialMode))
                    {
                        SaveAwards();
                    }
                }
                else if (SaveDevice.FileExists(CONTAINER_NAME, fileName_Awards))
                {
                    // This load has no inner catch. A bad line throws to the outer catch: flags
                    // parsed before it keep their values and the rest keep what InitAwards set.
                    SaveDevice.Load(
                         CONTAINER_NAME,
                         fileName_Awards,
                         stream =>
                         {
                             // InitAwards runs inside the load callback, before any line is read,
                             // so the array is prepared before the parsed flags are written into
                             // it.
                             AwardsScreen.InitAwards();
                             using (StreamReader reader = new StreamReader(stream))
                             {
                                 AwardsScreen.Achecivements[0] = bool.Parse(reader.ReadLine());
                                 AwardsScreen.Achecivements[1] = bool.Parse(reader.ReadLine());
                                 AwardsScreen.Achecivements[2] = bool.Parse(reader.ReadLine());
                                 AwardsScreen.Achecivements[3] = bool.Parse(reader.ReadLine());
                                 AwardsScreen.Achecivements[4] = bool.Parse(reader.ReadLine());
                                 AwardsScreen.Achecivements[5] = bool.Parse(reader.ReadLine());
                                 AwardsScreen.Achecivements[6] = bool.Parse(reader.ReadLine());
                                 AwardsScreen.Achecivements[7] = bool.Parse(reader.ReadLine());
                                 AwardsScreen.Achecivements[8] = bool.Parse(reader.ReadLine());
                                 AwardsScreen.Achecivements[9] = bool.Parse(reader.ReadLine());                                                                                                                                 
                             }
                         });
                }
            }
            catch
            {                
            }
        }
        #endregion INITSAVEDATA       

    }
}
