/*
 * Builds the summary panel for one event: a framed base, a holding-period block, a record block
 * with two fraction counters, either a next-reward block or an ended-event message, a latest-story
 * block and four image buttons. The constructor creates every sprite and attaches it to a private
 * position node chained to the caller's node. The later methods pass calls on to those sprites:
 * ActiveControl and UpdatePos go to all of them, while ColliderControl, CheckInput and the
 * IsTapped queries go to the four buttons only. The expired state is read once at construction,
 * and Dispose releases everything.
 */
using UnityEngine;
using System.IO;

public class CEventConfidenceUpRootView
{
	/// <summary>
	/// Own position node, parented to the caller's node, so SetOriginPos can move this panel
	/// without changing the parent.
	/// </summary>
	private CSpriteBasePos m_BasePos;

	private CSprite m_Base;

	private CEventTag m_TimeSpanTag;
	private CTextSprite m_TimeSpanText;

	private CEventTag m_RecordTag;
	private CTextSprite m_ConfidenceText;
	private CFractionSprite m_ConfidenceNumber;
	private CTextSprite m_OpenedStoryText;
	private CFractionSprite m_OpenedStoryNumber;

	/// <summary>
	/// Only one constructor branch fills these three fields: either the next-reward pair or
	/// m_ExpiredText. The other side stays null, which is why later methods null-check only these
	/// three.
	/// </summary>
	private CEventRestTag m_NextRewardTag;
	private CEventRewardItem m_NextRewardItem;

	private CTextSprite m_ExpiredText;

	private CEventTag m_LatestStoryTag;
	private CSprite m_LatestStoryBase;
	private CTextSprite m_LatestStoryText;

	private CSprite m_RewardButton;
	private CSprite m_RuleButton;
	private CSprite m_StoryListButton;
	private CSprite m_ToLiveButton;

