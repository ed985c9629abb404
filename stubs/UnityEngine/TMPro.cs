// Stand-in for the Unity engine: TextMeshPro (TMP_Text, TextMeshProUGUI, TextMeshPro, TMP_InputField, TMP_Dropdown, the assets and enums). Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    [Flags] public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512 }
    public enum FontWeight { Thin = 100, ExtraLight = 200, Light = 300, Regular = 400, Medium = 500, SemiBold = 600, Bold = 700, Heavy = 800, Black = 900 }
    public enum TextOverflowModes { Overflow = 0, Ellipsis = 1, Masking = 2, Truncate = 3, ScrollRect = 4, Page = 5, Linked = 6 }
    public enum TextWrappingModes { NoWrap = 0, Normal = 1, PreserveWhitespace = 2, PreserveWhitespaceNoWrap = 3 }
    public enum HorizontalAlignmentOptions { Left = 1, Center = 2, Right = 4, Justified = 8, Flush = 16, Geometry = 32 }
    public enum VerticalAlignmentOptions { Top = 256, Middle = 512, Bottom = 1024, Baseline = 2048, Geometry = 4096, Capline = 8192 }
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264, TopFlush = 272, TopGeoAligned = 288,
        Left = 513, Center = 514, Right = 516, Justified = 520, Flush = 528, CenterGeoAligned = 544,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, BottomJustified = 1032, BottomFlush = 1040, BottomGeoAligned = 1056,
        BaselineLeft = 2049, Baseline = 2050, BaselineRight = 2052, BaselineJustified = 2056, BaselineFlush = 2064, BaselineGeoAligned = 2080,
        MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100, MidlineJustified = 4104, MidlineFlush = 4112, MidlineGeoAligned = 4128,
        CaplineLeft = 8193, Capline = 8194, CaplineRight = 8196, CaplineJustified = 8200, CaplineFlush = 8208, CaplineGeoAligned = 8224,
        Converted = 65535
    }
    public enum TextRenderFlags { DontRender = 0, Render = 255 }
    public enum TMP_TextElementType { Character, Sprite }

    public abstract class TMP_Asset : ScriptableObject
    {
        public int hashCode;
        public Material material;
        public int instanceID => GetInstanceID();
    }

    public class TMP_FontAsset : TMP_Asset
    {
        public Font sourceFontFile { get; internal set; }
        public List<TMP_FontAsset> fallbackFontAssetTable = new List<TMP_FontAsset>();
        public bool isMultiAtlasTexturesEnabled;
        public Texture2D[] atlasTextures = new Texture2D[0];
        /// <summary>
        /// Only wraps the font and copies its name; no atlas is built, so atlasTextures stays
        /// empty, unlike TMP.
        /// </summary>
        public static TMP_FontAsset CreateFontAsset(Font font) => font == null ? null : new TMP_FontAsset { sourceFontFile = font, name = font.name };
        /// <summary>
        /// Always true here, where TMP looks the character up in the font asset's character table.
        /// </summary>
        public bool HasCharacter(char character) => true;
        public bool HasCharacters(string text) => true;
        /// <summary>
        /// Adds nothing and always returns true; TMP adds glyphs to a dynamic font asset and
        /// returns false if any cannot be added.
        /// </summary>
        public bool TryAddCharacters(string characters) => true;
        /// <summary>
        /// Does nothing here, where TMP clears the asset's glyph and character tables.
        /// </summary>
        public void ClearFontAssetData(bool setAtlasSizeToZero = false) { }
    }

    public class TMP_SpriteAsset : TMP_Asset
    {
        public Texture spriteSheet;
        public List<TMP_SpriteAsset> fallbackSpriteAssets = new List<TMP_SpriteAsset>();
        /// <summary>
        /// Always -1, so no sprite is ever found by name, where TMP returns the index of a matching
        /// sprite.
        /// </summary>
        public int GetSpriteIndexFromName(string name) => -1;
    }

    public class TMP_StyleSheet : ScriptableObject { }

    public class TMP_Settings : ScriptableObject
    {
        public static TMP_FontAsset defaultFontAsset { get; set; }
        public static TMP_SpriteAsset defaultSpriteAsset { get; set; }
        public static List<TMP_FontAsset> fallbackFontAssets { get; set; } = new List<TMP_FontAsset>();
        public static bool enableWordWrapping { get; set; } = true;
        public static bool enableKerning { get; set; } = true;
        public static float defaultFontSize { get; set; } = 36f;
    }

    public struct TMP_CharacterInfo
    {
        public char character;
        public int index;
        public int stringLength;
        public TMP_TextElementType elementType;
        public int lineNumber;
        public int pageNumber;
        public float pointSize;
        public bool isVisible;
        public Vector3 bottomLeft, topLeft, topRight, bottomRight;
        public Color32 color;
        public FontStyles style;
    }

    public struct TMP_LineInfo
    {
        public int characterCount;
        public int visibleCharacterCount;
        public int spaceCount;
        public int wordCount;
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public float lineHeight;
        public float width;
    }

    public struct TMP_WordInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public int characterCount;
        /// <summary>
        /// Always empty here; TMP builds the word from the text component's characters.
        /// </summary>
        public string GetWord() => "";
    }

    public struct TMP_LinkInfo
    {
        public int linkIdFirstCharacterIndex;
        public int linkIdLength;
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;
        internal string id, linktext;
        public string GetLinkID() => id ?? "";
        public string GetLinkText() => linktext ?? "";
    }

    public class TMP_TextInfo
    {
        public TMP_Text textComponent;
        public int characterCount;
        public int spriteCount;
        public int spaceCount;
        public int wordCount;
        public int linkCount;
        public int lineCount;
        public int pageCount;
        public int materialCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_WordInfo[] wordInfo = new TMP_WordInfo[0];
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
        public TMP_TextInfo() { }
        public TMP_TextInfo(TMP_Text textComponent) { this.textComponent = textComponent; }
        public void Clear() { characterCount = spriteCount = spaceCount = wordCount = linkCount = lineCount = 0; pageCount = 1; }
        public void ClearMeshInfo(bool updateMesh) { }
        public void ClearAllMeshInfo() { }
        public void ResetVertexLayout(bool isVolumetric) { }

        // Counts what a parse of the shown text would: characters, words, spaces and lines.
        internal void fill(string parsed, float fontSize)
        {
            Clear();
            characterCount = parsed.Length;
            characterInfo = new TMP_CharacterInfo[parsed.Length];
            var lines = new List<TMP_LineInfo>();
            int line = 0, start = 0;
            for (int i = 0; i < parsed.Length; i++)
            {
                char c = parsed[i];
                // Corner positions, colour and style are left at their defaults and every glyph
                // gets the same point size, where TMP fills them from the laid-out mesh.
                characterInfo[i] = new TMP_CharacterInfo { character = c, index = i, stringLength = 1, lineNumber = line, pointSize = fontSize, isVisible = !char.IsWhiteSpace(c) };
                if (c == ' ') spaceCount++;
                // Lines end only at '\n': nothing wraps to the rect's width, unlike TMP, whose
                // lineInfo follows word wrapping.
                if (c == '\n') { lines.Add(lineof(parsed, start, i, fontSize)); line++; start = i + 1; }
            }
            lines.Add(lineof(parsed, start, parsed.Length - 1, fontSize));
            lineInfo = lines.ToArray();
            lineCount = parsed.Length == 0 ? 0 : lines.Count;
            // Words are counted as runs of letters, digits or underscores; linkInfo and linkCount
            // are never filled, though TMP collects <link> tags.
            wordCount = Regex.Matches(parsed, @"\w+").Count;
        }

        /// <summary>
        /// Line height is 1.2 times the font size and width is half the font size per character,
        /// fixed ratios instead of TMP's glyph metrics; for 10 characters at size 36, width is 180
        /// and height 43.2.
        /// </summary>
        static TMP_LineInfo lineof(string s, int first, int last, float fontSize) => new TMP_LineInfo
        {
            firstCharacterIndex = first, lastCharacterIndex = last, characterCount = Math.Max(0, last - first + 1),
            visibleCharacterCount = Math.Max(0, last - first + 1) == 0 ? 0 : s.Substring(first, last - first + 1).Count(c => !char.IsWhiteSpace(c)),
            lineHeight = fontSize * 1.2f, width = Math.Max(0, last - first + 1) * fontSize * 0.5f
        };
    }

    public abstract class TMP_Text : MaskableGraphic, IShowsText
    {
        /// <summary>
        /// Matches any text in angle brackets, so unknown tags and text such as &lt;3&gt; are
        /// stripped too; TMP strips only tags it recognises and shows the rest.
        /// </summary>
        static readonly Regex tags = new Regex("<[^<>]*>");
        [SerializeField] protected string m_text = "";
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected Material m_sharedMaterial;
        [SerializeField] protected float m_fontSize = 36;
        [SerializeField] protected float m_fontSizeMin = 18;
        [SerializeField] protected float m_fontSizeMax = 72;
        [SerializeField] protected bool m_enableAutoSizing;
        [SerializeField] protected FontStyles m_fontStyle;
        [SerializeField] protected FontWeight m_fontWeight = FontWeight.Regular;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected bool m_isRichText = true;
        [SerializeField] protected TextWrappingModes m_TextWrappingMode = TextWrappingModes.Normal;
        [SerializeField] protected TextOverflowModes m_overflowMode;
        [SerializeField] protected Vector4 m_margin;
        [SerializeField] protected float m_characterSpacing, m_wordSpacing, m_lineSpacing, m_paragraphSpacing;
        [SerializeField] protected int m_maxVisibleCharacters = 99999, m_maxVisibleWords = 99999, m_maxVisibleLines = 99999, m_firstVisibleCharacter, m_pageToDisplay = 1;
        [SerializeField] protected bool m_isRightToLeft, m_enableKerning = true, m_enableExtraPadding, m_parseCtrlCharacters = true, m_isOrthographic = true, m_isCullingEnabled, m_ignoreCulling = true, m_tintAllSprites, m_enableVertexGradient;
        [SerializeField] protected Color32 m_faceColor = new Color32(255, 255, 255, 255);
        [SerializeField] protected Color32 m_outlineColor = new Color32(0, 0, 0, 255);
        [SerializeField] protected float m_outlineWidth;
        [SerializeField] protected TMP_SpriteAsset m_spriteAsset;
        [SerializeField] protected TMP_Text m_linkedTextComponent;
        TMP_TextInfo info;
        bool infovalid;

        public virtual string text { get => m_text; set { if (m_text == value) return; m_text = value ?? ""; changed(); } }
        public TMP_FontAsset font { get => m_fontAsset; set { m_fontAsset = value; changed(); } }
        public virtual Material fontSharedMaterial { get => m_sharedMaterial; set => m_sharedMaterial = value; }
        /// <summary>
        /// Only one material is kept: setting an array keeps its first element, where TMP assigns
        /// one per sub-mesh.
        /// </summary>
        public virtual Material[] fontSharedMaterials { get => m_sharedMaterial != null ? new[] { m_sharedMaterial } : new Material[0]; set => m_sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
        public Material fontMaterial { get => m_sharedMaterial; set => m_sharedMaterial = value; }
        public virtual Material[] fontMaterials { get => fontSharedMaterials; set => fontSharedMaterials = value; }
        public float fontSize { get => m_fontSize; set { m_fontSize = value; changed(); } }
        public float fontSizeMin { get => m_fontSizeMin; set => m_fontSizeMin = value; }
        public float fontSizeMax { get => m_fontSizeMax; set => m_fontSizeMax = value; }
        public bool enableAutoSizing { get => m_enableAutoSizing; set => m_enableAutoSizing = value; }
        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }
        public bool isUsingBold => (m_fontStyle & FontStyles.Bold) != 0;
        public FontWeight fontWeight { get => m_fontWeight; set => m_fontWeight = value; }
        public TextAlignmentOptions alignment { get => m_textAlignment; set => m_textAlignment = value; }
        public HorizontalAlignmentOptions horizontalAlignment { get => (HorizontalAlignmentOptions)((int)m_textAlignment & 0xFF); set => m_textAlignment = (TextAlignmentOptions)((int)value | ((int)m_textAlignment & 0xFF00)); }
        public VerticalAlignmentOptions verticalAlignment { get => (VerticalAlignmentOptions)((int)m_textAlignment & 0xFF00); set => m_textAlignment = (TextAlignmentOptions)((int)value | ((int)m_textAlignment & 0xFF)); }
        public bool richText { get => m_isRichText; set { m_isRichText = value; changed(); } }
        public TextWrappingModes textWrappingMode { get => m_TextWrappingMode; set => m_TextWrappingMode = value; }
        public bool enableWordWrapping { get => m_TextWrappingMode == TextWrappingModes.Normal || m_TextWrappingMode == TextWrappingModes.PreserveWhitespace; set => m_TextWrappingMode = value ? TextWrappingModes.Normal : TextWrappingModes.NoWrap; }
        public TextOverflowModes overflowMode { get => m_overflowMode; set => m_overflowMode = value; }
        /// <summary>
        /// This and isTextTruncated are always false, as nothing is laid out; TMP reports them from
        /// its layout.
        /// </summary>
        public bool isTextOverflowing => false;
        public bool isTextTruncated => false;
        public virtual Vector4 margin { get => m_margin; set => m_margin = value; }
        public float characterSpacing { get => m_characterSpacing; set => m_characterSpacing = value; }
        public float wordSpacing { get => m_wordSpacing; set => m_wordSpacing = value; }
        public float lineSpacing { get => m_lineSpacing; set => m_lineSpacing = value; }
        public float lineSpacingAdjustment { get; set; }
        public float paragraphSpacing { get => m_paragraphSpacing; set => m_paragraphSpacing = value; }
        public float characterWidthAdjustment { get; set; }
        public bool isRightToLeftText { get => m_isRightToLeft; set => m_isRightToLeft = value; }
        public int maxVisibleCharacters { get => m_maxVisibleCharacters; set => m_maxVisibleCharacters = value; }
        public int maxVisibleWords { get => m_maxVisibleWords; set => m_maxVisibleWords = value; }
        public int maxVisibleLines { get => m_maxVisibleLines; set => m_maxVisibleLines = value; }
        public int firstVisibleCharacter { get => m_firstVisibleCharacter; set => m_firstVisibleCharacter = value; }
        public int pageToDisplay { get => m_pageToDisplay; set => m_pageToDisplay = value; }
        public bool enableKerning { get => m_enableKerning; set => m_enableKerning = value; }
        public bool extraPadding { get => m_enableExtraPadding; set => m_enableExtraPadding = value; }
        public bool parseCtrlCharacters { get => m_parseCtrlCharacters; set => m_parseCtrlCharacters = value; }
        public bool isOrthographic { get => m_isOrthographic; set => m_isOrthographic = value; }
        public bool enableCulling { get => m_isCullingEnabled; set => m_isCullingEnabled = value; }
        public bool ignoreVisibility { get => m_ignoreCulling; set => m_ignoreCulling = value; }
        public bool tintAllSprites { get => m_tintAllSprites; set => m_tintAllSprites = value; }
        public bool enableVertexGradient { get => m_enableVertexGradient; set => m_enableVertexGradient = value; }
        public Color32 faceColor { get => m_faceColor; set => m_faceColor = value; }
        public Color32 outlineColor { get => m_outlineColor; set => m_outlineColor = value; }
        public float outlineWidth { get => m_outlineWidth; set => m_outlineWidth = value; }
        public float alpha { get => color.a; set { Color c = color; c.a = value; color = c; } }
        public TMP_SpriteAsset spriteAsset { get => m_spriteAsset; set => m_spriteAsset = value; }
        public TMP_StyleSheet styleSheet { get; set; }
        public TMP_Text linkedTextComponent { get => m_linkedTextComponent; set => m_linkedTextComponent = value; }
        public bool havePropertiesChanged { get; set; }
        public bool autoSizeTextContainer { get; set; }
        public bool isVolumetricText { get; set; }
        public TextRenderFlags renderMode { get; set; } = TextRenderFlags.Render;
        public bool isTextObjectScaleStatic { get; set; }
        /// <summary>
        /// No mesh exists here, where TMP returns the generated text mesh.
        /// </summary>
        public Mesh mesh => null;
        /// <summary>
        /// Centred on the origin and sized by the measured preferred size, not by TMP's mesh
        /// bounds.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(preferredWidth, preferredHeight, 0));
        public Bounds textBounds => bounds;
        public TMP_TextInfo textInfo { get { if (!infovalid) ForceMeshUpdate(); return info; } }

        void changed() { havePropertiesChanged = true; infovalid = false; SetVerticesDirty(); SetLayoutDirty(); }

        // The text without its rich text tags.
        public string GetParsedText() => m_isRichText ? tags.Replace(m_text ?? "", "") : m_text ?? "";

        internal TMP_InputField labelof;
        string IShowsText.shown
        {
            get
            {
                TMP_InputField f = labelof != null && labelof.textComponent == this ? labelof : GetComponentInParent<TMP_InputField>();
                return f != null && f.textComponent == this && f.isActiveAndEnabled ? null : m_text;
            }
        }

        public void SetText(string sourceText) => text = sourceText;
        public void SetText(string sourceText, bool syncTextInputBox) => text = sourceText;
        public void SetText(string sourceText, float arg0) => text = format(sourceText, arg0);
        public void SetText(string sourceText, float arg0, float arg1) => text = format(sourceText, arg0, arg1);
        public void SetText(string sourceText, float arg0, float arg1, float arg2) => text = format(sourceText, arg0, arg1, arg2);
        public void SetText(string sourceText, float arg0, float arg1, float arg2, float arg3) => text = format(sourceText, arg0, arg1, arg2, arg3);
        public void SetText(StringBuilder sourceText) => text = sourceText?.ToString();
        public void SetText(char[] sourceText) => text = sourceText == null ? "" : new string(sourceText);
        public void SetText(char[] sourceText, int start, int length) => text = sourceText == null ? "" : new string(sourceText, start, length);
        public void SetCharArray(char[] sourceText) => SetText(sourceText);
        public void SetCharArray(char[] sourceText, int start, int length) => SetText(sourceText, start, length);

        // TMP's format: {n} is argument n, {n:d} shows it with d decimals.
        static string format(string s, params float[] args) => Regex.Replace(s ?? "", @"\{(\d+)(?::(\d+))?\}", m =>
        {
            int i = int.Parse(m.Groups[1].Value);
            if (i >= args.Length) return m.Value;
            return m.Groups[2].Success ? args[i].ToString("F" + m.Groups[2].Value, CultureInfo.InvariantCulture) : args[i].ToString(CultureInfo.InvariantCulture);
        });

        /// <summary>
        /// Only recounts the parsed text into textInfo; no geometry is built and both arguments are
        /// ignored.
        /// </summary>
        public virtual void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
        {
            info ??= new TMP_TextInfo(this);
            info.fill(GetParsedText(), m_fontSize);
            infovalid = true;
            havePropertiesChanged = false;
        }

        public TMP_TextInfo GetTextInfo(string text) { var i = new TMP_TextInfo(this); i.fill(m_isRichText ? tags.Replace(text ?? "", "") : text ?? "", m_fontSize); return i; }
        public virtual void UpdateMeshPadding() { }
        public virtual void UpdateVertexData() { }
        public virtual void UpdateGeometry(Mesh mesh, int index) { }
        public virtual void ClearMesh() { }
        public virtual void ClearMesh(bool uploadGeometry) { }
        public virtual void ComputeMarginSize() { }

        public virtual float preferredWidth => textmeasure.width(m_text, m_fontSize, m_isRichText);
        public virtual float preferredHeight => textmeasure.height(m_text, m_fontSize, m_isRichText);
        public virtual float flexibleWidth => -1;
        public virtual float flexibleHeight => -1;
        public virtual float minWidth => 0;
        public virtual float minHeight => 0;
        public virtual int layoutPriority => 0;
        public virtual float renderedWidth => preferredWidth;
        public virtual float renderedHeight => preferredHeight;
        public Vector2 GetPreferredValues() => new Vector2(preferredWidth, preferredHeight);
        public Vector2 GetPreferredValues(float width, float height) => GetPreferredValues(m_text, width, height);
        public Vector2 GetPreferredValues(string text) => new Vector2(textmeasure.width(text, m_fontSize, m_isRichText), textmeasure.height(text, m_fontSize, m_isRichText));
        public Vector2 GetPreferredValues(string text, float width, float height) => textmeasure.size(text, m_fontSize, m_isRichText, enableWordWrapping && width > 0 && width < float.PositiveInfinity ? width : 0);
        public Vector2 GetRenderedValues() => GetPreferredValues();
        /// <summary>
        /// The flag is ignored and the preferred size returned; TMP measures the rendered glyphs.
        /// </summary>
        public Vector2 GetRenderedValues(bool onlyVisibleCharacters) => GetPreferredValues();
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
    }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public class TextMeshProUGUI : TMP_Text, ILayoutElement
    {
        public override Material materialForRendering => fontSharedMaterial ?? material;
        public override void SetVerticesDirty() { }
        public override void SetLayoutDirty() { }
        public override void SetMaterialDirty() { }
        public override void Rebuild(CanvasUpdate update) { }
        public void UpdateFontAsset() { }
    }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class TextMeshPro : TMP_Text, ILayoutElement
    {
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
        public bool autoSizeTextContainerFlag { get; set; }
        public override void SetVerticesDirty() { }
        public override void SetLayoutDirty() { }
        public override void SetMaterialDirty() { }
        public override void Rebuild(CanvasUpdate update) { }
        public void SetMask(int type, Vector4 maskCoords) { }
    }

    [Serializable]
    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public class TMP_InputField : Selectable, IUpdateSelectedHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler, ISubmitHandler, ICancelHandler, ICanvasElement, ILayoutElement, IScrollHandler, IShowsText
    {
        public enum ContentType { Standard = 0, Autocorrected = 1, IntegerNumber = 2, DecimalNumber = 3, Alphanumeric = 4, Name = 5, EmailAddress = 6, Password = 7, Pin = 8, Custom = 9 }
        public enum InputType { Standard = 0, AutoCorrect = 1, Password = 2 }
        public enum CharacterValidation { None = 0, Digit = 1, Integer = 2, Decimal = 3, Alphanumeric = 4, Name = 5, Regex = 6, EmailAddress = 7, CustomValidator = 8 }
        public enum LineType { SingleLine = 0, MultiLineSubmit = 1, MultiLineNewline = 2 }
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }
        [Serializable]
        public class TextSelectionEvent : UnityEventBase
        {
            readonly List<UnityAction<string, int, int>> calls = new List<UnityAction<string, int, int>>();
            public void AddListener(UnityAction<string, int, int> call) => calls.Add(call);
            public void RemoveListener(UnityAction<string, int, int> call) => calls.Remove(call);
            public override void RemoveAllListeners() => calls.Clear();
            public void Invoke(string arg0, int arg1, int arg2) { foreach (var c in calls.ToArray()) c(arg0, arg1, arg2); }
        }
        [Serializable] public class TouchScreenKeyboardEvent : UnityEvent<TouchScreenKeyboardStatus> { }
        public enum TouchScreenKeyboardStatus { Visible = 0, Done = 1, Canceled = 2, LostFocus = 3 }

        [SerializeField] protected RectTransform m_TextViewport;
        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] protected Scrollbar m_VerticalScrollbar;
        [SerializeField] protected float m_ScrollSensitivity = 1f;
        [SerializeField] ContentType m_ContentType;
        [SerializeField] InputType m_InputType;
        [SerializeField] char m_AsteriskChar = '*';
        [SerializeField] LineType m_LineType;
        [SerializeField] bool m_HideMobileInput, m_HideSoftKeyboard;
        [SerializeField] CharacterValidation m_CharacterValidation;
        [SerializeField] string m_RegexValue = "";
        [SerializeField] float m_GlobalPointSize = 14;
        [SerializeField] int m_CharacterLimit;
        [SerializeField] Color m_CaretColor = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);
        [SerializeField] bool m_CustomCaretColor;
        [SerializeField] Color m_SelectionColor = new Color(168f / 255f, 206f / 255f, 255f / 255f, 192f / 255f);
        [SerializeField] protected string m_Text = "";
        [SerializeField] float m_CaretBlinkRate = 0.85f;
        [SerializeField] int m_CaretWidth = 1;
        [SerializeField] bool m_ReadOnly, m_RichText = true, m_OnFocusSelectAll = true, m_ResetOnDeActivation = true, m_RestoreOriginalTextOnEscape = true, m_isRichTextEditingAllowed, m_ShouldActivateOnSelect = true;
        [SerializeField] int m_LineLimit;
        [SerializeField] TMP_InputValidator m_InputValidator;
        [SerializeField] TMP_FontAsset m_GlobalFontAsset;
        SubmitEvent endedit = new SubmitEvent(), submitted = new SubmitEvent();
        OnChangeEvent changed = new OnChangeEvent();
        SelectionEvent selected = new SelectionEvent(), deselected = new SelectionEvent();
        TextSelectionEvent textselection = new TextSelectionEvent(), endtextselection = new TextSelectionEvent();
        TouchScreenKeyboardEvent keyboardstatus = new TouchScreenKeyboardEvent();
        int anchor, focus;
        bool focused, canceled;
        string original = "";

        protected TMP_InputField() { }
        public string text { get => m_Text; set => SetText(value, true); }
        public void SetTextWithoutNotify(string input) => SetText(input, false);
        public RectTransform textViewport { get => m_TextViewport; set => m_TextViewport = value; }
        public TMP_Text textComponent { get => m_TextComponent; set { m_TextComponent = value; UpdateLabel(); } }
        public Graphic placeholder { get => m_Placeholder; set { m_Placeholder = value; UpdateLabel(); } }
        public Scrollbar verticalScrollbar { get => m_VerticalScrollbar; set => m_VerticalScrollbar = value; }
        public float scrollSensitivity { get => m_ScrollSensitivity; set => m_ScrollSensitivity = value; }
        public ContentType contentType { get => m_ContentType; set { m_ContentType = value; EnforceContentType(); } }
        public InputType inputType { get => m_InputType; set { m_InputType = value; SetToCustom(); UpdateLabel(); } }
        public LineType lineType { get => m_LineType; set { m_LineType = value; SetToCustomIfContentTypeIsNot(ContentType.Standard, ContentType.Autocorrected); } }
        public CharacterValidation characterValidation { get => m_CharacterValidation; set { m_CharacterValidation = value; SetToCustom(); } }
        public TMP_InputValidator inputValidator { get => m_InputValidator; set { m_InputValidator = value; SetToCustom(); } }
        public string regexValue { get => m_RegexValue; set => m_RegexValue = value; }
        public char asteriskChar { get => m_AsteriskChar; set { m_AsteriskChar = value; UpdateLabel(); } }
        public int characterLimit { get => m_CharacterLimit; set { m_CharacterLimit = Math.Max(0, value); if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit) SetText(m_Text.Substring(0, m_CharacterLimit), true); } }
        public int lineLimit { get => m_LineLimit; set => m_LineLimit = value; }
        public float pointSize { get => m_GlobalPointSize; set { m_GlobalPointSize = value; SetGlobalPointSize(value); } }
        public TMP_FontAsset fontAsset { get => m_GlobalFontAsset; set { m_GlobalFontAsset = value; SetGlobalFontAsset(value); } }
        public bool readOnly { get => m_ReadOnly; set => m_ReadOnly = value; }
        public bool richText { get => m_RichText; set => m_RichText = value; }
        public bool isRichTextEditingAllowed { get => m_isRichTextEditingAllowed; set => m_isRichTextEditingAllowed = value; }
        public bool multiLine => m_LineType != LineType.SingleLine;
        public bool onFocusSelectAll { get => m_OnFocusSelectAll; set => m_OnFocusSelectAll = value; }
        public bool resetOnDeActivation { get => m_ResetOnDeActivation; set => m_ResetOnDeActivation = value; }
        public bool restoreOriginalTextOnEscape { get => m_RestoreOriginalTextOnEscape; set => m_RestoreOriginalTextOnEscape = value; }
        public bool shouldActivateOnSelect { get => m_ShouldActivateOnSelect; set => m_ShouldActivateOnSelect = value; }
        public bool shouldHideMobileInput { get => m_HideMobileInput; set => m_HideMobileInput = value; }
        public bool shouldHideSoftKeyboard { get => m_HideSoftKeyboard; set => m_HideSoftKeyboard = value; }
        public float caretBlinkRate { get => m_CaretBlinkRate; set => m_CaretBlinkRate = value; }
        public int caretWidth { get => m_CaretWidth; set => m_CaretWidth = value; }
        public Color caretColor { get => m_CustomCaretColor ? m_CaretColor : (m_TextComponent != null ? m_TextComponent.color : m_CaretColor); set => m_CaretColor = value; }
        public bool customCaretColor { get => m_CustomCaretColor; set => m_CustomCaretColor = value; }
        public Color selectionColor { get => m_SelectionColor; set => m_SelectionColor = value; }
        public SubmitEvent onEndEdit { get => endedit; set => endedit = value; }
        public SubmitEvent onSubmit { get => submitted; set => submitted = value; }
        public OnChangeEvent onValueChanged { get => changed; set => changed = value; }
        public SelectionEvent onSelect { get => selected; set => selected = value; }
        public SelectionEvent onDeselect { get => deselected; set => deselected = value; }
        public TextSelectionEvent onTextSelection { get => textselection; set => textselection = value; }
        public TextSelectionEvent onEndTextSelection { get => endtextselection; set => endtextselection = value; }
        public TouchScreenKeyboardEvent onTouchScreenKeyboardStatusChanged { get => keyboardstatus; set => keyboardstatus = value; }
        public OnValidateInput onValidateInput { get; set; }
        public bool isFocused => focused;
        public bool wasCanceled => canceled;
        public int caretPosition { get => focus; set { selectionAnchorPosition = value; selectionFocusPosition = value; } }
        public int selectionAnchorPosition { get => anchor; set => anchor = Mathf.Clamp(value, 0, m_Text.Length); }
        public int selectionFocusPosition { get => focus; set => focus = Mathf.Clamp(value, 0, m_Text.Length); }
        public int stringPosition { get => caretPosition; set => caretPosition = value; }
        public int selectionStringAnchorPosition { get => selectionAnchorPosition; set => selectionAnchorPosition = value; }
        public int selectionStringFocusPosition { get => selectionFocusPosition; set => selectionFocusPosition = value; }

        protected void SetText(string value, bool sendCallback)
        {
            value = (value ?? "").Replace("\0", "");
            Func<string, int, char, char> custom = null;
            if (onValidateInput != null) custom = (t, i, c) => onValidateInput(t, i, c);
            else if (m_CharacterValidation == CharacterValidation.CustomValidator && m_InputValidator != null) custom = (t, i, c) => { string s = t; int p = i; char r = m_InputValidator.Validate(ref s, ref p, c); return r; };
            value = inputrules.apply(value, m_CharacterValidation.ToString(), custom, m_CharacterLimit);
            if (m_Text == value) return;
            m_Text = value;
            anchor = Math.Min(anchor, value.Length);
            focus = Math.Min(focus, value.Length);
            if (sendCallback) changed.Invoke(m_Text);
            UpdateLabel();
        }

        // What the field displays: the text, or asterisks for a password.
        string display => m_InputType == InputType.Password ? new string(m_AsteriskChar, m_Text.Length) : m_Text;
        string IShowsText.shown => display;

        protected void UpdateLabel()
        {
            if (m_TextComponent != null) { m_TextComponent.labelof = this; m_TextComponent.text = display; }
            if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        public void ForceLabelUpdate() => UpdateLabel();

        void EnforceContentType()
        {
            switch (m_ContentType)
            {
                case ContentType.Standard: m_InputType = InputType.Standard; m_CharacterValidation = CharacterValidation.None; break;
                case ContentType.Autocorrected: m_InputType = InputType.AutoCorrect; m_CharacterValidation = CharacterValidation.None; break;
                case ContentType.IntegerNumber: m_LineType = LineType.SingleLine; m_InputType = InputType.Standard; m_CharacterValidation = CharacterValidation.Integer; break;
                case ContentType.DecimalNumber: m_LineType = LineType.SingleLine; m_InputType = InputType.Standard; m_CharacterValidation = CharacterValidation.Decimal; break;
                case ContentType.Alphanumeric: m_LineType = LineType.SingleLine; m_InputType = InputType.Standard; m_CharacterValidation = CharacterValidation.Alphanumeric; break;
                case ContentType.Name: m_LineType = LineType.SingleLine; m_InputType = InputType.Standard; m_CharacterValidation = CharacterValidation.Name; break;
                case ContentType.EmailAddress: m_LineType = LineType.SingleLine; m_InputType = InputType.Standard; m_CharacterValidation = CharacterValidation.EmailAddress; break;
                case ContentType.Password: m_LineType = LineType.SingleLine; m_InputType = InputType.Password; m_CharacterValidation = CharacterValidation.None; break;
                case ContentType.Pin: m_LineType = LineType.SingleLine; m_InputType = InputType.Password; m_CharacterValidation = CharacterValidation.Digit; break;
            }
            UpdateLabel();
        }

        void SetToCustomIfContentTypeIsNot(params ContentType[] allowed) { if (m_ContentType != ContentType.Custom && !allowed.Contains(m_ContentType)) m_ContentType = ContentType.Custom; }
        void SetToCustom() { if (m_ContentType != ContentType.Custom) m_ContentType = ContentType.Custom; }

        protected override void OnEnable() { base.OnEnable(); UpdateLabel(); }
        protected override void OnDisable() { DeactivateInputField(); base.OnDisable(); }

        // Focuses the field (at once, where the engine waits for the next frame) and makes it the selected object.
        public void ActivateInputField()
        {
            if (focused || !IsActive() || !IsInteractable()) return;
            focused = true;
            canceled = false;
            original = m_Text;
            anchor = m_OnFocusSelectAll ? 0 : m_Text.Length;
            focus = m_Text.Length;
            EventSystem es = EventSystem.current;
            if (es != null && es.currentSelectedGameObject != gameObject && !es.alreadySelecting) es.SetSelectedGameObject(gameObject);
        }

        public void DeactivateInputField(bool clearSelection = false)
        {
            if (!focused) return;
            focused = false;
            if (canceled && m_RestoreOriginalTextOnEscape) SetText(original, true);
            if (m_ResetOnDeActivation || clearSelection) anchor = focus;
            endedit.Invoke(m_Text);
        }

        public void MoveTextEnd(bool shift) { focus = m_Text.Length; if (!shift) anchor = focus; }
        public void MoveTextStart(bool shift) { focus = 0; if (!shift) anchor = 0; }
        public void MoveToEndOfLine(bool shift, bool ctrl) { int i = m_Text.IndexOf('\n', focus); focus = ctrl || i < 0 ? m_Text.Length : i; if (!shift) anchor = focus; }
        public void MoveToStartOfLine(bool shift, bool ctrl) { int i = focus > 0 ? m_Text.LastIndexOf('\n', focus - 1) : -1; focus = ctrl || i < 0 ? 0 : i + 1; if (!shift) anchor = focus; }
        public void SetGlobalPointSize(float pointSize) { m_GlobalPointSize = pointSize; if (m_TextComponent != null) m_TextComponent.fontSize = pointSize; if (m_Placeholder is TMP_Text p) p.fontSize = pointSize; }
        public void SetGlobalFontAsset(TMP_FontAsset fontAsset) { m_GlobalFontAsset = fontAsset; if (m_TextComponent != null) m_TextComponent.font = fontAsset; if (m_Placeholder is TMP_Text p) p.font = fontAsset; }
        /// <summary>
        /// Empty, as are OnUpdateSelected and the drag and scroll handlers, so keystrokes, drag
        /// selection and scrolling never change the field; TMP handles typing, drag selection and
        /// scrolling through them.
        /// </summary>
        public void ProcessEvent(Event e) { }
        public virtual void OnUpdateSelected(BaseEventData eventData) { }
        public virtual void OnScroll(PointerEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) ActivateInputField(); }
        public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); selected.Invoke(m_Text); if (m_ShouldActivateOnSelect) ActivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); deselected.Invoke(m_Text); }
        public virtual void OnSubmit(BaseEventData eventData) { if (IsActive() && IsInteractable() && !focused) ActivateInputField(); }
        public virtual void OnCancel(BaseEventData eventData) { if (!focused) return; canceled = true; DeactivateInputField(); }
        public virtual void Rebuild(CanvasUpdate update) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth => 0;
        public virtual float preferredWidth => m_TextComponent != null ? m_TextComponent.preferredWidth : 0;
        public virtual float flexibleWidth => -1;
        public virtual float minHeight => 0;
        public virtual float preferredHeight => m_TextComponent != null ? m_TextComponent.preferredHeight : 0;
        public virtual float flexibleHeight => -1;
        public virtual int layoutPriority => 1;
    }

    [RequireComponent(typeof(RectTransform))]
    public class TMP_Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            [SerializeField] Sprite m_Image;
            [SerializeField] Color m_Color = Color.white;
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public OptionData(Sprite image) { m_Image = image; }
            public OptionData(string text, Sprite image) { m_Text = text; m_Image = image; }
            public OptionData(string text, Sprite image, Color color) { m_Text = text; m_Image = image; m_Color = color; }
            public string text { get => m_Text; set => m_Text = value; }
            public Sprite image { get => m_Image; set => m_Image = value; }
            public Color color { get => m_Color; set => m_Color = value; }
        }

        [Serializable]
        public class OptionDataList
        {
            [SerializeField] List<OptionData> m_Options = new List<OptionData>();
            public List<OptionData> options { get => m_Options; set => m_Options = value; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] RectTransform m_Template;
        [SerializeField] TMP_Text m_CaptionText;
        [SerializeField] Image m_CaptionImage;
        [SerializeField] Graphic m_Placeholder;
        [SerializeField] TMP_Text m_ItemText;
        [SerializeField] Image m_ItemImage;
        [SerializeField] int m_Value;
        [SerializeField] List<OptionData> m_Options;
        [SerializeField] float m_AlphaFadeSpeed = 0.15f;
        [SerializeField] bool m_MultiSelect;
        List<OptionData> mine;
        DropdownEvent changed = new DropdownEvent();
        GameObject list;
        bool expanded;

        protected TMP_Dropdown() { m_Options = mine = new List<OptionData>(); }
        public RectTransform template { get => m_Template; set => m_Template = value; }
        public TMP_Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
        public Image captionImage { get => m_CaptionImage; set { m_CaptionImage = value; RefreshShownValue(); } }
        public Graphic placeholder { get => m_Placeholder; set { m_Placeholder = value; RefreshShownValue(); } }
        public TMP_Text itemText { get => m_ItemText; set => m_ItemText = value; }
        public Image itemImage { get => m_ItemImage; set => m_ItemImage = value; }
        public float alphaFadeSpeed { get => m_AlphaFadeSpeed; set => m_AlphaFadeSpeed = value; }
        public bool MultiSelect { get => m_MultiSelect; set => m_MultiSelect = value; }
        public DropdownEvent onValueChanged { get => changed; set => changed = value; }
        public bool IsExpanded => list != null || expanded;

        // A copy made by Instantiate gets its own list of options.
        public List<OptionData> options
        {
            get { if (!ReferenceEquals(m_Options, mine)) m_Options = mine = (m_Options ?? new List<OptionData>()).Select(o => new OptionData(o.text, o.image, o.color)).ToList(); return m_Options; }
            set { m_Options = mine = value ?? new List<OptionData>(); RefreshShownValue(); }
        }

        public int value { get => m_Value; set => SetValue(value, true); }
        public void SetValueWithoutNotify(int input) => SetValue(input, false);

        void SetValue(int input, bool sendCallback)
        {
            if (options.Count == 0) return;
            int v = Mathf.Clamp(input, 0, options.Count - 1);
            if (v == m_Value) return;
            m_Value = v;
            RefreshShownValue();
            if (sendCallback) changed.Invoke(m_Value);
        }

        public void RefreshShownValue()
        {
            OptionData data = options.Count > 0 ? options[Mathf.Clamp(m_Value, 0, options.Count - 1)] : null;
            if (m_CaptionText != null) m_CaptionText.text = data?.text ?? "";
            if (m_CaptionImage != null) { m_CaptionImage.sprite = data?.image; m_CaptionImage.enabled = m_CaptionImage.sprite != null; }
            if (m_Placeholder != null) m_Placeholder.enabled = options.Count == 0;
        }

        public void AddOptions(List<OptionData> options) { this.options.AddRange(options); RefreshShownValue(); }
        public void AddOptions(List<string> options) { this.options.AddRange(options.Select(s => new OptionData(s))); RefreshShownValue(); }
        public void AddOptions(List<Sprite> options) { this.options.AddRange(options.Select(s => new OptionData(s))); RefreshShownValue(); }
        public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }

        protected override void Awake() { base.Awake(); if (m_Template != null) m_Template.gameObject.SetActive(false); }
        protected override void Start() { base.Start(); RefreshShownValue(); }
        protected override void OnDisable() { ImmediateDestroyDropdownList(); base.OnDisable(); }

        public void Show()
        {
            if (!IsActive() || !IsInteractable() || IsExpanded) return;
            // With no template the stub only marks itself expanded, where TMP's dropdown logs an
            // error and does not open without a valid template.
            if (m_Template == null) { expanded = true; return; }
            list = dropdownlist.show(m_Template, m_ItemText, m_ItemImage, options.Count, m_Value, (go, t, i, n) =>
            {
                OptionData o = options[n];
                go.name = "Item " + n + (o.text != null ? ": " + o.text : "");
                if (t is TMP_Text tx) tx.text = o.text;
                if (i is Image im) { im.sprite = o.image; im.color = o.color; im.enabled = o.image != null; }
            }, n => { value = n; Hide(); });
        }

        public void Hide()
        {
            expanded = false;
            // Destroys the list straight away; TMP fades it out over alphaFadeSpeed before
            // destroying it.
            if (list != null) UnityEngine.Object.Destroy(list);
            list = null;
            Select();
        }

        void ImmediateDestroyDropdownList() { expanded = false; if (list != null) UnityEngine.Object.DestroyImmediate(list); list = null; }

        public virtual void OnPointerClick(PointerEventData eventData) => Show();
        public virtual void OnSubmit(BaseEventData eventData) => Show();
        public virtual void OnCancel(BaseEventData eventData) => Hide();
    }

    public static class TMP_TextUtilities
    {
        /// <summary>
        /// All the Find methods return -1, so no character, word, link or line is ever hit, where
        /// TMP hit-tests the laid-out text.
        /// </summary>
        public static int FindIntersectingCharacter(TMP_Text text, Vector3 position, Camera camera, bool visibleOnly) => -1;
        public static int FindNearestCharacter(TMP_Text text, Vector3 position, Camera camera, bool visibleOnly) => -1;
        public static int FindIntersectingWord(TMP_Text text, Vector3 position, Camera camera) => -1;
        public static int FindNearestWord(TMP_Text text, Vector3 position, Camera camera) => -1;
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera) => -1;
        public static int FindNearestLine(TMP_Text text, Vector3 position, Camera camera) => -1;
        public static bool IsIntersectingRectTransform(RectTransform rectTransform, Vector3 position, Camera camera) => RectTransformUtility.RectangleContainsScreenPoint(rectTransform, position, camera);
    }
}
