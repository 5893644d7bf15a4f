/*
 * Shop selection scene. It shows five tappable buttons and the player's MoneyPiece count, and
 * starts a slide transition to the matching shop scene when a button is tapped. The constructor
 * only requests the shared home UI pieces for the next scene. Initialize creates the sprites and
 * registers them with m_SpriteObserver, and SetBase then places them together. Update checks
 * m_Active and m_Collider before polling taps. onActiveControl, onColliderControl and Dispose walk
 * the same fields and skip any that are still null, as they are before Initialize.
 */
using UnityEngine;

namespace Project
{
    public partial class Scene
    {
        /// <summary>
        /// ショップ選択シーン.
        /// </summary>
        public class S2401 : CGameScene
        {
            /// <summary>
            /// All button sprites stay null until Initialize, which is why the control and dispose
            /// methods null-check each one.
            /// </summary>
            private CSprite m_BuyMoneyButton = null;
            private CSprite m_ItemButton = null;
            private CSprite m_AppreciationButton = null;
            private CSprite m_LPButton = null;
            private CSprite m_MemoryButton = null;
            /// <summary>
            /// These two are display-only: they receive active-state changes and disposal, but no
            /// collider changes.
            /// </summary>
            private CSprite m_MoneyBase = null;
            private CNumberSprite m_MoneyNumber = null;

            /// <summary>
            /// コンストラクタ.
            /// </summary>
            public S2401(CGameSceneManager GameSceneManager)
                : base(GameSceneManager)
            {
                // Offsets the scene's right-side position by 0.75 of the view width; for a view
                // 1920 wide that is 1440.
                SetRightOffsetPos(new Vector2(GetViewSize().x * 0.75f, 0.0f));

                m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
                m_GameSceneManager.GetHomeUISet().SetNextUseCharacter();
                m_GameSceneManager.GetHomeUISet().SetNextUseMessageBalloon();
                m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.SHOP, ESceneTransitionType.SLIDEOUTIN);
                m_GameSceneManager.GetHomeUISet().SetNextUseStatusWindow();
                m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
            }

            /// <summary>
            /// アクティブ状態を制御.
            /// </summary>
            public override void onActiveControl(bool InputActive)
            {
                // Each part takes the scene's m_Active field, not the InputActive argument.
                if (m_BuyMoneyButton != null)
                {
                    m_BuyMoneyButton.ActiveControl(m_Active);
                }
                if (m_ItemButton != null)
                {
                    m_ItemButton.ActiveControl(m_Active);
                }
                if (m_AppreciationButton != null)
                {
                    m_AppreciationButton.ActiveControl(m_Active);
                }
                if (m_LPButton != null)
                {
                    m_LPButton.ActiveControl(m_Active);
                }
                if (m_MemoryButton != null)
                {
                    m_MemoryButton.ActiveControl(m_Active);
                }
                if (m_MoneyBase != null)
                {
                    m_MoneyBase.ActiveControl(m_Active);
                }
                if (m_MoneyNumber != null)
                {
                    m_MoneyNumber.ActiveControl(m_Active);
                }
            }

            /// <summary>
            /// コライダー状態を制御.
            /// </summary>
            public override void onColliderControl(bool InputCollider)
            {
                // Only the five buttons get collider updates from m_Collider; MoneyBase and
                // MoneyNumber are left unchanged here.
                if (m_BuyMoneyButton != null)
                {
                    m_BuyMoneyButton.ColliderControl(m_Collider);
                }
                if (m_ItemButton != null)
                {
                    m_ItemButton.ColliderControl(m_Collider);
                }
                if (m_AppreciationButton != null)
                {
                    m_AppreciationButton.ColliderControl(m_Collider);
                }
                if (m_LPButton != null)
                {
                    m_LPButton.ColliderControl(m_Collider);
                }
                if (m_MemoryButton != null)
                {
                    m_MemoryButton.ColliderControl(m_Collider);
                }
            }

            /// <summary>
            /// 破棄.
            /// </summary>
            public override void Dispose()
            {
                // Each sprite is disposed and then nulled, so a second Dispose call finds nothing
                // left to release.
                if (m_BuyMoneyButton != null)
                {
                    m_BuyMoneyButton.Dispose();
                    m_BuyMoneyButton = null;
                }
                if (m_ItemButton != null)
                {
                    m_ItemButton.Dispose();
                    m_ItemButton = null;
                }
                if (m_AppreciationButton != null)
                {
                    m_AppreciationButton.Dispose();
                    m_AppreciationButton = null;
                }
                if (m_LPButton != null)
                {
                    m_LPButton.Dispose();
                    m_LPButton = null;
                }
                if (m_MemoryButton != null)
                {
                    m_MemoryButton.Dispose();
                    m_MemoryButton = null;
                }
                if (m_MoneyBase != null)
                {
                    m_MoneyBase.Dispose();
                    m_MoneyBase = null;
                }
                if (m_MoneyNumber != null)
                {
                    m_MoneyNumber.Dispose();
                    m_MoneyNumber = null;
                }
            }

