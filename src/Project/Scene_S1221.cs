/*
 * Loading screen shown before the story scene. Initialize starts downloading the scenario's files
 * and creates the loading view. Each Update refreshes the view, and runs Event only while the
 * scene is both active and accepting input. Event checks in order: an open popup, the wait for the
 * scene manager to be prepared, and the download status. On success it transitions to S1211 with
 * the same scenario and tutorial number. On errors a popup offers a retry, which restarts the
 * download, or a return to the home scene S1011.
 */
using System;
using UnityEngine;

namespace Project
{
	public partial class Scene
	{
		// ストーリーローディングシーン
		public class S1221 : CGameScene
		{
			// ゲームシーンマネージャーが進行中か
			private bool m_GameSceneManagerPreparing;

			// 描画
			CLoadingView m_View;
			
			// シナリオ情報
			CStoryScenarioInfo m_scenarioInfo;

			// ポップアップウインドウ
			CPopupWindow m_PopupWindow;

			// チュートリアルナンバー
			int m_tutorialNumber;

			// ダウンロードファイル情報
			LoadStatus_DownloadFileList m_LoadStatus_DownloadFileList;

			// コンストラクタ
			public S1221( CGameSceneManager GameSceneManager, CStoryScenarioInfo scenarioInfo, int tutorialNumber = 0, SaveLoadStatusBase NeedLoadStatus = null ) : base( GameSceneManager, NeedLoadStatus, null )
			{
				m_tutorialNumber = tutorialNumber;
				m_GameSceneManagerPreparing = false;
				m_View = null;
				m_PopupWindow = null;
				m_scenarioInfo = scenarioInfo;
				// The next screen is told to use the background from the home UI set.
				this.m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
			}

			// チュートリアルシーン用
			public S1221( CGameSceneManager GameSceneManager, int tutorialNumber ) : this( GameSceneManager, new CStoryScenarioInfo( GameStatus.BaseStory.Type.Team, 0, 0, 0 ), tutorialNumber, SaveStatus_UserInfo.SetupInitUserTutorial( GameData.inst.m_userCommon.getNextTutorialState() ) )
			{
			}

			/// <summary>
			/// アクティブ切り替え
			/// </summary>
			public override void onActiveControl( bool InputActive )
			{
				// The view and popup exist only after Initialize or an error, so each is checked
				// before use.
				if( m_View != null )
				{
					m_View.ActiveControl( m_Active );
				}
				if( m_PopupWindow != null )
				{
					m_PopupWindow.ActiveControl( m_Active );
				}
			}

			/// <summary>
			/// コライダー切り替え
			/// </summary>
			public override void onColliderControl( bool InputCollider )
			{
				// Forwards the scene's collider state to whichever UI elements exist.
				if( m_View != null )
				{
					m_View.ColliderControl( m_Collider );
				}
				if( m_PopupWindow != null )
				{
					m_PopupWindow.ColliderControl( m_Collider );
				}
			}

			/// <summary>
			/// シーンの終了
			/// </summary>
			public override void Dispose()
			{
				// Nulling the fields makes a repeated Dispose do nothing.
				if( m_PopupWindow != null )
				{
					m_PopupWindow.Dispose();
					m_PopupWindow = null;
				}
				if( m_View != null )
				{
					m_View.Dispose();
					m_View = null;
				}
			}

			// 初期化
			public override void Initialize()
			{
				// Download status is built from the scenario info; Event polls its flags every
				// frame.
				m_LoadStatus_DownloadFileList = LoadStatus_DownloadFileList.SetupInitStory( m_scenarioInfo );

				m_LoadStatus_DownloadFileList.Start();
				m_View = new CLoadingView( this.GetGameObjectFactory() );
			}

			/// <summary>
			/// 更新処理
			/// </summary>
			public override void Update()
			{
				// ロードの進行状況を表示
				if( m_View != null )
				{
					// The view is updated even while the scene is inactive, so progress keeps
					// animating.
					m_View.Update();
				}

				// 通常動作
				if( m_Active == true && m_Collider == true )
				{
					Event();
				}
			}

