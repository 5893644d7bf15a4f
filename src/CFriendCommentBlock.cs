/*
 * Draws one row of a scrollable friend comment log. The row holds a sender icon, who-to-whom names
 * with an arrow, a speech bubble with the comment clipped to 20 characters, a short date and a
 * divider, all over a tappable backing sprite. The layout flips on whether the player sent the
 * entry; this is decided once in the constructor and stored as per-part offsets. SetScrollY adds
 * those offsets to the row origin plus the scroll amount, and UpdatePos pushes positions through
 * the shared base. Tapping the backing reports the entry's friend id through IsTappedFriend.
 */
using UnityEngine;
using System;
using GameStatus;
using Project;
using Canvas = Project.Unity.Scene.Canvas;

public class CFriendCommentBlock : CScrollBlock
{
	//==========================================================

	public CFriendCommentBlock(Vector2 Pos, int ZOrder, UserTalklogList.UserTalklog CommentData, CSprite Mask, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, Vector2 BlockSize, CGameObjectFactory GameObjectFactory, CGameObjectReserver GameObjectReserver)
	{
		m_CommentData = CommentData;
		// An entry of type Transmission is the player's own post, and every mirrored offset below
		// is picked from this flag.
		Boolean SelfPost = (m_CommentData.m_type == TalkType.Transmission);

		// The row starts active, so a first ActiveControl(true) returns early and touches no part.
		m_Active = true;
		m_OriginPos = Pos;
		// The tap backing sits at the origin plus half the block size; for example, a 1440x224
		// block gives an offset of (720, 112).
		m_BaseToTopPos = BlockSize * 0.5f;
		// Self posts put the sender icon at the left (x 101) and friend posts mirror it to the
		// right (x 1340). The name and arrow offsets set here are the self-post values, and friend
		// posts recompute them further down.
		m_SendCharacterIconPos = new Vector2(SelfPost ? 101.0f : 1340.0f, 112.0f);
		m_YourNameTextPos = new Vector2(341.0f, 65.0f);
		m_ArrowPos = new Vector2(470.0f, 65.0f);
		m_ReciveCharcterPos = new Vector2(537.0f, 65.0f);
		m_FriendNameTextPos = new Vector2(570.0f, 65.0f);
		m_CommentBasePos = new Vector2(SelfPost ? 656.0f : 786.0f, 140.0f);
		m_CommentPos = new Vector2(SelfPost ? 268.0f : 358.0f, 140.0f);
		m_DatePos = new Vector2(SelfPost ? 1118.0f : 311.0f, 161.0f);
		m_BorderLinePos = new Vector2(720.0f, 220.0f);

		FriendCommon Friend = m_CommentData.m_friend;
		CardInfo CardData = null;

		// The sender card is the player's main card for self posts and the friend's main card
		// otherwise. It stays null when the friend is unknown, and then no sender icon is built.
		if (SelfPost)
		{
			CardData = GameData.inst.m_userCommon.m_mainCard;
		}
		else if (Friend != null)
		{
			CardData = Friend.m_mainCard;
		}

		//-----

		m_BaseToTap = new CTapSprite(BlockSize, Anchor.TopLeft, ZOrder, GameObjectFactory, Mask, BasePos, BaseZ, GameObjectReserver);

		if (CardData != null)
		{
			m_SendCharacterIcon = new CCharacterIcon(CardData, Pos + new Vector2(76.0f, 90.0f), ZOrder + 1, 0.7f, null, null, Mask, GameObjectFactory);
		}
		else
		{
			m_SendCharacterIcon = null;
		}

		m_YourNameText = GameObjectFactory.CreateTextSprite("YourComment", Vector2.zero, ZOrder + 1, 30, new Vector2(256.0f, 40.0f));
		m_YourNameText.SetParent(Mask);
		m_YourNameText.SetTextAlignment(TextAnchor.MiddleCenter, true);
		m_YourNameText.SetColor(Color.black);
		m_YourNameText.SetText(SelfPost ? "あなたの発言" : "あなた");

		// Several parts are created at zero. The arrow's position set just below is replaced
		// whenever SetScrollY applies the stored offsets.
		m_Arrow = new CSprite(GameObjectReserver.CreateGameObject("friend_img_arrow"), "Arrow", Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder, 1.0f);
		m_Arrow.SetParent(Mask, false);
		m_Arrow.SetPos(Pos + new Vector2(76.0f, 90.0f));

		if (!SelfPost)
		{
			// A negative x scale mirrors the arrow for friend posts, so it points the other way.
			m_Arrow.SetLocalScale(new Vector2(-1.0f, 1.0f));
		}

		//-----

		if (SelfPost && (Friend != null))
		{
			// A small recipient icon appears only for self posts with a known friend.
			m_ReceiveCharacterIcon = new CCharacterIcon(Friend.m_mainCard, Vector2.zero, ZOrder + 1, 0.25f, null, null, Mask, GameObjectFactory);
		}
		else
		{
			m_ReceiveCharacterIcon = null;
		}

		m_FriendNameText = GameObjectFactory.CreateTextSprite("NameText", Vector2.zero, ZOrder + 1, 30, new Vector2(512.0f, 40.0f));
		m_FriendNameText.SetParent(Mask);
		m_FriendNameText.SetTextAlignment(TextAnchor.MiddleLeft, true);
		m_FriendNameText.SetColor(Color.black);
		// Rich text is off for the friend name and the comment, so markup characters in
		// player-written text show literally.
		m_FriendNameText.SetUseRichText(false);

		if (Friend != null)
		{
			m_FriendNameText.SetText(m_CommentData.m_friend.m_name + "さん");
		}
		else
		{
			m_FriendNameText.SetText("（不明なユーザー）");
		}

		//-----

		if (!SelfPost)
		{
			// For friend posts the name row is laid out right to left from x 1181, using fitted
			// widths. For example, a name 200 wide and an arrow 40 wide put the name at 981 and
			// the arrow at 981 + (-20 + 20) = 981. A 100-wide your-name text then lands at 981 + 0
			// - 50 = 931.
			m_YourNameText.FitRect();
			m_FriendNameText.FitRect();

			m_FriendNameTextPos = new Vector2(1181.0f - m_FriendNameText.GetSize().x, 65.0f);
			m_ArrowPos = m_FriendNameTextPos + new Vector2((-20.0f + m_Arrow.GetSize().x * 0.5f), 0.0f);
			m_YourNameTextPos = m_ArrowPos + new Vector2((-20.0f + m_Arrow.GetSize().x * 0.5f) - (m_YourNameText.GetSize().x * 0.5f), 0.0f);
		}

		//-----

		String CommentBaseName = SelfPost ? "friend_img_bubble_me" : "friend_img_bubble_you";
		m_CommentBase = new CSprite(GameObjectReserver.CreateGameObject(CommentBaseName), "CommentBase", Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1.0f);
		m_CommentBase.SetParent(Mask, false);
		// The bubble is stretched to 880 wide through 9-slice while keeping its sprite height; the
		// divider below does the same at 1441.
		m_CommentBase.Set9Slice(new Vector2(880.0f, m_CommentBase.GetSize().y));

		m_Comment = GameObjectFactory.CreateTextSprite("Comment", Vector2.zero, ZOrder + 2, 40, new Vector2(810.0f, 40.0f));
		m_Comment.SetParent(Mask);
		m_Comment.SetColor(Color.black);
		m_Comment.SetTextAlignment(TextAnchor.MiddleLeft, false);
		// A left-middle pivot with overflow on means the single line grows rightward from
		// m_CommentPos without wrapping. The 20-character clip keeps its length bounded.
		m_Comment.SetPivot(new Vector2(0.0f, 0.5f));
		m_Comment.SetHorizontalOverflow(HorizontalWrapMode.Overflow);
		m_Comment.SetUseRichText(false);
		m_Comment.SetText(GetClippedCommentText());

		m_Date = GameObjectFactory.CreateTextSprite("Date", Vector2.zero, ZOrder + 2, 24, new Vector2(256.0f, 24.0f));
		m_Date.SetParent(Mask);
		m_Date.SetColor(new Color(0.0f, 0.6196079f, 0.7137255f));
		// Self-post dates grow right from their left edge at x 1118. Friend-post dates use pivot x
		// 1, so x 311 marks their right edge.
		m_Date.SetPivot(new Vector2(SelfPost ? 0.0f : 1.0f, 0.5f));
		m_Date.SetTextAlignment(TextAnchor.MiddleLeft, false);
		m_Date.SetText(GetDateText());

		m_BorderLine = new CSprite(GameObjectReserver.CreateGameObject("common_img_hr"), "BorderLine", Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1.0f);
		m_BorderLine.SetParent(Mask, false);
		m_BorderLine.Set9Slice(new Vector2(1441.0f, m_BorderLine.GetSize().y));
		m_BorderLine.SetPos(Pos + m_BorderLinePos);

		//-----

		if (m_SendCharacterIcon != null)
		{
			// Base and Z are attached only after every part exists. The icons may be null, so each
			// call is guarded.
			m_SendCharacterIcon.SetBase(BasePos, BaseZ);
		}
		if (m_YourNameText != null)
		{
			m_YourNameText.SetBase(BasePos, BaseZ);
		}
		if (m_Arrow != null)
		{
			m_Arrow.SetBase(BasePos, BaseZ);
		}
		if (m_ReceiveCharacterIcon != null)
		{
			m_ReceiveCharacterIcon.SetBase(BasePos, BaseZ);
		}
		if (m_FriendNameText != null)
		{
			m_FriendNameText.SetBase(BasePos, BaseZ);
		}
		if (m_CommentBase != null)
		{
			m_CommentBase.SetBase(BasePos, BaseZ);
		}
		if (m_Comment != null)
		{
			m_Comment.SetBase(BasePos, BaseZ);
		}
		if (m_Date != null)
		{
			m_Date.SetBase(BasePos, BaseZ);
		}
		if (m_BorderLine != null)
		{
			m_BorderLine.SetBase(BasePos, BaseZ);
		}
	}

