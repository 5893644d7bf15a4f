/*
 * Shows the result of a card power-up, first as a synthesis animation and then as a popup of
 * stats. Initialize builds an opaque black fade sprite, the animation for the new card, and a
 * hidden popup whose sprites are registered with the sprite observer. While the scene is active
 * and accepts input, Event only advances the animation, with colliders off, until it ends. It then
 * shows the popup, fades the black sprite out over 0.5 seconds, disposes the animation and turns
 * colliders back on. After that, each Event refreshes the stat text from m_CardPowerupResult and
 * plays sounds, and the back or OK button moves to S1721.
 */
using UnityEngine;
using Canvas = Project.Unity.Scene.Canvas;

namespace Project
{
	public partial class Scene : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// マッスル：強化結果表示。
		/// </summary>
		public partial class S1724 : CGameScene
		{
			//--------------------------------------------------------------
			// アクセサ

			// アクティブ制御処理。
			public override void onActiveControl(bool InputActive)
			{
				// Each element gets the scene's m_Active flag, not the InputActive argument. The
				// null checks let this run before Initialize or after Dispose.
				if (this.m_FadeIn != null)
					this.m_FadeIn.ActiveControl(this.m_Active);
				if (this.m_FrameBase != null)
					this.m_FrameBase.ActiveControl(this.m_Active);
				if (this.m_Card != null)
					this.m_Card.ActiveControl(this.m_Active);
				if (this.m_SucceededLabel != null)
					this.m_SucceededLabel.ActiveControl(this.m_Active);
				if (this.m_LvParam != null)
					this.m_LvParam.ActiveControl(this.m_Active);
				if (this.m_StaminaParam != null)
					this.m_StaminaParam.ActiveControl(this.m_Active);
				if (this.m_PureParam != null)
					this.m_PureParam.ActiveControl(this.m_Active);
				if (this.m_ActiveParam != null)
					this.m_ActiveParam.ActiveControl(this.m_Active);
				if (this.m_UniqueParam != null)
					this.m_UniqueParam.ActiveControl(this.m_Active);
				if (this.m_EXPGauge != null)
					this.m_EXPGauge.ActiveControl(this.m_Active);
				if (this.m_OKButton != null)
					this.m_OKButton.ActiveControl(this.m_Active);
			}

			// コライダー制御処理。
			public override void onColliderControl(bool InputCollider)
			{
				// Passes the scene's m_Collider flag. The split into ColliderControlMain lets
				// UpdateAnimation switch the OK button alone.
				this.ColliderControlMain(this.m_Collider);
			}
			/// <summary>
			/// The OK button is the only element of this scene with a collider.
			/// </summary>
			private void ColliderControlMain(bool Collider)
			{
				if (this.m_OKButton != null)
					this.m_OKButton.ColliderControl(Collider);
			}

			//--------------------------------------------------------------
			// シーン基本

			// 破棄処理。
			public override void Dispose()
			{
				// Each element is disposed and then set to null, so a second Dispose and the null
				// checks elsewhere skip it.
				if (this.m_OKButton != null)
				{
					this.m_OKButton.Dispose();
					this.m_OKButton = null;
				}
				if (this.m_EXPGauge != null)
				{
					this.m_EXPGauge.Dispose();
					this.m_EXPGauge = null;
				}
				if (this.m_UniqueParam != null)
				{
					this.m_UniqueParam.Dispose();
					this.m_UniqueParam = null;
				}
				if (this.m_ActiveParam != null)
				{
					this.m_ActiveParam.Dispose();
					this.m_ActiveParam = null;
				}
				if (this.m_PureParam != null)
				{
					this.m_PureParam.Dispose();
					this.m_PureParam = null;
				}
				if (this.m_StaminaParam != null)
				{
					this.m_StaminaParam.Dispose();
					this.m_StaminaParam = null;
				}
				if (this.m_LvParam != null)
				{
					this.m_LvParam.Dispose();
					this.m_LvParam = null;
				}
				if (this.m_SucceededLabel != null)
				{
					this.m_SucceededLabel.Dispose();
					this.m_SucceededLabel = null;
				}
				if (this.m_Card != null)
				{
					this.m_Card.Dispose();
					this.m_Card = null;
				}
				if (this.m_FrameBase != null)
				{
					this.m_FrameBase.Dispose();
					this.m_FrameBase = null;
				}
				if (this.m_se != null)
				{
					foreach (var se in this.m_se)
					{
						se.Dispose();
					}
					this.m_se = null;
				}

				if (this.m_FadeIn != null)
				{
					this.m_FadeIn.Dispose();
					this.m_FadeIn = null;
				}
				// This is already null once the fade-in has finished, because UpdateAnimation
				// disposes it there.
				if (this.m_synthesisAnimation != null)
				{
					this.m_synthesisAnimation.Dispose();
					this.m_synthesisAnimation = null;
				}
			}

