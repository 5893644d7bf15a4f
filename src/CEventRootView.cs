/*
 * Builds the event summary panel. It shows a framed base, the event's start and end period, the
 * player's total points and rank, then either the next individual reward or a closed-event
 * message, and five buttons. Every part hangs off a private CSpriteBasePos whose parent is the
 * caller's base, so SetOriginPos moves the whole panel and UpdatePos pushes the new origin into
 * each part. Callers drive it through ColliderControl, CheckInput and the IsTapped queries, and
 * call Dispose at the end. After Dispose the other methods reach null fields and must not run.
 */
using UnityEngine;
using System;
using Project;
using GameStatus;

public class CEventRootView
{
	//==========================================================

	public CEventRootView(GameStatus.BaseEventList.BaseEvent ev, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory)
	{
		// An event that is no longer holding takes the expired branch below, and that branch fixes
		// which optional fields exist for the life of the object.
		Boolean ExpiredPeriod = !(ev.IsHolding());

		//=========

		m_BasePos = new CSpriteBasePos();
		// Parenting to the caller's base makes every child position relative to this view's own
		// origin, which SetOriginPos later moves.
		m_BasePos.SetParent(BasePos);

		//=========

		m_Base = GameObjectFactory.CreateUISprite("common_img_flame2_base", "EventBase", new Vector2(1277.0f, 416.0f), ZOrder);
		m_Base.SetBase(m_BasePos, BaseZ);
		// 9-slicing stretches the frame to 1250x428 without distorting its border regions.
		m_Base.Set9Slice(new Vector2(1250.0f, 428.0f));

		m_TimeSpanTag = new CEventTag("開催期間", new Vector2(957.0f, 235.0f), ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory);

		m_TimeSpanText = GameObjectFactory.CreateTextSprite("EventTimeSpanText", new Vector2(676.0f, 318.0f), ZOrder + 1, 36, new Vector2(565.0f, 84.0f));
		m_TimeSpanText.SetBase(m_BasePos, BaseZ);
		m_TimeSpanText.SetColor(Color.black);
		// Start and end times are formatted to year-to-minute precision and joined by a wave dash
		// and a newline, so the period fills two lines of the 84-pixel-high box.
		m_TimeSpanText.SetText(String.Format("{0}～\n{1}", TimeUtil.GetStringTime(ev.m_startTime, TimeUtil.DateType.SetYMDHM), TimeUtil.GetStringTime(ev.m_lastTime, TimeUtil.DateType.SetYMDHM)));

		m_RecordTag = new CEventTag("成績", new Vector2(957.0f, 416.0f), ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory);

		//=========

		m_SumPtText = GameObjectFactory.CreateTextSprite("SumPtText", new Vector2(676.0f, 489.0f), ZOrder + 1, 36, new Vector2(565.0f, 42.0f));
		m_SumPtText.SetBase(m_BasePos, BaseZ);
		m_SumPtText.SetColor(Color.black);
		m_SumPtText.SetText("累計pt");

		// The number is created at zero and only placed after SetBase and right-justification are
		// set. Its digits line up against a fixed position at x 1202.
		m_SumPtNumber = GameObjectFactory.CreateNumberSprite(Vector2.zero, ZOrder + 2, CNumberSprite.ECGType.COMMON_NUM, Color.black, 7, 0.58f);
		m_SumPtNumber.SetBase(m_BasePos, BaseZ);
		m_SumPtNumber.SetRightJustified(true);
		m_SumPtNumber.SetPos(new Vector2(1202.0f, 487.0f));
		m_SumPtNumber.SetNumber(ev.GetPoint());

		// The unit label shares the total-points row but is right-aligned in the same 565-wide
		// box, so it sits at the row's right end while the title sits at the left.
		m_PtText = GameObjectFactory.CreateTextSprite("PtText", new Vector2(676.0f, 490.0f), ZOrder + 1, 30, new Vector2(565.0f, 40.0f));
		m_PtText.SetBase(m_BasePos, BaseZ);
		m_PtText.SetColor(Color.black);
		m_PtText.SetTextAlignment(TextAnchor.MiddleRight);
		m_PtText.SetText("pt");

		m_RankingText = GameObjectFactory.CreateTextSprite("RankingText", new Vector2(676.0f, 550.0f), ZOrder + 1, 36, new Vector2(565.0f, 42.0f));
		m_RankingText.SetBase(m_BasePos, BaseZ);
		m_RankingText.SetColor(Color.black);
		m_RankingText.SetText("順位");

		// A ranking number of zero is treated as unranked. No number sprite is made,
		// m_RankingNumber stays null, and the unit text shows a dash placeholder instead. That
		// null is why ActiveControl and UpdatePos test this field.
		String RankingUnitStr = "位";
		if (ev.GetUserRankingNo() != 0)
		{
			m_RankingNumber = GameObjectFactory.CreateNumberSprite(Vector2.zero, ZOrder + 2, CNumberSprite.ECGType.COMMON_NUM, Color.black, 9, 0.58f);
			m_RankingNumber.SetBase(m_BasePos, BaseZ);
			m_RankingNumber.SetRightJustified(true);
			m_RankingNumber.SetPos(new Vector2(1202.0f, 549.0f));
			m_RankingNumber.SetNumber(ev.GetUserRankingNo());
		}
		else
		{
			RankingUnitStr = "---- 位";
		}

		m_RankingUnitText = GameObjectFactory.CreateTextSprite("RankingUnitText", new Vector2(676.0f, 550.0f), ZOrder + 1, 30, new Vector2(565.0f, 40.0f));
		m_RankingUnitText.SetBase(m_BasePos, BaseZ);
		m_RankingUnitText.SetColor(Color.black);
		m_RankingUnitText.SetTextAlignment(TextAnchor.MiddleRight);
		m_RankingUnitText.SetText(RankingUnitStr);

		//=========

		if (ExpiredPeriod)
		{
			// Expired events keep the reward tag and reward item null and show only the message
			// text. The holding branch does the opposite, so exactly one of the two groups exists.
			m_NextRewardTag = null;
			m_NextRewardItem = null;

			m_ExpiredText = GameObjectFactory.CreateTextSprite("ExpiredText", new Vector2(1260.0f, 413.0f), ZOrder + 1, 40, new Vector2(632.0f, 400.0f));
			m_ExpiredText.SetBase(m_BasePos, BaseZ);
			m_ExpiredText.SetColor(Color.black);

			// Best fit with a size ceiling of 40 lets long messages shrink to fit the 632x400 box
			// instead of overflowing it.
			m_ExpiredText.SetBestFit(true);
			m_ExpiredText.SetMaxSize(40);

			// The two checks are independent, not else-if. When both are true, the second message
			// and its centred alignment replace the first; when neither is true, no text is set
			// here.
			if (ev.IsAggregate())
			{
				m_ExpiredText.SetTextAlignment(TextAnchor.MiddleLeft);
				// The aggregation message embeds the expected result time, formatted
				// month-to-minute.
				m_ExpiredText.SetText(string.Format("イベントの結果を集計しています。\n集計完了予定：{0}頃\nランキング報酬はプレゼントに送られます。", TimeUtil.GetStringTime(ev.m_resultTime, TimeUtil.DateType.MDHM)));
			}
			if (ev.IsResulting())
			{
				m_ExpiredText.SetTextAlignment(TextAnchor.MiddleCenter);
				m_ExpiredText.SetText("イベントは終了しました。");
			}
		}
		else
		{
			Int32 RestPoint = 0;
			GameStatus.ItemTypeInfo Item = null;
			// GetNextReward fills RestPoint and Item through ref. They start at 0 and null, which
			// are the values passed on if the call doesn't assign them.
			CEventMainView.GetNextReward(ev, BaseEventRewardList.BaseEventReward.Type.Individual, ref RestPoint, ref Item);

			// Whether a reward item exists is passed to the rest tag as a flag, while the item
			// view is built even when Item is null.
			m_NextRewardTag = new CEventRestTag("次の報酬", RestPoint, (Item != null), new Vector2(1597.0f, 235.0f), ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory);
			m_NextRewardItem = new CEventRewardItem(Item, new Vector2(1356.0f, 324.0f), ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory);
			m_ExpiredText = null;
		}

		//=========

		m_RewardButton = GameObjectFactory.CreateUISprite("ms_btn_reward", "RewardButton", new Vector2(727.0f, 725.0f), ZOrder + 1);
		m_RewardButton.SetBase(m_BasePos, BaseZ);

		m_RankButton = GameObjectFactory.CreateUISprite("ms_btn_ranking", "RankButton", new Vector2(925.0f, 725.0f), ZOrder + 1);
		m_RankButton.SetBase(m_BasePos, BaseZ);

		m_RuleButton = GameObjectFactory.CreateUISprite("event_btn_rule", "RuleButton", new Vector2(1123.0f, 725.0f), ZOrder + 1);
		m_RuleButton.SetBase(m_BasePos, BaseZ);

		m_StoryListButton = GameObjectFactory.CreateUISprite("event_btn_storylist", "StoryListButton", new Vector2(1362.0f, 743.0f), ZOrder + 1);
		// The story list button is shrunk to 80% of its sprite size before it is attached to the
		// base.
		m_StoryListButton.SetSize(m_StoryListButton.GetSize() * 0.8f);
		m_StoryListButton.SetBase(m_BasePos, BaseZ);

		m_ToLiveButton = GameObjectFactory.CreateUISprite("event_btn_live", "ToLiveButton", new Vector2(1716.0f, 743.0f), ZOrder + 1);
		m_ToLiveButton.SetBase(m_BasePos, BaseZ);

		//=========
	}

