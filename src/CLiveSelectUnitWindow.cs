/*
 * Wraps the unit-selection view in a window with OK and Cancel buttons that share one base
 * position and Z with it. Owners forward the per-frame Update and UpdatePos calls and poll the tap
 * and index getters. While the window is marked inactive, Update keeps driving the view until its
 * page list finishes loading, then reactivates everything.
 */
using UnityEngine;
using GameStatus;

public class CLiveSelectUnitWindow
{
    bool                 m_Active;
    CSpriteBasePos       m_BasePos;
    CSpriteBaseZ         m_BaseZ;

    CSprite m_OKButton;
    CSprite m_CancelButton;

    CLiveSelectUnitView  m_UnitView;

    public CLiveSelectUnitWindow
    (
        GameStatus.UserUnitList unitList,
        GameStatus.UserCardList cardInfo,
        int pageIndex,
        int ZOrder, CGameObjectFactory GameObjectFactory
    )
    {
        // The base position and Z are created here and handed to the buttons and the view, so
        // SetBasePos followed by UpdatePos moves the whole window.
        m_Active = true;
        m_BasePos = new CSpriteBasePos();
        m_BaseZ = new CSpriteBaseZ();

        m_OKButton = new CSprite(
            GameObjectFactory.Create(EAssetGroup.S1000, "common_btn_ok"),
            "OKButton",
            Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft,
            new Vector2(1190.0f, 739.0f),
            ZOrder + 1, 1.0f
        );

        m_CancelButton = new CSprite(
            GameObjectFactory.Create(EAssetGroup.S1000, "common_btn_cancel"),
            "CancelButton",
            Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft,
            new Vector2(720.0f, 739.0f),
            ZOrder + 1, 1.0f
        );

        m_UnitView = new CLiveSelectUnitView(unitList, cardInfo, pageIndex, m_BasePos, m_BaseZ, ZOrder, GameObjectFactory);

        m_OKButton.SetBase(m_BasePos, m_BaseZ);
        m_CancelButton.SetBase(m_BasePos, m_BaseZ);
    }

    /// <summary>
    /// Fields are nulled after disposal, so a second call does nothing.
    /// </summary>
    public void Dispose()
    {
        if (m_OKButton != null)
        {
            m_OKButton.Dispose();
            m_OKButton = null;
        }

        if (m_CancelButton != null)
        {
            m_CancelButton.Dispose();
            m_CancelButton = null;
        }

        if (m_UnitView != null)
        {
            m_UnitView.Dispose();
            m_UnitView = null;
        }
    }

    public void ActiveControl(bool Active)
    {
        m_OKButton.ActiveControl(Active);
        m_CancelButton.ActiveControl(Active);
        m_UnitView.ActiveControl(Active);
        m_Active = Active;
    }

    /// <summary>
    /// Only the two buttons' colliders change here; the view switches the page list's colliders
    /// itself during swipes.
    /// </summary>
    public void ColliderControl(bool Collider)
    {
        m_OKButton.ColliderControl(Collider);
        m_CancelButton.ColliderControl(Collider);
    }

    public bool IsActive()
    {
        return m_Active;
    }

    public bool IsLoading()
    {
        return m_UnitView.IsLoading();
    }

    public void SetBasePos(Vector2 BasePos)
    {
        m_BasePos.Set(BasePos);
    }

    public void UpdatePos()
    {
        m_OKButton.UpdatePos();
        m_CancelButton.UpdatePos();
        m_UnitView.UpdatePos();
    }

    public int GetCurrentUnitIndex()
    {
        return m_UnitView.GetCurrentUnitIndex();
    }

    /// <summary>
    /// While inactive, the view is updated alone until loading ends. ActiveControl(true) then turns
    /// on the buttons and the view and sets m_Active, and the rest of this frame runs as usual.
    /// </summary>
    public void Update(CInputState InputState)
    {
        if (!IsActive())
        {
            m_UnitView.Update(InputState);
            if (IsLoading()) { return; }
            ActiveControl(true);
        }

        m_OKButton.CheckInput(InputState, false);
        m_CancelButton.CheckInput(InputState, false);
        m_UnitView.Update(InputState);
    }

    public bool IsTappedOKButton()
    {
        return m_OKButton.IsTapped();
    }

    public bool IsTappedCancelButton()
    {
        return m_CancelButton.IsTapped();
    }

    public int GetCurrentPageIndex()
    {
        return m_UnitView.GetCurrentPageIndex();
    }
}
