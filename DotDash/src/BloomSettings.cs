/*
 * One set of values for the bloom post-process (BloomComponent): how bright a pixel must be to
 * glow, how far the glow spreads, and how strongly the glow and the original picture are mixed
 * back together. PresetSettings holds the ready-made sets. Colour saturation is not among the
 * values, because the component works without shaders and cannot change saturation.
 */
namespace DotDash
{
    public class BloomSettings
    {
        #region Fields

        /// <summary>
        /// Brightness, from 0 to 1, that a colour channel must pass to glow. Only the part above
        /// it glows, stretched back to the 0 to 1 range. 0 makes the whole picture glow.
        /// </summary>
        public readonly float BloomThreshold;

        /// <summary>
        /// How far the glow spreads: the blur's standard deviation, in pixels of a half-size
        /// picture.
        /// </summary>
        public readonly float BlurAmount;

        /// <summary>
        /// How strongly the glow is added back over the picture.
        /// </summary>
        public readonly float BloomIntensity;

        /// <summary>
        /// How strongly the original picture is kept.
        /// </summary>
        public readonly float BaseIntensity;

        #endregion

        #region Constructor

        public BloomSettings(float pBloomThreshold, float pBlurAmount, float pBloomIntensity, float pBaseIntensity)
        {
            BloomThreshold = pBloomThreshold;
            BlurAmount = pBlurAmount;
            BloomIntensity = pBloomIntensity;
            BaseIntensity = pBaseIntensity;
        }

        #endregion

        #region Presets

        /// <summary>
        /// The ready-made settings. BloomComponent uses the first one.
        /// </summary>
        public static BloomSettings[] PresetSettings =
        {
            //                Threshold  Blur  Bloom  Base
            new BloomSettings(0.25f,     4,    1.25f, 1),     // 0: default
            new BloomSettings(0,         3,    1,     1),     // 1: soft
            new BloomSettings(0.5f,      8,    2,     1),     // 2: strong, wide
            new BloomSettings(0.25f,     4,    2,     1),     // 3: strong
            new BloomSettings(0,         2,    1,     0.1f),  // 4: blurry
            new BloomSettings(0.5f,      2,    1,     1),     // 5: subtle
        };

        #endregion
    }
}