	//==========================================================

	public void Dispose()
	{
		// Parts are released roughly in reverse order of creation. Each one is guarded and then
		// nulled, so a second Dispose call does nothing.
		if (m_ToLiveButton != null)
		{
			m_ToLiveButton.Dispose();
			m_ToLiveButton = null;
		}
		if (m_RuleButton != null)
		{
			m_RuleButton.Dispose();
			m_RuleButton = null;
		}
		if (m_RankButton != null)
		{
			m_RankButton.Dispose();
			m_RankButton = null;
		}
		if (m_RewardButton != null)
		{
			m_RewardButton.Dispose();
			m_RewardButton = null;
		}
		if (m_StoryListButton != null)
		{
			m_StoryListButton.Dispose();
			m_StoryListButton = null;
		}

		if (m_ExpiredText != null)
		{
			m_ExpiredText.Dispose();
			m_ExpiredText = null;
		}
		if (m_NextRewardItem != null)
		{
			m_NextRewardItem.Dispose();
			m_NextRewardItem = null;
		}
		if (m_NextRewardTag != null)
		{
			m_NextRewardTag.Dispose();
			m_NextRewardTag = null;
		}

		if (m_RankingUnitText != null)
		{
			m_RankingUnitText.Dispose();
			m_RankingUnitText = null;
		}
		if (m_RankingNumber != null)
		{
			m_RankingNumber.Dispose();
			m_RankingNumber = null;
		}
		if (m_RankingText != null)
		{
			m_RankingText.Dispose();
			m_RankingText = null;
		}
		if (m_PtText != null)
		{
			m_PtText.Dispose();
			m_PtText = null;
		}
		if (m_SumPtNumber != null)
		{
			m_SumPtNumber.Dispose();
			m_SumPtNumber = null;
		}
		if (m_SumPtText != null)
		{
			m_SumPtText.Dispose();
			m_SumPtText = null;
		}

		if (m_RecordTag != null)
		{
			m_RecordTag.Dispose();
			m_RecordTag = null;
		}
		if (m_TimeSpanText != null)
		{
			m_TimeSpanText.Dispose();
			m_TimeSpanText = null;
		}
		if (m_TimeSpanTag != null)
		{
			m_TimeSpanTag.Dispose();
			m_TimeSpanTag = null;
		}
		if (m_Base != null)
		{
			m_Base.Dispose();
			m_Base = null;
		}
	}