	//==========================================================

	public override void Dispose(CSpriteObserver SpriteObserver)
	{
		if (m_BaseToTap != null)
		{
			m_BaseToTap.Dispose();
			m_BaseToTap = null;
		}
		if (m_SendCharacterIcon != null)
		{
			m_SendCharacterIcon.Dispose(null);
			m_SendCharacterIcon = null;
		}
		if (m_YourNameText != null)
		{
			m_YourNameText.Dispose();
			m_YourNameText = null;
		}
		if (m_Arrow != null)
		{
			m_Arrow.Dispose();
			m_Arrow = null;
		}
		if (m_ReceiveCharacterIcon != null)
		{
			m_ReceiveCharacterIcon.Dispose(null);
			m_ReceiveCharacterIcon = null;
		}
		if (m_FriendNameText != null)
		{
			m_FriendNameText.Dispose();
			m_FriendNameText = null;
		}
		if (m_CommentBase != null)
		{
			m_CommentBase.Dispose();
			m_CommentBase = null;
		}
		if (m_Comment != null)
		{
			m_Comment.Dispose();
			m_Comment = null;
		}
		if (m_Date != null)
		{
			m_Date.Dispose();
			m_Date = null;
		}
		if (m_BorderLine != null)
		{
			m_BorderLine.Dispose();
			m_BorderLine = null;
		}
	}

