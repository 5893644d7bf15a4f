/*
 * Builds a popup panel of a darkened background, a nine-slice frame, a close button and seven
 * action buttons, and reports or acts on their taps. ActiveControl shows or hides everything and
 * records the state that IsActive returns. CheckUI handles six of the buttons itself, beginning a
 * scene transition or opening a popup web window, and returns true when one was tapped. The close
 * and setting buttons are only reported through their IsTapped methods, so the owner decides what
 * they do. Input and colliders go through an observer holding the eight buttons, while the
 * background and frame stay outside it.
 */
using UnityEngine;
using static Project.Scene;
using Project;


/// <summary>
/// ホームのサブメニュー。
/// </summary>
public class CHomeSubMenu
{
	private CHalfBlackBackSprite m_Background = null;
	
	private CSprite m_Base = null;
	
	private CSprite m_CloseButton = null;
	
	private CSprite m_IdolButton = null;
	
	private CSprite m_ProfileButton = null;

	private CSprite m_SettingButton = null;
	
	private CSprite m_DataButton = null;
	
	private CSprite m_HelpButton = null;
	
	private CSprite m_TosButton = null;

	private CSprite m_SupportButton = null;

	private CSpriteObserver m_SpriteObserver = null;
	
	/// <summary>
	/// Set only by ActiveControl and false from construction, though the constructor itself hides
	/// no sprite.
	/// </summary>
	private bool m_Active;
	
	
	/// <summary>
	/// コンストラクタ。
	/// </summary>
	/// <param name="ZOrder">登録先Z値。</param>
	/// <param name="GameObjectFactory">GameObject生成の補助クラス。</param>
	public CHomeSubMenu(int ZOrder, CGameObjectFactory GameObjectFactory)
	{
		// Layers within the given Z order: background at ZOrder, frame at ZOrder + 1 and every
		// button at ZOrder + 2, so with 210 from the bottom menu that is 210, 211 and 212.
		m_Background = new CHalfBlackBackSprite(ZOrder, null, GameObjectFactory);
		
		m_Base = GameObjectFactory.CreateUISprite("common_img_flame2_base", "HomeSubMenuBase", new Vector2(978.0f, 532.0f), ZOrder + 1);
		
		// Stretches the frame as a nine-slice to 1230 by 518.
		m_Base.Set9Slice(new Vector2(1230.0f, 518.0f));
		
		m_CloseButton = GameObjectFactory.CreateUISprite("common_btn_close", "CloseButton", new Vector2(1580.0f, 282.0f), ZOrder + 2);

		m_IdolButton = GameObjectFactory.CreateUISprite("menu_btn_idol", "IdolButton", new Vector2(506.0f, 421.0f), ZOrder + 2);

		m_ProfileButton = GameObjectFactory.CreateUISprite("menu_btn_profile", "ProfileButton", new Vector2(742.0f, 421.0f), ZOrder + 2);
		
		m_SettingButton = GameObjectFactory.CreateUISprite("menu_btn_setting", "SettingButton", new Vector2(981.0f, 421.0f), ZOrder + 2);
		
		m_DataButton = GameObjectFactory.CreateUISprite("menu_btn_date", "DataButton", new Vector2(1217.0f, 421.0f), ZOrder + 2);
		
		m_HelpButton = GameObjectFactory.CreateUISprite("menu_btn_help", "HelpButton", new Vector2(1435.0f, 421.0f), ZOrder + 2);
		
		m_TosButton = GameObjectFactory.CreateUISprite("menu_btn_tos", "TosButton", new Vector2(506.0f, 650.0f), ZOrder + 2);
		
		m_SupportButton = GameObjectFactory.CreateUISprite("menu_btn_support", "SupportButton", new Vector2(742.0f, 650.0f), ZOrder + 2);

		m_SpriteObserver = new CSpriteObserver();
		
		m_SpriteObserver.Add(m_CloseButton);
		
		m_SpriteObserver.Add(m_IdolButton);

		m_SpriteObserver.Add(m_ProfileButton);

		m_SpriteObserver.Add(m_SettingButton);

		m_SpriteObserver.Add(m_DataButton);
		
		m_SpriteObserver.Add(m_HelpButton);
		
		m_SpriteObserver.Add(m_TosButton);
		
		m_SpriteObserver.Add(m_SupportButton);

		m_Active = false;
	}
	
	
	/// <summary>
	/// 解放処理。
	/// </summary>
	public void Dispose()
	{
		if (m_Background != null)
		{
			m_Background.Dispose();
			m_Background = null;
		}
		
		if (m_Base != null)
		{
			m_Base.Dispose();
			m_Base = null;
		}
		
		if (m_CloseButton != null)
		{
			m_CloseButton.Dispose();
			m_CloseButton = null;
		}
		
		if (m_IdolButton != null)
		{
			m_IdolButton.Dispose();
			m_IdolButton = null;
		}
		
		if (m_ProfileButton != null)
		{
			m_ProfileButton.Dispose();
			m_ProfileButton = null;
		}
		
		if (m_SettingButton != null)
		{
			m_SettingButton.Dispose();
			m_SettingButton = null;
		}
		
		if (m_DataButton != null)
		{
			m_DataButton.Dispose();
			m_DataButton = null;
		}
		
		if(m_HelpButton != null)
		{
			m_HelpButton.Dispose();
			m_HelpButton = null;
		}
		
		if (m_TosButton != null)
		{
			m_TosButton.Dispose();
			m_TosButton = null;
		}
		
		if (m_SupportButton != null)
		{
			m_SupportButton.Dispose();
			m_SupportButton = null;
		}
	}
	
	
	/// <summary>
	/// 表示設定。
	/// </summary>
	/// <param name="Active">有効にするか。</param>
	public void ActiveControl(bool Active)
	{
		if (m_Background != null)
		{
			m_Background.ActiveControl(Active);
		}
		
		if (m_Base != null)
		{
			m_Base.ActiveControl(Active);
		}
		
		if (m_CloseButton != null)
		{
			m_CloseButton.ActiveControl(Active);
		}

		// The observer covers all eight buttons; the background and frame are only switched above.
		m_SpriteObserver.ActiveControl(Active);

		m_Active = Active;
	}
	
	
	/// <summary>
	/// コリジョン設定。
	/// </summary>
	/// <param name="Collider">コリジョンを有効にするか。</param>
	public void ColliderControl(bool Collider)
	{
		// The background and frame get no collider change; only the buttons do.
		if (m_CloseButton != null)
		{
			m_CloseButton.ColliderControl(Collider);
		}

		m_SpriteObserver.ColliderControl(Collider);
	}
	
	
	/// <summary>
	/// 表示有無。
	/// </summary>
	/// <returns>初期化がされていて、表示されていれば、trueを返す。</returns>
	public bool IsActive()
	{
		// Returns only the value last passed to ActiveControl, not whether the sprites exist.
		return m_Active;
	}