			//--------------------------------------------------------------
			// ロード

			// 初期化処理。
			public override void Initialize()
			{
				this.PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

				// ローディングマスク
				LoadingMask.SetNowLoading (true, false, true);

				// Z is 0, so the frame sits at depth 0 and every other popup element at depth 1.
				int Z = 0;

				// マッスル
				this.m_synthesisAnimation = new SynthesisAnimation(this.m_CardPowerupResult.newCard, true);

				// 背景
				this.m_FadeIn = new CSprite(this.GetGameObjectFactory().Create(EAssetGroup.S0000, "64Panel"), "FadeIn", Canvas.Layer1, Anchor.MiddleCenter, Vector2.zero, 240, 1);
				// The fade sprite covers the background area in opaque black until UpdateAnimation
				// lowers its alpha. Unlike the popup elements, it is never added to the sprite
				// observer.
				this.m_FadeIn.Set9Slice(this.GetBackGroundSize());
				this.m_FadeIn.SetColor(Color.black);
				this.m_FadeIn.SetAlpha(1);

				// ポップアップ
				this.m_FrameBase = new CSprite(this.GetGameObjectFactory().Create(EAssetGroup.S1700, "common_img_flame2_base"), "FrameBase", Canvas.Layer1, Anchor.TopLeft, new Vector2(953, 486), Z + 0, 1);
				this.m_FrameBase.Set9Slice(new Vector2(1026, 620));
				// The card is drawn at half scale, to the left of the frame's anchor position.
				this.m_Card = new CCardSprite(this.m_CardPowerupResult.newCard, GameStatus.CardImageType.Default, new Vector2(718, 486), Z + 1, 0.5f, null, null, null, this.GetGameObjectFactory());
				this.m_SucceededLabel= new CSprite(this.GetGameObjectFactory().Create(EAssetGroup.S1700, "memory_txt_kyokacomp"), "SucceededLabel", Canvas.Layer1, Anchor.TopLeft, new Vector2(1163, 247), Z + 1, 1);
				// Only the level row passes -40 as the first trailing value; the other stat rows
				// pass 0.
				this.m_LvParam = new CMemoryStrengthenParamView("memory_txt_lv2", new Vector2(1161, 363), Z + 1, this.GetGameObjectFactory(), -40f, 50f);
				this.m_StaminaParam = new CMemoryStrengthenParamView("memory_txt_stamina2", new Vector2(1161, 448), Z + 1, this.GetGameObjectFactory(), 0f, 50f);
				this.m_PureParam = new CMemoryStrengthenParamView("memory_txt_pure2", new Vector2(1161, 498), Z + 1, this.GetGameObjectFactory(), 0f, 50f);
				this.m_ActiveParam = new CMemoryStrengthenParamView("memory_txt_active2", new Vector2(1161, 548), Z + 1, this.GetGameObjectFactory(), 0f, 50f);
				this.m_UniqueParam = new CMemoryStrengthenParamView("memory_txt_unique2", new Vector2(1161, 598), Z + 1, this.GetGameObjectFactory(), 0f, 50f);
				this.m_EXPGauge = new CLiveResultGauge(new Vector2(1029.5f, 347), Z + 1, this.GetGameObjectFactory());
				this.m_OKButton =new CSprite(this.GetGameObjectFactory().Create(EAssetGroup.S0000, "common_btn_ok"), "OKButton", Canvas.Layer1, Anchor.TopLeft, new Vector2(1182, 698), Z + 1, 1);

				// 基本セット
				this.m_SpriteObserver.Add(this.m_FrameBase);
				// Composite views register their own sprites through SetSpriteObserver, while
				// plain CSprites are added directly.
				this.m_Card.SetSpriteObserver(this.m_SpriteObserver);
				this.m_SpriteObserver.Add(this.m_SucceededLabel);
				this.m_LvParam.SetSpriteObserver(this.m_SpriteObserver);
				this.m_StaminaParam.SetSpriteObserver(this.m_SpriteObserver);
				this.m_PureParam.SetSpriteObserver(this.m_SpriteObserver);
				this.m_ActiveParam.SetSpriteObserver(this.m_SpriteObserver);
				this.m_UniqueParam.SetSpriteObserver(this.m_SpriteObserver);
				this.m_EXPGauge.SetSpriteObserver(this.m_SpriteObserver);
				this.m_SpriteObserver.Add(this.m_OKButton);
				// Called after every sprite has been registered, so the base position and depth
				// reach all of them.
				this.m_SpriteObserver.SetBase(this.m_BasePos, this.m_BaseZ);

				// m_se runs parallel to UseSEList: index i in both refers to the same sound, and
				// GetSE depends on this.
				this.m_se = new SystemSound[UseSEList.Length];
				for (int i = 0; i < this.m_se.Length; ++i)
				{
					this.m_se[i] = this.CreateSoundPlayer(UseSEList[i], false, false);
				}

				// 更新
				this.UpdateParams(false);
				// The first fill uses false, so it neither advances the result nor plays sounds.
				// The popup stays hidden until the animation ends.
				this.SetShowPopup(false);

				// ユーザーインタフェース変更要求。
				this.m_GameSceneManager.SetNextTitleText(GameStatus.TextID.MemoryStrengtheningResult);
				this.m_GameSceneManager.SetMemoryNextDescriptionText(GameStatus.TextID.MemoryStrengtheningResultHelp);
			}

