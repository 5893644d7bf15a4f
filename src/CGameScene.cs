/*
 * Base for each game screen. It holds the base position and base Z objects that slide transitions
 * move, and the sprite observer that gets position updates and input. Each direction of a
 * transition runs as Begin, then Update with a rate from 0 to 1, then End. UpdateBegin does the
 * shared per-frame work before a subclass's own Update. Optional web, error and help windows are
 * kept in fields, and opening the web or error popup switches the manager's UI colliders off until
 * that popup is closed.
 */
using UnityEngine;
using Project;
using GameStatus;
using UnityEngine.Purchasing;

public abstract class CGameScene : CSceneAutoCtrl
{
	protected CGameSceneManager		m_GameSceneManager;
	protected CSpriteObserver		m_SpriteObserver;
	protected CSpriteBasePos		m_BasePos;
	protected CSpriteBaseZ			m_BaseZ;
	   
	// 横方向遷移時に一部を固定したい場合に使用する為
	protected CSpriteBasePos		m_LeftBasePos;

	/// <summary>
	/// Position m_BasePos reaches when sliding out with SLIDELEFT, and starts from when sliding in
	/// with SLIDERIGHT. Defaults to one view width left, (-1920, 0).
	/// </summary>
	private Vector2					m_LeftOffsetPos;
	/// <summary>
	/// Offset used for every other transition type. Defaults to (1920, 0).
	/// </summary>
	private Vector2					m_RightOffsetPos;
	/// <summary>
	/// Z the scene takes when transition-in begins (NEXTSCENE by default); it switches to
	/// m_TransitionInZOrderEnd (CURRENTSCENE by default) only when EndTransitionIn runs.
	/// </summary>
	private CGameSceneManager.EZOrder	m_TransitionInZOrderBegin;
	private CGameSceneManager.EZOrder	m_TransitionInZOrderEnd;
	
	/// <summary>
	/// Status objects given to the constructor and handed out by GetLoadStatusType and
	/// GetSaveStatusType; only the save one can be cleared.
	/// </summary>
	private SaveLoadStatusBase		m_LoadStatusBase;
	private SaveLoadStatusBase		m_SaveStatusBase;

	/// <summary>
	/// Non-null exactly while a web popup is open; IsOpenedPopupWebWindow tests this.
	/// </summary>
	private CSimpleWebWindow		m_PopupWebWindow = null;

	/// <summary>
	/// Non-null while an error popup is open; OpenErrorPopupWindow leaves it null when the status
	/// list has no error, reboot or cancel flag.
	/// </summary>
	private CPopupWindow		m_ErrorPopupWindow = null;

	/// <summary>
	/// Help window from CreateUiDesctiptionWindow; it stays set until its close button is tapped.
	/// </summary>
	private UiDescriptionWindow 	m_uiDesctiptionWindow;
		   
	//*----------------------------------------------------------------------------*
	//*	CGameScene initial
	//*----------------------------------------------------------------------------*
	// 場面ごとの初期設定を記述する
	public abstract void Initialize();

	// 場面ごとの更新処理を記述する
	public abstract void Update();
	
	//*----------------------------------------------------------------------------*
	//*	CGameScene methods
	//*----------------------------------------------------------------------------*
	//-------------------------------*
	//				public
	//-------------------------------*
	// 生成
	public CGameScene(CGameSceneManager GameSceneManager, SaveLoadStatusBase NeedLoadStatus = null, SaveLoadStatusBase NeedSaveStatus = null)
	{
		m_GameSceneManager = GameSceneManager;
		m_SpriteObserver = new CSpriteObserver();
		m_BasePos = new CSpriteBasePos();
		m_BaseZ = new CSpriteBaseZ();
		
		//　横方向遷移時に一部を固定したい場合に使用する為
		m_LeftBasePos = new CSpriteBasePos();
		// GetViewSize is fixed, so both slide offsets start at plus or minus 1920 on x; subclasses
		// can replace them with SetLeftOffsetPos and SetRightOffsetPos.
		m_LeftOffsetPos = new Vector2(-GetViewSize().x, 0.0f);
		m_RightOffsetPos = new Vector2(GetViewSize().x, 0.0f);
		m_TransitionInZOrderBegin = CGameSceneManager.EZOrder.NEXTSCENE;
		m_TransitionInZOrderEnd = CGameSceneManager.EZOrder.CURRENTSCENE;

		m_LoadStatusBase = NeedLoadStatus;
		m_SaveStatusBase = NeedSaveStatus;

		m_PopupWebWindow = null;

		m_ErrorPopupWindow = null;

	}
	
