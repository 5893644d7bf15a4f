/*
 * Drives a data-takeover flow: an input view for a user ID and password over a half-black
 * backdrop, followed by either a password-error popup or a confirmation popup showing a producer
 * name and level. Opening either popup closes every other one, including the input view. Closing
 * the input view copies its ID and password into m_TakeOverCode and m_Password, so GetTakeOverCode
 * and GetPasswordText still return them after the view is gone. The owner calls Update each frame,
 * polls the IsTapped methods and chooses which popup to open next. The input view is only ever
 * created by the constructor.
 */
using UnityEngine;

using UnityEngine.Purchasing;
using Ionic.Zip;


public class CStartInheriting : CCtrlBase{
	//親スプライト
	private int m_ZOrder;
	private CSpriteBasePos m_BasePos;
	private CSpriteBaseZ m_BaseZ;
	private CSpriteObserver m_SpriteObserver;
	private CGameObjectFactory m_GameObjectFactory;
	
	//バックスプライト
	private CHalfBlackBackSprite m_Background;
	
	//ポップアップ
	private CStartInheritingInputView m_InputView = null;
	
	/// <summary>
	/// These cached values stay empty until the input view is closed or a getter reads from it.
	/// </summary>
	private string m_TakeOverCode = string.Empty;	//引継ぎID
	private string m_Password = string.Empty;	//パスワード
	
	private CStartInheritingPopupWindow	m_PasswordErrorPopup = null; // パスワード間違いポップアップ
	private CStartInheritingPopupWindow	m_ConfirmPopup = null; // 確認ポップアップ
	
	public CStartInheriting(
						int ZOrder,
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
		
		//バックの黒半透明背景
		m_Background = new CHalfBlackBackSprite(ZOrder, BaseZ, GameObjectFactory);
		
		//引継ぎ入力ポップアップ
		m_InputView = new CStartInheritingInputView (ZOrder + 1, BasePos, BaseZ, SpriteObserver, GameObjectFactory);
		m_TakeOverCode = string.Empty;
		m_Password = string.Empty;
		
		//ポップアップ
		m_PasswordErrorPopup = null;
		m_ConfirmPopup = null;
	}
	
	/// <summary>
	/// Routing through CloseInputView means the entered text is captured even when the whole
	/// control is disposed.
	/// </summary>
	public override void Dispose(){
		// ポップアップを閉じる
		CloseConfirmPopup (m_SpriteObserver);
		ClosePasswordErrorPopup (m_SpriteObserver);
		CloseInputView (m_SpriteObserver);
		
		if(m_Background != null){
			m_Background.Dispose();
			m_Background = null;
		}
	}
	
	public override void ActiveControl(bool Active){
		if (m_InputView != null) 			{ m_InputView.ActiveControl(Active); }
		if (m_PasswordErrorPopup != null) 	{ m_PasswordErrorPopup.ActiveControl(Active); }
		if (m_ConfirmPopup != null) 		{ m_ConfirmPopup.ActiveControl(Active); }
	}
	
	public override void ColliderControl(bool Collider){
		if (m_InputView != null) 			{ m_InputView.ColliderControl(Collider); }
		if (m_PasswordErrorPopup != null) 	{ m_PasswordErrorPopup.ColliderControl(Collider); }
		if (m_ConfirmPopup != null) 		{ m_ConfirmPopup.ColliderControl(Collider); }
	}
	
	// 全てのポップアップを閉じる
	private void CloseAllPopup () {
		CloseInputView (m_SpriteObserver);
		ClosePasswordErrorPopup (m_SpriteObserver);
		CloseConfirmPopup (m_SpriteObserver);
	}
	
	// 引継ぎIDポップアップを閉じる
	private void CloseInputView (CSpriteObserver SpriteObserver) {
		if (m_InputView == null) {
			return ;
		}
		
		m_TakeOverCode = m_InputView.GetUserIDText ();
		m_Password = m_InputView.GetPasswordText ();
		
		m_InputView.Dispose (SpriteObserver);
		m_InputView = null;
	}
	
