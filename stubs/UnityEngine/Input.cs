// Stand-in for the Unity engine: Input, whose keys, buttons, axes and mouse a test or the Player sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touches = new List<Touch>();

        /// <summary>Stand-in: the text typed during the current frame.</summary>
        public static string inputString { get; set; } = "";
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        /// <summary>
        /// Fixed at true here, whereas Unity reports whether a mouse is actually attached;
        /// touchSupported below is likewise fixed at false, where Unity reports whether the device
        /// supports touch.
        /// </summary>
        public static bool mousePresent => true;
        public static bool touchSupported => false;
        public static bool multiTouchEnabled { get; set; }
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static string compositionString => "";
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown { get { foreach (KeyCode k in held) if (!previous.Contains(k)) return true; return false; } }

        /// <summary>Stand-in: presses or releases a key or a mouse button (Mouse0..Mouse2).</summary>
        public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
        /// <summary>Stand-in: sets an axis ("Horizontal", "Vertical", "Mouse X", ...).</summary>
        public static void SetAxis(string name, float value) => axes[name] = value;
        /// <summary>Stand-in: sets the touches of the frame.</summary>
        public static void SetTouches(params Touch[] list) { touches.Clear(); touches.AddRange(list); }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !previous.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && previous.Contains(key);
        public static bool GetKey(string name) => GetKey(keyof(name));
        public static bool GetKeyDown(string name) => GetKeyDown(keyof(name));
        public static bool GetKeyUp(string name) => GetKeyUp(keyof(name));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => Mathf.Round(GetAxis(axisName));
        public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0;
        /// <summary>
        /// True on every frame in which the axis is nonzero, not only on the frame of the press as
        /// in Unity; GetButtonUp below is always false, where Unity reports true on the frame of
        /// the release.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => GetAxis(buttonName) != 0;
        public static bool GetButtonUp(string buttonName) => false;

        static KeyCode keyof(string name)
        {
            switch (name)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "space": return KeyCode.Space;
                case "escape": return KeyCode.Escape;
                case "return": case "enter": return KeyCode.Return;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "left alt": return KeyCode.LeftAlt;
                case "backspace": return KeyCode.Backspace;
                case "tab": return KeyCode.Tab;
            }
            if (name.Length == 1 && char.IsLetterOrDigit(name[0]))
                return char.IsDigit(name[0]) ? KeyCode.Alpha0 + (name[0] - '0') : (KeyCode)char.ToLowerInvariant(name[0]);
            // A name that matches no case and no KeyCode member gives KeyCode.None, so the string
            // overloads of GetKey, GetKeyDown and GetKeyUp quietly return false; Unity throws an
            // ArgumentException for an unknown key name.
            return System.Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
        }

        internal static void beginframe() { }

        // Keys seen this frame become the previous frame's; the typed text is consumed.
        internal static void endframe()
        {
            previous.Clear();
            previous.UnionWith(held);
            inputString = "";
        }

        internal static void reset()
        {
            held.Clear(); previous.Clear(); axes.Clear(); touches.Clear();
            inputString = ""; mousePosition = Vector3.zero; mouseScrollDelta = Vector2.zero;
        }
    }
}
