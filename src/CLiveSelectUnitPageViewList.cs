/*
 * Lays out each valid unit of the player as a horizontal strip of pages behind a mask and tracks
 * which page is current. Pages are offset by one page width each and share a private base whose X
 * value is the scroll. Scrolling therefore means moving that base and then calling UpdatePos.
 * Invalid units get no page, and m_UnitIndexList maps each page back to its unit.
 */
using System.Collections.Generic;

using Project;
using UnityEngine;

using GameStatus;
using Canvas = Project.Unity.Scene.Canvas;

public class CLiveSelectUnitPageViewList
{
    #region メンバ変数

    /// <summary>
    /// A child of the caller's base, so pages scroll by this offset while still following any move
    /// of the parent.
    /// </summary>
    private CSpriteBasePos m_BasePos;
    private CSpriteBaseZ m_BaseZ;

    private float m_PageWidth;
    private List<CLiveSelectUnitPageView> m_List;
    /// <summary>
    /// Maps a page index to an index in userUnitList. The two differ once a unit has been skipped;
    /// for example, if unit 0 is invalid, page 0 maps to unit 1.
    /// </summary>
    private List<int> m_UnitIndexList;

    private CSprite m_Mask;

    private int m_CurrentPageIndex;

    #endregion

    #region メソッド

    public CLiveSelectUnitPageViewList(UserUnitList userUnitList, UserCardList cardInfo, int pageIndex, Rect MaskRect, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, int ZOrder, CGameObjectFactory GameObjectFactory)
    {
        m_BasePos = new CSpriteBasePos();
        m_BaseZ = BaseZ;
        m_BasePos.SetParent(BasePos);
        m_PageWidth = MaskRect.size.x;

        // Bound to the caller's base rather than m_BasePos, so the mask stays in place while the
        // pages scroll under it. Pivot (0.5, 1) hangs it from MaskRect.position at its top centre.
        m_Mask = new CSprite(GameObjectFactory.Create(EAssetGroup.S0000, "64Panel"), "Mask", Canvas.Layer1, Anchor.TopCenter, MaskRect.position, ZOrder);
        m_Mask.SetBase(BasePos, BaseZ);
        m_Mask.SetPivot(new Vector2(0.5f, 1.0f));
        m_Mask.Set9Slice(MaskRect.size);
        m_Mask.SetShowMask(false);

        m_List = new List<CLiveSelectUnitPageView>();
        m_UnitIndexList = new List<int>();
        int PageIndex = 0;

        // -1 means "start on the selected unit". If no valid unit is selected it falls back to the
        // first page.
        m_CurrentPageIndex = pageIndex;

        for (int i = 0; i < userUnitList.Length; ++i)
        {
            UserUnitList.UserUnit userUnit = userUnitList[i];

            // 無効なデータは除外　うかつなサーバーデータのミスとか
            if (!IsValidUnit(userUnit, cardInfo))
                continue;

            // Page n starts n page widths to the right. With a 1000 px width, page 2 sits at x
            // 2000.
            Vector2 UnitBasePos = new Vector2(m_PageWidth * PageIndex, 0.0f);
            m_List.Add(new CLiveSelectUnitPageView(userUnitList[i], cardInfo, m_BasePos, m_BaseZ,
                                                   UnitBasePos, ZOrder, m_Mask, GameObjectFactory));
            m_UnitIndexList.Add(i);

            // Only the first selected valid unit counts, since the check stops matching once the
            // index is no longer -1.
            if (m_CurrentPageIndex == -1 && userUnitList[i].m_isSelected)
                m_CurrentPageIndex = PageIndex;

            ++PageIndex;
        }

        if (m_CurrentPageIndex == -1)
            m_CurrentPageIndex = 0;

        // SetPage only sets the scroll offset; UpdatePos is what moves the sprites to match it.
        SetPage(m_CurrentPageIndex);
        UpdatePos();
    }

