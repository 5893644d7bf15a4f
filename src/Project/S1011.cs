/*
 * Runs the title screen. Initialize builds the title sprites, the buttons, the ID text and the
 * title voice, and each Update then sends input through Event. Event gives exclusive priority to
 * whichever modal flow is open: cache clearing, the two-stage data takeover, or the
 * takeover-finished popup. Only when none is open does it handle the title buttons and the
 * full-screen tap that starts the game. The takeover first runs a check request, whose result
 * supplies a name and level for a confirm popup; only the confirm OK starts a second request that
 * moves the data. Each modal lives in a nullable field, and opening one turns off scene-wide
 * collision and then turns it back on for that modal only.
 */
using System.IO;
using UnityEngine;

namespace Project
{
    public partial class Scene : MonoBehaviour
    {
        /// <summary>
        /// The title scene; every sprite and modal it owns is created after construction, in
        /// Initialize or when a flow opens.
        /// </summary>
        public class S1011 : CGameScene
        {
            const int LIVE_TEST_INDEX = 1;
            /// <summary>
            /// Callback type that UpdateSaveStatus runs when a request reports SUCCEEDED;
            /// OpenConfirmPopup and FinishInheriting are the two targets passed to it.
            /// </summary>
            delegate void SucceededDelete();
            CSprite m_Background;
            CSprite m_ClearCacheButton;
            CSprite m_SupportButton;
            CSprite m_DataButton;
            CSprite m_CriwareLogo;
            CSprite m_WelmeNoLogo;
            CSprite m_StartButton;
            /// <summary>
            /// Seconds into the start button's two-second blink cycle; UpdateStartButtonMotion
            /// keeps it in the range [0, 2).
            /// </summary>
            float m_StartButtonMotionTime;
            /// <summary>
            /// Non-null exactly while the cache-clear panel is open; Event tests it to give the
            /// panel all input.
            /// </summary>
            CStartClearCache m_ClearCache;
            /// <summary>
            /// Non-null while the takeover panel is open, including while its check and move
            /// requests run on top of it.
            /// </summary>
            CStartInheriting m_Inheriting;
            CTapSprite m_ScreenTapSprite;
            SystemSound m_TitleVoice;
            /// <summary>
            /// The check-user request of the takeover, wrapped with its own error popup; on success
            /// its result supplies the name and level for the confirm popup.
            /// </summary>
            CSaveStatusAndErrorPopup<SaveStatus_TakeOver> m_PreSaveStatusAndErrorPopup;
            /// <summary>
            /// The move-user request that runs after the confirm OK; on success the takeover is
            /// finished.
            /// </summary>
            CSaveStatusAndErrorPopup<SaveStatus_TakeOver> m_SaveStatusAndErrorPopup;
            /// <summary>
            /// Popup shown after a successful takeover; while it exists it takes all input.
            /// </summary>
            CPopupWindow m_PopupWindowForFinishInheriting;
            CTextSprite m_UUIDText;
            /// <summary>
            /// Sets every sprite and modal field to null. Initialize creates the sprites, and the
            /// modal fields stay null until their flows open, because Event treats null as closed.
            /// </summary>
            public S1011(CGameSceneManager GameSceneManager)
                : base(GameSceneManager, null)
            {
                m_Background = null;
                m_ClearCacheButton = null;
                m_SupportButton = null;
                m_DataButton = null;
                m_CriwareLogo = null;
                m_WelmeNoLogo = null;
                m_StartButton = null;
                m_StartButtonMotionTime = 0f;
                m_ClearCache = null;
                m_Inheriting = null;
                m_ScreenTapSprite = null;
                m_TitleVoice = null;
                m_PreSaveStatusAndErrorPopup = null;
                m_SaveStatusAndErrorPopup = null;
                m_UUIDText = null;
                m_PopupWindowForFinishInheriting = null;

                SetLeftOffsetPos(new Vector2(-400, 0));
                SetRightOffsetPos(new Vector2(400, 0));
            }

            // 有効/無効の設定
            public override void onActiveControl(bool InputActive)
            {
            }

            // 当たり判定の設定
            public override void onColliderControl(bool InputCollider)
            {
            }

