/*
 * Builds a team-selection panel with one page per unit, a frame, a team-name header, a page
 * counter and left/right arrows, and lets the player swipe between pages. Each Update advances the
 * page list, reads input inside the page rectangle while idle, steps any page-snap animation, and
 * then handles the swipe distance. While the finger is down the list follows the swipe. On
 * release, the accumulated distance picks the next, previous or same page and starts an animated
 * snap to it. When the snap ends, the counter, main-unit tag and team name are refreshed; the
 * arrows are refreshed whenever the local state changes.
 */
using UnityEngine;
using GameStatus;

public class CLiveSelectUnitView
{
    /// <summary>
    /// DEFAULT is the idle state in which the input rectangle is read; TRANSITION_PAGE is held
    /// while the list animates toward a page.
    /// </summary>
    enum ELocalState
    {
        DEFAULT = 0,
        TRANSITION_PAGE,
    }

    ELocalState m_LocalState;

    CSpriteBasePos m_BasePos;
    CSpriteBaseZ m_BaseZ;

    CSprite        m_Base;
    CSprite        m_TeamBase;
    CSprite        m_MainTag;
    CTextSprite    m_AdminTeamText;
    CTextSprite    m_TeamNameText;
    CTextSprite    m_PageNumberText;

    CLiveSelectUnitPageViewList m_PageViewList;
    CLRArrow                    m_LRArrow;

    CInputRect m_InputRectForPageView;

    /// <summary>
    /// Sum of swipe deltas since the drag began; on release, its sign and whether it reaches ±100
    /// choose the page change, and then it is reset to zero.
    /// </summary>
    float m_TotalScrollX;
    /// <summary>
    /// Start and target scroll positions of the snap animation, which UpdateLocalTransitionPage
    /// interpolates linearly between.
    /// </summary>
    float m_BeginScrollX;
    float m_EndScrollX;

    /// <summary>
    /// Seconds elapsed in the current transition; m_NextLocalState is the state restored when the
    /// transition ends.
    /// </summary>
    float m_LocalTransitionParseTime;
    ELocalState m_NextLocalState;

