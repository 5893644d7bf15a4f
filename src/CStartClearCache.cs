/*
 * Runs a cache-clear flow as three popups shown one at a time over a half-black backdrop: a
 * confirmation popup, a progress view that starts DownloadResourceAllDelete.DeleteStart, and a
 * result popup. Each Open method first closes all three, so at most one popup field is non-null,
 * and every popup sits at ZOrder + 1, one step above the backdrop. The constructor opens the
 * confirmation popup. The owner calls Update each frame, polls the IsTapped methods and then calls
 * the next Open method itself.
 */
using UnityEngine;

using UnityEngine.Purchasing;
using Ionic.Zip;


public class CStartClearCache : CCtrlBase {
	//親スプライト
	private int m_ZOrder;
	/// <summary>
	/// Kept so that the Open methods can build new popups with the same base, observer and factory
	/// long after construction.
	/// </summary>
	private CSpriteBasePos m_BasePos;
	private CSpriteBaseZ m_BaseZ;
	private CSpriteObserver m_SpriteObserver;
	private CGameObjectFactory m_GameObjectFactory;
	
	//バックスプライト
	private CHalfBlackBackSprite m_Background;
	
	//ポップアップ
	private CStartInheritingPopupWindow	m_ConfirmPopup;
	private CStartClearCacheProgressView m_ProgressView;
	private CStartInheritingPopupWindow	m_ResultPopup;
	
	public CStartClearCache(	int ZOrder,
					 			CSpriteBasePos BasePos,
								CSpriteBaseZ BaseZ,
								CSpriteObserver SpriteObserver,
								CGameObjectFactory GameObjectFactory){
		//値の保存
		m_ZOrder = ZOrder;
		m_BasePos = BasePos;
		m_BaseZ = BaseZ;
		m_SpriteObserver = SpriteObserver;
		m_GameObjectFactory = GameObjectFactory;
		
		//リソース読込
		m_Background = new CHalfBlackBackSprite(ZOrder, BaseZ, GameObjectFactory);
		
		//その他の変数
		m_ConfirmPopup = null;
		m_ProgressView = null;
		m_ResultPopup = null;
		
		// All three popup fields were just set to null, so the CloseAllPopup inside this call does
		// nothing here.
		OpenConfirmPopup();
	}
	
	/// <summary>
	/// Every Close helper checks for null and clears its field, so Dispose works at any stage of
	/// the flow and a second call does nothing.
	/// </summary>
	public override void Dispose(){
		// ポップアップを閉じる
		CloseResultPopup (m_SpriteObserver);
		CloseProgressView (m_SpriteObserver);
		CloseConfirmPopup (m_SpriteObserver);
		
		if(m_Background != null){
			m_Background.Dispose();
			m_Background = null;
		}
	}
	
	/// <summary>
	/// Only the popup that currently exists is forwarded to; the backdrop is not toggled.
	/// </summary>
	public override void ActiveControl(bool Active){
		if (m_ConfirmPopup != null) 	{ m_ConfirmPopup.ActiveControl(Active); }
		if (m_ProgressView != null)		{ m_ProgressView.ActiveControl(Active); }
		if (m_ResultPopup != null)		{ m_ResultPopup.ActiveControl(Active); }
	}
	
	public override void ColliderControl(bool Collider){
		if (m_ConfirmPopup != null) 	{ m_ConfirmPopup.ColliderControl(Collider); }
		if (m_ProgressView != null)		{ m_ProgressView.ColliderControl(Collider); }
		if (m_ResultPopup != null)		{ m_ResultPopup.ColliderControl(Collider); }
	}
	
	
	// 全てのポップアップを閉じる
	private void CloseAllPopup () {
		CloseResultPopup (m_SpriteObserver);
		CloseProgressView (m_SpriteObserver);
		CloseConfirmPopup (m_SpriteObserver);
	}
	
