/*
 * Shows a horizontally scrolling strip of guest panels: each panel has a name, an optional friend
 * icon, a card thumbnail and four parameter values, and tapping a panel selects it.
 * CLiveSelectGuestView owns the strip and its left/right arrows. Each frame it feeds input to the
 * strip, drags the strip's shared scroll offset while a swipe is held, and on release snaps over
 * 0.3 s to a page chosen from the drag distance. CLiveSelectGuestPageViewList holds one slot per
 * guest and only builds panels once scrolling brings them near view. All panels move together
 * through one CSpriteBasePos whose relative offset is the scroll position.
 * CLiveSelectGuestUnitView separately sums a unit's card attributes and, on UpdateGuest, shows the
 * totals with a guest's values added, plus gauges for the unit's share.
 */
using System;
using System.Collections.Generic;
using Live;

/// <summary>
/// One guest panel. Two identical frames are stacked, a plain one and a tinted one, and selection
/// only switches which of them is visible and can be tapped.
/// </summary>
public class CLiveSelectGuestPageView
{
	private	CSprite				m_Base;
	private CSprite				m_SelectedBase;
	private CTextSprite			m_UserName;
	private CSprite				m_FriendIcon;
	private CCardSprite			m_Card;
	private CLiveSelectUnitParamView	m_Stamina;
	private CLiveSelectUnitParamView	m_Pure;
	private CLiveSelectUnitParamView	m_Active;
	private CLiveSelectUnitParamView	m_Unique;

	/// <summary>
	/// Builds every sprite parented to MaskSprite at offsets from the panel's top-left corner. It
	/// then binds them all to BasePos so that scrolling the shared offset moves the whole panel,
	/// and starts unselected.
	/// </summary>
	public CLiveSelectGuestPageView(GameStatus.UserMusicGuestList.UserMusicGuest musicGuest, GameStatus.UserCardList cardInfo, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, UnityEngine.Vector2 Pos, int ZOrder, CSprite MaskSprite, CGameObjectFactory GameObjectFactory, CNumberSpriteFactory NumberSpriteFactory, CGameObjectReserver GameObjectReserver)
	{
		m_Base = new CSprite(
			GameObjectReserver.CreateGameObject("common_img_flame2_base"),
			"GuestBase",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft,
			UnityEngine.Vector2.zero,
			ZOrder,
			1.0f);
		m_Base.SetParent(MaskSprite, false);
		m_Base.SetPos(Pos);
		m_Base.Set9Slice(new UnityEngine.Vector2(536, 368));

		m_SelectedBase = new CSprite(
			GameObjectReserver.CreateGameObject("common_img_flame2_base"),
			"SelectedGuestBase",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft,
			UnityEngine.Vector2.zero,
			ZOrder,
			1.0f);
		m_SelectedBase.SetParent(MaskSprite, false);
		m_SelectedBase.SetPos(Pos);
		m_SelectedBase.Set9Slice(new UnityEngine.Vector2(536, 368));
		// This tint is the only thing that sets the selected frame apart from m_Base, which has
		// the same asset, size and position.
		m_SelectedBase.SetColor(new UnityEngine.Color(1.0f, 0.75f, 0.75f));

		// PosLT is Pos minus half of the 536x368 frame, so Pos is treated as the frame's centre.
		// For the first page, Pos (381,392) gives PosLT (113,208), and the name lands at
		// (149,247).
		UnityEngine.Vector2 PosLT = Pos + new UnityEngine.Vector2(536, 368) * -0.5f;

		m_UserName = GameObjectFactory.CreateTextSprite(
			"UserName",
			UnityEngine.Vector2.zero,
			ZOrder + 1,
			28,
			new UnityEngine.Vector2(768, 40));
		m_UserName.SetParent(MaskSprite);
		m_UserName.SetPos(PosLT + new UnityEngine.Vector2(36, 39));
		m_UserName.SetTextAlignment(UnityEngine.TextAnchor.MiddleLeft);
		m_UserName.SetColor(UnityEngine.Color.black);
		m_UserName.SetUseRichText(false);
		m_UserName.SetText(musicGuest.m_friend.m_name);

		// Friends alone get an icon; the field stays null otherwise, which is why every later use
		// checks it.
		if (musicGuest.m_friend.isFriend())
		{
			m_FriendIcon = new CSprite(
				GameObjectReserver.CreateGameObject("common_icon_friend"),
				"FriendIcon",
				Project.Unity.Scene.Canvas.Layer1,
				Project.Anchor.TopLeft,
				UnityEngine.Vector2.zero,
				ZOrder + 1,
				1.0f);
			m_FriendIcon.SetParent(MaskSprite, false);
			m_FriendIcon.SetPos(PosLT + new UnityEngine.Vector2(484, 39));
		}
		else
		{
			m_FriendIcon = null;
		}

		m_Card = new CCardSprite(
			musicGuest.m_friend.m_mainCard,
			GameStatus.CardImageType.Thumbnail,
			PosLT + new UnityEngine.Vector2(128, 205),
			ZOrder + 1,
			1.0f,
			null,
			null,
			MaskSprite,
			GameObjectFactory);

		// m_attr_one index 4 feeds the stamina row and indices 1 to 3 the three type rows, so the
		// array needs at least five entries. The rows sit 64 px apart, with the last one 66 px
		// lower.
		m_Stamina = new CLiveSelectUnitParamView(
			"common_img_stamina",
			musicGuest.m_friend.m_attr_one[4],
			PosLT + new UnityEngine.Vector2(369, 113),
			ZOrder + 1,
			GameObjectFactory,
			MaskSprite,
			NumberSpriteFactory,
			GameObjectReserver);

		m_Pure = new CLiveSelectUnitParamView(
			"common_img_type1",
			musicGuest.m_friend.m_attr_one[1],
			PosLT + new UnityEngine.Vector2(369, 177),
			ZOrder + 1,
			GameObjectFactory,
			MaskSprite,
			NumberSpriteFactory,
			GameObjectReserver);

		m_Active = new CLiveSelectUnitParamView(
			"common_img_type2",
			musicGuest.m_friend.m_attr_one[2],
			PosLT + new UnityEngine.Vector2(369, 241),
			ZOrder + 1,
			GameObjectFactory,
			MaskSprite,
			NumberSpriteFactory,
			GameObjectReserver);

		m_Unique = new CLiveSelectUnitParamView(
			"common_img_type3",
			musicGuest.m_friend.m_attr_one[3],
			PosLT + new UnityEngine.Vector2(369, 307),
			ZOrder + 1,
			GameObjectFactory,
			MaskSprite,
			NumberSpriteFactory,
			GameObjectReserver);

		// Binding is done after all children exist, so every sprite of the panel follows the same
		// scroll offset and base depth.
		m_Base.SetBase(BasePos, BaseZ);
		m_SelectedBase.SetBase(BasePos, BaseZ);
		m_UserName.SetBase(BasePos, BaseZ);
		if (m_FriendIcon != null)
		{
			m_FriendIcon.SetBase(BasePos, BaseZ);
		}
		if (m_Card != null)
		{
			m_Card.SetBase(BasePos, BaseZ);
		}
		m_Stamina.SetBase(BasePos, BaseZ);
		m_Pure.SetBase(BasePos, BaseZ);
		m_Active.SetBase(BasePos, BaseZ);
		m_Unique.SetBase(BasePos, BaseZ);

		SetSelect(false);
	}

