// Stand-in for Unity's keyboard input: KeyCode with Unity's numbers, Input.GetKey/GetKeyDown/
// GetKeyUp, and Keyboard, which a test or the example presses and releases. A key pressed
// between frames is down on the next frame, held until released, and up on the frame after the
// release.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, RightCommand = 309, RightApple = 309,
        LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Keyboard.held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => Keyboard.down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => Keyboard.up.Contains(key);
    }

    public static class Keyboard
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly List<(KeyCode key, bool press)> pending = new List<(KeyCode, bool)>();
        private static string typed = "";

        /// <summary>The characters typed this frame, read by an active InputField.</summary>
        public static string inputString { get; private set; } = "";

        /// <summary>Types the characters on the next frame; "\n" is Enter.</summary>
        public static void Type(string characters) => typed += characters;

        public static void Press(params KeyCode[] keys)
        {
            foreach (var key in keys)
                pending.Add((key, true));
        }

        public static void Release(params KeyCode[] keys)
        {
            foreach (var key in keys)
                pending.Add((key, false));
        }

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var (key, press) in pending)
            {
                if (press && held.Add(key))
                    down.Add(key);
                else if (!press && held.Remove(key))
                    up.Add(key);
            }
            pending.Clear();
            inputString = typed;
            typed = "";
        }
    }
}
