/*
 * Runs the home screen. It shows news, friend and present buttons, a new-news badge and a
 * scrolling banner, all placed on the scene's base position. The constructor books the shared home
 * UI parts; Initialize creates the scene's own parts. Update keeps the banner loading every frame
 * but handles input only while the scene is both active and collidable. A popup, when present,
 * takes all input until OK is tapped. Otherwise button and banner taps start scene transitions or
 * open the news web window. When the slide-in finishes, any new music or story logs are collected
 * into one confirmation popup.
 */
using UnityEngine;

namespace Project
{
	public partial class Scene : MonoBehaviour
	{
		public class S1101 : CGameScene
		{
			/// <summary>
			/// All parts start null because they are created only in Initialize. The right offset
			/// of 1100 and the home menu with HOME as its disabled button are set up before the
			/// scene is shown.
			/// </summary>
			public S1101(CGameSceneManager GameSceneManager) : base(GameSceneManager, LoadStatus_SceneSetHome.SetupInit(), null)
			{
				this.m_InformationButton = null;
				this.m_FriendButton = null;
				this.m_PresentButton = null;
				this.m_HomeBanner = null;
				this.m_PopupWindow = null;
				this.SetRightOffsetPos(new Vector2(1100f, 0f));
				this.m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
				this.m_GameSceneManager.GetHomeUISet().SetNextUseCharacter();
				this.m_GameSceneManager.GetHomeUISet().SetNextUseMessageBalloon();
				this.m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.HOME, ESceneTransitionType.SLIDEOUTIN);
				this.m_GameSceneManager.GetHomeUISet().SetNextUseStatusWindow();
				this.m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
			}

			/// <summary>
			/// Uses the m_Active field, not the parameter, and has no null checks, so it relies on
			/// Initialize having run. The badge is active only while the scene is active and unread
			/// news exists.
			/// </summary>
			public override void onActiveControl(bool InputActive)
			{
				this.m_InformationButton.ActiveControl(this.m_Active);
				this.m_FriendButton.ActiveControl(this.m_Active);
				this.m_PresentButton.ActiveControl(this.m_Active);
				this.m_newInformation.ActiveControl(this.m_Active && this.m_isInfomationNew);
				this.m_HomeBanner.ActiveControl(this.m_Active);
			}

			/// <summary>
			/// The badge is left out here because only the tappable parts take colliders.
			/// </summary>
			public override void onColliderControl(bool InputCollider)
			{
				this.m_InformationButton.ColliderControl(this.m_Collider);
				this.m_FriendButton.ColliderControl(this.m_Collider);
				this.m_PresentButton.ColliderControl(this.m_Collider);
				this.m_HomeBanner.ColliderControl(this.m_Collider);
			}

			/// <summary>
			/// Each part is null-checked and then nulled after disposal, so a partly initialized
			/// scene or a second call does not touch disposed objects.
			/// </summary>
			public override void Dispose()
			{
				if (this.m_PopupWindow != null)
				{
					this.m_PopupWindow.Dispose();
					this.m_PopupWindow = null;
				}
				if (this.m_HomeBanner != null)
				{
					this.m_HomeBanner.Dispose();
					this.m_HomeBanner = null;
				}
				if (this.m_PresentButton != null)
				{
					this.m_PresentButton.Dispose();
					this.m_PresentButton = null;
				}
				if (this.m_FriendButton != null)
				{
					this.m_FriendButton.Dispose();
					this.m_FriendButton = null;
				}
				if (this.m_InformationButton != null)
				{
					this.m_InformationButton.Dispose();
					this.m_InformationButton = null;
				}
				if (this.m_newInformation != null)
				{
					this.m_newInformation.Dispose();
					this.m_newInformation = null;
				}
			}