	public CEventConfidenceUpRootView(GameStatus.BaseEventList.BaseEvent ev, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory)
	{
		// Evaluated only here, so a view built while the event is held keeps its reward block
		// until the view is rebuilt.
		bool expired = !ev.IsHolding();
		
		m_BasePos = new CSpriteBasePos();
		m_BasePos.SetParent(BasePos);

		// The base sits at ZOrder, and every other part uses ZOrder + 1 or + 2 so it is ordered
		// above the frame.
		m_Base = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "common_img_flame2_base"), "EventBase", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2(1277.0f, 416.0f), ZOrder, 1.0f);
		m_Base.SetBase(m_BasePos, BaseZ);
		m_Base.Set9Slice(new Vector2(1250.0f, 428.0f));

		m_TimeSpanTag = new CEventTag("開催期間", new Vector2(957.0f, 235.0f), ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory, true);

		m_TimeSpanText = GameObjectFactory.CreateTextSprite("EventTimeSpanText", new Vector2(676.0f, 318.0f), ZOrder + 1, 36, new Vector2(565.0f, 84.0f));
		m_TimeSpanText.SetBase(m_BasePos, BaseZ);
		m_TimeSpanText.SetColor(Color.black);
		// The start and end times go on two lines, with a wave dash after the first, both
		// formatted with the SetYMDHM date type.
		m_TimeSpanText.SetText(
			string.Format("{0}～\n{1}",
				TimeUtil.GetStringTime(ev.m_startTime, TimeUtil.DateType.SetYMDHM),
				TimeUtil.GetStringTime(ev.m_lastTime, TimeUtil.DateType.SetYMDHM)),
			0.0f, true);

		m_RecordTag = new CEventTag("成績", new Vector2(957.0f, 416.0f), ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory, true);

		m_ConfidenceText = GameObjectFactory.CreateTextSprite("ConfidenceText", new Vector2(676.0f, 489.0f), ZOrder + 1, 36, new Vector2(768.0f, 42.0f));
		m_ConfidenceText.SetBase(m_BasePos, BaseZ);
		m_ConfidenceText.SetColor(Color.black);
		m_ConfidenceText.SetText("友好度", 0.0f, true);

		// Placed at ZOrder + 2, one step above the label text. Right-justified at x 1202 so the
		// right edges of both counters line up whatever their digit count.
		m_ConfidenceNumber = new CFractionSprite(Vector2.zero, ZOrder + 2, GameObjectFactory, CNumberSprite.ECGType.COMMON_NUM, "common_num_slash_exp", Color.black, 5, 0.58f);
		m_ConfidenceNumber.SetBase(m_BasePos, BaseZ);
		m_ConfidenceNumber.SetRightJustified(true);
		m_ConfidenceNumber.SetPos(new Vector2(1202.0f, 487.0f));
		// Numerator and denominator are fixed at 99999 here, and no method in this class changes
		// them afterwards.
		m_ConfidenceNumber.SetNumerator(99999);
		m_ConfidenceNumber.SetDenominator(99999);

		m_OpenedStoryText = GameObjectFactory.CreateTextSprite("OpenedStoryText", new Vector2(676.0f, 550.0f), ZOrder + 1, 36, new Vector2(768.0f, 42.0f));
		m_OpenedStoryText.SetBase(m_BasePos, BaseZ);
		m_OpenedStoryText.SetColor(Color.black);
		m_OpenedStoryText.SetText("解放ストーリー", 0.0f, true);

		m_OpenedStoryNumber = new CFractionSprite(Vector2.zero, ZOrder + 2, GameObjectFactory, CNumberSprite.ECGType.COMMON_NUM, "common_num_slash_exp", Color.black, 2, 0.58f);
		m_OpenedStoryNumber.SetBase(m_BasePos, BaseZ);
		m_OpenedStoryNumber.SetRightJustified(true);
		m_OpenedStoryNumber.SetPos(new Vector2(1202.0f, 549.0f));
		// Fixed at 99/99 in the same way, and also never updated by this class.
		m_OpenedStoryNumber.SetNumerator(99);
		m_OpenedStoryNumber.SetDenominator(99);

		if (expired == false)
		{
			// Defaults passed by ref. If GetNextReward does not assign them, the tag gets amount 0
			// and a false flag, and the reward item gets null.
			int necessaryAmount = 0;
			GameStatus.ItemTypeInfo reward = null;

			CEventMainView.GetNextReward(ev, GameStatus.BaseEventRewardList.BaseEventReward.Type.Individual, ref necessaryAmount, ref reward);

			// The tag receives the amount plus whether a reward object was found, while the item
			// below receives the reward itself, which may be null.
			m_NextRewardTag = new CEventRestTag("次の報酬", necessaryAmount, reward != null, new Vector2(1597.0f, 235.0f), ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory, 36);
			m_NextRewardItem = new CEventRewardItem(reward, new Vector2(1356.0f, 324.0f), ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory, null);
			// Set explicitly so that Dispose, ActiveControl and UpdatePos skip the ended-event
			// message in this branch.
			m_ExpiredText = null;
		}
		else
		{
			m_NextRewardTag = null;
			m_NextRewardItem = null;
			m_ExpiredText = GameObjectFactory.CreateTextSprite("ExpiredText", new Vector2(1260.0f, 413.0f), ZOrder + 1, 40, new Vector2(632.0f, 400.0f));
			m_ExpiredText.SetBase(m_BasePos, BaseZ);
			m_ExpiredText.SetColor(Color.black);
			// Best fit is capped at 40, the size the text was created with, inside a 632 by 400
			// box.
			m_ExpiredText.SetBestFit(true);
			m_ExpiredText.SetMaxSize(40);
			// The two checks are independent. If both IsAggregate and IsResulting hold, the second
			// text and centre alignment overwrite the first; if neither holds, no text is set
			// here.
			if (ev.IsAggregate())
			{
				m_ExpiredText.SetTextAlignment(TextAnchor.MiddleLeft, false);
				m_ExpiredText.SetText(
					string.Format("イベントの結果を集計しています。\n集計完了予定：{0}頃\nランキング報酬はプレゼントに送られます。",
						TimeUtil.GetStringTime(ev.m_resultTime, TimeUtil.DateType.MDHM)),
					0.0f, true);
			}
			if (ev.IsResulting())
			{
				m_ExpiredText.SetTextAlignment(TextAnchor.MiddleCenter, false);
				m_ExpiredText.SetText("イベントは終了しました。", 0.0f, true);
			}
		}

		m_LatestStoryTag = new CEventTag("最新ストーリー", new Vector2(1597.0f, 416.0f), ZOrder + 1, m_BasePos, BaseZ, GameObjectFactory, false);

		m_LatestStoryBase = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "common_img_flame"), "LatestStoryBase", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2(1597.0f, 506.0f), ZOrder + 1, 1.0f);
		m_LatestStoryBase.SetBase(m_BasePos, BaseZ);
		m_LatestStoryBase.Set9Slice(new Vector2(560.0f, 70.0f));

		m_LatestStoryText = GameObjectFactory.CreateTextSprite("LatestStoryText", new Vector2(1333.0f, 505.0f), ZOrder + 2, 36, new Vector2(768.0f, 42.0f));
		m_LatestStoryText.SetBase(m_BasePos, BaseZ);
		m_LatestStoryText.SetColor(Color.black);
		// The story title is a fixed string that this class never replaces.
		m_LatestStoryText.SetText("１話：はじめまして！", 0.0f, true);

		m_RewardButton = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "ms_btn_reward"), "RewardButton", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2(727.0f, 725.0f), ZOrder + 1, 1.0f);
		m_RewardButton.SetBase(m_BasePos, BaseZ);

		m_RuleButton = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "event_btn_rule"), "RuleButton", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2(925.0f, 725.0f), ZOrder + 1, 1.0f);
		m_RuleButton.SetBase(m_BasePos, BaseZ);

		m_StoryListButton = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "event_btn_storylist"), "StoryListButton", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2(1296.0f, 743.0f), ZOrder + 1, 1.0f);
		m_StoryListButton.SetBase(m_BasePos, BaseZ);

		m_ToLiveButton = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "event_btn_live"), "ToLiveButton", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2(1716.0f, 743.0f), ZOrder + 1, 1.0f);
		m_ToLiveButton.SetBase(m_BasePos, BaseZ);
	}
	
	/// <summary>
	/// Releases sprites in reverse creation order and nulls each field, so a second call does
	/// nothing. After this, ActiveControl, UpdatePos and the button methods would hit null
	/// references.
	/// </summary>
	public void Dispose()
	{
		if (m_ToLiveButton != null)
		{
			m_ToLiveButton.Dispose();
			m_ToLiveButton = null;
		}

		if (m_StoryListButton != null)
		{
			m_StoryListButton.Dispose();
			m_StoryListButton = null;
		}

		if (m_RuleButton != null)
		{
			m_RuleButton.Dispose();
			m_RuleButton = null;
		}

		if (m_RewardButton != null)
		{
			m_RewardButton.Dispose();
			m_RewardButton = null;
		}

		if (m_LatestStoryText != null)
		{
			m_LatestStoryText.Dispose();
			m_LatestStoryText = null;
		}

		if (m_LatestStoryBase != null)
		{
			m_LatestStoryBase.Dispose();
			m_LatestStoryBase = null;
		}

		if (m_LatestStoryTag != null)
		{
			m_LatestStoryTag.Dispose();
			m_LatestStoryTag = null;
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

		if (m_OpenedStoryNumber != null)
		{
			m_OpenedStoryNumber.Dispose();
			m_OpenedStoryNumber = null;
		}

		if (m_OpenedStoryText != null)
		{
			m_OpenedStoryText.Dispose();
			m_OpenedStoryText = null;
		}

		if (m_ConfidenceNumber != null)
		{
			m_ConfidenceNumber.Dispose();
			m_ConfidenceNumber = null;
		}

		if (m_ConfidenceText != null)
		{
			m_ConfidenceText.Dispose();
			m_ConfidenceText = null;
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
	/// Fields filled in both branches are called unconditionally, so this is only valid between
	/// construction and Dispose. The three branch-dependent fields are skipped when null.
	/// </summary>
	public void ActiveControl(bool Active)
	{
		m_Base.ActiveControl(Active);
		m_TimeSpanTag.ActiveControl(Active);
		m_TimeSpanText.ActiveControl(Active);
		m_RecordTag.ActiveControl(Active);
		m_ConfidenceText.ActiveControl(Active);
		m_ConfidenceNumber.ActiveControl(Active);
		m_OpenedStoryText.ActiveControl(Active);
		m_OpenedStoryNumber.ActiveControl(Active);
		if (m_NextRewardTag != null)
		{
			m_NextRewardTag.ActiveControl(Active);
		}
		if (m_NextRewardItem != null)
		{
			m_NextRewardItem.ActiveControl(Active);
		}
		if (m_ExpiredText != null)
		{
			m_ExpiredText.ActiveControl(Active);
		}
		m_LatestStoryTag.ActiveControl(Active);
		m_LatestStoryBase.ActiveControl(Active);
		m_LatestStoryText.ActiveControl(Active);
		m_RewardButton.ActiveControl(Active);
		m_RuleButton.ActiveControl(Active);
		m_StoryListButton.ActiveControl(Active);
		m_ToLiveButton.ActiveControl(Active);
	}

	/// <summary>
	/// Only the four buttons get collider and input calls; labels, tags, counters and the reward
	/// item receive none from this class.
	/// </summary>
	public void ColliderControl(bool Collider)
	{
		m_RewardButton.ColliderControl(Collider);
		m_RuleButton.ColliderControl(Collider);
		m_StoryListButton.ColliderControl(Collider);
		m_ToLiveButton.ColliderControl(Collider);
	}

	public void CheckInput(CInputState InputState)
	{
		m_RewardButton.CheckInput(InputState);
		m_RuleButton.CheckInput(InputState);
		m_StoryListButton.CheckInput(InputState);
		m_ToLiveButton.CheckInput(InputState);
	}

	/// <summary>
	/// Each query returns the button's own tapped state. CheckInput is what passes input to the
	/// buttons, so the result reflects whatever CheckInput last fed them.
	/// </summary>
	public bool IsTappedRewardButton()
	{
		return m_RewardButton.IsTapped();
	}

	public bool IsTappedRuleButton()
	{
		return m_RuleButton.IsTapped();
	}

	public bool IsTappedStoryListButton()
	{
		return m_StoryListButton.IsTapped();
	}

	public bool IsTappedToLiveButton()
	{
		return m_ToLiveButton.IsTapped();
	}

	/// <summary>
	/// Moves the private node, then UpdatePos makes every sprite attached to it through SetBase
	/// refresh its position.
	/// </summary>
	public void SetOriginPos(Vector2 Pos)
	{
		m_BasePos.Set(Pos);
		UpdatePos();
	}

	public void UpdatePos()
	{
		m_Base.UpdatePos();
		m_TimeSpanTag.UpdatePos();
		m_TimeSpanText.UpdatePos();
		m_RecordTag.UpdatePos();
		m_ConfidenceText.UpdatePos();
		m_ConfidenceNumber.UpdatePos();
		m_OpenedStoryText.UpdatePos();
		m_OpenedStoryNumber.UpdatePos();
		if (m_NextRewardTag != null)
		{
			m_NextRewardTag.UpdatePos();
		}
		if (m_NextRewardItem != null)
		{
			m_NextRewardItem.UpdatePos();
		}
		if (m_ExpiredText != null)
		{
			m_ExpiredText.UpdatePos();
		}
		m_LatestStoryTag.UpdatePos();
		m_LatestStoryBase.UpdatePos();
		m_LatestStoryText.UpdatePos();
		m_RewardButton.UpdatePos();
		m_RuleButton.UpdatePos();
		m_StoryListButton.UpdatePos();
		m_ToLiveButton.UpdatePos();
	}
}
