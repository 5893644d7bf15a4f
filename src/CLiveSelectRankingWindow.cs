/*
 * Shows the player ranking popup: a dimmed background, a popup base with a close button, two tab
 * toggles for top and own ranking, and a scroll list of ranking rows. The window is the block
 * factory handed to its CScrollBlockList, so the list asks it for the row count, the row height
 * and each row. Rows are built from the ranking list and a shared reserver of preloaded images. In
 * Update, a swipe of the list disables the other colliders and clears their input, and tab taps
 * are handled only when no swipe is running.
 */
using UnityEngine;
using GameStatus;

public class CLiveSelectRankingWindow
	: CScrollBlockFactory<CLiveSelectRankingBlock>
{
	public CLiveSelectRankingWindow(
		UserRankingList rankingList,
		UserCardList cardList,
		bool TopRanking,
		int ZOrder,
		float BeginScrollY,
		CGameObjectFactory GameObjectFactory,
		CNumberSpriteFactory NumberSpriteFactory)
	{
		// Kept for the life of the window, because the list reads rows on demand through
		// CreateByIndex and GetNumofBlock.
		m_UserRankingList = rankingList;
		m_CardList = cardList;
		///-----------------------------------------------------------------
		///BlockSize
		///-----------------------------------------------------------------
		m_BlockSize = new Vector2(1440, 188);
		///-----------------------------------------------------------------
		///GameObjectFactory
		///-----------------------------------------------------------------
		m_GameObjectFactory = GameObjectFactory;
		///-----------------------------------------------------------------
		///ViewRect
		///-----------------------------------------------------------------
		m_ViewRect = new Rect(
			960 - m_BlockSize.x * 0.5f,
			444 + m_BlockSize.y * -0.5f,
			m_BlockSize.x,
			m_BlockSize.y * 3.5f);
		///-----------------------------------------------------------------
		///ZOrder
		///-----------------------------------------------------------------
		m_ZOrder = ZOrder;
		///-----------------------------------------------------------------
		///m_BasePos
		///-----------------------------------------------------------------
		m_BasePos = new CSpriteBasePos();
		///-----------------------------------------------------------------
		///m_BaseZ
		///-----------------------------------------------------------------
		m_BaseZ = new CSpriteBaseZ();
		///-----------------------------------------------------------------
		///GameObject
		///-----------------------------------------------------------------
		m_GameObjectReserver = new CGameObjectReserver();
		// Preloads images shared by every row, including rank images 1 to 3 that rows look up by
		// name. The reserver must outlive the block list.
		m_GameObjectReserver.Add(
			"64Panel",
			GameObjectFactory.Create(EAssetGroup.S0000, "64Panel"));
		m_GameObjectReserver.Add(
			"ms_img_rank1",
			GameObjectFactory.Create(EAssetGroup.S4000, "ms_img_rank1"));
		m_GameObjectReserver.Add(
			"ms_img_rank2",
			GameObjectFactory.Create(EAssetGroup.S4000, "ms_img_rank2"));
		m_GameObjectReserver.Add(
			"ms_img_rank3",
			GameObjectFactory.Create(EAssetGroup.S4000, "ms_img_rank3"));
		m_GameObjectReserver.Add(
			"ms_img_pt",
			GameObjectFactory.Create(EAssetGroup.S1700, "ms_img_pt"));
		m_GameObjectReserver.Add(
			"common_img_hr",
			GameObjectFactory.Create(EAssetGroup.S1700, "common_img_hr"));
		///-----------------------------------------------------------------
		///NumberSpriteFactory
		///-----------------------------------------------------------------
		m_NumberSpriteFactory = NumberSpriteFactory;
		///-----------------------------------------------------------------
		///Background
		///-----------------------------------------------------------------
		m_Background = new CHalfBlackBackSprite(
			ZOrder,
			null,
			GameObjectFactory);
		///-----------------------------------------------------------------
		///Base
		///-----------------------------------------------------------------
		Vector2 BaseCenter = new Vector2(960, 550);
		Vector2 BaseSize = new Vector2(1584, 1000);
		m_Base = new CPopupBase(
			BaseCenter,
			ZOrder + 1,
			BaseSize,
			"プレイヤーランキング",
			true, //CloseButton
			GameObjectFactory,
			"common_img_popup_base");
		///-----------------------------------------------------------------
		///TopRankButton
		///-----------------------------------------------------------------
		m_TopRankingButton = new CToggleButton(
			GameObjectFactory.Create(EAssetGroup.S1200, "ms_btn_toprank_on"),
			GameObjectFactory.Create(EAssetGroup.S1200, "ms_btn_toprank_off"),
			"TopRankingButton",
			Project.Anchor.TopLeft,
			new Vector2(597, 247),
			ZOrder + 10);
		// Starts with top ranking on. SetRankingButtonState at the end of the constructor replaces
		// this with the requested tab.
		m_TopRankingButton.SetOn(true);

		m_MyRankingButton = new CToggleButton(
			GameObjectFactory.Create(EAssetGroup.S1200, "ms_btn_myrank_on"),
			GameObjectFactory.Create(EAssetGroup.S1200, "ms_btn_myrank_off"),
			"MyRankingButton",
			Project.Anchor.TopLeft,
			new Vector2(1300, 247),
			ZOrder + 10);
		m_MyRankingButton.SetOn(false);

		///-------------------------------------------------------------------
		/// 自分のランキング位置
		///-------------------------------------------------------------------
		if (!TopRanking && BeginScrollY == 0.0f)
		{
			// The list jumps to the player's row only when the popup opens on the own-ranking tab
			// with no saved scroll. A BeginScrollY of exactly 0 counts as no saved scroll.
			int MyRankIndex = GetMyRankIndex();
			if (MyRankIndex != -1)
			{
				// The view rect is 1440 wide and 188 * 3.5 = 658 tall at (240, 350), and this
				// centers the own row in it. For index 10: 10 * -188 + (658 - 188) * 0.5 = -1880 +
				// 235 = -1645.
				BeginScrollY = MyRankIndex * -m_BlockSize.y + (m_ViewRect.height - m_BlockSize.y) * (0.5f);
			}
		}

		///-----------------------------------------------------------------
		///BlockList
		///-----------------------------------------------------------------
		m_BlockList = new CScrollBlockList<CLiveSelectRankingBlock>(
			m_ViewRect,
			m_ZOrder + 2,
			m_BasePos,
			m_BaseZ,
			BeginScrollY,
			this,
			m_GameObjectFactory,
			32, 0, 0);

		///-----------------------------------------------------------------
		///スワップ開始判定
		///-----------------------------------------------------------------
		m_Swiping = false;

		///-------------------------------------------------------------------
		/// RankingButtonStateの更新
		///-------------------------------------------------------------------
		SetRankingButtonState(TopRanking);
	}

	/// <summary>
	/// Releases the block list before the reserver its rows were built from. The number factory
	/// belongs to the caller and is only dropped. Fields are null-checked and then nulled, so
	/// repeated calls pass.
	/// </summary>
	public void Dispose()
	{
		///-----------------------------------------------------------------
		///Background
		///-----------------------------------------------------------------
		if (m_Background != null)
		{
			m_Background.Dispose();
			m_Background = null;
		}
		///-----------------------------------------------------------------
		///Base
		///-----------------------------------------------------------------
		if (m_Base != null)
		{
			m_Base.Dispose(null);
			m_Base = null;
		}
		///-----------------------------------------------------------------
		///TopRankingButton
		///-----------------------------------------------------------------
		if (m_TopRankingButton != null)
		{
			m_TopRankingButton.Dispose();
			m_TopRankingButton = null;
		}
		///-----------------------------------------------------------------
		///MyRankingButton
		///-----------------------------------------------------------------
		if (m_MyRankingButton != null)
		{
			m_MyRankingButton.Dispose();
			m_MyRankingButton = null;
		}
		///-----------------------------------------------------------------
		///BlockList
		///-----------------------------------------------------------------
		if (m_BlockList != null)
		{
			m_BlockList.Dispose(null);
			m_BlockList = null;
		}
		///-----------------------------------------------------------------
		///NumberSpriteFactory
		///-----------------------------------------------------------------
		m_NumberSpriteFactory = null;
		///-----------------------------------------------------------------
		///GameObject
		///-----------------------------------------------------------------
		if (m_GameObjectReserver != null)
		{
			m_GameObjectReserver.Dispose();
			m_GameObjectReserver = null;
		}
	}

	/// <summary>
	/// Called by the block list for each row it needs. Row Index sits 188 * Index below the view
	/// rect's top-left, so index 2 lands at (240, 726). The row draws its rank from the entry's
	/// m_rankingNo.
	/// </summary>
	public override CLiveSelectRankingBlock CreateByIndex(int Index, CSprite Mask)
	{
		UserRankingList.UserRanking UserRanking = m_UserRankingList[Index];
		return new CLiveSelectRankingBlock(
			UserRanking,
			m_CardList,
			Index + 1, //順位
			m_ViewRect.position + new Vector2(0, m_BlockSize.y * Index),
			m_ZOrder + 3,
			Mask,
			m_BasePos,
			m_BaseZ,
			m_BlockSize,
			m_GameObjectFactory,
			m_NumberSpriteFactory,
			m_GameObjectReserver
		);
	}

	/// <summary>
	/// The row count equals the ranking list length, so an empty list gives no rows.
	/// </summary>
	public override int GetNumofBlock()
	{
		return m_UserRankingList.Length; 
	}

	public override float GetBlockHeight()
	{
		return m_BlockSize.y;
	}

	public void ActiveControl(bool Active)
	{
		if (m_Background != null)
		{
			m_Background.ActiveControl(Active);
		}
		if (m_Base != null)
		{
			m_Base.ActiveControl(Active);
		}
		if (m_TopRankingButton != null)
		{
			m_TopRankingButton.ActiveControl(Active);
		}
		if (m_MyRankingButton != null)
		{
			m_MyRankingButton.ActiveControl(Active);
		}
		if (m_BlockList != null)
		{
			m_BlockList.ActiveControl(Active);
		}
	}

	public void ColliderControl(bool Collider)
	{
		if (m_Base != null)
		{
			m_Base.ColliderControl(Collider);
		}
		if (m_TopRankingButton != null)
		{
			// The tab that is already on stays without a collider, so only the other tab can be
			// tapped.
			m_TopRankingButton.ColliderControl(Collider && !m_TopRankingButton.IsOn());
		}
		if (m_MyRankingButton != null)
		{
			m_MyRankingButton.ColliderControl(Collider && !m_MyRankingButton.IsOn());
		}
		if (m_BlockList != null)
		{
			m_BlockList.ColliderControl(Collider);
		}
	}

	public void Update(CInputState InputState)
	{
		// Loading advances first, then every control reads input before any tab tap is acted on
		// below.
		m_BlockList.UpdateLoading();
		m_Base.CheckInput(InputState);
		m_TopRankingButton.CheckInput(InputState);
		m_MyRankingButton.CheckInput(InputState);
		// A true result means the list is being dragged. On the first such frame, every other
		// collider is turned off and the pending input on the base and rows is cleared, so input
		// gathered before the drag is discarded.
		if (m_BlockList.CheckInput(InputState) == true)
		{
			///-------------------------------------------------------------
			///スワップ開始時
			///-------------------------------------------------------------
			if (m_Swiping == false)
			{
				m_Base.ColliderControl(false);
				m_Base.ClearInput();
				m_BlockList.ColliderControl(false);
				m_BlockList.ClearInput();
				m_TopRankingButton.ColliderControl(false);
				m_MyRankingButton.ColliderControl(false);
				m_Swiping = true;
			}
			UpdatePos();
		}
		else
		{
			///-------------------------------------------------------------
			///スワップ終了時
			///-------------------------------------------------------------
			if (m_Swiping)
			{
				// When the drag ends, the colliders come back, the tabs again follow their on
				// state, and positions are refreshed once more.
				m_Base.ColliderControl(true);
				m_BlockList.ColliderControl(true);
				m_TopRankingButton.ColliderControl(!m_TopRankingButton.IsOn());
				m_MyRankingButton.ColliderControl(!m_MyRankingButton.IsOn());
				UpdatePos();
				m_Swiping = false;
			}
			///-------------------------------------------------------------
			///ランキングタブ
			///-------------------------------------------------------------
			if (m_TopRankingButton.IsTapped())
			{
				// Switching tabs changes only the toggles. The shown rows stay those of
				// m_UserRankingList.
				SetRankingButtonState(true);
			}
			if (m_MyRankingButton.IsTapped())
			{
				SetRankingButtonState(false);
			}
		}
	}

	public void UpdateLoading()
	{
		m_BlockList.UpdateLoading();
	}

	public bool IsLoading()
	{
		return m_BlockList.IsLoading();
	}

	private void UpdatePos()
	{
		m_BlockList.UpdatePos();
	}

	public bool IsTappedTopRankingButton()
	{
		return m_TopRankingButton.IsTapped();
	}

	public bool IsTappedMyRankingButton()
	{
		return m_MyRankingButton.IsTapped();
	}

	/// <summary>
	/// Turns the chosen tab on and the other off, then enables the collider of only the off tab.
	/// With TopRankingOn false, the top tab becomes tappable and the own tab does not.
	/// </summary>
	private void SetRankingButtonState(bool TopRankingOn)
	{
		m_TopRankingButton.SetOn(TopRankingOn);
		m_MyRankingButton.SetOn(!TopRankingOn);
		m_TopRankingButton.ColliderControl(!m_TopRankingButton.IsOn());
		m_MyRankingButton.ColliderControl(!m_MyRankingButton.IsOn());
	}

	public bool IsTappedCloseButton()
	{
		return m_Base.IsTappedCloseButton();
	}

	/// <summary>
	/// Returns the first row that reports a tap. Null slots in the list are skipped, and FriendID
	/// is written only on success.
	/// </summary>
	public bool IsTappedFriend(ref System.Int64 FriendID)
	{
		System.Collections.Generic.List<CLiveSelectRankingBlock> BlockList = m_BlockList.GetList();
		foreach (CLiveSelectRankingBlock LiveSelectRankingBlock in BlockList)
		{
			if (LiveSelectRankingBlock == null)
			{
				continue;
			}
			if (LiveSelectRankingBlock.IsTappedFriend(ref FriendID))
			{
				return true;
			}
		}
		return false;
	}

	public float GetScrollY()
	{
		return m_BlockList.GetScrollY();
	}

	/// <summary>
	/// Linear search for the player's own entry. It returns -1 when there is none, which leaves the
	/// start scroll unchanged.
	/// </summary>
	private int GetMyRankIndex()
	{
		for (int i = 0; i < m_UserRankingList.Length; i++)
		{
			if (m_UserRankingList[i].isMy())
			{
				return i;
			}
		}
		return -1;
	}

	private UserRankingList m_UserRankingList;
	private UserCardList m_CardList;
	private CGameObjectFactory m_GameObjectFactory;
	private Rect m_ViewRect;
	private int m_ZOrder;
	private CSpriteBasePos m_BasePos;
	private CSpriteBaseZ m_BaseZ;
	private CGameObjectReserver m_GameObjectReserver;
	private CNumberSpriteFactory m_NumberSpriteFactory;
	private CHalfBlackBackSprite m_Background;
	private CPopupBase m_Base;
	private CToggleButton m_TopRankingButton;
	private CToggleButton m_MyRankingButton;
	/// <summary>
	/// Row size of 1440x188. It drives the view rect, each row's offset and GetBlockHeight.
	/// </summary>
	private Vector2 m_BlockSize;
	private CScrollBlockList<CLiveSelectRankingBlock> m_BlockList;
	/// <summary>
	/// True while the block list reports a drag. Update uses its changes to switch the colliders
	/// once at the start and once at the end.
	/// </summary>
	private bool m_Swiping;
};