			public override void Initialize()
			{
				base.PlayBGM(GameStatus.SystemSoundID.BGM3_Home);
				this.m_InformationButton = new CHomeInfoButton("home_btn_news", new Vector2(1323f, 285f), 0, this.m_BasePos, this.m_BaseZ, 0, base.GetGameObjectFactory());
				// Places the badge from the news button position. (1323,285) − (188,186)×0.5 +
				// (154,40) = (1229,192) + (154,40) = (1383,232).
				this.m_newInformation = base.GetGameObjectFactory().CreateUISprite("common_img_new", "NewsNew", new Vector2(1323f, 285f) - new Vector2(188f, 186f) * 0.5f + new Vector2(154f, 40f), 1);
				this.m_newInformation.SetBase(this.m_BasePos, this.m_BaseZ);
				this.m_newInformation.SetLocalScale(0.8f);
				// A new-info count of 0 or less leaves the badge hidden.
				this.m_isInfomationNew = (0 < GameData.inst.m_userCommon.m_newInfoNum);
				// The friend and present buttons take their new counts as the sixth argument. The
				// news button passes 0 and relies on the separate badge sprite instead.
				this.m_FriendButton = new CHomeInfoButton("home_btn_friend", new Vector2(1543f, 285f), 0, this.m_BasePos, this.m_BaseZ, GameData.inst.m_userCommon.m_newFriendNum, base.GetGameObjectFactory());
				this.m_PresentButton = new CHomeInfoButton("home_btn_present", new Vector2(1766f, 285f), 0, this.m_BasePos, this.m_BaseZ, GameData.inst.m_userCommon.m_newPresentNum, base.GetGameObjectFactory());
				this.m_HomeBanner = new CHomeBanner(new Vector2(1440f, 575f), new Vector2(824f, 366f), 0, base.GetGameObjectFactory());
				this.m_HomeBanner.SetBase(this.m_BasePos, this.m_BaseZ);
				this.m_GameSceneManager.GetHomeUISet().GetMessageBalloon().SetShow(false);
				this.m_GameSceneManager.GetHomeUISet().GetStatusWindow().UpdateLevel();
				this.m_GameSceneManager.GetHomeUISet().GetStatusWindow().UpdateBoost();
				this.m_GameSceneManager.SetNextTitleText(GameStatus.TextID.Home);
				this.CreateUiDesctiptionWindow();
			}

			public override bool IsLoading()
			{
				// The scene counts as loading while the banner's first load runs or the base scene
				// is still loading.
				return (this.m_HomeBanner != null && this.m_HomeBanner.IsLoadingFirst()) || base.IsLoading();
			}

			/// <summary>
			/// Banner loading advances even while input is off, so the banner can finish loading
			/// during transitions.
			/// </summary>
			public override void Update()
			{
				if (this.m_HomeBanner != null)
				{
					this.m_HomeBanner.UpdateLoading();
				}
				if (this.m_Active && this.m_Collider)
				{
					this.Event();
				}
			}

			public override void UpdatePos()
			{
				base.UpdatePos();
				if (this.m_InformationButton != null)
				{
					this.m_InformationButton.UpdatePos();
				}
				if (this.m_FriendButton != null)
				{
					this.m_FriendButton.UpdatePos();
				}
				if (this.m_PresentButton != null)
				{
					this.m_PresentButton.UpdatePos();
				}
				if (this.m_newInformation != null)
				{
					this.m_newInformation.UpdatePos();
				}
				if (this.m_HomeBanner != null)
				{
					this.m_HomeBanner.UpdatePos();
				}
			}

