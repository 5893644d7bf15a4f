/*
 * Builds one friend entry panel. The panel is a frame 858 by 296 with these parts at fixed offsets
 * inside it: the friend's level, name, main card icon and card level, a short comment, last-login
 * text, and one or two buttons chosen by the view type. The constructor lays out every part once
 * and parents each to MaskSprite. After that the owner moves the group with SetBase and UpdatePos,
 * and feeds the buttons with CheckInput. IsTappedLeftButton or IsTappedRightButton then report
 * taps and hand back the friend record kept since construction. Loading state comes from the
 * character icon alone, and Dispose releases every part.
 */
using UnityEngine;
using Project;
using GameStatus;

public class CFriendView
{
	/// <summary>
	/// The friend record this panel shows, kept so the tap queries can return it to the caller.
	/// </summary>
	GameStatus.FriendCommon m_UserFriend;
	CSprite m_Base;
	CSprite m_Level;
	CNumberSprite m_LevelNumber;
	CTextSprite m_Name;
	CCharacterIcon m_CharacterIcon;
	CSprite m_CardLevel;
	CNumberSprite m_CardLevelNumber;
	CTextSprite m_Comment;
	CTextSprite m_LastLogin;
	CSprite m_LastLoginBase;
	CTextSprite m_LastLoginTime;
	CSprite m_LeftButton;
	CSprite m_RightButton;
	
