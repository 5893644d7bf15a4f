/*
 * Builds and runs the popup where the player picks a guest entry. It sorts the guest list, shows
 * it in a scrollable guest view, mirrors the current pick in a unit view, and offers start and
 * cancel buttons. All sprites share one CSpriteBasePos and CSpriteBaseZ, so SetBasePos followed by
 * UpdatePos moves the whole window. The caller runs Update each frame, then polls the tap queries
 * and GetSelectedGuest. While the window is inactive, Update only advances loading, and it
 * switches the window back on once both views finish.
 */
using UnityEngine;
using System.Collections.Generic;
using GameStatus;

public class CLiveSelectGuestWindow
{
	public CLiveSelectGuestWindow(
		int SelectedUnitIndex,
		UserMusicGuestList guestList,
		UserUnitList.UserUnit userUnit,
		UserCardList cardInfo,
		int ZOrder,
		CGameObjectFactory GameObjectFactory,
		CNumberSpriteFactory NumberSpriteFactory)
	{
		m_SelectedUnitIndex = SelectedUnitIndex;
		m_Active = true;
		// The list is sorted once, here. Both m_SelectedGuestIndex and the guest view's selected
		// index point into this sorted copy, not into the caller's list.
		m_SortedGuestList = CreateSortedGuestList(guestList);

		///---------------------------------------------------------------------
		///Base
		///---------------------------------------------------------------------
		this.m_BasePos = new CSpriteBasePos();
		this.m_BaseZ = new CSpriteBaseZ();

		///---------------------------------------------------------------------
		///GameObjectReserver
		///---------------------------------------------------------------------
		this.m_GameObjectReserver = new CGameObjectReserver();
		// Preloads the shared images once. The guest view and the unit view receive this reserver
		// and take their pieces from it, so it must outlive both views.
		this.m_GameObjectReserver.Add("common_img_flame2_base", GameObjectFactory.Create(EAssetGroup.S1000, "common_img_flame2_base"));
		this.m_GameObjectReserver.Add("common_icon_friend", GameObjectFactory.Create(EAssetGroup.S1000, "common_icon_friend"));
		this.m_GameObjectReserver.Add("common_img_stamina", GameObjectFactory.Create(EAssetGroup.S1700, "common_img_stamina"));
		this.m_GameObjectReserver.Add("common_img_type1", GameObjectFactory.Create(EAssetGroup.S1700, "common_img_type1"));
		this.m_GameObjectReserver.Add("common_img_type2", GameObjectFactory.Create(EAssetGroup.S1700, "common_img_type2"));
		this.m_GameObjectReserver.Add("common_img_type3", GameObjectFactory.Create(EAssetGroup.S1700, "common_img_type3"));
		this.m_GameObjectReserver.Add("sm_img_status_gauge_rim", GameObjectFactory.Create(EAssetGroup.S1700, "sm_img_status_gauge_rim"));
		this.m_GameObjectReserver.Add("sm_gauge_status", GameObjectFactory.Create(EAssetGroup.S1700, "sm_gauge_status"));

		///---------------------------------------------------------------------
		///NumberSpriteFactory
		///---------------------------------------------------------------------
		this.m_NumberSpriteFactory = NumberSpriteFactory;

		///---------------------------------------------------------------------
		///LiveStartButton
		///---------------------------------------------------------------------
		this.m_LiveStartButton = new CSprite(
			GameObjectFactory.Create(EAssetGroup.S1000, "sm_btn_livestart"),
			"LiveStartButton",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft,
			new Vector2(1515, 659+45),
			ZOrder + 1,
			1.0f);

		///---------------------------------------------------------------------
		///CancelButton
		///---------------------------------------------------------------------
		this.m_CancelButton = new CSprite(
			GameObjectFactory.Create(EAssetGroup.S1000, "common_btn_cancel"),
			"CancelButton",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft,
			new Vector2(1515, 902),
			ZOrder + 1,
			1.0f);
	
		///---------------------------------------------------------------------
		///GuestView
		///---------------------------------------------------------------------
		this.m_GuestView = new CLiveSelectGuestView(
			m_SortedGuestList,
			cardInfo,
			m_BasePos,
			m_BaseZ,
			ZOrder,
			GameObjectFactory,
			m_NumberSpriteFactory,
			m_GameObjectReserver);

		///---------------------------------------------------------------------
		///Message
		///---------------------------------------------------------------------
		m_messageBG = new CSprite(
			GameObjectFactory.Create(EAssetGroup.S0000, "common_img_flame2_base"),
			"MessageBG",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft,
			new Vector2(960, 135),
			ZOrder,
			1.0f);
		// Stretches the frame with nine-slice to the same 1687x95 box that the message text uses.
		m_messageBG.Set9Slice(new Vector2(1687, 95));
		this.m_message = GameObjectFactory.CreateTextSprite(
			"Message",
			new Vector2(117, 135),
			ZOrder + 1,
			34,
			new Vector2(1687, 95));
		m_message.SetText("協力してもらうゲストさんを選んでください。", 0.0f, true);
		m_message.SetColor(Color.black);
		m_message.SetTextAlignment(TextAnchor.MiddleCenter, false);
		

		///---------------------------------------------------------------------
		///GuestCharacterIcon
		///---------------------------------------------------------------------
		this.m_SelectedGuestIndex = 0;
		this.m_GuestUnitView = new CLiveSelectGuestUnitView(
			userUnit,
			cardInfo,
			ZOrder,
			GameObjectFactory,
			m_NumberSpriteFactory,
			m_GameObjectReserver);
		// Shows the top-sorted guest first. This needs at least one guest, because index 0 is read
		// directly.
		m_GuestUnitView.UpdateGuest(m_SortedGuestList[m_SelectedGuestIndex]);

		// Every child shares one base position and Z, so a later SetBasePos moves them together.
		// The guest view received the same base through its constructor.
		m_LiveStartButton.SetBase(m_BasePos, m_BaseZ);
		m_CancelButton.SetBase(m_BasePos, m_BaseZ);
		m_GuestUnitView.SetBase(m_BasePos, m_BaseZ);
		m_messageBG.SetBase(m_BasePos, m_BaseZ);
		m_message.SetBase(m_BasePos, m_BaseZ);
	}
	