			// ロード完了待ち処理。
			public override bool IsLoading()
			{
				// 読み込み中か。
				if (this.m_Card != null && this.m_Card.IsLoading())
					return true;
				if (this.m_synthesisAnimation != null && this.m_synthesisAnimation.IsLoading())
					return true;
				return false;
			}

			//--------------------------------------------------------------
			// 更新

			public override void Update()
			{
				// Card loading advances every frame, even while the scene is inactive.
				if (this.m_Card != null)
					this.m_Card.UpdateLoading();

				if (this.m_Active && this.m_Collider)
					this.Event();
			}

			//--------------------------------------------------------------

			private void Event()
			{
				// マッスルアニメーションモード
				//--------------------------------------------------------------
				if (this.m_synthesisAnimation != null)
				{
					// Returning here keeps the stat updates and the back and OK buttons from
					// running until the animation object is gone.
					this.UpdateAnimation();
					return;
				}

				// 更新
				this.UpdateParams(true);

				// 戻る
				if (this.m_GameSceneManager.GetMemoryUISet().GetHeader().IsTapBackButton())
				{
					this.PlaySE(GameStatus.SystemSoundID.SE_Back);
					this.m_GameSceneManager.BeginTransition(new Scene.S1721(this.m_GameSceneManager, 0), ESceneTransitionType.SLIDEOUTIN);
				}
				// OK
				if (this.m_OKButton.IsTapped())
				{
					this.PlayTapSE();
					this.m_GameSceneManager.BeginTransition(new Scene.S1721(this.m_GameSceneManager, 0), ESceneTransitionType.SLIDEOUTIN);
				}
			}

