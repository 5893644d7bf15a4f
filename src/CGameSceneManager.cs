/*
 * Drives screen changes as a per-frame state machine and owns the objects that screens share: the
 * fade mask, sounds, number sprites, the pool transform and the two UI sets. A transition starts
 * with BeginTransition. It may first run the current scene's save status and the next scene's load
 * status. It then either fades through a full-screen mask or cross-fades both scenes, and moves
 * m_NextScene into m_MainScene along the way. Update must be called every frame to advance all of
 * this, and Init must run before the UI sets, number sprites or pool are used. When a save or load
 * fails, a system popup offers a retry, cancels the transition or restarts at S1011.
 */
using UnityEngine;

public class CGameSceneManager
{
	/// <summary>
	/// Draw-order values; the later members are offsets of ZORDERRANGE from HOMEMENUBACK. For
	/// example, TITLEBAR and HOMEMENU are 30 + 30*5 = 180, the same as STATUSWINDOW. SYSTEMPOPUP is
	/// 30 + 30*8 = 270, a larger value than SUBMENU (210) and SCENEPOPUP (240), and the error
	/// popups use it.
	/// </summary>
	public enum EZOrder
	{
		BACKGROUND		= 0,
		HOMEMENUBACK	= 30,
		CHARA			= 60,
		CURRENTSCENE	= 90,
		NEXTSCENE		= 120,
		DESCRIPTION		= 150,
		STATUSWINDOW	= 180,
		TITLEBAR		= HOMEMENUBACK + (ZORDERRANGE * 5),
		HOMEMENU		= HOMEMENUBACK + (ZORDERRANGE * 5),
		SUBMENU			= 210,
		SCENEPOPUP		= HOMEMENUBACK + (ZORDERRANGE * 7),
		SYSTEMPOPUP		= HOMEMENUBACK + (ZORDERRANGE * 8),
		NOWLOADINGMARK	= HOMEMENUBACK + (ZORDERRANGE * 9),
	};

	/// <summary>
	/// Spacing between EZOrder layers; the enum can use it before this declaration because C#
	/// constants resolve regardless of textual order.
	/// </summary>
	private const int ZORDERRANGE = 30;

	/// <summary>
	/// Phase of the current transition. NONE means idle, and it is the only state in which Update
	/// runs the home-menu check and, with no popup open, processes mouse events.
	/// </summary>
	private enum ESceneTransitionStatus
	{
		NONE,
		STATUSSAVING,
		PREPARE,
		OUT,
		IN,
		CROSS,
		SCROLL_OUT,
		SCROLL_IN
	};

	private Project.Common m_Common;
	private GameData m_GameData; 

	private CGameObjectFactory m_GameObjectFactory;
	private Transform m_PoolTransform;
	private CNumberSpriteFactory m_NumberSpriteFactory;
	/// <summary>
	/// Full-screen mask created transparent black; the fade path raises its alpha to 1 so the scene
	/// swap happens behind it.
	/// </summary>
	private CSprite	m_FadeMask = null;
	/// <summary>
	/// m_MainScene is the scene being shown and updated; m_NextScene is set from BeginTransition
	/// until the swap in EndFadeOut or EndTransitionCross.
	/// </summary>
	private CGameScene m_MainScene = null;
	private CGameScene m_NextScene = null;
	/// <summary>
	/// Set once the scene passed to WaitLoadScene has been initialized and reports it is still
	/// loading, so later calls only poll IsLoading instead of initializing it again.
	/// </summary>
	private bool m_WaitSceneForLoading = false;
	private ESceneTransitionType m_SceneTransitionType = ESceneTransitionType.FADEOUTIN;
	private ESceneTransitionStatus m_SceneTransitionStatus = ESceneTransitionStatus.NONE;
	/// <summary>
	/// Seconds accumulated in the current phase; it is reset to 0 at each phase start and advanced
	/// by UpdateTransitionParseTime.
	/// </summary>
	private float m_SceneTransitionParseTime = 0.0f;
	
	private SystemSound m_BGM;
	private SystemSound m_TapSE;
	
	private CHomeUISet m_HomeUISet = null;
	private CMemoryUISet m_MemoryUISet = null;
	
	private CInputState m_InputState = null;

	/// <summary>
	/// Load operation of the incoming scene. m_StatusLoading stays true from start or retry until
	/// the operation reports success; the instance itself is cleared only by ClearSaveLoadFlag, so
	/// the popup handler can still read its flags.
	/// </summary>
	private SaveLoadStatusBase	m_LoadStatusBase = null;
	private bool				m_StatusLoading = false;
	/// <summary>
	/// Reset and started when a load status begins, and stopped on its success; a retry does not
	/// restart it.
	/// </summary>
	private System.Diagnostics.Stopwatch m_LoadStatusStopWatch = new System.Diagnostics.Stopwatch();
	private SaveLoadStatusBase  m_SaveStatusBase = null;
	private bool				m_StatusSaving = false;
	/// <summary>
	/// Non-null exactly while an error, reboot or cancel popup is open; while it is set, both
	/// status waits block and mouse events are still processed.
	/// </summary>
	private CPopupWindow		m_ErrorPopupWindow = null;
	/// <summary>
	/// When true, Update calls only the main scene's Update and skips transitions, input, popups
	/// and UI.
	/// </summary>
	private bool m_isLivePlay = false;

	/// <summary>
	/// Creates the transparent fade mask from UnityS0000 and queues S1011 as the first scene. There
	/// is no main scene yet, so BeginTransition goes straight to BeginPrepare. The UI sets do not
	/// exist yet either, so the collider calls made there do nothing until Init creates them.
	/// </summary>
	public CGameSceneManager( GameData gameData, Project.Common common, GameObject UnityS0000 )
	{
		m_Common = common;
		m_GameData = gameData;
		m_GameObjectFactory = new CGameObjectFactory();
		m_PoolTransform = null;
		m_NumberSpriteFactory = null;
		m_FadeMask = null;
		m_MainScene = null;
		m_NextScene = null;
		m_WaitSceneForLoading = false;
		m_SceneTransitionType = ESceneTransitionType.FADEOUTIN;
		m_SceneTransitionStatus = ESceneTransitionStatus.NONE;
		m_SceneTransitionParseTime = 0.0f;
		m_BGM = null;
		m_TapSE = null;
		m_HomeUISet = null;
		m_MemoryUISet = null;
		m_InputState = new CInputState();
		m_LoadStatusBase = null;
		m_StatusLoading = false;
		m_LoadStatusStopWatch = new System.Diagnostics.Stopwatch();
		m_SaveStatusBase = null;
		m_StatusSaving = false;
		m_ErrorPopupWindow = null;
		m_isLivePlay = false;

		//フェードマスク生成
		CreateFullSizeMask(ref m_FadeMask, UnityS0000, Vector2.zero, 1, "FadeMask", new Color(0x00 / 255.0f, 0x00 / 255.0f, 0x00 / 255.0f, 0x00 / 255.0f));

		//マウス初期化
		Project.Common.Mouse.Initialize();

		//初期シーンをセット
		BeginTransition(new Project.Scene.S1011(this), ESceneTransitionType.FADEOUTIN);
	}
	
