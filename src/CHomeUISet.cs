/*
 * Holds the shared home-screen UI pieces (background, character, message balloon, home menu,
 * status window and title bar) and moves them between scenes. Each piece has two flags: m_Show*
 * says whether it is visible now, and m_NextUse* says whether the next scene wants it. A caller
 * marks the wanted pieces with the SetNextUse methods and then calls BeginSceneTransition. It then
 * drives UpdateSceneTransitionOut and UpdateSceneTransitionIn with a rate from 0 to 1, and
 * finishes with EndSceneTransition, which copies the next-use flags into the shown state and
 * clears them. Pieces that are shown now and also wanted next stay where they are during the move.
 */
using UnityEngine;

public class CHomeUISet
{
	// ---------------------------------------------------------------- //
	// 定数宣言
	// ---------------------------------------------------------------- //

	// ---------------------------------------------------------------- //
	// メンバ変数
	// ---------------------------------------------------------------- //
	// Homeのデータ
	private GameData m_GameData;
	// GameObject生成器
	private CGameObjectFactory m_GameObjectFactory;
	// 背景
	private CBGSprite m_Background;
	// キャラクター
	private CHomeCharacter m_Character;
	// キャラクターの移動情報
	private CSpriteBasePos m_CharacterBasePos;
	// メッセージバルーン
	private CMessageBalloon m_MessageBalloon;
	// ホームメニュー
	private CHomeMenu m_HomeMenu;
	// ホームメニューでページ遷移を止める
	private CHomeMenu.EDisableHomeButton m_DisableHomeButton;
	// ページ遷移で使用する演出
	private ESceneTransitionType m_SceneTransitionTypeByHomeButton;
	// ステータスウィンドウ
	private CStatusWindow m_StatusWindow;
	// タイトルバー
	private CTitleBar m_TitleBar;
	// 背景を使っているか
	private bool m_ShowBackground;
	// キャラクターを使っているか
	private bool m_ShowCharacter;
	// メッセージバルーンを使っているか
	private bool m_ShowMessageBalloon;
	// ホームメニューを使っているか
	private bool m_ShowHomeMenu;
	// ステータスウィンドウを使っているか
	private bool m_ShowStatusWindow;
	// タイトルバーを使っているか
	private bool m_ShowTitleBar;
	// 次に背景を使うか
	private bool m_NextUseBackground;
	// 次にキャラクターを使うか
	private bool m_NextUseCharacter;
	// 次にメッセージバルーンを使うか
	private bool m_NextUseMessageBalloon;
	// 次にホームメニューを使うか
	private bool m_NextUseHomeMenu;
	// 次にステータスウィンドウを使うか
	private bool m_NextUseStatusWindow;
	// 次にタイトルバーを使うか
	private bool m_NextUseTitleBar;

	// ---------------------------------------------------------------- //
	// 公開メソッド
	// ---------------------------------------------------------------- //

