/*
 * Loads and shows the loading-screen graphics, loads a set of SD characters, reacts to the
 * tutorial-state request, and drives the error popup for the file-list download. CheckLoadCG and
 * CheckLoadSDChara are polled and return true once their work is finished. CheckLoadCG first
 * starts an asynchronous asset-bundle load, then waits on it, then builds the progress sprites
 * from it. EventSceneSetTutorial either passes control to the shared error popup or, on success,
 * moves to the tutorial scenario scene. DoPopupWindow lets the user retry the download or return
 * to S1011.
 */
using System;
using UnityEngine;

namespace Project
{
	public partial class Scene : MonoBehaviour
	{
		public partial class S1041 : CGameScene
		{
			/// <summary>
			/// Works in three phases across calls. The first call starts the async load and returns
			/// false. Later calls return false while the loader is not done. The call that finds it
			/// done builds every sprite and returns true. Any call after that returns true at once.
			/// </summary>
			private bool CheckLoadCG()
			{
				if (this.m_NowLoadingMark != null)
				{
					return true;
				}
				if (this.m_CGLocalLoader == null)
				{
					this.m_CGLocalLoader = AssetBundleLocalLoader.LoadAssetbundleASync("loading", AssetPath.Type.Loading, AssetPath.FileType.Asset);
				}
				else
				{
					if (!this.m_CGLocalLoader.isDone)
					{
						return false;
					}
					// m_NowLoadingMark is the "already built" flag tested at the top of this
					// method, so it must stay assigned once created.
					this.m_NowLoadingMark = new CSprite(this.m_CGLocalLoader.getSprite2DFromPrefab("loading", "loading_txt_l"), "NowLoadingMark", Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(960f, 537f), 3, 1f);
					this.m_GaugeBase = new CSprite(this.m_CGLocalLoader.getSprite2DFromPrefab("loading", "loading_loading_base"), "GaugeBase", Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(960f, 912f), 3, 1f);
					this.m_GaugeBase.SetUseMask(true);
					this.m_Gauge = new CSprite(this.m_CGLocalLoader.getSprite2DFromPrefab("loading", "loading_loading_bar2"), "GaugeBar", Unity.Scene.Canvas.Layer1, Anchor.TopLeft, Vector2.zero, 4, 1f);
					this.m_Gauge.SetParent(this.m_GaugeBase, false);
					// A pivot x of 0 makes the position set next the bar's left edge, at x=202 on
					// the gauge row y=912.
					this.m_Gauge.SetPivot(new Vector2(0f, 0.5f));
					this.m_Gauge.SetPos(new Vector2(202f, 912f));
					this.m_NumberSpriteFactory = new CNumberSpriteFactory("loading_num_{0}", this.m_CGLocalLoader, "loading", GameObject.Find("/Pool").transform);
					// The two number sprites share one factory and sit either side of x=958. The
					// first is right-justified ending at 906; the second starts at 958, where the
					// slash sprite also sits. All three start hidden at value 0.
					this.m_NumberSprite1 = new CNumberSprite(null, Unity.Scene.Canvas.Layer1, Anchor.TopLeft, Vector2.zero, 3, CNumberSprite.ECGType.LOADING_NUM, Color.white, 4, 1f, null, this.m_NumberSpriteFactory);
					this.m_NumberSprite1.SetRightJustified(true);
					this.m_NumberSprite1.SetFixedWidth(true);
					this.m_NumberSprite1.SetPos(new Vector2(906f, 1013f));
					this.m_NumberSprite1.SetNumber(0);
					this.m_NumberSprite1.SetShow(false);
					this.m_NumberSprite2 = new CNumberSprite(null, Unity.Scene.Canvas.Layer1, Anchor.TopLeft, Vector2.zero, 3, CNumberSprite.ECGType.LOADING_NUM, Color.white, 4, 1f, null, this.m_NumberSpriteFactory);
					this.m_NumberSprite2.SetFixedWidth(true);
					this.m_NumberSprite2.SetPos(new Vector2(958f, 1013f));
					this.m_NumberSprite2.SetNumber(0);
					this.m_NumberSprite2.SetShow(false);
					// Any exception while creating the slash sprite is swallowed, so
					// m_NumberSlashSprite can stay null while the rest of the loading screen still
					// comes up.
					try
					{
						this.m_NumberSlashSprite = new CSprite(this.m_CGLocalLoader.getSprite2DFromPrefab("loading", "loading_num_slash"), "Denom", Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(958f, 1013f), 3, 1f);
						this.m_NumberSlashSprite.SetShow(false);
					}
					catch
					{
					}
					// Sorts Layer1 once every sprite above has been added, so the new sprites take
					// their order in the layer.
					Common.ObjectSorting(Unity.Scene.Canvas.Layer1);
					return true;
				}
				return false;
			}