	/// <summary>
	/// Parts that always exist are called without a null check. Only the ranking number and the
	/// reward-or-expired groups can be null from construction.
	/// </summary>
	public void ActiveControl(Boolean Active)
	{
		m_Base.ActiveControl(Active);
		m_TimeSpanTag.ActiveControl(Active);
		m_TimeSpanText.ActiveControl(Active);
		m_RecordTag.ActiveControl(Active);
		m_SumPtText.ActiveControl(Active);
		m_SumPtNumber.ActiveControl(Active);
		m_PtText.ActiveControl(Active);
		m_RankingText.ActiveControl(Active);
		if (m_RankingNumber != null) m_RankingNumber.ActiveControl(Active);
		m_RankingUnitText.ActiveControl(Active);
		if (m_NextRewardTag != null) m_NextRewardTag.ActiveControl(Active);
		if (m_NextRewardItem != null) m_NextRewardItem.ActiveControl(Active);
		if (m_ExpiredText != null) m_ExpiredText.ActiveControl(Active);
		m_RewardButton.ActiveControl(Active);
		m_RankButton.ActiveControl(Active);
		m_RuleButton.ActiveControl(Active);
		m_StoryListButton.ActiveControl(Active);
		m_ToLiveButton.ActiveControl(Active);
	}