	/**
	 *	@brief	コンストラクタ
	 */
	public CHomeUISet(GameData gameData,CGameObjectFactory GameObjectFactory,CNumberSpriteFactory NumberSpriteFactory)
	{
		m_GameData = gameData;
		m_GameObjectFactory = GameObjectFactory;
		// Every piece except the character is built here. The character is built only by
		// CreateCharacter, once a scene has asked for it.
		m_Background = new CBGSprite("BG_001Office1",0,m_GameObjectFactory);
		m_Character = null;
		m_CharacterBasePos = new CSpriteBasePos();
		m_MessageBalloon = new CMessageBalloon(true,32,new Vector2(636.59f,110.5f),m_GameObjectFactory);
		m_HomeMenu = new CHomeMenu(m_GameObjectFactory);
		// These are the defaults CheckHomeMenu uses until SetNextUseHomeMenu replaces them.
		// EndSceneTransition does not reset them, so the last values given stay in force across
		// transitions.
		m_DisableHomeButton = CHomeMenu.EDisableHomeButton.NONE;
		m_SceneTransitionTypeByHomeButton = ESceneTransitionType.SLIDEOUTIN;
		// The status window receives this set itself, along with the shared game data and
		// factories.
		m_StatusWindow = new CStatusWindow(gameData,this,GameObjectFactory,NumberSpriteFactory);
		m_TitleBar = new CTitleBar(GameObjectFactory);
		m_ShowBackground = false;
		m_ShowCharacter = false;
		m_ShowMessageBalloon = false;
		m_ShowHomeMenu = false;
		m_ShowStatusWindow = false;
		m_ShowTitleBar = false;
		m_NextUseBackground = false;
		m_NextUseCharacter = false;
		m_NextUseMessageBalloon = false;
		m_NextUseHomeMenu = false;
		m_NextUseStatusWindow = false;
		m_NextUseTitleBar = false;

		// Colliders are enabled and every piece is hidden, so nothing appears until an
		// EndSceneTransition commits the pieces a scene asked for. The character does not exist
		// yet, so only the menu and the status window receive the collider call.
		ColliderControl(true);
		SetShow(false);
	}

	// 衣装で表示を使うコードなどを含めているため、基本的にSetNextUse後に呼ぶ慣習にする
	private void CreateCharacter()
	{
		// Without an earlier SetNextUseCharacter this returns at once, so on the first transition
		// m_Character is still null afterwards.
		if (!m_NextUseCharacter)
		{
			// 使わないなら生成しない
			return;
		}
		if (m_Character == null)
		{
			m_Character = new CHomeCharacter();
		}
		// 衣装が変わったりしてもなるべく破壊作成が無いようにしたい
		// ので中で分岐している
		// 表示、非表示、ボタン無効はcreate中で行われる
		m_Character.Create(m_GameData,m_CharacterBasePos,m_ShowCharacter,m_GameObjectFactory);
	}

	/**
	 *	@brief	破棄
	 */
	public void Dispose()
	{
		// 破棄
		if (m_TitleBar != null)
		{
			// Each piece is disposed and then nulled, so a second Dispose call skips it, and the
			// null-checked forwarding methods below skip it too.
			m_TitleBar.Dispose();
			m_TitleBar = null;
		}
		if (m_StatusWindow != null)
		{
			m_StatusWindow.Dispose();
			m_StatusWindow = null;
		}
		if (m_HomeMenu != null)
		{
			m_HomeMenu.Dispose();
			m_HomeMenu = null;
		}
		if (m_MessageBalloon != null)
		{
			m_MessageBalloon.Dispose();
			m_MessageBalloon = null;
		}
		if (m_Character != null)
		{
			m_Character.Dispose();
			m_Character = null;
		}
		if (m_Background != null)
		{
			m_Background.Dispose(null);
			m_Background = null;
		}
	}

	/**
	 *	@brief  アクティブコントロール
	 */
	public void ActiveControl(bool Active)
	{
		// Unlike SetShow, this passes the same flag to every existing piece and leaves the m_Show
		// flags untouched, so a later transition still works from the earlier shown state.
		if (m_Background != null) m_Background.ActiveControl(Active);
		if (m_Character != null) m_Character.ActiveControl(Active);
		if (m_MessageBalloon != null) m_MessageBalloon.ActiveControl(Active);
		if (m_HomeMenu != null) m_HomeMenu.ActiveControl(Active);
		if (m_StatusWindow != null) m_StatusWindow.ActiveControl(Active);
		if (m_TitleBar != null) m_TitleBar.ActiveControl(Active);
	}

	/**
	 *	@brief  当たり判定制御
	 */
	public void ColliderControl(bool Collider)
	{
		// Only the character, home menu and status window take part in tap detection; the
		// background, balloon and title bar are left out.
		if (m_Character != null) m_Character.ColliderControl(Collider);
		if (m_HomeMenu != null) m_HomeMenu.ColliderControl(Collider);
		if (m_StatusWindow != null) m_StatusWindow.ColliderControl(Collider);
	}

