/*
 * Shows a modal reward popup for one song and difficulty. It holds a half-black backdrop, a popup
 * frame with a close button, and two reward rows built from the same class, one for score ranks
 * and one for combo ranks. Update passes input to the frame and both rows and keeps at most one
 * bubble open. The owner polls IsTappedCloseButton and calls Dispose to tear the popup down.
 */
using Project;
using UnityEngine;

using GameStatus;

public class CLiveSelectRewardWindow
{
    private CHalfBlackBackSprite m_Background;
    private CPopupBase m_Base;

    private CLiveSelectRewardItemListView m_ScoreItemListView;
    private CLiveSelectRewardItemListView m_ComboItemListView;

    /// <summary>
    /// Both rows take ZOrder + 1, the same as the frame. They add their own offsets on top of it,
    /// so their parts draw over the frame.
    /// </summary>
    public CLiveSelectRewardWindow(BaseMusicIDList.BaseMusicID MusicInfo, Difficulty difficulty, int ZOrder, CGameObjectFactory GameObjectFactory)
    {
        m_Background = new CHalfBlackBackSprite(ZOrder, null, GameObjectFactory);
        Vector2 BasePos = new Vector2(960, 540);
        Vector2 BaseSize = new Vector2(1184, 866);
        m_Base = new CPopupBase(BasePos, ZOrder + 1, BaseSize, "初回達成報酬", true, GameObjectFactory);

        m_ScoreItemListView = new CLiveSelectRewardItemListView(MusicInfo, difficulty, true, ZOrder + 1, GameObjectFactory);
        m_ComboItemListView = new CLiveSelectRewardItemListView(MusicInfo, difficulty, false, ZOrder + 1, GameObjectFactory);
    }

    /// <summary>
    /// Each field is set to null after disposal, so a repeated Dispose call skips it. ActiveControl
    /// and ColliderControl check for null for the same reason.
    /// </summary>
    public void Dispose()
    {
        if (m_Background != null)
        {
            m_Background.Dispose();
            m_Background = null;
        }

        if (m_Base != null)
        {
            m_Base.Dispose();
            m_Base = null;
        }

        if (m_ScoreItemListView != null)
        {
            m_ScoreItemListView.Dispose();
            m_ScoreItemListView = null;
        }

        if (m_ComboItemListView != null)
        {
            m_ComboItemListView.Dispose();
            m_ComboItemListView = null;
        }
    }

    public void ActiveControl(bool Active)
    {
        if (m_Background != null)
            m_Background.ActiveControl(Active);

        if (m_Base != null)
            m_Base.ActiveControl(Active);

        if (m_ScoreItemListView != null)
            m_ScoreItemListView.ActiveControl(Active);

        if (m_ComboItemListView != null)
            m_ComboItemListView.ActiveControl(Active);
    }

    public void ColliderControl(bool Collider)
    {
        if (m_Base != null)
            m_Base.ColliderControl(Collider);

        if (m_ScoreItemListView != null)
            m_ScoreItemListView.ColliderControl(Collider);

        if (m_ComboItemListView != null)
            m_ComboItemListView.ColliderControl(Collider);
    }

    public void Update(CInputState InputState, CGameSceneManager GameSceneManager)
    {
        m_Base.CheckInput(InputState);

        // The score row is handled first. If both rows report a tap in one frame, the combo row
        // then hides the score bubble, so the combo bubble is the one left showing and the tap
        // sound plays twice.
        if (m_ScoreItemListView.Update(InputState) == true)
        {
            GameSceneManager.PlayTapSE();
            m_ComboItemListView.SetBubbleShow(false);
        }

        if (m_ComboItemListView.Update(InputState) == true)
        {
            GameSceneManager.PlayTapSE();
            m_ScoreItemListView.SetBubbleShow(false);
        }
    }

    public bool IsTappedCloseButton()
    {
        return m_Base.IsTappedCloseButton();
    }
}
