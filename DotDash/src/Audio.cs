/*
 * Holds the game's single XACT engine, sound bank and wave bank in static fields, along with the
 * music and effects volumes. LoadAudio must run before any code calls GetCue or GetCategory on
 * these fields. LoadAudio reapplies the stored volumes to the categories, so earlier choices
 * survive a reload.
 */
using Microsoft.Xna.Framework.Audio;

namespace DotDash
{
    public static class Audio
    {
        public static AudioEngine ZC2AudioEngine;
        public static SoundBank ZC2SoundBank;
        public static WaveBank ZC2WaveBank;

        const string MUSIC = "Music", SOUNDFX = "SoundEffects";


        
        /// <summary>
        /// Full volume is the default. OptionsScreen keeps both values within [0, 1].
        /// </summary>
        public static float MusicVolume = 1.0f, EffectsVolume = 1.0f;

        public static void LoadAudio()
        {
            DisposeSound();
            // The engine is created first, because both bank constructors take it as an argument.
            ZC2AudioEngine = new AudioEngine("Content/Audio/ZC2_XACT.xgs");
            ZC2SoundBank = new SoundBank(ZC2AudioEngine, @"Content/Audio/DD1 Sound Bank.xsb");
            ZC2WaveBank = new WaveBank(ZC2AudioEngine, @"Content/Audio/DD1 Wave Bank.xwb");

            AudioCategory cat = ZC2AudioEngine.GetCategory(MUSIC);
            cat.SetVolume(MusicVolume);
            cat = ZC2AudioEngine.GetCategory(SOUNDFX);
            cat.SetVolume(EffectsVolume);
        }

        /// <summary>
        /// Disposes the engine and both banks and clears the three references, so any later GetCue
        /// or GetCategory call needs LoadAudio to run again.
        /// </summary>
        public static void DisposeSound()
        {
            if (ZC2AudioEngine != null)
            {
                ZC2SoundBank.Dispose();
                ZC2WaveBank.Dispose();
                ZC2AudioEngine.Dispose();
            }
            ZC2AudioEngine = null;
            ZC2SoundBank = null;
            ZC2WaveBank = null;
        }

    }
}
