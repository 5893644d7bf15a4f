/*
 * Builds one row of a scrolling ranking list: the friend's character icon, rank, name, level and
 * score, plus a divider line. Every sprite hangs under an empty parent sprite attached to the
 * list's mask, so SetScrollY moves the row by repositioning that parent and the icon. Ranks 1 to 3
 * use a preloaded rank image from the shared reserver; other ranks draw a right-justified number
 * with a mark. Only rows that are not the player's own get a tap area, and that area feeds
 * CheckInput, ClearInput, ColliderControl and IsTappedFriend.
 */
using UnityEngine;
using GameStatus;

public class CLiveSelectRankingBlock : CScrollBlock
{
	public CLiveSelectRankingBlock(
		UserRankingList.UserRanking userRanking,
		UserCardList cardInfo,
		int RankNumber,
		Vector2 Pos,
		int ZOrder,
		CSprite Mask,
		CSpriteBasePos BasePos,
		CSpriteBaseZ BaseZ,
		Vector2 BlockSize,
		CGameObjectFactory GameObjectFactory,
		CNumberSpriteFactory NumberSpriteFactory,
		CGameObjectReserver GameObjectReserver)
	{
		m_UserRanking = userRanking;
		// True only for ranks 1 to 3. It picks the rank image over a number, and the offset (1338,
		// 92) over (1370, 124).
		bool NoFitGirl = userRanking.m_rankingNo >= 1 && userRanking.m_rankingNo <= 3;
		///---------------------------------------------------------------------
		m_Active = false;
		// Pos is the row's unscrolled top-left. SetScrollY adds the scroll to it for the character
		// icon.
		m_OriginPos = Pos;

		///---------------------------------------------------------------------
		m_BaseToTapPos = new Vector2(BlockSize.x * 0.5f, BlockSize.y * 0.5f);
		m_CharacterIconPos = new Vector2(90, 83);
		m_RankPos = NoFitGirl ? new Vector2(1338, 92) : new Vector2(1370, 124);
		m_NameTextPos = new Vector2(226, 46);
		m_LevelPos = new Vector2(826, 46);
		m_PointNumberPos = new Vector2(694, 124);
		// The pt label sits to the right of the score: (694, 124) + (55, 15) = (749, 139).
		m_PtPos = m_PointNumberPos + new Vector2(55, 15);
		///---------------------------------------------------------------------
		///ParentForScroll
		///---------------------------------------------------------------------
		m_Mask = Mask;
		// Empty parent for the row's parts, placed at zero under the mask so the children keep
		// their row positions until a scroll moves it.
		m_DummyForScroll = CSprite.CreateEmpty(
			"ParentForScroll",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft,
			Vector2.zero,
			ZOrder,
			1.0f);
		m_DummyForScroll.SetParent(Mask, false);
		m_DummyForScroll.SetPos(Vector2.zero);
		///---------------------------------------------------------------------
		///BaseToTap
		///---------------------------------------------------------------------
		if (!m_UserRanking.isMy())
		{
			// The player's own row gets no tap area. Every input method then skips that row, and
			// IsTappedFriend always returns false for it.
			m_BaseToTap = new CTapSprite(
				BlockSize,
				Project.Anchor.TopLeft,
				ZOrder + 3,
				GameObjectFactory,
				m_DummyForScroll,
				null,
				null,
				GameObjectReserver);
			m_BaseToTap.SetPos(Pos + m_BaseToTapPos);
		}
		///---------------------------------------------------------------------
		///CCharacterIcon
		///---------------------------------------------------------------------
		m_CharacterIcon = new CCharacterIcon(
			userRanking.m_friend.m_mainCard,
			Pos + m_CharacterIconPos,
			ZOrder + 2,
			0.8f,
			null,
			null,
			m_DummyForScroll,
			GameObjectFactory);
		///---------------------------------------------------------------------
		///Rank
		///--------------------------------------------------------------------
		if (NoFitGirl)
		{
			// The image name is built from the rank. Only ranks 1 to 3 reach this branch, and the
			// reserver must already hold ms_img_rank1 to ms_img_rank3.
			m_Rank = new CSprite(
				GameObjectReserver.CreateGameObject(
					string.Format("ms_img_rank{0}", userRanking.m_rankingNo)),
				"Rank",
				Project.Unity.Scene.Canvas.Layer1,
				Project.Anchor.TopLeft,
				Vector2.zero,
				ZOrder + 2,
				1.0f);
			m_Rank.SetParent(m_DummyForScroll, false);
			m_Rank.SetPos(Pos + m_RankPos);
			m_RankNumber =null;
			m_RankMark =null;
		}
		else
		{
			m_Rank = null;

			// Any other rank, including 0 or a negative value, takes this branch and draws
			// m_rankingNo as a right-justified number at m_RankPos.
			m_RankNumber = GameObjectFactory.CreateNumberSprite(
				Vector2.zero,
				ZOrder + 2,
				CNumberSprite.ECGType.RESULT_NUM_L,
				Color.black,
				9,
				1.0f,
				m_DummyForScroll,
				NumberSpriteFactory);
			m_RankNumber.SetRightJustified(true);
			m_RankNumber.SetNumber(userRanking.m_rankingNo);
			m_RankNumber.SetPos(Pos + m_RankPos);

			///順位表示
			m_RankMark = GameObjectFactory.CreateUISprite(
				"ms_ranking_txt_i",
				"RankMark",
				Vector2.zero,
				ZOrder + 2
				);
			m_RankMark.SetParent(m_DummyForScroll, false);
			m_RankMark.SetPos(Pos + new Vector2(1375+21, 130));
			
		}
		///---------------------------------------------------------------------
		///Name
		///---------------------------------------------------------------------
		m_NameText = GameObjectFactory.CreateTextSprite(
			"NameText",
			Vector2.zero,
			ZOrder + 2,
			40,
			new Vector2(768, 40));
		m_NameText.SetParent(m_DummyForScroll);
		m_NameText.SetTextAlignment(TextAnchor.MiddleLeft, true);
		m_NameText.SetPos(Pos + m_NameTextPos);
		m_NameText.SetColor(Color.black);
		// Rich text is turned off for the name text, so tags inside the name are not interpreted.
		m_NameText.SetUseRichText(false);
		m_NameText.SetText(userRanking.m_friend.m_name, 0.0f, true);
		///---------------------------------------------------------------------
		///Level
		///---------------------------------------------------------------------
		m_Level = GameObjectFactory.CreateTextSprite(
			"Level",
			Vector2.zero,
			ZOrder + 2,
			40,
			new Vector2(256, 40));
		m_Level.SetParent(m_DummyForScroll);
		m_Level.SetTextAlignment(TextAnchor.MiddleLeft, true);
		m_Level.SetPos(Pos + m_LevelPos);
		m_Level.SetColor(Color.black);
		m_Level.SetText(
			string.Format("Ｌｖ．{0}", userRanking.m_friend.m_lv),
			0.0f,
			true);
		///---------------------------------------------------------------------
		///Point
		///---------------------------------------------------------------------
		m_PointNumber = GameObjectFactory.CreateNumberSprite(
			Vector2.zero,
			ZOrder + 2,
			CNumberSprite.ECGType.COMMON_NUM,
			Color.black,
			9,
			1.0f,
			m_DummyForScroll,
			NumberSpriteFactory);
		// Fixed width and right justification keep the score digits aligned at the same x across
		// rows.
		m_PointNumber.SetFixedWidth(true);
		m_PointNumber.SetRightJustified(true);
		m_PointNumber.SetNumber(userRanking.m_score);
		m_PointNumber.SetPos(Pos + m_PointNumberPos);

		m_Pt = new CSprite(
			GameObjectReserver.CreateGameObject("ms_img_pt"),
			"Pt",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft,
			Vector2.zero,
			ZOrder + 2,
			1.0f);
		m_Pt.SetParent(m_DummyForScroll, false);
		m_Pt.SetColor(Color.black);
		m_Pt.SetPos(Pos + m_PtPos);
		///---------------------------------------------------------------------
		///BorderLine
		///---------------------------------------------------------------------
		m_BorderLine = new CSprite(
			GameObjectReserver.CreateGameObject("common_img_hr"),
			"BorderLine",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft,
			Vector2.zero,
			ZOrder + 2,
			1.0f);
		m_BorderLine.SetParent(m_DummyForScroll, false);
		// Stretches the divider to the full 1440 row width while keeping the image's own height.
		m_BorderLine.Set9Slice(new Vector2(1440, m_BorderLine.GetSize().y));
		m_BorderLine.SetPos(Pos + new Vector2(720, 179));
	}