            /// <summary>
            /// 初期化.
            /// </summary>
            public override void Initialize()
            {
                // The buttons sit in two columns at x 1073 and x 1648, in rows 199 apart (y 299,
                // 498, 697); the money base takes the sixth slot at x 1660, beside the count
                // display at x 1848.
                PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

                // 課金 2年目
                m_BuyMoneyButton = CreateUISprite("shop_btn_buymoney", "BuyMoneyButton", new Vector2(1073f, 299f));
                // アイテム 2年目
                m_ItemButton = CreateUISprite("shop_btn_item", "ItemButton", new Vector2(1073f, 498f));
                // 鑑賞券 2年目
                m_AppreciationButton = CreateUISprite("shop_btn_appreciation", "AppreciationButton", new Vector2(1073f, 697f));
                // ラブポイント 2年目
                m_LPButton = CreateUISprite("shop_btn_lp", "LPButton", new Vector2(1648f, 299f));
                // 思い出アルバム 2年目
                m_MemoryButton = CreateUISprite("shop_btn_memory", "MemoryButton", new Vector2(1648f, 498f));
                // 姫石表示 2年目
                m_MoneyBase = CreateUISprite("shop_base_money", "MoneyBase", new Vector2(1660f, 697f));

                // 所持石の表示
                m_MoneyNumber = GetGameObjectFactory().CreateNumberSprite(new Vector2(1848f, 700f), 1, CNumberSprite.ECGType.RESULT_NUM_M, Color.black, 7, 1.0f, null, null);
                m_MoneyNumber.SetFixedWidth(true);
                m_MoneyNumber.SetRightJustified(true);
                // The count is read once here, and nothing in this class refreshes it, so it shows
                // the inventory as it was when the scene started.
                m_MoneyNumber.SetNumber(GameData.inst.m_itemList.getItemNum(GameStatus.ItemIDType.MoneyPiece));

                // スプライト情報を一括管理
                m_SpriteObserver.Add(m_BuyMoneyButton);
                // Each registered sprite is positioned by the SetBase call that follows, using
                // m_BasePos and m_BaseZ.
                m_SpriteObserver.Add(m_ItemButton);
                m_SpriteObserver.Add(m_AppreciationButton);
                m_SpriteObserver.Add(m_LPButton);
                m_SpriteObserver.Add(m_MemoryButton);
                m_SpriteObserver.Add(m_MoneyBase);
                m_SpriteObserver.Add(m_MoneyNumber);

                // 一括引数設定
                m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);

                // 会話無効
                m_GameSceneManager.GetHomeUISet().GetMessageBalloon().SetShow(false);

                // ステータスウィンドウ情報更新
                m_GameSceneManager.GetHomeUISet().GetStatusWindow().UpdateBoost();

                m_GameSceneManager.SetNextTitleText(GameStatus.TextID.Shop);
            }

            /// <summary>
            /// 更新.
            /// </summary>
            public override void Update()
            {
                // No button polling happens while the scene is inactive or its colliders are off.
                if (m_Active == false || m_Collider == false) return;

                Event();
            }

            private void Event()
            {
                // The message balloon is updated every frame, even though Initialize hid it.
                m_GameSceneManager.GetHomeUISet().UpdateMessageBalloon();

                // 石セット
                if (m_BuyMoneyButton.IsTapped())
                {
                    // Each button is checked on its own. A tap plays the tap sound and then hands
                    // a new scene instance to the manager with a slide transition.
                    PlayTapSE();
                    // S2402 is told it came from S2401, so its back button returns here.
                    m_GameSceneManager.BeginTransition(new S2402(m_GameSceneManager, S2402.PrevScene.S2401), ESceneTransitionType.SLIDEOUTIN);
                }

                // 課金アイテム
                if (m_ItemButton.IsTapped())
                {
                    PlayTapSE();
                    m_GameSceneManager.BeginTransition(new S2403(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
                }

                // 引換券セット
                if (m_AppreciationButton.IsTapped())
                {
                    PlayTapSE();
                    m_GameSceneManager.BeginTransition(new S2404(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
                }

                // ラブポイントセット
                if (m_LPButton.IsTapped())
                {
                    PlayTapSE();
                    m_GameSceneManager.BeginTransition(new S2405(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
                }

                // ミニゲームアルバム
                if (m_MemoryButton.IsTapped())
                {
                    PlayTapSE();
                    m_GameSceneManager.BeginTransition(new S2406(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
                }
            }
        }
    }
}