			/// <summary>
			/// Called every frame while m_synthesisAnimation exists. The loading mask is cleared on
			/// every frame after loading, and isStart makes Start run only once.
			/// </summary>
			private void UpdateAnimation()
			{
				// マッスルアニメーションモード(初めて有効になった時)
				if (this.m_synthesisAnimation.IsLoading() == false)
				{
					// チュートリアルローディング解除
					LoadingMask.SetNowLoading (false, true, true);

					if (this.m_synthesisAnimation.isStart == false)
					{
						// The OK button and the shared UI set lose their colliders while the
						// animation plays.
						this.ColliderControlMain(false);
						this.m_GameSceneManager.ColliderControlUISet(false);
						this.m_synthesisAnimation.Start();
					}
				}
				// マッスルアニメーション終了
				if (this.m_synthesisAnimation.IsEndAnimation())
				{
					// The popup is shown underneath the black sprite, so it appears as the alpha
					// falls.
					this.SetShowPopup(true);

					// フェードイン。
					float Second = 0.5f;
					// Alpha is 1 minus elapsed/0.5, clamped. For example, 0.25 s elapsed gives
					// Parase 0.5 and alpha 0.5; 0.6 s gives Parase 1 and alpha 0.
					float Parase = Mathf.Min(this.m_FadeInParseTime / Second, 1.0f);
					this.m_FadeIn.SetAlpha(1 - Parase);
					if (Parase >= 1.0f)
					{
						// Nulling the animation ends animation mode, so the next Event runs
						// UpdateParams and the buttons.
						this.m_synthesisAnimation.Dispose();
						this.m_synthesisAnimation = null;
						this.ColliderControlMain(true);
						this.m_GameSceneManager.ColliderControlUISet(true);
					}
					else
					{
						// Time is added after the alpha is set, so each frame shows the alpha for
						// the time reached before it.
						this.m_FadeInParseTime += Time.deltaTime;
					}
				}
			}

			//--------------------------------------------------------------

			private void UpdateParams(bool Update)
			{
				// Called with true on every frame after the animation, so the text follows
				// whatever r.update() changes.
				SaveStatus_CardPowerup.Result r = this.m_CardPowerupResult;

				// レベル
				this.m_LvParam.SetNumberText(string.Format("{0,3}(+{1,2})", r.Level.getNow().m_level, r.Level.getAddLv()));
				// 体力
				this.m_StaminaParam.SetNumberText(string.Format("{0,4}(+{1,4})", r.Life.getNow(), r.Life.getAddNum()));
				// きれい
				this.m_PureParam.SetNumberText(string.Format("{0,5}(+{1,5})", r.Attr1.getNow(), r.Attr1.getAddNum()));
				// かわいい
				this.m_ActiveParam.SetNumberText(string.Format("{0,5}(+{1,5})", r.Attr2.getNow(), r.Attr2.getAddNum()));
				// かっこいい
				this.m_UniqueParam.SetNumberText(string.Format("{0,5}(+{1,5})", r.Attr3.getNow(), r.Attr3.getAddNum()));

				// EXPゲージ
				this.m_EXPGauge.Update(r.Level.getNow().m_exp, r.Level.getNow().m_nextExp, r.Level.getNow().isLimit);

				// 一度だけ実行
				if (Update)
				{
					// Plays the level-up sound on each frame where the current level data reports
					// isLevelUp.
					if (r.Level.getNow().isLevelUp)
						this.PlayLocalSE(GameStatus.SystemSoundID.SE_Lv_Up);

					// Plays the EXP sound on every frame where update() returns false.
					if (!r.update())
						this.PlayLocalSE(GameStatus.SystemSoundID.SE_Ex_Point);
				}
			}

			// ポップアップの表示。
			private void SetShowPopup(bool Show)
			{
				// The fade sprite is left out here because UpdateAnimation controls it separately
				// through its alpha.
				this.m_FrameBase.SetShow(Show);
				this.m_Card.SetShow(Show);
				this.m_SucceededLabel.SetShow(Show);
				this.m_LvParam.SetShow(Show);
				this.m_StaminaParam.SetShow(Show);
				this.m_PureParam.SetShow(Show);
				this.m_ActiveParam.SetShow(Show);
				this.m_UniqueParam.SetShow(Show);
				this.m_EXPGauge.SetShow(Show);
				this.m_OKButton.SetShow(Show);
			}

			//--------------------------------------------------------------

			private SystemSound GetSE(GameStatus.SystemSoundID id)
			{
				// A linear search that returns the first matching slot. It returns null when the
				// id is not in UseSEList.
				for (int i = 0; i < UseSEList.Length; ++i)
				{
					if (UseSEList[i] == id)
					{
						return this.m_se[i];
					}
				}
				return null;
			}

			private void PlayLocalSE(GameStatus.SystemSoundID id)
			{
				SystemSound se = this.GetSE(id);
				// An id with no preloaded player is skipped without a sound.
				if (se != null)
					se.Play();
			}
		}
	}
}