	/// <summary>
	/// Releases each child before m_DummyForScroll, the parent they hang under. The mask comes from
	/// the list, so it is only dropped. The null checks let a second call pass.
	/// </summary>
	public override void Dispose(CSpriteObserver SpriteObserver)
	{
		///---------------------------------------------------------------------
		///BaseToTap
		///---------------------------------------------------------------------
		if (m_BaseToTap != null)
		{
			m_BaseToTap.Dispose();
			m_BaseToTap = null;
		}
		///---------------------------------------------------------------------
		///CCharacterIcon
		///---------------------------------------------------------------------
		if (m_CharacterIcon != null)
		{
			m_CharacterIcon.Dispose(null);
			m_CharacterIcon = null;
		}
		///---------------------------------------------------------------------
		///Rank
		///---------------------------------------------------------------------
		if (m_Rank != null)
		{
			m_Rank.Dispose();
			m_Rank = null;
		}
		if (m_RankNumber != null)
		{
			m_RankNumber.Dispose();
			m_RankNumber = null;
		}
		if (m_RankMark != null)
		{
			m_RankMark.Dispose();
			m_RankMark = null;
		}
		///---------------------------------------------------------------------
		///Name
		///---------------------------------------------------------------------
		if (m_NameText != null)
		{
			m_NameText.Dispose();
			m_NameText = null;
		}
		///---------------------------------------------------------------------
		///Level
		///---------------------------------------------------------------------
		if (m_Level != null)
		{
			m_Level.Dispose();
			m_Level = null;
		}
		///---------------------------------------------------------------------
		///Point
		///---------------------------------------------------------------------
		if (m_PointNumber != null)
		{
			m_PointNumber.Dispose();
			m_PointNumber = null;
		}
		if (m_Pt != null)
		{
			m_Pt.Dispose();
			m_Pt = null;
		}
		///---------------------------------------------------------------------
		///BorderLine
		///---------------------------------------------------------------------
		if (m_BorderLine != null)
		{
			m_BorderLine.Dispose();
			m_BorderLine = null;
		}
		///---------------------------------------------------------------------
		///ParentForScroll
		///---------------------------------------------------------------------
		if (m_DummyForScroll != null)
		{
			m_DummyForScroll.Dispose();
			m_DummyForScroll = null;
		}
		m_Mask = null;
	}