    public CLiveSelectUnitView
    (
        GameStatus.UserUnitList userUnitList,
        GameStatus.UserCardList cardInfo,
        int pageIndex,
        CSpriteBasePos BasePos,
        CSpriteBaseZ BaseZ,
        int ZOrder,
        CGameObjectFactory GameObjectFactory
    )
    {
        /* 初期化 */
        m_LocalState = ELocalState.DEFAULT;

        /* 設置 */
        m_BasePos = BasePos;
        m_BaseZ = BaseZ;

        // Draw order: the frame sits at ZOrder, the header base and page list at +1, the tag and
        // texts at +2, and the arrows at +10 so they stay above the pages.
        m_Base = new CSprite(
            GameObjectFactory.Create(EAssetGroup.S0000, "common_img_flame2_base"),
            "Base",
            Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft,
            new Vector2(960.0f, 437.0f), ZOrder, 1.0f
        );
        m_Base.Set9Slice(new Vector2(1882.0f, 455.0f));

        m_TeamBase = new CSprite(
            GameObjectFactory.Create(EAssetGroup.S0000, "common_img_title_base"),
            "TeamBase",
            Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft,
            new Vector2(960.0f, 214.0f), ZOrder + 1, 1.0f
        );
        m_TeamBase.Set9Slice(
            new Vector2(
                730.0f,
                m_TeamBase.GetSize().y
            )
        );

        m_MainTag = new CSprite(
            GameObjectFactory.Create(EAssetGroup.S1700, "unit_img_main_tag"),
            "MainTag",
            Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft,
            new Vector2(680.0f, 214.0f), ZOrder + 2, 1.0f
        );

        m_AdminTeamText = GameObjectFactory.CreateTextSprite(
            "AdminTeamText",
            new Vector2(836.0f, 214.0f), ZOrder + 2,
            24, new Vector2(256.0f, 48.0f)
        );
        m_AdminTeamText.SetTextAlignment(TextAnchor.MiddleCenter);
        m_AdminTeamText.SetText("所属チーム", 0.0f, true);
		
		// The team name shown at start comes from the first unit flagged as selected; if none is
		// flagged, unit 0 is used.
		int targetIndex = 0;
				
		for (int i = 0; i < userUnitList.Length; i++)
        {			
			if(userUnitList[i].m_isSelected)
			{
				targetIndex = i;
				break;
			}
		}

        m_TeamNameText = GameObjectFactory.CreateTextSprite(
            "TeamNameText",
            new Vector2(940.0f, 214.0f), ZOrder + 2,
            32, new Vector2(356.0f, 48.0f)
        );
        m_TeamNameText.SetTextAlignment(TextAnchor.MiddleLeft);
        m_TeamNameText.SetText(
			userUnitList[targetIndex].getTeamName(),
            0.0f, true
        );

        m_PageNumberText = GameObjectFactory.CreateTextSprite(
            "PageNumberText",
            new Vector2(64.0f, 253.0f), ZOrder + 2,
            30, new Vector2(256.0f, 48.0f)
        );
        m_PageNumberText.SetTextAlignment(TextAnchor.MiddleLeft);
        m_PageNumberText.SetColor(new Color(101.0f / 255.0f, 101.0f / 255.0f, 101.0f / 255.0f, 1.0f));

        // The same rectangle drives both the page list layout and the swipe input area, so swipes
        // are only read over the pages.
        Rect RectForPageView = new Rect(0.0f, 240.0f, 1850.0f, 430.0f);

        m_PageViewList = new CLiveSelectUnitPageViewList(userUnitList, cardInfo, pageIndex, RectForPageView,
            BasePos, BaseZ,
            ZOrder + 1, GameObjectFactory
        );

        m_LRArrow = new CLRArrow(
            new Vector2(25.0f, 436.0f),
            new Vector2(1893.0f, 436.0f),
            ZOrder + 10, GameObjectFactory
        );

        m_InputRectForPageView = new CInputRect(RectForPageView);

        m_TotalScrollX = 0.0f;
        m_BeginScrollX = 0.0f;
        m_EndScrollX = 0.0f;

        m_LocalTransitionParseTime = 0.0f;
        m_NextLocalState = ELocalState.DEFAULT;

        // Every sprite receives the base position and Z passed in by the owner, so changing that
        // base moves the panel once UpdatePos runs.
        m_Base.SetBase(m_BasePos, m_BaseZ);
        m_TeamBase.SetBase(m_BasePos, m_BaseZ);
        m_MainTag.SetBase(m_BasePos, m_BaseZ);
        m_AdminTeamText.SetBase(m_BasePos, m_BaseZ);
        m_TeamNameText.SetBase(m_BasePos, m_BaseZ);
        m_PageNumberText.SetBase(m_BasePos, m_BaseZ);
        m_LRArrow.SetBase(m_BasePos, m_BaseZ);

        // Sets the counter and arrow visibility for the starting page index before the first
        // frame.
        UpdatePageNumberText();
        UpdateShowButton();
    }

    /// <summary>
    /// Each field is nulled after disposal, so a repeated call skips whatever is already released.
    /// </summary>
    public void Dispose()
    {
        if (m_Base != null)         { m_Base.Dispose();         m_Base = null; }
        if (m_TeamBase != null)     { m_TeamBase.Dispose();     m_TeamBase = null; }
        if (m_MainTag != null)      { m_MainTag.Dispose();      m_MainTag = null; }
        if (m_AdminTeamText != null) { m_AdminTeamText.Dispose(); m_AdminTeamText = null; }
        if (m_TeamNameText != null) { m_TeamNameText.Dispose(); m_TeamNameText = null; }
        if (m_PageNumberText != null) { m_PageNumberText.Dispose(); m_PageNumberText = null; }
        if (m_PageViewList != null) { m_PageViewList.Dispose(); m_PageViewList = null; }
        if (m_LRArrow != null) { m_LRArrow.Dispose(); m_LRArrow = null; }
    }

