/*
 * Scene base class that registers controls and applies scene-wide display and input flags to them.
 * Subclasses handle their own objects through onActiveControl and onColliderControl. Destructor
 * disposes every registered control before calling the subclass Dispose.
 */
using System.Collections.Generic;

public abstract class CSceneAutoCtrl
{

	protected bool m_Active;
	protected bool m_Collider;

	public abstract void Dispose();
	public abstract void onActiveControl(bool isActive);
	public abstract void onColliderControl(bool isCollider);

	List<AutoCtrlSet> m_AutoCtrlList = new List<AutoCtrlSet>();

	public delegate void onAutoDispose(CCtrlBase item);
	/// <summary>
	/// Pairs a control with an optional callback that runs just before the control is disposed;
	/// once ctrl is null, Dispose does nothing.
	/// </summary>
	public class AutoCtrlSet
	{
		public CCtrlBase ctrl { get; private set; }
		onAutoDispose callback;

		public AutoCtrlSet(CCtrlBase ctrl, onAutoDispose callback = null)
		{
			this.ctrl = ctrl;
			this.callback = callback;
		}

		public void Dispose()
		{
			if( ctrl== null ) return;

			if (callback!=null)
				callback(ctrl);

			ctrl.Dispose();
			ctrl = null;
		}
	}

	/// <summary>
	/// ctrlのAutoのUpdate
	/// </summary>
	public void UpdateAutoCtrl()
	{
		foreach(AutoCtrlSet item in m_AutoCtrlList ) {
			item.ctrl.AutoCtrlUpdate(false);
		}
	}

	/// <summary>
	/// 表示制御 for scene
	/// </summary>
	public void SetActiveControl(bool isActive)
	{
		// The flag is stored so that controls registered later get the same display state.
		m_AutoCtrl_DispFlag = isActive;
		foreach (AutoCtrlSet item in m_AutoCtrlList) {
			item.ctrl.AutoSystemSetDisp(m_AutoCtrl_DispFlag);
		}
		
		m_Active = isActive;
		onActiveControl(isActive);
		
		UpdateAutoCtrl();
	}
	
	private bool m_AutoCtrl_DispFlag;
	private bool m_AutoCtrl_InputFlag;

	/// <summary>
	/// ctrlの入力制御 for scene
	/// </summary>
	public void SetColliderControlFromScene(bool isCollider, params CCtrlBase[] ctrls)
	{
		// 全体の解除を行う場合
		if (ctrls == null || ctrls.Length == 0 )
		{
			foreach (AutoCtrlSet item in m_AutoCtrlList)
			{
				item.ctrl.AutoLocalSetInput(isCollider);
			}

			UpdateAutoCtrl();
		}
		else
		{
			foreach (CCtrlBase ctrl in ctrls)
			{
				ctrl.AutoLocalSetInput(isCollider);
			}

			UpdateAutoCtrl();
		}
	}

	public void SetColliderControl(bool isCollider)
	{		
		m_AutoCtrl_InputFlag = isCollider;
		foreach (AutoCtrlSet item in m_AutoCtrlList) {
			item.ctrl.AutoSystemSetInput(m_AutoCtrl_InputFlag);
		}
		
		m_Collider = isCollider;
		onColliderControl(isCollider);
		
		UpdateAutoCtrl();
	}

	/// <summary>
	/// AutoCtrlの廃棄
	/// </summary>
	public void Destructor()
	{
		foreach (AutoCtrlSet item in m_AutoCtrlList) {
			item.Dispose();
		}
		m_AutoCtrlList.Clear();
		
		Dispose();
	}
	
	private AutoCtrlSet FindAutoCtrl(CCtrlBase ctrl)
	{
		if (ctrl == null) return null;
		foreach( AutoCtrlSet item in m_AutoCtrlList ) {
			if (item.ctrl == ctrl) return item;
		}
		return null;
	}
	
	// ctrlの自動登録
	protected T AddAutoCtrl<T>(T ctrl, onAutoDispose callback = null) where T:CCtrlBase
	{
		if( ctrl==null ) return ctrl;

		// Duplicates are ignored. A new control receives the current display and input flags and
		// then an update with true.
		if (FindAutoCtrl(ctrl) != null) return ctrl;
		m_AutoCtrlList.Add(new AutoCtrlSet(ctrl, callback));
		
		ctrl.AutoSystemSetDisp( m_AutoCtrl_DispFlag );
		ctrl.AutoSystemSetInput( m_AutoCtrl_InputFlag );
		ctrl.AutoCtrlUpdate(true);
		
		return ctrl;
	}

	// ctrlの自動削除
	protected void DelAutoCtrl<T>(ref T ctrl) where T:CCtrlBase
	{
		// Unregistered controls are left untouched, and ctrl keeps its value.
		AutoCtrlSet item = FindAutoCtrl(ctrl);
		if (item == null)
		{
			return;
		}
		
		item.Dispose();
		m_AutoCtrlList.Remove(item);
		ctrl = null;			// 指している以外の方法で参照できないようにする
	}
	
	protected bool isAutoCtrl<T>(T ctrl) where T:CCtrlBase
	{
		return (FindAutoCtrl(ctrl) != null);
	}
}
