// Stand-in for the Unity engine: the immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIContent, GUISkin, GUIUtility with the clipboard, Event). Nothing is drawn and no control is ever clicked.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12, ValidateCommand = 13, ExecuteCommand = 14, DragExited = 15, ContextClick = 16, MouseEnterWindow = 20, MouseLeaveWindow = 21 }
    [Flags] public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }
    public enum TextClipping { Overflow = 0, Clip = 1 }
    public enum ImagePosition { ImageLeft = 0, ImageAbove = 1, ImageOnly = 2, TextOnly = 3 }
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }
    public enum FocusType { Passive = 2, Keyboard = 1 }

    public class Event
    {
        public Event() { }
        public Event(int displayIndex) { this.displayIndex = displayIndex; }
        public Event(Event other)
        {
            type = other.type; mousePosition = other.mousePosition; delta = other.delta; button = other.button; modifiers = other.modifiers;
            clickCount = other.clickCount; character = other.character; keyCode = other.keyCode; commandName = other.commandName; pressure = other.pressure;
        }

        /// <summary>The event being handled; the stand-in's loop leaves it as set by a test or the Player (null outside OnGUI).</summary>
        public static Event current { get; set; }

        public EventType type { get; set; } = EventType.Layout;
        public EventType rawType => type;
        public Vector2 mousePosition { get; set; }
        public Vector2 delta { get; set; }
        public int button { get; set; }
        public EventModifiers modifiers { get; set; }
        public int clickCount { get; set; }
        public char character { get; set; }
        public KeyCode keyCode { get; set; }
        public string commandName { get; set; } = "";
        public float pressure { get; set; }
        public int displayIndex { get; set; }
        public bool shift { get => has(EventModifiers.Shift); set => flag(EventModifiers.Shift, value); }
        public bool control { get => has(EventModifiers.Control); set => flag(EventModifiers.Control, value); }
        public bool alt { get => has(EventModifiers.Alt); set => flag(EventModifiers.Alt, value); }
        public bool command { get => has(EventModifiers.Command); set => flag(EventModifiers.Command, value); }
        public bool capsLock { get => has(EventModifiers.CapsLock); set => flag(EventModifiers.CapsLock, value); }
        public bool numeric { get => has(EventModifiers.Numeric); set => flag(EventModifiers.Numeric, value); }
        public bool functionKey => has(EventModifiers.FunctionKey);
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
        public bool isMouse => type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag || type == EventType.ContextClick;
        public bool isScrollWheel => type == EventType.ScrollWheel;

        bool has(EventModifiers m) => (modifiers & m) != 0;
        void flag(EventModifiers m, bool on) => modifiers = on ? modifiers | m : modifiers & ~m;

        public void Use() => type = EventType.Used;
        /// <summary>
        /// Returns the stored type for every control ID. Unity filters the type by control ID, for
        /// example against hotControl.
        /// </summary>
        public EventType GetTypeForControl(int controlID) => type;
        /// <summary>
        /// There is no event queue here: PopEvent always returns false and leaves outEvent
        /// untouched, and GetEventCount is 0. Unity hands out its queued input events one by one.
        /// </summary>
        public static bool PopEvent(Event outEvent) => false;
        public static int GetEventCount() => 0;

        static readonly Dictionary<string, KeyCode> keynames = new Dictionary<string, KeyCode>
        {
            ["backspace"] = KeyCode.Backspace, ["tab"] = KeyCode.Tab, ["clear"] = KeyCode.Clear, ["return"] = KeyCode.Return, ["pause"] = KeyCode.Pause,
            ["escape"] = KeyCode.Escape, ["space"] = KeyCode.Space, ["delete"] = KeyCode.Delete, ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow,
            ["right"] = KeyCode.RightArrow, ["left"] = KeyCode.LeftArrow, ["insert"] = KeyCode.Insert, ["home"] = KeyCode.Home, ["end"] = KeyCode.End,
            ["page up"] = KeyCode.PageUp, ["pageup"] = KeyCode.PageUp, ["page down"] = KeyCode.PageDown, ["pagedown"] = KeyCode.PageDown,
            ["[enter]"] = KeyCode.KeypadEnter, ["[+]"] = KeyCode.KeypadPlus, ["[-]"] = KeyCode.KeypadMinus, ["[*]"] = KeyCode.KeypadMultiply,
            ["[/]"] = KeyCode.KeypadDivide, ["[.]"] = KeyCode.KeypadPeriod, ["[=]"] = KeyCode.KeypadEquals,
            ["left shift"] = KeyCode.LeftShift, ["right shift"] = KeyCode.RightShift, ["left ctrl"] = KeyCode.LeftControl, ["right ctrl"] = KeyCode.RightControl,
            ["left alt"] = KeyCode.LeftAlt, ["right alt"] = KeyCode.RightAlt,
        };

        /// <summary>
        /// A KeyDown event from a key string: modifier prefixes ^ (control), % (command), # (shift) and &amp; (alt),
        /// then a key name ("a", "1", "return", "[enter]", "f1", ...). A single character key also gives the event its character.
        /// </summary>
        public static Event KeyboardEvent(string key)
        {
            Event e = new Event { type = EventType.KeyDown };
            if (string.IsNullOrEmpty(key)) return e;
            int i = 0;
            for (; i < key.Length - 1; i++)
            {
                char c = key[i];
                if (c == '^') e.modifiers |= EventModifiers.Control;
                else if (c == '%') e.modifiers |= EventModifiers.Command;
                else if (c == '#') e.modifiers |= EventModifiers.Shift;
                else if (c == '&') e.modifiers |= EventModifiers.Alt;
                else break;
            }
            string name = key.Substring(i);
            string lower = name.ToLowerInvariant();
            if (keynames.TryGetValue(lower, out KeyCode k)) e.keyCode = k;
            else if (lower.Length >= 2 && lower[0] == 'f' && int.TryParse(lower.Substring(1), out int f) && f >= 1 && f <= 12) { e.keyCode = KeyCode.F1 + (f - 1); e.modifiers |= EventModifiers.FunctionKey; }
            else if (lower.Length == 3 && lower[0] == '[' && lower[2] == ']' && char.IsDigit(lower[1])) { e.keyCode = KeyCode.Keypad0 + (lower[1] - '0'); e.modifiers |= EventModifiers.Numeric; }
            else if (name.Length == 1)
            {
                char c = lower[0];
                if (Enum.IsDefined(typeof(KeyCode), (int)c)) e.keyCode = (KeyCode)c;
                e.character = name[0];
            }
            if (e.keyCode >= KeyCode.UpArrow && e.keyCode <= KeyCode.PageDown) e.modifiers |= EventModifiers.FunctionKey;
            if (e.keyCode >= KeyCode.Keypad0 && e.keyCode <= KeyCode.KeypadEquals) e.modifiers |= EventModifiers.Numeric;
            return e;
        }

        public override string ToString() => "Event:" + type + (isKey ? "   Character:" + (int)character + "   Modifiers:" + modifiers + "   KeyCode:" + keyCode : "");
    }

    [Serializable]
    public class RectOffset
    {
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public int horizontal => left + right;
        public int vertical => top + bottom;
        public Rect Add(Rect rect) => new Rect(rect.x - left, rect.y - top, rect.width + horizontal, rect.height + vertical);
        public Rect Remove(Rect rect) => new Rect(rect.x + left, rect.y + top, rect.width - horizontal, rect.height - vertical);
        public override string ToString() => "RectOffset (l:" + left + " r:" + right + " t:" + top + " b:" + bottom + ")";
    }

    [Serializable]
    public class GUIContent
    {
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
        public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
        public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
        public static GUIContent none => new GUIContent("");
        public string text { get; set; } = "";
        public Texture image { get; set; }
        public string tooltip { get; set; } = "";
    }

    [Serializable]
    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Texture2D[] scaledBackgrounds { get; set; } = new Texture2D[0];
        public Color textColor { get; set; } = Color.black;
        internal GUIStyleState copy() => new GUIStyleState { background = background, scaledBackgrounds = scaledBackgrounds, textColor = textColor };
    }

    /// <summary>Holds a style's settings; sizes are estimated from the font size (no font is rasterized).</summary>
    [Serializable]
    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
            wordWrap = other.wordWrap; richText = other.richText; clipping = other.clipping; imagePosition = other.imagePosition;
            contentOffset = other.contentOffset; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
            normal = other.normal.copy(); hover = other.hover.copy(); active = other.active.copy(); focused = other.focused.copy();
            onNormal = other.onNormal.copy(); onHover = other.onHover.copy(); onActive = other.onActive.copy(); onFocused = other.onFocused.copy();
            border = new RectOffset(other.border.left, other.border.right, other.border.top, other.border.bottom);
            margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
            overflow = new RectOffset(other.overflow.left, other.overflow.right, other.overflow.top, other.overflow.bottom);
        }

        public static GUIStyle none => new GUIStyle();
        public static implicit operator GUIStyle(string str) => GUI.skin.GetStyle(str);

        public string name { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;
        public TextClipping clipping { get; set; }
        public ImagePosition imagePosition { get; set; }
        public Vector2 contentOffset { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public bool stretchWidth { get; set; } = true;
        public bool stretchHeight { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        public GUIStyleState onNormal { get; set; } = new GUIStyleState();
        public GUIStyleState onHover { get; set; } = new GUIStyleState();
        public GUIStyleState onActive { get; set; } = new GUIStyleState();
        public GUIStyleState onFocused { get; set; } = new GUIStyleState();
        public RectOffset border { get; set; } = new RectOffset();
        public RectOffset margin { get; set; } = new RectOffset();
        public RectOffset padding { get; set; } = new RectOffset();
        public RectOffset overflow { get; set; } = new RectOffset();
        /// <summary>
        /// Line height, and the text width in CalcSize, are estimated from the font size, using 13
        /// when fontSize is 0; Unity measures with the font. For example, "abc" at size 0 with no
        /// padding gives 3 × 13 × 0.55 = 21.45 wide and 1 × 15.6 high.
        /// </summary>
        public float lineHeight => (fontSize > 0 ? fontSize : 13) * 1.2f;
        public bool isHeightDependantOnWidth => wordWrap && fixedHeight == 0;

        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = (content?.text ?? "").Split('\n');
            int longest = 0;
            foreach (string l in lines) longest = Math.Max(longest, l.Length);
            float size = fontSize > 0 ? fontSize : 13;
            float w = fixedWidth > 0 ? fixedWidth : longest * size * 0.55f + padding.horizontal;
            float h = fixedHeight > 0 ? fixedHeight : lines.Length * lineHeight + padding.vertical;
            return new Vector2(w, h);
        }
        public float CalcHeight(GUIContent content, float width)
        {
            if (fixedHeight > 0) return fixedHeight;
            Vector2 s = CalcSize(content);
            // Wrapping is estimated by dividing the unwrapped width by the given width, not by
            // breaking at words as Unity does. A width of 100 with no padding, laid out in 30,
            // gives ceil(100 / 30) = 4 rows, each as high as the unwrapped text.
            int rows = wordWrap && width > padding.horizontal ? Math.Max(1, (int)Math.Ceiling((s.x - padding.horizontal) / (width - padding.horizontal))) : 1;
            return (s.y - padding.vertical) * rows + padding.vertical;
        }
        /// <summary>
        /// Minimum and maximum are both the unwrapped width. In Unity, a word-wrapped style can
        /// report a smaller minimum.
        /// </summary>
        public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth) { minWidth = maxWidth = CalcSize(content).x; }
        public Vector2 CalcScreenSize(Vector2 contentSize) => new Vector2(fixedWidth > 0 ? fixedWidth : contentSize.x + padding.horizontal, fixedHeight > 0 ? fixedHeight : contentSize.y + padding.vertical);
        public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { }
        public void Draw(Rect position, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { }
        public override string ToString() => "GUIStyle '" + name + "'";
    }

    public sealed class GUISettings
    {
        public bool doubleClickSelectsWord { get; set; } = true;
        public bool tripleClickSelectsLine { get; set; } = true;
        public Color cursorColor { get; set; } = Color.white;
        public float cursorFlashSpeed { get; set; } = -1f;
        public Color selectionColor { get; set; } = new Color(0.5f, 0.5f, 1f);
    }

    public sealed class GUISkin : ScriptableObject
    {
        static GUIStyle named(string n, int pad, TextAnchor a, Color text) => new GUIStyle { name = n, padding = new RectOffset(pad, pad, pad / 2 + 1, pad / 2 + 1), alignment = a, normal = new GUIStyleState { textColor = text } };

        public Font font { get; set; }
        public GUIStyle box { get; set; } = named("box", 4, TextAnchor.UpperCenter, new Color(0.8f, 0.8f, 0.8f));
        public GUIStyle label { get; set; } = named("label", 2, TextAnchor.UpperLeft, new Color(0.9f, 0.9f, 0.9f));
        public GUIStyle button { get; set; } = named("button", 6, TextAnchor.MiddleCenter, new Color(0.9f, 0.9f, 0.9f));
        public GUIStyle toggle { get; set; } = named("toggle", 2, TextAnchor.UpperLeft, new Color(0.9f, 0.9f, 0.9f));
        public GUIStyle textField { get; set; } = named("textfield", 3, TextAnchor.UpperLeft, new Color(0.8f, 0.8f, 0.8f));
        public GUIStyle textArea { get; set; } = named("textarea", 3, TextAnchor.UpperLeft, new Color(0.9f, 0.9f, 0.9f));
        public GUIStyle window { get; set; } = named("window", 8, TextAnchor.UpperCenter, Color.white);
        public GUIStyle horizontalSlider { get; set; } = named("horizontalslider", 0, TextAnchor.UpperLeft, Color.black);
        public GUIStyle horizontalSliderThumb { get; set; } = named("horizontalsliderthumb", 0, TextAnchor.UpperLeft, Color.black);
        public GUIStyle verticalSlider { get; set; } = named("verticalslider", 0, TextAnchor.UpperLeft, Color.black);
        public GUIStyle verticalSliderThumb { get; set; } = named("verticalsliderthumb", 0, TextAnchor.UpperLeft, Color.black);
        public GUIStyle horizontalScrollbar { get; set; } = named("horizontalscrollbar", 0, TextAnchor.UpperLeft, Color.black);
        public GUIStyle verticalScrollbar { get; set; } = named("verticalscrollbar", 0, TextAnchor.UpperLeft, Color.black);
        public GUIStyle scrollView { get; set; } = named("scrollview", 0, TextAnchor.UpperLeft, Color.black);
        public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];
        public GUISettings settings { get; } = new GUISettings();

        IEnumerable<GUIStyle> all() { yield return box; yield return label; yield return button; yield return toggle; yield return textField; yield return textArea; yield return window; yield return horizontalSlider; yield return horizontalSliderThumb; yield return verticalSlider; yield return verticalSliderThumb; yield return horizontalScrollbar; yield return verticalScrollbar; yield return scrollView; foreach (GUIStyle s in customStyles) yield return s; }

        public GUIStyle FindStyle(string styleName) { foreach (GUIStyle s in all()) if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s; return null; }
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle s = FindStyle(styleName);
            if (s == null) { Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'"); return GUIStyle.none; }
            return s;
        }
    }

    /// <summary>Controls draw nothing and report no input: buttons return false and fields return the value given.</summary>
    public class GUI
    {
        static GUISkin skinset;
        static readonly GUISkin builtin = new GUISkin { name = "GameSkin" };
        public static GUISkin skin { get => skinset ?? builtin; set => skinset = value; }
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        /// <summary>
        /// No control here ever sets changed. In Unity, a control sets it when user input alters
        /// its value, so code that tests it after drawing controls sees only what it set itself.
        /// </summary>
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static string tooltip { get; set; } = "";

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, Texture image) { }
        public static void Label(Rect position, GUIContent content) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, Texture image, GUIStyle style) { }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, Texture image) { }
        public static void Box(Rect position, GUIContent content) { }
        public static void Box(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, Texture image, GUIStyle style) { }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { }
        public static bool Button(Rect position, string text) => false;
        public static bool Button(Rect position, Texture image) => false;
        public static bool Button(Rect position, GUIContent content) => false;
        public static bool Button(Rect position, string text, GUIStyle style) => false;
        public static bool Button(Rect position, Texture image, GUIStyle style) => false;
        public static bool Button(Rect position, GUIContent content, GUIStyle style) => false;
        public static bool RepeatButton(Rect position, string text) => false;
        public static bool RepeatButton(Rect position, string text, GUIStyle style) => false;
        public static bool Toggle(Rect position, bool value, string text) => value;
        public static bool Toggle(Rect position, bool value, GUIContent content) => value;
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) => value;
        public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style) => value;
        public static int Toolbar(Rect position, int selected, string[] texts) => selected;
        public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style) => selected;
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) => selected;
        public static string TextField(Rect position, string text) => text;
        public static string TextField(Rect position, string text, int maxLength) => text;
        public static string TextField(Rect position, string text, GUIStyle style) => text;
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) => text;
        public static string PasswordField(Rect position, string password, char maskChar) => password;
        public static string TextArea(Rect position, string text) => text;
        public static string TextArea(Rect position, string text, GUIStyle style) => text;
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => value;
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) => value;
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) => value;
        public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue) => value;
        public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue) => value;
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
        public static void BeginGroup(Rect position) { }
        public static void BeginGroup(Rect position, string text) { }
        public static void BeginGroup(Rect position, GUIStyle style) { }
        public static void EndGroup() { }
        public static void BeginClip(Rect position) { }
        public static void EndClip() { }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) => scrollPosition;
        public static void EndScrollView() { }
        public static void EndScrollView(bool handleScrollWheel) { }
        public static void ScrollTo(Rect position) { }
        public delegate void WindowFunction(int id);
        /// <summary>
        /// The window function is never called, so nothing inside it runs, and the rect comes back
        /// as given. Unity calls the function to draw and handle the window's contents, and can
        /// return a moved rect.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) => clientRect;
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) => clientRect;
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) => clientRect;
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text) => clientRect;
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
        public static void BringWindowToFront(int windowID) { }
        public static void BringWindowToBack(int windowID) { }
        public static void FocusWindow(int windowID) { }
        public static void UnfocusWindow() { }
        /// <summary>
        /// The name is stored but tied to no control. FocusControl only records a string for
        /// GetNameOfFocusedControl and does not change keyboardControl. In Unity, the next control
        /// takes this name, and focusing it moves keyboard focus.
        /// </summary>
        public static void SetNextControlName(string name) => nextname = name;
        public static string GetNameOfFocusedControl() => focused ?? "";
        public static void FocusControl(string name) => focused = name;
        static string nextname, focused;
    }

    public class GUILayoutOption
    {
        internal readonly string kind;
        internal readonly object value;
        internal GUILayoutOption(string kind, object value) { this.kind = kind; this.value = value; }
    }

    public class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(Texture image, params GUILayoutOption[] options) { }
        public static void Label(GUIContent content, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) { }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static bool Button(Texture image, params GUILayoutOption[] options) => false;
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => false;
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => false;
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => false;
        public static bool RepeatButton(string text, params GUILayoutOption[] options) => false;
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => value;
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) => value;
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) => selected;
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) => selected;
        public static string TextField(string text, params GUILayoutOption[] options) => text;
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) => text;
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => text;
        public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options) => password;
        public static string TextArea(string text, params GUILayoutOption[] options) => text;
        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) => text;
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => value;
        public static float VerticalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => value;
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, string text) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) => scrollPosition;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        /// <summary>
        /// As in GUI.Window, the window function is not called and the rect is returned as given.
        /// </summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) => screenRect;
        public static GUILayoutOption Width(float width) => new GUILayoutOption("width", width);
        public static GUILayoutOption MinWidth(float minWidth) => new GUILayoutOption("minwidth", minWidth);
        public static GUILayoutOption MaxWidth(float maxWidth) => new GUILayoutOption("maxwidth", maxWidth);
        public static GUILayoutOption Height(float height) => new GUILayoutOption("height", height);
        public static GUILayoutOption MinHeight(float minHeight) => new GUILayoutOption("minheight", minHeight);
        public static GUILayoutOption MaxHeight(float maxHeight) => new GUILayoutOption("maxheight", maxHeight);
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption("expandwidth", expand);
        public static GUILayoutOption ExpandHeight(bool expand) => new GUILayoutOption("expandheight", expand);
    }

    public class GUIUtility
    {
        /// <summary>The clipboard: a string held by the stand-in.</summary>
        public static string systemCopyBuffer { get => clipboard; set => clipboard = value ?? ""; }
        static string clipboard = "";
        static int nextid;
        public static int hotControl { get; set; }
        public static int keyboardControl { get; set; }
        public static bool hasModalWindow => false;
        /// <summary>
        /// IDs only ever grow, so the same control gets a new ID on each call. Unity numbers
        /// controls afresh for each event, so a control keeps its ID between Layout and Repaint.
        /// </summary>
        public static int GetControlID(FocusType focus) => ++nextid;
        public static int GetControlID(int hint, FocusType focus) => ++nextid;
        public static int GetControlID(FocusType focus, Rect position) => ++nextid;
        public static int GetControlID(int hint, FocusType focusType, Rect rect) => ++nextid;
        /// <summary>
        /// Creates a new instance on every call, and QueryStateObject always gives null. Unity
        /// keeps one state object per control ID and returns that same object again.
        /// </summary>
        public static object GetStateObject(Type t, int controlID) => Activator.CreateInstance(t);
        public static object QueryStateObject(Type t, int controlID) => null;
        /// <summary>
        /// These conversions return their input unchanged. Unity applies the current GUI groups and
        /// matrix when converting between GUI and screen coordinates.
        /// </summary>
        public static Vector2 GUIToScreenPoint(Vector2 guiPoint) => guiPoint;
        public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) => screenPoint;
        public static Rect GUIToScreenRect(Rect guiRect) => guiRect;
        public static Rect ScreenToGUIRect(Rect screenRect) => screenRect;
        /// <summary>
        /// Both leave GUI.matrix unchanged. Unity multiplies a rotation or scale about the pivot
        /// into GUI.matrix.
        /// </summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
        public static void ExitGUI() => throw new ExitGUIException();
    }

    public sealed class ExitGUIException : Exception { }
}
