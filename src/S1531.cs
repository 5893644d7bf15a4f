/*
 * Loading scene shown before a live. Initialize starts downloading the file list for the music,
 * difficulty and unit, and creates a loading view. Update runs Event only while the scene is
 * active and its colliders are enabled. Event waits for the download, then calls the manager's
 * BeginInit and waits until the object factory is prepared and the view has finished displaying,
 * before moving to S1511 with the tutorial or the normal constructor. Any error opens a popup,
 * which blocks all progress until the player picks retry or return to S1011. A reboot status
 * allows only the return.
 */
using UnityEngine;


namespace Project;

public partial class Scene : MonoBehaviour
{
	public partial class S1531 : CGameScene
	{
		bool m_GameSceneManagerPreparing;	// TRUE:なら次のシーンが始まってる
		CLoadingView m_View;
        GameStatus.Difficulty m_LiveDifficulty;
        uint m_musicID;
        int m_unitIndex;
        Live.PlayMode m_livePlayMode;
		CPopupWindow m_PopupWindow;

        GameStatus.UserMusicGuestList.UserMusicGuest m_userMusicGuest;

		LoadStatus_DownloadFileList m_LoadStatus_DownloadFileList;

		/// <summary>
		/// The download status stays null until Initialize runs, so Event must not run before
		/// Initialize.
		/// </summary>
		public S1531(CGameSceneManager GameSceneManager, uint musicID, GameStatus.Difficulty difficulty, int unitIndex, GameStatus.UserMusicGuestList.UserMusicGuest userMusicGuest, Live.PlayMode playMode)
			: base( GameSceneManager, LoadStatus_SceneSetLiveLoadFirst.SetupInit(), null )
		{
			m_GameSceneManagerPreparing = false;
			m_View = null;
			m_LiveDifficulty = difficulty;
			m_musicID = musicID;
            m_unitIndex = unitIndex;
            m_livePlayMode = playMode;
			m_PopupWindow = null;
            m_userMusicGuest = userMusicGuest;
			m_LoadStatus_DownloadFileList = null;
        }

        // FreeLive用.
        public S1531(CGameSceneManager GameSceneManager, uint musicID, int unitIndex, Live.PlayMode playMode)
            : this(GameSceneManager, musicID, GameStatus.Difficulty.easy, unitIndex, null, playMode)
		{
		}

        /// <summary>
        /// m_Active, not the argument, is passed on, and only to objects that currently exist.
        /// </summary>
        public override void onActiveControl(bool InputActive)
		{
			if ( m_View != null )
				m_View.ActiveControl(m_Active);

			if ( m_PopupWindow != null )
				m_PopupWindow.ActiveControl(m_Active);
		}

        public override void onColliderControl(bool InputCollider)
		{
			if ( m_View != null )
				m_View.ColliderControl(m_Collider);
			
			if ( m_PopupWindow != null )
				m_PopupWindow.ColliderControl(m_Collider);			
		}

        /// <summary>
        /// Each object is disposed and nulled, so calling Dispose again does nothing.
        /// </summary>
        public override void Dispose()
		{
			if ( m_View != null ){
				m_View.Dispose();
				m_View = null;
			}
			if ( m_PopupWindow != null ){
				m_PopupWindow.Dispose();
				m_PopupWindow = null;
			}
		}
		
        public override void Initialize()
		{
            m_LoadStatus_DownloadFileList = LoadStatus_DownloadFileList.SetupInitLive(m_musicID, m_LiveDifficulty, m_unitIndex);
			m_LoadStatus_DownloadFileList.Start();

			m_View = new CLoadingView(GetGameObjectFactory());
		}

        /// <summary>
        /// The view is updated on every call, but the load flow advances only when both m_Active
        /// and m_Collider are true.
        /// </summary>
        public override void Update()
		{
			if ( m_View != null )
				m_View.Update();

			if( m_Active == true && m_Collider == true ){
				Event();
			}
		}

