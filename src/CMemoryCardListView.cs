/*
 * Builds and drives a swipeable, paged card list: the constructor sorts the caller's
 * CMemoryCardList, reserves shared prefabs and creates the frame, mask, error text, held-count
 * text, arrows, an OK button in multi-select mode and the CMemoryCardPageView that draws the
 * cards. Each frame Update routes input to the sprite observer and the page view, turns swipes
 * into scrolling, toggles multi-selection in the caller's CMemorySelectedCardList, and refreshes
 * arrows and error text. The card list and selected list are shared with the caller and changed
 * here through Sort, Add and Remove. Sort re-sorts and rebuilds the page view, and Dispose
 * releases every part this class created.
 */
using System;
using UnityEngine;
using Project;
using GameStatus;
using Scene = Project.Unity.Scene;

public class CMemoryCardListView
{
	private CGameObjectFactory m_GameObjectFactory;
	/// <summary>
	/// Base draw order: frame at +0, mask and error text at +1, page view at +2, arrows at +3.
	/// </summary>
	private int m_ZOrder;
	private UserCardList	m_UserCardInfo;
	private CMemoryCardList m_CardList;
	/// <summary>
	/// Also decides whether an OK button exists and whether taps toggle selection inside Update.
	/// </summary>
	private bool			m_MultiSelectMode;
	private CMemorySelectedCardList m_SelectedCardList;

	private CSpriteBasePos	m_BasePos;
	private CSpriteBaseZ	m_BaseZ;

	/// <summary>
	/// Prefabs kept by key and handed to the page view on every page update or auto-scroll.
	/// </summary>
	private CGameObjectReserver m_GameObjectReserver;
	private CNumberSpriteFactory m_NumberSpriteFactory;

	private CSprite m_Base;
	private CSprite m_Mask;
	/// <summary>
	/// Sum of the per-frame swipe distances during the current swipe, passed to AutoScrollX when
	/// the finger lifts and then reset to 0.
	/// </summary>
	private float m_totalMoveX;

	private bool m_CanLongTap;

	private CMemoryCardPageView m_CardPageView;

	private CTextSprite m_memoryNumberText;
	
	private CInputRect	m_InputRect;
	/// <summary>
	/// Whether the previous frame was swiping, so Update can spot the first and last frame of a
	/// swipe.
	/// </summary>
	private bool		m_Swiping;

	/// <summary>
	/// Null unless MultiSelectMode is true; every use checks for null.
	/// </summary>
	private CSprite m_OKButton;

	private CSpriteObserver m_SpriteObserver;

	private CLRArrow m_LRArrow;

	private CSprite m_ErrorTextBase;
	private CTextSprite m_ErrorText;