	/// <summary>
	/// Only forwards to the factory's BeginPrepare; Init later passes the same factory to the
	/// number sprite factory and the UI sets.
	/// </summary>
	public void BeginInit()
	{
		m_GameObjectFactory.BeginPrepare();
	}
	/// <summary>
	/// Each step is guarded by a null check, so a repeated call only creates what is missing. The
	/// order matters: the pool transform must exist before the number sprite factory, which
	/// receives it, and that factory must exist before CreateUISet passes it to CHomeUISet.
	/// </summary>
	public void Init()
	{
		//SEファイル作成
		if(m_TapSE == null)
		{
			// The player is created once with auto-clear turned off, so PlayTapSE replays the same
			// instance.
			m_TapSE = GameData.inst.m_systemSoundList.getID(GameStatus.SystemSoundID.SE_Main_Button).createPlayer(false, false);
			m_TapSE.SetAutoClear(false);
		}
		
		//ゲームオブジェクトプールのトランスフォーム取得
		if(m_PoolTransform == null)
		{
			// Requires a root-level object named Pool; the leading slash limits Find to the top of
			// the hierarchy.
			GameObject poolRoot = GameObject.Find("/Pool");
			m_PoolTransform = poolRoot.transform;
		}
		
		//数字スプライトファクトリ作成
		if(m_NumberSpriteFactory == null)
		{
			m_NumberSpriteFactory = new CNumberSpriteFactory("common_num_{0}", m_GameObjectFactory, m_PoolTransform);
		}
		
		//UIセット作成
		CreateUISet();
	}

	public GameData GetGameData()
	{
		return m_GameData;
	}

	public CGameObjectFactory GetGameObjectFactory()
	{
		return m_GameObjectFactory;
	}

	public Transform GetPoolTransform()
	{
		return m_PoolTransform;
	}

	public CNumberSpriteFactory GetNumberSpriteFactory()
	{
		return m_NumberSpriteFactory;
	}
	
	/// <summary>
	/// Does nothing while there is no main scene, as during the first transition.
	/// </summary>
	public void ColliderControlMainScene(bool ColliderControl)
	{
		if(m_MainScene == null)
		{
			return;
		}
		m_MainScene.SetColliderControl(ColliderControl);
	}
	
	/// <summary>
	/// Calling this during another transition destroys any pending next scene and restarts the
	/// flow. Scene and UI colliders are disabled first, so no taps reach them. The save branch runs
	/// only when the current scene supplies a save status, and in that case BeginPrepare follows
	/// once the save succeeds.
	/// </summary>
	public void BeginTransition(CGameScene NextGameScene, ESceneTransitionType SceneTransitionType=ESceneTransitionType.FADEOUTIN)
	{
		//次シーンを準備
		PrepareNextGameScene(NextGameScene);

		//遷移タイプを保持
		m_SceneTransitionType = SceneTransitionType;
		
		//ロード待ち処理初期化
		m_WaitSceneForLoading = false;
		
		//シーンを操作不可に
		ColliderControlMainScene(false);
		
		//UIを操作不可に
		ColliderControlUISet(false);
		
		//セーブ処理
		if(m_MainScene != null && m_MainScene.GetSaveStatusType() != null)
		{
			BeginSaveStatus();
		}
		else
		{
			BeginPrepare();
		}
	}

	/// <summary>
	/// Shows the mask fully transparent; UpdateTransitionOut then raises its alpha toward 1.
	/// </summary>
	private void BeginFadeOut()
	{
		m_FadeMask.SetShow(true);
		m_FadeMask.SetAlpha(0.0f);
	}

	/// <summary>
	/// Starts the next scene's load status first, so it runs during the fade-out. FADEOUTIN goes to
	/// OUT with the mask; any other transition type goes to PREPARE, which waits for loading and
	/// then cross-fades without the mask.
	/// </summary>
	private void BeginPrepare()
	{
		BeginLoadStatus();

		//フェードアウトするなら
		if(m_SceneTransitionType == ESceneTransitionType.FADEOUTIN)
		{
			//フェードアウト開始
			BeginFadeOut();
			
			//現在シーンのOut開始
			if(m_MainScene != null)
			{
				m_MainScene.BeginTransitionOut(m_SceneTransitionType);
			}
			
			//Unity上面をフェードマスクが最上位になるように調整
			SortLayerObject();
			
			//経過時間リセット
			m_SceneTransitionParseTime = 0.0f;
			
			//状態を変更
			m_SceneTransitionStatus = ESceneTransitionStatus.OUT;
		}
		else
		{
			//状態を変更
			m_SceneTransitionStatus = ESceneTransitionStatus.PREPARE;
		}
	}

	/// <summary>
	/// Destroys a next scene that was queued but never shown before storing the new one, so at most
	/// one scene is pending.
	/// </summary>
	private void PrepareNextGameScene(CGameScene NextGameScene)
	{
		if(m_NextScene != null)
		{
			m_NextScene.Destructor();
			m_NextScene = null;
		}
		m_NextScene = NextGameScene;
	}
	
	/// <summary>
	/// Runs every frame in PREPARE and returns false while the next scene is still loading, leaving
	/// the state unchanged. Once loading is done, both scenes start their transitions together and
	/// the state moves to CROSS.
	/// </summary>
	private bool UpdateTransitionPreparing()
	{
		//次シーンがこれから使用するリソースのロード待ち
		if(m_NextScene != null)
		{
			if( !WaitLoadScene(m_NextScene) )
			{
				return false;
			}
			//次シーンのイン開始
			m_NextScene.BeginTransitionIn(m_SceneTransitionType);
		}

		//現在シーンのアウト開始
		if(m_MainScene != null)
		{
			m_MainScene.BeginTransitionOut(m_SceneTransitionType);
		}
		
		//Unity上面をフェードマスクが最上位になるように調整
		SortLayerObject();
		
		//経過時間リセット
		m_SceneTransitionParseTime = 0.0f;
		
		//状態を変更
		m_SceneTransitionStatus = ESceneTransitionStatus.CROSS;	
		
		return true;
	}
	
