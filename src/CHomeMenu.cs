/*
 * Builds the bottom menu bar of seven buttons over a footer image, and runs the sub menu and
 * config window that open from it. CheckInput passes input to the buttons' observer and to the sub
 * menu, and CheckUI acts on what was tapped. CheckUI checks in a fixed priority: an open config
 * window takes all handling, then a shown sub menu, and only then the bar buttons, which begin
 * scene transitions. Collider switching is the shared state that makes each layer modal: opening a
 * layer turns off the colliders under it, and closing it turns them back on.
 */
using UnityEngine;
using static Project.Scene;
using Project;


/// <summary>
/// ホーム画面を構成する下メニュー。
/// </summary>
public class CHomeMenu
{
	/// <summary>
	/// メニューを無効にするボタン。
	/// </summary>
	public enum EDisableHomeButton
	{
		/// <summary>
		/// NONE matches no button, so CheckUI leaves all seven bar buttons live; any other value
		/// makes CheckUI skip just the matching button.
		/// </summary>
		NONE,
		HOME,
		LIVE,
		MEMORY,
		SHOP,
		STORY,
		GACHA,
		MENU,
	}
	
	/// <summary>
	/// Kept so that OpenConfigWindow can build the config window long after construction.
	/// </summary>
	private CGameObjectFactory m_GameObjectFactory = null;

	/// <summary>
	/// SetBasePos writes this one instance, which is linked to the observed bar sprites and also
	/// handed to each config window.
	/// </summary>
	private CSpriteBasePos m_BasePos = null;

	private CSpriteBaseZ m_BaseZ = null;

	private CSprite m_HomeButton = null;

	private CSprite m_LiveButton = null;

	private CSprite m_MemoryButton = null;

	private CSprite m_StoryButton = null;

	private CSprite m_GachaButton = null;

	private CSprite m_ShopButton = null;

	private CSprite m_MenuButton = null;

	private CSprite m_Background = null;

	/// <summary>
	/// Groups the seven buttons and the footer for input, positioning and the shared base.
	/// </summary>
	private CSpriteObserver m_SpriteObserver = null;

	private CHomeSubMenu m_SubMenu = null;
	
