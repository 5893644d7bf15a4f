/*
 * Draws a tag bar that shows a text and, when Exist is true, a "あと" label and a right-justified
 * number. Child positions are offsets from the reference point (1597, 235), so the constructor's
 * Pos places the whole tag. The optional parts stay null when Exist is false, and Dispose,
 * ActiveControl and UpdatePos check for that.
 */
using UnityEngine;

public class CEventRestTag
{
    //--------------------------------------------------
    // member

    /// <summary>
    /// べースSprite.
    /// </summary>
    private CSprite m_Base;

    /// <summary>
    /// テキストスプライト.
    /// </summary>
    private CTextSprite m_Text;

    /// <summary>
    /// 残りテキストスプライト.
    /// </summary>
    private CTextSprite m_RestText;

    /// <summary>
    /// Pt数値スプライト.
    /// </summary>
    private CNumberSprite m_PtNumber;

    //--------------------------------------------------
    // public

	/// <summary>
	/// 生成.
	/// </summary>
	public CEventRestTag(string Text, int Number, bool Exist, Vector2 Pos, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory, int FontSize = 36)
	{
        // Positions written as "absolute - OriginBasePos" turn layout coordinates into offsets
        // from Pos.
        Vector2 OriginBasePos = new Vector2(1597, 235);

        // べーススプライト.
        m_Base = GameObjectFactory.CreateUISprite("event_titbar_right", "EventRestTagBase", Pos, ZOrder);
        // The base is placed directly at Pos, and the other parts are offsets from it.
        m_Base.SetBase(BasePos, BaseZ);

        // テキストスプライト.
        m_Text = GameObjectFactory.CreateTextSprite("EventRestTagText", Vector2.zero, ZOrder + 1, FontSize, new Vector2(768, 42));
        m_Text.SetBase(BasePos, BaseZ);
        // The text sits 265 left of Pos, at offset (-265, 0).
        m_Text.SetPos(Pos + new Vector2(1332 - OriginBasePos.x, 0));
        // "まで" is appended only when Exist is true; otherwise the text is shown unchanged.
        m_Text.SetText(Text + (Exist ? "まで" : string.Empty));

        // 期間内にあったら.
        if (Exist == true)
        {
            // 残りテキストスプライト.
            m_RestText = GameObjectFactory.CreateTextSprite("RestText", Pos + new Vector2(1620, 238) - OriginBasePos, ZOrder + 1, 28, new Vector2(256, 36));
            // The label sits at offset (23, 3) from Pos.
            m_RestText.SetBase(BasePos, BaseZ);
            m_RestText.SetText("あと");

            // Pt数値スプライト.
            m_PtNumber = GameObjectFactory.CreateNumberSprite(Vector2.zero, ZOrder + 1, CNumberSprite.ECGType.COMMON_NUM, Color.black, 7, 0.58f);
            m_PtNumber.SetBase(BasePos, BaseZ);
            m_PtNumber.SetRightJustified(true);
            // Offset (280, -1). Right-justified, so a longer number extends left from the same
            // edge. Number is used only in this branch.
            m_PtNumber.SetPos(Pos + new Vector2(1877, 234) - OriginBasePos);
            m_PtNumber.SetNumber(Number);
        }
    }


    /// <summary>
    /// 消去.
    /// </summary>
    public void Dispose()
    {
        // Pt数値スプライト.
        if (m_PtNumber != null)
        {
            // Parts are released in reverse order of creation.
            m_PtNumber.Dispose();
            m_PtNumber = null;
        }

        // 残りテキストスプライト.
        if (m_RestText != null)
        {
            m_RestText.Dispose();
            m_RestText = null;
        }

        // テキストスプライト.
        if (m_Text != null)
        {
            m_Text.Dispose();
            m_Text = null;
        }

        // べーススプライト.
        if (m_Base != null)
        {
            m_Base.Dispose();
            m_Base = null;
        }
    }


    /// <summary>
    /// 表示のオン、オフ.
    /// </summary>
    public void ActiveControl(bool Active)
    {
        // べーススプライト.
        m_Base.ActiveControl(Active);

        // テキストスプライト.
        m_Text.ActiveControl(Active);

        // 残りテキストスプライト.
        if (m_RestText != null)
        {
            // These parts are null when Exist was false.
            m_RestText.ActiveControl(Active);
        }

        // Pt数値スプライト.
        if (m_PtNumber != null)
        {
            m_PtNumber.ActiveControl(Active);
        }
    }


    /// <summary>
    /// 座標更新.
    /// </summary>
    public void UpdatePos()
    {
        // べーススプライト.
        m_Base.UpdatePos();

        // テキストスプライト.
        m_Text.UpdatePos();

        // 残りテキストスプライト.
        if (m_RestText != null)
        {
            m_RestText.UpdatePos();
        }

        // Pt数値スプライト.
        if (m_PtNumber != null)
        {
            m_PtNumber.UpdatePos();
        }
    }

}