	/// <summary>
	/// All parts are built and placed immediately. Most sit at ZOrder + 1; the card level digits,
	/// their band, the login time text and the buttons sit one step higher at ZOrder + 2.
	/// </summary>
	public CFriendView(GameObject layer, Vector2 Pos, int ZOrder, CSprite MaskSprite, EFriendViewType FriendViewType, GameStatus.FriendCommon userFriend, CGameObjectFactory GameObjectFactory, CNumberSpriteFactory NumberSpriteFactory, CNumberSpriteFactory LVNumberSpriteFactory, CGameObjectReserver GameObjectReserver)
	{
		m_UserFriend = userFriend;

		// Frame size; the child offsets below are measured against it, so changing it means moving
		// those offsets too.
		Vector2 bgSize = new Vector2(858.0f, 296.0f);

		m_Base = new CSprite(GameObjectReserver.CreateGameObject("common_img_flame3_base"), "Base", layer, Anchor.TopLeft, Vector2.zero, ZOrder);
		m_Base.SetParent(MaskSprite, false);
		m_Base.Set9Slice(bgSize);
		m_Base.SetPos(Pos);
		
		// Origin for every child offset: Pos minus half of bgSize, i.e. (-429, -148). With Pos at
		// (960, 540) this is (531, 392), so the name lands at (745, 428).
		Vector2 windowPos = Pos + new Vector2(-bgSize.x * 0.5f, -bgSize.y * 0.5f);
		
		// フレンドのレベルの帯
		m_Level = new CSprite(GameObjectReserver.CreateGameObject("common_img_lv_w"), "Level", layer, Anchor.TopLeft, Vector2.zero, ZOrder + 1);
		m_Level.SetParent(MaskSprite, false);
		// The band sits at x 43 from the origin and the level digits at x 66, so the digits start
		// 23 units to its right.
		m_Level.SetPos(windowPos + new Vector2(42.5f + 0.5f, 45.0f));
		
		// フレンドのレベル
		m_LevelNumber = GameObjectFactory.CreateNumberSprite(Vector2.zero, ZOrder + 1, CNumberSprite.ECGType.COMMON_NUM, Color.white, 3, 0.9f, MaskSprite, NumberSpriteFactory);
		m_LevelNumber.SetLeftJustified(true);
		m_LevelNumber.SetPos(windowPos + new Vector2(42.5f + 23.5f, 35.0f));
		m_LevelNumber.SetNumber(userFriend.m_lv);
		
		// フレンドの名前
		m_Name = GameObjectFactory.CreateTextSprite("Name", Vector2.zero, ZOrder + 1, 36, new Vector2(512.0f, 48.0f));
		m_Name.SetParent(MaskSprite);
		m_Name.SetPivot(new Vector2(0.0f, 0.5f));
		m_Name.SetPos(windowPos + new Vector2(214.0f, 36.0f));
		// Rich text is off here and for the comment, so the friend's own text is not read as
		// markup.
		m_Name.SetUseRichText(false);
		m_Name.SetText(userFriend.m_name);
		
		// コマアイコン
		m_CharacterIcon = new CCharacterIcon(m_UserFriend.m_mainCard, windowPos + new Vector2(127.0f, 177.0f), ZOrder + 1, 0.9f, null, null, MaskSprite, GameObjectFactory);

		// フレンドの戦力
		m_CardLevelNumber = GameObjectFactory.CreateNumberSprite(Vector2.zero, ZOrder + 2, CNumberSprite.ECGType.COMMON_NUM_CARD_LV, Color.white, 3, 0.9f, MaskSprite, LVNumberSpriteFactory);
		// Right-justified, so the digits end at a fixed x and grow leftward; that is why the band
		// below is placed from the number's left edge.
		m_CardLevelNumber.SetRightJustified(true);
		m_CardLevelNumber.SetPos(windowPos + new Vector2(221.0f, 263.0f));
		m_CardLevelNumber.SetNumber(userFriend.m_mainCardLv);
		
		// フレンドの戦力の帯
		m_CardLevel = new CSprite(GameObjectReserver.CreateGameObject("common_num_card_lv"), "CardLevel", layer, Anchor.TopLeft, Vector2.zero, ZOrder + 2);
		m_CardLevel.SetParent(MaskSprite, false);
		// Needs m_CardLevelNumber created and its number set first: the band goes at offset (-11,
		// 3) from the digits' left edge, so it follows the width of the level shown.
		m_CardLevel.SetPos(m_CardLevelNumber.GetLeftPos() + new Vector2(-11.0f, 3.0f));

		// フレンドのコマント
		m_Comment = GameObjectFactory.CreateTextSprite("Comment", Vector2.zero, ZOrder + 1, 30, new Vector2(600.0f, 42.0f));
		m_Comment.SetParent(MaskSprite);
		m_Comment.SetColor(Color.black);
		m_Comment.SetPivot(new Vector2(0.0f, 0.5f));
		m_Comment.SetPos(windowPos + new Vector2(251.0f, 100.0f));
		m_Comment.SetUseRichText(false);
		// Comments of 20 characters or more are cut to their first 19 plus "...". A 25-character
		// comment shows as 22 characters, and a 20-character one is cut as well; 19 or fewer pass
		// unchanged. m_comment must not be null, since its Length is read.
		m_Comment.SetText(userFriend.m_comment.Length >= 20 ? userFriend.m_comment.Substring(0, 19) + "..." : userFriend.m_comment);
		
		/// 最終ログイン
		m_LastLogin = GameObjectFactory.CreateTextSprite("LastLogin", Vector2.zero, ZOrder + 1, 26, new Vector2(512.0f, 40.0f));
		m_LastLogin.SetParent(MaskSprite);
		m_LastLogin.SetColor(new Color(0.0f / 255.0f, 212.0f / 255.0f, 244.0f / 255.0f));
		m_LastLogin.SetTextAlignment(TextAnchor.MiddleCenter, true);
		m_LastLogin.SetPos(windowPos + new Vector2(591.0f, 146.0f));
		m_LastLogin.SetText("最終ログイン");

		m_LastLoginBase = new CSprite(GameObjectReserver.CreateGameObject("friend_img_login_base"), "LastLoginBase", layer, Anchor.TopLeft, Vector2.zero, ZOrder + 1);
		m_LastLoginBase.SetParent(MaskSprite, false);
		// This backing plate is at ZOrder + 1 and the login time text at ZOrder + 2, so the text
		// is layered over it.
		m_LastLoginBase.SetPos(windowPos + new Vector2(752.0f, (149.0f - 1.0f)));
		
		// フレンドの最終ログイン
		m_LastLoginTime = GameObjectFactory.CreateTextSprite("LastLoginTime", Vector2.zero, ZOrder + 2, 26, new Vector2(512.0f, 40.0f));
		m_LastLoginTime.SetParent(MaskSprite);
		m_LastLoginTime.SetColor(Color.black);
		m_LastLoginTime.SetTextAlignment(TextAnchor.MiddleCenter, true);
		m_LastLoginTime.SetPos(windowPos + new Vector2(751.0f, 149.0f));
		m_LastLoginTime.SetText(userFriend.m_lastLoginText);
		
		// Only pending requests get a left button. For every other type m_LeftButton stays null,
		// which the null checks elsewhere and IsTappedLeftButton allow for.
		if (FriendViewType == EFriendViewType.PENDING)
		{
			m_LeftButton = new CSprite(GameObjectReserver.CreateGameObject("friend_btn_request_apply"), "LeftButton", layer, Anchor.TopLeft, Vector2.zero, ZOrder + 2);
			m_LeftButton.SetParent(MaskSprite, false);
			m_LeftButton.SetPos(windowPos + new Vector2(407.0f, 227.0f));
		}
		
		// Each of the three types gets its own right button graphic at the same spot. Only these
		// three values assign m_RightButton, and the two calls after the switch use it without a
		// check, so FriendViewType must be one of them.
		switch (FriendViewType)
		{
		case EFriendViewType.LIST:
			m_RightButton = new CSprite(GameObjectReserver.CreateGameObject("friend_btn_profile"), "RightCancelButton", layer, Anchor.TopLeft, Vector2.zero, ZOrder + 2);
			break;
		case EFriendViewType.APPLYING:
			m_RightButton = new CSprite(GameObjectReserver.CreateGameObject("friend_btn_request_cancel"), "RightCancelButton", layer, Anchor.TopLeft, Vector2.zero, ZOrder + 2);
			break;
		case EFriendViewType.PENDING:
			m_RightButton = new CSprite(GameObjectReserver.CreateGameObject("friend_btn_request_refusal"), "RightCancelButton", layer, Anchor.TopLeft, Vector2.zero, ZOrder + 2);
			break;
		}
		m_RightButton.SetParent(MaskSprite, false);
		m_RightButton.SetPos(windowPos + new Vector2(670.0f, 227.0f));
	}
	