	// 始め
	public void Begin()
	{
		UpdatePos();
		SetColliderControl(true);
	}

	protected void SetLeftOffsetPos(Vector2 LeftOffsetPos)
	{
		m_LeftOffsetPos = LeftOffsetPos;
	}

	protected void SetRightOffsetPos(Vector2 RightOffsetPos)
	{
		m_RightOffsetPos = RightOffsetPos;
	}
	
	protected void SetTransitionInZOrder(CGameSceneManager.EZOrder TransitionInZOrderBegin, CGameSceneManager.EZOrder TransitionInZOrderEnd)
	{
		m_TransitionInZOrderBegin = TransitionInZOrderBegin;
		m_TransitionInZOrderEnd = TransitionInZOrderEnd;
	}

	public SaveLoadStatusBase GetLoadStatusType()
	{
		return m_LoadStatusBase;
	}

	public SaveLoadStatusBase GetSaveStatusType()
	{
		return m_SaveStatusBase;
	}

	/// <summary>
	/// Afterwards GetSaveStatusType returns null; the load status is kept.
	/// </summary>
	public void ClearSaveStatusType()
	{
		m_SaveStatusBase = null;
	}

	//*----------------------------------------------------------------------------*
	//*	CGameScene accessor
	//*----------------------------------------------------------------------------*
	protected Vector2 GetViewSize()
	{
		return new Vector2(1920.0f, 1080.0f);
	}

	protected Vector2 GetBackGroundSize()
	{
		return new Vector2(1920.2f, 1080.2f);
	}

	//*----------------------------------------------------------------------------*
	//*	CGameScene graphics action
	//*----------------------------------------------------------------------------*
	public virtual void UpdatePos()
	{
		// The help window is not added to the observer, so it gets its own position update here.
		m_SpriteObserver.UpdatePos();

		if (m_uiDesctiptionWindow != null) {
			m_uiDesctiptionWindow.UpdatePos();
		}
	}
	
	public void UpdateBegin(bool NeedUpdatePos, bool NeedCheckInput)
	{
		// Positions are refreshed and input is dispatched only when asked, but the web popup is
		// serviced on every call regardless of both flags.
		if (NeedUpdatePos)
		{
			UpdatePos();
		}
		
		if (NeedCheckInput)
		{
			m_SpriteObserver.CheckInput(m_GameSceneManager.GetInputState());
		}

		UpdatePopupWebWindow();
	}

	protected CGameObjectFactory GetGameObjectFactory()
	{
		return m_GameSceneManager.GetGameObjectFactory();
	}

	protected CSprite CreateUISprite(string CGName, string ViewName, Vector2 Pos, int ZOrder = 0)
	{
		return GetGameObjectFactory().CreateUISprite(CGName, ViewName, Pos, ZOrder);
	}

	protected CTextSprite CreateTextSprite(string ViewName, Vector2 Pos, int ZOrder, int FontSize, Vector2 RectSize)
	{
		return GetGameObjectFactory().CreateTextSprite(ViewName, Pos, ZOrder, FontSize, RectSize);
	}

	protected Transform GetPoolTransform()
	{
		return m_GameSceneManager.GetPoolTransform();
	}
	
	protected CNumberSpriteFactory GetNumberSpriteFactory()
	{
		return m_GameSceneManager.GetNumberSpriteFactory();
	}
	
	protected SystemSound CreateSoundPlayer(GameStatus.SystemSoundID systemSoundID, bool isLive = false, bool Loop = false)
	{
		return GameData.inst.m_systemSoundList.getID(systemSoundID).createPlayer(isLive, Loop);
	}
	
	protected void PlayBGM(GameStatus.SystemSoundID systemSoundID)
	{
		m_GameSceneManager.PlayBGM(systemSoundID);
	}

