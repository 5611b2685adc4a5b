// Stand-in for an Xbox 360 pad, which these machines lack. A .NET startup hook (loaded only with
// DOTNET_STARTUP_HOOKS=<path of this dll>) that attaches an SDL virtual game controller to the
// SDL library MonoGame loaded, so GamePad.GetState(PlayerIndex.One) sees a connected pad, and
// drives it from the keyboard:
//   arrow keys = left stick, Z/X/C/V = A/B/X/Y, Enter = Start, Backspace = Back,
//   Q/E = left/right trigger.
// Key events are caught with SDL_AddEventWatch while SDL pumps them, before SDL updates its
// joysticks in the same pump, so the pad changes in the same frame as the key. Vibrations the
// game sets are written to the console.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Entry point of the startup hook: .NET calls Initialize before the game's Main.
/// </summary>
public static unsafe class StartupHook
{
    private const string SdlLibrary = "libSDL2-2.0.so.0";
    private const uint SDL_INIT_GAMECONTROLLER = 0x00002000;
    private const ushort SDL_VIRTUAL_JOYSTICK_DESC_VERSION = 1;
    private const ushort SDL_JOYSTICK_TYPE_GAMECONTROLLER = 1;
    private const uint SDL_KEYDOWN = 0x300;
    private const uint SDL_KEYUP = 0x301;
    private const int RTLD_LAZY = 0x0001;
    private const int RTLD_NOLOAD = 0x0004;

    // SDL_GameControllerAxis: the virtual pad's axes are in this order.
    private const int AXIS_LEFTX = 0;
    private const int AXIS_LEFTY = 1;
    private const int AXIS_TRIGGERLEFT = 4;
    private const int AXIS_TRIGGERRIGHT = 5;
    private const int AXIS_COUNT = 6;

    // SDL_GameControllerButton: the virtual pad's buttons are in this order (A to DPAD_RIGHT).
    private const int BUTTON_A = 0;
    private const int BUTTON_B = 1;
    private const int BUTTON_X = 2;
    private const int BUTTON_Y = 3;
    private const int BUTTON_BACK = 4;
    private const int BUTTON_START = 6;
    private const int BUTTON_COUNT = 15;

    // SDL_Scancode of the keys used.
    private const int SCANCODE_C = 6;
    private const int SCANCODE_E = 8;
    private const int SCANCODE_Q = 20;
    private const int SCANCODE_V = 25;
    private const int SCANCODE_X = 27;
    private const int SCANCODE_Z = 29;
    private const int SCANCODE_RETURN = 40;
    private const int SCANCODE_BACKSPACE = 42;
    private const int SCANCODE_RIGHT = 79;
    private const int SCANCODE_LEFT = 80;
    private const int SCANCODE_DOWN = 81;
    private const int SCANCODE_UP = 82;
    private const int SCANCODE_KP_ENTER = 88;

    /// <summary>
    /// SDL_VirtualJoystickDesc as SDL 2.32 lays it out (version 1).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct VirtualJoystickDesc
    {
        public ushort Version;
        public ushort Type;
        public ushort NAxes;
        public ushort NButtons;
        public ushort NHats;
        public ushort VendorId;
        public ushort ProductId;
        public ushort Padding;
        public uint ButtonMask;
        public uint AxisMask;
        public IntPtr Name;
        public IntPtr UserData;
        public IntPtr Update;
        public IntPtr SetPlayerIndex;
        public IntPtr Rumble;
        public IntPtr RumbleTriggers;
        public IntPtr SetLED;
        public IntPtr SendEffect;
    }

    [DllImport("libdl.so.2", EntryPoint = "dlopen")]
    private static extern IntPtr DlOpen(string fileName, int flags);