		void Event()
		{
			m_View.UpdateCheck(m_GameSceneManager.GetInputState());

			// Branch order: an open popup, then the post-download preparing phase, then the normal
			// download phase.
			if ( m_PopupWindow != null ){
				DoPopupWindow();
			}
			else if ( m_GameSceneManagerPreparing == true ){
				// 次のシーンの後始末中
				if ( m_GameSceneManager.GetGameObjectFactory().IsError() ){
					// ロードエラー発生
					OpenPopupWindow( CPopupMode.YES_NO, "はい" );
				}
				else if ( m_GameSceneManager.GetGameObjectFactory().IsPrepared() && m_View.IsDisplayEnd() ){
					// ロード終了時
                    if (m_livePlayMode == Live.PlayMode.Tutorial || m_livePlayMode == Live.PlayMode.TutorialFull)
                    {
                        // Tutorial modes use the S1511 constructor without difficulty or guest.
                        m_GameSceneManager.BeginTransition(new Scene.S1511(m_GameSceneManager, m_musicID, m_unitIndex, m_livePlayMode), ESceneTransitionType.FADEOUTIN);
                    }
                    else
                    {
						m_GameSceneManager.BeginTransition(new Scene.S1511(m_GameSceneManager, m_musicID, m_LiveDifficulty, m_unitIndex, m_userMusicGuest, m_livePlayMode), ESceneTransitionType.FADEOUTIN);
                    }
				}
			}else{
				// いつものロード中
				if( m_LoadStatus_DownloadFileList.isError == true ){
					// ロードエラーが発生した場合
					OpenPopupWindow( CPopupMode.YES_NO, "はい" );
				}
				else if( m_LoadStatus_DownloadFileList.isReboot == true ){
					// 再起動しなければならない場合
					OpenPopupWindow( CPopupMode.OK, "OK" );
				}
				else if(m_LoadStatus_DownloadFileList.isCancel == true ){
					// ロードをキャンセルした場合
					OpenPopupWindow( CPopupMode.YES_NO, "はい" );
				}
				else if( m_LoadStatus_DownloadFileList.isSuccess == true ){
					// 後始末へ移行する
					m_GameSceneManager.BeginInit();
					// Setting the flag keeps later calls in the preparing branch, so BeginInit is
					// called once per successful download.
					m_GameSceneManagerPreparing = true;
				}
			}
		}

		void OpenPopupWindow( CPopupMode popupMode = CPopupMode.OK, string buttonName = "はい" )
		{
			// Returns early while a popup is open, so an error that persists across calls does not
			// create popups repeatedly.
			if ( m_PopupWindow != null )
				return;
			
			// エラー内容作成
			string ShowMessage = m_LoadStatus_DownloadFileList.getDispErrorMessage();

			// The message always comes from the download status, including for a factory error
			// raised in the preparing phase.
			m_PopupWindow = new CPopupWindow( 100,
				"エラー",
				ShowMessage,
				GetGameObjectFactory(),
				popupMode,
				buttonName,
				"いいえ",
				false,
				0);
			
			m_PopupWindow.ColliderControl(true);
		}

		void DoPopupWindow()
		{
			m_PopupWindow.Update(m_GameSceneManager.GetInputState());

			// The reboot status is checked first, whichever condition opened the popup, and it
			// allows only OK and the return to S1011.
			if( m_LoadStatus_DownloadFileList.isReboot == true ){
				// 再起動
				if( m_PopupWindow.IsTappedOKButton() == true ){
					PlaySE(GameStatus.SystemSoundID.SE_Back);
					m_PopupWindow.Dispose();
					m_PopupWindow = null;
					m_GameSceneManager.BeginTransition( new Scene.S1011( m_GameSceneManager ), ESceneTransitionType.FADEOUTIN );
				}
			}else{
				if( m_PopupWindow.IsTappedOKButton() == true ){
					// やり直し
					PlayTapSE();
					m_PopupWindow.Dispose();
					m_PopupWindow = null;
					// m_GameSceneManagerPreparing is left as it is. After a factory error, later
					// calls therefore return to the preparing branch and check the factory again.
					m_LoadStatus_DownloadFileList.Retry();
				}else if( m_PopupWindow.IsTappedCancelButton() == true ){
					// 強制終了
					PlaySE(GameStatus.SystemSoundID.SE_Back);
					m_PopupWindow.Dispose();
					m_PopupWindow = null;
					m_GameSceneManager.BeginTransition( new Scene.S1011( m_GameSceneManager ), ESceneTransitionType.FADEOUTIN );
				}
			}
		}
	}
}