	/// <summary>
	/// Skips the work when the state would not change. m_Active starts false, so a first call with
	/// false does nothing. The scroll parent itself is never toggled here.
	/// </summary>
	public override void ActiveControl(bool Active)
	{
		if (m_Active == Active)
		{
			return;
		}

		if (m_BaseToTap != null)
		{
			m_BaseToTap.ActiveControl(Active);
		}
		if (m_CharacterIcon != null)
		{
			m_CharacterIcon.ActiveControl(Active);
		}
		if (m_Rank != null)
		{
			m_Rank.ActiveControl(Active);
		}
		if (m_RankNumber != null)
		{
			m_RankNumber.ActiveControl(Active);
		}
		if (m_RankMark != null)
		{
			m_RankMark.ActiveControl(Active);
		}
		if (m_NameText != null)
		{
			m_NameText.ActiveControl(Active);
		}
		if (m_Level != null)
		{
			m_Level.ActiveControl(Active);
		}
		if (m_PointNumber != null)
		{
			m_PointNumber.ActiveControl(Active);
		}
		if (m_Pt != null)
		{
			m_Pt.ActiveControl(Active);
		}
		if (m_BorderLine != null)
		{
			m_BorderLine.ActiveControl(Active);
		}

		m_Active = Active;
	}

	/// <summary>
	/// Only the tap area has a collider, and own rows have none.
	/// </summary>
	public override void ColliderControl(bool Collider)
	{
		if (m_BaseToTap != null)
		{
			m_BaseToTap.ColliderControl(Collider);
		}
	}

