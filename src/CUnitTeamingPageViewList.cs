/*
 * Manages a sideways-paged list of unit pages with one slot per unit, of which only the current
 * page and its direct neighbours are built. Shared image objects are reserved once and handed to
 * every page. Pages are parented to a mask sprite that stays in place, while a private scrolling
 * base carries them sideways. Page i is built at x = pageWidth * i, so a scroll of -pageWidth * i
 * brings it to the origin. AddPage and SetPage change the index and rebuild the neighbour set.
 * Input, loading and formation calls fan out to built pages, and the query methods read the unit
 * at the current index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Project;
using global::GameStatus;

/// <summary>
/// ユニット編成表示リスト
/// </summary>
public class CUnitTeamingPageViewList
{
	private CGameObjectFactory m_GameObjectFactory;
	private Rect m_MaskRectForCardView;
	private int m_ZOrder;
	
	private CSpriteBasePos m_BasePos;
	private CSpriteBaseZ m_BaseZ;
	/// <summary>
	/// Width of one page, taken from the card-view mask's width. Page placement and scroll targets
	/// are both multiples of it.
	/// </summary>
	private float m_PageWidth;
	private CNumberSpriteFactory m_NumberSpriteFactory;

	private CGameObjectReserver m_GameObjectReserver;				// 参照使いまわし

	private CSprite m_MaskForCardList;
	
	/// <summary>
	/// Holds one entry per unit, in the same order as m_unitList; entries outside the current
	/// page's neighbours are null.
	/// </summary>
	private List<CUnitTeamingPageView> m_List;
	private int m_CurrentPageIndex;

	private UserUnitList m_unitList;
	private UserCardList m_cardInfo;

	public CUnitTeamingPageViewList(
		UserUnitList unitList,
		UserCardList cardInfo,
		Rect MaskRectForCardView,
		CSpriteBasePos BasePos,
		CSpriteBaseZ BaseZ,
		int ZOrder,
		CGameObjectFactory GameObjectFactory,
		CNumberSpriteFactory NumberSpriteFactory)
	{
		m_GameObjectFactory = GameObjectFactory;
		m_MaskRectForCardView = MaskRectForCardView;
		m_ZOrder = ZOrder;

		// This private base is chained to the caller's so the scroll offset moves only the pages.
		// The mask below is bound to the caller's base directly and does not scroll.
		m_BasePos = new CSpriteBasePos();
		m_BaseZ = BaseZ;
		m_BasePos.SetParent(BasePos);
		m_PageWidth = MaskRectForCardView.size.x;
		
		m_NumberSpriteFactory = NumberSpriteFactory;
		
		// 共通して使うので、ここで確保
		m_GameObjectReserver = new CGameObjectReserver();
		// The page constructor looks each of these objects up by the same name, so any name used
		// there must be added here first.
		m_GameObjectReserver.Add("unit_img_dance_base",		GameObjectFactory.Create(EAssetGroup.S1700, "unit_img_dance_base"));
		m_GameObjectReserver.Add("unit_img_dance",			GameObjectFactory.Create(EAssetGroup.S1700, "unit_img_dance"));
		m_GameObjectReserver.Add("unit_img_center_tag",		GameObjectFactory.Create(EAssetGroup.S1700, "unit_img_center_tag"));
		m_GameObjectReserver.Add("common_img_skill",		GameObjectFactory.Create(EAssetGroup.S1700, "common_img_skill"));
		m_GameObjectReserver.Add("common_img_stamina",		GameObjectFactory.Create(EAssetGroup.S1700, "common_img_stamina"));
		m_GameObjectReserver.Add("common_img_type1",		GameObjectFactory.Create(EAssetGroup.S1700, "common_img_type1"));
		m_GameObjectReserver.Add("common_img_type2",		GameObjectFactory.Create(EAssetGroup.S1700, "common_img_type2"));
		m_GameObjectReserver.Add("common_img_type3",		GameObjectFactory.Create(EAssetGroup.S1700, "common_img_type3"));
		
		// マスク開始位置設定
		m_MaskForCardList = new CSprite(
			GameObjectFactory.Create(EAssetGroup.S0000, "64Panel"),
			"MaskForCardList",
			Project.Unity.Scene.Canvas.Layer1,
			Anchor.TopCenter,
			MaskRectForCardView.position,
			ZOrder,
			1.0f);
		
		m_MaskForCardList.SetBase(BasePos, BaseZ);
		// Pivot (0.5, 1) sets the mask's reference point to its top center, matching
		// Anchor.TopCenter, so MaskRectForCardView.position gives the top-center point.
		m_MaskForCardList.SetPivot(new Vector2(0.5f,1f));
		m_MaskForCardList.Set9Slice(MaskRectForCardView.size);
		m_MaskForCardList.SetShowMask(false);

		m_unitList = unitList;
		m_cardInfo = cardInfo;

		m_List = new List<CUnitTeamingPageView>();
		// Filled with nulls first so BuildList can index every slot.
		for (int i = 0; i < unitList.Length; i++) {
			m_List.Add(null);
		}

		BuildList();
		
		// BuildList above already ran with index 0, the field's default value, so pages 0 and 1
		// exist at this point.
		m_CurrentPageIndex = 0;
		
		UpdateBase();
		
		Project.Common.ObjectSorting(m_MaskForCardList.GetGameObject());
	}
	
	public void Dispose()
	{
		if (m_List != null)
		{
			// Pages are released before the mask they are parented to and before the reserver
			// their objects came from.
			for (int i = m_List.Count - 1; i >= 0; i--)
			{
				if (m_List[i] != null)
				{
					m_List[i].Dispose();
				}
			}
			m_List = null;
		}
		
		if (m_MaskForCardList != null) {
			m_MaskForCardList.Dispose();
			m_MaskForCardList = null;
		}

		if (m_GameObjectReserver != null) {
			m_GameObjectReserver.Dispose();
			m_GameObjectReserver = null;
		}
		
		m_NumberSpriteFactory = null;
	}

	/// <summary>
	/// ユニットリストビューの表示・非表示設定
	/// </summary>
	/// <param name="Active">If set to <c>true</c> active.</param>
	public void ActiveControl(bool Active)
	{
		if (m_MaskForCardList != null) {
			m_MaskForCardList.ActiveControl(Active);
		}
		
		if (m_List != null)
		{
			foreach(CUnitTeamingPageView page in m_List)
			{
				if (page != null) {
					page.ActiveControl(Active);
				}
			}
		}
	}

	/// <summary>
	/// カード当たり判定設定
	/// </summary>
	/// <param name="Collider"></param>
	public void ColliderControl(bool Collider)
	{
		if (null != m_List) {
			foreach (CUnitTeamingPageView page in m_List) {
				if (null != page) {
					page.ColliderControl(Collider);
				}
			}
		}
	}

	public void UpdateLoading()
	{
		if (m_List != null) {
			foreach (CUnitTeamingPageView page in m_List) {
				if (null != page)
				{
					page.UpdateLoading();
				}
			}
		}
	}

	public bool IsLoading()
	{
		if (m_List != null) {
			foreach (CUnitTeamingPageView page in m_List) {
				if (null != page && page.IsLoading()) {
					return true;
				}
			}
		}
		return false;
	}
	
	public void AddScrollX(float ScrollX)
	{
		// Relative change: AddScrollX(-50) from -1000 gives -1050, while SetScrollX replaces the
		// value.
		m_BasePos.Set(m_BasePos.GetRelative() + new Vector2(ScrollX, 0));
	}

	public void SetScrollX(float ScrollX) 
	{
		m_BasePos.Set(new Vector2(ScrollX, 0));
	}

	/// <summary>
	/// 現在のスクロール位置
	/// </summary>
	/// <returns></returns>
	public float GetScrollX()
	{
		return m_BasePos.GetRelative().x;
	}

	public float GetCurrentPagePosX()
	{
		return GetPagePosX(m_CurrentPageIndex);
	}

	private float GetPagePosX(int PageIndex)
	{
		// Example: with a width of 1080, page 2 gives -2160, which cancels that page's build
		// position of 2160.
		return PageIndex * -m_PageWidth;
	}

	/// <summary>
	/// ページ数加算
	/// </summary>
	/// <param name="Page"></param>
	public void AddPage(int Page)
	{
		// Clamped to 0 through count minus 1: with 5 pages, index 4 plus 1 stays 4 and index 0
		// minus 1 stays 0. The scroll offset is left unchanged here.
		m_CurrentPageIndex += Page;
		if (m_CurrentPageIndex < 0)
		{
			m_CurrentPageIndex = 0;
		}
		else if (m_CurrentPageIndex >= m_List.Count) {
			m_CurrentPageIndex = m_List.Count - 1;
		}

		BuildList();
	}

	/// <summary>
	/// 指定のページに移動
	/// </summary>
	/// <param name="PageIndex"></param>
	public void SetPage(int PageIndex)
	{
		// Unlike AddPage, the index is not clamped, so it must already lie between 0 and
		// GetNumofPage() - 1. The scroll jumps straight to that page.
		m_CurrentPageIndex = PageIndex;
		SetScrollX(GetPagePosX(m_CurrentPageIndex));
		
		BuildList();
	}

	public int GetCurrentPageIndex()
	{
		return m_CurrentPageIndex;
	}

	public int GetNumofPage()
	{
		return m_unitList.Length;
	}
	
	public void UpdatePos()
	{
		m_MaskForCardList.UpdatePos();
		foreach(CUnitTeamingPageView page in m_List)
		{
			if (page == null) 
				continue;
			
			page.UpdatePos();
		}
	}

	/// <summary>
	/// Rebinds every built page to the scrolling base. BuildList binds the pages it creates
	/// directly, while UpdateCards relies on this method to bind its new page.
	/// </summary>
	private void UpdateBase()
	{
		if(null != m_List) {
			foreach(CUnitTeamingPageView page in m_List) {
				if (page != null) {
					page.SetBase(m_BasePos, m_BaseZ);
				}
			}
		}
	}

	public void CheckInput(CInputState InputState)
	{
		foreach(var page in m_List)
		{
			if (page != null) {
				page.CheckInput(InputState);
			}
		}
	}

	public void ClearInput()
	{
		foreach(var page in m_List)
		{
			if (page != null) {
				page.ClearInput();
			}
		}
	}
	
	/// <summary>
	/// CardIndex is the slot within whichever page reports a tap, and the first page that reports
	/// one wins. The card itself is taken from the unit at m_CurrentPageIndex.
	/// </summary>
	public bool IsTappedCard(ref global::GameStatus.UserCard card, ref int TappedIndex)
	{
		int CardIndex = 0;
		for (int i = 0; i < m_List.Count; i++) {
			if (null == m_List[i]) {
				continue;
			}
			
			if (true == m_List[i].IsTappedCard(ref CardIndex)) {
				card = m_unitList[m_CurrentPageIndex].m_UserCardList[CardIndex];
				TappedIndex = CardIndex;
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Uses the same lookup as IsTappedCard but does not pass back the slot index.
	/// </summary>
	public bool IsLongTappedCard(ref global::GameStatus.UserCard card)
	{
		int CardIndex = 0;
		for (int i = 0; i < m_List.Count; i++) {
			if (null == m_List[i]) {
				continue;
			}

			
			if (true == m_List[i].IsLongTappedCard(ref CardIndex)) {

				
				card = m_unitList[m_CurrentPageIndex].m_UserCardList[CardIndex];


				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// 陣形変更
	/// </summary>
	/// <param name="InputState"></param>
	public void DoChangeFormation(CInputState InputState)
	{
		foreach(var page in m_List)
		{
			if (page != null) {
				page.DoChangeFormation(InputState);
			}
		}
		
		Project.Common.ObjectSorting(m_MaskForCardList.GetGameObject());
	}
	
	public UserCard[] EndChangeFormain()
	{
		// BuildList keeps the current index in its neighbour set, so this entry is built after any
		// AddPage.
		return m_List[m_CurrentPageIndex].EndChangeFormain();
	}

	/// <summary>
	/// 現在表示しているユニットがメインに指定されているか
	/// </summary>
	/// <returns></returns>
	public bool IsMainUnit()
	{
		return m_unitList[m_CurrentPageIndex].m_isSelected;
	}

	/// <summary>
	/// ステータス算出 - UserCardに累積していなかった場合を考えて再計算している
	/// </summary>
	/// <param name="stamina"></param>
	/// <param name="attribute1"></param>
	/// <param name="attribute2"></param>
	/// <param name="attribute3"></param>
	public void GetUnitStatus(ref int stamina, ref int attribute1, ref int attribute2, ref int attribute3)
	{
		// Adds to the values passed in rather than resetting them, so callers must pass zeros.
		// These are raw sums without the center-skill step that the page's displayed totals go
		// through.
		foreach (UserCard card in m_unitList[m_CurrentPageIndex].m_UserCardList) {
			if (null != card) {
				stamina += card.getLife();
				attribute1 += card.getAttr1();
				attribute2 += card.getAttr2();
				attribute3 += card.getAttr3();
			}
		}
	}
	
	/// <summary>
	/// 現在表示しているユニットにカードが登録されているか
	/// 1枚でも登録されていたら、空ではない
	/// </summary>
	/// <returns></returns>
	public bool IsUnitCarad()
	{
		foreach (UserCard card in m_unitList[m_CurrentPageIndex].m_UserCardList) {
			if (null != card) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// カードの表示変更更新で必要なもの
	/// </summary>
	/// <param name="GameObjectFactory"></param>
	public void UpdateCards(CGameObjectFactory GameObjectFactory)
	{
		// Same position formula and ZOrder as BuildList.
		Vector2 pos = new Vector2(m_PageWidth * m_CurrentPageIndex, 0);
		
		// 既存のページを破棄
		if (null != m_List[m_CurrentPageIndex]) {
			m_List[m_CurrentPageIndex].Dispose();
		}
		
		// Only the current page is rebuilt; neighbours keep their earlier content until BuildList
		// drops and recreates them. This page is built with the factory argument, not the stored
		// one.
		m_List[m_CurrentPageIndex] = new CUnitTeamingPageView(
			pos,
			m_ZOrder + 1,
			m_MaskForCardList,
			GameObjectFactory,
			m_unitList[m_CurrentPageIndex],
			m_cardInfo,
			m_NumberSpriteFactory,
			m_GameObjectReserver);

		UpdateBase();
	}
	
	/// <summary>
	/// 現在のユニットの登録されているカード枚数
	/// 空だったら0
	/// </summary>
	/// <returns></returns>
	public int GetUnitCardNumber()
	{
		int cardnum = 0;
		foreach (UserCard card in m_unitList[m_CurrentPageIndex].m_UserCardList) {
			if (null != card) {
				cardnum++;
			}
		}
		
		return cardnum;
	}

	private void BuildList()
	{
		// Example: with 6 units and current index 3, pages 2, 3 and 4 are built if missing, and
		// pages 0, 1 and 5 are disposed. Pages that already exist are kept as they are.
		for(int i = 0; i < m_unitList.Length; i++)
		{
			// 隣以外の要素は削除
			if (IsNeedPage(i))
			{
				if (m_List[i] != null)
				{
					continue;
				}

				Vector2 pos = new Vector2(m_MaskRectForCardView.size.x * i, 0);

				m_List[i] = new CUnitTeamingPageView(
					pos,
					m_ZOrder + 1,
					m_MaskForCardList,
					m_GameObjectFactory, 
					m_unitList[i],
					m_cardInfo,
					m_NumberSpriteFactory,
					m_GameObjectReserver);
				
				m_List[i].SetBase(m_BasePos, m_BaseZ);
			}
			else
			{
				if (m_List[i] != null)
				{
					m_List[i].Dispose();
					m_List[i] = null;
				}
			}
		}
		
		Project.Common.ObjectSorting(m_MaskForCardList.GetGameObject());
	}

	private bool IsNeedPage(int Page)
	{
		// The first and last index each have only one neighbour, so at most two pages exist at
		// either end of the list.
		if (Page < m_CurrentPageIndex - 1)
		{
			return false;
		}
		
		if (Page > m_CurrentPageIndex + 1)
		{
			return false;
		}
		
		return true;
	}
}