	/// <summary>
	/// Returns progress in [0,1] from the time elapsed before this frame, then adds this frame's
	/// delta, so the first call of a phase returns 0. Example: a 0.5 s total at 0.1 s per frame
	/// gives 0, 0.2, 0.4, 0.6, 0.8, 1.0 on successive calls. A total of 0 returns 1 at once.
	/// </summary>
	private float UpdateTransitionParseTime(float TransitionTotalTime)
	{
		float Time = 0;
		if(TransitionTotalTime != 0)
		{
			Time = Mathf.Min( 1.0f, m_SceneTransitionParseTime / TransitionTotalTime );
		}
		else
		{
			//切り替え時間が指定されていない場合は瞬間切り替え
			Time = 1;
		}
		m_SceneTransitionParseTime += UnityEngine.Time.deltaTime;
		return Time;
	}
	
	/// <summary>
	/// Abandons the transition and keeps the current main scene. It destroys the pending scene,
	/// returns to NONE, re-enables scene and UI input and hides the mask.
	/// </summary>
	private void CancelTransition()
	{
		//次ゲームシーン取消
		if(m_NextScene != null)
		{
			m_NextScene.Destructor();
			m_NextScene = null;
		}

		//状態を変更
		m_SceneTransitionStatus = ESceneTransitionStatus.NONE;
		
		//ロード待ち終了
		m_WaitSceneForLoading = false;

		//シーンを操作可に
		ColliderControlMainScene(true);
		
		//UIを操作可に
		ColliderControlUISet(true);

		//Maskを非表示に
		m_FadeMask.SetShow(false);
		m_FadeMask.SetAlpha(0.0f);
	}

	/// <summary>
	/// Called once per frame from Update with the phase duration in seconds; each handler may
	/// change m_SceneTransitionStatus for the next frame.
	/// </summary>
	private void UpdateTransition(float TransitionTotalTime)
	{
		switch(m_SceneTransitionStatus)
		{
			case ESceneTransitionStatus.NONE:
				//すでに終了しているので何もしない
				break;
			case ESceneTransitionStatus.STATUSSAVING:
				UpdateTransitionStatusSaving();
				break;
			case ESceneTransitionStatus.PREPARE:
				UpdateTransitionPreparing();
				break;
			case ESceneTransitionStatus.OUT:	//フェードアウトする
				UpdateTransitionOut(TransitionTotalTime);
				break;
			case ESceneTransitionStatus.IN:	//フェードインする
				UpdateTransitionIn(TransitionTotalTime);
				break;
			case ESceneTransitionStatus.CROSS:	//クロスフェードする
				UpdateTransitionCross(TransitionTotalTime);
				break;
			case ESceneTransitionStatus.SCROLL_OUT:	//スクロールアウトする
				UpdateTransitionScroll_Out(TransitionTotalTime);
				break;
			case ESceneTransitionStatus.SCROLL_IN:	//スクロールインする
				UpdateTransitionScroll_In(TransitionTotalTime);
				break;
		}
	}

	/// <summary>
	/// Runs after EndFadeOut has already made the incoming scene m_MainScene, so the in-transition
	/// starts on the new scene while the mask is still opaque.
	/// </summary>
	private void BeginFadeIn()
	{
		//状態を変更
		m_SceneTransitionStatus = ESceneTransitionStatus.IN;

		//次シーンのイン開始
		if(m_MainScene != null)
		{
			m_MainScene.BeginTransitionIn(m_SceneTransitionType);
		}
		
		//経過時間リセット
		m_SceneTransitionParseTime = 0.0f;

		//Unity上面をフェードマスクが最上位になるように調整
		SortLayerObject();
	}
	
	/// <summary>
	/// Raises the mask alpha with progress. At progress 1 it swaps in the next scene and then waits
	/// for it to load. While waiting it does not return, so the code below keeps updating
	/// m_MainScene, now the incoming scene, and the UI sets with progress 1 behind the opaque mask.
	/// </summary>
	private void UpdateTransitionOut(float TransitionTotalTime)
	{
		float ParseTime = UpdateTransitionParseTime(TransitionTotalTime);
	
		m_FadeMask.SetAlpha(ParseTime);

		if(ParseTime >= 1.0f)
		{
			//次シーンがあるなら
			if(m_NextScene != null)
			{
				//現シーンのアウト処理
				EndFadeOut();
			}

			//現シーンがあり
			if(m_MainScene != null)
			{
				//現シーンのロードが終わるまで待つ
				if( WaitLoadScene(m_MainScene) )
				{
					//フェードインへ遷移
					BeginFadeIn();
					return;
				}
			}
		}
	
		//現在のシーンのフェードアウト更新
		if(m_MainScene != null)
		{
			m_MainScene.UpdateTransitionOut(m_SceneTransitionType, ParseTime);
		}

		//ヘッダー更新
		if(m_HomeUISet != null)
		{
			m_HomeUISet.UpdateSceneTransitionOut( ParseTime );
		}
		//ヘッダー更新
		if (m_MemoryUISet != null)
		{
			m_MemoryUISet.UpdateSceneTransitionOut(ParseTime);
		}
	}

	//フェードアウトしたゲームシーンの後処理
	private void EndFadeOut()
	{
		//フェードアウトしたゲームシーンの終了
		if(m_MainScene != null)
		{
			//ゲームシーンの後処理
			m_MainScene.EndTransitionOut(m_SceneTransitionType);
			
			//切ったら開放
			m_MainScene.Destructor();
			m_MainScene = null;
		}	
		
		
		//不要なオブジェクトの開放
		ReleaseUnusedObject();
		
		//次のゲームシーンへ
		m_MainScene = m_NextScene;
		// Clearing m_NextScene stops UpdateTransitionOut and UpdateTransitionScroll_Out from
		// calling EndFadeOut again on later frames while they wait for loading.
		m_NextScene = null;
	}
	
	/// <summary>
	/// Mirror of the fade-out: mask alpha is 1 minus progress, so progress 0.25 leaves alpha 0.75.
	/// At progress 1, EndFadeIn finishes and no scene update runs in that frame.
	/// </summary>
	private void UpdateTransitionIn(float TransitionTotalTime)
	{
		float ParseTime = UpdateTransitionParseTime(TransitionTotalTime);
		
		m_FadeMask.SetAlpha(1.0f - ParseTime);
		
		if(ParseTime >= 1.0f)
		{
			//フェードインしたゲームシーンの開始とか
			EndFadeIn();
			return;
		}
	
		if(m_MainScene != null)
		{
			m_MainScene.UpdateTransitionIn(m_SceneTransitionType, ParseTime);
		}
		
		//ヘッダー更新
		if(m_HomeUISet != null)
		{
			m_HomeUISet.UpdateSceneTransitionIn( ParseTime );
		}
		//ヘッダー更新
		if (m_MemoryUISet != null)
		{
			m_MemoryUISet.UpdateSceneTransitionIn(ParseTime);
		}
	}

