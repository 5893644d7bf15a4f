/*
 * Shows the result of an awakening from the evolution result passed in by the save step.
 * Initialize starts the loading mask and creates a synthesis animation for the new card. It also
 * creates a black full-screen panel and the result popup: a frame, the card, a completion label, a
 * limit-level view and an OK button. It registers them with the sprite observer and hides the
 * popup. While the animation object exists, Event only drives the animation, then shows the popup
 * and fades the black panel out over 0.5 seconds. After the animation is disposed, Event refreshes
 * the level text each frame, and both back and OK go to S1731.
 */
using UnityEngine;
namespace Project {
public partial class Scene : MonoBehaviour {
	// オーラアウェーク完了画面
	public class S1734 : CGameScene
	{
		// カード交換の通信結果
		private SaveStatus_CardEvolution.Result	m_CardEvolutionResult;

		// 合成用アニメーションオブジェクト
		private SynthesisAnimation m_synthesisAnimation;

		// フェードイン用のスプライト
		private CSprite m_FadeIn;
		/// <summary>
		/// This counts the seconds since the animation ended. It grows by Time.deltaTime each frame
		/// until the fade completes.
		/// </summary>
		private float m_FadeInParseTime;

		// フレーム
		private CSprite m_FrameBase;
		// カード
		private CCardSprite m_Card;
		// 交換完了時の変化点ラベル
		private CSprite m_SucceededLabel;
		// Lv
		private CMemoryStrengthenParamView m_LvParam;
		// OKボタン
		private CSprite m_OKButton;


		// 初期化
		public S1734( CGameSceneManager GameSceneManager, SaveStatus_CardEvolution.Result CardPowerupResult) : base( GameSceneManager, null, null )
		{
			// カード交換の通信結果
			m_CardEvolutionResult = CardPowerupResult;

			// 合成用アニメーションオブジェクト
			m_synthesisAnimation = null;
			// フェードイン用のスプライト
			m_FadeIn = null;
			m_FadeInParseTime = 0;

			// フレーム
			m_FrameBase = null;
			// カード
			m_Card = null;
			// 交換完了時の変化点ラベル
			m_SucceededLabel = null;
			// Lv
			m_LvParam = null;
			// OKボタン
			m_OKButton = null;


			SetLeftOffsetPos( new Vector2(-GetViewSize().x, 0f) );
			SetRightOffsetPos( new Vector2(GetViewSize().x, 0f) );

			// 背景
			m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
			// ホームメニュー
			m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu( CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN );
			// タイトルバー
			m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
			// ヘッダー
			m_GameSceneManager.GetMemoryUISet().SetNextUseHeader();
		}


		/// <summary>
		/// 表示制御
		/// </summary>
		public override void onActiveControl( bool InputActive  )
		{
			// The fade panel is handled separately because it is not registered with the sprite
			// observer in Initialize.
			if (m_FadeIn != null) { m_FadeIn.ActiveControl(m_Active); }

			// フレーム
			if (m_FrameBase != null) { m_FrameBase.ActiveControl(m_Active); }
			// カード
			if (m_Card != null) { m_Card.ActiveControl(m_Active); }
			// 交換完了時の変化点ラベル
			if (m_SucceededLabel != null) { m_SucceededLabel.ActiveControl(m_Active); }
			// Lv
			if (m_LvParam != null) { m_LvParam.ActiveControl(m_Active); }
			// OKボタン
			if (m_OKButton != null) { m_OKButton.ActiveControl(m_Active); }
		}


		/// <summary>
		/// 反応制御
		/// </summary>
		public override void onColliderControl( bool InputCollider )
		{
			ColliderControlMain( m_Collider );
		}

		/// <summary>
		/// 反応制御可否
		/// </summary>
		private void ColliderControlMain( bool Collider )
		{
			// OKボタン
			if( m_OKButton != null ){ m_OKButton.ColliderControl( Collider ); }
		}