	public void Dispose()
	{
		if (m_Base != null)
		{
			m_Base.Dispose();
			m_Base = null;
		}
		if (m_SelectedBase != null)
		{
			m_SelectedBase.Dispose();
			m_SelectedBase = null;
		}
		if (m_UserName != null)
		{
			m_UserName.Dispose();
			m_UserName = null;
		}
		if (m_FriendIcon != null)
		{
			m_FriendIcon.Dispose();
			m_FriendIcon = null;
		}
		if (m_Card != null)
		{
			m_Card.Dispose();
			m_Card = null;
		}
		if (m_Stamina != null)
		{
			m_Stamina.Dispose();
			m_Stamina = null;
		}
		if (m_Pure != null)
		{
			m_Pure.Dispose();
			m_Pure = null;
		}
		if (m_Active != null)
		{
			m_Active.Dispose();
			m_Active = null;
		}
		if (m_Unique != null)
		{
			m_Unique.Dispose();
			m_Unique = null;
		}
	}

	public	void	ActiveControl(bool Active)
	{
		m_Base.ActiveControl(Active);
		m_SelectedBase.ActiveControl(Active);
		if (m_UserName != null)
		{
			m_UserName.ActiveControl(Active);
		}
		if (m_FriendIcon != null)
		{
			m_FriendIcon.ActiveControl(Active);
		}
		if (m_Card != null)
		{
			m_Card.ActiveControl(Active);
		}
		m_Stamina.ActiveControl(Active);
		m_Pure.ActiveControl(Active);
		m_Active.ActiveControl(Active);
		m_Unique.ActiveControl(Active);
	}

	public void ColliderControl(bool Collider)
	{
		// A frame takes taps only when both the caller allows it and that frame is currently
		// shown, so the hidden one of the pair never reacts.
		m_Base.ColliderControl(Collider && m_Base.IsShow());
		m_SelectedBase.ColliderControl(Collider && m_SelectedBase.IsShow());
	}