	/// <summary>
	/// Each part is released and its field nulled, so with the null checks a second call does
	/// nothing.
	/// </summary>
	public void Dispose()
	{
		if (m_Base != null)
		{
			m_Base.Dispose();
			m_Base = null;
		}
		
		if (m_Level != null)
		{
			m_Level.Dispose();
			m_Level = null;
		}
		
		if (m_LevelNumber != null)
		{
			m_LevelNumber.Dispose();
			m_LevelNumber = null;
		}
		
		if (m_Name != null)
		{
			m_Name.Dispose();
			m_Name = null;
		}
		
		if (m_CharacterIcon != null)
		{
			m_CharacterIcon.Dispose();
			m_CharacterIcon = null;
		}
		
		if (m_CardLevel != null)
		{
			m_CardLevel.Dispose();
			m_CardLevel = null;
		}
		
		if (m_CardLevelNumber != null)
		{
			m_CardLevelNumber.Dispose();
			m_CardLevelNumber = null;
		}
		
		if (m_Comment != null)
		{
			m_Comment.Dispose();
			m_Comment = null;
		}
		
		if (m_LastLogin != null)
		{
			m_LastLogin.Dispose();
			m_LastLogin = null;
		}
		
		if (m_LastLoginBase != null)
		{
			m_LastLoginBase.Dispose();
			m_LastLoginBase = null;
		}
		
		if (m_LastLoginTime != null)
		{
			m_LastLoginTime.Dispose();
			m_LastLoginTime = null;
		}

		if (m_LeftButton != null)
		{
			m_LeftButton.Dispose();
			m_LeftButton = null;
		}
		
		if (m_RightButton != null)
		{
			m_RightButton.Dispose();
			m_RightButton = null;
		}
	}
	
	/// <summary>
	/// Every part is null-checked, so this works with the left button absent and after Dispose.
	/// </summary>
	public void ActiveControl(bool Active)
	{
		if (m_Base != null)
		{
			m_Base.ActiveControl(Active);
		}
		
		if (m_Level != null)
		{
			m_Level.ActiveControl(Active);
		}
		
		if (m_LevelNumber != null)
		{
			m_LevelNumber.ActiveControl(Active);
		}
		
		if (m_Name != null)
		{
			m_Name.ActiveControl(Active);
		}
		
		if (m_CharacterIcon != null)
		{
			m_CharacterIcon.ActiveControl(Active);
		}
		
		if (m_CardLevel != null)
		{
			m_CardLevel.ActiveControl(Active);
		}
		
		if (m_CardLevelNumber != null)
		{
			m_CardLevelNumber.ActiveControl(Active);
		}
		
		if (m_Comment != null)
		{
			m_Comment.ActiveControl(Active);
		}
		
		if (m_LastLogin != null)
		{
			m_LastLogin.ActiveControl(Active);
		}
		
		if (m_LastLoginBase != null)
		{
			m_LastLoginBase.ActiveControl(Active);
		}
		
		if (m_LastLoginTime != null)
		{
			m_LastLoginTime.ActiveControl(Active);
		}
		
		if (m_LeftButton != null)
		{
			m_LeftButton.ActiveControl(Active);
		}
		
		if (m_RightButton != null)
		{
			m_RightButton.ActiveControl(Active);
		}
	}