	/**
	 *	@brief	更新
	 */
	public void Update(
		CInputState InputState,
		CGameSceneManager GameSceneManager)
	{
		// Run once per frame: the background advances its image loading, the menu and the
		// character read input, and the status window both handles input and refreshes its
		// displayed values.
		if (m_Background != null) m_Background.UpdateLoading();
		if (m_HomeMenu != null) m_HomeMenu.CheckInput(InputState);
		if (m_StatusWindow != null)
		{
			m_StatusWindow.Update(InputState, GameSceneManager);
			m_StatusWindow.UpdateStatus();
		}
		if (m_Character != null) m_Character.Update(InputState);
	}

	/**
	 *	@brief	更新
	 */
	public void UpdateMessageBalloon()
	{
		// Event advances the balloon's text reveal by one step on each call, so this must also run
		// every frame for the text to appear.
		m_MessageBalloon.Event();
		// When the character is tapped, this plays the touch sound, shows the balloon, fills the
		// balloon with the chosen voice line's message and plays that voice. The line is chosen
		// for the idol on the user's main card.
		if (GetCharacter() != null && GetCharacter().IsTapped())
		{
			SystemSoundManager.GetInstance().Play(GameStatus.SystemSoundID.SE_Chara_Touch, true);
			SetShowMessageBalloon(true);
			// [textdata]systemsound.csvから
			// 待機ボイスをランダムにキャラクターのボイスを取得する
			GameStatus.BaseSystemSound BSS = m_GameData.m_systemSoundList.getRandomHome(m_GameData.m_userCommon.m_mainCard.getIdolID(), 0u);
			m_MessageBalloon.SetText(BSS.m_message);
			BSS.play(false);
		}
	}

	/**
	 *	@brief	位置更新
	 */
	public void UpdatePos()
	{
		if (m_Character != null) m_Character.UpdatePos();
		if (m_HomeMenu != null) m_HomeMenu.UpdatePos();
		if (m_StatusWindow != null) m_StatusWindow.UpdatePos();
		if (m_TitleBar != null) m_TitleBar.UpdatePos();
	}

	/**
	 *	@brief	表示状態の設定

	 *	@param	Show	表示
	 */
	public void SetShow(bool Show)
	{
		SetShowBackground(Show);
		SetShowCharacter(Show);
		SetShowMessageBalloon(Show);
		SetShowHomeMenu(Show);
		SetShowStatusWindow(Show);
		SetShowTitleBar(Show);
	}
	/// <summary>
	/// Each private setter records the flag before forwarding it, so the flag changes even when the
	/// piece does not exist.
	/// </summary>
	private void SetShowBackground(bool Show)
	{
		m_ShowBackground = Show;
		if (m_Background != null) m_Background.SetShow(Show);
	}
	private void SetShowCharacter(bool Show)
	{
		m_ShowCharacter = Show;
		if (m_Character != null) m_Character.SetShow(Show);
	}
	private void SetShowMessageBalloon(bool Show)
	{
		m_ShowMessageBalloon = Show;
		if (m_MessageBalloon != null) m_MessageBalloon.SetShow(Show);
	}
	/// <summary>
	/// For the menu, the status window and the title bar, showing means making them active or
	/// inactive rather than calling SetShow.
	/// </summary>
	private void SetShowHomeMenu(bool Show)
	{
		m_ShowHomeMenu = Show;
		if (m_HomeMenu != null) m_HomeMenu.ActiveControl(Show);
	}
	private void SetShowStatusWindow(bool Show)
	{
		m_ShowStatusWindow = Show;
		if (m_StatusWindow != null) m_StatusWindow.ActiveControl(Show);
	}
	private void SetShowTitleBar(bool Show)
	{
		m_ShowTitleBar = Show;
		if (m_TitleBar != null) m_TitleBar.ActiveControl(Show);
	}