	/// <summary>
	/// Skips all work when the requested state equals the cached one, so m_Active must mirror the
	/// parts' real state.
	/// </summary>
	public override void ActiveControl(Boolean Active)
	{
		if (m_Active == Active)
		{
			return;
		}

		if (m_BaseToTap != null) m_BaseToTap.ActiveControl(Active);
		if (m_SendCharacterIcon != null) m_SendCharacterIcon.ActiveControl(Active);
		if (m_YourNameText != null) m_YourNameText.ActiveControl(Active);
		if (m_Arrow != null) m_Arrow.ActiveControl(Active);
		if (m_ReceiveCharacterIcon != null) m_ReceiveCharacterIcon.ActiveControl(Active);
		if (m_FriendNameText != null) m_FriendNameText.ActiveControl(Active);
		if (m_CommentBase != null) m_CommentBase.ActiveControl(Active);
		if (m_Comment != null) m_Comment.ActiveControl(Active);
		if (m_Date != null) m_Date.ActiveControl(Active);
		if (m_BorderLine != null) m_BorderLine.ActiveControl(Active);

		m_Active = Active;
	}

	/// <summary>
	/// Only the tap backing takes colliders and input; the other parts are visual.
	/// </summary>
	public override void ColliderControl(Boolean Collider)
	{
		if (m_BaseToTap != null) m_BaseToTap.ColliderControl(Collider);
	}

	/// <summary>
	/// The character icons are the only parts with loading work, so this call is forwarded to them
	/// while they exist.
	/// </summary>
	public override void UpdateLoading()
	{
		if (m_SendCharacterIcon != null) m_SendCharacterIcon.UpdateLoading();
		if (m_ReceiveCharacterIcon != null) m_ReceiveCharacterIcon.UpdateLoading();
	}

	//==========================================================

	public override void SetScrollY(float ScrollY)
	{
		// Each part lands at the row origin plus its stored offset plus the vertical scroll.
		// FriendNameText, Comment and BorderLine are made unconditionally in the constructor and
		// are called without a null check, so this must not run after Dispose.
		Vector2 ScrollPos = new Vector2(0.0f, ScrollY);

		if (m_BaseToTap != null) m_BaseToTap.SetPos(m_OriginPos + m_BaseToTopPos + ScrollPos);
		if (m_SendCharacterIcon != null) m_SendCharacterIcon.SetPos(m_OriginPos + m_SendCharacterIconPos + ScrollPos);
		if (m_YourNameText != null) m_YourNameText.SetPos(m_OriginPos + m_YourNameTextPos + ScrollPos);
		if (m_Arrow != null) m_Arrow.SetPos(m_OriginPos + m_ArrowPos + ScrollPos);
		if (m_ReceiveCharacterIcon != null) m_ReceiveCharacterIcon.SetPos(m_OriginPos + m_ReciveCharcterPos + ScrollPos);
		m_FriendNameText.SetPos(m_OriginPos + m_FriendNameTextPos + ScrollPos);
		if (m_CommentBase != null) m_CommentBase.SetPos(m_OriginPos + m_CommentBasePos + ScrollPos);
		m_Comment.SetPos(m_OriginPos + m_CommentPos + ScrollPos);
		if (m_Date != null) m_Date.SetPos(m_OriginPos + m_DatePos + ScrollPos);
		m_BorderLine.SetPos(m_OriginPos + m_BorderLinePos + ScrollPos);
	}