	//フェードインしたゲームシーンの後処理
	private void EndFadeIn()
	{
		//状態を変更
		m_SceneTransitionStatus = ESceneTransitionStatus.NONE;
		
		//新シーンの開始
		if(m_MainScene != null)
		{
			//遷移イン
			m_MainScene.EndTransitionIn(m_SceneTransitionType);
			
			//メイン処理開始
			m_MainScene.Begin();
		}
		
		//シーン遷移が完了した時点でのUISetの状態を通知
		EndSceneTransitionUISet();

		//UIを操作可に
		ColliderControlUISet(true);

		//位置更新
		UpdatePosUISet();

		//Maskを非表示に
		m_FadeMask.SetShow(false);
		m_FadeMask.SetAlpha(0.0f);
		
		//Unity上面をフェードマスクが最上位になるように調整
		SortLayerObject();
	}
	
	/// <summary>
	/// Drives both scenes at the same progress, the old one out and the new one in, with no mask.
	/// The UI sets receive both the out and the in update every frame. At progress 1,
	/// EndTransitionCross swaps the scenes.
	/// </summary>
	private void UpdateTransitionCross(float TransitionTotalTime)
	{
		float ParseTime = UpdateTransitionParseTime(TransitionTotalTime);
	
		if(ParseTime >= 1.0f)
		{
			//クロスフェードの終わり処理
			EndTransitionCross();
			
			//Unity上面をフェードマスクが最上位になるように調整
			SortLayerObject();
			return;
		}	
		
		//最初のシーンの更新
		if(m_MainScene != null)
		{
			m_MainScene.UpdateTransitionOut(m_SceneTransitionType, ParseTime);
		}

		//次のシーンの更新
		if(m_NextScene != null)
		{
			m_NextScene.UpdateTransitionIn(m_SceneTransitionType, ParseTime);
		}

		//ヘッダー更新
		if(m_HomeUISet != null)
		{
			m_HomeUISet.UpdateSceneTransitionOut( ParseTime );
		}
		//ヘッダー更新
		if(m_MemoryUISet != null)
		{
			m_MemoryUISet.UpdateSceneTransitionOut( ParseTime );
		}
		//ヘッダー更新
		if(m_HomeUISet != null)
		{
			m_HomeUISet.UpdateSceneTransitionIn( ParseTime );
		}
		//ヘッダー更新
		if(m_MemoryUISet != null)
		{
			m_MemoryUISet.UpdateSceneTransitionIn( ParseTime );
		}
	}
	
	//スクロールアウトの更新
	private void UpdateTransitionScroll_Out(float TransitionTotalTime)
	{
		// Scroll-out uses the same swap-and-wait logic as UpdateTransitionOut but never touches
		// the mask or UI sets. It returns on every frame once progress reaches 1, so nothing is
		// updated while the incoming scene loads.
		float ParseTime = UpdateTransitionParseTime(TransitionTotalTime);

		if(ParseTime >= 1.0f)
		{
			//次シーンがあるなら
			if(m_NextScene != null)
			{
				//現シーンのアウト処理
				EndFadeOut();
			}

			//現シーンがあり
			if(m_MainScene != null)
			{
				//現シーンのロードが終わるまで待つ
				if( WaitLoadScene(m_MainScene) )
				{
					//状態を変更
					m_SceneTransitionStatus = ESceneTransitionStatus.SCROLL_IN;

					//次シーンのイン開始
					if(m_MainScene != null)
					{
						m_MainScene.BeginTransitionIn(m_SceneTransitionType);
					}
					
					//経過時間リセット
					m_SceneTransitionParseTime = 0.0f;
	
					//Unity上面をフェードマスクが最上位になるように調整
					SortLayerObject();
					return;
				}
				else
				{
					return;
				}
			}
			else
			{
				return;
			}
		}
	
		//現在のシーンのフェードアウト更新
		if(m_MainScene != null)
		{
			m_MainScene.UpdateTransitionOut(m_SceneTransitionType, ParseTime);
		}
	}

	//スクロールインの更新
	private void UpdateTransitionScroll_In(float TransitionTotalTime)
	{
		// Like UpdateTransitionIn but leaves the mask alone; as in the cross-fade, the UI sets get
		// both the out and the in update.
		float ParseTime = UpdateTransitionParseTime(TransitionTotalTime);

		if(ParseTime >= 1.0f)
		{
			//フェードインしたゲームシーンの開始とか
			EndFadeIn();
			return;
		}
		
		if(m_MainScene != null)
		{
			m_MainScene.UpdateTransitionIn(m_SceneTransitionType, ParseTime);
		}
		
		//ヘッダー更新
		if(m_HomeUISet != null)
		{
			m_HomeUISet.UpdateSceneTransitionOut( ParseTime );
		}
		//ヘッダー更新
		if(m_MemoryUISet != null)
		{
			m_MemoryUISet.UpdateSceneTransitionOut( ParseTime );
		}
		//ヘッダー更新
		if(m_HomeUISet != null)
		{
			m_HomeUISet.UpdateSceneTransitionIn( ParseTime );
		}
		//ヘッダー更新
		if(m_MemoryUISet != null)
		{
			m_MemoryUISet.UpdateSceneTransitionIn( ParseTime );
		}
	}
	

	/// <summary>
	/// Here the outgoing scene is ended and destroyed after the incoming one has already been
	/// updating alongside it. The swap comes last, then Begin starts the new main scene and the UI
	/// positions are refreshed.
	/// </summary>
	private void EndTransitionCross()
	{
		//状態を変更
		m_SceneTransitionStatus = ESceneTransitionStatus.NONE;
		
		//元ゲームシーンの取消
		if(m_MainScene != null)
		{
			//ゲームシーンの後処理
			m_MainScene.EndTransitionOut(m_SceneTransitionType);
			
			//切ったら開放
			m_MainScene.Destructor();
			m_MainScene = null;
		}
		
		//新ゲームシーンの終了
		if(m_NextScene != null)
		{
			//ゲームシーンの終わり処理
			m_NextScene.EndTransitionIn(m_SceneTransitionType);
		}
		
		//シーン遷移が完了した時点でのUISetの状態を通知
		EndSceneTransitionUISet();

		//UIを操作可に
		ColliderControlUISet(true);

		//不要なオブジェクトの開放
		ReleaseUnusedObject();
		
		//次のゲームシーンへ
		m_MainScene = m_NextScene;
		m_NextScene = null;
		
		//メイン処理開始
		m_MainScene.Begin();
		
		//位置更新
		UpdatePosUISet();
	}

