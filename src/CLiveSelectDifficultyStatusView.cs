/*
 * Shows a status panel with a score grade and a combo grade, placed relative to Pos. SetStatus
 * rewrites both labels and keeps the yellow rich-text colour around the values.
 */
using UnityEngine;

public class CLiveSelectDifficultyStatusView
{
    private CSprite         m_Base;
    private CTextSprite     m_Score;
    private CTextSprite     m_Combo;

    public CLiveSelectDifficultyStatusView(Vector2 Pos, int ZOrder, CGameObjectFactory GameObjectFactory)
    {
        m_Base = GameObjectFactory.CreateUISprite(
                    "ms_img_status", "DifficultyStatusBase", Pos, ZOrder);

        m_Score = GameObjectFactory.CreateTextSprite("DifficultyScoreLabel", Vector2.zero, ZOrder + 1, 25, new Vector2(256f, 48f));
        m_Score.SetTextAlignment(TextAnchor.MiddleLeft);
        // The offsets come from a layout with the panel at (697, 781): the score label lands 103
        // px left of Pos and the combo label 2 px left, both on Pos's row.
        m_Score.SetPos(Pos + new Vector2(594f, 781f) - new Vector2(697f, 781f));
        m_Score.SetText("スコア:<color=#ffff00>Ｓ</color>");

        m_Combo = GameObjectFactory.CreateTextSprite("DifficultyComboLabel", Vector2.zero, ZOrder + 1, 25, new Vector2(256f, 48f));
        m_Combo.SetTextAlignment(TextAnchor.MiddleLeft);
        m_Combo.SetPos(Pos + new Vector2(695f, 781f) - new Vector2(697f, 781f));
        m_Combo.SetText("コンボ:<color=#ffff00>Ｓ</color>");
    }

    /// <summary>
    /// Disposes in reverse order of creation and nulls each part, so repeat calls do nothing.
    /// </summary>
    public void Dispose()
    {
        if (m_Combo != null)
        {
            m_Combo.Dispose();
            m_Combo = null;
        }

        if (m_Score != null)
        {
            m_Score.Dispose();
            m_Score = null;
        }

        if (m_Base != null)
        {
            m_Base.Dispose();
            m_Base = null;
        }
    }

    public void ActiveControl(bool Active)
    {
        m_Base.ActiveControl(Active);
        m_Score.ActiveControl(Active);
        m_Combo.ActiveControl(Active);
    }

    /// <summary>
    /// Only the values sit inside the yellow color tag; the label prefixes stay outside it.
    /// </summary>
    public void SetStatus(string ScoreStatus, string ComboStatus)
    {
        m_Score.SetText("スコア:<color=#ffff00>" + ScoreStatus + "</color>");
        m_Combo.SetText("コンボ:<color=#ffff00>" + ComboStatus + "</color>");
    }
}