	public CMemoryCardListView(
			bool MultiSelectMode,
		 	CMemoryCardList CardList, CMemorySelectedCardList SelectedCardList, 
			UserCardList cardInfo, CCardSortType CardSortType, bool CanLongTap,
			CSpriteBasePos BasePos, CSpriteBaseZ BaseZ,
			float ScrollX,
			CGameObjectFactory GameObjectFactory, CNumberSpriteFactory NumberSpriteFactory)
	{
		m_GameObjectFactory = GameObjectFactory;
		m_ZOrder = 0;
		m_CanLongTap = CanLongTap;

		m_UserCardInfo	= cardInfo;
		m_CardList		= CardList;
		// Sorted before the page view is built so its pages are laid out in the chosen order.
		m_CardList.Sort(CardSortType);
		
		m_MultiSelectMode	= MultiSelectMode;
		m_SelectedCardList	= SelectedCardList;

		m_BasePos = BasePos;
		m_BaseZ	  = BaseZ;

		m_GameObjectReserver = new CGameObjectReserver();
		m_GameObjectReserver.Add("memory_gauge_lv",
		                         GameObjectFactory.Create(EAssetGroup.S1700, "memory_gauge_lv"));
		m_GameObjectReserver.Add("ms_img_star_min",
		                         GameObjectFactory.Create(EAssetGroup.S1500, "ms_img_star_min"));
		m_GameObjectReserver.Add("common_img_new",
		                         GameObjectFactory.Create(EAssetGroup.S1100, "common_img_new"));
		m_GameObjectReserver.Add("memory_img_select_rim",
		                         GameObjectFactory.Create(EAssetGroup.S1700, "memory_img_select_rim"));

		m_NumberSpriteFactory = NumberSpriteFactory;

		m_Base = new CSprite(GameObjectFactory.Create(EAssetGroup.S1700, "common_img_flame2_base"), "Base", Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(960, 485), m_ZOrder + 0, 1);
		m_Base.Set9Slice(new Vector2(1845, 625));
		m_ErrorTextBase = new CSprite(GameObjectFactory.Create(EAssetGroup.S1520, "common_img_title_base"), "ErrorTextBase", Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(320, 830), m_ZOrder + 0, 1);
		m_ErrorTextBase.Set9Slice(new Vector2(560, 60));
		m_ErrorTextBase.SetShow(false);

		m_ErrorText = GameObjectFactory.CreateTextSprite("ErrorText", new Vector2(50, 830), m_ZOrder + 1, 30, new Vector2(540, 60));
		m_ErrorText.SetTextAlignment(TextAnchor.MiddleLeft, false);
		m_ErrorText.SetColor(Color.red);

		// The mask has to exist before CreateCardPageView, which receives it as an argument.
		m_Mask = new CSprite(GameObjectFactory.Create(EAssetGroup.S0000, "64Panel"), "CardListMask", Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(960, 485), m_ZOrder + 1, 1);
		m_Mask.Set9Slice(new Vector2(1834, 625));
		m_Mask.SetShowMask(false);
		
		// Left null so CreateCardPageView uses the ScrollX argument instead of reading an earlier
		// view's scroll.
		m_CardPageView = null;
		CreateCardPageView(ScrollX, CardSortType.GetTargetType());

		// Swipes are only recognised inside this full-width band, from y 159.5 down 642 units.
		m_InputRect = new CInputRect(new Rect(0, 159.5f, 1920, 642));
		m_Swiping = false;

		//OK
		if( m_MultiSelectMode == true )
		{
			m_OKButton = new CSprite(GameObjectFactory.Create(EAssetGroup.S1700, "common_btn_ok"), "OKButton", Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(972, 982), m_ZOrder + 0, 1);
		}
		else
		{
			m_OKButton = null;
		}

		m_LRArrow = new CLRArrow(new Vector2(24, 483), new Vector2(1895, 483), m_ZOrder + 3, GameObjectFactory, "common_img_arrow");
		// Shows each arrow only if the new page view can scroll that way.
		UpdateShowArrow();
		
		m_memoryNumberText = GameObjectFactory.CreateTextSprite("MemoryNumberText", new Vector2(140, 850), m_ZOrder + 0, 30, new Vector2(220, 80));
		m_memoryNumberText.SetTextAlignment(TextAnchor.MiddleCenter, false);
		m_memoryNumberText.SetColor(new Color(0, 209, 231));
		// The count comes from GameData's card list and cap, e.g. 45 held with a cap of 100 shows
		// "45/100"; it is set once here and not refreshed later.
		m_memoryNumberText.SetText(string.Format("メモリー所持数\n{0}/{1}", GameData.inst.m_userCardList.Length, GameData.inst.m_userCommon.m_card_max), 0, true);

		m_SpriteObserver = new CSpriteObserver();

		m_totalMoveX = 0;

		// The arrows register their own sprites through SetSpriteObserver instead of being added
		// here.
		if( m_OKButton != null ){ m_SpriteObserver.Add(m_OKButton); }
		m_LRArrow.SetSpriteObserver(m_SpriteObserver);

		m_SpriteObserver.Add(m_Base);
		m_SpriteObserver.Add(m_Mask);
		m_SpriteObserver.Add(m_ErrorTextBase);
		m_SpriteObserver.Add(m_ErrorText);
		m_SpriteObserver.Add(m_memoryNumberText);

		// Applies the shared base position and depth to every part once all of them exist.
		UpdateBase();
	}
	