		/// <summary>
		/// 後処理
		/// </summary>
		public override void Dispose()
		{
			// OKボタン
			if( m_OKButton != null ){ m_OKButton.Dispose(); m_OKButton = null; }
			// Lv
			if( m_LvParam != null ){ m_LvParam.Dispose(); m_LvParam = null; }
			// 交換完了時の変化点ラベル
			if( m_SucceededLabel != null ){ m_SucceededLabel.Dispose(); m_SucceededLabel = null; }
			// カード
			if( m_Card != null ){ m_Card.Dispose( null ); m_Card = null; }
			// フレーム
			if( m_FrameBase != null ){ m_FrameBase.Dispose(); m_FrameBase = null; }

			// The fade panel and the animation are released after the popup parts. Either may
			// already be null once the fade has finished.
			if( m_FadeIn != null ){ m_FadeIn.Dispose(); m_FadeIn = null; }
			if( m_synthesisAnimation != null ){ m_synthesisAnimation.Dispose(); m_synthesisAnimation = null; }
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			// BGM再生
			PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

            // コールバックレベルの生成
            int callback_level = 0;

			// ローディング開始
			LoadingMask.SetNowLoading( true, false, true );

			// アニメーションオブジェクト生成
			m_synthesisAnimation = new SynthesisAnimation(m_CardEvolutionResult.newCard, false);

			// フェードイン用のスプライト
			m_FadeIn = new CSprite( GetGameObjectFactory().Create(EAssetGroup.S0000, "64Panel") , "FadeIn", Project.Unity.Scene.Canvas.Layer1, Anchor.MiddleCenter, Vector2.zero, 240, 1f );
			// The panel covers the background area in opaque black, so the popup stays hidden
			// behind it until UpdateAnimation lowers its alpha.
			m_FadeIn.Set9Slice( GetBackGroundSize() );
			m_FadeIn.SetColor( Color.black );
			m_FadeIn.SetAlpha( 1f );

			// フレーム
			m_FrameBase = new CSprite(GetGameObjectFactory().Create(EAssetGroup.S1700, "common_img_flame2_base"), "FrameBase", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(953f, 486f), callback_level, 1f);
			// The frame sprite is nine-sliced to a 1026 by 620 size around its top-left anchor.
			m_FrameBase.Set9Slice(new Vector2(1026f, 620f));
			// カード
			m_Card = new CCardSprite( m_CardEvolutionResult.newCard, GameStatus.CardImageType.Default, new Vector2(718f, 486f), callback_level + 1, 0.5f, null, null, null, GetGameObjectFactory() );
			// 強化完了時の変化点ラベル
			m_SucceededLabel = new CSprite(GetGameObjectFactory().Create(EAssetGroup.S1700, "memory_txt_kakuseicomp"), "SucceededLabel", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(1163f, 247f), callback_level + 1, 1f);
			// 強化Lv
			m_LvParam = new CMemoryStrengthenParamView( "memory_txt_lvrimit2" , new Vector2(1161f, 462f), callback_level + 1, GetGameObjectFactory(), 0f, 0f );
			// OKボタン
			m_OKButton = new CSprite(GetGameObjectFactory().Create(EAssetGroup.S0000, "common_btn_ok"), "OKButton", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(1182f, 698f), callback_level + 1, 1f);



			// オブザーバーに登録
			// フレーム
			m_SpriteObserver.Add( m_FrameBase );
			// カード
			m_Card.SetSpriteObserver( m_SpriteObserver );
			// 強化完了時の変化点ラベル
			m_SpriteObserver.Add( m_SucceededLabel );
			// Lv
			m_LvParam.SetSpriteObserver( m_SpriteObserver );
			// OKボタン
			m_SpriteObserver.Add( m_OKButton );

			// ベースオブジェクトのＸＹＺを設定
			m_SpriteObserver.SetBase( m_BasePos, m_BaseZ );

			// ポップアップ情報更新
			UpdateParams( false );

			// ポップアップを非表示に
			SetShowPopup( false );

			// 画面タイトル
			m_GameSceneManager.SetNextTitleText(GameStatus.TextID.MemoryAwakeResult);
			// 説明文
			m_GameSceneManager.SetMemoryNextDescriptionText(GameStatus.TextID.MemoryAwakeResultHelp);
		}

		/// <summary>
		/// 読み込み中判定
		/// </summary>
		public override bool IsLoading()
		{
			// カード
			if( m_Card != null && m_Card.IsLoading() )
			{
				// Loading is reported while the card image is still loading.
				return true;
			}
			// 合成用アニメーション
			if (m_synthesisAnimation != null && m_synthesisAnimation.IsLoading())
			{
				// The animation also counts as loading until it is disposed after the fade.
				return true;
			}

			return false;
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			// カード
			if( m_Card != null ){ m_Card.UpdateLoading(); }

			// The animation is driven from Event, so it only advances while the scene is active
			// with colliders on.
			if( m_Active == false || m_Collider == false )
			{
				return;
			}
		
			// 処理遷移
			Event();
		}