            // 破棄時処理
            public override void Dispose()
            {
            }

            // 初期化時処理
            public override void Initialize()
            {
                SaveData.Load();
                PlayBGM(GameStatus.SystemSoundID.BGM1_Title);

                // 背景
                AddAutoCtrl(m_Background = new CSprite
                (
                    GetGameObjectFactory().Create(EAssetGroup.S1000, "title"),
                    "Title",
                    Unity.Scene.Canvas.Layer1,
                    Anchor.MiddleCenter,
                    Vector2.zero,
                    0
                ));

                // キャッシュクリアボタン
                AddAutoCtrl(m_ClearCacheButton = new CSprite
                (
                    GetGameObjectFactory().Create(EAssetGroup.DefaultSet, "home_btn_cache"),
                    "CacheClearButton",
                    Unity.Scene.Canvas.Layer1,
                    Anchor.TopLeft,
                    new Vector2(135, 79),
                    91
                ));
                // Only the three buttons and the full-screen tap sprite get this call; the logos
                // and the start label do not.
                m_ClearCacheButton.AutoInitSetInput(true);
                // The cache and support buttons are based on m_LeftBasePos, while the data button
                // uses m_BasePos.
                m_ClearCacheButton.SetBasePos(m_LeftBasePos);

                // サポートボタン
                AddAutoCtrl(m_SupportButton = new CSprite
                (
                    GetGameObjectFactory().Create(EAssetGroup.DefaultSet, "home_btn_support"),
                    "SupportButton",
                    Unity.Scene.Canvas.Layer1,
                    Anchor.TopLeft,
                    new Vector2(376, 79),
                    91
                ));
                m_SupportButton.AutoInitSetInput(true);
                m_SupportButton.SetBasePos(m_LeftBasePos);

                // 引継ぎデータボタン
                AddAutoCtrl(m_DataButton = new CSprite
                (
                    GetGameObjectFactory().Create(EAssetGroup.DefaultSet, "home_btn_data"),
                    "DataButton",
                    Unity.Scene.Canvas.Layer1,
                    Anchor.TopLeft,
                    new Vector2(1834, 101),
                    91
                ));
                m_DataButton.AutoInitSetInput(true);
                m_DataButton.SetBasePos(m_BasePos);

                // CRIWARE
                AddAutoCtrl(m_CriwareLogo = new CSprite
                (
                    GetGameObjectFactory().Create(EAssetGroup.DefaultSet, "home_logo_criware"),
                    "CRIWARELogo",
                    Unity.Scene.Canvas.Layer1,
                    Anchor.TopLeft,
                    new Vector2(61, 1019),
                    91
                ));

                // WelmeNo
                AddAutoCtrl(m_WelmeNoLogo = new CSprite
                (
                    GetGameObjectFactory().Create(EAssetGroup.DefaultSet, "home_logo_welmeno"),
                    "WelmeNoLogo",
                    Unity.Scene.Canvas.Layer1,
                    Anchor.TopLeft,
                    new Vector2(284, 1019),
                    91
                ));

                // スタートボタン
                AddAutoCtrl(m_StartButton = new CSprite
                (
                    GetGameObjectFactory().Create(EAssetGroup.DefaultSet, "home_btn_touch"),
                    "StartButton",
                    Unity.Scene.Canvas.Layer1,
                    Anchor.TopLeft,
                    new Vector2(960, 1019),
                    91
                ));

                // 画面全体をタップするためのスプライト
                AddAutoCtrl(m_ScreenTapSprite = new CTapSprite(GetViewSize(), Anchor.MiddleCenter, 90, GetGameObjectFactory()));
                // The full-screen tap sprite sits at Z 90, one below the 91 used by the buttons
                // and logos.
                m_ScreenTapSprite.AutoInitSetInput(true);

                // voiceボタン
                GameStatus.BaseSystemSound title_se = GameData.inst.m_systemSoundList.getScene(GameStatus.SystemSoundType.TitleCall);
                // The title-call sound is looked up by scene type in the system sound list, and
                // its ID is used to build a player that is kept in a field and played at the end
                // of Initialize.
                m_TitleVoice = CreateSoundPlayer((GameStatus.SystemSoundID)title_se.m_id, false, false);

                // The same observer is handed to the full-screen tap sprite below, and later to
                // the cache and takeover panels when they open.
                m_SpriteObserver.Add(m_ClearCacheButton);
                m_SpriteObserver.Add(m_SupportButton);
                m_SpriteObserver.Add(m_DataButton);
                m_SpriteObserver.Add(m_CriwareLogo);
                m_SpriteObserver.Add(m_WelmeNoLogo);
                m_SpriteObserver.Add(m_StartButton);
                m_ScreenTapSprite.SetSpriteObserver(m_SpriteObserver);

                // UUID
                AddAutoCtrl(m_UUIDText = GetGameObjectFactory().CreateTextSpriteRegular("IDText", Vector2.zero, 91, 28, new Vector2(1000, 28)));
                m_UUIDText.SetColor(Color.black);
                m_UUIDText.SetTextAlignment(TextAnchor.MiddleRight, false);
                m_UUIDText.SetPos(new Vector2(909, 16));
                // UpdateUUID runs again after the takeover-finished popup is dismissed, so the
                // text then reflects the newly stored data.
                UpdateUUID();

                m_TitleVoice.Play();
            }