			/// <summary>
			/// Creates the character list with 3 on the first call and returns its CheckLoad result
			/// on every call, so callers poll it like CheckLoadCG.
			/// </summary>
			private bool CheckLoadSDChara()
			{
				if (this.m_SDCharaList == null)
				{
					this.m_SDCharaList = new CLoadingSDCharaList(3);
				}
				return this.m_SDCharaList.CheckLoad();
			}

			/// <summary>
			/// While the error popup is open, DoErrorPopupWindow drives it and the request is
			/// dropped once that returns true. On success the request is cleared first. Only the
			/// four Scenario tutorial states start a fade transition to S1221 with that state's
			/// scenario index; any other state leaves the scene as it is. Error, reboot and cancel
			/// all open the same error popup.
			/// </summary>
			private void EventSceneSetTutorial()
			{
				if (base.IsOpenErrorPopupWindow())
				{
					if (base.DoErrorPopupWindow(this.m_sceneSetTutorial))
					{
						this.m_sceneSetTutorial = null;
					}
				}
				else if (this.m_sceneSetTutorial.isSuccess)
				{
					this.m_sceneSetTutorial = null;
					GameStatus.TutorialStateType tutorialState = GameData.inst.m_userCommon.getTutorialState();
					switch (tutorialState)
					{
					case GameStatus.TutorialStateType.Scenario1:
					case GameStatus.TutorialStateType.Scenario2:
					case GameStatus.TutorialStateType.Scenario3:
					case GameStatus.TutorialStateType.Scenario4:
						this.m_GameSceneManager.BeginTransition(new Scene.S1221(this.m_GameSceneManager, new CStoryScenarioInfo(GameStatus.BaseStory.Type.Team, 0, 0, 0), GameStatus.TutorialStateTypeExt.scenarioIndex(tutorialState), null), ESceneTransitionType.FADEOUTIN);
						break;
					}
				}
				else if (this.m_sceneSetTutorial.isError)
				{
					base.OpenErrorPopupWindow(this.m_sceneSetTutorial);
				}
				else if (this.m_sceneSetTutorial.isReboot)
				{
					base.OpenErrorPopupWindow(this.m_sceneSetTutorial);
				}
				else if (this.m_sceneSetTutorial.isCancel)
				{
					base.OpenErrorPopupWindow(this.m_sceneSetTutorial);
				}
			}

			/// <summary>
			/// Does nothing if a popup already exists, so repeated calls never stack windows. The
			/// message comes from the download status's display error text.
			/// </summary>
			private void OpenPopupWindow(CPopupMode popupMode = CPopupMode.OK, string buttonName = "はい")
			{
				if (this.m_PopupWindow != null)
				{
					return;
				}
				string dispErrorMessage = this.m_LoadStatus_DownloadFileList.getDispErrorMessage();
				this.m_PopupWindow = new CPopupWindow(100, "エラー", dispErrorMessage, base.GetGameObjectFactory(), popupMode, buttonName, "いいえ", false, CPopupWindow.ECaptionStyle.NORMAL);
				this.m_PopupWindow.ColliderControl(true);
			}

			/// <summary>
			/// Needs m_PopupWindow to be non-null. In the reboot or cancel case only OK acts. A
			/// version-up reboot also opens the store URL before the scene returns to S1011.
			/// Otherwise OK disposes the popup and retries the download, and Cancel returns to
			/// S1011.
			/// </summary>
			private void DoPopupWindow()
			{
				this.m_PopupWindow.Update(this.m_GameSceneManager.GetInputState());
				if (this.m_LoadStatus_DownloadFileList.isReboot || this.m_LoadStatus_DownloadFileList.isCancel)
				{
					if (this.m_PopupWindow.IsTappedOKButton())
					{
						if (this.m_LoadStatus_DownloadFileList.isVersionUpReboot)
						{
							Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
						}
						base.PlaySE(GameStatus.SystemSoundID.SE_Back);
						this.m_PopupWindow.Dispose();
						this.m_PopupWindow = null;
						// Clears the loading mask before leaving, because the transition to S1011
						// happens while it is still shown.
						LoadingMask.SetNowLoading(false, true, true);
						this.m_GameSceneManager.BeginTransition(new Scene.S1011(this.m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
					}
				}
				else if (this.m_PopupWindow.IsTappedOKButton())
				{
					base.PlayTapSE();
					this.m_PopupWindow.Dispose();
					this.m_PopupWindow = null;
					this.m_LoadStatus_DownloadFileList.Retry();
				}
				else if (this.m_PopupWindow.IsTappedCancelButton())
				{
					base.PlaySE(GameStatus.SystemSoundID.SE_Back);
					this.m_PopupWindow.Dispose();
					this.m_PopupWindow = null;
					LoadingMask.SetNowLoading(false, true, true);
					this.m_GameSceneManager.BeginTransition(new Scene.S1011(this.m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
				}
			}
		}
	}
}