	public override void UpdateLoading()
	{
		if (m_CharacterIcon != null)
		{
			m_CharacterIcon.UpdateLoading();
		}
	}

	/// <summary>
	/// Only the character icon is checked, so the row counts as loading until the icon finishes.
	/// </summary>
	public override bool IsLoading()
	{
		if (m_CharacterIcon != null && m_CharacterIcon.IsLoading())
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Moves the scroll parent to (0, ScrollY) and places the icon at its unscrolled position plus
	/// the scroll. For example, origin (240, 350), icon offset (90, 83) and scroll -188 give (330,
	/// 245).
	/// </summary>
	public override void SetScrollY(float ScrollY)
	{
		Vector2 TotalScroll = new Vector2(0.0f, ScrollY);
		m_DummyForScroll.SetPos(new Vector2(0.0f, ScrollY));
		if (m_CharacterIcon != null)
		{
			m_CharacterIcon.SetPos(m_OriginPos + m_CharacterIconPos + TotalScroll);
		}
	}

	public override void UpdatePos()
	{
		//通信中はBlockListはUpdatePosを呼ばないが
		//常に表示は更新されている必要があるため
		//UpdatePos内では親の移動値(SetScrollY)に依存した処理を記述しないこと
	}

	public override void CheckInput(CInputState InputState)
	{
		if (m_BaseToTap != null)
		{
			// Forwards the input, together with the mask, to the tap area. Rows without a tap area
			// ignore input.
			m_BaseToTap.CheckInput(InputState, true, m_Mask);
		}
	}

	public override void ClearInput()
	{
		if (m_BaseToTap != null)
		{
			m_BaseToTap.ClearInput();
		}
	}

	/// <summary>
	/// Writes FriendID only when this row's tap area reports a tap. Otherwise the ref value is left
	/// unchanged and false is returned.
	/// </summary>
	public bool IsTappedFriend(ref System.Int64 FriendID)
	{
		if (m_BaseToTap == null)
		{
			return false;
		}

		if (m_BaseToTap.IsTapped() == false)
		{
			return false;
		}

		FriendID = m_UserRanking.m_friendid;
		return true;

	}

	/// <summary>
	/// The ranking entry this row draws. It is kept for isMy and for the friend ID on a tap.
	/// </summary>
	private UserRankingList.UserRanking m_UserRanking;
	private bool m_Active;
	private Vector2 m_OriginPos;
	private Vector2 m_BaseToTapPos;
	private Vector2 m_CharacterIconPos;
	private Vector2 m_RankPos;
	private Vector2 m_NameTextPos;
	private Vector2 m_LevelPos;
	private Vector2 m_PointNumberPos;
	private Vector2 m_PtPos;
	private CSprite m_Mask;
	private CSprite m_DummyForScroll;
	private CTapSprite m_BaseToTap;
	private CCharacterIcon m_CharacterIcon;
	private CSprite m_Rank;
	private CNumberSprite m_RankNumber;
	private CSprite m_RankMark;
	private CTextSprite m_NameText;
	private CTextSprite m_Level;
	private CNumberSprite m_PointNumber;
	private CSprite m_Pt;
	private CSprite m_BorderLine;
};