	public bool IsLoading()
	{
		if (m_Card != null && m_Card.IsLoading())
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public void UpdatePos()
	{
		m_Base.UpdatePos();
		m_SelectedBase.UpdatePos();
		m_UserName.UpdatePos();
		if (m_FriendIcon != null)
		{
			m_FriendIcon.UpdatePos();
		}
		if (m_Card != null)
		{
			m_Card.UpdatePos();
		}
		m_Stamina.UpdatePos();
		m_Pure.UpdatePos();
		m_Active.UpdatePos();
		m_Unique.UpdatePos();
	}
	
	/// <summary>
	/// Advances the thumbnail's loading, then lets both frames read input; only the shown frame has
	/// its collider on, so it is the one that can register a tap.
	/// </summary>
	public void Update(CInputState InputState)
	{
		if (m_Card != null)
		{
			m_Card.UpdateLoading();
		}
		m_Base.CheckInput(InputState, false, null);
		m_SelectedBase.CheckInput(InputState, false, null);
	}
	
	public	void	ClearInput()
	{
		m_Base.ClearInput();
		m_SelectedBase.ClearInput();
	}
	
	/// <summary>
	/// Either frame counts, because which one is visible depends on the selection state.
	/// </summary>
	public	bool	IsTapped()
	{
		return m_Base.IsTapped() || m_SelectedBase.IsTapped();
	}

	/// <summary>
	/// Shows one frame and hides the other, and moves the collider with the visible frame.
	/// </summary>
	public void SetSelect(bool Select)
	{
		m_Base.SetShow(Select == false);
		m_SelectedBase.SetShow(Select == true);
		m_Base.ColliderControl(Select == false);
		m_SelectedBase.ColliderControl(Select == true);
	}
}

/// <summary>
/// Pages are laid out side by side 576 px apart on a local layer whose relative x is the scroll
/// position. Slots start null and are filled lazily.
/// </summary>
public class CLiveSelectGuestPageViewList
{
	private	List<GameStatus.UserMusicGuestList.UserMusicGuest>	m_GuestList;
	private	GameStatus.UserCardList								m_CardInfo;
	private	int													m_ZOrder;
	private	CGameObjectFactory									m_GameObjectFactory;
	private	CSpriteBasePos										m_BasePos;
	private	CSpriteBaseZ										m_BaseZ;
	private	float												m_PageWidth;
	private	CGameObjectReserver									m_GameObjectReserver;
	private	CNumberSpriteFactory								m_NumberSpriteFactory;
	private	CSprite												m_Mask;
	/// <summary>
	/// One entry per guest, index-aligned with m_GuestList; a null entry is a panel that has not
	/// been built yet.
	/// </summary>
	private	List<CLiveSelectGuestPageView>						m_List;
	private	int													m_CurrentPageIndex;
	private	int													m_SelectedIndex;

	/// <summary>
	/// Page slots are reserved before CreatePageView so that slot i always corresponds to
	/// GuestList[i]. The first guest is selected after the initially visible panels exist, so
	/// SetSelect can reach them.
	/// </summary>
	public CLiveSelectGuestPageViewList(List<GameStatus.UserMusicGuestList.UserMusicGuest> GuestList, GameStatus.UserCardList cardInfo, UnityEngine.Rect MaskRect, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, int ZOrder, CGameObjectFactory GameObjectFactory, CNumberSpriteFactory NumberSpriteFactory, CGameObjectReserver GameObjectReserver)
	{
		m_GuestList = GuestList;
		m_CardInfo = cardInfo;
		m_ZOrder = ZOrder;
		m_GameObjectFactory = GameObjectFactory;
		// A fresh CSpriteBasePos, parented to the caller's one, holds the scroll offset for the
		// pages alone. The mask is bound to the caller's BasePos instead, so it stays still while
		// the pages slide.
		m_BasePos = new CSpriteBasePos();
		m_BaseZ = BaseZ;
		m_BasePos.SetParent(BasePos);
		m_PageWidth = 576;
		m_NumberSpriteFactory = NumberSpriteFactory;
		m_GameObjectReserver = GameObjectReserver;
		m_Mask = new CSprite(
			GameObjectFactory.Create(EAssetGroup.S0000, "64Panel"),
			"Mask",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopCenter,
			MaskRect.position,
			ZOrder,
			1.0f);
		m_Mask.SetBase(BasePos, BaseZ);
		m_Mask.SetPivot(new UnityEngine.Vector2(0.5f, 1.0f));
		m_Mask.Set9Slice(MaskRect.size);
		m_Mask.SetShowMask(false);
		m_List = new List<CLiveSelectGuestPageView>();
		for (int i = 0; i < GuestList.Count; i++)
		{
			m_List.Add(null);
		}
		CreatePageView();
		m_SelectedIndex = 0;
		SetSelect(0);
		m_CurrentPageIndex = 0;
	}