	//確認ポップアップ
	public void OpenConfirmPopup () {
		// Closing everything first keeps a single popup alive, even if the owner calls the Open
		// methods out of order.
		CloseAllPopup ();
		m_ConfirmPopup = new CStartInheritingPopupWindow(
				"キャッシュクリア", 
				"端末に一時的に保存されているデータを削除します。\n"+
				"表示される画像がおかしい場合や正常にゲームを進行できない場合\n"+
				"キャッシュクリアを実行することで改善する場合があります。\n\n"+
				"キャッシュクリア後は一時的にロードが長くなる場合があります。",
				true,
				m_ZOrder + 1,
				m_BasePos,
				m_BaseZ,
				m_SpriteObserver,
				m_GameObjectFactory);
		// Colliders are enabled straight away rather than waiting for the owner's ColliderControl
		// call.
		m_ConfirmPopup.ColliderControl (true);
	}
	
	private void CloseConfirmPopup (CSpriteObserver SpriteObserver) {
		if (m_ConfirmPopup != null) {
			m_ConfirmPopup.Dispose (SpriteObserver);
			m_ConfirmPopup = null;
		}
	}
	
	//処理中ポップアップ
	public void OpenProgressView () {
		CloseAllPopup ();
		m_ProgressView = new CStartClearCacheProgressView (
				m_ZOrder + 1, 
				m_BasePos,
				m_BaseZ,
				m_SpriteObserver,
				m_GameObjectFactory);
		m_ProgressView.ColliderControl (true);
                
		// Deletion starts only after the progress view exists; its completion is polled through
		// IsTappedProgressViewCloseButton.
		DownloadResourceAllDelete.DeleteStart();
	}
	
	private void CloseProgressView (CSpriteObserver SpriteObserver) {
		if (m_ProgressView != null) {
			m_ProgressView.Dispose (SpriteObserver);
			m_ProgressView = null;
		}
	}
	
	//結果ポップアップ
	public void OpenResultPopup () {
		CloseAllPopup ();
		m_ResultPopup = new CStartInheritingPopupWindow(
			"キャッシュクリア", 
			"キャッシュをクリアしました。\n"+
			"問題が解決されない場合はサポート窓口からご連絡ください。",
			false,
			m_ZOrder + 1,
			m_BasePos,
			m_BaseZ,
			m_SpriteObserver,
			m_GameObjectFactory);
		m_ResultPopup.ColliderControl (true);
	}
	
	private void CloseResultPopup (CSpriteObserver SpriteObserver) {
		if (m_ResultPopup != null) {
			m_ResultPopup.Dispose (SpriteObserver);
			m_ResultPopup = null;
		}
	}
    
	public void Update(CInputState InputState){
		if (m_ConfirmPopup != null) {
			m_ConfirmPopup.CheckInput (InputState);
		}
		
		// The progress view's Update only animates its marks.
		if (m_ProgressView != null) {
			m_ProgressView.Update (InputState);
		}
		
		if (m_ResultPopup != null) {
			m_ResultPopup.CheckInput (InputState);
		}
	}
	
	public bool IsTappedConfirmOKButton () {
		if (m_ConfirmPopup != null && m_ConfirmPopup.IsTappedDecideButton ()) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Either button on the result popup counts as a cancel, so dismissing the result ends the flow
	/// the same way as cancelling the confirmation.
	/// </summary>
	public bool IsTappedCancelButton () {
		if (m_ConfirmPopup != null && m_ConfirmPopup.IsTappedCancelButton ()) {
			return true;
		}
		if (m_ResultPopup != null && 
				(m_ResultPopup.IsTappedCancelButton () || m_ResultPopup.IsTappedDecideButton ())) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// No button is read: this becomes true as soon as the progress view exists and
	/// DownloadResourceAllDelete.isDone reports completion. The owner can then call
	/// OpenResultPopup.
	/// </summary>
	public bool IsTappedProgressViewCloseButton () {
		if (m_ProgressView != null && DownloadResourceAllDelete.isDone ()) {
			return true;
		}
		
		return false;
	}
}
