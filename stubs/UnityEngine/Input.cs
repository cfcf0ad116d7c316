// Stand-in for the Unity engine's input types, written from the game's callers (no engine source).
// The host sets the state before each frame (Host.Input.cs); Input.EndFrame runs after it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Members count up from 0 in the order written, unlike Unity's KeyCode, whose values mostly
    /// follow character codes (A is 97), so casts between int and KeyCode give different keys here.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Clear, Return, Pause, Escape, Space, Exclaim, DoubleQuote, Hash, Dollar, Ampersand, Quote,
        LeftParen, RightParen, Asterisk, Plus, Comma, Minus, Period, Slash,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon, Semicolon, Less, Equals, Greater, Question, At, LeftBracket, Backslash, RightBracket, Caret, Underscore, BackQuote,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Numlock, CapsLock, ScrollLock,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, LeftWindows, RightWindows, Print, Menu
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Vector3 gravity { get; internal set; }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
        internal static bool[] mouse = new bool[3], lastMouse = new bool[3];
        internal static Dictionary<string, float> axes = new Dictionary<string, float>(System.StringComparer.OrdinalIgnoreCase);
        internal static Touch[] touchList = new Touch[0];

        public static bool touchSupported { get; internal set; }
        public static Gyroscope gyro { get; private set; } = new Gyroscope();
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static int touchCount => touchList.Length;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
        public static bool GetMouseButton(int button) => button >= 0 && button < mouse.Length && mouse[button];
        public static bool GetMouseButtonDown(int button) => GetMouseButton(button) && !lastMouse[button];
        public static bool anyKey => held.Count > 0 || mouse.Any(b => b);
        public static bool anyKeyDown => held.Any(k => !last.Contains(k)) || Enumerable.Range(0, mouse.Length).Any(GetMouseButtonDown);

        /// <summary>
        /// The keys set the axis straight to -1, 0 or 1, where Unity's default axes ramp up and
        /// down with sensitivity and gravity. An axis name that was never set gives 0 here, where
        /// Unity throws.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float v = axes.TryGetValue(axisName, out var set) ? set : 0f;
            if (axisName == "Horizontal") v += Keys(KeyCode.D, KeyCode.RightArrow) - Keys(KeyCode.A, KeyCode.LeftArrow);
            else if (axisName == "Vertical") v += Keys(KeyCode.W, KeyCode.UpArrow) - Keys(KeyCode.S, KeyCode.DownArrow);
            else return v;
            return Mathf.Clamp(v, -1f, 1f);
        }
        static float Keys(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;

        internal static void EndFrame()
        {
            last = new HashSet<KeyCode>(held);
            lastMouse = (bool[])mouse.Clone();
        }

        internal static void Reset()
        {
            held = new HashSet<KeyCode>(); last = new HashSet<KeyCode>();
            mouse = new bool[3]; lastMouse = new bool[3];
            axes.Clear(); touchList = new Touch[0]; touchSupported = false; gyro = new Gyroscope();
        }
    }
}