			/// <summary>
			/// An open popup is modal. Only the popup is updated and the buttons and banner are
			/// skipped that frame. Each button is checked on its own, and the banner is handled
			/// after them.
			/// </summary>
			private void Event()
			{
				if (this.m_PopupWindow != null)
				{
					this.UpdatePopupWindow();
					return;
				}
				this.m_InformationButton.CheckInput(this.m_GameSceneManager.GetInputState());
				this.m_FriendButton.CheckInput(this.m_GameSceneManager.GetInputState());
				this.m_PresentButton.CheckInput(this.m_GameSceneManager.GetInputState());
				this.m_GameSceneManager.GetHomeUISet().UpdateMessageBalloon();
				if (this.m_InformationButton.IsTapped())
				{
					base.PlayTapSE();
					this.OpenNews();
				}
				if (this.m_FriendButton.IsTapped())
				{
					base.PlayTapSE();
					this.m_GameSceneManager.BeginTransition(new Scene.S4001(this.m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
				}
				if (this.m_PresentButton.IsTapped())
				{
					base.PlayTapSE();
					this.m_GameSceneManager.BeginTransition(new Scene.S9041(this.m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
				}
				this.UpdateBanner();
			}

			/// <summary>
			/// Turns off the shared home UI colliders on every frame the popup is open, and turns
			/// them back on only after OK is tapped.
			/// </summary>
			private void UpdatePopupWindow()
			{
				this.m_GameSceneManager.GetHomeUISet().ColliderControl(false);
				this.m_PopupWindow.Update(this.m_GameSceneManager.GetInputState());
				if (this.m_PopupWindow.IsTappedOKButton())
				{
					base.PlayTapSE();
					this.m_PopupWindow.Dispose();
					this.m_PopupWindow = null;
					this.m_GameSceneManager.GetHomeUISet().ColliderControl(true);
				}
			}

			/// <summary>
			/// CheckInput returns null when no banner was tapped. An Event banner with no event
			/// data plays no sound and changes nothing. A group event whose group number is 0 goes
			/// to S8002; any other event goes to S8001 at ROOT. Jump values not listed are ignored.
			/// </summary>
			private void UpdateBanner()
			{
				this.m_HomeBanner.Update();
				CHomeBanner.BannerData bannerData = this.m_HomeBanner.CheckInput(this.m_GameSceneManager.GetInputState());
				if (bannerData == null)
				{
					return;
				}
				switch (bannerData.m_homeBanner.m_jumpScene)
				{
				case GameStatus.BaseHomeBannerList.JumpScene.Story:
					base.PlayTapSE();
					this.m_GameSceneManager.BeginTransition(new Scene.S1201(this.m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
					break;
				case GameStatus.BaseHomeBannerList.JumpScene.Gacha:
					base.PlayTapSE();
					this.m_GameSceneManager.BeginTransition(new Scene.S2301(this.m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
					break;
				case GameStatus.BaseHomeBannerList.JumpScene.Event:
					if (bannerData.m_event != null)
					{
						base.PlayTapSE();
						if (bannerData.m_event.m_eventType == GameStatus.BaseEventList.BaseEvent.EventType.Group && bannerData.m_event.GetGroupNo() == 0)
						{
							this.m_GameSceneManager.BeginTransition(new Scene.S8002(this.m_GameSceneManager, bannerData.m_event), ESceneTransitionType.SLIDEOUTIN);
						}
						else
						{
							this.m_GameSceneManager.BeginTransition(new Scene.S8001(this.m_GameSceneManager, bannerData.m_event, CEventMainView.ELocalState.ROOT, true, 0f), ESceneTransitionType.SLIDEOUTIN);
						}
					}
					break;
				case GameStatus.BaseHomeBannerList.JumpScene.Shop:
					base.PlayTapSE();
					this.m_GameSceneManager.BeginTransition(new Scene.S2401(this.m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
					break;
				case GameStatus.BaseHomeBannerList.JumpScene.Presentbox:
					base.PlayTapSE();
					this.m_GameSceneManager.BeginTransition(new Scene.S9041(this.m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
					break;
				case GameStatus.BaseHomeBannerList.JumpScene.Live:
					base.PlayTapSE();
					this.m_GameSceneManager.BeginTransition(new Scene.S1501(this.m_GameSceneManager, null), ESceneTransitionType.FADEOUTIN);
					break;
				case GameStatus.BaseHomeBannerList.JumpScene.New:
					base.PlayTapSE();
					this.OpenNews();
					break;
				}
			}

			/// <summary>
			/// Concatenates the music log and then the story log. Both getters clear their logs, so
			/// the same lines never reappear on a later visit. If both are null or empty, no popup
			/// is made.
			/// </summary>
			protected override void FinishedTransitionIn()
			{
				string text = string.Empty;
				string andClearNewMusicLog = GameData.inst.m_userMusicList.getAndClearNewMusicLog();
				if (andClearNewMusicLog != null)
				{
					text += andClearNewMusicLog;
				}
				string andClearNewStoryLog = GameData.inst.m_userStoryList.getAndClearNewStoryLog();
				if (andClearNewStoryLog != null)
				{
					text += andClearNewStoryLog;
				}
				if (!string.IsNullOrEmpty(text))
				{
					this.m_PopupWindow = new CPopupWindow(92, "確認", text, base.GetGameObjectFactory(), CPopupMode.OK, "ＯＫ", string.Empty, false, CPopupWindow.ECaptionStyle.CONFIRM);
					this.m_PopupWindow.ColliderControl(true);
				}
			}

			/// <summary>
			/// Opens the news web window every time. If news was unread, it stores the news
			/// bundle's version from the file list as the last-read version and saves at once. It
			/// also clears the flag and hides the badge, so later taps only open the window.
			/// </summary>
			private void OpenNews()
			{
				this.OpenPopupWebWindow("news", "新着情報");
				if (this.m_isInfomationNew)
				{
					GameStatus.BaseFile info = GameData.inst.m_baseFileList.getInfo("news.unity3d");
					LocalSave.SetInt(LocalSaveDataType.Flag_NewsReadLastVersion, info.m_Version);
					LocalSave.Save();
					this.m_isInfomationNew = false;
					this.m_newInformation.ActiveControl(this.m_isInfomationNew);
				}
			}

			private CHomeInfoButton m_InformationButton;

			private CHomeInfoButton m_FriendButton;

			private CHomeInfoButton m_PresentButton;

			private CSprite m_newInformation;

			/// <summary>
			/// Tracks whether the badge should show. Initialize sets it from the server count, and
			/// only OpenNews clears it.
			/// </summary>
			private bool m_isInfomationNew;

			private CHomeBanner m_HomeBanner;

			/// <summary>
			/// A non-null value means a modal popup is open; Event checks this before anything
			/// else.
			/// </summary>
			private CPopupWindow m_PopupWindow;
		}
	}
}