            // 更新処理
            public override void Update()
            {
                // While the scene is inactive or its collision is off, no input is read at all.
                if (m_Active == false || m_Collider == false)
                {
                    return;
                }

                Event();
            }

            // イベント
            private void Event()
            {
                // キャッシュクリア
                if (m_ClearCache != null)
                {
                    // The modal checks run in a fixed order and each one returns. As a result,
                    // while any modal is open, none of the title buttons or the full-screen tap
                    // are read.
                    UpdateClearCache();
                    return;
                }

                // PreSaveStatus
                if (m_PreSaveStatusAndErrorPopup != null)
                {
                    // On success, OpenConfirmPopup reads the found user and closes this request.
                    // On cancel or reboot, UpdateSaveStatus clears the field through the ref
                    // parameter.
                    UpdateSaveStatus(ref m_PreSaveStatusAndErrorPopup, OpenConfirmPopup);
                    // This runs on every frame the branch is taken, including the frame on which
                    // the request closes itself, so the takeover panel regains collision once the
                    // request is gone.
                    SetColliderControlFromScene(true, m_Inheriting);
                    return;
                }

                // SaveStatus
                if (m_SaveStatusAndErrorPopup != null)
                {
                    UpdateSaveStatus(ref m_SaveStatusAndErrorPopup, FinishInheriting);
                    // On success FinishInheriting has already closed the takeover panel. The panel
                    // gets its collision back here only when the move request ended some other
                    // way, such as a cancel, and the panel is still open.
                    if (m_SaveStatusAndErrorPopup == null && m_Inheriting != null)
                    {
                        SetColliderControlFromScene(true, m_Inheriting);
                    }
                    return;
                }

                // 引き継ぎ
                if (m_Inheriting != null)
                {
                    UpdateInheriting();
                    return;
                }

                // 引き継ぎ完了ポップアップ
                if (m_PopupWindowForFinishInheriting != null)
                {
                    UpdateFinishedPopup();
                    return;
                }

                // The three button checks are not chained with else, and the start motion and
                // full-screen tap are still processed after them on the same frame.
                if (m_ClearCacheButton.IsTapped() == true)
                {
                    PlayTapSE();
                    OpenClearCache();
                }

                if (m_SupportButton.IsTapped() == true)
                {
                    PlayTapSE();
                    // Opens the support form in the external browser; the scene itself stays as it
                    // is.
                    Application.OpenURL("https://ws.formzu.net/dist/S00000000/");
                }

                if (m_DataButton.IsTapped() == true)
                {
                    PlayTapSE();
                    OpenInheriting();
                }

                // Runs only when no modal is open, because the modal branches return earlier, so
                // the blink pauses while a modal is shown.
                UpdateStartButtonMotion();

                if (m_ScreenTapSprite.IsTapped() == true)
                {
                    // The start sound player is local to this call and is not stored.
                    SystemSound voice = CreateSoundPlayer(GameStatus.SystemSoundID.SE_GameStart, false, false);
                    voice.Play();

                    StopBGM();
                    // Passes "S9030" as the next scene name; the loading scene special-cases that
                    // name when choosing where to go after its download.
                    m_GameSceneManager.BeginTransition(new S1041(m_GameSceneManager, "S9030"), ESceneTransitionType.FADEOUTIN);
                }
            }

