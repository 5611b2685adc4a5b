/*
 * Checks four game systems through a started TestGame, whose Dispose puts back the static state
 * each test changes. The rumble tests call the shared gameRumble and read the vibration that the
 * virtual pad's SDL callback records. They step exact 1/60 s updates with drawing suppressed. The
 * bloom tests leave one SquaresScreen as the only screen and read the finished back buffer through
 * BackBufferProbe, which draws after bloom. The audio test reads each category's volume by
 * reflection and finds which category a cue belongs to by stopping categories one at a time. The
 * particle test swaps the main menu's renderer for one that records particle counts.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ProjectMercury;
using ProjectMercury.Renderers;
using Xunit;

namespace DotDash.Tests
{
    /// <summary>Rumble, bloom, sound and particles.</summary>
    public class SystemsTests
    {
        [Fact]
        public void RumbleVibratesThePadForItsTimeThenStops()
        {
            using (TestGame g = new TestGame(withPad: true))
            {
                // OnRumble divides SDL's 0–65535 motor values by 65535, so the tolerance of two
                // decimal places absorbs that rounding.
                DotDashGame.gameRumble.AddRumble(PlayerIndex.One, 0.5f, 0.25f, 0.5f);
                Assert.Equal(0.5f, VirtualPad.RumbleLeft, 2);
                Assert.Equal(0.25f, VirtualPad.RumbleRight, 2);
                g.Steps(29);                               // 0.48 s
                Assert.Equal(0.5f, VirtualPad.RumbleLeft, 2);
                // The vibration is still on after 29 updates (0.48 s) and off after 32 (0.53 s),
                // so it ends near the last argument's 0.5 s.
                g.Steps(3);
                Assert.Equal(0f, VirtualPad.RumbleLeft);
                Assert.Equal(0f, VirtualPad.RumbleRight);
            }
        }

        [Fact]
        public void ANewerRumbleOnThePadReplacesTheOlderOne()
        {
            using (TestGame g = new TestGame(withPad: true))
            {
                // The 0.2 s rumble replaces the 5 s one, so after 14 updates (0.23 s) the pad is
                // still, and the older rumble does not come back.
                DotDashGame.gameRumble.AddRumble(PlayerIndex.One, 1f, 1f, 5f);
                DotDashGame.gameRumble.AddRumble(PlayerIndex.One, 0.2f, 0.2f, 0.2f);
                Assert.Equal(0.2f, VirtualPad.RumbleLeft, 2);
                g.Steps(14);
                Assert.Equal(0f, VirtualPad.RumbleLeft);
            }
        }

        /// <summary>Draws squares, each after a BeginDraw or not.</summary>
        sealed class SquaresScreen : GameScreen
        {
            /// <summary>
            /// Each entry says whether BeginDraw runs before the square, where the square goes and
            /// what colour tints it.
            /// </summary>
            readonly (bool bloom, Rectangle area, Color colour)[] m_Squares;
            Texture2D m_White;

            public SquaresScreen(params (bool, Rectangle, Color)[] squares) { m_Squares = squares; }

            public override void LoadContent()
            {
                // A 1×1 white texture, stretched to each rectangle and tinted, draws a solid
                // square of that colour.
                m_White = new Texture2D(ScreenManager.GraphicsDevice, 1, 1);
                m_White.SetData(new[] { Color.White });
            }

            public override void Draw(GameTime gameTime)
            {
                foreach (var square in m_Squares)
                {
                    // BeginDraw is called again for every blooming square, so a screen can call it
                    // more than once in a frame.
                    if (square.bloom)
                        DotDashGame.bloom.BeginDraw();
                    ScreenManager.SpriteBatch.Begin();
                    ScreenManager.SpriteBatch.Draw(m_White, square.area, square.colour);
                    ScreenManager.SpriteBatch.End();
                }
            }
        }

        /// <summary>
        /// Removing every other screen first keeps the frame down to this screen alone. Snapshot
        /// arms the probe for exactly one frame.
        /// </summary>
        static BackBufferProbe DrawOnly(TestGame g, GameScreen screen)
        {
            foreach (GameScreen old in g.Screens)
                g.Manager.RemoveScreen(old);
            g.Manager.AddScreen(screen, null);
            return g.Snapshot();
        }

        /// <summary>
        /// This spans x 620–659 and y 340–379, so (640, 360) lies inside it and (640, 334) lies 6
        /// pixels above it.
        /// </summary>
        static readonly Rectangle Centre = new Rectangle(620, 340, 40, 40);

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AFrameDrawnAfterBeginDrawGlowsAndOneWithoutIsLeftAsDrawn(bool bloom)
        {
            using (TestGame g = new TestGame())
            {
                BackBufferProbe frame = DrawOnly(g, new SquaresScreen((bloom, Centre, Color.White)));
                // This is a threshold and not an exact colour, because bloom may change the
                // square's own pixels.
                Assert.True(frame.At(640, 360).R > 240, "the square");
                Color beside = frame.At(640, 334);     // 6 pixels above the square
                // Without bloom the pixel outside the square stays black. With bloom, glow must
                // reach at least 6 pixels out.
                if (bloom)
                    Assert.True(beside.R > 10, "no glow: " + beside);
                else
                    Assert.Equal(Color.Black, beside);
            }
        }

        [Fact]
        public void BloomKeepsWhatWasDrawnBeforeAndBetweenBeginDrawCalls()
        {
            using (TestGame g = new TestGame())
            {
                Rectangle left = new Rectangle(100, 100, 40, 40), right = new Rectangle(1100, 100, 40, 40);
                BackBufferProbe frame = DrawOnly(g, new SquaresScreen(
                    (false, left, Color.Red), (true, Centre, Color.White), (true, right, Color.Blue)));
                // The red square is drawn before any BeginDraw, so it must come through exactly.
                // The later squares need only stay bright in their own channel.
                Assert.Equal(Color.Red, frame.At(120, 120));
                Assert.True(frame.At(640, 360).R > 240, "the square drawn after the first BeginDraw");
                Assert.True(frame.At(1120, 120).B > 200, "the square drawn after the second BeginDraw");
            }
        }

        /// <summary>
        /// Music cues are expected in the "Music" category and effect cues in "SoundEffects".
        /// </summary>
        static readonly string[] MusicCues = { "MenuMusic", "GameMusic", "GameOverMusic" };
        static readonly string[] EffectCues =
        {
            "AcceptEffect", "BackEffect", "Menu", "AwardEffect", "TopScoreEffect", "ElementEffect", "ElementWEffect",
            "FadingEffect", "PortalEffect", "BoostEffect", "Death", "MatrixEffect", "ZoneEffect", "CountdownEffect",
            "PauseEffect"
        };

        [Fact]
        public void EveryCueTheGameNamesPlaysFromTheBanksInTheCategoryThatSetsItsVolume()
        {
            using (TestGame g = new TestGame())
            {
                // The volumes are set before LoadAudio so that loading has to apply them to the
                // categories.
                Audio.MusicVolume = 0.3f;
                Audio.EffectsVolume = 0.7f;
                Audio.LoadAudio();
                AudioCategory music = Audio.ZC2AudioEngine.GetCategory("Music");
                AudioCategory effects = Audio.ZC2AudioEngine.GetCategory("SoundEffects");
                Assert.Equal(0.3f, VolumeOf(music));
                Assert.Equal(0.7f, VolumeOf(effects));
                foreach (string name in MusicCues)
                    AssertPlaysIn(name, music, effects);
                foreach (string name in EffectCues)
                    AssertPlaysIn(name, effects, music);

                // References to the old engine and wave bank are kept so that their disposal can
                // be checked after the reload.
                AudioEngine first = Audio.ZC2AudioEngine;
                WaveBank firstWaves = Audio.ZC2WaveBank;
                Audio.LoadAudio();                         // a game mode reloads the banks
                Assert.True(first.IsDisposed && firstWaves.IsDisposed, "the replaced engine and banks are not released");
            }
        }

        /// <summary>The volume a category applies to its cues (MonoGame 3.8 keeps it unexposed).</summary>
        static float VolumeOf(AudioCategory category)
        {
            // Reads the first element of the category's private float array. This breaks if that
            // field's name or type changes.
            return ((float[])typeof(AudioCategory).GetField("_volume", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(category))[0];
        }

        /// <summary>
        /// A cue that keeps playing when the other category stops and halts when its own category
        /// stops belongs to its own category.
        /// </summary>
        static void AssertPlaysIn(string name, AudioCategory own, AudioCategory other)
        {
            Cue cue = Audio.ZC2SoundBank.GetCue(name);
            cue.Play();
            Assert.True(cue.IsPlaying, name + " does not play");
            other.Stop(AudioStopOptions.Immediate);
            Assert.True(cue.IsPlaying, name + " is in " + other.Name);
            own.Stop(AudioStopOptions.Immediate);
            Assert.False(cue.IsPlaying, name + " is not in " + own.Name);
        }

        /// <summary>The renderer the screens draw particles with, noting how many each effect had.</summary>
        sealed class CountingRenderer : SpriteBatchRenderer
        {
            /// <summary>
            /// Records the highest ActiveParticlesCount seen for each effect across all frames.
            /// </summary>
            public readonly Dictionary<ParticleEffect, int> Most = new Dictionary<ParticleEffect, int>();

            public override void RenderEffect(ParticleEffect effect, ref Matrix transform)
            {
                // GetValueOrDefault gives 0 for an effect not seen before, so its first count is
                // taken as it is.
                Most[effect] = Math.Max(Most.GetValueOrDefault(effect), effect.ActiveParticlesCount);
                base.RenderEffect(effect, ref transform);
            }
        }

        [Fact]
        public void MainMenuStarTrailAndPortalGlowReleaseAndDrawParticles()
        {
            using (TestGame g = new TestGame())
            {
                MainMenuScreen menu = g.StartAtMainMenu();
                // The renderer needs its graphics service and content before use. Giving it to the
                // menu routes every effect the menu draws through the counting override.
                CountingRenderer renderer = new CountingRenderer { GraphicsDeviceService = g.Game.graphics };
                renderer.LoadContent(g.Game.Content);
                menu.effectRenderer = renderer;
                for (int i = 0; i < 52; i++)
                    Input.Press(menu, Keys.Left);          // the selector onto the credits portal
                // Updates runs whole frames, drawing included, unlike Steps. This lets particles
                // be emitted and rendered.
                g.Updates(10);

                // Exactly two distinct effects must have been rendered, each with at least one
                // active particle.
                Assert.Equal(2, renderer.Most.Count);      // the star trail and the portal's glow
                Assert.All(renderer.Most.Values, count => Assert.True(count > 0));
            }
        }
    }
}