	/// <summary>
	/// Null whenever no config window is open; CheckUI treats a non-null value as the window owning
	/// all input.
	/// </summary>
	private CConfigMainWindow m_ConfigMainWindow = null;
	
	
	/// <summary>
	/// コンストラクタ。
	/// </summary>
	/// <param name="GameObjectFactory">GameObject生成の補助クラス。</param>
	public CHomeMenu(CGameObjectFactory GameObjectFactory)
	{
		m_GameObjectFactory = GameObjectFactory;
		
		m_BasePos = new CSpriteBasePos();
		
		m_BaseZ = new CSpriteBaseZ();
		
		// All seven buttons share Z order 180 and the footer goes at 31, below them; the sub menu
		// is registered at 180 + 30 = 210.
		int RegisterZOrder = 180;
		
		m_HomeButton = GameObjectFactory.CreateUISprite("common_btn_home", "HomeButton", new Vector2(497.0f, 969.0f), RegisterZOrder);
		
		m_LiveButton = GameObjectFactory.CreateUISprite("common_btn_live", "LiveButton", new Vector2(716.0f, 932.0f), RegisterZOrder);
		
		m_MemoryButton = GameObjectFactory.CreateUISprite("common_btn_memory", "MemoryButton", new Vector2(945.0f, 978.0f), RegisterZOrder);
		
		m_StoryButton = GameObjectFactory.CreateUISprite("common_btn_story", "StoryButton", new Vector2(1168.0f, 964.0f), RegisterZOrder);
		
		m_GachaButton = GameObjectFactory.CreateUISprite("common_btn_gacha", "GachaButton", new Vector2(1391.0f, 972.0f), RegisterZOrder);
		
		m_ShopButton = GameObjectFactory.CreateUISprite("common_btn_shop", "ShopButton", new Vector2(1607.0f, 944.0f), RegisterZOrder);
		
		m_MenuButton = GameObjectFactory.CreateUISprite("common_btn_menu", "MenuButton", new Vector2(1808.0f, 975.0f), RegisterZOrder);
		
		m_Background = GameObjectFactory.CreateUISprite("common_img_footer_base", "HomeMenuBack", new Vector2(960.0f, 986.0f), 31);
		
		m_SpriteObserver = new CSpriteObserver();
		
		m_SpriteObserver.Add(m_HomeButton);
		
		m_SpriteObserver.Add(m_LiveButton);
		
		m_SpriteObserver.Add(m_MemoryButton);
		
		m_SpriteObserver.Add(m_StoryButton);
		
		m_SpriteObserver.Add(m_GachaButton);
		
		m_SpriteObserver.Add(m_ShopButton);
		
		m_SpriteObserver.Add(m_MenuButton);
		
		m_SpriteObserver.Add(m_Background);
		
		m_SubMenu = new CHomeSubMenu(RegisterZOrder + 30, GameObjectFactory);
		
		// Starts hidden, so IsActive is false and CheckUI handles the bar buttons until the menu
		// button opens it.
		m_SubMenu.ActiveControl(false);
		
		m_ConfigMainWindow = null;
		
		// Links the shared base position and base Z to the eight sprites added above.
		m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);
	}
	
	
	/// <summary>
	/// 解放処理。
	/// </summary>
	public void Dispose()
	{
		// Releases the footer and buttons in reverse creation order, then the sub menu and any
		// open config window; nulling each field makes a second call skip it.
		if (m_Background != null)
		{
			m_Background.Dispose();
			m_Background = null;
		}
		
		if (m_MenuButton != null)
		{
			m_MenuButton.Dispose();
			m_MenuButton = null;
		}
		
		if (m_ShopButton != null)
		{
			m_ShopButton.Dispose();
			m_ShopButton = null;
		}
		
		if (m_GachaButton != null)
		{
			m_GachaButton.Dispose();
			m_GachaButton = null;
		}
		
		if (m_StoryButton != null)
		{
			m_StoryButton.Dispose();
			m_StoryButton = null;
		}
		
		if (m_MemoryButton != null)
		{
			m_MemoryButton.Dispose();
			m_MemoryButton = null;
		}
		
		if (m_LiveButton != null)
		{
			m_LiveButton.Dispose();
			m_LiveButton = null;
		}
		
		if (m_HomeButton != null)
		{
			m_HomeButton.Dispose();
			m_HomeButton = null;
		}
		
		if (m_SubMenu != null)
		{
			m_SubMenu.Dispose();
			m_SubMenu = null;
		}
		
		if (m_ConfigMainWindow != null)
		{
			m_ConfigMainWindow.Dispose();
			m_ConfigMainWindow = null;
		}
	}
	
	
	/// <summary>
	/// 表示設定。
	/// </summary>
	/// <param name="Active">有効にするか。</param>
	public void ActiveControl(bool Active)
	{
		// Shows or hides the footer along with the seven buttons; the sub menu and config window
		// are not touched here.
		if (m_HomeButton != null)
		{
			m_HomeButton.ActiveControl(Active);
		}
		
		if (m_LiveButton != null)
		{
			m_LiveButton.ActiveControl(Active);
		}
		
		if (m_MemoryButton != null)
		{
			m_MemoryButton.ActiveControl(Active);
		}
		
		if (m_StoryButton != null)
		{
			m_StoryButton.ActiveControl(Active);
		}
		
		if (m_GachaButton != null)
		{
			m_GachaButton.ActiveControl(Active);
		}
		
		if (m_ShopButton != null)
		{
			m_ShopButton.ActiveControl(Active);
		}
		
		if (m_MenuButton != null)
		{
			m_MenuButton.ActiveControl(Active);
		}
		
		if (m_Background != null)
		{
			m_Background.ActiveControl(Active);
		}
	}
	
	
	/// <summary>
	/// コリジョン設定。
	/// </summary>
	/// <param name="Collider">コリジョンを有効にするか。</param>
	public void ColliderControl(bool Collider)
	{
		// Only the seven buttons have their colliders switched; the footer is left as is. Turning
		// these off is how the sub menu and config window keep taps from reaching the bar.
		if (m_HomeButton != null)
		{
			m_HomeButton.ColliderControl(Collider);
		}
		
		if (m_LiveButton != null)
		{
			m_LiveButton.ColliderControl(Collider);
		}
		
		if (m_MemoryButton != null)
		{
			m_MemoryButton.ColliderControl(Collider);
		}
		
		if (m_StoryButton != null)
		{
			m_StoryButton.ColliderControl(Collider);
		}
		
		if (m_GachaButton != null)
		{
			m_GachaButton.ColliderControl(Collider);	
		}
		
		if (m_ShopButton != null)
		{
			m_ShopButton.ColliderControl(Collider);
		}
		
		if (m_MenuButton != null)
		{
			m_MenuButton.ColliderControl(Collider);	
		}
	}
	
	
	/// <summary>
	/// 入力状態を基に状態を更新する。
	/// </summary>
	/// <param name="InputState">入力状態。</param>
	public void CheckInput(CInputState InputState)
	{
		if (m_SpriteObserver != null)
		{
			m_SpriteObserver.CheckInput(InputState);
		}
		
		// The sub menu receives input on every call, shown or not; its tap state is only read by
		// CheckUI while it is active.
		m_SubMenu.CheckInput(InputState);
	}
	
	
	/// <summary>
	/// ボタンのタッチ判定。
	/// </summary>
	/// <returns>自分がタップされてれば、trueを返す。</returns>
	private bool IsClickHomeButton()
	{
		// Reads the button's tap state; CheckInput is what hands input to the observer that holds
		// this button.
		return m_HomeButton.IsTapped();
	}
	
	
	/// <summary>
	/// ボタンのタッチ判定。
	/// </summary>
	/// <returns>自分がタップされてれば、trueを返す。</returns>
	private bool IsClickLiveButton()
	{
		return m_LiveButton.IsTapped();
	}
	
	
	/// <summary>
	/// ボタンのタッチ判定。
	/// </summary>
	/// <returns>自分がタップされてれば、trueを返す。</returns>
	private bool IsClickMemoryButton()
	{
		return m_MemoryButton.IsTapped();
	}
	
	
	/// <summary>
	/// ボタンのタッチ判定。
	/// </summary>
	/// <returns>自分がタップされてれば、trueを返す。</returns>
	private bool IsClickStoryButton()
	{
		return m_StoryButton.IsTapped();
	}
	
	
	/// <summary>
	/// ボタンのタッチ判定。
	/// </summary>
	/// <returns>自分がタップされてれば、trueを返す。</returns>
	private bool IsClickGachaButton()
	{
		return m_GachaButton.IsTapped();
	}
	
	
	/// <summary>
	/// ボタンのタッチ判定。
	/// </summary>
	/// <returns>自分がタップされてれば、trueを返す。</returns>
	private bool IsClickShopButton()
	{
		return m_ShopButton.IsTapped();
	}
	
	
	/// <summary>
	/// ボタンのタッチ判定。
	/// </summary>
	/// <returns>自分がタップされてれば、trueを返す。</returns>
	private bool IsClickMenuButton()
	{
		return m_MenuButton.IsTapped();
	}


	/// <summary>
	/// 位置決めの基準位置を設定する。
	/// </summary>
	/// <param name='BasePos'>基準位置。</param>
	public void SetBasePos(Vector2 BasePos)
	{
		// Only stores the position in the shared object; UpdatePos is the call that asks the
		// observer to reposition from it.
		m_BasePos.Set(BasePos);
	}
	
	
	/// <summary>
	/// 基準位置を基に位置を更新する。
	/// </summary>
	public void UpdatePos()
	{
		m_SpriteObserver.UpdatePos();
	}
	
	
	/// <summary>
	/// UIを操作しているか確認する。
	/// </summary>
	public void CheckUI(EDisableHomeButton DisableHomeButton, CGameScene GameScene, CGameSceneManager GameSceneManager, ESceneTransitionType SceneTransitionType)
	{
		// Each flag is true unless DisableHomeButton names that button; passing MEMORY, for
		// example, sets only Memory to false, so that button's tap is ignored while the other six
		// still work.
		bool Home = DisableHomeButton != EDisableHomeButton.HOME;
		
		bool Live = DisableHomeButton != EDisableHomeButton.LIVE;
		
		bool Memory = DisableHomeButton != EDisableHomeButton.MEMORY;
		
		bool Shop = DisableHomeButton != EDisableHomeButton.SHOP;
		
		bool Story = DisableHomeButton != EDisableHomeButton.STORY;
		
		bool Gacha = DisableHomeButton != EDisableHomeButton.GACHA;
		
		bool Menu = DisableHomeButton != EDisableHomeButton.MENU;
		
		// An open config window takes all handling: neither the sub menu nor the bar buttons are
		// checked until it closes.
		if (m_ConfigMainWindow != null)
		{
			UpdateConfigWindow(GameScene, GameSceneManager);
			return;
		}
		
		// While the sub menu is shown it is modal: at most one of its outcomes is handled, and the
		// bar buttons are skipped either way.
		if (m_SubMenu.IsActive() == true)
		{
			if (m_SubMenu.CheckUI(GameScene, GameSceneManager, SceneTransitionType) == true)
			{
				CloseSubMenu();
				
				// A popup web window was opened from the sub menu, so the bar colliders that
				// CloseSubMenu just turned back on are switched off again.
				if (GameScene.IsOpenedPopupWebWindow() == true)
				{
					ColliderControl(false);
				}
			}
			
			else if (m_SubMenu.IsTappedSettingButton() == true)
			{
				GameScene.PlayTapSE();
				// CloseSubMenu re-enables the bar colliders and OpenConfigWindow disables them
				// again; the scene and status window colliders stay off from when the sub menu
				// opened.
				CloseSubMenu();
				
				OpenConfigWindow(GameScene, GameSceneManager);
			}
			
			else if (m_SubMenu.IsTappedCloseButton() == true)
			{
				GameScene.PlaySE(GameStatus.SystemSoundID.SE_Back);
				CloseSubMenu();
				// Undoes the collider switch-off done when the menu button opened the sub menu.
				GameScene.SetColliderControl(true);
				GameSceneManager.GetHomeUISet().GetStatusWindow().ColliderControl(true);
			}
			
			return;
		}
		
		if (Home == true)
		{
			if (IsClickHomeButton() == true)
			{
				GameScene.PlayTapSE();
				GameSceneManager.BeginTransition(new S1101(GameSceneManager), SceneTransitionType);
			}
		}
		
		if (Live == true)
		{
			if (IsClickLiveButton() == true)
			{
				GameScene.PlayTapSE();
				// Unlike the other bar buttons, Live always uses FADEOUTIN and ignores
				// SceneTransitionType.
				GameSceneManager.BeginTransition(new S1501(GameSceneManager, null), ESceneTransitionType.FADEOUTIN);
			}
		}
		
		if (Memory == true)
		{
			if (IsClickMemoryButton() == true)
			{
				GameScene.PlayTapSE();
				GameSceneManager.BeginTransition(new S1701(GameSceneManager), SceneTransitionType);
			}
		}
		
		if (Story == true)
		{
			if (IsClickStoryButton() == true)
			{
				GameScene.PlayTapSE();
				GameSceneManager.BeginTransition(new S1201(GameSceneManager), SceneTransitionType);
			}
		}
		
		if (Gacha == true)
		{
			if (IsClickGachaButton() == true)
			{
				GameScene.PlayTapSE();
				GameSceneManager.BeginTransition(new S2301(GameSceneManager), SceneTransitionType);
			}
		}
		
		if (Shop == true)
		{
			if (IsClickShopButton() == true)
			{
				GameScene.PlayTapSE();
				GameSceneManager.BeginTransition(new S2401(GameSceneManager), SceneTransitionType);
			}
		}
		
		if (Menu == true)
		{
			if (IsClickMenuButton() == true)
			{
				GameScene.PlayTapSE();
				
				OpenSubMenu();
				
				// Sorts Layer1 once the sub menu sprites are shown.
				Common.ObjectSorting(Project.Unity.Scene.Canvas.Layer1);
				
				// Blocks the scene and status window while the sub menu is up; the close button
				// path or CloseConfigWindow turns them back on.
				GameScene.SetColliderControl(false);
				GameSceneManager.GetHomeUISet().GetStatusWindow().ColliderControl(false);
			}
		}
	}
	
	/// <summary>
	/// Turns the bar colliders off before enabling the sub menu's own, so only the sub menu takes
	/// taps; CloseSubMenu does the same steps in reverse.
	/// </summary>
	private void OpenSubMenu()
	{
		ColliderControl(false);

		m_SubMenu.ActiveControl(true);

		m_SubMenu.ColliderControl(true);
	}


	private void CloseSubMenu()
	{
		m_SubMenu.ActiveControl(false);

		m_SubMenu.ColliderControl(false);

		ColliderControl(true);
	}


	/// <summary>
	/// Any existing window is closed first, so at most one is held. The new one uses Z order 210,
	/// the same value the sub menu got, and shares this menu's base position and base Z.
	/// </summary>
	private void OpenConfigWindow(CGameScene GameScene, CGameSceneManager GameSceneManager)
	{
		if (m_ConfigMainWindow != null)
		{
			CloseConfigWindow(GameScene, GameSceneManager);
		}

		int RegisterZOrder = 210;

		m_ConfigMainWindow = new CConfigMainWindow(RegisterZOrder, m_BasePos, m_BaseZ, m_GameObjectFactory);
		
		// With bar colliders off and the window's on, the window alone takes taps.
		ColliderControl(false);
		
		m_ConfigMainWindow.ColliderControl(true);
		
		Common.ObjectSorting(Project.Unity.Scene.Canvas.Layer1);
	}


	/// <summary>
	/// Gets input straight from the scene manager rather than through CheckInput. Only one button
	/// is acted on per call, in the order cancel, OK, adjust.
	/// </summary>
	private void UpdateConfigWindow(CGameScene GameScene, CGameSceneManager GameSceneManager)
	{
		m_ConfigMainWindow.Update(GameSceneManager.GetInputState());

		if (m_ConfigMainWindow.IsTappedCancelButton() == true)
		{
			// Cancel closes the window without saving.
			GameData.inst.m_systemSoundList.getID(GameStatus.SystemSoundID.SE_Back).play(false);
			CloseConfigWindow(GameScene, GameSceneManager);
		}

		else if (m_ConfigMainWindow.IsTappedOKButton() == true)
		{
			GameData.inst.m_systemSoundList.getID(GameStatus.SystemSoundID.SE_Main_Button).play(false);
			m_ConfigMainWindow.Save();
			CloseConfigWindow(GameScene, GameSceneManager);
		}

		else if (m_ConfigMainWindow.IsTappedAdjustButton() == true)
		{
			GameData.inst.m_systemSoundList.getID(GameStatus.SystemSoundID.SE_Main_Button).play(false);
			// Adjust saves like OK and closes the window, then begins a fade transition to a new
			// S1511.
			m_ConfigMainWindow.Save();
			CloseConfigWindow(GameScene, GameSceneManager);
				
			GameSceneManager.BeginTransition(new S1511(GameSceneManager), ESceneTransitionType.FADEOUTIN);
		}
	}


	private void CloseConfigWindow(CGameScene GameScene, CGameSceneManager GameSceneManager)
	{
		// Returns at once when no window is open; otherwise it disposes the window and turns back
		// on the bar, scene and status window colliders that had been switched off.
		if (m_ConfigMainWindow == null)
		{
			return;
		}

		m_ConfigMainWindow.Dispose();

		m_ConfigMainWindow = null;
		
		ColliderControl(true);
		GameScene.SetColliderControl(true);
		GameSceneManager.GetHomeUISet().GetStatusWindow().ColliderControl(true);
	}
}
