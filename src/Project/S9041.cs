/*
 * Runs the present box screen. A CPresentBoxWindow shows either unreceived presents or a history
 * list, with buttons to switch views and to receive everything at once. Event handles a running
 * save operation first, then an open popup, and only then reads the window and buttons. Receiving
 * one or all presents starts a CSaveStatusAndErrorPopup over SaveStatus_PresentBoxGetItem; on
 * success a result popup opens, and closing it rebuilds the list at the same scroll position.
 * While a save or popup is open, the scene's and home UI's colliders are off, and they come back
 * on when it closes.
 */
using System;
using UnityEngine;
using Ionic.Zip;

namespace Project
{
    /// <summary>
    /// プレゼントボックス画面.
    /// </summary>
    public partial class Scene
    {
        public class S9041 : CGameScene
        {
            /// <summary>
            /// ポップアップ種別
            /// </summary>
            private enum EPopupType
            {
                NONE,           //!< なし
                RESULT,         //!< 受け取り結果
                ALLGET,         //!< 一括受け取り確認
            }

            /// <summary>
            /// スクロール位置
            /// </summary>
            private float m_BeginScrollY = 0f;

            /// <summary>
            /// ウィンドウ
            /// </summary>
            private CPresentBoxWindow m_Window = null;

            /// <summary>
            /// 履歴ボタン
            /// </summary>
            private CSprite m_HistoryButton = null;

            /// <summary>
            /// 一括受け取りボタン
            /// </summary>
            private CSprite m_ReceiveAllButton = null;

            /// <summary>
            /// リストボタン
            /// </summary>
            private CSprite m_ListButton = null;

            /// <summary>
            /// 警告テキスト
            /// </summary>
            private CTextSprite m_WarningText = null;

            /// <summary>
            /// ポップアップウィンドウ
            /// </summary>
            private CPopupWindow m_PopupWindow = null;
            /// <summary>
            /// ポップアップ種別
            /// </summary>
            private EPopupType m_PopupType = EPopupType.NONE;

            /// <summary>
            /// セーブステータスとエラーポップアップ
            /// </summary>
            private CSaveStatusAndErrorPopup< SaveStatus_PresentBoxGetItem > m_SaveStatusAndErrorPopup = null;


            //-------------------------------------------------------------
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="GameSceneManager">シーン管理クラス.</param>
            public S9041(CGameSceneManager GameSceneManager) : base(GameSceneManager)
            {
                m_BeginScrollY = 0f;
                m_Window = null;
                m_HistoryButton = null;
                m_ReceiveAllButton = null;
                m_ListButton = null;
                m_WarningText = null;
                m_PopupWindow = null;
                m_PopupType = EPopupType.NONE;
                m_SaveStatusAndErrorPopup = null;
                // 背景、ホームメニュー、キャラクター、メッセージバルーン、操作説明の表示
                SetRightOffsetPos(new Vector2(GetViewSize().x * 0.75f, 0));
                // Requests the shared home UI parts for this scene; the balloon among them is
                // hidden again in Initialize.
                m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
                m_GameSceneManager.GetHomeUISet().SetNextUseCharacter();
                m_GameSceneManager.GetHomeUISet().SetNextUseMessageBalloon();
                m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN);
                m_GameSceneManager.GetHomeUISet().SetNextUseStatusWindow();
                m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
            }

            /// <summary>
            /// 活性状態が変化した時に呼ばれる.
            /// </summary>
            /// <param name="InputActive">true/active</param>
            public override void onActiveControl(bool InputActive)
            {
                if (m_Window != null)
                {
                    m_Window.ActiveControl(m_Active);
                }
                if (m_HistoryButton != null)
                {
                    m_HistoryButton.ActiveControl(m_Active);
                }
                if (m_ReceiveAllButton != null)
                {
                    m_ReceiveAllButton.ActiveControl(m_Active);
                }
                if (m_ListButton != null)
                {
                    m_ListButton.ActiveControl(m_Active);
                }
                if (m_WarningText != null)
                {
                    m_WarningText.ActiveControl(m_Active);
                }
                if (m_PopupWindow != null)
                {
                    m_PopupWindow.ActiveControl(m_Active);
                }
                if (m_SaveStatusAndErrorPopup != null)
                {
                    m_SaveStatusAndErrorPopup.ActiveControl(m_Active);
                }
                // After forwarding the active flag, collision is also set to match m_Active.
                SetColliderControl(m_Active);
            }


