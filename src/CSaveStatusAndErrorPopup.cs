/*
 * Watches a save status object each frame and turns it into a result for the caller: still
 * updating, succeeded, or an error popup that the user answers. While a popup is open, Update only
 * drives the popup; once it closes, the next Update goes back to reading the status. Retry closes
 * the popup and restarts the save through the status object.
 */
using UnityEngine;

//!< セーブのステータスとエラー時に出すポップアップ
//!< ポップアップがでている間もセーブのステータスを更新する。
//!< リトライする場合にはポップアップを閉じてもう１度セーブし直す。
public class CSaveStatusAndErrorPopup<T>:CCtrlBase where T:SaveLoadStatusBase
{
	private T						m_SaveStatus;
	private CGameObjectFactory		m_GameObjectFactory;
	private CPopupWindow			m_ErrorPopupWindow;

	public CSaveStatusAndErrorPopup( T SaveStatus, CGameObjectFactory GameObjectFactory )
	{
		m_SaveStatus 		= SaveStatus;
		m_GameObjectFactory	= GameObjectFactory;
		m_ErrorPopupWindow	= null;
	}

	public override void Dispose()
	{
		if( m_ErrorPopupWindow != null )
		{
			m_ErrorPopupWindow.Dispose();
			m_ErrorPopupWindow	= null;
		}
	}

	public override void ActiveControl( bool Active )
	{
		if( m_ErrorPopupWindow != null )
		{
			m_ErrorPopupWindow.ActiveControl( Active );
		}
	}

	public override void ColliderControl( bool Collider )
	{
		if( m_ErrorPopupWindow != null )
		{
			m_ErrorPopupWindow.ColliderControl( Collider );
		}
	}

	public T GetSaveStatus(){return m_SaveStatus;}

	//!< ポップアップの更新をする
	public ESaveStatusAndErrorPopupStatus Update( CInputState InputState )
	{
		if( m_ErrorPopupWindow != null )
		{
			return DoErrorPopupWindow( InputState );
		}

		// Success is tested before the error, reboot and cancel flags, so it wins when several are
		// set.
		if( m_SaveStatus.isSuccess )
		{
			return ESaveStatusAndErrorPopupStatus.SUCCEEDED;
		}

		if( m_SaveStatus.isError )
		{
			OpenErrorPopupWindow();
			return ESaveStatusAndErrorPopupStatus.OPENPOPUP;
		}
		else if ( m_SaveStatus.isReboot )
		{
			OpenErrorPopupWindow();
			return ESaveStatusAndErrorPopupStatus.OPENPOPUP;
		}
		else if ( m_SaveStatus.isCancel )
		{
			OpenErrorPopupWindow();
			return ESaveStatusAndErrorPopupStatus.OPENPOPUP;
		}

		return ESaveStatusAndErrorPopupStatus.UPDATING;
	}

	//!< セーブエラーポップアップを開く
	private void OpenErrorPopupWindow()
	{
		// Closing any existing popup first keeps at most one popup open at a time.
		CloseErrorPopupWindow();

		string DispMessage = m_SaveStatus.getDispErrorMessage();
		// An error gives two buttons, retry as OK and reboot as cancel; the reboot and cancel
		// states each give a single OK button.
		if( m_SaveStatus.isError ){
		m_ErrorPopupWindow	= new CPopupWindow( (int)CGameSceneManager.EZOrder.SYSTEMPOPUP, "エラー", DispMessage, m_GameObjectFactory, CPopupMode.YES_NO, "リトライ", "再起動" );

		}else if( m_SaveStatus.isReboot ){
		m_ErrorPopupWindow	= new CPopupWindow( (int)CGameSceneManager.EZOrder.SYSTEMPOPUP, "エラー", DispMessage, m_GameObjectFactory, CPopupMode.OK, "再起動", "いいえ" );
		
		}else if( m_SaveStatus.isCancel ){
		m_ErrorPopupWindow	= new CPopupWindow( (int)CGameSceneManager.EZOrder.SYSTEMPOPUP, "エラー", DispMessage, m_GameObjectFactory, CPopupMode.OK, "ＯＫ", "いいえ" );
		}
		
		m_ErrorPopupWindow.ColliderControl( true );
	}

	//!< ポップアップを操作する
	//!< ポップアップを操作可能の間は更新しない
	private ESaveStatusAndErrorPopupStatus DoErrorPopupWindow( CInputState InputState )
	{
		m_ErrorPopupWindow.Update( InputState );

		// The flags are read again when the tap happens, so the action follows the status at that
		// moment rather than the status when the popup opened.
		if( m_ErrorPopupWindow.IsTappedOKButton() ){
			if( m_SaveStatus.isError ){
				SystemSoundManager.GetInstance().Play( GameStatus.SystemSoundID.SE_Main_Button, false );
				Retry();
				// Returns DOPOPUP even though the popup is already gone; the next Update finds no
				// popup and goes back to polling the retried save.
				return ESaveStatusAndErrorPopupStatus.DOPOPUP;
			}else if( m_SaveStatus.isReboot ){
				SystemSoundManager.GetInstance().Play( GameStatus.SystemSoundID.SE_Main_Button, false );
				CloseErrorPopupWindow();
				return ESaveStatusAndErrorPopupStatus.REBOOT;
			}else if( m_SaveStatus.isCancel ){
				SystemSoundManager.GetInstance().Play( GameStatus.SystemSoundID.SE_Back, true );
				CloseErrorPopupWindow();
				return ESaveStatusAndErrorPopupStatus.CANCEL;
			}
		}

		// Only the error popup has a cancel button, and tapping it leads to a reboot.
		if( m_ErrorPopupWindow.IsTappedCancelButton() )
		{
			SystemSoundManager.GetInstance().Play( GameStatus.SystemSoundID.SE_Main_Button, false );
			CloseErrorPopupWindow();
			return ESaveStatusAndErrorPopupStatus.REBOOT;
		}

		return ESaveStatusAndErrorPopupStatus.DOPOPUP;
	}

	//!< セーブエラーポップアップを閉じる
	private void CloseErrorPopupWindow()
	{
		if( m_ErrorPopupWindow != null )
		{
			m_ErrorPopupWindow.Dispose();
			m_ErrorPopupWindow	= null;
		}
	}

	//!< リトライ処理
	private void Retry()
	{
		CloseErrorPopupWindow();
		m_SaveStatus.Retry();
	}
}