	/// <summary>
	/// Releases the views before the reserver they were built from. Each field is null-checked and
	/// then nulled, so a second call does nothing.
	/// </summary>
	public void Dispose()
	{
		if (m_LiveStartButton != null)
		{
			m_LiveStartButton.Dispose();
			m_LiveStartButton = null;
		}
		if (m_CancelButton != null)
		{
			m_CancelButton.Dispose();
			m_CancelButton = null;
		}
		if (m_GuestView != null)
		{
			m_GuestView.Dispose();
			m_GuestView = null;
		}
		if (m_GuestUnitView != null)
		{
			m_GuestUnitView.Dispose();
			m_GuestUnitView = null;
		}
		// The number factory belongs to the caller, so it is only dropped here, not disposed.
		this.m_NumberSpriteFactory = null;
		if (m_GameObjectReserver != null)
		{
			m_GameObjectReserver.Dispose();
			m_GameObjectReserver = null;
		}

		if (m_message!=null) {
			m_message.Dispose();
			m_message=null;
		}
		if (m_messageBG!=null) {
			m_messageBG.Dispose();
			m_messageBG=null;
		}
	}

	/// <summary>
	/// Shows or hides every part and records the state. Update treats the inactive state as waiting
	/// for loading to finish.
	/// </summary>
	public void ActiveControl(bool Active)
	{
		if (m_LiveStartButton != null)
		{
			m_LiveStartButton.ActiveControl(Active);
		}
		if (m_CancelButton != null)
		{
			m_CancelButton.ActiveControl(Active);
		}
		if (m_GuestView != null)
		{
			m_GuestView.ActiveControl(Active);
		}
		if (m_GuestUnitView != null)
		{
			m_GuestUnitView.ActiveControl(Active);
		}
		if (m_message!= null)
		{
			m_message.ActiveControl(Active);
		}
		if (m_messageBG != null)
		{
			m_messageBG.ActiveControl(Active);
		}
		m_Active = Active;
	}

	/// <summary>
	/// Only the two buttons get collider changes. The guest view still reads input through its own
	/// Update.
	/// </summary>
	public void ColliderControl(bool Collider)
	{
		if (m_LiveStartButton != null)
		{
			m_LiveStartButton.ColliderControl(Collider);
		}
		if (m_CancelButton != null)
		{
			m_CancelButton.ColliderControl(Collider);
		}
	}

	public bool IsActive()
	{
		return m_Active;
	}

	/// <summary>
	/// Reports loading while either the guest view or the unit view is still loading.
	/// </summary>
	public bool IsLoading()
	{
		if (m_GuestView.IsLoading())
		{
			return true;
		}
		if (m_GuestUnitView.IsLoading())
		{
			return true;
		}
		return false;
	}

