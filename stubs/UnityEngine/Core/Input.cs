// Stand-in for UnityEngine.Input, KeyCode, Touch and TouchPhase (engine): answers from what the host feeds
// (EngineRuntime.PressKey): a key or button held down for one frame; no touches, a still mouse.
using System;
using System.Collections.Generic;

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

        internal static void Feed(string name)
        {
            s_Next.Add(Enum.TryParse(name, true, out KeyCode k) ? k.ToString() : name);
        }
        internal static void BeginFrame()
        {
            s_Up = new HashSet<string>(s_Held, StringComparer.OrdinalIgnoreCase);
            s_Up.ExceptWith(s_Next);
            s_Held = new HashSet<string>(s_Next, StringComparer.OrdinalIgnoreCase);
            s_Next.Clear();
        }
        internal static void Reset() { s_Next.Clear(); s_Held.Clear(); s_Up.Clear(); }

        static string Name(KeyCode k) => k.ToString();
        static string Name(string key) => Enum.TryParse(key.Replace(" ", ""), true, out KeyCode k) ? k.ToString() : key;

        public static bool GetKey(KeyCode key) => s_Held.Contains(Name(key));
        public static bool GetKeyDown(KeyCode key) => s_Held.Contains(Name(key));
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(Name(key));
        public static bool GetKey(string name) => s_Held.Contains(Name(name));
        public static bool GetKeyDown(string name) => s_Held.Contains(Name(name));
        public static bool GetKeyUp(string name) => s_Up.Contains(Name(name));
        public static bool GetButton(string buttonName) => s_Held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => s_Held.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => s_Up.Contains(buttonName);
        public static float GetAxis(string axisName) => s_Held.Contains(axisName) ? 1f : 0f;
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool anyKeyDown => s_Held.Count > 0;
        public static Vector3 mousePosition => new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static Touch[] touches => new Touch[0];
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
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
