using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

// One game, one SDL and many static fields per process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DotDash.Tests
{
    /// <summary>
    /// A started DotDashGame with its save device in a temporary folder, optionally with a virtual
    /// pad attached to SDL; Dispose puts back the static state the tests change.
    /// </summary>
    internal sealed class TestGame : IDisposable
    {
        public readonly DotDashGame Game;
        public readonly string SaveFolder;
        public readonly VirtualPad Pad;

        readonly bool m_OwnsFolder;
        readonly UpdateCounter m_Counter;

        /// <param name="saveFolder">A folder to keep the saves in (left in place), or null for a new
        /// temporary one.</param>
        public TestGame(bool paid = false, bool withPad = false, string saveFolder = null)
        {
            Guide.IsTrialMode = !paid;
            m_OwnsFolder = saveFolder == null;
            SaveFolder = saveFolder ?? NewFolder();
            GlobalSaveDevice.SaveDevice = new FolderSaveDevice(SaveFolder);
            UtilitiesClass.random = new Random(1234);
            Game = new DotDashGame();
            try
            {
                // SDL is up once the game exists; the first frame's event pump registers the pad.
                Pad = withPad ? VirtualPad.Attach() : null;
                Game.RunOneFrame();
                m_Counter = new UpdateCounter(Game);
                Game.Components.Add(m_Counter);
                Probe = new BackBufferProbe(Game);
                Game.Components.Add(Probe);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "dotdash-tests-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>Reads the back buffer at the end of the frames it is armed for.</summary>
        public readonly BackBufferProbe Probe;

        public ScreenManager Manager => Game.Components.OfType<ScreenManager>().Single();
        public GameScreen[] Screens => Manager.GetScreens();
        public GameScreen Top => Screens.Last();
        public T Find<T>() where T : GameScreen => Screens.OfType<T>().SingleOrDefault();

        /// <summary>Updates run so far (each 1/60 s of game time).</summary>
        public int UpdateCount => m_Counter.Count;

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        /// <summary>Runs frames until at least count more updates have run (1/60 s each).</summary>
        public void Updates(int count)
        {
            int end = m_Counter.Count + count;
            while (m_Counter.Count < end)
                Game.RunOneFrame();
        }

        /// <summary>
        /// Runs exactly count updates, one a frame and without drawing, so that what the pad
        /// holds meanwhile acts for a known number of 1/60 s steps.
        /// </summary>
        public void Steps(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Game.ResetElapsedTime();
                Game.SuppressDraw();
                Game.RunOneFrame();
            }
        }

        /// <summary>Runs frames until the condition holds; fails after maxFrames.</summary>
        public void RunUntil(Func<bool> condition, int maxFrames, string what)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
                Game.RunOneFrame();
            Assert.True(condition(), "not reached within " + maxFrames + " frames: " + what);
        }

        /// <summary>The title screen and menu background, as the logo screen leaves them.</summary>
        public SplashScreen StartAtTitle()
        {
            foreach (GameScreen screen in Screens)
                Manager.RemoveScreen(screen);
            Manager.AddScreen(new BackgroundScreen(), null);
            SplashScreen splash = new SplashScreen();
            Manager.AddScreen(splash, null);
            Frames(2);
            return splash;
        }

        /// <summary>Title screen, Enter, and frames until the main menu's portals are in.</summary>
        public MainMenuScreen StartAtMainMenu()
        {
            Input.Press(StartAtTitle(), Keys.Enter);
            Updates(32);
            return Find<MainMenuScreen>();
        }

        /// <summary>
        /// The title screen's Enter (save data loaded), then this screen in place of the main menu,
        /// for player one.
        /// </summary>
        public T StartAt<T>(T screen) where T : GameScreen
        {
            Input.Press(StartAtTitle(), Keys.Enter);
            Manager.RemoveScreen(Find<MainMenuScreen>());
            Manager.AddScreen(screen, PlayerIndex.One);
            Frames(1);
            return screen;
        }

        /// <summary>Holds the pad's left stick for a number of updates, then lets it go.</summary>
        public void HoldStick(Vector2 stick, int updates)
        {
            Pad.Set(0, stick);
            Steps(updates);
            Pad.Set(0, Vector2.Zero);
        }

        /// <summary>Presses and releases a pad button, an update each way.</summary>
        public void Tap(Buttons button)
        {
            Pad.Set(button, Vector2.Zero);
            Steps(1);
            Pad.Set(0, Vector2.Zero);
            Steps(1);
        }

        /// <summary>Draws a frame and returns its finished back buffer.</summary>
        public BackBufferProbe Snapshot()
        {
            Probe.Armed = true;
            Frames(1);
            Probe.Armed = false;
            return Probe;
        }

        /// <summary>
        /// Moves the main menu's selector from the centre with presses of an arrow key, presses
        /// Enter and runs frames until a screen of type T is on top.
        /// </summary>
        public T OpenPortal<T>(MainMenuScreen menu, Keys arrow, int presses) where T : GameScreen
        {
            for (int i = 0; i < presses; i++)
                Input.Press(menu, arrow);
            Input.Press(menu, Keys.Enter);
            RunUntil(() => Top is T, 120, typeof(T).Name);
            return (T)Top;
        }

        /// <summary>
        /// The title screen's Enter (save data loaded), then the mode loaded as the game mode
        /// screen loads it, through the LoadingScreen.
        /// </summary>
        public T StartGame<T>(T screen, Globals.GameMode mode) where T : GameScreen
        {
            Input.Press(StartAtTitle(), Keys.Enter);
            Globals.Mode = mode;
            LoadingScreen.Load(Manager, true, PlayerIndex.One, screen);
            RunUntil(() => Top == screen, 200, typeof(T).Name);
            return screen;
        }

        /// <summary>The y range a menu's entries were drawn in at its last Draw.</summary>
        public static (float Top, float Bottom) EntryColumn(MenuScreen menu)
        {
            var entries = (System.Collections.Generic.IList<MenuEntry>)typeof(MenuScreen)
                .GetProperty("MenuEntries", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(menu);
            float half = menu.ScreenManager.GameFont.LineSpacing / 2f;   // entries are drawn centred on their line
            return (entries.First().Position.Y - half, entries.Last().Position.Y + half);
        }

        /// <summary>Draws the screen once with a frame of the given seconds (for its clocks).</summary>
        public void DrawLong(GameScreen screen, double seconds)
        {
            screen.Draw(new GameTime(TimeSpan.FromMinutes(1), TimeSpan.FromSeconds(seconds)));
        }

        public void Dispose()
        {
            Game.Dispose();
            WaitForSaves();
            Guide.IsTrialMode = true;
            GlobalSaveDevice.SaveDevice = null;
            Globals.Mode = Globals.GameMode.MARATHON_HUNT;
            Globals.GameSpeed = 100;
            Audio.MusicVolume = Audio.EffectsVolume = 1.0f;
            AwardsScreen.AchievmentList.Clear();
            AwardsScreen.ListIsBusy = false;
            if (m_OwnsFolder)
                DeleteFolder(SaveFolder);
        }

        /// <summary>Saves run on a background task: waits for them to finish.</summary>
        public static void WaitForSaves()
        {
            System.Threading.SpinWait.SpinUntil(() => GlobalSaveDevice.SaveDevice == null || !GlobalSaveDevice.SaveDevice.IsBusy, 5000);
        }

        public static void DeleteFolder(string folder)
        {
            try { Directory.Delete(folder, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }

    internal sealed class UpdateCounter : GameComponent
    {
        public int Count;
        public UpdateCounter(Game game) : base(game) { }
        public override void Update(GameTime gameTime) { Count++; }
    }

    /// <summary>
    /// Drawn after every other component, bloom included: when armed, copies the finished back
    /// buffer of the frame.
    /// </summary>
    internal sealed class BackBufferProbe : DrawableGameComponent
    {
        public bool Armed;
        public Color[] Pixels;

        public BackBufferProbe(Game game) : base(game) { DrawOrder = int.MaxValue; }

        public override void Draw(GameTime gameTime)
        {
            if (!Armed)
                return;
            Pixels = new Color[GraphicsDevice.PresentationParameters.BackBufferWidth * GraphicsDevice.PresentationParameters.BackBufferHeight];
            GraphicsDevice.GetBackBufferData(Pixels);
        }

        public Color At(int x, int y) => Pixels[y * GraphicsDevice.PresentationParameters.BackBufferWidth + x];

        /// <summary>Pixels in the rectangle for which the test holds.</summary>
        public int Count(Rectangle area, Func<Color, bool> test)
        {
            int count = 0;
            for (int y = area.Top; y < area.Bottom; y++)
                for (int x = area.Left; x < area.Right; x++)
                    if (test(At(x, y)))
                        count++;
            return count;
        }
    }

    /// <summary>Input handed to a screen the way the ScreenManager hands it.</summary>
    internal static class Input
    {
        /// <summary>A key newly pressed on the keyboard of player one.</summary>
        public static void Press(GameScreen screen, Keys key)
        {
            InputState input = new InputState();
            input.CurrentKeyboardStates[0] = new KeyboardState(key);
            screen.HandleInput(input);
        }

        /// <summary>A button newly pressed on pad one.</summary>
        public static void Press(GameScreen screen, Buttons button)
        {
            InputState input = new InputState();
            input.CurrentGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, button);
            screen.HandleInput(input);
        }
    }

    /// <summary>
    /// An SDL virtual game controller that MonoGame's GamePad sees as pad one: the tests set its
    /// stick and buttons, and it records the vibration the game sets. Attach it after the game is
    /// created and before its first frame.
    /// </summary>
    internal sealed unsafe class VirtualPad
    {
        [StructLayout(LayoutKind.Sequential)]
        struct Desc
        {
            public ushort Version, Type, NAxes, NButtons, NHats, VendorId, ProductId, Padding;
            public uint ButtonMask, AxisMask;
            public IntPtr Name, UserData, Update, SetPlayerIndex, Rumble, RumbleTriggers, SetLED, SendEffect;
        }

        // SDL_GameControllerButton order.
        static readonly Buttons[] ButtonOrder =
        {
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight
        };

        static IntPtr s_Name = Marshal.StringToCoTaskMemUTF8("test pad");

        /// <summary>The last vibration the game set, 0 to 1 for each motor.</summary>
        public static float RumbleLeft, RumbleRight;

        readonly IntPtr m_Joystick;
        readonly delegate* unmanaged[Cdecl]<IntPtr, int, short, int> m_SetAxis;
        readonly delegate* unmanaged[Cdecl]<IntPtr, int, byte, int> m_SetButton;
        readonly delegate* unmanaged[Cdecl]<void> m_Update;

        VirtualPad(IntPtr sdl)
        {
            var attach = (delegate* unmanaged[Cdecl]<Desc*, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickAttachVirtualEx");
            var open = (delegate* unmanaged[Cdecl]<int, IntPtr>)NativeLibrary.GetExport(sdl, "SDL_JoystickOpen");
            m_SetAxis = (delegate* unmanaged[Cdecl]<IntPtr, int, short, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickSetVirtualAxis");
            m_SetButton = (delegate* unmanaged[Cdecl]<IntPtr, int, byte, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickSetVirtualButton");
            m_Update = (delegate* unmanaged[Cdecl]<void>)NativeLibrary.GetExport(sdl, "SDL_JoystickUpdate");

            Desc desc = new Desc { Version = 1, Type = 1, NAxes = 6, NButtons = 15, Name = s_Name };
            desc.Rumble = (IntPtr)(delegate* unmanaged[Cdecl]<IntPtr, ushort, ushort, int>)&OnRumble;
            desc.RumbleTriggers = (IntPtr)(delegate* unmanaged[Cdecl]<IntPtr, ushort, ushort, int>)&OnRumbleTriggers;
            int index = attach(&desc);
            Assert.True(index >= 0, "SDL_JoystickAttachVirtualEx failed");
            m_Joystick = open(index);
            Assert.NotEqual(IntPtr.Zero, m_Joystick);
            RumbleLeft = RumbleRight = 0;
            Set(0, Vector2.Zero);
        }

        public static VirtualPad Attach()
        {
            string rid = RuntimeInformation.ProcessArchitecture == Architecture.Arm64 ? "linux-arm64" : "linux-x64";
            return new VirtualPad(NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "runtimes", rid, "native", "libSDL2-2.0.so.0")));
        }

        /// <summary>Holds these buttons and the left stick (XNA axes: Y up) from now on.</summary>
        public void Set(Buttons held, Vector2 leftStick, bool leftTrigger = false, bool rightTrigger = false)
        {
            for (int i = 0; i < ButtonOrder.Length; i++)
                m_SetButton(m_Joystick, i, (held & ButtonOrder[i]) != 0 ? (byte)1 : (byte)0);
            m_SetAxis(m_Joystick, 0, (short)(leftStick.X * short.MaxValue));
            m_SetAxis(m_Joystick, 1, (short)(-leftStick.Y * short.MaxValue));
            m_SetAxis(m_Joystick, 4, leftTrigger ? short.MaxValue : short.MinValue);
            m_SetAxis(m_Joystick, 5, rightTrigger ? short.MaxValue : short.MinValue);
            m_Update();
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvCdecl) })]
        static int OnRumble(IntPtr userData, ushort left, ushort right)
        {
            RumbleLeft = left / 65535f;
            RumbleRight = right / 65535f;
            return 0;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvCdecl) })]
        static int OnRumbleTriggers(IntPtr userData, ushort left, ushort right)
        {
            return 0;
        }
    }
}