	public void Dispose()
	{
		// Each part is set to null after disposal, so a second Dispose call skips it.
		if( m_CardPageView != null )
		{
			m_CardPageView.Dispose();
			m_CardPageView = null;
		}

		if( m_OKButton != null )
		{
			m_OKButton.Dispose();
			m_OKButton = null;
		}

		if( m_LRArrow != null )
		{
			m_LRArrow.Dispose();
			m_LRArrow = null;
		}

		if( m_Base != null )
		{
			m_Base.Dispose();
			m_Base = null;
		}

		if( m_Mask != null )
		{
			m_Mask.Dispose();
			m_Mask = null;
		}

		if( m_ErrorTextBase != null )
		{
			m_ErrorTextBase.Dispose();
			m_ErrorTextBase = null;
		}
		
		if( m_ErrorText != null )
		{
			m_ErrorText.Dispose();
			m_ErrorText = null;
		}

		if( m_memoryNumberText != null )
		{
			m_memoryNumberText.Dispose();
			m_memoryNumberText = null;
		}
		

		if( m_GameObjectReserver != null )
		{
			m_GameObjectReserver.Dispose();
			m_GameObjectReserver = null;
		}

		// The number sprite factory was passed in, so the reference is only dropped here and not
		// disposed.
		m_NumberSpriteFactory = null;
	}
	
	public void ActiveControl(bool Active)
	{
		if( m_CardPageView != null )	{ m_CardPageView.ActiveControl(Active); }
		if( m_OKButton != null )		{ m_OKButton.ActiveControl(Active); }
		if( m_LRArrow != null )			{ m_LRArrow.ActiveControl(Active); }
		if( m_Base != null )			{ m_Base.ActiveControl(Active); }
		if( m_Mask != null )			{ m_Mask.ActiveControl(Active); }
		if( m_ErrorTextBase != null )	{ m_ErrorTextBase.ActiveControl(Active); }
		if( m_ErrorText != null )		{ m_ErrorText.ActiveControl(Active); }
		if( m_memoryNumberText != null ){ m_memoryNumberText.ActiveControl(Active); }
	}
	
	/// <summary>
	/// Only the page view, OK button and mask take colliders; the other parts are not touched.
	/// </summary>
	public void ColliderControl(bool Collider)
	{
		if( m_CardPageView != null )	{ m_CardPageView.ColliderControl(Collider); }
		if( m_OKButton != null )		{ m_OKButton.ColliderControl(Collider); }
		if( m_Mask != null )			{ m_Mask.ColliderControl(Collider); }
	}
	
	public bool IsLoading()
	{
		if( m_CardPageView != null && m_CardPageView.IsLoading() == true ){ return true; }
		return false;
	}
	
	public void Update(CInputState InputState)
	{
		// Observer sprites, such as the OK button, read input before the page view does.
		if( m_SpriteObserver != null ){ m_SpriteObserver.CheckInput(InputState); }

		m_CardPageView.CheckInput(InputState, true);

		//InputRectを使ってスワイプ
		m_InputRect.Check(InputState);
		if( m_InputRect.IsSwiping() )
		{
			// First frame of a swipe: the page view's colliders are switched off and its pending
			// input cleared, and they stay off until the swipe ends.
			if( m_Swiping == false )
			{
				if( m_CardPageView != null )
				{
					//スワイプ開始処理
					m_CardPageView.ColliderControl(false);
					m_CardPageView.ClearInput();
					
				}
				
				m_Swiping = true;
			}
			
			// Scrolls by this frame's distance, redraws pages and adds the distance to the running
			// total; e.g. frames of -30 and -40 leave m_totalMoveX at -70.
			m_CardPageView.AddScrollX(m_InputRect.GetSwipeDistance().x, true);
			m_CardPageView.UpdatePage(m_GameObjectReserver, m_NumberSpriteFactory);
			m_totalMoveX += m_InputRect.GetSwipeDistance().x;
		}
		else
		{
			if( m_Swiping == true )
			{
				if( m_CardPageView != null )
				{
					//スワイプ終了処理
					if( m_totalMoveX != 0 )
					{
						m_CardPageView.AutoScrollX(m_totalMoveX);
						m_totalMoveX = 0;
					}
					m_CardPageView.ColliderControl(true);
				}
				
				m_Swiping = false;
			}
			// Runs on every frame without a swipe, so an auto-scroll started at release keeps
			// moving on the frames after it.
			m_CardPageView.DoAutoScroll(m_GameObjectReserver, m_NumberSpriteFactory);
		}

		UpdateMultiSelectCard(InputState);

		UpdateShowArrow();
		UpdateShowErrorText();
		if( m_LRArrow != null ){ m_LRArrow.UpdateFrame(); }
	}

