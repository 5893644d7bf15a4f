/*
 * Builds a config-screen caption from two sprites made by the given factory: a base image and a
 * centred text sprite one Z order above it. The constructor places both relative to Pos and, when
 * a parent sprite is given, under that parent. The remaining methods pass activation, position
 * updates, visibility and disposal to both sprites together. They use the members without null
 * checks, so they must run before Dispose.
 */
using UnityEngine;

/// <summary>
/// キャプション
/// </summary>
public class CConfigCaption
{
    /// <summary>
    /// キャプション画像
    /// </summary>
    private CSprite m_Base = null;
    /// <summary>
    /// キャプションテキスト
    /// </summary>
    private CTextSprite m_Text = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CConfigCaption(string Text, Vector2 Pos, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory, CSprite ParentSprite = null)
    {
        // ベース
        m_Base = GameObjectFactory.CreateUISprite("setting_midashi", "CaptionBase", Vector2.zero, ZOrder);
        if (ParentSprite != null)
        {
            m_Base.SetParent(ParentSprite, false);
        }
        m_Base.SetBase(BasePos, BaseZ);
        // The base is offset from Pos by (170, 29.5), while the text below uses 169 on x, so the
        // two sit one unit apart horizontally.
        m_Base.SetPos(new Vector2(Pos.x + 170f, Pos.y + 29.5f));

        // テキスト
        m_Text = GameObjectFactory.CreateTextSprite("CaptionText", Vector2.zero, ZOrder + 1, 30, new Vector2(384f, 40f));      // テキストの表示バッファ用途
        if (ParentSprite != null)
        {
            m_Text.SetParent(ParentSprite);
        }
        m_Text.SetBase(BasePos, BaseZ);
        m_Text.SetTextAlignment(TextAnchor.MiddleCenter, true);
        m_Text.SetPos(new Vector2(Pos.x + 169f, Pos.y + 29.5f));
        m_Text.SetText(Text, 0f, true);
    }

    /// <summary>
    /// 破棄
    /// </summary>
    public void Dispose()
    {
        if (m_Text != null)
        {
            m_Text.Dispose();
            // Nulling each member after disposing it makes a second Dispose call do nothing.
            m_Text = null;
        }
        if (m_Base != null)
        {
            m_Base.Dispose();
            m_Base = null;
        }
    }

    /// <summary>
    /// オブジェクト構成要素のイネーブルをコントロールする
    /// </summary>
    /// <returns></returns>
    public void ActiveControl(bool Active)
    {
        m_Base.ActiveControl(Active);
        m_Text.ActiveControl(Active);
    }

    /// <summary>
    /// Z繰り込みに対応したオブジェクト構成要素の移動処理のみ行う
    /// </summary>
    /// <returns></returns>
    public void UpdatePos()
    {
        m_Base.UpdatePos();
        m_Text.UpdatePos();
    }

    /// <summary>
    /// 表示制御
    /// </summary>
    public void SetShow(bool Show)
    {
        m_Base.SetShow(Show);
        m_Text.SetShow(Show);
    }
}
