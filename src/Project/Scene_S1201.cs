/*
 * Runs the story selection screen. It starts either in team selection or, through the event
 * constructor, directly in scenario selection for one event. Initialize builds the shared object
 * reserver, the back button, the chapter and scenario mask, three arrow pairs and the team and
 * character toggle buttons. It adds the team list only outside event mode. In event mode it adds
 * the event's scenario list and, if the event names one, its character art. Update advances a
 * countdown that creates the character list view late, keeps every loader advancing, and handles
 * input only while the scene is active and collidable. Selection and scroll fields start at
 * neutral values (-1 and 0).
 */
using System;
using UnityEngine;

namespace Project
{
	public partial class Scene : MonoBehaviour
	{
		public partial class S1201 : CGameScene
		{
			/// <summary>
			/// The chained constructor runs first, setting SELECTTEAM and a null event. The two
			/// assignments here then override those values, so they must stay after the chain.
			/// </summary>
			public S1201(CGameSceneManager GameSceneManager, GameStatus.BaseEventList.BaseEvent baseEvent) : this(GameSceneManager)
			{
				this.m_LocalState = Scene.S1201.ELocalState.SELECTEVENTSCENARIO;
				this.m_baseEvent = baseEvent;
			}

			public S1201(CGameSceneManager GameSceneManager) : base(GameSceneManager, LoadStatus_SceneSetStory.SetupInit(), null)
			{
				this.m_LocalState = Scene.S1201.ELocalState.SELECTTEAM;
				this.m_GameObjectReserver = null;
				this.m_TeamListView = null;
				this.m_CharacterListView = null;
				this.m_BackButton = null;
				this.m_MaskForChapterOrScenario = null;
				this.m_ChapterButtonList = null;
				this.m_SelectedTeam = false;
				this.m_SelectedTeamOrCharacterIndex = -1;
				this.m_SelecterdChapterIndex = -1;
				this.m_ScenarioButtonList = null;
				this.m_LRArrow_Unit = null;
				this.m_LRArrow_Chara = null;
				this.m_LRArrowForChapterOrScenario = null;
				this.m_UnitButton = null;
				this.m_CharaButton = null;
				// Both input bands keep a 200-unit margin top and bottom. With a 1920×1080 view,
				// the team band is Rect(0,200,1920,680) and the chapter band is
				// Rect(600,200,1320,680).
				this.m_InputRectForTeamOrCharacter = new CInputRect(new Rect(0f, 200f, base.GetViewSize().x, base.GetViewSize().y - 400f));
				this.m_InputRectForChapterOrScenario = new CInputRect(new Rect(600f, 200f, base.GetViewSize().x - 600f, base.GetViewSize().y - 400f));
				this.m_TotalScrollX = 0f;
				this.m_BeginScrollX = 0f;
				this.m_EndScrollX = 0f;
				this.m_LocalTransitionParseTime = 0f;
				this.m_NextLocalState = Scene.S1201.ELocalState.SELECTTEAM;
				this.m_EndTransitionInCounter = 0;
				this.m_baseEvent = null;
				this.m_Character = null;
				// The left offset is half a view width to the left and the right offset is a full
				// view width to the right.
				this.SetLeftOffsetPos(new Vector2(-base.GetViewSize().x * 0.5f, 0f));
				this.SetRightOffsetPos(new Vector2(base.GetViewSize().x, 0f));
				this.m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
				this.m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.STORY, ESceneTransitionType.SLIDEOUTIN);
				this.m_GameSceneManager.GetHomeUISet().SetNextUseStatusWindow();
				this.m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
			}