	protected void StopBGM()
	{
		m_GameSceneManager.StopBGM();
	}
	
	public void PlayTapSE()
	{
		m_GameSceneManager.PlayTapSE();
	}
	
	public void PlaySE(GameStatus.SystemSoundID id)
	{
		SystemSoundManager.GetInstance().Play(id, /*forceStop = */true);
	}
	


	// PopupWebWindow
	public void OpenPopupWebWindow(string AssetBundleName, string title = "")
	{
		// Any open popup is disposed first, so at most one exists. Opening turns off both the
		// scene's colliders and the manager's UI colliders; ClosePopupWebWindow turns them back
		// on.
		ClosePopupWebWindow();

		m_PopupWebWindow = new CSimpleWebWindow(AssetBundleName, title, 240, GetGameObjectFactory());
		SetColliderControl(false);
		m_GameSceneManager.ColliderControlUISet(false);
	}

	public bool IsOpenedPopupWebWindow()
	{
		return m_PopupWebWindow != null;
	}

	private void UpdatePopupWebWindow()
	{
		if (m_PopupWebWindow == null) {
			return;
		}

		// The popup's own colliders are enabled on every call while the scene and UI colliders
		// stay off.
		m_PopupWebWindow.ColliderControl(true);
		m_PopupWebWindow.Update();
		
		// While its content loads, neither events nor the close button are handled.
		if (m_PopupWebWindow.IsLoading()) {
			return;
		}

		m_PopupWebWindow.Event(m_GameSceneManager);
		
		if (m_PopupWebWindow.IsTappedCloseButton())
		{
			PlaySE(GameStatus.SystemSoundID.SE_Back);
			ClosePopupWebWindow();
		}
	}

	private void ClosePopupWebWindow()
	{
		// Does nothing when no popup is open, so it is fine to call before opening a new one.
		if (m_PopupWebWindow != null) {
			m_PopupWebWindow.Dispose();
			m_PopupWebWindow = null;
			SetColliderControl(true);
			m_GameSceneManager.ColliderControlUISet(true);
		}
	}

	// Error
	protected bool DoErrorPopupWindow(SaveLoadStatusListBase saveloadSatetusList)
	{
		bool ret = false;
		
		// Call only while an error popup is open, since the window is used directly. OK with the
		// reboot flag restarts, with the error flag retries the list and closes, and with the
		// cancel flag closes and returns true. The second button restarts only in the error state.
		// True is returned only for OK in the cancel state.
		m_ErrorPopupWindow.Update(m_GameSceneManager.GetInputState());
		
		if (m_ErrorPopupWindow.IsTappedOKButton())
		{
			PlayTapSE();
			if (saveloadSatetusList.isReboot == true)
			{
				Reboot();
			}
			else if (saveloadSatetusList.isError == true)
			{
				saveloadSatetusList.Retry();
				CloseErrorPopupWindow();
			} else if (saveloadSatetusList.isCancel == true)
			{
				CloseErrorPopupWindow();
				ret = true;
			}
		}
		else if (m_ErrorPopupWindow.IsTappedCancelButton())
		{
			PlaySE(GameStatus.SystemSoundID.SE_Back);
			if (saveloadSatetusList.isError == true)
			{
				Reboot();
			}
		}

		return ret;
	}