	//マルチ選択
	private void UpdateMultiSelectCard(CInputState InputState)
	{
		if( m_MultiSelectMode == false ){ return; }

		CMemoryCardView TappedView = null;
		// An untappable card plays the back sound, shows its reason text and changes no selection.
		if( m_CardPageView.IsTapped(ref TappedView) == true )
		{
			if( TappedView.IsCanTap() == false )
			{
				GameData.inst.m_systemSoundList.getID(SystemSoundID.SE_Back).play(true);
				m_ErrorText.SetText(TappedView.GetReasonText(), 0, true);
				return;
			}

			m_ErrorText.SetText(string.Empty, 0, true);

			if( TappedView.IsMultiSelected() == false )
			{
				// Selection is capped at 10; a tap on an unselected card at the cap only plays the
				// back sound, and the error text has already been cleared above.
				if( m_SelectedCardList.GetNumof() >= 10 )
				{
					GameData.inst.m_systemSoundList.getID(SystemSoundID.SE_Back).play(true);
					return;
				}
				
				m_SelectedCardList.Add(TappedView.GetUserCardData());
				GameData.inst.m_systemSoundList.getID(SystemSoundID.SE_Main_Button).play(false);
			}
			else
			{
				m_SelectedCardList.Remove(TappedView.GetUserCardData());
				GameData.inst.m_systemSoundList.getID(SystemSoundID.SE_Back).play(true);
			}

			// Renumbers the selected cards on the page after each add or remove, then switches
			// colliders back on for the page view, OK button and mask.
			m_CardPageView.SetNumberBySelectedCardList(m_SelectedCardList);
			ColliderControl(true);
		}
	}
	
	private void CreateCardPageView(float ScrollX, ECardSortTargetType TargetType)
	{
		// An existing view's scroll replaces the ScrollX argument, so the 0 passed by Sort only
		// applies when no view exists yet.
		if( m_CardPageView != null )
		{
			ScrollX = m_CardPageView.GetScrollX();
			m_CardPageView.Dispose();
			m_CardPageView = null;
		}

		m_CardPageView = new CMemoryCardPageView(m_ZOrder + 2, m_MultiSelectMode, m_CardList, m_SelectedCardList, m_UserCardInfo, m_CanLongTap, m_BasePos, m_BaseZ, ScrollX, m_Mask, m_GameObjectFactory, TargetType);
		m_CardPageView.UpdatePage(m_GameObjectReserver, m_NumberSpriteFactory);
	}
	
	private void UpdateBase()
	{
		if( m_CardPageView != null )	{ m_CardPageView.SetBase(m_BasePos, m_BaseZ); }
		if( m_OKButton != null )		{ m_OKButton.SetBase(m_BasePos, m_BaseZ); }
		if( m_LRArrow != null )			{ m_LRArrow.SetBase(m_BasePos, m_BaseZ); }
		if( m_Base != null )			{ m_Base.SetBase(m_BasePos, m_BaseZ); }
		if( m_Mask != null )			{ m_Mask.SetBase(m_BasePos, m_BaseZ); }
		if( m_ErrorTextBase != null )	{ m_ErrorTextBase.SetBase(m_BasePos, m_BaseZ); }
		if( m_ErrorText != null )		{ m_ErrorText.SetBase(m_BasePos, m_BaseZ); }
		
		if( m_memoryNumberText != null ){ m_memoryNumberText.SetBase(m_BasePos, m_BaseZ); }
	}

