/*
 * Shop scene for buying the premium currency, with a purchase-limit settings button and a birthday
 * entry step. Event runs a priority chain each frame: an open OK popup, the purchase save popup,
 * the birthday save popup, the back button, the birthday window, and finally the buy list, result
 * window and settings button. The three overlays and the birthday window each return early, so the
 * stages after them wait. A buy tap with no stored birthday parks the item in m_SelectedShopItem
 * and opens the birthday window; saving the birthday shows a popup whose OK resumes that purchase.
 * Purchases run through BeginSave and UpdateSaveStatus into OpenResultWindow. Opening an overlay
 * locks every collider and then re-enables only that overlay.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project
{
    public partial class Scene
    {
        /// <summary>
        /// ショップ石購入シーン.
        /// </summary>
        public class S2402 : CGameScene
        {
            /// <summary>
            /// 前のシーン種類.
            /// </summary>
            public enum PrevScene
            {
                /// <summary>
                /// S2401 is the first member, so the constructor's default of 0 selects it.
                /// </summary>
                S2401,
                S2301
            }
            /// <summary>
            /// Read by Event to choose where the back button goes.
            /// </summary>
            private PrevScene m_prevScene;

            private CShopBuyMoneyWindow m_Window = null;

            private CSprite m_SettingButton = null;

            /// <summary>
            /// The item whose purchase waits on birthday entry. Null means no purchase is pending,
            /// and the settings button forces it to null.
            /// </summary>
            private GameStatus.BaseShopItemList.BaseShopItem m_SelectedShopItem = null;

            private CShopInputBirthdayWindow m_InputBirthdayWindow = null;

            private CShopMiniPopupWindow m_ResultWindow = null;

            /// <summary>
            /// Separate popups let Event and Dispose tell the purchase save apart from the birthday
            /// save.
            /// </summary>
            private CSaveStatusAndErrorPopup<SaveStatus_Shop> m_SaveStatusAndErrorPopup;
            private CSaveStatusAndErrorPopup<SaveStatus_Shop> m_SaveStatusAndErrorPopupForBirthday;

            /// <summary>
            /// A plain OK popup, used both for the purchase-limit information and for the result of
            /// the birthday save.
            /// </summary>
            private CPopupWindow m_PopupWindow;

            /// <summary>
            /// コンストラクタ.
            /// </summary>
            public S2402(CGameSceneManager GameSceneManager, PrevScene prevScene = 0)
                : base(GameSceneManager)
            {
                m_prevScene = prevScene;
                // Offsets the scene by one full view width, compared with 0.75 in S2401.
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
                // Every part, overlays included, takes the scene's m_Active field rather than the
                // InputActive argument.
                if (m_Window != null)
                {
                    m_Window.ActiveControl(m_Active);
                }
                if (m_SettingButton != null)
                {
                    m_SettingButton.ActiveControl(m_Active);
                }
                if (m_ResultWindow != null)
                {
                    m_ResultWindow.ActiveControl(m_Active);
                }
                if (m_InputBirthdayWindow != null)
                {
                    m_InputBirthdayWindow.ActiveControl(m_Active);
                }
                if (m_SaveStatusAndErrorPopup != null)
                {
                    m_SaveStatusAndErrorPopup.ActiveControl(m_Active);
                }
                if (m_SaveStatusAndErrorPopupForBirthday != null)
                {
                    m_SaveStatusAndErrorPopupForBirthday.ActiveControl(m_Active);
                }
                if (m_PopupWindow != null)
                {
                    m_PopupWindow.ActiveControl(m_Active);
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
            /// Sets all seven parts to one collider state. Callers that open an overlay pass false
            /// and then re-enable just that overlay, because this call also switches the overlay
            /// off.
            /// </summary>
            private void ColliderControlMain(bool Collider)
            {
                if (m_Window != null)
                {
                    m_Window.ColliderControl(Collider);
                }
                if (m_SettingButton != null)
                {
                    m_SettingButton.ColliderControl(Collider);
                }
                if (m_ResultWindow != null)
                {
                    m_ResultWindow.ColliderControl(Collider);
                }
                if (m_InputBirthdayWindow != null)
                {
                    m_InputBirthdayWindow.ColliderControl(Collider);
                }
                if (m_SaveStatusAndErrorPopup != null)
                {
                    m_SaveStatusAndErrorPopup.ColliderControl(Collider);
                }
                if (m_SaveStatusAndErrorPopupForBirthday != null)
                {
                    m_SaveStatusAndErrorPopupForBirthday.ColliderControl(Collider);
                }
                if (m_PopupWindow != null)
                {
                    m_PopupWindow.ColliderControl(Collider);
                }
            }

            /// <summary>
            /// 破棄.
            /// </summary>
            public override void Dispose()
            {
                // Overlays are released first and the list window last. The three windows built
                // with m_SpriteObserver receive it again in their Dispose calls.
                if (m_PopupWindow != null)
                {
                    m_PopupWindow.Dispose();
                    m_PopupWindow = null;
                }

                if (m_SaveStatusAndErrorPopupForBirthday != null)
                {
                    m_SaveStatusAndErrorPopupForBirthday.Dispose();
                    m_SaveStatusAndErrorPopupForBirthday = null;
                }
                if (m_SaveStatusAndErrorPopup != null)
                {
                    m_SaveStatusAndErrorPopup.Dispose();
                    m_SaveStatusAndErrorPopup = null;
                }
                if (m_InputBirthdayWindow != null)
                {
                    m_InputBirthdayWindow.Dispose(m_SpriteObserver);
                    m_InputBirthdayWindow = null;
                }
                if (m_ResultWindow != null)
                {
                    m_ResultWindow.Dispose(m_SpriteObserver);
                    m_ResultWindow = null;
                }
                if (m_SettingButton != null)
                {
                    m_SettingButton.Dispose();
                    m_SettingButton = null;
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

                m_Window = new CShopBuyMoneyWindow(0, m_BasePos, m_BaseZ, 0.0f, m_SpriteObserver, GetGameObjectFactory());

                // The settings button is built directly and then added to m_SpriteObserver,
                // whereas m_Window received the observer in its constructor.
                m_SettingButton = new CSprite(
                    gameObject: GetGameObjectFactory().Create(EAssetGroup.S4000, "shop_btn_setting"),
                    Name: "SettingButton",
                    layer: Project.Unity.Scene.Canvas.Layer1,
                    anchor: Anchor.TopLeft,
                    pos: new Vector2(1746f, 752f),
                    SortingOrder: 0
                );

                // スプライト情報を一括管理
                m_SpriteObserver.Add(m_SettingButton);

                // 一括引数設定
                m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);

                m_GameSceneManager.SetNextTitleText(GameStatus.TextID.Shop);
                // Sets the help text for this scene on the memory UI header set up in the
                // constructor.
                m_GameSceneManager.SetMemoryNextDescriptionText(GameStatus.TextID.ShopBuyMoneyHelp);
            }

            /// <summary>
            /// 更新.
            /// </summary>
            public override void Update()
            {
                // No input is processed while the scene is inactive or its colliders are off.
                if (m_Active == false || m_Collider == false) return;
                this.Event();
            }

            /// <summary>
            /// 座標を更新.
            /// </summary>
            public override void UpdatePos()
            {
                // Beyond the base, only m_Window and the birthday window are repositioned; the
                // result window is not.
                base.UpdatePos();

                if (m_Window != null)
                {
                    m_Window.UpdatePos();
                }
                if (m_InputBirthdayWindow != null)
                {
                    m_InputBirthdayWindow.UpdatePos();
                }
            }

            private void Event()
            {
                // This has the highest priority: while the OK popup exists, nothing else in Event
                // runs. This also stops a finished birthday save popup from being polled again.
                if (m_PopupWindow != null)
                {
                    m_PopupWindow.Update(m_GameSceneManager.GetInputState());

                    if (m_PopupWindow.IsTappedOKButton())
                    {
                        PlayTapSE();

						m_PopupWindow.Dispose();
						m_PopupWindow = null;

                        // On the birthday path, the finished birthday save popup is still alive
                        // beneath this popup and is released here. On the settings-information
                        // path it is already null.
                        if (m_SaveStatusAndErrorPopupForBirthday != null)
                        {
                            m_SaveStatusAndErrorPopupForBirthday.Dispose();
                            m_SaveStatusAndErrorPopupForBirthday = null;
                        }
                        this.CloseInputBirthdayWindow();
                        // Reverses the deactivation done by OpenInputBirthdayWindow; this also
                        // runs when that window was never opened.
                        m_Window.ActiveControl(true);
                        m_SettingButton.ActiveControl(true);
                        // A pending item means the birthday was entered from a buy tap, so that
                        // purchase starts now. Otherwise input is handed back to the scene and the
                        // shared UI.
                        if (m_SelectedShopItem != null)
                        {
                            this.BeginSave(m_SelectedShopItem);
                        }
                        else
                        {
                            this.ColliderControlMain(true);
                            m_GameSceneManager.ColliderControlUISet(true);
                        }
                    }
                    return;
                }

                // セーブエラー等
                if (m_SaveStatusAndErrorPopup != null)
                {
                    // While a save popup exists, it takes over the frame.
                    this.UpdateSaveStatus();
                    return;
				}

                // セーブエラー等
                if (m_SaveStatusAndErrorPopupForBirthday != null)
                {
                    this.UpdateSaveStatusForBirthday();
                    return;
				}

                // 戻る
                if (m_GameSceneManager.GetMemoryUISet().GetHeader().IsTapBackButton())
                {
                    // This check comes before the birthday-window check, so a back tap starts a
                    // transition even while that window is open. m_prevScene selects S2301; any
                    // other value goes to S2401.
                    PlaySE(GameStatus.SystemSoundID.SE_Back);
                    switch (m_prevScene)
                    {
                        case PrevScene.S2301:
                            m_GameSceneManager.BeginTransition(new S2301(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
                            break;
                        default:
                            m_GameSceneManager.BeginTransition(new S2401(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
                            break;
                    }
                }

                // 姫石購入
                if (m_InputBirthdayWindow != null)
                {
                    // While the birthday window is open, the buy list, result window and settings
                    // button are not polled.
                    this.UpdateInputBirthdayWindow();
                    return;
                }

                m_Window.CheckInput(m_GameSceneManager.GetInputState());

                // ID
                GameStatus.BaseShopItemList.BaseShopItem selectedShopItem = null;
                // When IsTappedBuyButton reports a tap, it fills selectedShopItem through the ref
                // argument.
                if (m_Window.IsTappedBuyButton(ref selectedShopItem))
                {
                    PlayTapSE();
                    // 必要ならば誕生日入力ウィンドウを開く
                    if (GameStatus.ShopInfo.getUserBirthDayYYYYMMDD() == 0)
                    {
                        // A value of zero from getUserBirthDayYYYYMMDD means no birthday is
                        // stored. The item is parked here until the birthday save and its popup
                        // are finished.
                        m_SelectedShopItem = selectedShopItem;
                        this.OpenInputBirthdayWindow();
                        return;
                    }
                    else
                    {
                        // A birthday is already on record, so the purchase save starts
                        // immediately.
                        this.BeginSave(selectedShopItem);
                    }
                }
                // The result window is polled after the buy list, and its OK button closes it and
                // unlocks the scene and the shared UI.
                if (m_ResultWindow != null && m_ResultWindow.IsTappedOKButton())
                {
                    PlayTapSE();
                    this.CloseResultWindow();
                    this.ColliderControlMain(true);
                    m_GameSceneManager.ColliderControlUISet(true);
                }

                if (m_SettingButton.IsTapped())
                {
                    PlayTapSE();
                    // Cleared so that dismissing the popup after a birthday entered from here
                    // never starts a purchase.
                    m_SelectedShopItem = null;
                    // 必要ならば誕生日入力ウィンドウを開く
                    if (GameStatus.ShopInfo.getUserBirthDayYYYYMMDD() == 0)
                    {
                        this.OpenInputBirthdayWindow();
                    }
                    else
                    {
                        // お客様情報ポップアップ
                        int purchaseMax = GameData.inst.m_userCommon.getPurchaseMax();
                        int birthdayYYYYMMDD = GameData.inst.m_userCommon.getBirthdayYYYYMMDD();
                        int age = TimeUtil.GetAgeYYYYMMDD(birthdayYYYYMMDD);
                        var messageDatas = new List<string>();
                        messageDatas.Add("現在、以下のように設定されています。<br>");
                        messageDatas.Add(TimeUtil.GetStringTimeYYYYMMDD(birthdayYYYYMMDD, TimeUtil.DateType.SetDate) + "(現在:" + age + "歳)<br>");
                        // A negative purchaseMax means no limit. Zero or more is shown as the
                        // monthly cap with its update date; for example, -1 gives the no-limit
                        // line and 5000 gives the cap line with 5000.
                        if (purchaseMax < 0)
                        {
                            messageDatas.Add("お客様に限度額はございません。");
                        }
                        else
                        {
                            messageDatas.Add("月限度額 " + purchaseMax + " 円 (" + TimeUtil.GetStringTime(GameData.inst.m_userCommon.getPurchaseUpdateDate(), TimeUtil.DateType.SetDate) + "に更新)");
                        }
                        messageDatas.Add("<br>設定が間違っている場合は<br>ヘルプ：年齢設定を御覧ください。");
                        // The pieces already carry <br> tags, so they are joined with no
                        // separator.
                        string message = string.Join("", messageDatas.ToArray());
                        m_PopupWindow = new CPopupWindow((int)CGameSceneManager.EZOrder.SYSTEMPOPUP, "購入限度額", message, GetGameObjectFactory(), CPopupMode.OK, "OK");
                        // Only the scene's colliders are locked here, not the shared UI set, and
                        // then the popup alone is enabled.
                        this.ColliderControlMain(false);
                        m_PopupWindow.ColliderControl(true);
                    }
                }
            }

            private void UpdateSaveStatus()
            {
                // UPDATING returns with no change. Every other state either adjusts colliders or
                // ends the popup.
                var Status = m_SaveStatusAndErrorPopup.Update(m_GameSceneManager.GetInputState());
                switch (Status)
                {
                    case ESaveStatusAndErrorPopupStatus.UPDATING:
                        {
                            return;
                        }
                    case ESaveStatusAndErrorPopupStatus.SUCCEEDED:
                        {
                            // OpenResultWindow reads the save status before it disposes this
                            // popup.
                            this.OpenResultWindow();
                            break;
                        }
                    case ESaveStatusAndErrorPopupStatus.OPENPOPUP:
                        {
                            // Everything is locked first, because ColliderControlMain also covers
                            // this popup, and then the popup is re-enabled.
                            this.ColliderControlMain(false);
                            m_GameSceneManager.ColliderControlUISet(false);
                            m_SaveStatusAndErrorPopup.ColliderControl(true);
                            break;
                        }
                    case ESaveStatusAndErrorPopupStatus.CANCEL:
                        {
                            // Cancel drops the popup and returns input to the scene and the shared
                            // UI; no result window is shown.
                            m_SaveStatusAndErrorPopup.Dispose();
                            m_SaveStatusAndErrorPopup = null;
                            this.ColliderControlMain(true);
                            m_GameSceneManager.ColliderControlUISet(true);
                            break;
                        }
                    case ESaveStatusAndErrorPopupStatus.REBOOT:
                        {
                            m_SaveStatusAndErrorPopup.Dispose();
                            m_SaveStatusAndErrorPopup = null;
                            m_GameSceneManager.BeginTransition(new S1011(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
                            break;
                        }
                }
            }

            private void UpdateSaveStatusForBirthday()
            {
                // Mirrors UpdateSaveStatus for the birthday save, except that success opens an OK
                // popup instead of a result window.
                var Status = m_SaveStatusAndErrorPopupForBirthday.Update(m_GameSceneManager.GetInputState());
                switch (Status)
                {
                    case ESaveStatusAndErrorPopupStatus.UPDATING:
                        {
                            return;
                        }
                    case ESaveStatusAndErrorPopupStatus.SUCCEEDED:
                        {
							// The popup shows the message from the save result. The birthday save
							// popup is kept but made untappable, and it is released when Event
							// handles this popup's OK.
							m_PopupWindow = new CPopupWindow((int)CGameSceneManager.EZOrder.SYSTEMPOPUP, "購入限度額", m_SaveStatusAndErrorPopupForBirthday.GetSaveStatus().getResult().BirthdayMessage, GetGameObjectFactory(), CPopupMode.OK, "OK");
                            m_SaveStatusAndErrorPopupForBirthday.ColliderControl(false);
                            m_PopupWindow.ColliderControl(true);
                            break;
                        }
                    case ESaveStatusAndErrorPopupStatus.OPENPOPUP:
                        {
                            this.ColliderControlMain(false);
                            m_GameSceneManager.ColliderControlUISet(false);
                            m_SaveStatusAndErrorPopupForBirthday.ColliderControl(true);
                            break;
                        }
                    case ESaveStatusAndErrorPopupStatus.CANCEL:
                        {
                            m_SaveStatusAndErrorPopupForBirthday.Dispose();
                            m_SaveStatusAndErrorPopupForBirthday = null;
                            this.ColliderControlMain(true);
                            m_GameSceneManager.ColliderControlUISet(true);
                            break;
                        }
                    case ESaveStatusAndErrorPopupStatus.REBOOT:
                        {
                            m_SaveStatusAndErrorPopupForBirthday.Dispose();
                            m_SaveStatusAndErrorPopupForBirthday = null;
                            m_GameSceneManager.BeginTransition(new S1011(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
                            break;
                        }
                }
            }

            private void OpenInputBirthdayWindow()
            {
                // Any existing window is closed first, so at most one birthday window exists at a
                // time.
                this.CloseInputBirthdayWindow();
                int lastYearYYYYMMDD = 0;
                int futureYear = 0;

                m_InputBirthdayWindow = new CShopInputBirthdayWindow(
                    lastYearYYYYMMDD,
                    futureYear,
                    0,
                    m_BasePos,
                    m_BaseZ,
                    m_SpriteObserver,
                    GetGameObjectFactory()
                );
                this.ColliderControlMain(false);
                // Besides the colliders, the list window and settings button are deactivated;
                // Event reactivates them when the OK popup is dismissed.
                m_Window.ActiveControl(false);
                m_SettingButton.ActiveControl(false);
                // The shared UI set is not locked here, unlike when a save starts.
                m_InputBirthdayWindow.ColliderControl(true);
            }

            private void CloseInputBirthdayWindow()
            {
                if (m_InputBirthdayWindow != null)
                {
                    m_InputBirthdayWindow.Dispose(m_SpriteObserver);
                    m_InputBirthdayWindow = null;
                }
            }

            private void UpdateInputBirthdayWindow()
            {
                m_InputBirthdayWindow.CheckInput(m_GameSceneManager.GetInputState());
                if (m_InputBirthdayWindow.IsTappedDecideButton())
                {
                    PlayTapSE();
                    string yearText  = m_InputBirthdayWindow.GetYearText();
                    string monthText = m_InputBirthdayWindow.GetMonthText();
                    int year = 0;
                    int month = 0;
                    // TryParse leaves 0 when the text is not a number, so an empty or invalid
                    // field sends 0 for that part.
                    int.TryParse(yearText, out year);
                    int.TryParse(monthText, out month);
                    this.BeginSaveForBirthday(year, month);
                }
            }

            private void BeginSave(GameStatus.BaseShopItemList.BaseShopItem shopItem)
            {
                // The save starts at once and the popup tracks it. The scene and the shared UI
                // stay locked until UpdateSaveStatus sees a final state.
                m_SaveStatusAndErrorPopup = new CSaveStatusAndErrorPopup<SaveStatus_Shop>(SaveStatus_Shop.SetupInitInAppPurchase(shopItem).Start() as SaveStatus_Shop, GetGameObjectFactory());
                this.ColliderControlMain(false);
                m_GameSceneManager.ColliderControlUISet(false);
            }

            private void BeginSaveForBirthday(int Year, int Month)
            {
                // The day is fixed at 1, because only the year and month are collected.
                m_SaveStatusAndErrorPopupForBirthday = new CSaveStatusAndErrorPopup<SaveStatus_Shop>(SaveStatus_Shop.SetupInitSetBirthday(Year, Month, 1).Start() as SaveStatus_Shop, GetGameObjectFactory());
                this.ColliderControlMain(false);
                m_GameSceneManager.ColliderControlUISet(false);
            }

            private void OpenResultWindow()
            {
                this.CloseResultWindow();

                // 情報を保持する
                var saveStatusData = m_SaveStatusAndErrorPopup.GetSaveStatus();
                // まずポップアップを消す
                m_SaveStatusAndErrorPopup.Dispose();
                // The status reference taken above remains usable after the popup is disposed.
                m_SaveStatusAndErrorPopup = null;

                var result = saveStatusData.getResult();
                // A missing result and a missing InAppPurchase both show the failure window
                // instead of the result window.
                if (result == null)
                {
                    this.OpenFailureWindow();
                    return;
                }
                var inAppPurchase = result.InAppPurchase;
                if (inAppPurchase == null)
                {
                    this.OpenFailureWindow();
                    return;
                }
                string iconName = GameData.inst.m_baseItemList.getItemIconName(result.BuyItemType, GameStatus.ItemIconType.Small);
                string description = inAppPurchase.m_product_name + " を購入しました";
                // BuyFirstValue and BuyNowValue become the window's two value lines as plain
                // ToString text.
                string message1 = result.BuyFirstValue.ToString();
                string message2 = result.BuyNowValue.ToString();
                m_ResultWindow = new CShopMiniPopupWindow(iconName, "購入手続き完了", description, message1, message2, 0, m_BasePos, m_BaseZ, m_SpriteObserver, GetGameObjectFactory());
                this.ColliderControlMain(false);
                m_GameSceneManager.ColliderControlUISet(false);
                m_ResultWindow.ColliderControl(true);
            }

            private void OpenFailureWindow()
            {
                // Uses the same window type as the success case, but with an empty icon name and
                // empty value lines.
                m_ResultWindow = new CShopMiniPopupWindow(string.Empty, "購入手続き失敗", "購入できませんでした。", string.Empty, string.Empty, 0, m_BasePos, m_BaseZ, m_SpriteObserver, GetGameObjectFactory());
                this.ColliderControlMain(false);
                m_GameSceneManager.ColliderControlUISet(false);
                m_ResultWindow.ColliderControl(true);
            }

            private void CloseResultWindow()
            {
                // Safe to call when no result window is open, because the field is null-checked
                // before disposal.
                if (m_ResultWindow != null)
                {
                    m_ResultWindow.Dispose(m_SpriteObserver);
                    m_ResultWindow = null;
                }
            }


        }
    }
}
