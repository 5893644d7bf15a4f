// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): components that keep their values. Not Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { if (call != null) m_Listeners.Add(call); }
        public void Invoke(T0 arg0)
        {
            foreach (var l in m_Listeners.ToArray()) l(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

        public Sprite sprite { get; set; }
        public Type type { get; set; } = Type.Simple;

        // The rect takes the sprite's pixel size.
        public override void SetNativeSize()
        {
            var rt = rectTransform;
            if (sprite == null || rt == null) return;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";

        public Text() { color = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f); }

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; } = FontStyle.Normal;
        public float lineSpacing { get; set; } = 1f;
        public bool supportRichText { get; set; } = true;
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
        public HorizontalWrapMode horizontalOverflow { get; set; } = HorizontalWrapMode.Wrap;
        public VerticalWrapMode verticalOverflow { get; set; } = VerticalWrapMode.Truncate;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMaxSize { get; set; } = 40;

        // Width of the widest line without wrapping, by the stand-in's text measure.
        public float preferredWidth
        {
            get { return TextLayout.Measure(m_Text, fontSize, supportRichText, 0f, lineSpacing).x; }
        }
    }

    public class Shadow : MonoBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
        public bool useGraphicAlpha { get; set; } = true;
    }

    public class Outline : Shadow { }

    public class Mask : MonoBehaviour
    {
        public bool showMaskGraphic { get; set; } = true;
    }

    public class GraphicRaycaster : MonoBehaviour { }

    // Sizes the RectTransform to the Text's preferred width each frame (after Update, like a layout pass).
    public class ContentSizeFitter : MonoBehaviour
    {
        public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }

        public FitMode horizontalFit { get; set; } = FitMode.Unconstrained;

        void LateUpdate() { Fit(); }

        internal void Fit()
        {
            var rt = transform as RectTransform;
            var text = GetComponent<Text>();
            if (rt == null || text == null) return;
            var size = rt.sizeDelta;
            // Only PreferredSize changes the width here, and only from a Text on the same object;
            // MinSize leaves the width as it was, and there is no vertical fit, whereas Unity's
            // fitter takes the minimum or preferred size from any layout element and can fit both
            // axes.
            if (horizontalFit == FitMode.PreferredSize) size.x = text.preferredWidth;
            rt.sizeDelta = size;
        }
    }

    // Keeps its text; the host types into the focused field (Activate/DeactivateInputField set the focus).
    public class InputField : MonoBehaviour
    {
        public enum ContentType
        {
            Standard = 0, Autocorrected = 1, IntegerNumber = 2, DecimalNumber = 3, Alphanumeric = 4, Name = 5,
            EmailAddress = 6, Password = 7, Pin = 8, Custom = 9
        }
        public enum LineType { SingleLine = 0, MultiLineSubmit = 1, MultiLineNewline = 2 }
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        public class OnChangeEvent : UnityEvent<string> { }

        static InputField s_Focused;
        static InputField() { EngineLoop.s_ResetHooks += () => s_Focused = null; }

        string m_Text = "";
        Text m_TextComponent;
        readonly OnChangeEvent m_OnValueChanged = new OnChangeEvent();   // readonly: a copy gets its own

        public ContentType contentType { get; set; } = ContentType.Standard;
        public LineType lineType { get; set; } = LineType.SingleLine;
        public OnValidateInput onValidateInput { get; set; }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } }

        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; if (value != null) value.text = m_Text; }
        }

        // Setting a different text shows it and tells the onValueChanged listeners.
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (lineType == LineType.SingleLine) v = v.Replace("\r", "").Replace("\n", "");
                if (v == m_Text) return;
                m_Text = v;
                if (m_TextComponent != null) m_TextComponent.text = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        public void ActivateInputField() { if (isActiveAndEnabled) s_Focused = this; }
        public void DeactivateInputField() { if (ReferenceEquals(s_Focused, this)) s_Focused = null; }

        // Stand-in hook: the field the host types into, or null (none, destroyed or no longer shown).
        public static InputField focused
        {
            get { return s_Focused != null && s_Focused.isActiveAndEnabled ? s_Focused : null; }
        }

        // Stand-in hook: the host's typing. Each character passes onValidateInput (or the content type's own
        // check when none is set; '\0' drops it), then the text is set once.
        public void TypeText(string s)
        {
            string t = m_Text;
            foreach (char typed in s ?? "")
            {
                char c = typed;
                if ((c == '\n' || c == '\r') && lineType != LineType.MultiLineNewline) continue;
                c = onValidateInput != null ? onValidateInput(t, t.Length, c) : Validate(t, c);
                if (c != '\0') t += c;
            }
            text = t;
        }

        char Validate(string t, char c)
        {
            switch (contentType)
            {
                case ContentType.IntegerNumber:
                case ContentType.Pin:
                    if (char.IsDigit(c)) return c;
                    return c == '-' && t.Length == 0 && contentType == ContentType.IntegerNumber ? c : '\0';
                case ContentType.DecimalNumber:
                    if (char.IsDigit(c)) return c;
                    if (c == '-' && t.Length == 0) return c;
                    return c == '.' && t.IndexOf('.') < 0 ? c : '\0';
                case ContentType.Alphanumeric:
                    return char.IsLetterOrDigit(c) && c < 128 ? c : '\0';
                // Name and EmailAddress fall here and pass every character unchanged, whereas
                // Unity applies its name and email character checks to those content types.
                default:
                    return c;
            }
        }
    }
}