    public void Dispose()
    {
        if (m_List != null)
        {
            foreach (CLiveSelectUnitPageView list in m_List)
            {
                if (list == null)
                    continue;

                list.Dispose();
            }
            m_List = null;
        }

        if (m_Mask != null)
        {
            m_Mask.Dispose();
            m_Mask = null;
        }
    }

    public void ActiveControl(bool Active)
    {
        if (m_List != null)
        {
            foreach (CLiveSelectUnitPageView list in m_List)
            {
                if (list == null)
                    continue;

                list.ActiveControl(Active);
            }
        }
        m_Mask.ActiveControl(Active);
    }

    public void ColliderControl(bool Collider)
    {
    }

    public bool IsLoading()
    {
        foreach (CLiveSelectUnitPageView list in m_List)
        {
            if (list.IsLoading())
                return true;
        }

        return false;
    }

    public void AddScrollX(float ScrollX)
    {
        m_BasePos.Set(m_BasePos.GetRelative() + new Vector2(ScrollX, 0.0f));
    }

    public void SetScrollX(float ScrollX)
    {
        m_BasePos.Set(new Vector2(ScrollX, 0.0f));
    }

    public float GetScrollX()
    {
        return m_BasePos.GetRelative().x;
    }

    public float GetCurrentPagePosX()
    {
        return GetPagePosX(m_CurrentPageIndex);
    }

    /// <summary>
    /// Page n lines up with the mask when the scroll is minus n widths. With a 1000 px width, page
    /// 2 needs -2000 to cancel its 2000 offset.
    /// </summary>
    private float GetPagePosX(int PageIndex)
    {
        return PageIndex * -m_PageWidth;
    }

    /// <summary>
    /// Clamps to the range from 0 to the last page but does not scroll. GetCurrentPagePosX gives
    /// the X value to move towards. For example, with 3 pages, adding 5 from page 1 stops at page
    /// 2.
    /// </summary>
    public void AddPage(int Page)
    {
        m_CurrentPageIndex += Page;

        if (m_CurrentPageIndex < 0)
            m_CurrentPageIndex = 0;
        else if (m_CurrentPageIndex >= m_List.Count)
            m_CurrentPageIndex = m_List.Count - 1;
    }

    /// <summary>
    /// No range check is done here; the index is used as given.
    /// </summary>
    public void SetPage(int PageIndex)
    {
        m_CurrentPageIndex = PageIndex;

        SetScrollX(GetPagePosX(m_CurrentPageIndex));
    }

    public int GetCurrentPageIndex()
    {
        return m_CurrentPageIndex;
    }

    public int GetNumofPage()
    {
        return m_List.Count;
    }


    public int GetCurrentUnitIndex()
    {
        return m_UnitIndexList[m_CurrentPageIndex];
    }

    public void Update()
    {
        if (m_List != null)
        {
            foreach (CLiveSelectUnitPageView list in m_List)
            {
                if (list == null)
                    continue;

                list.Update();
            }
        }
    }

    public void UpdatePos()
    {
        m_Mask.UpdatePos();

        if (m_List != null)
        {
            foreach (CLiveSelectUnitPageView list in m_List)
            {
                if (list == null)
                    continue;

                list.UpdatePos();
            }
        }
    }

    public bool IsMainUnit()
    {
        return m_List[m_CurrentPageIndex].IsMainUnit();
    }

    public string GetCurrentTeamName()
    {
        return m_List[m_CurrentPageIndex].GetTeamName();
    }

    /// <summary>
    /// A unit passes only if it has at least five cards and each of the first five is non-null with
    /// a non-empty thumbnail file name. Cards after the fifth are not checked.
    /// </summary>
    private static bool IsValidUnit(UserUnitList.UserUnit userUnit, UserCardList cardInfo)
    {
        if (userUnit.m_UserCardList.Length < 5)
            return false;

        for (int i = 0; i < 5; ++i)
        {
            UserCard userCard = userUnit.m_UserCardList[i];

            if (userCard == null)
                return false;

            if (userCard.getCardFile(CardImageType.Thumbnail) == string.Empty)
                return false;
        }

        return true;
    }

    #endregion
}