	//レイヤー順を並び替え
	private void SortLayerObject()
	{
		// Called after each phase change, so both scenes' positions are current before the objects
		// on the Layer1 canvas are re-sorted.
		if(m_NextScene != null)
		{
			m_NextScene.UpdatePos();
		}
		if(m_MainScene != null)
		{
			m_MainScene.UpdatePos();
		}
		Project.Common.ObjectSorting(Project.Unity.Scene.Canvas.Layer1);
	}

	//セーブ
	private void BeginSaveStatus()
	{
		// Any missing piece leaves the state untouched; BeginTransition calls this only when a
		// save status exists, so that path always reaches STATUSSAVING.
		if(m_MainScene == null)
		{
			return;
		}
		if(m_MainScene.GetSaveStatusType() == null)
		{
			return;
		}
		m_SaveStatusBase = m_MainScene.GetSaveStatusType();
		if(m_SaveStatusBase == null)
		{
			return;
		}
		
		m_SaveStatusBase.Start();	//オーバーライドした処理を実行させる
		m_StatusSaving = true;
		
		//状態を変更
		m_SceneTransitionStatus = ESceneTransitionStatus.STATUSSAVING;

		// Shows the loading indicator until WaitSaveStatus hides it on success or an error popup
		// replaces it.
		LoadingMask.SetNowLoading(true, false, true);
	}
	
	/// <summary>
	/// The result comes from WaitSaveStatus. While it is false, the mask is hidden if an error
	/// popup is open and shown otherwise.
	/// </summary>
	private bool WaitSaveScene(CGameScene GameScene)
	{
		//ロード待ち
		if(!WaitSaveStatus())
		{
			if(IsShowErrorPopupWindow())
			{
				m_FadeMask.SetShow(false);
			}
			else
			{
				m_FadeMask.SetShow(true);
			}
			return false;
		}
		
		m_FadeMask.SetShow(true);
		
		return true;
	}
	
	/// <summary>
	/// With no main scene it returns true without changing state. Otherwise it calls BeginPrepare
	/// once the save finishes, which moves on to OUT or PREPARE.
	/// </summary>
	private bool UpdateTransitionStatusSaving()
	{
		if(m_MainScene == null)
		{
			return true;
		}
		
		if( !WaitSaveScene(m_MainScene) )
		{
			return false;
		}
		
		//フェードアウトに遷移
		BeginPrepare();
		
		return true;
	}
	
	//ロード
	private void BeginLoadStatus()
	{
		// Does nothing when the next scene has no load status; WaitLoadStatus then reports done as
		// long as m_StatusLoading is false.
		if(m_NextScene == null)
		{
			return;
		}
		if(m_NextScene.GetLoadStatusType() == null)
		{
			return;
		}
		m_LoadStatusBase = m_NextScene.GetLoadStatusType();
		if(m_LoadStatusBase == null)
		{
			return;
		}
		
		m_LoadStatusStopWatch.Reset();
		m_LoadStatusStopWatch.Start();
		m_LoadStatusBase.Start();	//オーバーライドした処理を実行させる
		m_StatusLoading = true;
		
		LoadingMask.SetNowLoading(true, false, true);
	}
	
	/// <summary>
	/// Two-stage wait that is polled every frame. First the load status must finish; then the
	/// scene's Initialize runs once. If the scene then reports IsLoading, the flag is set and later
	/// calls only poll IsLoading. When loading is done, the scene's active control is enabled but
	/// its colliders stay off.
	/// </summary>
	private bool WaitLoadScene(CGameScene GameScene)
	{
		//ロード待ち遷移開始時に処理を行うもの
		if(!m_WaitSceneForLoading)
		{
			//ロード待ち
			if(!WaitLoadStatus())
			{
				if(IsShowErrorPopupWindow())
				{
					m_FadeMask.SetShow(false);
				}
				else
				{
					m_FadeMask.SetShow(true);
				}
				return false;
			}
			
			// Reached only after the load status is done, so Initialize is not called while an
			// error popup is pending.
			m_FadeMask.SetShow(true);
			
			//マウス初期化
			Project.Common.Mouse.Initialize();
		
			//シーンが使う必要リソースのロード
			GameScene.Initialize();
		
			//シーンを操作不可に
			GameScene.SetColliderControl(false);
			
			//ロード待ち開始
			if(GameScene.IsLoading())
			{
				//ロード待ち開始
				m_WaitSceneForLoading = true;
				
				//操作不可に
				GameScene.SetActiveControl(false);
				
				//操作不可に
				GameScene.SetColliderControl(false);
				
				//ロード待ち中
				return false;
			}
		}
		//ロード待ち中
		else if(GameScene.IsLoading())
		{
			return false;
		}

		//ここまできたらロード完了
		m_WaitSceneForLoading = false;
		
		//操作可に
		GameScene.SetActiveControl(true);
		
		//操作不可に
		GameScene.SetColliderControl(false);

		//シーン遷移開始時に各UISetの状態を変更するように通知
		BeginSceneTransitionUISet();

		return true;
	}
	
	/// <summary>
	/// A BGM whose cue name equals the requested file keeps playing; a different one is disposed
	/// and replaced. An unknown ID returns early and leaves the current BGM playing. A null player
	/// leaves m_BGM null, so StopBGM then does nothing.
	/// </summary>
	public void PlayBGM(GameStatus.SystemSoundID sysSoundID)
	{
		GameStatus.BaseSystemSound systemSound = GameData.inst.m_systemSoundList.getID(sysSoundID);
		if(systemSound == null)
		{
			return;
		}
	
		if(m_BGM != null)
		{
			//指定のBGMが鳴っているなら
			if(m_BGM.GetCueName().Equals(systemSound.m_wavFile))
			{
				//同じなので何もしない
				return;
			}
			else
			{
				//そうでなければ、再生終了して作り直す
				m_BGM.Dispose();
				m_BGM = null;
			}
		}
		
		m_BGM = systemSound.createPlayer(false, false);

		//nullだったら、未対応のキューIDが渡されているので、ギャルゲーサウンドの定義にIDを追加してください。
		if(m_BGM != null)
		{
			m_BGM.Play(null);
		}
	}
	public void StopBGM()	//BGM再生中に呼ぶと再生を止めます
	{
	
		if(m_BGM == null)
		{
			//未再生
			return;
		}
		
		//再生終了
		m_BGM.Dispose();
		m_BGM = null;
	}
	
