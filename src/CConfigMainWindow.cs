/*
 * Builds the settings dialog: a dimmed background, a tab strip, a base panel, three setting views
 * (system, live, notify), and cancel and OK buttons. SetActiveTab shows one view at a time, and
 * the dialog starts on the SYSTEM tab. Update passes input to the tab strip and to every view each
 * frame, whichever tab is shown. The caller then polls the IsTapped methods for OK, cancel and
 * adjust, and Save collects each view's values before writing SaveData.
 */
using UnityEngine;

/// <summary>
/// 設定ウィンドウクラス.
/// </summary>
public class CConfigMainWindow
{
	//----------------------------------------------------------------------------
	// スプライト.
	//----------------------------------------------------------------------------
	// 背景
	private CHalfBlackBackSprite	m_Background;
	// タブ.
	private CConfigTabView			m_TabView;
	// ベース.
	private CSprite					m_Base;
	// システム.
	private CConfigSystemView		m_SystemView;
	// ライブ.
	private CConfigLiveView			m_LiveView;
	// 通知.
	private CConfigNotifyView		m_NotifyView;
	// キャンセルボタン.
	private CSprite					m_CancelButton;
	// OKボタン.
	private CSprite					m_OKButton;

	//----------------------------------------------------------------------------
	// クラス固有の処理.
	//----------------------------------------------------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	public CConfigMainWindow(int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory)
    {
		// 背景を生成する.
		m_Background = new CHalfBlackBackSprite(ZOrder, BaseZ, GameObjectFactory);
		// タブビューを生成する.
		m_TabView = new CConfigTabView(ZOrder + 1, BasePos, BaseZ, GameObjectFactory);
		// ベースを生成する.
		m_Base = GameObjectFactory.CreateUISprite
			("common_tab_base2", "ConfigBase", Vector2.zero, ZOrder + 1);
		// The panel is stretched as a 9-slice to 1313×893. The three views draw over it at ZOrder
		// + 2.
		m_Base.SetBase(BasePos, BaseZ);
		m_Base.Set9Slice(new Vector2(1313.0f, 893.0f));
		m_Base.SetPos(new Vector2(980.0f, 583.0f));
		// システムビューを生成する.
		m_SystemView = new CConfigSystemView(ZOrder + 2, BasePos, BaseZ, GameObjectFactory);
		// ライブビューを生成する.
		m_LiveView = new CConfigLiveView(ZOrder + 2, BasePos, BaseZ, GameObjectFactory);
        // 通知ビューを生成する.
        m_NotifyView = new CConfigNotifyView(ZOrder + 2, BasePos, BaseZ, GameObjectFactory);
		// キャンセルボタンを生成する.
		m_CancelButton = GameObjectFactory.CreateUISprite
			("common_btn_cancel", "CancelButton", Vector2.zero, ZOrder + 10);
		// Both buttons use ZOrder + 10, well above the layers the views use for their own
		// children, so they stay on top of the panel content.
		m_CancelButton.SetBase(BasePos, BaseZ);
		m_CancelButton.SetPos(new Vector2(741.0f, 939.0f));
		// OKボタンを生成する.
		m_OKButton = GameObjectFactory.CreateUISprite
			("common_btn_ok", "OKButton", Vector2.zero, ZOrder + 10);
		m_OKButton.SetBase(BasePos, BaseZ);
		m_OKButton.SetPos(new Vector2(1210.0f, 939.0f));
		// システムタブを表示する.
		SetActiveTab(CConfigTabView.ETabButtonType.SYSTEM);
    }
	
	/// <summary>
	/// 破棄.
	/// </summary>
	public void Dispose()
	{
		// OKボタンを破棄する.
		if(m_OKButton != null)
		{
			// Components are released in reverse creation order, and each field is nulled so a
			// repeated call does nothing.
			m_OKButton.Dispose();
			m_OKButton = null;
		}
		// キャンセルボタンを破棄する.
		if(m_CancelButton != null)
		{
			m_CancelButton.Dispose();
			m_CancelButton = null;
		}
        // 通知ビューを破棄する.
        if (m_NotifyView != null)
        {
            m_NotifyView.Dispose();
            m_NotifyView = null;
        }
        // ライブビューを破棄する.
        if ( m_LiveView != null)
		{
			 m_LiveView.Dispose();
			 m_LiveView = null;
		}
        // システムビューを破棄する.
        if ( m_SystemView != null)
		{
			 m_SystemView.Dispose();
			 m_SystemView = null;
		}
		// ベースを破棄する.
		if(m_Base != null)
		{
			m_Base.Dispose();
			m_Base = null;
		}
		// タブビューを破棄する.
		if(m_TabView != null)
		{
			m_TabView.Dispose();
			m_TabView = null;
		}
		// 背景を破棄する.
		if(m_Background != null)
		{
			m_Background.Dispose();
			m_Background = null;
		}
	}
	
