/*
 * Draws a horizontal gauge with a frame, a background bar, a fill bar whose width follows a rate,
 * and a label showing a guest increase. The frame and bars come from the reserver and the label
 * from the factory, layered with the frame at ZOrder, the base bar and label at +1, and the fill
 * at +2. SetBase and UpdatePos forward to all four parts so they move as one, and the constructor
 * starts with a full bar and +0.
 */
using UnityEngine;

public class CLiveSelectGuestGaugeView
{
    private CSprite     				            m_Frame;
    private CSprite                                 m_BarBase;
    private CSprite                                 m_Bar;
    private CTextSprite                             m_Number;

    public CLiveSelectGuestGaugeView(Color BarBaseColor,
                                    Color BarColor,
                                    Vector2 Pos,
                                    int ZOrder,
                                    CGameObjectFactory GameObjectFactory,
                                    CGameObjectReserver GameObjectReserver)
    {
        m_Frame = new CSprite(GameObjectReserver.CreateGameObject("sm_img_status_gauge_rim"),
                               "GaugeFrame",
                               Project.Unity.Scene.Canvas.Layer1,
                               Project.Anchor.TopLeft,
                               Pos,
                               ZOrder,
                               1f);

        m_BarBase = new CSprite(GameObjectReserver.CreateGameObject("sm_gauge_status"),
                                "GaugeBarBase",
                                Project.Unity.Scene.Canvas.Layer1,
                                Project.Anchor.TopLeft,
                                Pos + new Vector2(-163f,0f),
                                ZOrder + 1,
                                1f);

        // A left-middle pivot at Pos.x - 163 makes the 326 px bar grow rightward, so a full bar
        // ends at Pos.x + 163.
        m_BarBase.SetPivot(new Vector2(0f, 0.5f));
        m_BarBase.Set9Slice(new Vector2(326f, 24f));
        m_BarBase.SetColor(BarBaseColor);

        m_Bar = new CSprite(GameObjectReserver.CreateGameObject("sm_gauge_status"),
                               "GaugeBar",
                               Project.Unity.Scene.Canvas.Layer1,
                               Project.Anchor.TopLeft,
                               Pos + new Vector2(-163f, 0f),
                               ZOrder + 2,
                               1f);
        // Same pivot and start as the base bar, so the fill always shares its left edge;
        // SetBarRate sets its width.
        m_Bar.SetPivot(new Vector2(0f, 0.5f));
        m_Bar.SetColor(BarColor);

        // The label starts 176 px right of Pos, just past the bar's right end at +163.
        m_Number = GameObjectFactory.CreateTextSprite("Number", Pos + new Vector2(176f, 0f), ZOrder + 1, 32, new Vector2(768f, 40f));
        m_Number.SetTextAlignment(TextAnchor.MiddleLeft);
        m_Number.SetUseShadow(false);
        m_Number.SetColor(BarColor);
        SetAddNumber(0);

        SetBarRate(1f);
    }

    public void Dispose()
    {
        if (m_Number != null)
        {
            m_Number.Dispose();
            m_Number = null;
        }

        if (m_Bar != null)
        {
            m_Bar.Dispose();
            m_Bar = null;
        }

        if (m_BarBase != null)
        {
            m_BarBase.Dispose();
            m_BarBase = null;
        }

        if (m_Frame != null)
        {
            m_Frame.Dispose();
            m_Frame = null;
        }
    }

    public void ActiveControl(bool Active)
    {
        m_Frame.ActiveControl(Active);
        m_BarBase.ActiveControl(Active);
        m_Bar.ActiveControl(Active);
        m_Number.ActiveControl(Active);
    }

    /// <summary>
    /// No part of the gauge reacts to collider changes.
    /// </summary>
    public void ColliderControl(bool Collider)
    {
        ;
    }

    public void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ)
    {
        m_Frame.SetBase(BasePos, BaseZ);
        m_BarBase.SetBase(BasePos, BaseZ);
        m_Bar.SetBase(BasePos, BaseZ);
        m_Number.SetBase(BasePos, BaseZ);
    }

    public void UpdatePos()
    {
        m_Frame.UpdatePos();
        m_BarBase.UpdatePos();
        m_Bar.UpdatePos();
        m_Number.UpdatePos();
    }

    // ゲスト数増加表示
    public void SetAddNumber(int Number)
    {
        // Pads the number to four characters, right-aligned, after a full-width plus: 25 gives "＋
        // 25".
        m_Number.SetText(string.Format("＋{0,4}", Number));
    }

    // バーレート
    public void SetBarRate(float Rate)
    {
        // Only the width changes, measured from the fixed left edge; a rate of 0.25 gives 81.5 px.
        m_Bar.Set9Slice(new Vector2(326f * Rate, 24f));
    }
}