            /// <summary>
            /// コリジョン状態が変化した時に呼ばれる.
            /// </summary>
            /// <param name="InputCollider">true/collider</param>
            public override void onColliderControl(bool InputCollider)
            {
                // Goes through ColliderControlMain, so the receive-all button gets the same
                // non-empty check as everywhere else.
                ColliderControlMain(m_Collider);
            }

            /// <summary>
            /// コリジョン状態を制御する.
            /// </summary>
            /// <param name="Collider">true/collider</param>
            private void ColliderControlMain(bool Collider)
            {
                if (m_Window != null)
                {
                    m_Window.ColliderControl(Collider);
                }
                if (m_HistoryButton != null)
                {
                    m_HistoryButton.ColliderControl(Collider);
                }
                if (m_ReceiveAllButton != null)
                {
                    // Receive-all becomes touchable only when getPresentList(false) returns at
                    // least one present; with an empty box it stays off even when Collider is
                    // true.
                    m_ReceiveAllButton.ColliderControl(Collider && GameData.inst.m_UserPresentBoxList.getPresentList(false).Length > 0);
                }
                if (m_ListButton != null)
                {
                    m_ListButton.ColliderControl(Collider);
                }
                if (m_PopupWindow != null)
                {
                    // The popup and save popup are switched along with everything else; callers
                    // that want only the popup touchable turn it back on right after.
                    m_PopupWindow.ColliderControl(Collider);
                }
                if (m_SaveStatusAndErrorPopup != null)
                {
                    m_SaveStatusAndErrorPopup.ColliderControl(Collider);
                }
            }

            /// <summary>
            /// 破棄する.
            /// </summary>
            public override void Dispose()
            {
                // Overlays are disposed first and the window last; the window's Dispose takes the
                // sprite observer it was built with.
                if (m_SaveStatusAndErrorPopup != null)
                {
                    m_SaveStatusAndErrorPopup.Dispose();
                    m_SaveStatusAndErrorPopup = null;
                }
                if (m_PopupWindow != null)
                {
                    m_PopupWindow.Dispose();
                    m_PopupWindow = null;
                }
                if (m_WarningText != null)
                {
                    m_WarningText.Dispose();
                    m_WarningText = null;
                }
                if (m_ListButton != null)
                {
                    m_ListButton.Dispose();
                    m_ListButton = null;
                }
                if (m_ReceiveAllButton != null)
                {
                    m_ReceiveAllButton.Dispose();
                    m_ReceiveAllButton = null;
                }
                if (m_HistoryButton != null)
                {
                    m_HistoryButton.Dispose();
                    m_HistoryButton = null;
                }
                if (m_Window != null)
                {
                    m_Window.Dispose(m_SpriteObserver);
                    m_Window = null;
                }
            }

            /// <summary>
            /// 初期化する.
            /// </summary>
            public override void Initialize()
            {
                PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

                // HistoryButton
                m_HistoryButton = CreateUISprite("presentbox_btn_history", "HistoryButton", new Vector2(1460, 771), 4);

                // ReceiveAllButton
                m_ReceiveAllButton = CreateUISprite("presentbox_btn_receiveall", "ReceiveAllButton", new Vector2(1756, 771), 4);

                // ListButton
                m_ListButton = CreateUISprite("presentbox_btn_list", "ListButton", new Vector2(1756, 771), 4);

                // WarningText
                m_WarningText = CreateTextSprite("WarningText", new Vector2(742, 771), 4, 34, new Vector2(573, 92) );
                m_WarningText.SetColor(Color.red);
                // The warning is fixed text, shown only in list mode alongside the history button.
                m_WarningText.SetText("1000件以上は削除されます。\n表示されるのは最新100件までです。", 0.0f, true );


                // ウィンドウ
                ChangeViewMode(true);

                // SpriteObserver
                m_SpriteObserver.Add(m_HistoryButton);
                m_SpriteObserver.Add(m_ReceiveAllButton);
                m_SpriteObserver.Add(m_ListButton);
                m_SpriteObserver.Add(m_WarningText);
                // SetBase is applied after the buttons are added, so they follow m_BasePos and
                // m_BaseZ; the window joins the observer through its own constructor.
                m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);

