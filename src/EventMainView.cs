/*
 * Builds the world event screens: a team panel with a unit image, an optional focus frame, a score
 * number and a fill bar; an event top screen; and a music select screen. The top screen keeps a
 * current and a next local state. BeginLocalTransition creates the target subview the first time
 * it is needed. Update then only advances a horizontal slide until EndLocalTransition commits the
 * next state, and after that input goes to the handler for m_State. While the help web window is
 * open, this view's colliders and the home UI colliders are switched off and the window's own
 * colliders are switched on. Each class exposes ActiveControl, ColliderControl, UpdateLoading,
 * UpdatePos and Dispose for its owner to call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// CEventGroupInfoView の TEAM部.
/// </summary>
public class CEventGroupTeamView
{
	//======================================================================
	// MEMBER

	private CSprite				m_Unit;
	/// <summary>
	/// Null unless the panel belongs to the player's own team, so every later use of this field
	/// checks for null first.
	/// </summary>
	private CSprite				m_FocusFrame;
	private CNumberSprite		m_Number;
	private CSprite				m_BarBase;
	private CSprite             m_Bar;

	//======================================================================
	// PUBLIC METHOD

	public CEventGroupTeamView(string UnitCGName, bool MyTeam, float BarRate, Vector2 UnitBasePos, Vector2 NumberBasePos, Vector2 BarBasePos, float OffsetX, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory, float UnitScale = 0.72f, float NumberScale = 0.58f, float BarScale = 1f)
	{
		// All five sprites add the same OffsetX to their base positions, so one set of base
		// positions can be reused and each instance is shifted sideways by its own offset.
		m_Unit = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, UnitCGName), "Unit", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, UnitBasePos + new Vector2(OffsetX, 0.0f), ZOrder, 1.0f);
		m_Unit.SetBase(BasePos, BaseZ);
		m_Unit.SetLocalScale(UnitScale);
		if (MyTeam) {
			// The frame uses the unit's position and ZOrder + 1, and it is created only when
			// MyTeam is true.
			m_FocusFrame = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "event_groupinfo_focus"), "FocusFrame", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, UnitBasePos + new Vector2(OffsetX, 0.0f), ZOrder + 1, 1.0f);
			m_FocusFrame.SetBase(BasePos, BaseZ);
		}
		else {
			m_FocusFrame = null;
		}
		// The number sprite is created at zero and is placed only after right justification is
		// turned on, so the alignment is in effect when NumberBasePos + OffsetX is applied.
		m_Number = GameObjectFactory.CreateNumberSprite(Vector2.zero, ZOrder, CNumberSprite.ECGType.COMMON_NUM, Color.black, 9, NumberScale, null, null);
		m_Number.SetBase(BasePos, BaseZ);
		m_Number.SetRightJustified(true);
		m_Number.SetPos(NumberBasePos + new Vector2(OffsetX, 0.0f));
		m_Number.SetNumber(999999999);
		// The bar base and the bar pick different assets for the player's team and for other
		// teams, and they take ZOrder + 5 and ZOrder + 6.
		m_BarBase = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, MyTeam ? "event_groupinfo_my_barbase" : "event_groupinfo_other_barbase"), "BarBase", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, BarBasePos + new Vector2(OffsetX, 0), ZOrder + 5, 1.0f);
		m_BarBase.SetBase(BasePos, BaseZ);
		m_BarBase.SetLocalScale(BarScale);
		m_Bar = new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, MyTeam ? "event_groupinfo_my_bar" : "event_groupinfo_other_bar"), "Bar", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder + 6, 1.0f);
		m_Bar.SetBase(BasePos, BaseZ);
		// The fill is a 9-slice 110 wide and 240 × BarRate tall. For example, BarRate 0.25 gives
		// 110 × 60. BarRate is used as given and is never clamped.
		m_Bar.Set9Slice(new Vector2(110.0f, 240.0f * BarRate));
		m_Bar.SetLocalScale(BarScale);
		// The bar is shifted by half of the unfilled height, scaled: 240 × (1 − BarRate) × 0.5 ×
		// BarScale. With BarRate 0.5 and BarScale 1 the shift is 60, so the shorter bar moves off
		// the centre of the full 240 range instead of staying centred on BarBasePos.
		m_Bar.SetPos(BarBasePos + new Vector2(OffsetX, 240.0f * (1.0f - BarRate) * 0.5f * BarScale));
	}
	/// <summary>
	/// Releases the sprites in reverse order of creation and nulls each one, so a second call does
	/// nothing. ActiveControl and UpdatePos do not check for null on most fields, so they must not
	/// be called after this.
	/// </summary>
	public void Dispose()
	{
		if (m_Bar != null) {
			m_Bar.Dispose();
			m_Bar = null;
		}
		if (m_BarBase != null) {
			m_BarBase.Dispose();
			m_BarBase = null;
		}
		if (m_Number != null) {
			m_Number.Dispose();
			m_Number = null;
		}
		if (m_FocusFrame != null) {
			m_FocusFrame.Dispose();
			m_FocusFrame = null;
		}
		if (m_Unit != null) {
			m_Unit.Dispose();
			m_Unit = null;
		}
	}
	public void ActiveControl(bool Active)
	{
		m_Unit.ActiveControl(Active);
		if (m_FocusFrame != null) {
			m_FocusFrame.ActiveControl(Active);
		}
		m_Number.ActiveControl(Active);
		m_BarBase.ActiveControl(Active);
		m_Bar.ActiveControl(Active);
	}
	public void ColliderControl(bool Collider)
	{
	}
	public void UpdateLoading()
	{
	}
	public void UpdatePos()
	{
		m_Unit.UpdatePos();
		if (m_FocusFrame != null) {
			m_FocusFrame.UpdatePos();
		}
		m_Number.UpdatePos();
		m_BarBase.UpdatePos();
		m_Bar.UpdatePos();
	}
};

/// <summary>
/// ワールドイベントトップ画面.
/// </summary>
public class CEventMainView
{
	//======================================================================
	// CONSTANT

	/// <summary>
	/// 画面状態.
	/// </summary>
	public enum ELocalState
	{
		ROOT,	//!< ルート.

		REWARD,	//!< 報酬一覧.

		RANK,	//!< ランキング.

		RULE,	//!< ルール.

		GROUPINFO,	//!< チーム情報.
	};

	//======================================================================
	// MEMBER

	// 自身の状態.
	private ELocalState					m_State;

	// 表示しているイベント.
	private GameStatus.BaseEventList.BaseEvent m_Event;

	// 背景.
	private CBGSprite					m_Background;

	// キャラクター.
	private CAsyncSprite				m_Character;

	// ポイント取得ルート.
	private CEventRootView				m_GetPointRootView;

	// コメンダeXイベントルート.
	private CEventConfidenceUpRootView	m_ConfidenceUpRootView;

	// チームマッチルート.
	private CEventGroupRootView			m_GroupRootView;

	// 全VERSUSルート.
	private CEventAllPlayersRootView	m_AllPlayersRootView;

	// 報酬一覧.
	private CEventRewardView			m_RewardView;

	// ランキング.
	private CEventRankView				m_RankView;
	/// <summary>
	/// Non-null only while the help window is open. OpenWebWindow creates it, and CloseWebWindow or
	/// Dispose releases it.
	/// </summary>
	private CSimpleWebWindow			m_WebWindow;

	// チーム情報.
	private CEventGroupInfoView         m_GroupInfoView;

	// ローカル遷移中フラグ.
	private bool						m_LocalTransitioning;

	// 次の状態.
	private ELocalState					m_NextState;

	// 遷移経過時間.
	private float						m_TransitionParseTime;

	/// <summary>
	/// These constructor arguments are kept so that BeginLocalTransition can build the reward,
	/// ranking and team-info subviews later, when they are first needed.
	/// </summary>
	private CGameSceneManager			m_GameSceneManager;

	private CGameObjectFactory			m_GameObjectFactory;

	private Transform					m_PoolTransform;

	private CSpriteObserver				m_SpriteObserver;

	private CSpriteBasePos				m_BasePos;

	private CSpriteBaseZ				m_BaseZ;
	//======================================================================
	// PUBLIC METHOD

	// 生成.
	public CEventMainView(GameStatus.BaseEventList.BaseEvent ev,  CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CSpriteObserver SpriteObserver, CGameSceneManager GameSceneManager, CGameObjectFactory GameObjectFactory, Transform PoolTransform)
	{
		// Only the background, the optional character and one root view are built here. The
		// reward, ranking, team-info and web window fields start as null and are created on
		// demand.
		m_Event	= ev;

		// 初期状態の設定.
		m_State	= ELocalState.ROOT;

		m_BasePos			= BasePos;
		m_BaseZ				= BaseZ;
		m_SpriteObserver	= SpriteObserver;
		m_GameSceneManager	= GameSceneManager;
		m_GameObjectFactory	= GameObjectFactory;
		m_PoolTransform		= PoolTransform;

		//--------------------------------------------------

		m_Background = new CBGSprite(m_Event.m_backFile, 1, GameObjectFactory);

		// キャラクター.
		{
			string asset_path = m_Event.getEventCharacterAsset();
			// The character is skipped when the asset path is null or empty, and every later
			// access checks m_Character for null.
			if (asset_path != null && asset_path != string.Empty) {
				// The character is anchored bottom-left with a zero pivot. Its x position is
				// driven only by UpdateTransition, which slides it in from −960.
				m_Character	= new CAsyncSprite("Character", asset_path, AssetPath.Type.Card, Project.Unity.Scene.Canvas.Layer1, Project.Anchor.BottomLeft, Vector2.zero, 61, GameObjectFactory, 1.0f, string.Empty);
				m_Character.SetPivot(Vector2.zero);
			} else {
				m_Character = null;
			}
		}

		// ポイント取得ルート.
		m_GetPointRootView	= null;
		m_ConfidenceUpRootView = null;
		m_GroupRootView = null;
		m_AllPlayersRootView = null;
		// At most one root view is created, chosen by event type. An event type outside these four
		// cases leaves all four fields null, and then UpdateRoot does nothing.
		switch (m_Event.m_eventType) {
			case GameStatus.BaseEventList.BaseEvent.EventType.Point:
				m_GetPointRootView	= new CEventRootView(m_Event, 1, BasePos, BaseZ, GameObjectFactory);
			break;
		case GameStatus.BaseEventList.BaseEvent.EventType.ConfidenceUp:
				m_ConfidenceUpRootView = new CEventConfidenceUpRootView(m_Event, 1, BasePos, BaseZ, GameObjectFactory);
				break;
			case GameStatus.BaseEventList.BaseEvent.EventType.Group:
				m_GroupRootView = new CEventGroupRootView(m_Event, 1, BasePos, BaseZ, GameObjectFactory);
				break;
		case GameStatus.BaseEventList.BaseEvent.EventType.AllPlayers:
				 m_AllPlayersRootView = new CEventAllPlayersRootView(m_Event, 1, BasePos, BaseZ, GameObjectFactory);
				break;
		}

		// 報酬一覧.
		m_RewardView		= null;

		// ランキング.
		m_RankView			= null;
		m_WebWindow			= null;

		// チーム情報.
		m_GroupInfoView = null;

		// ローカル遷移中フラグ.
		m_LocalTransitioning	= false;

		// 次の状態.
		m_NextState				= ELocalState.ROOT;

		// 遷移経過時間.
		m_TransitionParseTime	= 0.0f;
	}
	// 破棄.
	public void Dispose(CSpriteObserver SpriteObserver)
	{
		// Overlays and subviews are released first, then the root views and the character, and the
		// background last. Only the reward view receives SpriteObserver, and the background is
		// passed null.
		if (m_GroupInfoView != null) {
			m_GroupInfoView.Dispose();
			m_GroupInfoView = null;
		}
		if (m_WebWindow != null) {
			m_WebWindow.Dispose();
			m_WebWindow = null;
		}

		// ランキング.
		if (m_RankView != null) {
			m_RankView.Dispose();
			m_RankView = null;
		}

		// 報酬一覧.
		if (m_RewardView != null) {
			m_RewardView.Dispose(SpriteObserver);
			m_RewardView = null;
		}

		// ポイント取得.
		if (m_AllPlayersRootView != null) {
			m_AllPlayersRootView.Dispose();
			m_AllPlayersRootView = null;
		}
		if (m_GroupRootView != null) {
			m_GroupRootView.Dispose();
			m_GroupRootView = null;
		}
		if (m_ConfidenceUpRootView != null) {
			m_ConfidenceUpRootView.Dispose();
			m_ConfidenceUpRootView = null;
		}
		if (m_GetPointRootView != null) {
			m_GetPointRootView.Dispose();
			m_GetPointRootView = null;
		}

		if (m_Character != null) {
			m_Character.Dispose();
			m_Character = null;
		}

		// 背景.
		if (m_Background  != null) {
			m_Background.Dispose(null);
			m_Background  = null;
		}
	}
	// アクティブ状態設定.
	public void ActiveControl(bool Active)
	{
		// The background is used without a null check, so this method is valid only between
		// construction and Dispose.
		m_Background.ActiveControl(Active);
		if (m_Character != null) {
			m_Character.ActiveControl(Active);
		}

		// ポイント取得.
		if (m_GetPointRootView != null) {
			m_GetPointRootView.ActiveControl(Active);
		}
		if (m_ConfidenceUpRootView != null) {
			m_ConfidenceUpRootView.ActiveControl(Active);
		}
		if (m_GroupRootView != null) {
			m_GroupRootView.ActiveControl(Active);
		}
		if (m_AllPlayersRootView != null) {
			m_AllPlayersRootView.ActiveControl(Active);
		}

		// 報酬一覧.
		if (m_RewardView != null) {
			m_RewardView.ActiveControl(Active);
		}

		// ランキング.
		if (m_RankView != null) {
			m_RankView.ActiveControl(Active);
		}

		if (m_WebWindow != null) {
			m_WebWindow.ActiveControl(Active);
		}

		// チーム情報.
		if (m_GroupInfoView != null) {
			m_GroupInfoView.ActiveControl(Active);
		}
	}
	// コライダーの有効状態設定.
	public void ColliderControl(bool Collider)
	{
		// ポイント取得.
		if (m_GetPointRootView != null) {
			// OpenWebWindow calls this with false to block every subview, and CloseWebWindow calls
			// it with true. The background and the character have no colliders here.
			m_GetPointRootView.ColliderControl(Collider);
		}
		if (m_ConfidenceUpRootView != null) {
			m_ConfidenceUpRootView.ColliderControl(Collider);
		}
		if (m_GroupRootView != null) {
			m_GroupRootView.ColliderControl(Collider);
		}
		if (m_AllPlayersRootView != null) {
			m_AllPlayersRootView.ColliderControl(Collider);
		}

		// 報酬一覧.
		if (m_RewardView != null) {
			m_RewardView.ColliderControl(Collider);
		}

		// ランキング.
		if (m_RankView != null) {
			m_RankView.ColliderControl(Collider);
		}

		if (m_WebWindow != null) {
			m_WebWindow.ColliderControl(Collider);
		}

		// チーム情報.
		if (m_GroupInfoView != null) {
			m_GroupInfoView.ColliderControl(Collider);
		}
	}
	// ローディング更新.
	public void UpdateLoading()
	{
		// Only the background, the character and the reward view get loading updates from this
		// method. The web window runs its own Update from Update instead.
		m_Background.UpdateLoading();
		if (m_Character != null) {
			m_Character.UpdateLoading();
		}

		if (m_RewardView != null) {
			m_RewardView.UpdateLoading();
		}
	}
	// ローディング中か.
	public bool IsLoading()
	{
		// Reports true while the background, the character if present, or an open web window is
		// still loading. The subviews are not consulted.
		if (m_Background.IsLoading()) {
			return true;
		}
		if (m_Character != null && m_Character.IsLoading()) {
			return true;
		}
		if (m_WebWindow != null && m_WebWindow.IsLoading()) {
			return true;
		}
		return	false;
	}
	// ポジション設定.
	public void UpdatePos()
	{
		// ポイント取得.
		if (m_GetPointRootView != null) {
			// Only the subviews are repositioned here. The character's position is set by
			// UpdateTransition.
			m_GetPointRootView.UpdatePos();
		}
		if (m_ConfidenceUpRootView != null) {
			m_ConfidenceUpRootView.UpdatePos();
		}
		if (m_GroupRootView != null) {
			m_GroupRootView.UpdatePos();
		}
		if (m_AllPlayersRootView != null) {
			m_AllPlayersRootView.UpdatePos();
		}

		// 報酬一覧.
		if (m_RewardView != null) {
			m_RewardView.UpdatePos();
		}

		// ランキング.
		if (m_RankView != null) {
			m_RankView.UpdatePos();
		}

		// チーム情報.
		if (m_GroupInfoView != null) {
			m_GroupInfoView.UpdatePos();
		}
	}

	// 遷移更新.
	public void UpdateTransition(float Rate)
	{
		// Rate goes from 0 to 1. It fades the background's alpha and slides the character from x
		// −960 to 0. For example, Rate 0.25 puts the character at x −720.
		m_Background.SetAlpha(Rate);
		if (m_Character != null) {
			m_Character.SetPos(Vector2.Lerp(new Vector2(-960.0f, 0.0f), Vector2.zero, Rate));
		}

		UpdatePos();
	}
	// 入力更新.
	public void Update(CInputState InputState)
	{
		// During a local slide all input is ignored and the only work is advancing the animation.
		if (m_LocalTransitioning) {
			UpdateLocalTransition();
			return;
		}

		// The web window is updated before the state handler runs. When its close button is tapped
		// the method returns early, so no state input is handled on that frame.
		if (m_WebWindow != null) {
			m_WebWindow.Update();

			m_WebWindow.Event(m_GameSceneManager);

			if (m_WebWindow.IsTappedCloseButton()) {
				PlayCancelSE();
				CloseWebWindow();
				return;
			}
		}

		// 入力更新.
		switch (m_State) {
		// The REWARD, RANK and GROUPINFO handlers use their subviews without null checks.
		// BeginLocalTransition creates each subview before m_State can change to its state.
		case ELocalState.ROOT:
			UpdateRoot(InputState);
			break;
		case ELocalState.REWARD:
			UpdateReward(InputState);
			break;
		case ELocalState.RANK:
			UpdateRank(InputState);
			break;
		case ELocalState.GROUPINFO:
			UpdateGroupInfo(InputState);
			break;
		}
	}
	// ルート入力更新.
	private void UpdateRoot(CInputState InputState)
	{
		// ポイント取得.
		if (m_GetPointRootView != null) {
			// The first non-null root view handles input. The constructor creates at most one of
			// them.
			UpdateGetPointRoot(InputState);
			return;
		}
		if (m_ConfidenceUpRootView != null) {
			UpdateConfidenceUpRoot(InputState);
			return;
		}
		if (m_GroupRootView != null) {
			UpdateGroupRoot(InputState);
			return;
		}
		if (m_AllPlayersRootView != null) {
			UpdateAllPlayersRoot(InputState);
			return;
		}
	}
	// ポイント取得ルート入力更新.
	private void UpdateGetPointRoot(CInputState InputState)
	{
		// Each button is tested in turn. Reward and ranking start a local slide, rule opens the
		// help window, and story list and live leave this screen through the scene manager with a
		// fade-out and fade-in.
		m_GetPointRootView.CheckInput(InputState);
		if (m_GetPointRootView.IsTappedRewardButton()) {
			PlayTapSE();
			BeginLocalTransition(ELocalState.REWARD);
		}
		if (m_GetPointRootView.IsTappedRankButton()) {
			PlayTapSE();
			BeginLocalTransition(ELocalState.RANK);
		}
		if (m_GetPointRootView.IsTappedRuleButton()) {
			PlayTapSE();
			OpenWebWindow();
		}
		if (m_GetPointRootView.IsTappedStoryListButton()) {
			PlayTapSE();
			m_GameSceneManager.BeginTransition(new Project.Scene.S1201(m_GameSceneManager, m_Event), ESceneTransitionType.FADEOUTIN);
		}
		if (m_GetPointRootView.IsTappedToLiveButton()) {
			PlayTapSE();
			m_GameSceneManager.BeginTransition(new Project.Scene.S1501(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
		}
	}

    private void PlayTapSE()
    {
        GameData.inst.m_systemSoundList.getID(GameStatus.SystemSoundID.SE_Main_Button).play(false);
    }

    private void PlayCancelSE()
    {
        GameData.inst.m_systemSoundList.getID(GameStatus.SystemSoundID.SE_Back).play(true);
    }

	// 選択フェスルート入力更新.
	private void UpdateConfidenceUpRoot(CInputState InputState)
	{
		m_ConfidenceUpRootView.CheckInput(InputState);
		if (m_ConfidenceUpRootView.IsTappedRewardButton()) {
			PlayTapSE();
			BeginLocalTransition(ELocalState.REWARD);
		}
		if (m_ConfidenceUpRootView.IsTappedRuleButton()) {
			PlayTapSE();
			OpenWebWindow();
		}
		if (m_ConfidenceUpRootView.IsTappedStoryListButton()) {
			PlayTapSE();
			// Unlike the point event handler, this opens S1201 without passing the event.
			m_GameSceneManager.BeginTransition(new Project.Scene.S1201(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
		}
		if (m_ConfidenceUpRootView.IsTappedToLiveButton()) {
			PlayTapSE();
			m_GameSceneManager.BeginTransition(new Project.Scene.S1501(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
		}
	}

	// チームマッチルート入力更新.
	private void UpdateGroupRoot(CInputState inputState)
	{
		m_GroupRootView.CheckInput(inputState);
		if (m_GroupRootView.IsTappedRewardButton()) {
			PlayTapSE();
			BeginLocalTransition(ELocalState.REWARD);
		}
		if (m_GroupRootView.IsTappedRuleButton()) {
			PlayTapSE();
			OpenWebWindow();
		}
		// The Now button slides to the team-info subview, the only way into GROUPINFO shown here.
		if (m_GroupRootView.IsTappedNowButton()) {
			PlayTapSE();
			BeginLocalTransition(ELocalState.GROUPINFO);
		}
		if (m_GroupRootView.IsTappedToLiveButton()) {
			PlayTapSE();
			m_GameSceneManager.BeginTransition(new Project.Scene.S1501(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
		}
	}

	// 全VERSUSルート入力更新.
	private void UpdateAllPlayersRoot(CInputState inputState)
	{
		m_AllPlayersRootView.CheckInput(inputState);
		if (m_AllPlayersRootView.IsTappedRewardButton()) {
			PlayTapSE();
			BeginLocalTransition(ELocalState.REWARD);
		}
		if (m_AllPlayersRootView.IsTappedRuleButton()) {
			PlayTapSE();
			OpenWebWindow();
		}
		if (m_AllPlayersRootView.IsTappedToLiveButton()) {
			PlayTapSE();
			m_GameSceneManager.BeginTransition(new Project.Scene.S1501(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
		}
	}

	// 報酬一覧入力更新.
	private void UpdateReward(CInputState InputState)
	{
		// Returning to ROOT keeps m_RewardView alive, so BeginLocalTransition reuses it on the
		// next visit and only Dispose releases it.
		m_RewardView.Update(InputState);
		if (m_RewardView.IsTappedReturnButton()) {
            PlayCancelSE();
			BeginLocalTransition(ELocalState.ROOT);
		}
	}
	// ランキング入力更新.
	private void UpdateRank(CInputState InputState)
	{
		m_RankView.CheckInput(InputState);
		if (m_RankView.IsTappedReturnButton()) {
            PlayCancelSE();
			BeginLocalTransition(ELocalState.ROOT);
		}
	}

	// チーム情報.
	private void UpdateGroupInfo(CInputState InputState)
	{
		m_GroupInfoView.CheckInput(InputState);
		if (m_GroupInfoView.IsTappedReturnButton()) {
            PlayCancelSE();
			BeginLocalTransition(ELocalState.ROOT);
		}
	}
	// ランキングのフレンドがタップされたか.
	public bool IsTappedFriend(ref long FriendID)
	{
		// Returns false unless a ranking view exists and the screen is in RANK. FriendID is
		// written only by the ranking view's own check.
		if (m_RankView == null) {
			return false;
		}
		if (m_State != ELocalState.RANK) {
			return false;
		}
		return	m_RankView.IsTappedFriend(ref FriendID);
	}

	private void OpenWebWindow()
	{
		// Any window that is already open is closed first, so a second open replaces it rather
		// than adding another.
		CloseWebWindow();

		m_WebWindow = new CSimpleWebWindow(m_Event.m_eventHelpAsset, 240, m_GameObjectFactory);

		ColliderControl(false);
		m_GameSceneManager.GetHomeUISet().ColliderControl(false);
		// The ColliderControl(false) call above also reached the new window, because m_WebWindow
		// was already assigned, so its colliders are switched back on here.
		m_WebWindow.ColliderControl(true);
	}
	private void CloseWebWindow()
	{
		if (m_WebWindow == null) {
			return;
		}

		m_WebWindow.Dispose();
		m_WebWindow = null;

		// This switches colliders back on for every existing subview, including those not in the
		// current state.
		ColliderControl(true);
		m_GameSceneManager.GetHomeUISet().ColliderControl(true);
	}

	public void SetState(ELocalState NextState, bool TopRankingMode, float BeginScrollY)
	{
		// Jumps straight to NextState without animation: the slide is begun, placed at rate 1 and
		// committed in the same call. For example, ROOT to RANK puts the root view at x 1920 and
		// the ranking view at 0.
		BeginLocalTransition(NextState, BeginScrollY);
		UpdateOriginPosByRate(1.0f);
		EndLocalTransition();

		// BeginScrollY reaches a ranking view only when that view is created inside
		// BeginLocalTransition, or here when TopRankingMode is false.
		if (NextState == ELocalState.RANK && !TopRankingMode) {
			if (m_RankView != null) {
				m_RankView.SetRankingMode(TopRankingMode, BeginScrollY);
			}
		}
	}

	public ELocalState GetState()
	{
		return m_State;
	}

	public bool IsTopRankingMode()
	{
		// Outside RANK, or with no ranking view, this reports top mode, and GetScrollY below
		// reports 0.
		if (m_State != ELocalState.RANK) {
			return true;
		}
		if (m_RankView == null) {
			return true;
		}
		return m_RankView.IsTopRankingMode();
	}
	public float GetScrollY()
	{
		if (m_State != ELocalState.RANK) {
			return 0.0f;
		}
		if (m_RankView == null) {
			return 0.0f;
		}
		return m_RankView.GetScrollY();
	}

	//======================================================================
	// PRIVATE METHOD

	// ローカル遷移開始.
	private void BeginLocalTransition(ELocalState NextState, float BeginScrollY = 0.0f)
	{
		// Subviews are created only the first time their state is entered. After a creation,
		// colliders are switched on and Layer1 sorting is rerun. ROOT needs nothing new.
		switch (NextState) {
		case ELocalState.REWARD:
			if (m_RewardView == null) {
				m_RewardView = new CEventRewardView(m_Event, 1, m_BasePos, m_BaseZ, m_SpriteObserver, m_GameObjectFactory);
				m_RewardView.ColliderControl(true);
				Project.Common.ObjectSorting(Project.Unity.Scene.Canvas.Layer1);
			}
			break;
		case ELocalState.RANK:
			if (m_RankView == null) {
				m_RankView = new CEventRankView(m_Event, 1, m_BasePos, m_BaseZ, m_SpriteObserver, m_GameObjectFactory, m_PoolTransform, BeginScrollY);
				m_RankView.ColliderControl(true);
				Project.Common.ObjectSorting(Project.Unity.Scene.Canvas.Layer1);
			}
			break;
		case ELocalState.GROUPINFO:
			if (m_GroupInfoView == null) {
				m_GroupInfoView = new CEventGroupInfoView(1, m_BasePos, m_BaseZ, m_SpriteObserver, m_GameObjectFactory);
				m_GroupInfoView.ColliderControl(true);
				Project.Common.ObjectSorting(Project.Unity.Scene.Canvas.Layer1);
			}
			break;
		}

		// m_State is left unchanged until EndLocalTransition, so during the slide both the current
		// view and the next view are positioned.
		m_LocalTransitioning	= true;
		m_NextState				= NextState;
		m_TransitionParseTime	= 0.0f;
	}
	// ローカル遷移更新.
	private void UpdateLocalTransition()
	{
		const float	TransitionParseOut	= 0.5f;
	
		// The slide lasts 0.5 seconds: after 0.2 seconds the rate is 0.4. The elapsed time is
		// added after positioning, so the first frame draws at rate 0, and the frame that reaches
		// 1 also commits the new state.
		float	rate	= Mathf.Min(m_TransitionParseTime / TransitionParseOut, 1.0f);

		// カレント状態、次の状態の各オブジェクトの位置を設定.
		UpdateOriginPosByRate(rate);

		// 終了.
		if (rate >= 1.0f) {
			EndLocalTransition();
		} else {
			m_TransitionParseTime	+= Time.deltaTime;
		}
	}
	// ローカル遷移終了.
	private void EndLocalTransition()
	{
		// Commits the next state and resets the timer, and this re-enables input routing in
		// Update.
		m_LocalTransitioning	= false;
		m_State					= m_NextState;
		m_TransitionParseTime	= 0.0f;
	}
	// 割合によって原点設定.
	private void UpdateOriginPosByRate(float Rate)
	{
		// The current view moves from x 0 to 1920 while the next view moves from 1920 to 0, so at
		// Rate 0.5 both are at 960. When the current and next states are the same, the second
		// switch runs last and that view ends at posNext.
		Vector2	posCurrent	= Vector2.Lerp(Vector2.zero, new Vector2(+1920.0f, 0.0f), Rate);
		Vector2	posNext		= Vector2.Lerp(new Vector2(+1920.0f, 0.0f), Vector2.zero, Rate);

		// カレント.
		switch (m_State) {
		case ELocalState.ROOT:
			if (m_GetPointRootView != null) {
				m_GetPointRootView.SetOriginPos(posCurrent);
			}
			if (m_ConfidenceUpRootView != null) {
				m_ConfidenceUpRootView.SetOriginPos(posCurrent);
			}
			if (m_GroupRootView != null) {
				m_GroupRootView.SetOriginPos(posCurrent);
			}
			if (m_AllPlayersRootView != null) {
				m_AllPlayersRootView.SetOriginPos(posCurrent);
			}
			break;
		case ELocalState.REWARD:
			// Not null-checked: reaching this state requires BeginLocalTransition to have created
			// the view.
			m_RewardView.SetOriginPos(posCurrent);
			break;
		case ELocalState.RANK:
			m_RankView.SetOriginPos(posCurrent);
			break;
		case ELocalState.GROUPINFO:
			m_GroupInfoView.SetOriginPos(posCurrent);
			break;
		}
		// ネクスト.
		switch (m_NextState) {
		case ELocalState.ROOT:
			if (m_GetPointRootView != null) {
				m_GetPointRootView.SetOriginPos(posNext);
			}
			if (m_ConfidenceUpRootView != null) {
				m_ConfidenceUpRootView.SetOriginPos(posNext);
			}
			if (m_GroupRootView != null) {
				m_GroupRootView.SetOriginPos(posNext);
			}
			if (m_AllPlayersRootView != null) {
				m_AllPlayersRootView.SetOriginPos(posNext);
			}
			break;
		case ELocalState.REWARD:
			m_RewardView.SetOriginPos(posNext);
			break;
		case ELocalState.RANK:
			m_RankView.SetOriginPos(posNext);
			break;
		case ELocalState.GROUPINFO:
			m_GroupInfoView.SetOriginPos(posNext);
			break;
		}
	}

	/// <summary>
	/// A static helper that reports the points and the first item of the next reward of the given
	/// type. It gives NextPoint 0 and a null itemTypeInfo when there is no reward or the next point
	/// is 0. GetNextPoint's result is cast to int.
	/// </summary>
	public static void GetNextReward(GameStatus.BaseEventList.BaseEvent ev, GameStatus.BaseEventRewardList.BaseEventReward.Type rewardType,
		ref int NextPoint, ref GameStatus.ItemTypeInfo itemTypeInfo)
	{
		GameStatus.BaseEventRewardList.BaseEventReward	reward = ev.GetNextReward(rewardType);

		NextPoint = (int) ev.GetNextPoint(rewardType);
		if (reward == null || NextPoint == 0) {
			NextPoint = 0;
			itemTypeInfo = null;
			return;
		}

		// Only the first entry of m_rewards is reported, even when the reward lists several.
		itemTypeInfo = reward.m_rewards[0];
	}
};

/// <summary>
/// ワールドイベントミュージックセレクト.
/// </summary>
public class CEventMusicSelectView
{
	//======================================================================
	// MEMBER

	// アイテム保持.
	private CGameObjectReserver	m_GameObjectReserver;

	// 背景.
	private CBGSprite		m_Background;
	// タイトルベース.
	private CSprite			m_TitleBase;
	// タイトルテキスト.
	private CTextSprite		m_TitleText;
	// ジャケット画像リスト.
	private CAsyncSpriteList	m_JacketList;

	/// <summary>
	/// These two buttons are the only parts of this screen that receive collider and input checks.
	/// </summary>
	private CSprite			m_ShuffleButton;
	private CSprite			m_StartButton;

	//======================================================================
	// PUBLIC METHOD

	// 生成.
	public CEventMusicSelectView(GameStatus.BaseEventList.BaseEvent ev, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CSpriteObserver SpriteObserver, CGameSceneManager GameSceneManager, CGameObjectFactory GameObjectFactory)
	{
		//--------------------------------------------------
		// アイテム保持.

		m_GameObjectReserver	= new CGameObjectReserver();

		//--------------------------------------------------
		// 背景.

		m_Background = new CBGSprite(ev.m_backFile, 90, GameObjectFactory);

		//--------------------------------------------------
		// 楽曲リスト.

		m_TitleBase	= new CSprite(GameObjectFactory.Create(EAssetGroup.S1000, "event_titbase"), "TitleBase", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2(1637.0f, 240.0f), ZOrder, 1.0f);
		m_TitleBase.SetBase(BasePos, BaseZ);
		m_TitleBase.Set9Slice(new Vector2(446.0f, 60.0f));

		// The text shares the title base's position, 1637, 240, and uses ZOrder + 1.
		m_TitleText = GameObjectFactory.CreateTextSprite("TitleText", Vector2.zero, ZOrder +1, 32, new Vector2(768.0f, 38.0f));
		m_TitleText.SetBase(BasePos, BaseZ);
		m_TitleText.SetTextAlignment(TextAnchor.MiddleCenter, true);
		m_TitleText.SetPos(new Vector2(1637.0f, 240.0f));
		m_TitleText.SetText("課題曲", 0.0f, true);

		m_JacketList	= new CAsyncSpriteList();

		// ジャケット.
		var musicIDList = GameStatus.BaseMusicIDList.getMusicList(GameStatus.MusicDeliveryType.Default);
		// Takes the first three entries of the default delivery list, so that list must hold at
		// least three. The jackets are placed at x 665 + 486 × i, which gives 665, 1151 and 1637.
		for (int i=0; i<3; i++)
		{
			var music_id = musicIDList[i];
			var jacket = music_id.m_res.m_file_jacket;
			CAsyncSprite spr = new CAsyncSprite("Jacket", jacket, AssetPath.Type.Jacket, Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, new Vector2(665.0f + (486* i), 513.0f), ZOrder, GameObjectFactory);
			spr.SetBase(BasePos, BaseZ);
			m_JacketList.Add(spr);
		}

		// シャッフルボタン.
		m_ShuffleButton = new CSprite(GameObjectFactory.Create(EAssetGroup.S0000, "event_btn_shuffle"), "ShuffleButton", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1.0f);
		m_ShuffleButton.SetBase(BasePos, BaseZ);
		m_ShuffleButton.SetPos(new Vector2(939.0f, 832.0f));

		// スタートボタン.
		m_StartButton = new CSprite(GameObjectFactory.Create(EAssetGroup.S0000, "event_btn_start"), "StartButton", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder + 1, 1.0f);
		m_StartButton.SetBase(BasePos, BaseZ);
		m_StartButton.SetPos(new Vector2(1360.0f, 832.0f));
	}
	// 破棄.
	public void Dispose(CSpriteObserver SpriteObserver)
	{
		// Releases everything in reverse order of creation, with the reserver last. Each field is
		// nulled, so a repeated call does nothing.
		if (m_StartButton != null) {
			m_StartButton.Dispose();
			m_StartButton = null;
		}
		if (m_ShuffleButton != null) {
			m_ShuffleButton.Dispose();
			m_ShuffleButton = null;
		}

		// ジャケット画像.
		if (m_JacketList  != null) {
			m_JacketList.Dispose();
			m_JacketList  = null;
		}

		if (m_TitleText != null) {
			m_TitleText.Dispose();
			m_TitleText = null;
		}
		if (m_TitleBase != null) {
			m_TitleBase.Dispose();
			m_TitleBase = null;
		}

		// 背景.
		if (m_Background  != null) {
			m_Background.Dispose(null);
			m_Background  = null;
		}

		if (m_GameObjectReserver != null) {
			m_GameObjectReserver.Dispose();
			m_GameObjectReserver = null;
		}
	}
	// アクティブ状態設定.
	public void ActiveControl(bool Active)
	{
		// None of these calls check for null, so this must run before Dispose.
		m_Background.ActiveControl(Active);
		m_TitleBase.ActiveControl(Active);
		m_TitleText.ActiveControl(Active);
		m_JacketList.ActiveControl(Active);
		m_ShuffleButton.ActiveControl(Active);
		m_StartButton.ActiveControl(Active);
	}
	// コライダーの有効状態設定.
	public void ColliderControl(bool Collider)
	{
		m_ShuffleButton.ColliderControl(Collider);
		m_StartButton.ColliderControl(Collider);
	}
	// ローディング更新.
	public void UpdateLoading()
	{
		m_Background.UpdateLoading();
		m_JacketList.UpdateLoading();
	}
	// ローディング中か.
	public bool IsLoading()
	{
		if (m_Background.IsLoading()) {
			return true;
		}
		if (m_JacketList.IsLoading()) {
			return true;
		}
		return	false;
	}
	// ポジション設定.
	public void UpdatePos()
	{
		m_TitleBase.UpdatePos();
		m_TitleText.UpdatePos();
		m_JacketList.UpdatePos();
		m_ShuffleButton.UpdatePos();
		m_StartButton.UpdatePos();
	}

	// 入力更新.
	public void Update(CInputState InputState)
	{
		// Both buttons are checked on every frame, but the code here exposes only the start
		// button's tap result.
		m_ShuffleButton.CheckInput(InputState);
		m_StartButton.CheckInput(InputState);

	}
	// スタートボタンがタップされたか.
	public bool IsTappedStartButton()
	{
		// This reads the result of the most recent Update, so it is meaningful only after Update
		// has run on that frame.
		return	m_StartButton.IsTapped();
	}
};
