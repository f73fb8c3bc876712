// Stand-in for UnityEngine.Input, KeyCode, Touch and TouchPhase (engine): answers from what the host feeds
// (EngineRuntime.PressKey, EngineRuntime.Touch): a key or button held down for one frame, and the fingers on
// the screen frame by frame. As on a touch device, the first finger moves the mouse position and stands for
// the left mouse button; a button of the project's input settings (EngineRuntime.BindButton) is down while
// one of its keys is.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Input
    {
        static readonly HashSet<string> s_Next = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static HashSet<string> s_Held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static HashSet<string> s_Up = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        internal static readonly Dictionary<string, string[]> s_Buttons = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        // Fed frames of finger positions (index = finger), the current frame's, and the touches they make.
        static readonly Queue<Vector2[]> s_TouchFrames = new Queue<Vector2[]>();
        static Vector2[] s_Fingers = new Vector2[0];
        static Touch[] s_Touches = new Touch[0];
        static Vector2? s_Mouse;

        internal static void Feed(string name)
        {
            s_Next.Add(Enum.TryParse(name, true, out KeyCode k) ? k.ToString() : name);
        }
        internal static void FeedTouches(IEnumerable<Vector2[]> frames)
        {
            foreach (Vector2[] f in frames) s_TouchFrames.Enqueue(f);
        }
        internal static void BeginFrame()
        {
            s_Up = new HashSet<string>(s_Held, StringComparer.OrdinalIgnoreCase);
            s_Up.ExceptWith(s_Next);
            s_Held = new HashSet<string>(s_Next, StringComparer.OrdinalIgnoreCase);
            s_Next.Clear();

            // A finger begins on the frame it comes down, ends on its last frame, and between moves or stays.
            Vector2[] prev = s_Fingers;
            s_Fingers = s_TouchFrames.Count > 0 ? s_TouchFrames.Dequeue() : new Vector2[0];
            Vector2[] next = s_TouchFrames.Count > 0 ? s_TouchFrames.Peek() : new Vector2[0];
            s_Touches = new Touch[s_Fingers.Length];
            for (int i = 0; i < s_Fingers.Length; i++)
            {
                bool began = i >= prev.Length;
                Vector2 delta = began ? Vector2.zero : s_Fingers[i] - prev[i];
                TouchPhase phase = began ? TouchPhase.Began : i >= next.Length ? TouchPhase.Ended
                    : delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
                s_Touches[i] = new Touch { position = s_Fingers[i], deltaPosition = delta, phase = phase };
            }
            if (s_Fingers.Length > 0) s_Mouse = s_Fingers[0];
        }
        internal static void Reset() { s_Next.Clear(); s_Held.Clear(); s_Up.Clear(); s_TouchFrames.Clear(); s_Fingers = new Vector2[0]; s_Touches = new Touch[0]; s_Mouse = null; }

        static string Name(KeyCode k) => k.ToString();
        static string Name(string key) => Enum.TryParse(key.Replace(" ", ""), true, out KeyCode k) ? k.ToString() : key;

        // The first finger stands for the left mouse button: down as it begins, up as it ends.
        static bool FingerMouse(string name, TouchPhase? phase) =>
            name == "Mouse0" && s_Touches.Length > 0 && (phase == null || s_Touches[0].phase == phase);
        static bool Held(string name) => s_Held.Contains(name) || FingerMouse(name, null);
        /// <summary>
        /// A key fed on consecutive frames stays in s_Held, so it reads as down on each of those
        /// frames, whereas Unity reports GetKeyDown only on the first frame of a press.
        /// </summary>
        static bool Down(string name) => s_Held.Contains(name) || FingerMouse(name, TouchPhase.Began);
        static bool Up(string name) => s_Up.Contains(name) || FingerMouse(name, TouchPhase.Ended);
        static bool Button(string button, Func<string, bool> state) =>
            state(button) || s_Buttons.TryGetValue(button, out string[] keys) && keys.Any(k => state(Name(k)));

        public static bool GetKey(KeyCode key) => Held(Name(key));
        public static bool GetKeyDown(KeyCode key) => Down(Name(key));
        public static bool GetKeyUp(KeyCode key) => Up(Name(key));
        public static bool GetKey(string name) => Held(Name(name));
        public static bool GetKeyDown(string name) => Down(Name(name));
        public static bool GetKeyUp(string name) => Up(Name(name));
        public static bool GetButton(string buttonName) => Button(buttonName, Held);
        public static bool GetButtonDown(string buttonName) => Button(buttonName, Down);
        public static bool GetButtonUp(string buttonName) => Button(buttonName, Up);
        /// <summary>
        /// Gives 1 only when a key or button named exactly like the axis is held, and 0 otherwise,
        /// so it is never negative or in between, whereas Unity reads the axis's positive and
        /// negative buttons from the input settings and smooths the value between -1 and 1.
        /// </summary>
        public static float GetAxis(string axisName) => s_Held.Contains(axisName) ? 1f : 0f;
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool anyKeyDown => s_Held.Count > 0 || FingerMouse("Mouse0", TouchPhase.Began);
        // Where the first finger is or was last; the screen's centre before any touch.
        public static Vector3 mousePosition => s_Mouse.HasValue ? (Vector3)s_Mouse.Value : new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        /// <summary>
        /// Always zero in this stub, whereas Unity reports the scroll wheel's movement for the
        /// frame.
        /// </summary>
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static Touch[] touches => (Touch[])s_Touches.Clone();
        public static Touch GetTouch(int index) => index >= 0 && index < s_Touches.Length ? s_Touches[index] : throw new ArgumentException("Index out of bounds.");
        /// <summary>
        /// Always empty in this stub, whereas Unity lists the connected joysticks.
        /// </summary>
        public static string[] GetJoystickNames() => new string[0];
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312,
        AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
        JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13,
        JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
    }
}