			// すべて終わった後
			void Event()
			{
				// m_View is used without a null check, so Initialize must have run first.
				m_View.UpdateCheck( m_GameSceneManager.GetInputState() );

				// ポップアップ表示
				if( m_PopupWindow != null )
				{
					DoPopupWindow();
				}
				// ゲームシーンマネージャーが進行中か 
				else if( m_GameSceneManagerPreparing == true )
				{
					// 通信エラー
					if( m_GameSceneManager.GetGameObjectFactory().IsError() == true )
					{
						// ポップアップウインドウ表示
						OpenPopupWindow();
					}
					// すべて終わった際にローディング完了表示まで待つ
					else if( m_GameSceneManager.GetGameObjectFactory().IsPrepared() == true && m_View.IsDisplayEnd() == true )
					{
						// Moves on only after the factory is prepared and the loading view
						// finishes its completion display.
						m_GameSceneManager.BeginTransition( new S1211( m_GameSceneManager, m_scenarioInfo, this.m_tutorialNumber ), ESceneTransitionType.FADEOUTIN );
					}
				}
				// シーン遷移
				else
				{
					// エラー
					if( m_LoadStatus_DownloadFileList.isError == true )
					{
						// Download errors, reboot and cancel all lead to a popup; success alone
						// proceeds.
						OpenPopupWindow();
					}
					// リロード
					else if( m_LoadStatus_DownloadFileList.isReboot == true )
					{
						// Reboot shows a single OK button; DoPopupWindow sends that case to the
						// home scene.
						OpenPopupWindow( CPopupMode.OK, "OK" );
					}
					// キャンセル
					else if( m_LoadStatus_DownloadFileList.isCancel == true )
					{
						OpenPopupWindow();
					}
					// 成功
					else if( m_LoadStatus_DownloadFileList.isSuccess == true )
					{
						// 破棄をせずに画面を開く
						m_GameSceneManager.BeginInit();
						// From the next frame, Event waits on the scene manager instead of the
						// download.
						m_GameSceneManagerPreparing = true;
					}
				}
			}

			/// <summary>
			/// ポップアップウインドウを開く
			/// </summary>
			void OpenPopupWindow( CPopupMode popupMode = CPopupMode.YES_NO, string buttonName = "はい" )
			{
				// すでに存在しているか
				if( m_PopupWindow != null ) return;

				// The popup text comes from the download status's error message.
				string DisplayMessage = m_LoadStatus_DownloadFileList.getDispErrorMessage();
				m_PopupWindow = new CPopupWindow( 100, "エラー",
					DisplayMessage, this.GetGameObjectFactory(), popupMode, buttonName, "いいえ" );

				// コンテンツをポップアップ
				m_PopupWindow.ColliderControl( true );
			}


			/// <summary>
			/// ポップアップの動作
			/// </summary>
			void DoPopupWindow()
			{
				m_PopupWindow.Update( m_GameSceneManager.GetInputState() );

				// OK
				if( m_LoadStatus_DownloadFileList.isReboot == true )
				{
					// OK
					if( m_PopupWindow.IsTappedOKButton() == true )
					{
						// 決定SE再生
						this.PlaySE( GameStatus.SystemSoundID.SE_Back );

						// In the reboot case, OK closes the popup and returns to the home scene;
						// no retry is offered.
						m_PopupWindow.Dispose();
						m_PopupWindow = null;

						// ホーム画面
						m_GameSceneManager.BeginTransition( new S1011( m_GameSceneManager ), ESceneTransitionType.FADEOUTIN );
					}
				}
				// リトライ
				else
				{
					// OK
					if( m_PopupWindow.IsTappedOKButton() == true )
					{
						// 決定SE再生
						this.PlayTapSE();

						m_PopupWindow.Dispose();
						m_PopupWindow = null;

						// Retry restarts the download; with the popup cleared, Event goes back to
						// polling its flags.
						m_LoadStatus_DownloadFileList.Retry();
					}
					// Cancel
					else if( m_PopupWindow.IsTappedCancelButton() == true )
					{
						// 決定SE再生
						this.PlaySE( GameStatus.SystemSoundID.SE_Back );

						// Cancel gives up on loading and returns to the home scene.
						m_PopupWindow.Dispose();
						m_PopupWindow = null;

						// ホーム画面
						m_GameSceneManager.BeginTransition( new S1011( m_GameSceneManager ), ESceneTransitionType.FADEOUTIN );
					}
				}
			}
		}
	}
}