            // キャッシュクリアを開始
            private void OpenClearCache()
            {
                // Any earlier panel is deleted first, so reopening never leaves two panels
                // registered.
                CloseClearCache();
                AddAutoCtrl(m_ClearCache = new CStartClearCache(240, new CSpriteBasePos(), new CSpriteBaseZ(), m_SpriteObserver, GetGameObjectFactory()));
                m_ClearCache.AutoInitSetInput(true);
                // The order matters here: all scene collision is turned off, then only the new
                // panel's collision is turned back on. Reversing the two calls would leave the
                // panel unable to take taps.
                SetColliderControlFromScene(false);
                SetColliderControlFromScene(true, m_ClearCache);
            }

            // キャッシュクリアを終了
            private void CloseClearCache()
            {
                // The field is passed by ref so the helper can clear it, and Event tests that
                // field for null to decide whether the panel is still open.
                DelAutoCtrl(ref m_ClearCache);
            }

            // キャッシュクリア更新
            private void UpdateClearCache()
            {
                // The panel is updated with this frame's input before its buttons are queried.
                m_ClearCache.Update(m_GameSceneManager.GetInputState());

                // [キャッシュクリア]
                if (m_ClearCache.IsTappedConfirmOKButton() == true)
                {
                    // The else chain handles at most one button per frame. OK switches the panel
                    // to its progress view without closing it.
                    PlayTapSE();
                    m_ClearCache.OpenProgressView();
                }
                else
                // [キャンセル]
                if (m_ClearCache.IsTappedCancelButton() == true)
                {
                    PlayCancelSE();
                    // Cancel removes the panel and restores collision for the whole scene.
                    CloseClearCache();
                    SetColliderControlFromScene(true);
                }
                else
                // [x]
                if (m_ClearCache.IsTappedProgressViewCloseButton() == true)
                {
                    // The progress view's close button leads on to the result popup, and the panel
                    // stays open.
                    PlayCancelSE();
                    m_ClearCache.OpenResultPopup();
                }
            }

            /// <summary>
            /// キャンセル時SE再生
            /// </summary>
            private void PlayCancelSE()
            {
                // Plays the back sound through the shared system sound list.
                GameData.inst.m_systemSoundList.getID(GameStatus.SystemSoundID.SE_Back).play(true);
            }

            /// <summary>
            /// メインボタンタップ時SE再生
            /// </summary>
            private void PlayTapSE()
            {
                GameData.inst.m_systemSoundList.getID(GameStatus.SystemSoundID.SE_Main_Button).play(true);
            }


            // 引き継ぎを開始
            private void OpenInheriting()
            {
                // Follows the same open pattern as OpenClearCache: delete any old panel, create a
                // new one, then enable collision on it alone.
                CloseInheriting();
                AddAutoCtrl(m_Inheriting = new CStartInheriting(240, new CSpriteBasePos(), new CSpriteBaseZ(), m_SpriteObserver, GetGameObjectFactory()));
                m_Inheriting.AutoInitSetInput(true);
                SetColliderControlFromScene(false);
                SetColliderControlFromScene(true, m_Inheriting);
            }

            // 引き継ぎを終了
            private void CloseInheriting()
            {
                DelAutoCtrl(ref m_Inheriting);
            }

