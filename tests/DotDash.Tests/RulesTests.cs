/*
 * Exercises the game's standalone rules under xUnit: delay timers, random ranges, frame animation
 * and sprites, scrolling stars, the camera, the adjustable safe area, menu input and orb colours.
 * Step turns a number of seconds into a GameTime that each Update call advances by. Camera2d,
 * SafeEdge, UtilitiesClass.random, the player, enemy and orb lists, and Globals.Mode are shared
 * static state, so each test sets what it reads before it asserts. Tests that need a graphics
 * device, content or a pad open a TestGame in a using block so it is disposed at the end. The
 * input tests mostly fill InputState's current and last arrays by hand instead of reading devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORDEVEX;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DotDash.Tests
{
    /// <summary>The rules the game rests on: timers, random ranges, animation, sprites, stars, camera, safe area, input, orbs.</summary>
    public class RulesTests
    {
        /// <summary>
        /// Total game time stays zero and only the elapsed time is set, so code that reads
        /// ElapsedGameTime advances by exactly the given seconds.
        /// </summary>
        static GameTime Step(double seconds) => new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));

        [Fact]
        public void DelayTimerFiresOnceTheDelayIsReachedAndStartsAgainOnlyWhenReset()
        {
            float time = 0;
            // The counter goes from 0 to 0.5, short of the one-second delay, so nothing fires yet.
            Assert.False(UtilitiesClass.DelayTimer(Step(0.5), ref time, 1, true));
            // 0.5 + 0.5 reaches the delay. With reset true the counter is expected back at 0, so
            // the next half-second step starts the count over and returns false.
            Assert.True(UtilitiesClass.DelayTimer(Step(0.5), ref time, 1, true));
            Assert.Equal(0, time);
            Assert.False(UtilitiesClass.DelayTimer(Step(0.5), ref time, 1, true));

            // With reset false the counter is not cleared after firing, so once one second has
            // built up even a 0.01 s step keeps reporting true.
            float kept = 0;
            Assert.True(UtilitiesClass.DelayTimer(Step(1), ref kept, 1, false));
            Assert.True(UtilitiesClass.DelayTimer(Step(0.01), ref kept, 1, false));
        }

        [Fact]
        public void RandomBetweenReachesBothEndsAndNeverPassesThem()
        {
            // A fixed seed makes the 400 draws repeatable. Because the static generator is
            // replaced, every later caller in the same process draws from this seeded one.
            UtilitiesClass.random = new Random(7);
            // The integer overload is expected to include both ends: 400 draws between 1 and 4
            // must produce exactly the values 1, 2, 3 and 4.
            int[] sides = Enumerable.Range(0, 400).Select(_ => UtilitiesClass.RandomBetween(1, 4)).ToArray();
            Assert.Equal(new[] { 1, 2, 3, 4 }, sides.Distinct().OrderBy(s => s));
            float[] scales = Enumerable.Range(0, 400).Select(_ => UtilitiesClass.RandomBetween(0.6f, 1f)).ToArray();
            Assert.All(scales, s => Assert.InRange(s, 0.6f, 1f));
            // Besides staying inside 0.6 to 1, the float draws must come within 0.05 of each end,
            // so a range that is squeezed toward the middle also fails.
            Assert.True(scales.Min() < 0.65f && scales.Max() > 0.95f);
        }

        [Fact]
        public void FrameAnimationStepsAlongItsRowAndCountsAPlayEachTimeItWraps()
        {
            FrameAnimation animation = new FrameAnimation(10, 20, 48, 48, 3, 0.1f);
            animation.Update(Step(0.1));
            // One 0.1 s step moves the rectangle one frame width along the row: 10 + 48 = 58, with
            // y 20 and the 48 by 48 size unchanged.
            Assert.Equal(new Rectangle(58, 20, 48, 48), animation.FrameRectangle);
            animation.Update(Step(0.1));
            animation.Update(Step(0.1));
            // The third step runs past the last of the three frames, so the animation is back at
            // frame 0 and has counted one play.
            Assert.Equal(0, animation.CurrentFrame);
            Assert.Equal(1, animation.PlayCount);
            // Both 0.1 s wraps that fit into this step must be counted, taking PlayCount from 1 to
            // 3, so one long update is expected to advance every elapsed frame rather than only
            // one.
            animation.Update(Step(0.65));              // six frames in one long step
            Assert.Equal(0, animation.CurrentFrame);
            Assert.Equal(3, animation.PlayCount);
        }

        [Fact]
        public void ASpriteHandsOverToItsNextAnimationAfterPlayingOnce()
        {
            using (TestGame g = new TestGame())
            {
                Sprite sprite = new Sprite(new Texture2D(g.Game.GraphicsDevice, 8, 8), Vector2.Zero);
                // The trailing "rest" argument names the animation that takes over after "flash",
                // which is two frames of 0.1 s each, has played once.
                sprite.AddAnimation("flash", 0, 0, 4, 4, 2, 0.1f, "rest");
                sprite.AddAnimation("rest", 0, 4, 4, 4, 2, 0.1f);
                sprite.CurrentAnimation = "flash";
                sprite.Update(Step(0.1));
                Assert.Equal("flash", sprite.CurrentAnimation);
                // The second 0.1 s step finishes flash's single play, so "rest" becomes current.
                // Its PlayCount of 0 shows the handover starts the new animation fresh.
                sprite.Update(Step(0.1));
                Assert.Equal("rest", sprite.CurrentAnimation);
                Assert.Equal(0, sprite.CurrentFrameAnimation.PlayCount);
            }
        }

        [Fact]
        public void ASpriteStartsWhereItIsPlacedAndResetsWithTheAnimationItWasBuiltWith()
        {
            using (TestGame g = new TestGame())
            {
                Texture2D texture = new Texture2D(g.Game.GraphicsDevice, 8, 8);
                Sprite sprite = new Sprite(texture, new Vector2(100, 50), "spin", 0, 0, 4, 4, 2, 0.1f);
                Assert.Equal(new Vector2(100, 50), sprite.Position);
                // The collision box is expected to follow the placed position, starting at x 100.
                Assert.Equal(100, sprite.CollisionBox.X);
                // ResetSprite places the sprite again and rebuilds "spin" with its row at y 4, so
                // frame 0 becomes the 4 by 4 rectangle at (0, 4).
                sprite.ResetSprite(texture, new Vector2(7, 8), "spin", 0, 4, 4, 4, 2, 0.1f);
                Assert.Equal(new Vector2(7, 8), sprite.Position);
                Assert.Equal(new Rectangle(0, 4, 4, 4), sprite.CurrentFrameAnimation.FrameRectangle);
            }
        }

        [Fact]
        public void TheFrameworksSpriteStartsWhereItIsPlacedAndIsDrawnWhereItHasMoved()
        {
            using (TestGame g = new TestGame())
            {
                GraphicsDevice device = g.Game.GraphicsDevice;
                Texture2D white = new Texture2D(device, 4, 4);
                // The texture is filled white so that drawn pixels can be told apart from the
                // black clear colour.
                white.SetData(Enumerable.Repeat(Color.White, 16).ToArray());
                // The qualified name makes this test use the Sprite type in the DORDEVEX
                // namespace.
                DORDEVEX.Sprite sprite = new DORDEVEX.Sprite(white, new Vector2(10, 10));
                Assert.Equal(new Vector2(10, 10), sprite.Position);
                // MoveBy adds the offset to the position, taking it from (10, 10) to (30, 10).
                sprite.MoveBy(20, 0);

                // Drawing into a 64 by 64 render target lets the pixels be read back. The target
                // is unbound before GetData, after the batch has ended.
                RenderTarget2D target = new RenderTarget2D(device, 64, 64);
                device.SetRenderTarget(target);
                device.Clear(Color.Black);
                SpriteBatch batch = new SpriteBatch(device);
                batch.Begin();
                sprite.Draw(batch);                        // centred on (30, 10)
                sprite.Draw(batch, new Vector2(0, 30));    // centred on (30, 40)
                batch.End();
                device.SetRenderTarget(null);
                Color[] pixels = new Color[64 * 64];
                target.GetData(pixels);
                // Pixels are stored row by row, so (x 30, y 10) is element 10 * 64 + 30 = 670.
                // White at x 30 and black at x 10 on both rows show the sprite is drawn where it
                // moved to, not where it started.
                Assert.Equal(Color.White, pixels[10 * 64 + 30]);
                Assert.Equal(Color.White, pixels[40 * 64 + 30]);
                Assert.Equal(Color.Black, pixels[10 * 64 + 10]);
                Assert.Equal(Color.Black, pixels[40 * 64 + 10]);
            }
        }

        /// <summary>
        /// Reflection over private instance fields lets the test read and set a star's m_Speed,
        /// m_Scale and m_Position. GetField returns null for an unknown name, so a misspelt name
        /// fails with a NullReferenceException in Field.
        /// </summary>
        static System.Reflection.FieldInfo StarField(string name)
        {
            return typeof(BackgroundEffect).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }

        static T Field<T>(BackgroundEffect star, string name)
        {
            // This is an unboxing cast, so T must be the field's exact type (float or Vector2), or
            // an InvalidCastException is thrown.
            return (T)StarField(name).GetValue(star);
        }

        [Fact]
        public void StarsBuiltTogetherDifferAndAStarLeavingTheScreenCrossesToTheFarSideOnce()
        {
            using (TestGame g = new TestGame())
            {
                Texture2D texture = new Texture2D(g.Game.GraphicsDevice, 64, 32);
                Rectangle screen = new Rectangle(0, 0, 1280, 720), frame = new Rectangle(0, 0, 32, 32);
                BackgroundEffect[] stars = Enumerable.Range(0, 300).Select(_ => new BackgroundEffect(texture, new Vector2(1000, 360), screen, frame)).ToArray();
                // Out of 300 stars built together, speed is expected to take exactly 9 distinct
                // values, while scale must take more than 100, which points to a continuous
                // spread.
                Assert.Equal(9, stars.Select(star => Field<float>(star, "m_Speed")).Distinct().Count());
                Assert.True(stars.Select(star => Field<float>(star, "m_Scale")).Distinct().Count() > 100);

                BackgroundEffect leaving = stars[0];           // right of the centre, so heading left
                // The star is placed 65 pixels past the left edge at mid-height. One update of a
                // sixtieth of a second must carry it past the right edge, beyond x 1280.
                StarField("m_Position").SetValue(leaving, new Vector2(-65, 360));
                leaving.Update(Step(1 / 60.0));
                Assert.True(Field<Vector2>(leaving, "m_Position").X > 1280);
                // A second update must leave it on the right side, so the wrap happens once
                // instead of flipping between the edges every frame.
                leaving.Update(Step(1 / 60.0));
                Assert.True(Field<Vector2>(leaving, "m_Position").X > 1280, "moved back to the left");
            }
        }

        [Fact]
        public void CameraMovesWithinItsBoundsAndDrawsItsPositionAtTheTopLeft()
        {
            // Camera2d is static, so Reset puts it in a known state before this test moves it.
            Camera2d.Reset(0, 0);
            Vector2 dotCentre = new Vector2(24, 24);
            // The requested position is within the bounds, so it is kept exactly.
            Camera2d.BoundMovingCamera(new Vector2(100, -30), dotCentre, 1056, 1056);
            Assert.Equal(new Vector2(100, -30), Camera2d.Position);
            Camera2d.BoundMovingCamera(new Vector2(1000, -1000), dotCentre, 1056, 1056);
            // The far request is clamped to 504 on each axis. With these inputs that equals 1056 /
            // 2 − 24, half the bound less the dot-centre offset.
            Assert.Equal(new Vector2(504, -504), Camera2d.Position);

            Matrix view = Camera2d.GetTransformation(new Viewport(0, 0, 1280, 720));
            // The view matrix must map the camera's own position to the screen origin, which means
            // it translates by −Position.
            Assert.Equal(Vector2.Zero, Vector2.Transform(Camera2d.Position, view));
        }

        [Fact]
        public void CameraCentresOnTheLonePlayerInsideTheLevel()
        {
            using (TestGame g = new TestGame())
            {
                Textures.LoadAllTextures(g.Game.Content);
                // The player list is static and is set up afresh here, so the one dot created
                // below is the player the camera follows.
                Player.InitPlayerList();
                Player dot = new Player(new Vector2(900, 700), PlayerIndex.One);
                Camera2d.Reset(1481, 1477);
                // Called once with the 1280 by 720 viewport before the update. The expected values
                // below are built from that viewport's size.
                Camera2d.GetTransformation(new Viewport(0, 0, 1280, 720));
                Camera2d.UpdateCameraPosition(1481, 1477);
                // Centring on (900, 700) would put the left edge at 900 − 640 = 260, but 260 +
                // 1280 = 1540 runs past the level width of 1481, so x clamps to 1481 − 1280 = 201.
                // y centres at 700 − 360 = 340, which fits because 340 + 720 ≤ 1477.
                Assert.Equal(new Vector2(1481 - 1280, 700 - 360), Camera2d.Position);
                dot.Position = new Vector2(100, 100);
                Camera2d.UpdateCameraPosition(1481, 1477);
                // Centring on (100, 100) would give a corner at (−540, −260), so both axes clamp
                // to 0.
                Assert.Equal(Vector2.Zero, Camera2d.Position);
            }
        }

        [Fact]
        public void SafeAreaGrowsAndShrinksByAHundredPixelsAtMost()
        {
            using (TestGame g = new TestGame(withPad: true))
            {
                g.StartAtTitle();
                TimerSystem halfSeconds = new TimerSystem(g.Game);
                // One half-second update gives SafeEdge a timer whose state it reads on each of
                // the calls below.
                halfSeconds.Update(Step(0.5));
                void Hold(Vector2 stick)
                {
                    // The first argument is the held buttons, and 0 means none, so only the stick
                    // drives SafeEdge.
                    g.Pad.Set(0, stick);
                    for (int i = 0; i < 10; i++)
                        SafeEdge.Update(halfSeconds, PlayerIndex.One);
                    g.Pad.Set(0, Vector2.Zero);
                }

                Hold(new Vector2(-1, 1));
                // Left and up grows every side by 100: (−100, −100) with size 1280 + 200 by 720 +
                // 200. The limit holds it there however many more updates follow.
                Assert.Equal(new Rectangle(-100, -100, 1480, 920), SafeEdge.SAFE_EDGE_RECT);
                Hold(new Vector2(1, -1));
                // The opposite stick moves the edges 200 pixels, from −100 to +100, within ten
                // updates and stops at the shrink limit of 1080 by 520.
                Assert.Equal(new Rectangle(100, 100, 1080, 520), SafeEdge.SAFE_EDGE_RECT);
                g.StartAtTitle();                          // back to the whole screen
            }
        }

        /// <summary>
        /// Builds a state with both sticks centred, both triggers at zero and only the given
        /// buttons held.
        /// </summary>
        static GamePadState Pad(params Buttons[] buttons) => new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);

        [Fact]
        public void InputCountsOnlyNewPressesOfKeysButtonsAndTheStick()
        {
            // Index 0 of each state array is PlayerIndex.One. A press counts only when it is down
            // in the current state and up in the last one.
            InputState input = new InputState();
            PlayerIndex who;
            input.CurrentKeyboardStates[0] = new KeyboardState(Keys.Space);
            // A stick y of −1 is pushed down, which the test expects to count as menu down. Start
            // is expected to count as pause, and Space on the keyboard as select.
            input.CurrentGamePadStates[0] = new GamePadState(new Vector2(0, -1), Vector2.Zero, 0, 0, Buttons.Start);
            Assert.True(input.IsMenuSelect(PlayerIndex.One, out who));
            Assert.True(input.IsMenuDown(PlayerIndex.One));
            Assert.True(input.IsPauseGame(PlayerIndex.One));

            // Copying current into last makes every input held rather than new, so all three
            // checks must now return false.
            input.LastKeyboardStates[0] = input.CurrentKeyboardStates[0];
            input.LastGamePadStates[0] = input.CurrentGamePadStates[0];
            Assert.False(input.IsMenuSelect(PlayerIndex.One, out who));
            Assert.False(input.IsMenuDown(PlayerIndex.One));
            Assert.False(input.IsPauseGame(PlayerIndex.One));
        }

        [Fact]
        public void InputFromAnyPadCountsWhenNoPlayerControlsAndTellsWhichPad()
        {
            InputState input = new InputState();
            PlayerIndex who;
            input.CurrentGamePadStates[2] = Pad(Buttons.B);
            // Asking for player One looks only at index 0, so a B on the third pad is ignored.
            Assert.False(input.IsMenuCancel(PlayerIndex.One, out who));
            // A null player checks every pad. The out value reports the pad that pressed, here
            // index 2, which is PlayerIndex.Three.
            Assert.True(input.IsMenuCancel(null, out who));
            Assert.Equal(PlayerIndex.Three, who);
        }

        [Fact]
        public void InputReadsTheConnectedPadEachUpdate()
        {
            using (TestGame g = new TestGame(withPad: true))
            {
                InputState input = new InputState();
                g.Pad.Set(Buttons.Back, Vector2.Zero);
                // Update reads the devices into the current states, and only the first pad reports
                // as connected.
                input.Update();
                Assert.Equal(new[] { true, false, false, false }, input.GamePadWasConnected);
                Assert.True(input.IsPauseGame(PlayerIndex.One));
                // The next Update moves the still-held Back into the last state, so it no longer
                // counts as a new pause.
                input.Update();
                Assert.False(input.IsPauseGame(PlayerIndex.One));
                g.Pad.Set(0, Vector2.Zero);
            }
        }

        [Theory]
        [InlineData("MARATHON_HUNT", new[] { GameColour.WHITE, GameColour.RED, GameColour.GREEN, GameColour.BLUE, GameColour.YELLOW, GameColour.BLACK })]
        [InlineData("IN_TIME", new[] { GameColour.WHITE, GameColour.BLACK })]
        [InlineData("ZONES", new[] { GameColour.WHITE, GameColour.BLACK })]
        public void OrbsComeInEveryColourInMarathonHuntAndOnlyWhiteOrBlackInTheOtherModes(string mode, GameColour[] colours)
        {
            using (TestGame g = new TestGame())
            {
                Textures.LoadAllTextures(g.Game.Content);
                Player.InitPlayerList();
                Enemy.InitEnemies();
                Orb.InitOrbList();
                // Globals.Mode is static and is what Reset reads, so it is set before any orb is
                // reset.
                Globals.Mode = Enum.Parse<Globals.GameMode>(mode);
                Orb orb = new Orb();
                HashSet<GameColour> seen = new HashSet<GameColour>();
                for (int i = 0; i < 600; i++)
                {
                    orb.Reset();
                    // Resets that leave the orb unavailable are skipped, so only orbs that can
                    // appear add colours.
                    if (orb.IsAvalaible)
                        seen.Add(orb.OrbColour);
                }
                // Both sides are sorted before comparing, so order does not matter. Any extra
                // colour or missing colour still fails.
                Assert.Equal(colours.OrderBy(c => c), seen.OrderBy(c => c));
            }
        }
    }
}