	/**
	 *	@brief	次にこのUISetで使う設定
	 */
	public void SetNextUseBackground()
	{
		// These methods only raise flags. Nothing changes on screen until BeginSceneTransition,
		// and EndSceneTransition lowers the flags again.
		m_NextUseBackground = true;
	}
	public void SetNextUseCharacter()
	{
		m_NextUseCharacter = true;
	}
	public void SetNextUseMessageBalloon()
	{
		m_NextUseMessageBalloon = true;
	}
	/// <summary>
	/// Besides raising the flag, this stores which home button to disable and which transition
	/// style CheckHomeMenu will pass on. Both values outlast the transition.
	/// </summary>
	public void SetNextUseHomeMenu(
		CHomeMenu.EDisableHomeButton DisableHomeButon,
		ESceneTransitionType SceneTransitionType=ESceneTransitionType.SLIDEOUTIN )
	{
		m_NextUseHomeMenu = true;
		m_DisableHomeButton = DisableHomeButon;
		m_SceneTransitionTypeByHomeButton = SceneTransitionType;
	}
	public void SetNextUseStatusWindow()
	{
		m_NextUseStatusWindow = true;
	}
	public void SetNextUseTitleBar()
	{
		m_NextUseTitleBar = true;
	}

	/**
	 *	@brief シーン遷移処置開始
	 */
	public void BeginSceneTransition()
	{
		// The character must be created first, because the block below calls SetShow on it when it
		// is wanted next.
		CreateCharacter();
		// 表示状態なら多めに表示状態にする
		if (m_ShowBackground==false && m_NextUseBackground==true)
		{
			// Each piece entering the next scene is made visible at its start state. The
			// background is fully transparent, the character is moved 960 to the left, the menu is
			// offset by (0,400), the status window by (0,-400) and the title bar by (0,-200).
			// UpdateSceneTransitionIn then brings these back to zero.
			m_Background.SetShow(true);
			m_Background.SetAlpha(0.0f);
		}
		if (m_ShowCharacter==false && m_NextUseCharacter==true)
		{
			m_Character.SetShow(true);
			m_CharacterBasePos.Set(new Vector2(-960.0f,0.0f));
		}
		// An entering balloon stays hidden; it appears only later, when the character is tapped.
		if (m_ShowMessageBalloon==false && m_NextUseMessageBalloon==true)
		{
			m_MessageBalloon.SetShow(false);
		}
		if (m_ShowHomeMenu==false && m_NextUseHomeMenu==true)
		{
			m_HomeMenu.ActiveControl(true);
			m_HomeMenu.SetBasePos(new Vector2(0.0f,400.0f));
		}
		if (m_ShowStatusWindow==false && m_NextUseStatusWindow==true)
		{
			m_StatusWindow.ActiveControl(true);
			m_StatusWindow.SetBasePos(new Vector2(0.0f,-400.0f));
		}
		if (m_ShowTitleBar==false && m_NextUseTitleBar==true)
		{
			m_TitleBar.ActiveControl(true);
			m_TitleBar.SetBasePos(new Vector2(0.0f,-200.0f));
		}
		// The status values are refreshed before the move. Colliders are turned off so nothing can
		// be tapped mid-transition, and the new base positions are applied at once.
		m_StatusWindow.UpdateStatus();
		ColliderControl(false);
		UpdatePos();
	}