	public void SetBasePos(Vector2 BasePos)
	{
		m_BasePos.Set(BasePos);
	}

	/// <summary>
	/// Reapplies the shared base to each part. Call this after SetBasePos for the move to show.
	/// </summary>
	public void UpdatePos()
	{
		m_LiveStartButton.UpdatePos();
		m_CancelButton.UpdatePos();
		m_GuestView.UpdatePos();
		m_GuestUnitView.UpdatePos();
		m_message.UpdatePos();
		m_messageBG.UpdatePos();
	}

	public void Update(
		CInputState InputState,
		CGameSceneManager GameSceneManager)
	{
		// While inactive, the views keep loading every frame. Once loading ends, the window
		// switches itself on and falls through to normal input handling in the same frame.
		if (IsActive() == false)
		{
			m_GuestView.Update(InputState);
			m_GuestUnitView.Update();
			if (IsLoading())
			{
				return;
			}
			ActiveControl(true);
		}
		m_LiveStartButton.CheckInput(InputState);
		m_CancelButton.CheckInput(InputState);
		m_GuestView.Update(InputState);
		m_GuestUnitView.Update();

		// The guest view owns the selection. A change plays the tap sound and refreshes the unit
		// view. For example, moving from 0 to 2 shows m_SortedGuestList[2] and stores 2, so the
		// sound plays only once.
		int SelectedIndex = m_GuestView.GetSelectedIndex();
		if (SelectedIndex != m_SelectedGuestIndex)
		{
			GameSceneManager.PlayTapSE();
			m_GuestUnitView.UpdateGuest(m_SortedGuestList[SelectedIndex]);
			m_SelectedGuestIndex = SelectedIndex;

		}
	}

	public bool IsTappedLiveStartButton()
	{
		return m_LiveStartButton.IsTapped();
	}

	public bool IsTappedCancelButton()
	{
		return m_CancelButton.IsTapped();
	}

	public int GetSelectedUnitIndex()
	{
		return m_SelectedUnitIndex;
	}

	/// <summary>
	/// Returns the entry of the sorted list, which matches what the guest view showed at that
	/// index.
	/// </summary>
	public UserMusicGuestList.UserMusicGuest GetSelectedGuest()
	{
		return m_SortedGuestList[m_SelectedGuestIndex];
	}

	/// <summary>
	/// Copies the guests into a new list and sorts it by the sum of each friend's m_attr_one[1],
	/// [2] and [3], highest first; index 0 is not part of the sum. A guest summing 450 comes before
	/// one summing 300. List.Sort is not stable, so guests with equal sums may come out in any
	/// order.
	/// </summary>
	private static List<UserMusicGuestList.UserMusicGuest> CreateSortedGuestList(UserMusicGuestList guestList)
	{
		List<UserMusicGuestList.UserMusicGuest> SortedGuestList = new List<UserMusicGuestList.UserMusicGuest>();
		for (int i = 0; i < guestList.Length; i++)
		{
			SortedGuestList.Add(guestList[i]);
		}
		SortedGuestList.Sort(
			delegate(UserMusicGuestList.UserMusicGuest a, UserMusicGuestList.UserMusicGuest b)
			{
				return
					(b.m_friend.m_attr_one[1] + b.m_friend.m_attr_one[2] + b.m_friend.m_attr_one[3])
					.CompareTo(
					a.m_friend.m_attr_one[1] + a.m_friend.m_attr_one[2] + a.m_friend.m_attr_one[3]);
			} );

		return SortedGuestList;
	}

	/// <summary>
	/// Stored from the constructor and only handed back through GetSelectedUnitIndex.
	/// </summary>
	private int m_SelectedUnitIndex;
	private bool m_Active;
	private List<UserMusicGuestList.UserMusicGuest> m_SortedGuestList;
	private CSpriteBasePos m_BasePos;
	private CSpriteBaseZ m_BaseZ;
	private CGameObjectReserver m_GameObjectReserver;
	private CNumberSpriteFactory m_NumberSpriteFactory;
	private CSprite m_LiveStartButton;
	private CSprite m_CancelButton;
	private CLiveSelectGuestView m_GuestView;
	/// <summary>
	/// Index into m_SortedGuestList of the guest shown in the unit view. It starts at 0.
	/// </summary>
	private int m_SelectedGuestIndex;
	private CLiveSelectGuestUnitView m_GuestUnitView;
	private CSprite m_messageBG;
	private CTextSprite m_message;
};