	/// <summary>
	/// Only the two buttons are switched; the other parts are left as they are.
	/// </summary>
	public void ColliderControl(bool Collider)
	{
		if (m_LeftButton != null)
		{
			m_LeftButton.ColliderControl(Collider);
		}

		if (m_RightButton != null)
		{
			m_RightButton.ColliderControl(Collider);
		}
	}

	/// <summary>
	/// Forwards to the character icon, the only part polled for loading. m_CharacterIcon is used
	/// without a check, so this and IsLoading must not run after Dispose.
	/// </summary>
	public void UpdateLoading()
	{
		m_CharacterIcon.UpdateLoading();
	}

	public bool IsLoading()
	{
		return m_CharacterIcon.IsLoading();
	}

	/// <summary>
	/// Gives every part the same base position and Z. Unlike ActiveControl, only the buttons are
	/// null-checked here, so this must not run after Dispose.
	/// </summary>
	public void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ)
	{
		m_Base.SetBase(BasePos, BaseZ);
		m_Level.SetBase(BasePos, BaseZ);
		m_LevelNumber.SetBase(BasePos, BaseZ);
		m_Name.SetBase(BasePos, BaseZ);
		m_CharacterIcon.SetBase(BasePos, BaseZ);
		m_CardLevel.SetBase(BasePos, BaseZ);
		m_CardLevelNumber.SetBase(BasePos, BaseZ);
		m_Comment.SetBase(BasePos, BaseZ);
		m_LastLogin.SetBase(BasePos, BaseZ);
		m_LastLoginBase.SetBase(BasePos, BaseZ);
		m_LastLoginTime.SetBase(BasePos, BaseZ);

		if (m_LeftButton != null)
		{
			m_LeftButton.SetBase(BasePos, BaseZ);
		}

		if (m_RightButton != null)
		{
			m_RightButton.SetBase(BasePos, BaseZ);
		}
	}
	
	/// <summary>
	/// Re-applies every part's position, with the same null rules as SetBase.
	/// </summary>
	public void UpdatePos()
	{
		m_Base.UpdatePos();
		m_Level.UpdatePos();
		m_LevelNumber.UpdatePos();
		m_Name.UpdatePos();
		m_CharacterIcon.UpdatePos();
		m_CardLevel.UpdatePos();
		m_CardLevelNumber.UpdatePos();
		m_Comment.UpdatePos();
		m_LastLogin.UpdatePos();
		m_LastLoginBase.UpdatePos();
		m_LastLoginTime.UpdatePos();
		
		if (m_LeftButton != null)
		{
			m_LeftButton.UpdatePos();
		}
		
		if (m_RightButton != null)
		{
			m_RightButton.UpdatePos();
		}
	}

	/// <summary>
	/// Passes this frame's input to whichever buttons exist.
	/// </summary>
	public void CheckInput(CInputState InputState)
	{
		if (m_LeftButton != null)
		{
			m_LeftButton.CheckInput(InputState, false, null);
		}

		if (m_RightButton != null)
		{
			m_RightButton.CheckInput(InputState, false, null);
		}
	}
	
	/// <summary>
	/// With no left button (every non-pending type) this returns false and leaves userFriend
	/// untouched. Otherwise userFriend is overwritten with the stored friend even when the result
	/// is false, so callers should use it only on true.
	/// </summary>
	public bool IsTappedLeftButton(ref GameStatus.FriendCommon userFriend)
	{
		if(m_LeftButton == null)
		{
			return false;
		}

		userFriend = m_UserFriend;

		return m_LeftButton.IsTapped();
	}

	/// <summary>
	/// Same contract as IsTappedLeftButton, for the right button that the three handled view types
	/// create.
	/// </summary>
	public bool IsTappedRightButton(ref GameStatus.FriendCommon userFriend)
	{
		if(m_RightButton == null)
		{
			return false;
		}

		userFriend = m_UserFriend;

		return m_RightButton.IsTapped();
	}
}