		/// <summary>
		/// 処理遷移
		/// </summary>
		private void Event()
		{
			// The animation field becomes null only after the fade finishes. Until then, back, OK
			// and the level refresh are all skipped.
			if (m_synthesisAnimation != null)
			{
				// アニメ処理のみを行う
				UpdateAnimation();
				return;
			}

			// 起動時からのパラメータ更新
			UpdateParams(true);

			// 戻るボタンが押された場合
            if ( m_GameSceneManager.GetMemoryUISet().GetHeader().IsTapBackButton() == true )
            {
                PlaySE(GameStatus.SystemSoundID.SE_Back);
                // Both back and OK lead to S1731 with argument 0 through a slide-out-in
                // transition.
                m_GameSceneManager.BeginTransition( new S1731(m_GameSceneManager, 0), ESceneTransitionType.SLIDEOUTIN );
            }

            // OKボタンが押された場合
            if( m_OKButton.IsTapped() == true )
            {
				PlayTapSE();
    			m_GameSceneManager.BeginTransition(new S1731(m_GameSceneManager, 0), ESceneTransitionType.SLIDEOUTIN);
			}
		}

		/// <summary>
		/// アニメーション処理
		/// </summary>
		private void UpdateAnimation()
		{
			// アニメーションロード中なら省略
			if (!m_synthesisAnimation.IsLoading())
			{
				// ロード終了時の処理
				LoadingMask.SetNowLoading(false, true, true);

				// The isStart check makes the collider shutdown and Start run once. The
				// SetNowLoading call above runs on every frame after loading ends.
				if (!m_synthesisAnimation.isStart)
				{
					// 反応制御停止
					ColliderControlMain(false);
					m_GameSceneManager.ColliderControlUISet(false);
					// アニメーション開始
					m_synthesisAnimation.Start();
				}
			}

			// The end check also runs on the frame loading finishes, so a finished animation moves
			// straight into the fade.
			if (m_synthesisAnimation.IsEndAnimation())
			{
				// ポップアップを表示に
				SetShowPopup( true );

				// フェードイン
				float fadeTime = 0.5f;
				// For example, after 0.25 seconds the rate is 0.25 / 0.5 = 0.5 and the alpha is
				// 0.5. From 0.5 seconds on, the rate is clamped to 1 and the panel is transparent.
				// Time is added after this calculation, so the first end frame still shows alpha
				// 1.
				float rate = Mathf.Min( m_FadeInParseTime / fadeTime, 1f );
				m_FadeIn.SetAlpha( 1f - rate );

				// Disposing and nulling the animation hands control to normal input handling on
				// the next Event. The return skips adding more time.
				if( rate >= 1f )
				{
					// アニメオブジェクトを破棄
					m_synthesisAnimation.Dispose();
					m_synthesisAnimation = null;

					// 反応制御再開
					ColliderControlMain(true);
					m_GameSceneManager.ColliderControlUISet(true);
					return;
				}

				m_FadeInParseTime += Time.deltaTime;
			}
		}

		/// <summary>
		/// ポップアップ情報更新
		/// </summary>
		private void UpdateParams( bool Update )
		{
			// The text is written before update() is called, so each frame shows the limit level
			// as it was before that frame's update.
			SaveStatus_CardEvolution.Result result = m_CardEvolutionResult;

			// Lv
			m_LvParam.SetNumberText( string.Format("{0,3}(+{1})", result.LimitLevel.getLast(), result.LimitLevel.getAddNum()) );
			// Initialize passes false, so only the text is set. Event passes true on each frame
			// after the animation, which also advances the limit level.
			if( Update )
			{
				result.LimitLevel.update();
			}
		}

		/// <summary>
		/// ポップアップの表示状態を切り替える
		/// </summary>
		private void SetShowPopup( bool Show )
		{
			// フレーム
			m_FrameBase.SetShow( Show );
			// カード
			m_Card.SetShow( Show );
			// 強化完了時の変化点ラベル
			m_SucceededLabel.SetShow( Show );
			// Lv
			m_LvParam.SetShow( Show );
			// OKボタン
			m_OKButton.SetShow( Show );

		}
	}
}
}