    public void ActiveControl(bool Active)
    {
        if (m_Base != null)         { m_Base.ActiveControl(Active); }
        if (m_TeamBase != null)     { m_TeamBase.ActiveControl(Active); }
        if (m_MainTag != null)      { m_MainTag.ActiveControl(Active); }
        if (m_AdminTeamText != null) { m_AdminTeamText.ActiveControl(Active); }
        if (m_TeamNameText != null) { m_TeamNameText.ActiveControl(Active); }
        if (m_PageNumberText != null) { m_PageNumberText.ActiveControl(Active); }
        if (m_PageViewList != null) { m_PageViewList.ActiveControl(Active); }
        m_LRArrow.ActiveControl(Active);
    }

    public bool IsLoading()
    {
        return m_PageViewList.IsLoading();
    }

    /// <summary>
    /// The input rectangle is checked before CheckPageSwipe reads this frame's swipe. The
    /// transition step runs first, so a snap started in this frame begins moving on the next one.
    /// </summary>
    public void Update(CInputState InputState)
    {
        m_PageViewList.Update();

        switch (m_LocalState)
        {
        case ELocalState.DEFAULT:
            // The rectangle is not checked during a page snap.
            m_InputRectForPageView.Check(InputState);
            break;
        }

        UpdateLocalTransition();
        CheckPageSwipe();
        if (m_LRArrow != null) { m_LRArrow.UpdateFrame(); }
    }

    public void UpdatePos()
    {
        if (m_Base != null) { m_Base.UpdatePos(); }
        if (m_TeamBase != null) { m_TeamBase.UpdatePos(); }
        if (m_MainTag != null) { m_MainTag.UpdatePos(); }
        if (m_AdminTeamText != null) { m_AdminTeamText.UpdatePos(); }
        if (m_TeamNameText != null) { m_TeamNameText.UpdatePos(); }
        if (m_PageNumberText != null) { m_PageNumberText.UpdatePos(); }
        m_PageViewList.UpdatePos();
        m_LRArrow.UpdatePos();
    }

    public int GetCurrentPageIndex()
    {
        return m_PageViewList.GetCurrentPageIndex();
    }

    public int GetCurrentUnitIndex()
    {
        return m_PageViewList.GetCurrentUnitIndex();
    }

    /// <summary>
    /// While a swipe is in progress, the list moves by each frame's swipe delta with its colliders
    /// disabled; the colliders are re-enabled on any frame without a swipe.
    /// </summary>
    void CheckPageSwipe()
    {
        if (m_InputRectForPageView.IsSwiping())
        {
            float SwipeX = m_InputRectForPageView.GetSwipeDistance().x;
            m_TotalScrollX += SwipeX;

            if (m_PageViewList != null)
            {
                m_PageViewList.ColliderControl(false);
                m_PageViewList.AddScrollX(SwipeX);
                m_PageViewList.UpdatePos();
            }
        }
        else
        {
            // On release, a total of -100 or less moves to the next page and +100 or more to the
            // previous one; anything in between snaps back. For example, a drag of -250 calls
            // AddPage(1), while -60 keeps the page and only animates back to its position.
            if (m_TotalScrollX != 0.0f)
            {
                if (m_TotalScrollX <= -100.0f) { m_PageViewList.AddPage(1); }
                else
                if (m_TotalScrollX >= 100.0f) { m_PageViewList.AddPage(-1); }
  
                // AddPage has already changed the current page, so GetCurrentPagePosX gives the
                // target and GetScrollX gives the position the snap starts from.
                m_BeginScrollX = m_PageViewList.GetScrollX();
                m_EndScrollX = m_PageViewList.GetCurrentPagePosX();
                // The current state is passed as the one to return to, so after the snap the view
                // goes back to the state it was in.
                BeginLocalTransition(m_LocalState, ELocalState.TRANSITION_PAGE);

                m_TotalScrollX = 0.0f;
            }

            if (m_PageViewList != null) { m_PageViewList.ColliderControl(true); }
        }
    }

