/*
 * Shows an optional friend-request window for the live's guest and handles its buttons. Accepting
 * starts a SaveStatus_FriendRequest request shown through a save-status popup. While that popup
 * exists it owns input: CANCEL closes only the popup, SUCCEEDED closes both and scrolls to the fan
 * stage, and REBOOT goes to scene S1011. Declining closes the window and scrolls on.
 */
using UnityEngine;


namespace Project;

public partial class Scene : MonoBehaviour
{
    public partial class S1521 : CGameScene
    {
        void BeginFriendRequest()
		{
			// A null window means it was not created, so this stage is skipped and the fan scroll
			// begins directly.
			if( m_FriendRequestWindow == null ){
				// フレンド申請ウィンドウ出す条件を満たさなかった
				BeginScrollToIncFan();
				return;
			}

			m_LocalState = ELocalState.FRIEND_REQUEST;
			m_FriendRequestWindow.SetShow(true);
			m_FriendRequestWindow.ColliderControl(true);
			// The UI set's colliders are disabled while the window is open; both exit paths
			// re-enable them.
			m_GameSceneManager.ColliderControlUISet(false);
		}

		void EventFriendRequest()
		{
			// A save popup in progress takes priority, and the window's buttons are not read until
			// it closes.
			if( m_saveStatusAndErrorPopupFriendRequest != null ){
				switch( m_saveStatusAndErrorPopupFriendRequest.Update(m_GameSceneManager.GetInputState()) ){
				case ESaveStatusAndErrorPopupStatus.CANCEL:{
					// セーブをやめさせる
					CloseFriendSaveStatus();
					ColliderControlMain(true);
					m_GameSceneManager.ColliderControlUISet(true);
				}break;
				case ESaveStatusAndErrorPopupStatus.SUCCEEDED:{
					// 成功
					CloseFriendSaveStatus();
					CloseFriendRequestWindow();
					BeginScrollToIncFan();
					ColliderControlMain(true);
					m_GameSceneManager.ColliderControlUISet(true);
				}break;
				case ESaveStatusAndErrorPopupStatus.REBOOT:{
					// 再起動
					CloseFriendSaveStatus();
					CloseFriendRequestWindow();
					// Colliders are not restored on this path because the scene transition
					// replaces the scene.
					m_GameSceneManager.BeginTransition(new Scene.S1011( m_GameSceneManager ), ESceneTransitionType.FADEOUTIN);
				}break;
				}
			}else{
				m_FriendRequestWindow.CheckInput(m_GameSceneManager.GetInputState());

				if( m_FriendRequestWindow.IsPositiveButtonTapped() == true ){
					// 申請ボタンを押した
					PlayTapSE();
					// Any earlier popup is disposed before a new one is created, so at most one
					// exists.
					CloseFriendSaveStatus();
					// The request is started immediately with the guest's friend id, and the popup
					// tracks its status.
					m_saveStatusAndErrorPopupFriendRequest = new CSaveStatusAndErrorPopup<SaveStatus_FriendRequest>(
						SaveStatus_FriendRequest.SetupInit(m_FriendRequestWindow.userMusicGuest.m_friendid, SaveStatus_FriendRequest.RequestType.Request).Start() as SaveStatus_FriendRequest,
						GetGameObjectFactory()
					);
					ColliderControlMain(false);
					m_GameSceneManager.ColliderControlUISet(false);
				}else if( m_FriendRequestWindow.IsNegativeButtonTapped() == true ){
					// 申請しない
					PlaySE(GameStatus.SystemSoundID.SE_Back);
					CloseFriendRequestWindow();
					BeginScrollToIncFan();
					m_GameSceneManager.ColliderControlUISet(true);
				}
			}
		}
		
		void CloseFriendRequestWindow()
		{
			// Null checks make both close methods safe to call repeatedly; nulling the field marks
			// the object as gone.
			if( m_FriendRequestWindow == null )
				return;

			m_FriendRequestWindow.Dispose();
			m_FriendRequestWindow = null;
		}

		void CloseFriendSaveStatus()
		{
			if( m_saveStatusAndErrorPopupFriendRequest == null )
				return;

			m_saveStatusAndErrorPopupFriendRequest.Dispose();
			m_saveStatusAndErrorPopupFriendRequest = null;
		}
    }
}