	/**
	 *	@brief シーン遷移
	 */
	public void UpdateSceneTransitionOut(float Rate)
	{
		// Out moves only the pieces shown now and not wanted next, from rest toward the same
		// offsets Begin uses for entering pieces. For example, at Rate 0.5 the background alpha is
		// 0.5 and the home menu sits at (0,200).
		if (m_ShowBackground==true && m_NextUseBackground==false)
		{
			m_Background.SetAlpha(1.0f-Rate);
		}
		// A leaving character slides left by its own width rather than by 960. This goes through
		// GetCharacter, so it needs the character to exist while it is shown.
		if (m_ShowCharacter==true && m_NextUseCharacter==false)
		{
			m_CharacterBasePos.Set( Vector2.Lerp(Vector2.zero,new Vector2(-GetCharacter().GetSizeDelta().x,0.0f),Rate) );
		}
		if (m_ShowMessageBalloon==true && m_NextUseMessageBalloon==false)
		{
			// The frame and the text slide left together by 776. At Rate 0.5 the frame is at
			// (0,697) and the text at (-320,670).
			m_MessageBalloon.SetFramePos( Vector2.Lerp(new Vector2(388.0f,697.0f),new Vector2(-388.0f,697.0f),Rate) );
			m_MessageBalloon.SetTextPos( Vector2.Lerp(new Vector2(68.0f,670.0f),new Vector2(-708.0f,670.0f),Rate) );
		}
		if (m_ShowHomeMenu==true && m_NextUseHomeMenu==false)
		{
			m_HomeMenu.SetBasePos( Vector2.Lerp(Vector2.zero,new Vector2(0.0f,400.0f),Rate) );
		}
		if (m_ShowStatusWindow==true && m_NextUseStatusWindow==false)
		{
			m_StatusWindow.SetBasePos( Vector2.Lerp(Vector2.zero,new Vector2(0.0f,-400.0f),Rate) );
		}
		if (m_ShowTitleBar==true && m_NextUseTitleBar==false)
		{
			m_TitleBar.SetBasePos( Vector2.Lerp(Vector2.zero,new Vector2(0.0f,-200.0f),Rate) );
		}
	}
	public void UpdateSceneTransitionIn(float Rate)
	{
		// Outと内容は同じ。ただし移動情報が反転したもの
		if (m_ShowBackground==false && m_NextUseBackground==true)
		{
			m_Background.SetAlpha(Rate);
		}
		if (m_ShowCharacter==false && m_NextUseCharacter==true)
		{
			// In uses the Out offsets with 1-Rate, so Rate 0 is the start state set in Begin and
			// Rate 1 is rest. At Rate 0.25 the character is at (-720,0) and the status window at
			// (0,-300); Vector2.Lerp clamps the rate to 0..1.
			m_CharacterBasePos.Set( Vector2.Lerp(Vector2.zero,new Vector2(-960.0f,0.0f),1.0f-Rate) );
		}
		if (m_ShowMessageBalloon==false && m_NextUseMessageBalloon==true)
		{
			// Begin's hiding is repeated on every step so that an entering balloon stays
			// invisible.
			m_MessageBalloon.SetShow(false);
		}
		if (m_ShowHomeMenu==false && m_NextUseHomeMenu==true)
		{
			m_HomeMenu.SetBasePos( Vector2.Lerp(Vector2.zero,new Vector2(0.0f,400.0f),1.0f-Rate) );
		}
		if (m_ShowStatusWindow==false && m_NextUseStatusWindow==true)
		{
			m_StatusWindow.SetBasePos( Vector2.Lerp(Vector2.zero,new Vector2(0.0f,-400.0f),1.0f-Rate) );
		}
		if (m_ShowTitleBar==false && m_NextUseTitleBar==true)
		{
			m_TitleBar.SetBasePos( Vector2.Lerp(Vector2.zero,new Vector2(0.0f,-200.0f),1.0f-Rate) );
		}
	}