    private static delegate* unmanaged[Cdecl]<uint, uint> SDL_WasInit;
    private static delegate* unmanaged[Cdecl]<VirtualJoystickDesc*, int> SDL_JoystickAttachVirtualEx;
    private static delegate* unmanaged[Cdecl]<int> SDL_NumJoysticks;
    private static delegate* unmanaged[Cdecl]<int, int> SDL_JoystickIsVirtual;
    private static delegate* unmanaged[Cdecl]<int, IntPtr> SDL_JoystickOpen;
    private static delegate* unmanaged[Cdecl]<IntPtr, int, short, int> SDL_JoystickSetVirtualAxis;
    private static delegate* unmanaged[Cdecl]<IntPtr, int, byte, int> SDL_JoystickSetVirtualButton;
    private static delegate* unmanaged[Cdecl]<delegate* unmanaged[Cdecl]<IntPtr, IntPtr, int>, IntPtr, void> SDL_AddEventWatch;
    private static delegate* unmanaged[Cdecl]<IntPtr> SDL_GetError;

    /// <summary>The opened virtual joystick; zero until it is attached and opened.</summary>
    private static IntPtr s_Joystick;

    // Keys held, read only on SDL's event thread (the game's main thread).
    private static bool s_Left, s_Right, s_Up, s_Down;

    // The last vibration reported, so SDL's repeats of the same values are not written again.
    private static ushort s_RumbleLeft, s_RumbleRight;

    /// <summary>
    /// Called by .NET before Main: starts the thread that waits for SDL and attaches the pad.
    /// </summary>
    public static void Initialize()
    {
        if (!OperatingSystem.IsLinux())
        {
            WriteLine("pad stand-in: only Linux is supported, no pad attached");
            return;
        }
        if (!UsesMonoGame())
        {
            // Another .NET program that inherited DOTNET_STARTUP_HOOKS (dotnet run, MSBuild).
            return;
        }
        Thread thread = new Thread(Attach);
        thread.IsBackground = true;
        thread.Name = "pad stand-in";
        thread.Start();
    }