	/// <summary>
	/// Plays nothing until Init has created the player.
	/// </summary>
	public void PlayTapSE()
	{
		//SEファイル未作成
		if(m_TapSE == null)
		{
			return;
		}
		
		m_TapSE.Play(null);
	}
	
	/// <summary>
	/// Per-frame entry point, and its order matters. The transition advances first so that its new
	/// state decides input; then the popup and the UI sets update, and then the scenes. During a
	/// cross-fade both the main and the next scene get full updates.
	/// </summary>
	public void Update(float TransitionTotalTime)
	{
		// Live play bypasses transitions, popups, UI and input entirely, and it requires a main
		// scene.
		if (m_isLivePlay) {
			m_MainScene.Update();
			return;
		}

		//シーン遷移が終わったかの処理
		UpdateTransition(TransitionTotalTime);

		//マウスイベント取得（到達感？）
		UpdateMouseEvent();

		//シーン遷移中かチェックする
		bool isActiveTips = (m_SceneTransitionStatus != ESceneTransitionStatus.NONE);

		//マウスをブロックする状態かチェックする
		bool isBlockMouse = (m_SceneTransitionStatus == ESceneTransitionStatus.NONE) || IsShowErrorPopupWindow();

		//エラーウインドウの更新
		UpdateErrorPopupWindow();
		
		//ヘッダー更新
		if(m_HomeUISet != null)
		{
			m_HomeUISet.Update(m_InputState, this);
		}

		//ヘッダー更新
		if (m_MemoryUISet != null)
		{
			m_MemoryUISet.Update(m_InputState);
		}

		//終了したスレッドは破棄
		m_GameObjectFactory.DoClearFinishedAsyncLoadingObject();

		//位置更新
		if(isActiveTips)
		{
			// UI positions are refreshed on every frame only while a transition runs; otherwise
			// they are updated at the end of each transition.
			UpdatePosUISet();
		}

		//ゲームシーンの更新
		if(m_MainScene != null)
		{
			// ライブ壁紙 or クリック回復演出画面へ
			if (m_HomeUISet != null && m_HomeUISet.IsLPRecoveryTapped())
			{
				// This is an exact type check: only a main scene whose type is S1501 itself fades
				// through the mask, and other scenes use FADEOUT, which goes through PREPARE and
				// the cross-fade. The new transition starts mid-frame, and the main scene is still
				// updated below with flags computed before it started.
				ESceneTransitionType transitionType = (m_MainScene.GetType() == typeof(Project.Scene.S1501))
												? ESceneTransitionType.FADEOUTIN 
												: ESceneTransitionType.FADEOUT;
				
				// SE
				PlayTapSE();
				
				// シーン遷移.
				BeginTransition(new Project.Scene.S2405(this), transitionType);
			}
			
			//入力開始
			m_MainScene.UpdateBegin(isActiveTips, isBlockMouse);

			//侑子ちゃんの説明状態かどうか
			if(m_MainScene.IsOpenUiDesctiptionWindow())
			{
				//侑子ちゃんの説明プレイヤー更新
				m_MainScene.UpdateUiDesctiptionWindow();
			}
			else
			{	
				//シーン更新
				m_MainScene.Update();
	
				//侑子ちゃん立ち絵表示ボタンの更新
				//画面遷移中か、ポップアップ中以外はチェックできるように
				if(m_SceneTransitionStatus == ESceneTransitionStatus.NONE && m_HomeUISet != null)
				{
					m_HomeUISet.CheckHomeMenu(m_MainScene, this);
				}
	
			}
			
			//オートプレイ更新
			m_MainScene.UpdateAutoCtrl();
		}
		
		//ゲームシーンの更新
		if(m_NextScene != null)
		{
			//入力開始
			m_NextScene.UpdateBegin(isActiveTips, isBlockMouse);

			//シーン更新
			m_NextScene.Update();
			
			//オートプレイ更新
			m_NextScene.UpdateAutoCtrl();
		}
	}
	
	//ヘッダー取得
	public CHomeUISet GetHomeUISet()
	{
		return m_HomeUISet;
	}
	public CMemoryUISet GetMemoryUISet()
	{
		return m_MemoryUISet;
	}
	
	//UI操作可否管理
	public void ColliderControlUISet(bool Collider)
	{
		if(m_HomeUISet != null)
		{
			m_HomeUISet.ColliderControl(Collider);
		}
		if (m_MemoryUISet != null)
		{
			m_MemoryUISet.ColliderControl(Collider);
		}
	}

	//タイトルバー設定
	public void SetNextTitleText(GameStatus.TextID textID)
	{
		// Requires Init to have created the home UI set; the text is looked up in the game's base
		// text list.
		m_HomeUISet.GetTitleBar().SetNextText(m_GameData.m_baseTextList.getText(textID));
	}
	public void SetNextTitleText(string text)
	{
		m_HomeUISet.GetTitleBar().SetNextText(text);
	}
	//アルバム使い方設定
	public void SetMemoryNextDescriptionText(GameStatus.TextID textID)
	{
		m_MemoryUISet.GetHeader().SetNextDescriptionText(m_GameData.m_baseTextList.getText(textID));
	}
	
	public CInputState GetInputState()
	{
		return m_InputState;
	}
	
	//UI生成
	public void CreateUISet()
	{
		//ヘッダー
		if(m_HomeUISet == null)
		{
			// Each set is created only when absent; after ReleaseUISet disposes both, a later call
			// rebuilds them.
			m_HomeUISet = new CHomeUISet(m_GameData, m_GameObjectFactory, m_NumberSpriteFactory);
		}
		if (m_MemoryUISet == null)
		{
			m_MemoryUISet = new CMemoryUISet(m_GameData.GetCardSortType(), m_GameObjectFactory);
		}
	}

	//UI破棄
	public void ReleaseUISet()
	{
		//ヘッダー
		if (m_MemoryUISet != null)
		{
			m_MemoryUISet.Dispose();
			m_MemoryUISet = null;
		}
		if(m_HomeUISet != null)
		{
			m_HomeUISet.Dispose();
			m_HomeUISet = null;
		}
	}
	
	private void UpdatePosUISet()
	{
		if(m_HomeUISet != null)
		{
			m_HomeUISet.UpdatePos();
		}
		if (m_MemoryUISet != null)
		{
			m_MemoryUISet.UpdatePos();
		}
	}
	