	/**
	 *	@brief シーン遷移終了
	 */
	public void EndSceneTransition()
	{
		// Every wanted piece snaps to its rest state whatever the last Rate was, so a transition
		// that was cut short still ends in place.
		if (m_NextUseBackground==true)
		{
			m_Background.SetAlpha(1.0f);
		}
		if (m_NextUseCharacter==true)
		{
			m_CharacterBasePos.Set(Vector2.zero);
		}
		if (m_NextUseMessageBalloon==true)
		{
			SetShowMessageBalloon(false);
			m_MessageBalloon.SetFramePos(new Vector2(388.0f,697.0f));
			m_MessageBalloon.SetTextPos(new Vector2(68.0f,670.0f));
		}
		if (m_NextUseHomeMenu==true)
		{
			m_HomeMenu.SetBasePos(Vector2.zero);
		}
		if (m_NextUseStatusWindow==true)
		{
			m_StatusWindow.SetBasePos(Vector2.zero);
		}
		if (m_NextUseTitleBar==true)
		{
			m_TitleBar.SetBasePos(Vector2.zero);
		}

		if (m_NextUseTitleBar==true)
		{
			// The title bar's UpdateNextText runs only when the bar is wanted next.
			m_TitleBar.UpdateNextText();
		}

		SetShowBackground(m_NextUseBackground);
		SetShowCharacter(m_NextUseCharacter);
		// The earlier SetShowMessageBalloon(false) in this method has already cleared
		// m_ShowMessageBalloon when the balloon is wanted, and the & gives false otherwise. The
		// balloon therefore always ends hidden until a character tap shows it.
		SetShowMessageBalloon(m_ShowMessageBalloon & m_NextUseMessageBalloon);
		SetShowHomeMenu(m_NextUseHomeMenu);
		SetShowStatusWindow(m_NextUseStatusWindow);
		SetShowTitleBar(m_NextUseTitleBar);
		// Colliders come back on after Begin turned them off. The next-use flags are then cleared,
		// so the following transition starts with no piece wanted.
		ColliderControl(true);
		
		m_NextUseBackground = false;
		m_NextUseCharacter = false;
		m_NextUseMessageBalloon = false;
		m_NextUseHomeMenu = false;
		m_NextUseStatusWindow = false;
		m_NextUseTitleBar = false;
	}

	/**
	 *	@brief	LP回復タップ
	 *	@retval	true	タップした
	 */
	public bool IsLPRecoveryTapped()
	{
		// Returns false once the status window has been disposed.
		if (m_StatusWindow != null)
		{
			return m_StatusWindow.IsLPRecoveryTapped();
		}
		else
		{
			return false;
		}
	}

	/**
	 *	@brief	背景取得
	 */
	public CBGSprite GetBackground()
	{
		return m_Background;
	}
	/**
	 *	@brief	キャラクター取得
	 */
	public CAsyncSprite GetCharacter()
	{
		// Returns the character's sprite, not the character object. m_Character stays null until
		// CreateCharacter builds it, so call this only after a transition that asked for the
		// character.
		return m_Character.GetAsyncSprite();
	}
	/**
	 *	@brief	キャラクターの移動情報取得
	 */
	public CSpriteBasePos GetCharacterBasePos()
	{
		return m_CharacterBasePos;
	}
	/**
	 *	@brief	メッセージバルーン取得
	 */
	public CMessageBalloon GetMessageBalloon()
	{
		return m_MessageBalloon;
	}
	/**
	 *	@brief	ホームメニュー取得
	 */
	public CHomeMenu GetHomeMenu()
	{
		return m_HomeMenu;
	}
	/**
	 *	@brief	ステータスウィンドウ取得
	 */
	public CStatusWindow GetStatusWindow()
	{
		return m_StatusWindow;
	}
	/**
	 *	@brief	タイトルバー取得
	 */
	public CTitleBar GetTitleBar()
	{
		return m_TitleBar;
	}

	/**
	 *	@brief	ホームメニューのページ移動処理
	 */
	public void CheckHomeMenu(
		CGameScene CurrentScene,
		CGameSceneManager GameSceneManager)
	{
		// Passes the disable setting and transition type stored by SetNextUseHomeMenu, or the
		// constructor defaults, on to the menu, which performs the page change.
		if (GetHomeMenu()!=null)
		{
			GetHomeMenu().CheckUI(
				m_DisableHomeButton,
				CurrentScene,
				GameSceneManager,m_SceneTransitionTypeByHomeButton);
		}
	}
}