    /// <summary>
    /// True if the program being started references MonoGame.
    /// </summary>
    private static bool UsesMonoGame()
    {
        Assembly entry = Assembly.GetEntryAssembly();
        if (entry == null)
        {
            return false;
        }
        foreach (AssemblyName reference in entry.GetReferencedAssemblies())
        {
            if (reference.Name == "MonoGame.Framework")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Waits until MonoGame has loaded SDL and started its game controller subsystem, then
    /// attaches and opens the virtual pad and starts watching key events.
    /// </summary>
    private static void Attach()
    {
        try
        {
            DateTime giveUp = DateTime.UtcNow.AddSeconds(60);
            IntPtr library = IntPtr.Zero;
            while (library == IntPtr.Zero || SDL_WasInit(SDL_INIT_GAMECONTROLLER) == 0)
            {
                if (DateTime.UtcNow > giveUp)
                {
                    WriteLine("pad stand-in: SDL's game controller subsystem did not start, no pad attached");
                    return;
                }
                if (library == IntPtr.Zero)
                {
                    library = FindSdl();
                    if (library != IntPtr.Zero)
                    {
                        LoadFunctions(library);
                    }
                }
                Thread.Sleep(50);
            }

            VirtualJoystickDesc desc = new VirtualJoystickDesc();
            desc.Version = SDL_VIRTUAL_JOYSTICK_DESC_VERSION;
            desc.Type = SDL_JOYSTICK_TYPE_GAMECONTROLLER;
            desc.NAxes = AXIS_COUNT;
            desc.NButtons = BUTTON_COUNT;
            // Kept for the life of the process: SDL keeps the pointer in its copy of desc.
            desc.Name = Marshal.StringToCoTaskMemUTF8("Keyboard pad stand-in");
            desc.Rumble = (IntPtr)(delegate* unmanaged[Cdecl]<IntPtr, ushort, ushort, int>)&OnRumble;
            desc.RumbleTriggers = (IntPtr)(delegate* unmanaged[Cdecl]<IntPtr, ushort, ushort, int>)&OnRumbleTriggers;

            int index = SDL_JoystickAttachVirtualEx(&desc);
            if (index < 0)
            {
                WriteLine("pad stand-in: SDL_JoystickAttachVirtualEx failed: " + LastError());
                return;
            }
            if (SDL_JoystickIsVirtual(index) == 0)
            {
                index = -1;
                for (int i = SDL_NumJoysticks() - 1; i >= 0 && index < 0; i--)
                {
                    if (SDL_JoystickIsVirtual(i) != 0)
                    {
                        index = i;
                    }
                }
            }
            IntPtr joystick = index < 0 ? IntPtr.Zero : SDL_JoystickOpen(index);
            if (joystick == IntPtr.Zero)
            {
                WriteLine("pad stand-in: cannot open the virtual pad: " + LastError());
                return;
            }

            // From here on only the event watch (on the main thread) calls SDL: calling SDL from
            // this thread while the watch waits for SDL's joystick lock could deadlock.
            Volatile.Write(ref s_Joystick, joystick);
            SDL_AddEventWatch(&OnEvent, IntPtr.Zero);
            WriteLine("pad stand-in: virtual pad attached (arrows = left stick, Z/X/C/V = A/B/X/Y, " +
                "Enter = Start, Backspace = Back, Q/E = left/right trigger)");
        }
        catch (Exception e)
        {
            WriteLine("pad stand-in: " + e.Message);
        }
    }

    /// <summary>
    /// The SDL library MonoGame has loaded in this process (dlopen with RTLD_NOLOAD loads
    /// nothing, it only finds the library by the path MonoGame loads it from).
    /// </summary>
    private static IntPtr FindSdl()
    {
        string rid = RuntimeInformation.ProcessArchitecture == Architecture.Arm64 ? "linux-arm64" : "linux-x64";
        return DlOpen(Path.Combine(AppContext.BaseDirectory, "runtimes", rid, "native", SdlLibrary), RTLD_LAZY | RTLD_NOLOAD);
    }

    private static void LoadFunctions(IntPtr library)
    {
        SDL_WasInit = (delegate* unmanaged[Cdecl]<uint, uint>)NativeLibrary.GetExport(library, "SDL_WasInit");
        SDL_JoystickAttachVirtualEx = (delegate* unmanaged[Cdecl]<VirtualJoystickDesc*, int>)NativeLibrary.GetExport(library, "SDL_JoystickAttachVirtualEx");
        SDL_NumJoysticks = (delegate* unmanaged[Cdecl]<int>)NativeLibrary.GetExport(library, "SDL_NumJoysticks");
        SDL_JoystickIsVirtual = (delegate* unmanaged[Cdecl]<int, int>)NativeLibrary.GetExport(library, "SDL_JoystickIsVirtual");
        SDL_JoystickOpen = (delegate* unmanaged[Cdecl]<int, IntPtr>)NativeLibrary.GetExport(library, "SDL_JoystickOpen");
        SDL_JoystickSetVirtualAxis = (delegate* unmanaged[Cdecl]<IntPtr, int, short, int>)NativeLibrary.GetExport(library, "SDL_JoystickSetVirtualAxis");
        SDL_JoystickSetVirtualButton = (delegate* unmanaged[Cdecl]<IntPtr, int, byte, int>)NativeLibrary.GetExport(library, "SDL_JoystickSetVirtualButton");
        SDL_AddEventWatch = (delegate* unmanaged[Cdecl]<delegate* unmanaged[Cdecl]<IntPtr, IntPtr, int>, IntPtr, void>)NativeLibrary.GetExport(library, "SDL_AddEventWatch");
        SDL_GetError = (delegate* unmanaged[Cdecl]<IntPtr>)NativeLibrary.GetExport(library, "SDL_GetError");
    }

    /// <summary>
    /// SDL event watch: called on the main thread as SDL queues each event. Key presses and
    /// releases set the virtual pad's stick, triggers and buttons.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    private static int OnEvent(IntPtr userData, IntPtr sdlEvent)
    {
        try
        {
            IntPtr joystick = Volatile.Read(ref s_Joystick);
            uint type = *(uint*)sdlEvent;
            if (joystick == IntPtr.Zero || (type != SDL_KEYDOWN && type != SDL_KEYUP))
            {
                return 1;
            }
            // SDL_KeyboardEvent: keysym.scancode is at byte 16.
            int scancode = *(int*)((byte*)sdlEvent + 16);
            bool down = type == SDL_KEYDOWN;
            switch (scancode)
            {
                case SCANCODE_LEFT:
                    s_Left = down;
                    SetStick(joystick);
                    break;
                case SCANCODE_RIGHT:
                    s_Right = down;
                    SetStick(joystick);
                    break;
                case SCANCODE_UP:
                    s_Up = down;
                    SetStick(joystick);
                    break;
                case SCANCODE_DOWN:
                    s_Down = down;
                    SetStick(joystick);
                    break;
                case SCANCODE_Z:
                    SDL_JoystickSetVirtualButton(joystick, BUTTON_A, down ? (byte)1 : (byte)0);
                    break;
                case SCANCODE_X:
                    SDL_JoystickSetVirtualButton(joystick, BUTTON_B, down ? (byte)1 : (byte)0);
                    break;
                case SCANCODE_C:
                    SDL_JoystickSetVirtualButton(joystick, BUTTON_X, down ? (byte)1 : (byte)0);
                    break;
                case SCANCODE_V:
                    SDL_JoystickSetVirtualButton(joystick, BUTTON_Y, down ? (byte)1 : (byte)0);
                    break;
                case SCANCODE_RETURN:
                case SCANCODE_KP_ENTER:
                    SDL_JoystickSetVirtualButton(joystick, BUTTON_START, down ? (byte)1 : (byte)0);
                    break;
                case SCANCODE_BACKSPACE:
                    SDL_JoystickSetVirtualButton(joystick, BUTTON_BACK, down ? (byte)1 : (byte)0);
                    break;
                case SCANCODE_Q:
                    // A trigger's raw axis rests at its minimum.
                    SDL_JoystickSetVirtualAxis(joystick, AXIS_TRIGGERLEFT, down ? short.MaxValue : short.MinValue);
                    break;
                case SCANCODE_E:
                    SDL_JoystickSetVirtualAxis(joystick, AXIS_TRIGGERRIGHT, down ? short.MaxValue : short.MinValue);
                    break;
            }
        }
        catch
        {
            // Nothing may escape into SDL.
        }
        return 1;
    }

    /// <summary>
    /// Sets the left stick from the arrow keys held. SDL's Y axis points down.
    /// </summary>
    private static void SetStick(IntPtr joystick)
    {
        short x = s_Left == s_Right ? (short)0 : (s_Left ? short.MinValue : short.MaxValue);
        short y = s_Up == s_Down ? (short)0 : (s_Up ? short.MinValue : short.MaxValue);
        SDL_JoystickSetVirtualAxis(joystick, AXIS_LEFTX, x);
        SDL_JoystickSetVirtualAxis(joystick, AXIS_LEFTY, y);
    }

    /// <summary>
    /// SDL calls this when the game sets the pad's vibration (and repeats it every few seconds,
    /// and sets 0 when a vibration expires). Each change is written to the console.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    private static int OnRumble(IntPtr userData, ushort left, ushort right)
    {
        try
        {
            if (left != s_RumbleLeft || right != s_RumbleRight)
            {
                s_RumbleLeft = left;
                s_RumbleRight = right;
                string text = string.Format(CultureInfo.InvariantCulture,
                    "pad stand-in: vibration left {0:0.00} right {1:0.00}", left / 65535f, right / 65535f);
                if (left == 0 && right == 0)
                {
                    text += " (stopped)";
                }
                WriteLine(text);
            }
        }
        catch
        {
        }
        return 0;
    }

    /// <summary>
    /// SDL calls this for trigger vibration, which an Xbox 360 pad does not have: accepted and
    /// ignored, so that MonoGame's SetVibration succeeds.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    private static int OnRumbleTriggers(IntPtr userData, ushort left, ushort right)
    {
        return 0;
    }

    private static string LastError()
    {
        return Marshal.PtrToStringUTF8(SDL_GetError());
    }

    private static void WriteLine(string text)
    {
        Console.WriteLine(text);
        Console.Out.Flush();
    }
}
