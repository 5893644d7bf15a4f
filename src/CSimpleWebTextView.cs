/*
 * Shows one run of wrapped text inside a page view, and makes that text act as a link when a URL
 * is given. The constructor builds a text sprite under the parent sprite and lays it out. The
 * base-class overrides pass visibility, position and input calls through to that sprite, and
 * DoInput hands the URL back to the caller once the sprite reports a tap.
 */
using UnityEngine;

public class CSimpleWebTextView : CSimpleWebElementView
{
    public const string TAG_COLOR = "<color=#[0-9a-fA-F]+>";
    public const string TAG_COLOR_END = "</color>";
    public const string TAG_SIZE = "<size=\\d+>";
    public const string TAG_SIZE_END = "</size>";

    private CTextSprite m_TextSprite;
    private string      m_LinkURL;

    public CSimpleWebTextView(int FontSize, int ZOrder, Vector2 Pos, Vector2 Size, string Text, CSprite ParentSprite, string URL, bool Centering, CGameObjectFactory GameObjectFactory) : base(Centering)
    {
        m_TextSprite = GameObjectFactory.CreateTextSprite("WebText", Pos, ZOrder, FontSize, Size);
        m_TextSprite.SetParent(ParentSprite);
        m_TextSprite.SetTextAlignment(TextAnchor.UpperLeft, false);
        m_TextSprite.SetPivot(new Vector2(0.0f, 1.0f));
        // An empty URL marks plain text, which is drawn black. A link starts blue, and CheckInput
        // later switches it between blue and red.
        m_TextSprite.SetColor((URL == string.Empty) ? Color.black : Color.blue);
        m_TextSprite.SetUseShadow(false);
        m_TextSprite.SetUseOutline(false);
        // The text is wrapped to the box width Size.x at the given font size before it is set on
        // the sprite.
        string Text2 = CGameObjectFactory.TextFormatting(Text, Size.x, FontSize);
        m_TextSprite.SetText(Text2, Size.x, false);
        m_TextSprite.FitRect();
        m_LinkURL = URL;
    }

    public override void Dispose()
    {
        if (m_TextSprite != null) {
            m_TextSprite.Dispose();
            m_TextSprite = null;
        }
    }

    public override void ActiveControl(bool Active)
    {
        if (m_TextSprite != null) {
            m_TextSprite.ActiveControl(Active);
        }
    }

    public override void ColliderControl(bool Collider)
    {
        if (m_TextSprite != null) {
            // Plain text never gets a collider, whatever is asked, so only links can take taps.
            m_TextSprite.ColliderControl(Collider && m_LinkURL != string.Empty);
        }
    }

    public override void SetPos(Vector2 Pos)
    {
        m_TextSprite.SetPos(Pos);
    }

    public override Vector2 GetPos()
    {
        return m_TextSprite.GetPos();
    }

    public override Vector2 GetSize()
    {
        return m_TextSprite.GetSize();
    }

    public override void SetShow(bool Show)
    {
        m_TextSprite.SetShow(Show);
    }

    public void SetParent(CSprite ParentSprite)
    {
        m_TextSprite.SetParent(ParentSprite);
    }

    public override void CheckInput(CInputState InputState)
    {
        // Text that is not a link skips input entirely, which also keeps its colour black.
        if (m_LinkURL == string.Empty) {
            return;
        }
        m_TextSprite.CheckInput(InputState, true);
        m_TextSprite.SetColor(m_TextSprite.IsTapDown() ? Color.red : Color.blue);
    }

    public override void ClearInput()
    {
        m_TextSprite.ClearInput();
    }

    public override bool IsTapped()
    {
        return m_TextSprite.IsTapped();
    }

    public override void DoInput(ref string OpenURL)
    {
        // OpenURL keeps its incoming value unless this link was tapped, so one reference can be
        // passed through many elements in turn.
        if (m_TextSprite.IsTapped() == false) {
            return;
        }
        OpenURL = m_LinkURL;
    }
}