			/// <summary>
			/// Which parts exist depends on the starting state and on how far setup has gone, so
			/// every part is null-checked.
			/// </summary>
			public override void onActiveControl(bool InputActive)
			{
				if (this.m_TeamListView != null)
				{
					this.m_TeamListView.ActiveControl(this.m_Active);
				}
				if (this.m_CharacterListView != null)
				{
					this.m_CharacterListView.ActiveControl(this.m_Active);
				}
				if (this.m_BackButton != null)
				{
					this.m_BackButton.ActiveControl(this.m_Active);
				}
				if (this.m_MaskForChapterOrScenario != null)
				{
					this.m_MaskForChapterOrScenario.ActiveControl(this.m_Active);
				}
				if (this.m_ChapterButtonList != null)
				{
					this.m_ChapterButtonList.ActiveControl(this.m_Active);
				}
				if (this.m_ScenarioButtonList != null)
				{
					this.m_ScenarioButtonList.ActiveControl(this.m_Active);
				}
				if (this.m_LRArrow_Unit != null)
				{
					this.m_LRArrow_Unit.ActiveControl(this.m_Active);
				}
				if (this.m_LRArrow_Chara != null)
				{
					this.m_LRArrow_Chara.ActiveControl(this.m_Active);
				}
				if (this.m_LRArrowForChapterOrScenario != null)
				{
					this.m_LRArrowForChapterOrScenario.ActiveControl(this.m_Active);
				}
				if (this.m_Character != null)
				{
					this.m_Character.ActiveControl(this.m_Active);
				}
				if (this.m_UnitButton != null)
				{
					this.m_UnitButton.ActiveControl(this.m_Active);
				}
				if (this.m_CharaButton != null)
				{
					this.m_CharaButton.ActiveControl(this.m_Active);
				}
			}

			/// <summary>
			/// The mask, the arrows and the character art are left out because they take no
			/// colliders.
			/// </summary>
			public override void onColliderControl(bool InputCollider)
			{
				if (this.m_TeamListView != null)
				{
					this.m_TeamListView.ColliderControl(this.m_Collider);
				}
				if (this.m_CharacterListView != null)
				{
					this.m_CharacterListView.ColliderControl(this.m_Collider);
				}
				if (this.m_BackButton != null)
				{
					this.m_BackButton.ColliderControl(this.m_Collider);
				}
				if (this.m_ChapterButtonList != null)
				{
					this.m_ChapterButtonList.ColliderControl(this.m_Collider);
				}
				if (this.m_ScenarioButtonList != null)
				{
					this.m_ScenarioButtonList.ColliderControl(this.m_Collider);
				}
				if (this.m_UnitButton != null)
				{
					this.m_UnitButton.ColliderControl(this.m_Collider);
				}
				if (this.m_CharaButton != null)
				{
					this.m_CharaButton.ColliderControl(this.m_Collider);
				}
			}

			/// <summary>
			/// The reserver is disposed after both list views, which were built with it.
			/// </summary>
			public override void Dispose()
			{
				if (this.m_Character != null)
				{
					this.m_Character.Dispose();
					this.m_Character = null;
				}
				if (this.m_TeamListView != null)
				{
					this.m_TeamListView.Dispose();
					this.m_TeamListView = null;
				}
				if (this.m_CharacterListView != null)
				{
					this.m_CharacterListView.Dispose();
					this.m_CharacterListView = null;
				}
				if (this.m_BackButton != null)
				{
					this.m_BackButton.Dispose();
					this.m_BackButton = null;
				}
				if (this.m_MaskForChapterOrScenario != null)
				{
					this.m_MaskForChapterOrScenario.Dispose();
					this.m_MaskForChapterOrScenario = null;
				}
				if (this.m_ChapterButtonList != null)
				{
					this.m_ChapterButtonList.Dispose();
					this.m_ChapterButtonList = null;
				}
				if (this.m_ScenarioButtonList != null)
				{
					this.m_ScenarioButtonList.Dispose();
					this.m_ScenarioButtonList = null;
				}
				if (this.m_LRArrow_Unit != null)
				{
					this.m_LRArrow_Unit.Dispose();
					this.m_LRArrow_Unit = null;
				}
				if (this.m_LRArrow_Chara != null)
				{
					this.m_LRArrow_Chara.Dispose();
					this.m_LRArrow_Chara = null;
				}
				if (this.m_LRArrowForChapterOrScenario != null)
				{
					this.m_LRArrowForChapterOrScenario.Dispose();
					this.m_LRArrowForChapterOrScenario = null;
				}
				if (this.m_GameObjectReserver != null)
				{
					this.m_GameObjectReserver.Dispose();
					this.m_GameObjectReserver = null;
				}
				if (this.m_UnitButton != null)
				{
					this.m_UnitButton.Dispose();
					this.m_UnitButton = null;
				}
				if (this.m_CharaButton != null)
				{
					this.m_CharaButton.Dispose();
					this.m_CharaButton = null;
				}
			}