                // メッセージバルーンを非表示
                m_GameSceneManager.GetHomeUISet().GetMessageBalloon().SetShow(false);
                m_GameSceneManager.SetNextTitleText(GameStatus.TextID.Present);
            }

            /// <summary>
            /// ロード中か？
            /// </summary>
            /// <returns>true/ロード中</returns>
            public override bool IsLoading()
            {
                // Only the window is checked for loading.
                if (m_Window != null && m_Window.IsLoading())
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// 更新する.
            /// </summary>
            public override void Update()
            {
                if (m_Window != null)
                {
                    m_Window.UpdateLoading();
                }
                if (m_Active && m_Collider)
                {
                    Event();
                }
            }

            /// <summary>
            /// 座標を更新する.
            /// </summary>
            public override void UpdatePos()
            {
                base.UpdatePos();
                if (m_Window != null)
                {
                    m_Window.UpdatePos();
                }
            }

            /// <summary>
            /// 更新する.
            /// </summary>
            private void Event()
            {
                // セーブステータスが表示されている場合
                if (m_SaveStatusAndErrorPopup != null)
                {
                    // セーブステータスとエラーポップアップの更新
                    UpdateSaveStatus();
                    // While a save runs, nothing else is read, including the home balloon and the
                    // list window.
                    return;
                }

                // ポップアップウィンドウが表示されている場合
                if (m_PopupWindow != null)
                {
                    // An open popup takes input next. The ALLGET popup stays in m_PopupWindow
                    // while its batch save runs, but the check above keeps it from being read.
                    UpdatePopupWindow();
                    return;
                }

                // インタフェースの更新
                m_GameSceneManager.GetHomeUISet().UpdateMessageBalloon();

                // ウィンドウの更新
                m_Window.CheckInput(m_GameSceneManager.GetInputState());
                // All three buttons are read in the same frame; in each view mode the buttons of
                // the other mode are hidden and not collidable.
                if (m_HistoryButton.IsTapped())
                {
                    PlayTapSE();
                    ChangeViewMode(false);
                }
                if (m_ReceiveAllButton.IsTapped())
                {
                    PlayTapSE();
                    OpenReceivedPopupWindow(EPopupType.ALLGET);
                }
                if (m_ListButton.IsTapped())
                {
                    PlayTapSE();
                    ChangeViewMode(true);
                }
                // 受け取りボタンを押した場合
                GameStatus.UserPresentBoxList.UserPresentBox GetPresent = null;
                // The window reports a tapped receive button and returns its present through the
                // ref argument. The present is wrapped in a one-element array so single and batch
                // receives share BeginSaveStatus.
                if (m_Window.IsTappedReceiveButton(ref GetPresent))
                {
                    PlayTapSE();
                    GameStatus.UserPresentBoxList.UserPresentBox[] PresentBoxList = {GetPresent};
                    BeginSaveStatus(PresentBoxList);
                }
            }

            /// <summary>
            /// セーブステータスとエラーポップアップの開始
            /// </summary>
            private void BeginSaveStatus( GameStatus.UserPresentBoxList.UserPresentBox[] userPresentBoxList )
            {
                // Any earlier save popup is disposed first, so only one exists at a time.
                CloseSaveStatus();
                // The save status is set up with the presents, started, and cast back to its
                // concrete type for the popup. Scene and home UI colliders are then turned off so
                // the list cannot be touched during the save.
                m_SaveStatusAndErrorPopup = new CSaveStatusAndErrorPopup<SaveStatus_PresentBoxGetItem>(SaveStatus_PresentBoxGetItem.SetupInit(userPresentBoxList).Start() as SaveStatus_PresentBoxGetItem, GetGameObjectFactory());
                ColliderControlMain(false);
                m_GameSceneManager.ColliderControlUISet(false);
            }

            /// <summary>
            /// セーブステータスとエラーポップアップの更新
            /// </summary>
            private void UpdateSaveStatus()
            {
                // Polled each frame with the current input; each status below decides whether the
                // popup stays, closes or hands off.
                ESaveStatusAndErrorPopupStatus Status = m_SaveStatusAndErrorPopup.Update(m_GameSceneManager.GetInputState());

                // 更新中
                if (Status == ESaveStatusAndErrorPopupStatus.UPDATING)
                {
                }
                // 正常終了
                else if (Status == ESaveStatusAndErrorPopupStatus.SUCCEEDED)
                {
                    // The result text is read before CloseSaveStatus disposes the popup, then
                    // shown in a RESULT popup. If an ALLGET confirmation started this save,
                    // OpenReceivedPopupWindow disposes that popup when it replaces it.
                    String ResultText = m_SaveStatusAndErrorPopup.GetSaveStatus().resultText();
                    CloseSaveStatus();
                    OpenReceivedPopupWindow(EPopupType.RESULT, ResultText);
                }
                // ポップアップ表示待ち
                else if (Status == ESaveStatusAndErrorPopupStatus.OPENPOPUP)
                {
                    // When the save popup asks for input, everything else is turned off and only
                    // the save popup is made touchable.
                    ColliderControlMain(false);
                    m_GameSceneManager.ColliderControlUISet(false);
                    m_SaveStatusAndErrorPopup.ColliderControl(true);
                }
                // ポップアップ中
                else if (Status == ESaveStatusAndErrorPopupStatus.DOPOPUP)
                {
                }
                // 再試行
                else if (Status == ESaveStatusAndErrorPopupStatus.CANCEL)
                {
                    // On cancel the save popup is dropped and colliders return. An ALLGET
                    // confirmation that started this save is still in m_PopupWindow, and
                    // ColliderControlMain turns it back on, so the user lands back on that dialog.
                    m_SaveStatusAndErrorPopup.Dispose();
                    m_SaveStatusAndErrorPopup = null;
                    ColliderControlMain(true);
                    m_GameSceneManager.ColliderControlUISet(true);
                }
                // リブート
                else if (Status == ESaveStatusAndErrorPopupStatus.REBOOT)
                {
                    m_SaveStatusAndErrorPopup.Dispose();
                    m_SaveStatusAndErrorPopup = null;
                    // On reboot the scene leaves for S1011 with a fade.
                    m_GameSceneManager.BeginTransition(new Scene.S1011(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
                }
            }

            /// <summary>
            /// セーブステータスとエラーポップアップを閉じる
            /// </summary>
            private void CloseSaveStatus()
            {
                // Returns at once when nothing is open, which BeginSaveStatus relies on for its
                // first call.
                if (m_SaveStatusAndErrorPopup == null)
                {
                    return;
                }
                m_SaveStatusAndErrorPopup.Dispose();
                m_SaveStatusAndErrorPopup = null;
            }

            /// <summary>
            /// 受け取りポップアップウィンドウの開始
            /// </summary>
            private void OpenReceivedPopupWindow(EPopupType PopupType, String MessageText = "")
            {
                // The defaults fit a plain OK popup; FontSize stays 0 for ALLGET, since only
                // RESULT sets it.
                String Title = String.Empty;
                CPopupMode PopupMode = CPopupMode.OK;
                String ButtonOKText = String.Empty;
                String ButtonCancelText = String.Empty;
                int FontSize = 0;

                switch(PopupType)
                {
                // RESULT shows the text passed in from the save status.
                case EPopupType.RESULT:
                    Title = "受け取り結果確認";
                    PopupMode = CPopupMode.OK;
                    ButtonOKText = "OK";
                    ButtonCancelText = String.Empty;
                    FontSize = 32;
                    break;
                case EPopupType.ALLGET:
                    // ALLGET ignores MessageText and builds its own from the count of unreceived
                    // presents: with 5 waiting, it asks to receive 5 items starting from the
                    // newest, split by <br>.
                    int IndexMax = GameData.inst.m_UserPresentBoxList.getPresentList(false).Length;
                    MessageText = "新しいアイテムから順番に" + IndexMax.ToString() + "個<br>受け取ります。よろしいですか？";
                    Title = "一括受け取り確認";
                    PopupMode = CPopupMode.YES_NO;
                    ButtonOKText = "はい";
                    ButtonCancelText = "いいえ";
                    break;
                }

                // 既に表示中の場合は破棄する.
                if (m_PopupWindow != null)
                {
                    // An open popup, such as the ALLGET confirmation when the RESULT popup
                    // follows, is disposed before the field is replaced.
                    m_PopupWindow.Dispose();
                }

                // ポップアップを開く
                m_PopupWindow = new CPopupWindow((int)CGameSceneManager.EZOrder.SCENEPOPUP, Title, MessageText, GetGameObjectFactory(), PopupMode, ButtonOKText, ButtonCancelText, true, FontSize);
                // Everything else is turned off first and then only the new popup is turned on, so
                // this order of calls matters.
                ColliderControlMain(false);
                m_GameSceneManager.ColliderControlUISet(false);
                m_PopupWindow.ColliderControl(true);
                // Stored so UpdatePopupWindow knows which buttons to handle.
                m_PopupType = PopupType;
            }

            /// <summary>
            /// ポップアップウィンドウの更新
            /// </summary>
            private void UpdatePopupWindow()
            {
                // ウィンドウを更新する.
                m_PopupWindow.Update(m_GameSceneManager.GetInputState());

                switch( m_PopupType )
                {
                case EPopupType.RESULT:
                    if (m_PopupWindow.IsTappedOKButton())
                    {
                        PlayTapSE();
                        m_PopupWindow.Dispose();
                        m_PopupWindow = null;
                        // After OK the window is rebuilt in list mode from the current GameData
                        // present list, keeping the previous window's scroll position.
                        CreatePresentBoxWindow(false);
                        ColliderControlMain(true);
                        m_GameSceneManager.ColliderControlUISet(true);
                    }
                    break;

                case EPopupType.ALLGET:
                    // Cancel closes the confirmation and restores colliders without saving
                    // anything.
                    if (m_PopupWindow.IsTappedCancelButton())
                    {
                        PlaySE(GameStatus.SystemSoundID.SE_Back);
                        m_PopupWindow.Dispose();
                        m_PopupWindow = null;
                        ColliderControlMain(true);
                        m_GameSceneManager.ColliderControlUISet(true);
                    }
                    else if (m_PopupWindow.IsTappedOKButton())
                    {
                        PlayTapSE();
                        // OK starts a save of every unreceived present. The confirmation stays in
                        // m_PopupWindow, and Event handles the save first until it ends.
                        BeginSaveStatus( GameData.inst.m_UserPresentBoxList.getPresentList(false) );
                    }
                    break;
                }
            }

            /// <summary>
            /// プレゼントボックスウィンドウの作成
            /// </summary>
            private void CreatePresentBoxWindow( bool History )
            {
                // ウィンドウが作成済み
                if (m_Window != null)
                {
                    // 履歴表示ではない場合
                    if (History == false)
                    {
                        // Rebuilding in list mode keeps the scroll offset of whichever window is
                        // being replaced, including a history window when switching back; history
                        // always starts at the top.
                        m_BeginScrollY = m_Window.GetScrollY();
                    }
                    else
                    {
                        m_BeginScrollY = 0f;
                    }
                    // The old window is disposed with the sprite observer before the new one
                    // registers with it.
                    m_Window.Dispose(m_SpriteObserver);
                }
                else
                {
                    m_BeginScrollY = 0f;
                }

                m_Window = new CPresentBoxWindow(GameData.inst.m_UserPresentBoxList, History, GameData.inst.m_baseItemList, GameData.inst.m_baseCardList, 0, m_BasePos, m_BaseZ, m_BeginScrollY, m_SpriteObserver, GetGameObjectFactory());
            }

            /// <summary>
            /// 表示モードの変更
            /// </summary>
            /// <param name="GetListMode">true/取得待ちリスト</param>
            private void ChangeViewMode( bool GetListMode )
            {
                // List mode shows history, receive-all and the warning. History mode shows only
                // the list button, which shares receive-all's position (1756, 771).
                m_HistoryButton.SetShow(GetListMode);
                m_ReceiveAllButton.SetShow(GetListMode);
                m_ListButton.SetShow(!GetListMode);
                m_WarningText.SetShow(GetListMode);
                m_HistoryButton.ColliderControl(GetListMode);
                // Receive-all is touchable only in list mode and only with at least one unreceived
                // present.
                m_ReceiveAllButton.ColliderControl(GetListMode && GameData.inst.m_UserPresentBoxList.getPresentList(false).Length > 0);
                m_ListButton.ColliderControl(!GetListMode);
                // The window is rebuilt with History set to the opposite of GetListMode.
                CreatePresentBoxWindow(!GetListMode);
            }
        }
    }
}