	/// <summary>
	/// アクティブを制御する.
	/// </summary>
	public void ActiveControl(bool Active)
	{
		m_Background.ActiveControl(Active);
		m_TabView.ActiveControl(Active);
		m_Base.ActiveControl(Active);
		m_SystemView.ActiveControl(Active);
		m_LiveView.ActiveControl(Active);
        m_NotifyView.ActiveControl(Active);
        m_CancelButton.ActiveControl(Active);
		m_OKButton.ActiveControl(Active);
	}
	
	/// <summary>
	/// コライダーを制御する.
	/// </summary>
	public void ColliderControl(bool Collider)
	{
		// The background and base panel have no collider control here; only the tab strip, views
		// and buttons do.
		m_TabView.ColliderControl(Collider);
		m_SystemView.ColliderControl(Collider);
		m_LiveView.ColliderControl(Collider);
        m_NotifyView.ColliderControl(Collider);
        m_CancelButton.ColliderControl(Collider);
		m_OKButton.ColliderControl(Collider);
	}
	
	/// <summary>
	/// 座標を更新する.
	/// </summary>
	public void UpdatePos()
	{
		m_Background.UpdatePos();
		m_TabView.UpdatePos();
		m_Base.UpdatePos();
		m_SystemView.UpdatePos();
		m_LiveView.UpdatePos();
        m_NotifyView.UpdatePos();
        m_CancelButton.UpdatePos();
		m_OKButton.UpdatePos();
	}
	
	/// <summary>
	/// 更新する.
	/// </summary>
	public void Update(CInputState InputState)
	{
		// タブビューを入力する.
		m_TabView.CheckInput(InputState);
		// タブボタンが押された場合.
		for(int i = 0; i < m_TabView.GetNumofTab() ; i++)
		{
			// Enum values are treated as tab indexes 0 through GetNumofTab() - 1. If more than one
			// tab reports a tap in the same frame, the last one processed becomes active.
			if(m_TabView.IsTapped((CConfigTabView.ETabButtonType)i))
			{
				// Plays the common button sound on every tab tap, even when the tapped tab is
				// already active.
				GameData.inst.m_systemSoundList.getID(GameStatus.SystemSoundID.SE_Main_Button).play(false);
				// タブをアクティブにする.
				SetActiveTab((CConfigTabView.ETabButtonType)i);
			}
		}
		// システムビューを入力する.
		m_SystemView.CheckInput(InputState);
		// ライブビューを入力する.
		m_LiveView.CheckInput(InputState);
        // 通知ビューを入力する.
        m_NotifyView.CheckInput(InputState);
        // キャンセルボタンを入力する.
        m_CancelButton.CheckInput(InputState, false);
		// OKボタンを入力する.
		m_OKButton.CheckInput(InputState, false);
	}
	
	/// <summary>
	/// キャンセルボタンがタップされたか.
	/// </summary>
	public bool IsTappedCancelButton()
    {
		// Reflects the state from the CheckInput call in Update, so it should be polled after
		// Update each frame.
		return m_CancelButton.IsTapped();
    }
	
	/// <summary>
	/// OKボタンがタップされたか.
	/// </summary>
	public bool IsTappedOKButton()
    {
        return m_OKButton.IsTapped();
    }

    /// <summary>
    /// 調整ボタンがタップされたか.
    /// </summary>
    public bool IsTappedAdjustButton()
    {
        return m_LiveView.IsTappedAdjustButton();
    }

    /// <summary>
    /// UI設定を保存する.
    /// </summary>
    public void Save()
    {
        // Each view copies its controls into SaveData fields first, and SaveData.Save runs last so
        // it writes all three views' changes at once.
        m_SystemView.Save();
        m_LiveView.Save();
        m_NotifyView.Save();
        SaveData.Save();
    }

    /// <summary>
    /// アクティブタブを設定する.
    /// </summary>
    private void SetActiveTab(CConfigTabView.ETabButtonType TabButtonType)
    {
		// アクティブタブボタンを設定する.
		m_TabView.SetActiveTabButton(TabButtonType);
		// 各ビューの表示を設定する.
        m_SystemView.SetShow(TabButtonType == CConfigTabView.ETabButtonType.SYSTEM);
        // Exactly one view is shown for any of the three tab values; the other two are hidden.
        m_LiveView.SetShow(TabButtonType == CConfigTabView.ETabButtonType.LIVE);
        m_NotifyView.SetShow(TabButtonType == CConfigTabView.ETabButtonType.NOTIFY);
    }
}