			public override void Initialize()
			{
				base.PlayBGM(GameStatus.SystemSoundID.BGM3_Home);
				// The reserver holds one base object, which both list views receive.
				this.m_GameObjectReserver = new CGameObjectReserver();
				this.m_GameObjectReserver.Add("story_img_chara_base_team", base.GetGameObjectFactory().Create(EAssetGroup.S1200, "story_img_chara_base_team"));
				// Event mode has no team list, which is why IsLoading and the other updates
				// null-check it.
				if (this.m_LocalState != Scene.S1201.ELocalState.SELECTEVENTSCENARIO)
				{
					this.m_TeamListView = new CStoryUnitListView(this.m_BasePos, this.m_BaseZ, true, base.GetGameObjectFactory(), this.m_GameObjectReserver);
				}
				this.m_BackButton = new CStoryBackButton(this.m_BasePos, this.m_BaseZ, "章選択", base.GetGameObjectFactory());
				// The mask covers exactly the chapter and scenario input band, at depth 90.
				this.m_MaskForChapterOrScenario = new CMaskSprite(this.m_InputRectForChapterOrScenario.GetRect(), 90, null, null, base.GetGameObjectFactory());
				this.m_LRArrow_Unit = new CLRArrow(new Vector2(190f, 538f), new Vector2(1730f, 538f), 5, base.GetGameObjectFactory(), "common_img_arrow2");
				this.m_LRArrow_Chara = new CLRArrow(new Vector2(30f, 538f), new Vector2(1890f, 538f), 5, base.GetGameObjectFactory(), "common_img_arrow2");
				this.m_LRArrowForChapterOrScenario = new CLRArrow(new Vector2(573f, 538f), new Vector2(1895f, 538f), 5, base.GetGameObjectFactory(), "common_img_arrow2");
				// All three arrow pairs register with the scene's sprite observer. The observer's
				// base is then set to the scene's base position and depth.
				this.m_LRArrow_Unit.SetSpriteObserver(this.m_SpriteObserver);
				this.m_LRArrow_Chara.SetSpriteObserver(this.m_SpriteObserver);
				this.m_LRArrowForChapterOrScenario.SetSpriteObserver(this.m_SpriteObserver);
				this.m_SpriteObserver.SetBase(this.m_BasePos, this.m_BaseZ);
				if (this.m_LocalState == Scene.S1201.ELocalState.SELECTEVENTSCENARIO)
				{
					// The event id is cast to int. The list is null-checked afterwards before it
					// is enabled and reset to scroll 0.
					this.CreateCharacterScenarioButtonList((int)this.m_baseEvent.m_id);
					if (this.m_ScenarioButtonList != null)
					{
						this.m_ScenarioButtonList.ColliderControl(true);
						this.m_ScenarioButtonList.SetScrollX(0f);
					}
					if (this.m_BackButton != null)
					{
						this.m_BackButton.SetText("ストーリー選択");
					}
					string eventCharacterAsset = this.m_baseEvent.getEventCharacterAsset();
					// The character sprite is created only when the event names an asset. It is
					// anchored bottom-left on the left base position with a fresh depth base and a
					// zero pivot.
					if (!string.IsNullOrEmpty(eventCharacterAsset))
					{
						this.m_Character = new CAsyncSprite("Character", eventCharacterAsset, AssetPath.Type.Card, Unity.Scene.Canvas.Layer1, Anchor.BottomLeft, Vector2.zero, 61, base.GetGameObjectFactory(), 1f, string.Empty);
						this.m_Character.SetBase(this.m_LeftBasePos, new CSpriteBaseZ());
						this.m_Character.SetPivot(Vector2.zero);
					}
				}
				this.m_UnitButton = new CToggleButton(base.GetGameObjectFactory().Create(EAssetGroup.S1200, "story_btn_select_team_on"), base.GetGameObjectFactory().Create(EAssetGroup.S1200, "story_btn_select_team_off"), "TeamButton", Anchor.TopLeft, new Vector2(217f, 147f), 0);
				this.m_CharaButton = new CToggleButton(base.GetGameObjectFactory().Create(EAssetGroup.S1200, "story_btn_select_chara_on"), base.GetGameObjectFactory().Create(EAssetGroup.S1200, "story_btn_select_chara_off"), "CharaButton", Anchor.TopLeft, new Vector2(597f, 147f), 0);
				this.m_UnitButton.SetBase(this.m_BasePos, this.m_BaseZ);
				this.m_CharaButton.SetBase(this.m_BasePos, this.m_BaseZ);
				// Runs once every part exists, so it can act on all of them.
				this.UpdateShow();
				this.m_GameSceneManager.SetNextTitleText(GameStatus.TextID.Story);
			}