            // 引き継ぎ更新
            private void UpdateInheriting()
            {
                m_Inheriting.Update(m_GameSceneManager.GetInputState());

                // [引き継ぎ実行]
                if (m_Inheriting.IsTappedStartButton() == true)
                {
                    PlayTapSE();
                    // The start button reads the code and password from the panel and starts only
                    // the check request; no data moves yet.
                    string takeOverCode = m_Inheriting.GetTakeOverCode();
                    string password = m_Inheriting.GetPasswordText();
                    BeginPreSaveStatus(takeOverCode, password);
                }
                else
                // [OKボタン]
                if (m_Inheriting.IsTappedConfirmOKButton() == true)
                {
                    PlayTapSE();
                    // The confirm OK reads the code and password from the panel again, drops any
                    // leftover check request, and starts the move request.
                    string takeOverCode = m_Inheriting.GetTakeOverCode();
                    string password = m_Inheriting.GetPasswordText();
                    ClosePreSaveStatus();
                    BeginSaveStatus(takeOverCode, password);
                }
                else
                // [キャンセル]
                if (m_Inheriting.IsTappedCancelButton() == true)
                {
                    PlayCancelSE();
                    // Cancel closes the takeover panel and restores scene-wide collision.
                    CloseInheriting();
                    SetColliderControlFromScene(true);
                }
            }

            // 引き継ぎ確認ポップアップを開く
            private void OpenConfirmPopup()
            {
                // The name and level must be read before ClosePreSaveStatus, because closing the
                // request clears the field they are read from.
                GameStatus.UserCommon user_data = m_PreSaveStatusAndErrorPopup.GetSaveStatus().GetResultUserData();
                string name = user_data.m_name;
                int lv = user_data.m_lv;
                ClosePreSaveStatus();

                // The confirm popup's OK button is then seen by UpdateInheriting, which starts
                // BeginSaveStatus.
                m_Inheriting.OpenConfirmPopup(name, lv);
                SetColliderControlFromScene(true, m_Inheriting);
            }

            // 引き継ぎ完了
            private void FinishInheriting()
            {
                // Closing the takeover panel here is what keeps Event's SaveStatus branch from
                // re-enabling its collision afterwards.
                CloseSaveStatus();
                CloseInheriting();
                OpenFinishedPopup();
            }

            // 引き継ぎ完了ポップアップを開く
            private void OpenFinishedPopup()
            {
                CloseFinishedPopup();
                // An OK-only popup; the same string is passed as both text arguments.
                AddAutoCtrl(m_PopupWindowForFinishInheriting = new CPopupWindow(100, "引継ぎを完了しました", "引継ぎを完了しました", GetGameObjectFactory(), CPopupMode.OK));
                m_PopupWindowForFinishInheriting.AutoInitSetInput(true);
                SetColliderControlFromScene(false);
                SetColliderControlFromScene(true, m_PopupWindowForFinishInheriting);
            }

            // 引き継ぎ完了ポップアップ更新
            private void UpdateFinishedPopup()
            {
                m_PopupWindowForFinishInheriting.Update(m_GameSceneManager.GetInputState());
                // [OK]
                if (m_PopupWindowForFinishInheriting.IsTappedOKButton() == true)
                {
                    PlayTapSE();
                    // Dismissing the popup restores scene-wide collision and refreshes the shown
                    // ID, since the takeover may have changed it.
                    CloseFinishedPopup();
                    SetColliderControlFromScene(true);
                    UpdateUUID();
                    return;
                }
            }

            // 引き継ぎ完了ポップアップを閉じる
            private void CloseFinishedPopup()
            {
                if (m_PopupWindowForFinishInheriting == null)
                {
                    return;
                }
                DelAutoCtrl(ref m_PopupWindowForFinishInheriting);
            }

            // PreSaveStatus開始
            private void BeginPreSaveStatus(string TakeOverCode, string Password)
            {
                ClosePreSaveStatus();
                // The check request is started at once with Start and then wrapped in a popup that
                // reports its progress and errors.
                AddAutoCtrl(m_PreSaveStatusAndErrorPopup = new CSaveStatusAndErrorPopup<SaveStatus_TakeOver>
                (
                    SaveStatus_TakeOver.SetupInit_CheckUser(TakeOverCode, Password).Start() as SaveStatus_TakeOver,
                    GetGameObjectFactory()
                ));
                m_PreSaveStatusAndErrorPopup.AutoInitSetInput(true);
                // Scene collision is turned off without enabling anything in its place. The
                // request's error popup regains collision on OPENPOPUP, and Event re-enables the
                // takeover panel each frame.
                SetColliderControlFromScene(false);
            }