	private void BeginSceneTransitionUISet()
	{
		//ヘッダー更新
		if(m_HomeUISet != null)
		{
			m_HomeUISet.BeginSceneTransition();
		}
		//ヘッダー更新
		if(m_MemoryUISet != null)
		{
			m_MemoryUISet.BeginSceneTransition();
		}
	}

	private void EndSceneTransitionUISet()
	{
		//ヘッダー更新
		if(m_HomeUISet != null)
		{
			m_HomeUISet.EndSceneTransition();
		}
		//ヘッダー更新
		if(m_MemoryUISet != null)
		{
			m_MemoryUISet.EndSceneTransition();
		}
	}
	
	//マウスイベント取得（到達感？）
	private void UpdateMouseEvent()
	{
		// An open error popup wins over everything, so its buttons stay usable even
		// mid-transition. Otherwise, any transition or an invalid input state resets mouse
		// tracking instead of processing it.
		bool MouseControllable = true;
		
		//エラーウインドウ表示中
		if(IsShowErrorPopupWindow())
		{
			MouseControllable = true;
		}
		//フェードアウト中などは入力不可
		else if(m_SceneTransitionStatus != ESceneTransitionStatus.NONE)
		{
			MouseControllable = false;
		}
		//入力不可状態なら処理しない
		else if(!m_InputState.IsValid())
		{
			MouseControllable = false;
		}
		
		//マウス処理するなら
		if(MouseControllable)
		{
			//マウスの情報を更新
			m_Common.MouseEvent();
		}
		//操作できない
		else
		{
			//マウスイベント管理中だった場合に終了
			m_Common.ResetMouseEvent();
		}
	}
	//リトライ
	private void RetryLoadStatus()
	{
		// Requires m_LoadStatusBase to be set; it re-arms the flag so WaitLoadStatus polls the
		// operation again.
		m_LoadStatusBase.Retry();	//オーバーライドした処理を実行させる
		m_StatusLoading = true;
		
		LoadingMask.SetNowLoading(true, false, true);
	}
	
	/// <summary>
	/// Returns true when no load is pending or on success. While a popup is open it blocks without
	/// checking the status. Otherwise each set flag opens its popup in turn, and each open closes
	/// the previous popup, so a status flagged as both error and cancel ends with the cancel popup.
	/// It returns false until success.
	/// </summary>
	private bool WaitLoadStatus()
	{
		//処理中でないなら終了
		if(!m_StatusLoading)
		{
			return true;
		}
		
		//エラー表示中の場合
		if(m_ErrorPopupWindow != null)
		{
			//ブロック
			return false;
		}
		
		//本当に終了したら終了
		if(m_LoadStatusBase.isSuccess)
		{
			// The loading indicator is hidden here only on success; on failure, each popup opener
			// hides it.
			LoadingMask.SetNowLoading(false, false, true);
			m_LoadStatusStopWatch.Stop();
			m_StatusLoading = false;
			return true;
		}
		//エラーならエラー処理に遷移して終了
		if(m_LoadStatusBase.isError)
		{
			OpenPopupWindowForError( m_LoadStatusBase.getDispErrorMessage() );
		}
		//再起動なら再起動確認を表示
		if(m_LoadStatusBase.isReboot)
		{
			OpenPopupWindowForReboot( m_LoadStatusBase.getDispErrorMessage() );
		}
		//キャンセルならキャンセル確認を表示
		if(m_LoadStatusBase.isCancel)
		{
			OpenPopupWindowForCancel( m_LoadStatusBase.getDispErrorMessage() );
		}
		
		return false;
	}
	
	//リトライ
	private void RetrySaveStatus()
	{
		m_SaveStatusBase.Retry();	//オーバーライドした処理を実行させる
		m_StatusSaving = true;
		
		LoadingMask.SetNowLoading(true, false, true);
	}
	
	/// <summary>
	/// Follows the same rules as WaitLoadStatus, applied to the save status and without a
	/// stopwatch.
	/// </summary>
	private bool WaitSaveStatus()
	{
		//処理中でないなら終了
		if(!m_StatusSaving)
		{
			return true;
		}
		
		//エラー表示中の場合
		if(m_ErrorPopupWindow != null)
		{
			//ブロック
			return false;
		}
		
		//本当に終了したら終了
		if(m_SaveStatusBase.isSuccess)
		{
			LoadingMask.SetNowLoading(false, false, true);
			m_StatusSaving = false;
			return true;
		}
		//エラーならエラー処理に遷移して終了
		if(m_SaveStatusBase.isError)
		{
			OpenPopupWindowForError( m_SaveStatusBase.getDispErrorMessage() );
		}
		//再起動なら再起動確認を表示
		if(m_SaveStatusBase.isReboot)
		{
			OpenPopupWindowForReboot( m_SaveStatusBase.getDispErrorMessage() );
		}
		//キャンセルならキャンセル確認を表示
		if(m_SaveStatusBase.isCancel)
		{
			OpenPopupWindowForCancel( m_SaveStatusBase.getDispErrorMessage() );
		}
		
		return false;
	}
	
	private void ReleaseUnusedObject()
	{
		SystemSoundManager.GetInstance().Clear();
	}
	
	//ポップアップウインドウを開始
	private void OpenPopupWindowForError(string message)
	{
		// Hides the loading indicator and replaces any open popup. This popup has two buttons: OK
		// retries the failed operation and Cancel restarts, as handled in UpdateErrorPopupWindow.
		LoadingMask.SetNowLoading(false, false, true);
		ClosePopupWindow();
		m_ErrorPopupWindow = new CPopupWindow((int)EZOrder.SYSTEMPOPUP, "エラー", message, GetGameObjectFactory(), CPopupMode.YES_NO, "リトライ", "再起動", false, 0);
		m_ErrorPopupWindow.ColliderControl(true);
	}
	//ポップアップウインドウを開始
	private void OpenPopupWindowForReboot(string message)
	{
		LoadingMask.SetNowLoading(false, false, true);
		ClosePopupWindow();
		// Single-button popup whose OK restarts at S1011.
		m_ErrorPopupWindow = new CPopupWindow((int)EZOrder.SYSTEMPOPUP, "エラー", message, GetGameObjectFactory(), CPopupMode.OK, "再起動", "いいえ", false, 0);
		m_ErrorPopupWindow.ColliderControl(true);
	}
	//ポップアップウインドウを開始
	private void OpenPopupWindowForCancel(string message)
	{
		LoadingMask.SetNowLoading(false, false, true);
		ClosePopupWindow();
		// Single-button popup; its OK restarts after a cancelled load but only abandons the
		// transition after a cancelled save.
		m_ErrorPopupWindow = new CPopupWindow((int)EZOrder.SYSTEMPOPUP, "ＯＫ", message, GetGameObjectFactory(), CPopupMode.OK, "ＯＫ", "いいえ", false, 0);
		m_ErrorPopupWindow.ColliderControl(true);
	}