	protected void OpenErrorPopupWindow(SaveLoadStatusListBase saveloadSatetusList)
	{
		CloseErrorPopupWindow();
		
		if (saveloadSatetusList.isError == true)
		{
			// Flags are checked in the order error, reboot, cancel. The error state gets a
			// two-button window labelled retry and reboot, and the others get a single button.
			// With no flag set, no window is made and the colliders are left unchanged.
			m_ErrorPopupWindow = new CPopupWindow((int)CGameSceneManager.EZOrder.SYSTEMPOPUP, "エラー", saveloadSatetusList.getDispErrorMessage(), GetGameObjectFactory(), CPopupMode.YES_NO, "リトライ", "再起動", false, 0);
		}
		else if (saveloadSatetusList.isReboot == true)
		{
			m_ErrorPopupWindow = new CPopupWindow((int)CGameSceneManager.EZOrder.SYSTEMPOPUP, "エラー", saveloadSatetusList.getDispErrorMessage(), GetGameObjectFactory(), CPopupMode.OK, "再起動", "いいえ", false, 0);
		}
		else if (saveloadSatetusList.isCancel == true)
		{
			m_ErrorPopupWindow = new CPopupWindow((int)CGameSceneManager.EZOrder.SYSTEMPOPUP, "エラー", saveloadSatetusList.getDispErrorMessage(), GetGameObjectFactory(), CPopupMode.OK, "ＯＫ", "いいえ", false, 0);
		}
		else
		{
			return;
		}
		
		// UI colliders go off while the popup keeps its own colliders on.
		m_GameSceneManager.ColliderControlUISet(false);
		m_ErrorPopupWindow.ColliderControl(true);
	}
	
	private void CloseErrorPopupWindow()
	{
		if (m_ErrorPopupWindow != null)
		{
			m_ErrorPopupWindow.Dispose();
			m_ErrorPopupWindow = null;
		}
		
		// This runs even when no window was open, so the UI colliders always end up enabled.
		m_GameSceneManager.ColliderControlUISet(true);
	}
	
