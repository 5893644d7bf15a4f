using UnityEngine;

/// <summary>
/// コントロール基底.
/// </summary>
public abstract class CCtrlBase {
	//==============================================================
	// メンバ
	//--------------------------------------------------------------

	//! ローカル描画フラグ.
	private bool	m_AutoCtrl_LocalDispFlag = true;

	//! ローカル入力フラグ.
	private bool	m_AutoCtrl_LocalInputFlag = true;

	//! 初期描画フラグ.
	private bool	m_AutoCtrl_InitDispFlag = true;

	//! 前回描画フラグ.
	private bool	m_AutoCtrl_LastDispFlag = false;
	
	//! 前回入力フラグ.
	private bool	m_AutoCtrl_LastInputFlag = false;
	
	//! システム描画フラグ.
	private bool	m_AutoCtrl_SystemDispFlag = false;
	
	//! システム入力フラグ.
	private bool	m_AutoCtrl_SystemInputFlag = false;
	
	//! 初期入力フラグ.
	private bool	m_AutoCtrl_InitInputFlag = false;

	//==============================================================
	// メソッド
	//--------------------------------------------------------------
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	protected	CCtrlBase() {}
	
	/// <summary>
	/// 解放.
	/// </summary>
	public abstract void		Dispose();

	/// <summary>
	/// Activeコントロール.
	/// </summary>
	/// <param name="Active">アクティブ.</param>
	public virtual void ActiveControl( bool Active ) {
	}

	/// <summary>
	/// Collider操作.
	/// </summary>
	/// <param name="Collider">入力可能か.</param>
	public virtual void ColliderControl( bool Collider ) {
	}

	/// <summary>
	/// ローカル初期入力フラグ.
	/// </summary>
	public void AutoInitSetInput( bool isInput )
	{
		m_AutoCtrl_InitInputFlag = isInput;
	}

	/// <summary>
	/// ローカル初期表示フラグ.
	/// </summary>
	public void	AutoInitSetDisp( bool isDisp ) 
	{
		m_AutoCtrl_InitDispFlag = isDisp;
	}
	
	/// <summary>
	/// ローカル表示フラグ.
	/// </summary>
	public void	AutoLocalSetDisp( bool isDisp ) 
	{
		m_AutoCtrl_LocalDispFlag = isDisp;
	}

	/// <summary>
	/// ローカル入力フラグ.
	/// </summary>
	public void AutoLocalSetInput( bool isInput ) 
	{
		m_AutoCtrl_LocalInputFlag = isInput;
	}
	
	/// <summary>
	/// システム表示フラグ.
	/// </summary>
	public void AutoSystemSetDisp( bool isDisp ) 
	{
		m_AutoCtrl_SystemDispFlag = isDisp;
	}

	/// <summary>
	/// システム入力フラグ.
	/// </summary>
	public void AutoSystemSetInput( bool isInput ) 
	{
		m_AutoCtrl_SystemInputFlag = isInput;
	}
	
	/// <summary>
	/// 自動操作オブジェクト更新.
	/// </summary>
	/// <param name="isInit">初期化フラグ.</param>
	public void	AutoCtrlUpdate( bool isInit = false ) 
	{
		// AND条件で初期化、システム、ローカルフラグを制御
		bool	isDisp  = m_AutoCtrl_InitDispFlag  && m_AutoCtrl_SystemDispFlag  && m_AutoCtrl_LocalDispFlag;
		// All three flags must be true; for example, the system flag alone being false hides or
		// locks the control whatever the local flag says.
		bool	isInput = m_AutoCtrl_InitInputFlag && m_AutoCtrl_SystemInputFlag && m_AutoCtrl_LocalInputFlag;
		
		// 最初か、前回結果と変更がある場合はActive連動処理
		if( isInit || m_AutoCtrl_LastDispFlag != isDisp )
		{
			// ActiveControl is only called on a change, so the subclass's ActiveControl is not
			// called every frame; isInit forces the call.
			ActiveControl( isDisp );
			m_AutoCtrl_LastDispFlag = isDisp;
		}
		
		// 最初か、前回結果と変更がある場合はコライダー連動
		if( isInit || m_AutoCtrl_LastInputFlag != isInput )
		{
			ColliderControl( isInput );
			m_AutoCtrl_LastInputFlag = isInput;
		}
	}
	
}