            // SaveStatus開始
            private void BeginSaveStatus(string TakeOverCode, string Password)
            {
                // Both request slots are cleared before the move request starts, so only one
                // request is ever active.
                ClosePreSaveStatus();
                CloseSaveStatus();
                AddAutoCtrl(m_SaveStatusAndErrorPopup = new CSaveStatusAndErrorPopup<SaveStatus_TakeOver>
                (
                    SaveStatus_TakeOver.SetupInit_MoveUser(TakeOverCode, Password).Start() as SaveStatus_TakeOver,
                    GetGameObjectFactory()
                ));
                m_SaveStatusAndErrorPopup.AutoInitSetInput(true);
                SetColliderControlFromScene(false);
            }

            // SaveStatus更新
            private void UpdateSaveStatus(ref CSaveStatusAndErrorPopup<SaveStatus_TakeOver> saveStatus, SucceededDelete dg)
            {
                // Because saveStatus is a ref to the caller's field, the deletions below clear
                // m_PreSaveStatusAndErrorPopup or m_SaveStatusAndErrorPopup directly.
                ESaveStatusAndErrorPopupStatus result = saveStatus.Update(m_GameSceneManager.GetInputState());

                switch (result)
                {
                    case ESaveStatusAndErrorPopupStatus.UPDATING:
                        break;
                    case ESaveStatusAndErrorPopupStatus.SUCCEEDED:
                        // Runs OpenConfirmPopup for the check request, or FinishInheriting for the
                        // move request.
                        dg();
                        break;
                    case ESaveStatusAndErrorPopupStatus.OPENPOPUP:
                        // When an error popup opens, collision is turned on for it so it can be
                        // answered.
                        SetColliderControlFromScene(true, saveStatus);
                        break;
                    case ESaveStatusAndErrorPopupStatus.DOPOPUP:
                        break;
                    case ESaveStatusAndErrorPopupStatus.CANCEL:
                        DelAutoCtrl(ref saveStatus);
                        break;
                    case ESaveStatusAndErrorPopupStatus.REBOOT:
                        DelAutoCtrl(ref saveStatus);
                        // A reboot deletes the request and moves to a fresh title scene through a
                        // fade.
                        m_GameSceneManager.BeginTransition(new S1011(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
                        break;
                }
            }

            // PreSaveStatus終了
            private void ClosePreSaveStatus()
            {
                DelAutoCtrl(ref m_PreSaveStatusAndErrorPopup);
            }

            // SaveStatus終了
            private void CloseSaveStatus()
            {
                DelAutoCtrl(ref m_SaveStatusAndErrorPopup);
            }

            // スタートボタンモーション更新
            private void UpdateStartButtonMotion()
            {
                // Time is added each frame, and the loop subtracts two seconds per pass so even a
                // long frame wraps correctly. For example, 1.9 plus 0.3 gives 2.2, which wraps to
                // 0.2.
                m_StartButtonMotionTime += Time.deltaTime;

                while (m_StartButtonMotionTime >= 2f)
                {
                    m_StartButtonMotionTime -= 2f;
                }

                const float fade_time = 1f;

                // The first second fades the button out and the second second fades it back in. At
                // 0.25 s alpha is 0.75, and at 1.5 s end_t is 0.5, so alpha is 0.5.
                if (m_StartButtonMotionTime < fade_time)
                {
                    float motion_t = m_StartButtonMotionTime / fade_time;

                    m_StartButton.SetAlpha(1f - motion_t);
                }
                else
                {
                    float end_t = (m_StartButtonMotionTime - fade_time) / fade_time;

                    m_StartButton.SetAlpha(end_t);
                }
            }

            // UUID更新
            void UpdateUUID()
            {
                string uuid_txt = null;
                // The ID is shown only when LoadUUID returns true; otherwise the text is set to an
                // empty string.
                if (SaveData.LoadUUID() == true)
                {
                    uuid_txt = SaveData.m_uuid;
                }
                else
                {
                    uuid_txt = string.Empty;
                }

                m_UUIDText.SetText(string.Format("{0}", uuid_txt));
            }

        } // class S1011
    } // class Scene
} // namespace Project