			/// <summary>
			/// Only the team list and the character art are checked here. The late-built character
			/// list view and the base scene's loading state are not.
			/// </summary>
			public override bool IsLoading()
			{
				return (this.m_TeamListView != null && this.m_TeamListView.IsLoading()) || (this.m_Character != null && this.m_Character.IsLoading());
			}

			public override void Update()
			{
				// A positive counter delays the character list view by that many Update calls. For
				// example, 2 becomes 1 on the first call, and the view is created on the second. A
				// counter of 0 means nothing is pending. Layer1 is re-sorted after the view is
				// added.
				if (this.m_EndTransitionInCounter > 0)
				{
					this.m_EndTransitionInCounter--;
					if (this.m_EndTransitionInCounter == 0 && this.m_CharacterListView == null)
					{
						this.m_CharacterListView = new CStoryUnitListView(this.m_BasePos, this.m_BaseZ, false, base.GetGameObjectFactory(), this.m_GameObjectReserver);
						Common.ObjectSorting(Unity.Scene.Canvas.Layer1);
					}
				}
				// Loaders advance every frame, even while input is off.
				if (this.m_TeamListView != null)
				{
					this.m_TeamListView.UpdateLoading();
				}
				if (this.m_CharacterListView != null)
				{
					this.m_CharacterListView.UpdateLoading();
				}
				if (this.m_Character != null)
				{
					this.m_Character.UpdateLoading();
				}
				if (this.m_Active && this.m_Collider)
				{
					this.Event();
				}
			}

			public override void UpdatePos()
			{
				base.UpdatePos();
				if (this.m_TeamListView != null)
				{
					this.m_TeamListView.UpdatePos();
				}
				if (this.m_CharacterListView != null)
				{
					this.m_CharacterListView.UpdatePos();
				}
				if (this.m_ChapterButtonList != null)
				{
					this.m_ChapterButtonList.UpdatePos();
				}
				if (this.m_ScenarioButtonList != null)
				{
					this.m_ScenarioButtonList.UpdatePos();
				}
				if (this.m_BackButton != null)
				{
					this.m_BackButton.UpdatePos();
				}
				if (this.m_Character != null)
				{
					this.m_Character.UpdatePos();
				}
				if (this.m_UnitButton != null)
				{
					this.m_UnitButton.UpdatePos();
				}
				if (this.m_CharaButton != null)
				{
					this.m_CharaButton.UpdatePos();
				}
			}

			private Scene.S1201.ELocalState m_LocalState;

			private CGameObjectReserver m_GameObjectReserver;

			private CStoryUnitListView m_TeamListView;

			private CStoryUnitListView m_CharacterListView;

			private CStoryBackButton m_BackButton;

			private CMaskSprite m_MaskForChapterOrScenario;

			private CStoryTextButtonList m_ChapterButtonList;

			private bool m_SelectedTeam;

			/// <summary>
			/// -1 means no team or character is selected.
			/// </summary>
			private int m_SelectedTeamOrCharacterIndex;

			/// <summary>
			/// -1 means no chapter is selected.
			/// </summary>
			private int m_SelecterdChapterIndex;

			private CStoryTextButtonList m_ScenarioButtonList;

			private CLRArrow m_LRArrow_Unit;

			private CLRArrow m_LRArrow_Chara;

			private CLRArrow m_LRArrowForChapterOrScenario;

			private CInputRect m_InputRectForTeamOrCharacter;

			private CInputRect m_InputRectForChapterOrScenario;

			private float m_TotalScrollX;

			private float m_BeginScrollX;

			private float m_EndScrollX;

			private float m_LocalTransitionParseTime;

			private Scene.S1201.ELocalState m_NextLocalState;

			/// <summary>
			/// Counts down in Update; 0 means the character list view is not waiting to be created.
			/// </summary>
			private int m_EndTransitionInCounter;

			private GameStatus.BaseEventList.BaseEvent m_baseEvent;

			private CAsyncSprite m_Character;

			private CToggleButton m_UnitButton;

			private CToggleButton m_CharaButton;
		}
	}
}