	/// <summary>
	/// Passes input to the eight observed buttons; the bottom menu calls this on every CheckInput,
	/// whether the panel is shown or not.
	/// </summary>
	public void CheckInput(CInputState InputState)
	{
		if (m_SpriteObserver != null)
		{
			m_SpriteObserver.CheckInput(InputState);
		}
	}
	
	
	/// <summary>
	/// 閉じるボタンがタップされてるか。
	/// </summary>
	/// <returns>閉じるボタンがタップされてれば、trueを返す。</returns>
	public bool IsTappedCloseButton()
	{
		return m_CloseButton.IsTapped();
	}
	
	
	/// <summary>
	/// 設定ボタンがタップされてるか。
	/// </summary>
	/// <returns>設定ボタンがタップされてれば、trueを返す。</returns>
	public bool IsTappedSettingButton()
	{
		return m_SettingButton.IsTapped();
	}
	
	
	/// <summary>
	/// UIを操作しているか確認する。
	/// </summary>
	public bool CheckUI(CGameScene GameScene, CGameSceneManager GameSceneManager, ESceneTransitionType SceneTransitionType)
	{
		// Checks in a fixed order and handles only the first tapped button per call. Setting and
		// close are not checked here, so a false result lets the owner test those next.
		if (m_IdolButton.IsTapped() == true)
		{
			GameScene.PlayTapSE();
			GameSceneManager.BeginTransition(new S2501(GameSceneManager), SceneTransitionType);

			return true;
		}

		if (m_ProfileButton.IsTapped() == true)
		{
			GameScene.PlayTapSE();
			GameSceneManager.BeginTransition(new S9011(GameSceneManager), SceneTransitionType);

			return true;
		}
		
		if (m_DataButton.IsTapped() == true)
		{
			GameScene.PlayTapSE();
			GameSceneManager.BeginTransition(new S9015(GameSceneManager), SceneTransitionType);

			return true;
		}

		// These three open a popup web window instead of changing scene; after a true result the
		// owner checks IsOpenedPopupWebWindow to keep its bar colliders off.
		if (m_HelpButton.IsTapped() == true)
		{
			GameScene.PlayTapSE();
			GameScene.OpenPopupWebWindow("help", "ヘルプ");

			return true;
		}
		
		if (m_TosButton.IsTapped() == true)
		{
			GameScene.PlayTapSE();
			GameScene.OpenPopupWebWindow("agreement", "利用規約");

			return true;
		}
		
		if (m_SupportButton.IsTapped() == true)
		{
			GameScene.PlayTapSE();
			GameScene.OpenPopupWebWindow("support", "ユーザーサポート");

			return true;
		}

		// No handled button was tapped, which includes the case where only setting or close was
		// tapped.
		return false;
	}
}