	/// <summary>
	/// Only the five buttons have colliders to toggle; the labels and numbers are display-only.
	/// </summary>
	public void ColliderControl(Boolean Collider)
	{
		m_RewardButton.ColliderControl(Collider);
		m_RankButton.ColliderControl(Collider);
		m_RuleButton.ColliderControl(Collider);
		m_StoryListButton.ColliderControl(Collider);
		m_ToLiveButton.ColliderControl(Collider);
	}

	/// <summary>
	/// Input goes only to the five buttons, and the IsTapped methods below read back each button's
	/// IsTapped result.
	/// </summary>
	public void CheckInput(CInputState InputState)
	{
		m_RewardButton.CheckInput(InputState, false);
		m_RankButton.CheckInput(InputState, false);
		m_RuleButton.CheckInput(InputState, false);
		m_StoryListButton.CheckInput(InputState, false);
		m_ToLiveButton.CheckInput(InputState, false);
	}

	//==========================================================

	public Boolean IsTappedRewardButton()
	{
		return m_RewardButton.IsTapped();
	}

	public Boolean IsTappedRankButton()
	{
		return m_RankButton.IsTapped();
	}

	public Boolean IsTappedRuleButton()
	{
		return m_RuleButton.IsTapped();
	}

	public Boolean IsTappedToLiveButton()
	{
		return m_ToLiveButton.IsTapped();
	}

	public Boolean IsTappedStoryListButton()
	{
		return m_StoryListButton.IsTapped();
	}

	//==========================================================

	public void SetOriginPos(Vector2 Pos)
	{
		// The base is set first and UpdatePos follows, so every part picks up the new origin.
		m_BasePos.Set(Pos);
		this.UpdatePos();
	}

	//==========================================================

	public void UpdatePos()
	{
		m_Base.UpdatePos();
		m_TimeSpanTag.UpdatePos();
		m_TimeSpanText.UpdatePos();
		m_RecordTag.UpdatePos();
		m_SumPtText.UpdatePos();
		m_SumPtNumber.UpdatePos();
		m_PtText.UpdatePos();
		m_RankingText.UpdatePos();
		if (m_RankingNumber != null) m_RankingNumber.UpdatePos();
		m_RankingUnitText.UpdatePos();
		if (m_NextRewardTag != null) m_NextRewardTag.UpdatePos();
		if (m_NextRewardItem != null) m_NextRewardItem.UpdatePos();
		if (m_ExpiredText != null) m_ExpiredText.UpdatePos();
		m_RewardButton.UpdatePos();
		m_RankButton.UpdatePos();
		m_RuleButton.UpdatePos();
		m_StoryListButton.UpdatePos();
		m_ToLiveButton.UpdatePos();
	}

	//==========================================================

	CSpriteBasePos m_BasePos;
	CSprite m_Base;
	CEventTag m_TimeSpanTag;
	CTextSprite m_TimeSpanText;
	CEventTag m_RecordTag;
	CTextSprite m_SumPtText;
	CNumberSprite m_SumPtNumber;
	CTextSprite m_PtText;
	CTextSprite m_RankingText;
	/// <summary>
	/// Null when the event reported a ranking of zero.
	/// </summary>
	CNumberSprite m_RankingNumber;
	CTextSprite m_RankingUnitText;
	/// <summary>
	/// Null for expired events, together with m_NextRewardItem.
	/// </summary>
	CEventRestTag m_NextRewardTag;
	CEventRewardItem m_NextRewardItem;
	/// <summary>
	/// Null for events that are still holding.
	/// </summary>
	CTextSprite m_ExpiredText;
	CSprite m_RewardButton;
	CSprite m_RankButton;
	CSprite m_RuleButton;
	CSprite m_ToLiveButton;
	CSprite m_StoryListButton;
}