	/// <summary>
	/// Three pages are treated as visible, starting at the current page. For example, with current
	/// index 2 the visible pages are 2, 3 and 4. Only these pages can become selected by a tap in
	/// Update.
	/// </summary>
	private bool IsViewPage(int Index)
	{
		if (Index < m_CurrentPageIndex)
		{
			return false;
		}
		if (Index >= (m_CurrentPageIndex + 3))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Builds missing panels whose on-screen x, their page position plus the scroll, falls within a
	/// window from one page width left of 0 up to 4 page widths (2304). With scroll -1152, page 1
	/// sits at -576 and is built, page 0 at -1152 is skipped, and page 6 at 2304 is skipped. Built
	/// panels are kept until Dispose, even after they scroll away.
	/// </summary>
	private void CreatePageView()
	{
		float pagePosX = GetScrollX();
		for (int i = 0; i < m_List.Count; i++)
		{
			if (m_List[i] != null)
			{
				continue;
			}

			UnityEngine.Vector2	PagePos = new UnityEngine.Vector2(m_PageWidth * i, 0.0f);

			float	pagePosX2 = PagePos.x + pagePosX;
			if ((pagePosX2 + m_PageWidth) < 0)
			{
				continue;
			}
			if (pagePosX2 >= (m_PageWidth * 4))
			{
				continue;
			}
			// Panel positions are local to m_BasePos; scrolling is applied through that shared
			// offset rather than by moving panels.
			UnityEngine.Vector2	Pos = new UnityEngine.Vector2(381, 392) + PagePos;
			CLiveSelectGuestPageView	PageView = new CLiveSelectGuestPageView(
				m_GuestList[i],
				m_CardInfo,
				m_BasePos,
				m_BaseZ,
				Pos,
				m_ZOrder,
				m_Mask,
				m_GameObjectFactory,
				m_NumberSpriteFactory,
				m_GameObjectReserver);

			m_List[i] = PageView;
		}
	}
	public void Dispose()
	{
		if (m_List != null)
		{
			foreach (var page in m_List)
			{
				if (page == null)
				{
					continue;
				}
				page.Dispose();
			}
			m_List = null;
		}
		if (m_Mask != null)
		{
			m_Mask.Dispose();
			m_Mask = null;
		}
		m_NumberSpriteFactory = null;
		m_GameObjectReserver = null;
	}

	public void ActiveControl(bool Active)
	{
		m_Mask.ActiveControl(Active);
		if (m_List != null)
		{
			foreach (var page in m_List)
			{
				if (page == null)
				{
					continue;
				}
				page.ActiveControl(Active);
			}
		}
	}

	public void ColliderControl(bool Collider)
	{
		// The mask itself never takes taps; only the panels follow the requested state.
		m_Mask.ColliderControl(false);
		if (m_List != null)
		{
			foreach (var page in m_List)
			{
				if (page == null)
				{
					continue;
				}
				page.ColliderControl(Collider);
			}
		}
	}

	public bool IsLoading()
	{
		foreach (var page in m_List)
		{
			if (page == null)
			{
				continue;
			}
			if (page.IsLoading())
			{
				return true;
			}
		}
		return false;
	}

	public void ClearInput()
	{
		if (m_List != null)
		{
			foreach (var page in m_List)
			{
				if (page == null)
				{
					continue;
				}
				page.ClearInput();
			}
		}
	}

	/// <summary>
	/// Relative drag step used while swiping. Like SetScrollX, it builds any panels the new offset
	/// brings into range.
	/// </summary>
	public void AddScrollX(float ScrollX)
	{
		m_BasePos.Set(m_BasePos.GetRelative() + new UnityEngine.Vector2(ScrollX, 0.0f));
		CreatePageView();
	}

	/// <summary>
	/// Absolute offset used by the snap animation.
	/// </summary>
	public void SetScrollX(float ScrollX)
	{
		m_BasePos.Set(new UnityEngine.Vector2(ScrollX, 0.0f));
		CreatePageView();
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
	/// The scroll offset that brings a page to the left edge. For example, page 3 gives -1728.
	/// </summary>
	private float GetPagePosX(int PageIndex)
	{
		return PageIndex * -m_PageWidth;
	}

	/// <summary>
	/// Moves by a signed page count and clamps the result to 0 through Count-1, then builds panels
	/// around the new position.
	/// </summary>
	public void AddPage(int Page)
	{
		m_CurrentPageIndex += Page;
		if (m_CurrentPageIndex < 0)
		{
			m_CurrentPageIndex = 0;
		}
		else if (m_CurrentPageIndex >= m_List.Count)
		{
			m_CurrentPageIndex = (m_List.Count - 1);
		}
		CreatePageView();
	}

	public int GetCurrentPageIndex()
	{
		return m_CurrentPageIndex;
	}

	public int GetNumofPage()
	{
		return m_List.Count;
	}

	/// <summary>
	/// All built panels process input first, so tap state is fresh before the selection pass below.
	/// </summary>
	public void Update(CInputState InputState)
	{
		if (m_List != null)
		{
			foreach (var page in m_List)
			{
				if (page == null)
				{
					continue;
				}
				page.Update(InputState);
			}
			// If several visible panels report a tap in one frame, the loop keeps going and the
			// highest index is selected last.
			for (int i = 0; i < m_List.Count; i++)
			{
				if (m_List[i] == null)
				{
					continue;
				}
				if(!IsViewPage(i))
				{
					continue;
				}
				if(!m_List[i].IsTapped())
				{
					continue;
				}
				SetSelect(i);
			}
		}
	}

	public void UpdatePos()
	{
		m_Mask.UpdatePos();
		if (m_List != null)
		{
			foreach (var page in m_List)
			{
				if (page == null)
				{
					continue;
				}
				page.UpdatePos();
			}
		}
	}

	public int GetSelectedIndex()
	{
		return m_SelectedIndex;
	}

	/// <summary>
	/// Applies selection to every built panel. A panel built later starts unselected, since its
	/// constructor calls SetSelect(false).
	/// </summary>
	private	void SetSelect(int Index)
	{
		for (var i = 0; i < m_List.Count; i++)
		{
			if (m_List[i] == null)
			{
				continue;
			}
			m_List[i].SetSelect(i == Index);
		}
		m_SelectedIndex = Index;
	}
}

/// <summary>
/// Summary of the player's own unit. It has no parent sprite and uses fixed screen positions, and
/// the owner must call SetBase to bind it. The numbers stay at 0 until UpdateGuest is called.
/// </summary>
public class CLiveSelectGuestUnitView
{
	private	CSprite										m_Base;
	private CTextSprite									m_UnitName;
	private CCardSprite									m_Card;

	private int											m_StaminaValue;
	private int											m_PureValue;
	private int											m_ActiveValue;
	private int											m_UniqueValue;

	private CLiveSelectUnitParamView					m_Stamina;
	private CLiveSelectUnitParamView					m_Pure;
	private CLiveSelectUnitParamView					m_Active;
	private CLiveSelectUnitParamView					m_Unique;
	private CLiveSelectGuestGaugeView					m_StaminaGauge;
	private CLiveSelectGuestGaugeView					m_PureGauge;
	private CLiveSelectGuestGaugeView					m_ActiveGauge;
	private CLiveSelectGuestGaugeView					m_UniqueGauge;

	private GameStatus.UserCard							m_centerCard;

	/// <summary>
	/// Takes the first card as the centre card when the list is non-empty. The card sprite is only
	/// created when that slot is non-null.
	/// </summary>
	public CLiveSelectGuestUnitView(GameStatus.UserUnitList.UserUnit userUnit, GameStatus.UserCardList cardInfo, int ZOrder, CGameObjectFactory GameObjectFactory, CNumberSpriteFactory NumberSpriteFactory, CGameObjectReserver GameObjectReserver)
	{
		m_Base = new CSprite(
			GameObjectReserver.CreateGameObject("common_img_flame2_base"),
			"GuestUnitBase",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft,
			new UnityEngine.Vector2(626, 790),
			ZOrder,
			1.0f);
		m_Base.Set9Slice(new UnityEngine.Vector2(1030, 370));
		m_UnitName = GameObjectFactory.CreateTextSprite(
			"UnitName",
			new UnityEngine.Vector2(149, 646),
			ZOrder + 1,
			28,
			new UnityEngine.Vector2(768, 40));
		m_UnitName.SetTextAlignment(UnityEngine.TextAnchor.MiddleLeft);
		m_UnitName.SetColor(UnityEngine.Color.black);
		m_UnitName.SetText(userUnit.getTeamName());

		if (userUnit.m_UserCardList.Length > 0)
		{
			m_centerCard = userUnit.m_UserCardList[0];
			if (m_centerCard != null)
			{
				m_Card = new CCardSprite(
					m_centerCard,
					GameStatus.CardImageType.Thumbnail,
					new UnityEngine.Vector2(241, 812),
					ZOrder + 1,
					1.0f,
					null,
					null,
					null,
					GameObjectFactory);
			}
		}
		// Index 0 is never filled, and indices 1 to 3 and 4 line up with the guest's m_attr_one
		// layout so both arrays go through GetCenterSkill the same way. Null card slots add
		// nothing.
		int[] unitparam = new int[5];
		foreach(GameStatus.UserCard item in userUnit.m_UserCardList)
		{
			if(item == null)
				continue;
			unitparam[1] += item.getAttr1();
			unitparam[2] += item.getAttr2();
			unitparam[3] += item.getAttr3();
			unitparam[4] += item.getLife();
		}

		// m_centerCard may be null here, either from an empty list or an empty first slot. The
		// stored totals are read from the array only after this call, so any change it makes to
		// the array is what ends up in the fields.
		SkillManager.GetCenterSkill(m_centerCard, unitparam);
		// The fields start at 0, so these additions just store the adjusted unit totals.
		m_PureValue += unitparam[1];
		m_ActiveValue += unitparam[2];
		m_UniqueValue += unitparam[3];
		m_StaminaValue += unitparam[4];

		// Created with 0; the displayed numbers come from UpdateGuest.
		m_Stamina = new CLiveSelectUnitParamView(
			"common_img_stamina",
			0,
			new UnityEngine.Vector2(483, 720),
			ZOrder + 1,
			GameObjectFactory,
			null,
			NumberSpriteFactory,
			GameObjectReserver);

		m_Pure = new CLiveSelectUnitParamView(
			"common_img_type1",
			0,
			new UnityEngine.Vector2(483, 784),
			ZOrder + 1,
			GameObjectFactory,
			null,
			NumberSpriteFactory,
			GameObjectReserver);

		m_Active = new CLiveSelectUnitParamView(
			"common_img_type2",
			0,
			new UnityEngine.Vector2(483, 848),
			ZOrder + 1,
			GameObjectFactory,
			null,
			NumberSpriteFactory,
			GameObjectReserver);

		m_Unique = new CLiveSelectUnitParamView(
			"common_img_type3",
			0,
			new UnityEngine.Vector2(483, 914),
			ZOrder + 1,
			GameObjectFactory,
			null,
			NumberSpriteFactory,
			GameObjectReserver);

		m_StaminaGauge = new CLiveSelectGuestGaugeView(new UnityEngine.Color(0.0f, 0.6745098f, 0.87058824f), new UnityEngine.Color(0.64705884f, 0.96862745f, 1.0f), new UnityEngine.Vector2(793.0f, 712f), ZOrder + 1, GameObjectFactory, GameObjectReserver);
		m_PureGauge = new CLiveSelectGuestGaugeView(new UnityEngine.Color(1f, 0.3254902f, 0.42352942f), new UnityEngine.Color(1f, 0.6431373f, 0.69411767f), new UnityEngine.Vector2(793.0f, 777f), ZOrder + 1, GameObjectFactory, GameObjectReserver);
		m_ActiveGauge = new CLiveSelectGuestGaugeView(new UnityEngine.Color(0.25882354f, 0.7647059f, 0.18431373f), new UnityEngine.Color(0.5568628f, 0.9490196f, 0.5019608f), new UnityEngine.Vector2(793.0f, 842f), ZOrder + 1, GameObjectFactory, GameObjectReserver);
		m_UniqueGauge = new CLiveSelectGuestGaugeView(new UnityEngine.Color(1f, 0.5019608f, 0.011764706f), new UnityEngine.Color(1f, 0.7529412f, 0.50980395f), new UnityEngine.Vector2(793.0f, 907f), ZOrder + 1, GameObjectFactory, GameObjectReserver);
	}

	public void Dispose()
	{
		if (m_Base != null)
		{
			m_Base.Dispose();
			m_Base = null;
		}
		if (m_UnitName != null)
		{
			m_UnitName.Dispose();
			m_UnitName = null;
		}
		if (m_Card != null)
		{
			m_Card.Dispose();
			m_Card = null;
		}
		if (m_Stamina != null)
		{
			m_Stamina.Dispose();
			m_Stamina = null;
		}
		if (m_Pure != null)
		{
			m_Pure.Dispose();
			m_Pure = null;
		}
		if (m_Active != null)
		{
			m_Active.Dispose();
			m_Active = null;
		}
		if (m_Unique != null)
		{
			m_Unique.Dispose();
			m_Unique = null;
		}
		if (m_StaminaGauge != null)
		{
			m_StaminaGauge.Dispose();
			m_StaminaGauge = null;
		}
		if (m_PureGauge != null)
		{
			m_PureGauge.Dispose();
			m_PureGauge = null;
		}
		if (m_ActiveGauge != null)
		{
			m_ActiveGauge.Dispose();
			m_ActiveGauge = null;
		}
		if (m_UniqueGauge != null)
		{
			m_UniqueGauge.Dispose();
			m_UniqueGauge = null;
		}
	}
	public	void	ActiveControl(bool Active)
	{
		m_Base.ActiveControl(Active);
		m_UnitName.ActiveControl(Active);
		if (m_Card != null)
		{
			m_Card.ActiveControl(Active);
		}
		m_Stamina.ActiveControl(Active);
		m_Pure.ActiveControl(Active);
		m_Active.ActiveControl(Active);
		m_Unique.ActiveControl(Active);
		m_StaminaGauge.ActiveControl(Active);
		m_PureGauge.ActiveControl(Active);
		m_ActiveGauge.ActiveControl(Active);
		m_UniqueGauge.ActiveControl(Active);
	}

	public void ColliderControl(bool Collider)
	{
	}

	public bool IsLoading()
	{
		if (m_Card != null && m_Card.IsLoading())
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Binds every child, including the optional card, to the given position and depth bases.
	/// </summary>
	public void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ)
	{
		m_Base.SetBase(BasePos, BaseZ);
		m_UnitName.SetBase(BasePos, BaseZ);
		if (m_Card != null)
		{
			m_Card.SetBase(BasePos, BaseZ);
		}
		m_Stamina.SetBase(BasePos, BaseZ);
		m_Pure.SetBase(BasePos, BaseZ);
		m_Active.SetBase(BasePos, BaseZ);
		m_Unique.SetBase(BasePos, BaseZ);
		m_StaminaGauge.SetBase(BasePos, BaseZ);
		m_PureGauge.SetBase(BasePos, BaseZ);
		m_ActiveGauge.SetBase(BasePos, BaseZ);
		m_UniqueGauge.SetBase(BasePos, BaseZ);

	}

	public void UpdatePos()
	{
		m_Base.UpdatePos();
		m_UnitName.UpdatePos();
		if (m_Card != null)
		{
			m_Card.UpdatePos();
		}
		m_Stamina.UpdatePos();
		m_Pure.UpdatePos();
		m_Active.UpdatePos();
		m_Unique.UpdatePos();
		m_StaminaGauge.UpdatePos();
		m_PureGauge.UpdatePos();
		m_ActiveGauge.UpdatePos();
		m_UniqueGauge.UpdatePos();
	}

	public void Update()
	{
		if (m_Card != null)
		{
			m_Card.UpdateLoading();
		}
	}

	/// <summary>
	/// Shows unit totals plus the guest's values, the guest's contribution on each gauge, and the
	/// unit's share as the bar rate. For example, unit pure 3000 and guest pure 1000 give a
	/// displayed 4000, an added 1000, and a rate of 3000/4000 = 0.75.
	/// </summary>
	public void UpdateGuest(GameStatus.UserMusicGuestList.UserMusicGuest guest)
	{
		// Works on a copy so GetCenterSkill, applied with the unit's centre card, changes only the
		// copy and not the guest's own array.
		var guestparam = new int[guest.m_friend.m_attr_one.Length];
		for(int i = 0; i < guestparam.Length; ++i)
		{
			guestparam[i] = guest.m_friend.m_attr_one[i];
		}
		SkillManager.GetCenterSkill(m_centerCard, guestparam);
			
		int guestStaminaValue = guestparam[4];
		int guestPureValue = guestparam[1];
		int guestActiveValue = guestparam[2];
		int guestUniqueValue = guestparam[3];
			
		int currentStaminaStart = m_StaminaValue + guestStaminaValue;
		int currentPureStart = m_PureValue+guestPureValue;
		int currentActiveStart = m_ActiveValue+guestActiveValue;
		int currentUniqueStart = m_UniqueValue + guestUniqueValue;
			
		m_Stamina.SetNumber(currentStaminaStart);
		
		m_Pure.SetNumber(m_PureValue+guestPureValue); 

		m_Active.SetNumber(m_ActiveValue+guestActiveValue);

		m_Unique.SetNumber(m_UniqueValue+guestUniqueValue);

		m_StaminaGauge.SetAddNumber(guestStaminaValue);
		m_PureGauge.SetAddNumber(guestPureValue);
		m_ActiveGauge.SetAddNumber(guestActiveValue);
		m_UniqueGauge.SetAddNumber(guestUniqueValue);
		
		// A zero or negative total gives a rate of 0 instead of dividing by it.
		m_StaminaGauge.SetBarRate(currentStaminaStart > 0 ? (float)m_StaminaValue / (float)currentStaminaStart : 0);
		m_PureGauge.SetBarRate(currentPureStart > 0 ? (float)m_PureValue / (float)currentPureStart : 0);
		m_ActiveGauge.SetBarRate(currentActiveStart > 0 ? (float)m_ActiveValue / (float)currentActiveStart : 0);
		m_UniqueGauge.SetBarRate(currentUniqueStart > 0 ? (float)m_UniqueValue / (float)currentUniqueStart : 0);
	}

}

/// <summary>
/// Drives the guest strip. It turns swipes inside the mask area into scrolling, then runs a timed
/// snap to a page boundary, and keeps the arrows in step with the current page.
/// </summary>
public class CLiveSelectGuestView
{
	private enum ELocalState
	{
		DEFAULT = 0,
		TRANSITION_PAGE,
	}

	private ELocalState m_LocalState;
	private CSpriteBasePos m_BasePos;
	private CSpriteBaseZ m_BaseZ;
	private CLiveSelectGuestPageViewList	m_PageViewList;
	private CLRArrow						m_LRArrow;
	private	CInputRect						m_InputRectForPageView;
	private	float							m_TotalScrollX;
	private	float							m_BeginScrollX;
	private	float							m_EndScrollX;
	private	float							m_LocalTransitionParseTime;
	private	ELocalState						m_NextLocalState;

	public CLiveSelectGuestView(List<GameStatus.UserMusicGuestList.UserMusicGuest> GuestList, GameStatus.UserCardList cardInfo, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, int ZOrder
		, CGameObjectFactory GameObjectFactory, CNumberSpriteFactory NumberSpriteFactory, CGameObjectReserver GameObjectReserver)
	{
		m_LocalState = ELocalState.DEFAULT;
		m_BasePos = BasePos;
		m_BaseZ = BaseZ;
		// One rectangle serves as both the visible mask and the swipe input area, so swipes only
		// count inside the strip.
		UnityEngine.Rect	MaskRect = new UnityEngine.Rect(0, 170, 1750, 430);
		m_PageViewList = new CLiveSelectGuestPageViewList(GuestList, cardInfo, MaskRect, m_BasePos, m_BaseZ, ZOrder, GameObjectFactory, NumberSpriteFactory, GameObjectReserver);
		m_LRArrow = new CLRArrow(
			new UnityEngine.Vector2(43.0f, 392.0f), 
			new UnityEngine.Vector2(1877, 392), 
			ZOrder + 10, 
			GameObjectFactory, 
			"common_img_arrow");
		m_LRArrow.SetBase(m_BasePos, m_BaseZ);

		m_InputRectForPageView = new CInputRect(MaskRect);
		m_TotalScrollX = 0;
		m_BeginScrollX = 0;
		m_EndScrollX = 0;
		m_LocalTransitionParseTime = 0;
		m_NextLocalState = ELocalState.DEFAULT;
		UpdateShowButton();
	}

	public void Dispose()
	{
		if (m_PageViewList != null)
		{
			m_PageViewList.Dispose();
			m_PageViewList = null;
		}
		if (m_LRArrow != null)
		{
			m_LRArrow.Dispose();
			m_LRArrow = null;
		}
	}

	public void ActiveControl(bool Active)
	{
		m_PageViewList.ActiveControl(Active);
		m_LRArrow.ActiveControl(Active);
	}

	public void ColliderControl(bool Collider)
	{
		m_PageViewList.ColliderControl(Collider);
	}

	public bool IsLoading()
	{
		return m_PageViewList.IsLoading();
	}

	public void UpdatePos()
	{
		m_PageViewList.UpdatePos();
		m_LRArrow.UpdatePos();
	}

	/// <summary>
	/// Order matters: panels handle taps first, and new swipe input is only read in DEFAULT, so a
	/// running snap is not interrupted. The snap then advances before the swipe state is evaluated.
	/// </summary>
	public void Update(CInputState InputState)
	{
		m_PageViewList.Update(InputState);
		switch (m_LocalState)
		{
			case ELocalState.DEFAULT:
				{
					m_InputRectForPageView.Check(InputState);
				}
				break;
		}
		UpdateLocalTransition();
		CheckPageSwipe();
		if (m_LRArrow != null)
		{
			m_LRArrow.UpdateFrame();
		}
	}

	public	int	GetSelectedIndex()
	{
		return m_PageViewList.GetSelectedIndex();
	}

	/// <summary>
	/// While a finger drags, the strip follows the distance reported each frame. Panel colliders
	/// are switched off and input cleared so the drag does not count as a tap.
	/// </summary>
	private void CheckPageSwipe()
	{
		if (m_InputRectForPageView.IsSwiping())
		{
			float ScrollX = m_InputRectForPageView.GetSwipeDistance().x;
			m_TotalScrollX += ScrollX;
			if (m_PageViewList != null)
			{
					m_PageViewList.ColliderControl(false);
					m_PageViewList.ClearInput();
				m_PageViewList.AddScrollX(ScrollX);
				m_PageViewList.UpdatePos();
			}
		}
		else
		{
			// On release after any drag, this picks a target page and starts a snap from the
			// current offset to it.
			if (m_TotalScrollX != 0)
			{
				// Rounds the drag distance to the nearest whole page, with a minimum of 1. A 700
				// px drag gives (700+288)/576 = 1, and a 900 px drag gives 1188/576 = 2.
				int Page = UnityEngine.Mathf.Max(1, (int)(System.Math.Abs(m_TotalScrollX) + 288) / 576);
				// Dragging left, a negative total, moves to higher indices. Drags shorter than 100
				// px in either direction keep the page, and the snap then just eases back to it.
				if (m_TotalScrollX <= -100)
				{
					m_PageViewList.AddPage(+Page);
				}
				else if (m_TotalScrollX >= 100)
				{
					m_PageViewList.AddPage(-Page);
				}
				// The target is read after AddPage has clamped the index, so the animation ends
				// exactly on a valid page.
				m_BeginScrollX = m_PageViewList.GetScrollX();
				m_EndScrollX = m_PageViewList.GetCurrentPagePosX();
				BeginLocalTransition(m_LocalState, ELocalState.TRANSITION_PAGE);
				m_TotalScrollX = 0;
			}
			if (m_PageViewList != null)
			{
				// Taps are re-enabled on every frame without a swipe.
				m_PageViewList.ColliderControl(true);
			}
		}
	}

	/// <summary>
	/// Records the state to return to, enters the transition state, and refreshes the arrows right
	/// away for the page already chosen.
	/// </summary>
	private	void	BeginLocalTransition(ELocalState NextLocalState, ELocalState TransitionState)
	{
		m_LocalTransitionParseTime = 0;
		m_NextLocalState = NextLocalState;
		m_LocalState = TransitionState;
		UpdateShowButton();
	}
	private	void	EndLocalTransition()
	{
		m_LocalState = m_NextLocalState;
		UpdateShowButton();
	}
	private	void	UpdateLocalTransition()
	{
		switch (m_LocalState)
		{
			case ELocalState.TRANSITION_PAGE:
				UpdateLocalTransitionPage();
				break;
		}
	}
	/// <summary>
	/// Eases linearly over 0.3 s of frame time. With begin -300 and end -576, at 0.15 s the offset
	/// is -300 + (-276 × 0.5) = -438.
	/// </summary>
	private	void	UpdateLocalTransitionPage()
	{
		m_LocalTransitionParseTime += UnityEngine.Time.deltaTime;
		float TransitionTime = 0.3f;
		// Once time runs out, the offset is set to the exact end value so the page lines up
		// regardless of frame timing.
		if (m_LocalTransitionParseTime >= TransitionTime)
		{
			m_PageViewList.SetScrollX(m_EndScrollX);
			m_PageViewList.UpdatePos();
			EndLocalTransition();
		}
		else
		{
			float ScrollX = m_BeginScrollX + ((m_EndScrollX - m_BeginScrollX) * (m_LocalTransitionParseTime / TransitionTime));
			m_PageViewList.SetScrollX(ScrollX);
			m_PageViewList.UpdatePos();
		}
	}
	/// <summary>
	/// The left arrow shows when the current page is past 0. The right arrow shows while more pages
	/// lie beyond the three in view; with 5 guests it shows only for index 0 or 1.
	/// </summary>
	private	void	UpdateShowButton()
	{
		m_LRArrow.SetShowLeft((m_PageViewList.GetCurrentPageIndex() > 0));
		m_LRArrow.SetShowRight((m_PageViewList.GetCurrentPageIndex() < (m_PageViewList.GetNumofPage() - 3)));
	}
}