    /// <summary>
    /// Resets the timer and refreshes the arrows at once, so they reflect the newly chosen page
    /// while the snap animates.
    /// </summary>
    void BeginLocalTransition(ELocalState NextLocalState, ELocalState TransitionState)
    {
        m_LocalTransitionParseTime = 0.0f;
        m_NextLocalState = NextLocalState;
        m_LocalState = TransitionState;
        UpdateShowButton();
    }

    void EndLocalTransition()
    {
        m_LocalState = m_NextLocalState;
        UpdateShowButton();
    }

    void UpdateLocalTransition()
    {
        switch (m_LocalState)
        {
        case ELocalState.TRANSITION_PAGE: UpdateLocalTransitionPage(); break;
        }
    }

    /// <summary>
    /// Duration scales with distance at 0.5 s per 1920 units; for example, a 960-unit snap takes
    /// 0.25 s. If begin and end are equal, the duration is 0, the first check passes, and the snap
    /// finishes before the division is reached.
    /// </summary>
    void UpdateLocalTransitionPage()
    {
        m_LocalTransitionParseTime += Time.deltaTime;

        float TransitionTime = (0.5f * Mathf.Abs(m_EndScrollX - m_BeginScrollX)) / 1920.0f;
        
        if (m_LocalTransitionParseTime >= TransitionTime)
        {
            // Lands exactly on the target, then updates the texts and the tag for the new page
            // before leaving the transition state.
            m_PageViewList.SetScrollX(m_EndScrollX);
            m_PageViewList.UpdatePos();

            UpdatePageNumberText();
            UpdateMainUnitText();
            UpdateUnitName();

            EndLocalTransition();
            return;
        }

        // Rate runs from 0 toward 1 over the duration, giving a linear move. At 0.1 s into a 0.25
        // s snap from 0 to -960, Rate is 0.4 and PosX is -384.
        float Rate = m_LocalTransitionParseTime / TransitionTime;
        float PosX = m_BeginScrollX + ((m_EndScrollX - m_BeginScrollX) * Rate);

        m_PageViewList.SetScrollX(PosX);
        m_PageViewList.UpdatePos();
    }

    /// <summary>
    /// The left arrow shows only past the first page and the right arrow only before the last; with
    /// one page, both are hidden.
    /// </summary>
    void UpdateShowButton()
    {
        m_LRArrow.SetShowLeft(m_PageViewList.GetCurrentPageIndex() > 0);
        m_LRArrow.SetShowRight(m_PageViewList.GetCurrentPageIndex() < m_PageViewList.GetNumofPage() - 1);
    }

    void UpdateMainUnitText()
    {
        m_MainTag.SetShow(m_PageViewList.IsMainUnit());
    }

    void UpdateUnitName()
    {
        m_TeamNameText.SetText
        (
            m_PageViewList.GetCurrentTeamName(),
            0.0f, true
        );
    }

    void UpdatePageNumberText()
    {
        // Each number maps to a full-width digit by its position in this string, so the shown page
        // (index + 1) and the page count must each lie in 0 to 9 for Substring to stay in range.
        string NumberText = "０１２３４５６７８９";
        int CurrentPageIndex = m_PageViewList.GetCurrentPageIndex() + 1;
        int NumofPage = m_PageViewList.GetNumofPage();

        m_PageNumberText.SetText
        (
            string.Format("編成　{0}／{1}",
                NumberText.Substring(CurrentPageIndex, 1),
                NumberText.Substring(NumofPage, 1)
            ),
            0.0f, true
        );
    }
}
