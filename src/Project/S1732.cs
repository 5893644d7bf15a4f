/*
 * Polls the card-evolution save-status and error popup once per call with the current input and
 * acts on the state it returns. On success it fades to the result scene S1734 with the completion
 * result. When the popup opens, only the popup's colliders stay on. Cancel disposes the popup and
 * turns the scene and shared UI colliders back on. Reboot disposes the popup and fades to S1011.
 */
using UnityEngine;
namespace Project {
public partial class Scene : MonoBehaviour {
	// 覚醒実行確認 → 保存状況＆エラーポップアップ画面
	public partial class S1732 : CGameScene
	{
		/// <summary>
		/// 保存状況を更新する
		/// </summary>
		private void UpdateSaveStatus()
		{
			switch( m_SaveStatusAndErrorPopup.Update( m_GameSceneManager.GetInputState() ) )
			{
			case ESaveStatusAndErrorPopupStatus.UPDATING:
				break;

			case ESaveStatusAndErrorPopupStatus.SUCCEEDED:
            {
                // The result has to be read before CloseSaveStatus, because that call disposes the
                // popup and sets the field to null.
                SaveStatus_CardEvolution.Result result = m_SaveStatusAndErrorPopup.GetSaveStatus().getResult_Completion();
				CloseSaveStatus();
				m_GameSceneManager.BeginTransition( new S1734(m_GameSceneManager, result), ESceneTransitionType.FADEOUTIN );
				break;
			}

			case ESaveStatusAndErrorPopupStatus.OPENPOPUP:
				ColliderControlMain( false );
				m_GameSceneManager.ColliderControlUISet( false );
				// The main list and the shared UI colliders are turned off first, so that taps
				// reach only the popup until it is cancelled.
				m_SaveStatusAndErrorPopup.ColliderControl( true );
				break;

			case ESaveStatusAndErrorPopupStatus.DOPOPUP:
				break;

			case ESaveStatusAndErrorPopupStatus.CANCEL:
				m_SaveStatusAndErrorPopup.Dispose();
				m_SaveStatusAndErrorPopup	= null;
				ColliderControlMain( true );
				m_GameSceneManager.ColliderControlUISet( true );
				break;

			case ESaveStatusAndErrorPopupStatus.REBOOT:
				m_SaveStatusAndErrorPopup.Dispose();
				m_SaveStatusAndErrorPopup	= null;
				m_GameSceneManager.BeginTransition( new S1011(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
				break;
			}
		}


		/// <summary>
		/// 保存状況＆エラーポップアップを閉じる
		/// </summary>
		private void CloseSaveStatus()
		{
			// This guard lets CloseSaveStatus be called when no popup exists; it then does
			// nothing.
			if( m_SaveStatusAndErrorPopup == null )
			{
				return;
			}
			m_SaveStatusAndErrorPopup.Dispose();
			m_SaveStatusAndErrorPopup	= null;
		}

	}
}
}