	public override void UpdatePos()
	{
		if (m_BaseToTap != null) m_BaseToTap.UpdatePos();
		if (m_SendCharacterIcon != null) m_SendCharacterIcon.UpdatePos();
		if (m_YourNameText != null) m_YourNameText.UpdatePos();
		if (m_Arrow != null) m_Arrow.UpdatePos();
		if (m_ReceiveCharacterIcon != null) m_ReceiveCharacterIcon.UpdatePos();
		if (m_FriendNameText != null) m_FriendNameText.UpdatePos();
		if (m_CommentBase != null) m_CommentBase.UpdatePos();
		if (m_Comment != null) m_Comment.UpdatePos();
		if (m_Date != null) m_Date.UpdatePos();
		if (m_BorderLine != null) m_BorderLine.UpdatePos();
	}

	public override void CheckInput(CInputState InputState)
	{
		if (m_BaseToTap != null) m_BaseToTap.CheckInput(InputState, true);
	}

	public override void ClearInput()
	{
		if (m_BaseToTap != null) m_BaseToTap.ClearInput();
	}

	//==========================================================

	public Boolean IsTappedFriend(ref Int64 FriendID)
	{
		// FriendID is written only when the backing reports a tap; otherwise the caller's value is
		// left unchanged. The id comes from the comment data even when its friend object is null.
		if (m_BaseToTap == null)
		{
			return false;
		}
		if (!m_BaseToTap.IsTapped())
		{
			return false;
		}
		FriendID = m_CommentData.m_friendid;
		return true;
	}

	//==========================================================

	String GetDateText()
	{
		// Both values are decimal-packed, and each field is a two-digit group taken by division
		// and modulo 100. For m_time 134502, Hour is 13, Min is 45 and the seconds group is
		// dropped. From m_date, Year keeps only the last two digits of its group.
		Int32 Year = (m_CommentData.m_date / 10000) % 100;
		Int32 Mon = (m_CommentData.m_date / 100) % 100;
		Int32 Day = (m_CommentData.m_date / 1) % 100;
		Int32 Hour = (m_CommentData.m_time / 10000) % 100;
		Int32 Min = (m_CommentData.m_time / 100) % 100;
		// Produces YY/MM/DD HH:mm, with every field zero-padded to two digits.
		return String.Format("{0:D2}/{1:D2}/{2:D2} {3:D2}:{4:D2}", Year, Mon, Day, Hour, Min);
	}

	String GetClippedCommentText()
	{
		String CommentText = m_CommentData.m_comment;
		// Comments of up to 20 characters pass through unchanged. Longer ones keep the first 19
		// and add an ellipsis, so a 25-character comment becomes 19 characters plus the ellipsis,
		// 20 in all.
		Int32 CharNum = 20;

		if (CommentText.Length <= CharNum)
		{
			return CommentText;
		}
		else
		{
			return CommentText.Substring(0, (CharNum - 1)) + "…";
		}
	}

	//==========================================================

	UserTalklogList.UserTalklog m_CommentData;
	/// <summary>
	/// Cached state that ActiveControl reads to skip redundant calls.
	/// </summary>
	Boolean m_Active;
	/// <summary>
	/// Row origin; SetScrollY adds the per-part offsets below to it.
	/// </summary>
	Vector2 m_OriginPos;
	Vector2 m_BaseToTopPos;
	/// <summary>
	/// Per-part offsets from the row origin, chosen in the constructor by post direction.
	/// </summary>
	Vector2 m_SendCharacterIconPos;
	Vector2 m_YourNameTextPos;
	Vector2 m_ArrowPos;
	Vector2 m_ReciveCharcterPos;
	Vector2 m_FriendNameTextPos;
	Vector2 m_CommentBasePos;
	Vector2 m_CommentPos;
	Vector2 m_DatePos;
	Vector2 m_BorderLinePos;
	CTapSprite m_BaseToTap;
	CCharacterIcon m_SendCharacterIcon;
	CTextSprite m_YourNameText;
	CSprite m_Arrow;
	CCharacterIcon m_ReceiveCharacterIcon;
	CTextSprite m_FriendNameText;
	CSprite m_CommentBase;
	CTextSprite m_Comment;
	CTextSprite m_Date;
	CSprite m_BorderLine;
}