	private void Reboot()
	{
		CloseErrorPopupWindow();
		// The popup is closed first, then a fade-out/in transition to a new Project.Scene.S1011
		// starts.
		m_GameSceneManager.BeginTransition(new Project.Scene.S1011(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
	}
	
	protected bool IsOpenErrorPopupWindow()
	{
		return m_ErrorPopupWindow != null; 
	}
	
	//*----------------------------------------------------------------------------*
	//*	CGameScene transition graphics action
	//*----------------------------------------------------------------------------*
	//-------------------------------
	//				transition graphic Load
	//-------------------------------
	// タイトルで使うダウンロード用に空の処理を一つ用意しておきます
	public virtual bool IsLoading()
	{
		return false;
	}
	
	//-------------------------------
	//				transition graphic TransitionOut
	//-------------------------------
	// 0.0 to 1.0
	protected virtual void UpdateTransitionRate(float Rate)
	{
	}
	// BeginTransitionOutのみSceneTransitionTypeを使わない
	public void BeginTransitionOut(ESceneTransitionType SceneTransitionType)
	{
		m_BasePos.Set(Vector2.zero);
		m_LeftBasePos.Set(Vector2.zero);
		
		// UpdateTransitionRate receives 1 down to 0 while leaving and 0 up to 1 while entering, so
		// 1 means fully shown.
		UpdateTransitionRate(1.0f);
	}
	
	public void UpdateTransitionOut(ESceneTransitionType SceneTransitionType, float Rate)
	{
		// SLIDELEFT heads to the left offset and every other type to the right one. Example:
		// SLIDELEFT with the default offsets and Rate 0.25 gives (-480, 0), and
		// UpdateTransitionRate gets 0.75.
		m_BasePos.Set(Vector2.Lerp(Vector2.zero, SceneTransitionType == ESceneTransitionType.SLIDELEFT ? m_LeftOffsetPos : m_RightOffsetPos, Rate));
		// m_LeftBasePos always slides toward the left offset whatever the type, so anything tied
		// to it moves left even when the scene leaves to the right.
		m_LeftBasePos.Set(Vector2.Lerp(Vector2.zero, m_LeftOffsetPos, Rate));
		
		UpdateTransitionRate(1.0f - Rate);
	}
	
	public void EndTransitionOut(ESceneTransitionType SceneTransitionType)
	{
		m_BasePos.Set(SceneTransitionType == ESceneTransitionType.SLIDELEFT ? m_LeftOffsetPos : m_RightOffsetPos);
		m_LeftBasePos.Set(m_LeftOffsetPos);
		
		UpdateTransitionRate(0.0f);
	}
	
	//-------------------------------
	//				transition graphic TransitionIn
	//-------------------------------
	public void BeginTransitionIn(ESceneTransitionType SceneTransitionType)
	{
		// The entering scene starts off-screen on the side it slides in from. SLIDERIGHT starts at
		// the left offset and other types at the right one, and Z takes the begin order.
		m_BasePos.Set(SceneTransitionType == ESceneTransitionType.SLIDERIGHT ? m_LeftOffsetPos : m_RightOffsetPos);
		m_LeftBasePos.Set(m_LeftOffsetPos);
		m_BaseZ.Set((int)m_TransitionInZOrderBegin);
		
		UpdateTransitionRate(0.0f);
	}
	
	public void UpdateTransitionIn(ESceneTransitionType SceneTransitionType, float Rate)
	{
		// Example: SLIDERIGHT with the default offsets and Rate 0.5 gives (-960, 0).
		m_BasePos.Set(Vector2.Lerp(SceneTransitionType == ESceneTransitionType.SLIDERIGHT ? m_LeftOffsetPos : m_RightOffsetPos, Vector2.zero, Rate));
		m_LeftBasePos.Set(Vector2.Lerp(m_LeftOffsetPos, Vector2.zero, Rate));
		
		UpdateTransitionRate(Rate);
	}
	
	public void EndTransitionIn(ESceneTransitionType SceneTransitionType)
	{
		m_BasePos.Set(Vector2.zero);
		m_LeftBasePos.Set(Vector2.zero);
		m_BaseZ.Set((int)m_TransitionInZOrderEnd);
		
		UpdateTransitionRate(1.0f);
		
		// The subclass hook runs only after the final position, Z and rate are in place.
		FinishedTransitionIn();
	}
	
	// ここでダイアログやバナーなどを出しておきます。
	protected virtual void FinishedTransitionIn()
	{

	}

	/// <summary>
	/// Create用の説明画像ウインドウ
	/// </summary>
	protected void CreateUiDesctiptionWindow ()
	{
		try {
			bool imageDisplayFlag = true;
			// The key is the runtime class name with an ImageHelp_ prefix, so a class S1101 gives
			// ImageHelp_S1101. Case is ignored, and when no enum member matches, Enum.Parse throws
			// ArgumentException, which the catch below ignores.
			LocalSaveDataType saveDataType = (LocalSaveDataType)System.Enum.Parse (typeof(LocalSaveDataType), "ImageHelp_" + this.GetType ().Name, true);

			// 取得に失敗したらfalse扱い
			if (!LocalSave.GetBool (saveDataType, ref imageDisplayFlag)) {
				imageDisplayFlag = false;
			}

			// falseなら説明画像を出して今後は出さない設定に
			if (!imageDisplayFlag) {
				// Only ImageHelp_S1101 selects image ids 1, 2 and 3; any other matching key passes
				// null.
				int[] useImageId = null;
				switch (saveDataType) {
				case LocalSaveDataType.ImageHelp_S1101:
					useImageId = new int[]{1, 2, 3};
					break;
				}

				// The window is given the scene's m_BasePos and m_BaseZ, the same objects the
				// transition methods set, and UpdatePos refreshes it.
				m_uiDesctiptionWindow = new UiDescriptionWindow (useImageId, 270, GetGameObjectFactory (), m_BasePos, m_BaseZ);
				m_uiDesctiptionWindow.ColliderControl (true);

				// ローカル保存して今後表示しない
				LocalSave.SetBool (saveDataType, true);
				LocalSave.Save ();
			}
		} catch (System.ArgumentException) {
			// 対応するキーが無いシーンは対象外なのでスルー
		}
	}

	public void UpdateUiDesctiptionWindow ()
	{
		if (IsOpenUiDesctiptionWindow ()) {
			// When close is tapped, the window is disposed and skips its update that frame, and
			// IsOpenUiDesctiptionWindow then reports false.
			m_uiDesctiptionWindow.CheckInput (m_GameSceneManager.GetInputState ());

			if (m_uiDesctiptionWindow.IsTappedCloseButton ()) {
				PlaySE (GameStatus.SystemSoundID.SE_Back);
				m_uiDesctiptionWindow.Dispose ();
				m_uiDesctiptionWindow = null;
			} else {
				m_uiDesctiptionWindow.Update ();
			}
		}
	}

	public bool IsOpenUiDesctiptionWindow ()
	{
		return m_uiDesctiptionWindow != null;
	}
}