	/// <summary>
	/// Always false outside multi-select mode, since no OK button is created there.
	/// </summary>
	public bool IsTapOKButton()
	{
		if( m_OKButton == null ){ return false; }
		return m_OKButton.IsTapped();
	}
	
	/// <summary>
	/// On a tappable card this stops auto-scroll, writes the card to cardData, clears the error
	/// text and returns true. On an untappable card it plays the back sound, shows the reason and
	/// returns false with cardData unchanged.
	/// </summary>
	public bool IsTappedCard(ref UserCard cardData)
	{
		CMemoryCardView TappedView = null;
		if( m_CardPageView.IsTapped(ref TappedView) == true )
		{
			if( TappedView.IsCanTap() == true )
			{
				m_CardPageView.StopAutoScroll();
				cardData = TappedView.GetUserCardData();
				m_ErrorText.SetText(string.Empty, 0, true);
				return true;
			}
			else
			{
				GameData.inst.m_systemSoundList.getID(SystemSoundID.SE_Back).play(true);
				m_ErrorText.SetText(TappedView.GetReasonText(), 0, true);
			}
		}
		return false;
	}
	
	/// <summary>
	/// Unlike IsTappedCard, this does not check IsCanTap, so disabled cards are returned as well.
	/// </summary>
	public bool IsLongTappedCard(ref UserCard cardData)
	{
		CMemoryCardView TappedView = null;
		if( m_CardPageView.IsLongTapped(ref TappedView) == true )
		{
			cardData = TappedView.GetUserCardData();
			return true;
		}
		return false;
	}
	
	public void UpdateLoading()
	{
		if( m_CardPageView != null )
		{
			m_CardPageView.UpdateLoading();
		}
	}
	
	public void UpdatePos()
	{
		if( m_OKButton != null )		{ m_OKButton.UpdatePos(); }
		if( m_LRArrow != null )			{ m_LRArrow.UpdatePos(); }
		if( m_Base != null )			{ m_Base.UpdatePos(); }
		if( m_Mask != null )			{ m_Mask.UpdatePos(); }
		if( m_ErrorTextBase != null )	{ m_ErrorTextBase.UpdatePos(); }
		if( m_ErrorText != null )		{ m_ErrorText.UpdatePos(); }
		
		if( m_memoryNumberText != null ){ m_memoryNumberText.UpdatePos(); }

		// The page view moves after the frame, mask and other parts.
		if( m_CardPageView != null ){ m_CardPageView.UpdatePos(); }
	}

	public float GetScrollX()
	{
		if( m_CardPageView == null ){ return 0; }
		return m_CardPageView.GetScrollX();
	}

	/// <summary>
	/// Sorts the shared list, then rebuilds the page view so it shows the new order with the new
	/// target type.
	/// </summary>
	public void Sort(CCardSortType CardSortType)
	{
		m_CardList.Sort(CardSortType);
		CreateCardPageView(0, CardSortType.GetTargetType());
	}

	private void UpdateShowArrow()
	{
		// Both arrows stay hidden while there is no page view.
		m_LRArrow.SetShowLeft ( m_CardPageView != null && m_CardPageView.CanScrollLeft () );
		m_LRArrow.SetShowRight( m_CardPageView != null && m_CardPageView.CanScrollRight() );
	}

	private void UpdateShowErrorText()
	{
		// The error box and text are shown only when the text is non-empty; clearing the text
		// hides both on the next Update.
		if( m_ErrorText == null || string.IsNullOrEmpty(m_ErrorText.GetText()) )
		{
			if( m_ErrorTextBase != null ){ m_ErrorTextBase.SetShow(false); }
			if( m_ErrorText != null ){ m_ErrorText.SetShow(false); }
		}
		else
		{
			if( m_ErrorTextBase != null ){ m_ErrorTextBase.SetShow(true); }
			if( m_ErrorText != null ){ m_ErrorText.SetShow(true); }
		}
	}
}
