// Stand-in for Unity's fonts, TextMesh and immediate-mode GUI text, with a simple text measure. Not Unity.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// TextMesh bounds and GUIStyle sizes come from TextLayout.Measure rather than loaded fonts.
    /// Measure sums estimated character widths, skips known rich-text tags and keeps size tags on a
    /// stack. Results therefore differ from Unity's glyph metrics, and GUI calls draw nothing.
    /// </summary>
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public enum TextAnchor
    {
        UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5,
        LowerLeft = 6, LowerCenter = 7, LowerRight = 8
    }

    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

    public class Font : Object
    {
        Material m_Material;

        public Font() { }
        public Font(string name) { this.name = name ?? ""; }

        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material(Shader.Find("GUI/Text Shader")) { name = "Font Material" };
                    m_Material.mainTexture = Placeholders.Texture("Font Texture");
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public bool richText { get; set; } = true;
        public Color color { get; set; } = Color.white;
        public TextAlignment alignment { get; set; } = TextAlignment.Left;
        public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;

        // Text is laid out at 10 font pixels per world unit, times characterSize; anchor places the box.
        internal bool LocalBounds(out Vector3 center, out Vector3 size)
        {
            // The font and fontStyle are not passed to the measure, so bold text or another font
            // gives the same bounds here, unlike Unity.
            var m = TextLayout.Measure(text, fontSize > 0 ? fontSize : TextLayout.DefaultFontSize, richText, 0f, lineSpacing);
            float k = characterSize * 0.1f;
            float w = m.x * k, h = m.y * k;
            size = new Vector3(w, h, 0f);
            int a = (int)anchor;
            float cx = (a % 3) == 0 ? w * 0.5f : (a % 3) == 1 ? 0f : -w * 0.5f;
            float cy = (a / 3) == 0 ? -h * 0.5f : (a / 3) == 1 ? 0f : h * 0.5f;
            center = new Vector3(cx, cy, 0f);
            return !string.IsNullOrEmpty(text);
        }
    }

    public class GUIContent
    {
        public string text { get; set; } = "";
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();

        int Size() { return fontSize > 0 ? fontSize : TextLayout.DefaultFontSize; }

        // maxWidth: the widest line unwrapped; minWidth: the widest word when wrapping is on.
        public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth)
        {
            string s = content?.text ?? "";
            maxWidth = TextLayout.Measure(s, Size(), richText, 0f, 1f).x;
            if (!wordWrap) { minWidth = maxWidth; return; }
            minWidth = 0f;
            foreach (var word in s.Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                minWidth = Math.Max(minWidth, TextLayout.Measure(word, Size(), richText, 0f, 1f).x);
        }

        public float CalcHeight(GUIContent content, float width)
        {
            return TextLayout.Measure(content?.text ?? "", Size(), richText, wordWrap ? width : 0f, 1f).y;
        }
    }

    // OnGUI is never sent by the stand-in, so these draw nothing.
    public static class GUI
    {
        public static void Box(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    // A font-free estimate of laid-out text: full-width characters (CJK, kana, full-width forms) are one
    // font size wide, the rest half; a line is 1.15 font sizes high times line spacing.
    internal static class TextLayout
    {
        internal const int DefaultFontSize = 13;
        const float LineHeight = 1.15f;

        internal static float CharWidth(char c, float size)
        {
            if (c == '\t') return size * 2f;
            bool full = (c >= 0x1100 && c <= 0x115F) || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3)
                || (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFE30 && c <= 0xFE4F) || (c >= 0xFF00 && c <= 0xFF60)
                || (c >= 0xFFE0 && c <= 0xFFE6) || char.IsSurrogate(c);
            return full ? size : size * 0.5f;
        }

        // Rich-text tags that change nothing but size are skipped; <size=N> sets the size until </size>.
        static bool Tag(string s, int i, Stack<float> sizes, out int end)
        {
            end = s.IndexOf('>', i);
            if (end < 0) return false;
            string tag = s.Substring(i + 1, end - i - 1);
            string lower = tag.ToLowerInvariant();
            if (lower.StartsWith("size="))
            {
                if (!float.TryParse(tag.Substring(5).Trim('"', '\''), NumberStyles.Float, CultureInfo.InvariantCulture, out var n)) return false;
                sizes.Push(n);
                return true;
            }
            if (lower == "/size") { if (sizes.Count > 1) sizes.Pop(); return true; }
            return lower == "b" || lower == "/b" || lower == "i" || lower == "/i" || lower == "/color"
                || lower.StartsWith("color=") || lower.StartsWith("material=") || lower == "/material";
        }

        // Returns (width of the widest line, total height). wrapWidth > 0 breaks lines that would pass it.
        internal static Vector2 Measure(string text, float fontSize, bool rich, float wrapWidth, float lineSpacing)
        {
            text = text ?? "";
            var sizes = new Stack<float>();
            sizes.Push(fontSize);
            float widest = 0f, height = 0f, lineWidth = 0f, lineSize = fontSize;
            bool lineHasText = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (rich && c == '<' && Tag(text, i, sizes, out int end)) { i = end; continue; }
                if (c == '\r') continue;
                if (c == '\n')
                {
                    widest = Math.Max(widest, lineWidth);
                    height += lineSize * LineHeight * lineSpacing;
                    lineWidth = 0f; lineSize = sizes.Peek(); lineHasText = false;
                    continue;
                }
                float size = sizes.Peek(), w = CharWidth(c, size);
                if (wrapWidth > 0f && lineHasText && lineWidth + w > wrapWidth)
                {
                    widest = Math.Max(widest, lineWidth);
                    height += lineSize * LineHeight * lineSpacing;
                    lineWidth = 0f; lineSize = size;
                }
                lineWidth += w;
                lineSize = Math.Max(lineSize, size);
                lineHasText = true;
            }
            widest = Math.Max(widest, lineWidth);
            height += lineSize * LineHeight * lineSpacing;
            return new Vector2(widest, height);
        }
    }
}