	// パスワード間違いポップアップ
	public void OpenPasswordErrorPopup () {
		// CloseAllPopup also closes the input view, so the ID and password entered so far are
		// cached at this point.
		CloseAllPopup ();
		m_PasswordErrorPopup = new CStartInheritingPopupWindow(
			"データ引継ぎ", 
			"パスワードが間違っています。\n"+
			"ユーザーIDとパスワードを確認し、もう一度入力してください。\n"+
			"\n"+
			"また引継ぎ元のアカウントで\n"+
			"正しくデータ引継ぎ設定ができているか確認してください。",
			false,
			m_ZOrder + 1,
			m_BasePos,
			m_BaseZ,
			m_SpriteObserver,
			m_GameObjectFactory);
		m_PasswordErrorPopup.ColliderControl (true);
	}
	
	private void ClosePasswordErrorPopup (CSpriteObserver SpriteObserver) {
		if (m_PasswordErrorPopup != null) {
			m_PasswordErrorPopup.Dispose (SpriteObserver);
			m_PasswordErrorPopup = null;
		}
	}
	
	// 確認ポップアップ
	public void OpenConfirmPopup (string ProducerName, int ProducerLevel) {
		// This also closes the input view and caches its text. The message embeds ProducerName and
		// ProducerLevel after a rich-text red notice, so the popup is expected to render color
		// tags.
		CloseAllPopup ();
		m_ConfirmPopup = new CStartInheritingPopupWindow(
			"データ引継ぎ", 
			"引継ぐデータのプロデューサー名を確認してください。\n" +
			"間違いない場合は「OK」を押してください。\n" +
			"<color=red>異なるOS間で「想い出のカケラ」を引継ぐ事はできません。\n" +
			"かならず使いきってからデータを引継いでください。</color>\n\n" +
			"プロデューサー名：" + ProducerName + "\n" +
			"プロデューサーLv：" + ProducerLevel,
			true,
			m_ZOrder + 1,
			m_BasePos,
			m_BaseZ,
			m_SpriteObserver,
			m_GameObjectFactory);
		m_ConfirmPopup.ColliderControl (true);
	}
	
	private void CloseConfirmPopup (CSpriteObserver SpriteObserver) {
		if (m_ConfirmPopup == null) {
			return ;
		}
		
		m_ConfirmPopup.Dispose (SpriteObserver);
		m_ConfirmPopup = null;
	}
	
	public void Update(CInputState InputState){
		if (m_InputView != null) {
			m_InputView.CheckInput (InputState);
		}
		if (m_PasswordErrorPopup != null) {
			m_PasswordErrorPopup.CheckInput (InputState);
		}
		if (m_ConfirmPopup != null) {
			m_ConfirmPopup.CheckInput (InputState);
		}
	}
	
	public bool IsTappedStartButton () {
		if (m_InputView != null && m_InputView.IsTappedDecideButton ()) {
			return true;
		}
		
		return false;
	}
	
	public bool IsTappedConfirmOKButton () {
		if (m_ConfirmPopup != null && m_ConfirmPopup.IsTappedDecideButton ()) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// A cancel covers the input view's cancel, either button on the password-error popup and the
	/// confirmation's cancel. After a password error the owner therefore only ever sees a cancel.
	/// </summary>
	public bool IsTappedCancelButton () {
		if (m_InputView != null && m_InputView.IsTappedCancelButton ()) {
			return true;
		}
		if (m_PasswordErrorPopup != null && 
				(m_PasswordErrorPopup.IsTappedDecideButton () || m_PasswordErrorPopup.IsTappedCancelButton ())) {
			return true;
		}
		if (m_ConfirmPopup != null && m_ConfirmPopup.IsTappedCancelButton ()) {
			return true;
		}
		
		return false;
	}
	
	// 引継ぎIDを取得する
	public string GetTakeOverCode () {
		if (m_InputView != null) {
			m_TakeOverCode = m_InputView.GetUserIDText ();
		}
		
		return m_TakeOverCode;
	}
	
	// パスワードを取得する
	public string GetPasswordText () {
		if (m_InputView != null) {
			m_Password = m_InputView.GetPasswordText ();
		}
		
		return m_Password;
	}
}