	//ポップアップウインドウを終了
	private void ClosePopupWindow()
	{
		if(m_ErrorPopupWindow != null)
		{
			m_ErrorPopupWindow.Dispose();
			m_ErrorPopupWindow = null;
		}
	}
	
	//エラー表示されているかチェック
	private bool IsShowErrorPopupWindow()
	{
		return (m_ErrorPopupWindow != null) ? true : false;
	}
	
	//エラー表示の更新
	private void UpdateErrorPopupWindow()
	{
		// The load status is checked before the save status, so when both exist the load flags
		// decide the action. Every handled tap ends in a return, so at most one action runs per
		// frame; a tap that matches no flag leaves the popup open.
		if(m_ErrorPopupWindow == null)
		{
			return;
		}
		
		//ウインドウ自身の更新
		m_ErrorPopupWindow.Update( GetInputState() );
		
		//OKボタンが押されたら
		if(m_ErrorPopupWindow.IsTappedOKButton())
		{
			if(m_LoadStatusBase != null)
			{
				//リトライ
				if(m_LoadStatusBase.isError)
				{
					PlayTapSE();	//SE
					
					RetryForLoad();
					return;
				}
				else if(m_LoadStatusBase.isReboot)
				{
					SystemSoundManager.GetInstance().Play(GameStatus.SystemSoundID.SE_Back, true);

					//再起動
					Reboot();
					return;
				}
				//キャンセル後終わり処理
				else if(m_LoadStatusBase.isCancel)
				{
					// A cancelled load restarts just like a reboot, unlike a cancelled save below.
					SystemSoundManager.GetInstance().Play(GameStatus.SystemSoundID.SE_Back, true);

					//再起動
					Reboot();
					return;
				}
			}
			
			if(m_SaveStatusBase != null)
			{
				//リトライ
				if(m_SaveStatusBase.isError)
				{
					PlayTapSE();	//SE
					
					RetryForSave();
					return;
				}
				else if(m_SaveStatusBase.isReboot)
				{
					SystemSoundManager.GetInstance().Play(GameStatus.SystemSoundID.SE_Back, true);

					//再起動
					Reboot();
					return;
				}
				//キャンセル後終わり処理
				else if(m_SaveStatusBase.isCancel)
				{
					// A cancelled save keeps the current scene: CancelForSaveLoad drops the
					// pending scene instead of restarting.
					SystemSoundManager.GetInstance().Play(GameStatus.SystemSoundID.SE_Back, true);

					//なにもせず強制遷移
					CancelForSaveLoad();
					return;
				}
			}
		}

		//Cancelボタンが押されたら
		if(m_ErrorPopupWindow.IsTappedCancelButton())
		{

			if(m_LoadStatusBase != null)
			{
				//リトライなら
				if(m_LoadStatusBase.isError)
				{
					SystemSoundManager.GetInstance().Play(GameStatus.SystemSoundID.SE_Back, true);

					//再起動
					Reboot();
					return;
				}
			}
			
			if(m_SaveStatusBase != null)
			{
				//リトライなら
				if(m_SaveStatusBase.isError)
				{
					SystemSoundManager.GetInstance().Play(GameStatus.SystemSoundID.SE_Back, true);

					//再起動
					Reboot();
					return;
				}
			}
		}
	}
	
	//リトライボタンが押されたときの処理の置いやり
	private void RetryForLoad()
	{
		//窓閉じて
		ClosePopupWindow();
		
		//リトライ
		RetryLoadStatus();
	}
	private void RetryForSave()
	{
		//窓閉じて
		ClosePopupWindow();
		
		//リトライ
		RetrySaveStatus();
	}
	
	//挿入されたデータが不正だった場合の再起動
	private void Reboot()
	{
		//窓閉じて
		ClosePopupWindow();
		
		//使ったステータスを破棄
		ClearSaveLoadFlag();

		//状態を変更
		EndSceneTransitionUISet();

		//UIを操作可に
		ColliderControlUISet(true);
	
		//遷移中だったシーンのセーブ処理を消去
		if(m_MainScene != null)
		{
			// Cleared before BeginTransition, which runs a save whenever the main scene still
			// reports a save status.
			m_MainScene.ClearSaveStatusType();
		}

		//シーン生成
		BeginTransition(new Project.Scene.S1011(this), ESceneTransitionType.FADEOUTIN);
	}
	//ロード時にデータが挿入されなかった場合の再起動
	private void CancelForSaveLoad()
	{
		//使ったステータスを破棄
		ClearSaveLoadFlag();

		//状態を変更
		EndSceneTransitionUISet();

		//UIを操作可に
		ColliderControlUISet(true);
	
		//遷移キャンセル
		CancelTransition();
	}
	
	//読み出しに使っていたフラグを削除
	private void ClearSaveLoadFlag()
	{
		// Dropping both statuses makes WaitLoadStatus and WaitSaveStatus report done and leaves
		// the popup handler with nothing to act on.
		m_LoadStatusBase	= null;
		m_StatusLoading		= false;
		m_SaveStatusBase	= null;
		m_StatusSaving		= false;
	}
	
	//全画面マスクを作成
	private static void CreateFullSizeMask(ref CSprite Mask, GameObject UnityS0000, Vector2 Pos, int ZOrder, string Name, Color color)
	{
		// Disposes any existing mask first, so a repeated call replaces it.
		if(Mask != null)
		{
			Mask.Dispose();
			Mask = null;
		}
		
		// Clones the 64Panel child of UnityS0000 onto the Mask canvas at the centre anchor, and
		// the 9-slice size makes it just over 1920 by 1080.
		Mask = new CSprite((GameObject)GameObject.Instantiate(UnityS0000.transform.Find("64Panel").gameObject), Name, Project.Unity.Scene.Canvas.Mask, Project.Anchor.MiddleCenter, Pos, ZOrder, 1.0f);
		Mask.Set9Slice(new Vector2(1920.2f, 1080.2f));
		Mask.SetColor(color);
	}
	
	// ライブ壁紙から確認
	public void SetLivePlay(bool isLivePlay)
	{
		m_isLivePlay = isLivePlay;
	}
};
