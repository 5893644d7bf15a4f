/*
 * Shop scene for buying item packs. It is built around a CShopBuyItemWindow list, with optional
 * confirm and result popups and a save popup. The constructor requests the shared home and memory
 * UI for the next scene. Initialize creates the list window with m_SpriteObserver and then applies
 * the base position. Update forwards to Event only while the scene is active and its colliders are
 * on. The control and dispose methods skip any field that is still null, so they can run before
 * any popup has been opened.
 */
using UnityEngine;

namespace Project
{
    public partial class Scene
    {
        /// <summary>
        /// ショップパック購入シーン.
        /// </summary>
        public partial class S2403 : CGameScene
        {
            private CShopBuyItemWindow m_Window = null;

            private GameStatus.BaseExchangeShopItemList.BaseExchangeShopItem m_SelectedShopItem = null;

            /// <summary>
            /// Both popups use CShopPopupWindow and, like the list window, are disposed with
            /// m_SpriteObserver.
            /// </summary>
            private CShopPopupWindow m_ConfirmWindow = null;
            private CShopPopupWindow m_ResultWindow = null;

            private CSaveStatusAndErrorPopup<SaveStatus_Shop> m_SaveStatusAndErrorPopup;

            /// <summary>
            /// コンストラクタ.
            /// </summary>
            public S2403(CGameSceneManager GameSceneManager)
                : base(GameSceneManager)
            {
                // Offsets the scene by one full view width, the same as S2402.
                SetRightOffsetPos(new Vector2(GetViewSize().x, 0.0f));

                m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
                m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN);
                m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();

                m_GameSceneManager.GetMemoryUISet().SetNextUseHeader();
            }

            /// <summary>
            /// アクティブ状態を制御.
            /// </summary>
            public override void onActiveControl(bool InputActive)
            {
                // Each part takes the scene's m_Active field rather than the InputActive argument.
                if (m_Window != null)
                {
                    m_Window.ActiveControl(m_Active);
                }
                if (m_ConfirmWindow != null)
                {
                    m_ConfirmWindow.ActiveControl(m_Active);
                }
                if (m_ResultWindow != null)
                {
                    m_ResultWindow.ActiveControl(m_Active);
                }
                if (m_SaveStatusAndErrorPopup != null)
                {
                    m_SaveStatusAndErrorPopup.ActiveControl(m_Active);
                }
            }

            /// <summary>
            /// コライダー状態を制御.
            /// </summary>
            public override void onColliderControl(bool InputCollider)
            {
                this.ColliderControlMain(m_Collider);
            }

            /// <summary>
            /// Applies one collider state to whichever of the four parts exist.
            /// </summary>
            private void ColliderControlMain(bool Collider)
            {
                if (m_Window != null)
                {
                    m_Window.ColliderControl(Collider);
                }
                if (m_ConfirmWindow != null)
                {
                    m_ConfirmWindow.ColliderControl(Collider);
                }
                if (m_ResultWindow != null)
                {
                    m_ResultWindow.ColliderControl(Collider);
                }
                if (m_SaveStatusAndErrorPopup != null)
                {
                    m_SaveStatusAndErrorPopup.ColliderControl(Collider);
                }
            }

            /// <summary>
            /// 破棄.
            /// </summary>
            public override void Dispose()
            {
                // The save popup is released first, then the result and confirm popups, and the
                // list window last.
                if (m_SaveStatusAndErrorPopup != null)
                {
                    m_SaveStatusAndErrorPopup.Dispose();
                    m_SaveStatusAndErrorPopup = null;
                }

                if (m_ResultWindow != null)
                {
                    m_ResultWindow.Dispose(m_SpriteObserver);
                    m_ResultWindow = null;
                }
                if (m_ConfirmWindow != null)
                {
                    m_ConfirmWindow.Dispose(m_SpriteObserver);
                    m_ConfirmWindow = null;
                }
                if (m_Window != null)
                {
                    m_Window.Dispose(m_SpriteObserver);
                    m_Window = null;
                }
            }

            /// <summary>
            /// 初期化.
            /// </summary>
            public override void Initialize()
            {
                PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

                // No sprite is added to m_SpriteObserver in this method; the list window receives
                // the observer through its constructor before SetBase runs.
                m_Window = new CShopBuyItemWindow(0, m_BasePos, m_BaseZ, 0.0f, m_SpriteObserver, GetGameObjectFactory());

                // 一括引数設定
                m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);

                m_GameSceneManager.SetNextTitleText(GameStatus.TextID.Shop);
                // Sets this scene's help text on the memory UI header requested in the
                // constructor.
                m_GameSceneManager.SetMemoryNextDescriptionText(GameStatus.TextID.ShopBuyItemHelp);
            }

            /// <summary>
            /// 更新.
            /// </summary>
            public override void Update()
            {
                // Input handling stops entirely while the scene is inactive or its colliders are
                // off.
                if (m_Active == false || m_Collider == false) return;
                this.Event();
            }

            /// <summary>
            /// 座標を更新.
            /// </summary>
            public override void UpdatePos()
            {
                base.UpdatePos();

                // Beyond the base, only the list window is repositioned; the popups are not.
                if (m_Window != null)
                {
                    m_Window.UpdatePos();
                }
            }
        }
    }
}
