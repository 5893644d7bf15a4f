/*
 * Runs the live rhythm-play screen and its practice variants: a tutorial, a timing adjustment,
 * viewing without judging, and normal play. A constructor stores the song and unit and calls Init,
 * which writes the play mode into the static Live.LiveCommon that every later step reads.
 * Initialize builds lanes, cards, sound, touch and either a 2D background or a LivePlayer that
 * starts loading. Each frame Update picks a handler by mode while m_Collider is true, or serves
 * whichever overlay window is open while it is false. Dispose tears the UI and the shared Live
 * statics down again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameStatus;
using UnityEngine;

namespace Project
{
    public partial class Scene : MonoBehaviour
    {
        /// <summary>
        /// ライブ画面
        /// </summary>
        public partial class S1511 : CGameScene, Live.AsteriskControl.AsteriskImpl, Live.ComboControl.ComboImpl
        {
            private const int PRACTICE_COUNT = 2;
            /// <summary>
            /// Chooses the lane count, note display time, note file and the m_mode entry of the
            /// song; constructors without a difficulty argument use easy.
            /// </summary>
            private GameStatus.Difficulty m_difficulty;
            /// <summary>
            /// 曲の時間、GetDeltaTimeで進める
            /// </summary>
            private double m_time;
            /// <summary>
            /// Created by CreateStopButton in every mode except Appreciation; CheckMenuButton and
            /// EventAdjustment use it without a null check because they only run in modes that
            /// created it.
            /// </summary>
            private Live.LiveButton m_stopButton;
            /// <summary>
            /// Pause menu; while it is non-null and m_Collider is false, Update sends each frame to
            /// EventMenu.
            /// </summary>
            private Live.LiveMenu m_LiveMenu = null;
            /// <summary>
            /// Update calls UpdateEvent on this every active frame, so Initialize must have created
            /// it before the first Update.
            /// </summary>
            private Live.TouchControl m_touchControl = null;

            /// <summary>
            /// Index into Scene.m_GameData.m_userUnitList for cards, team ID and sound; stays 0
            /// with the adjustment constructor, which never reads it.
            /// </summary>
            private int m_unitIndex;
            /// <summary>
            /// 楽曲ＩＤ
            /// </summary>
            private uint m_musicID;
            /// <summary>
            /// リズムプレイヤー
            /// </summary>
            private LivePlayer player = null;
            /// <summary>
            /// ゲームオーバーウインドウ
            /// </summary>
            private Live.GameOverWindow m_gameOverWindow;
            /// <summary>
            /// メッセージウインドウ
            /// </summary>
            private Live.LiveMessageWindow m_messageWindow = null;
            /// <summary>
            /// 再開カウントダウン
            /// </summary>
            private Live.LiveRestartCountDown m_restaratCountDown = null;
            /// <summary>
            /// メッセージテキスト
            /// </summary>
            private Live.MessageText m_messageText = null;
            /// <summary>
            /// ライブスタート演出
            /// </summary>
            private Live.LiveStartControl m_liveStartControl = null;
            /// <summary>
            /// ライブコンティニュー
            /// </summary>
            private SaveStatus_LiveContinue m_liveContinue;
            /// <summary>
            /// ライブ鑑賞の楽曲の代理人
            /// </summary>
            private UserMusicGuestList.UserMusicGuest m_userMusicGuest;

            #region [チュートリアル]

            /// <summary>
            /// EventAdjustment also reuses this field, moving from MESSAGE to MANUAL once the
            /// instruction text ends.
            /// </summary>
            private TutorialState m_tutorialState;
            /// <summary>
            /// Set to -1 just before NextTutorialMessage is first called in the tutorial branch of
            /// Initialize.
            /// </summary>
            private int m_tutorialIndex;
            private int m_tutorialCount;


            #endregion

            #region [タイミング調整]

            /// <summary>
            /// 補正値の時間
            /// </summary>
            private float m_adjustmentTime;
            /// <summary>
            /// 記録されたリスト
            /// </summary>
            private List<float> m_adjustmentList;

            #endregion

            /// <summary>
            /// None after Init; OnRetire sets Retire so Update waits for the voice, and RetireEnd
            /// stops that wait from firing twice.
            /// </summary>
            private LiveState m_liveState;
            /// <summary>
            /// タイミング調整確認窓
            /// </summary>
            private Live.AdjustmentConfirmWindow m_adjustmentConfirmWindow;

            /// <summary>
            /// プレイヤーの初期化終了したか
            /// </summary>
            bool isPlayerInitEnd = false;
            /// <summary>
            /// フェード値
            /// </summary>
            float m_nowFadeValue = 0;

            /// <summary>
            /// Full play constructor; it is the only one that passes
            /// LoadStatus_SceneSetCard.SetupInit() to the base instead of null.
            /// </summary>
            public S1511(CGameSceneManager GameSceneManager,
                uint musicID, Difficulty DifficultyLevel, int unitIndex, UserMusicGuestList.UserMusicGuest userMusicGuest, Live.PlayMode playMode)
                : base(GameSceneManager, LoadStatus_SceneSetCard.SetupInit(), null)
            {
                m_musicID = musicID;
                m_unitIndex = unitIndex;

                Init(playMode, DifficultyLevel, userMusicGuest);
            }

            /// <summary>
            /// Variant without difficulty or guest, so Init uses easy and no friend card.
            /// </summary>
            public S1511(CGameSceneManager GameSceneManager, uint musicID, int unitIndex, Live.PlayMode playMode)
                : base(GameSceneManager, null, null)
            {
                m_musicID = musicID;
                m_unitIndex = unitIndex;

                Init(playMode, Difficulty.easy, null);
            }

            /// <summary>
            /// Timing adjustment constructor; song ID and unit index keep their default 0.
            /// </summary>
            public S1511(CGameSceneManager GameSceneManager)
                : base(GameSceneManager, null, null)
            {
                Init(Live.PlayMode.Adjustment, Difficulty.easy, null);
            }

            /// <summary>
            /// A 3D quality setting of 3 selects the 2D stage; Initialize then passes false as
            /// LivePlayer's third argument instead of true.
            /// </summary>
            bool is2DMode
            {
                get
                {
                    return (SaveData.m_3dQualitySetting == 3);
                }
            }

            /// <summary>
            /// The play mode goes into the static Live.LiveCommon.livePlayMode, not a field, so it
            /// stays in force for every Live helper until another scene overwrites it.
            /// </summary>
            void Init(
                Live.PlayMode playMode, Difficulty difficulty, UserMusicGuestList.UserMusicGuest userMusicGuest)
            {
                m_difficulty = difficulty;
                Live.LiveCommon.livePlayMode = playMode;
                m_userMusicGuest = userMusicGuest;

                m_liveState = LiveState.None;
                m_time = 0;

                m_stopButton = null;
                m_LiveMenu = null;
                m_touchControl = null;
            }

            /// <summary>
            /// Forwards the base m_Active flag, not the InputActive argument, to the stop button,
            /// the menu and LiveCommon.
            /// </summary>
            public override void onActiveControl(bool InputActive)
            {
                if (m_stopButton != null)
                {
                    m_stopButton.ActiveControl(m_Active);
                }
                if (m_LiveMenu != null)
                {
                    m_LiveMenu.ActiveControl(m_Active);
                }
                Live.LiveCommon.ActiveControl(m_Active);
            }

            /// <summary>
            /// Forwards the base m_Collider flag, not the argument, to every window that exists at
            /// the moment.
            /// </summary>
            public override void onColliderControl(bool InputCollider)
            {

                if (m_stopButton != null)
                {
                    m_stopButton.SetTouchEnabled(m_Collider);
                }
                if (m_messageWindow != null)
                {
                    m_messageWindow.SetTouchEnabled(m_Collider);
                }
                if (m_gameOverWindow != null)
                {
                    m_gameOverWindow.SetTouchEnabled(m_Collider);
                }
                if (m_adjustmentConfirmWindow != null)
                {
                    m_adjustmentConfirmWindow.SetTouchEnabled(m_Collider);
                }
                if (m_LiveMenu != null)
                {
                    m_LiveMenu.SetTouchEnabled(m_Collider);
                }
            }

            /// <summary>
            /// 全ての処理を止める
            /// </summary>
            /// <param name="isEnabled"></param>
            void Enabled(bool isEnabled)
            {
                // Initialize calls this with false, switching off the first InputEx and Common
                // components found and every SystemSound.
                FindObjectOfType<InputEx>().enabled = isEnabled;
                FindObjectOfType<Common>().enabled = isEnabled;
                SystemSound[] ss = FindObjectsOfType<SystemSound>();
                foreach (var s in ss)
                {
                    s.enabled = isEnabled;
                }
            }

            /// <summary>
            /// Shows again the Layer1C canvas that Initialize hid, then frees each window, the
            /// static LiveCommon and SoundControl state, the player and the live assets.
            /// </summary>
            public override void Dispose()
            {
                Project.Unity.Scene.Canvas.Layer1C.ActiveControl(true);

                if (m_stopButton != null)
                {
                    m_stopButton.Dispose();
                    m_stopButton = null;
                }
                if (m_LiveMenu != null)
                {
                    m_LiveMenu.Dispose();
                    m_LiveMenu = null;
                }
                if (m_messageText != null)
                {
                    m_messageText.Dispose();
                    m_messageText = null;
                }
                if (m_gameOverWindow != null)
                {
                    m_gameOverWindow.Dispose();
                    m_gameOverWindow = null;
                }
                if (m_adjustmentConfirmWindow != null)
                {
                    m_adjustmentConfirmWindow.Dispose();
                    m_adjustmentConfirmWindow = null;
                }
                if (m_messageWindow != null)
                {
                    m_messageWindow.Dispose();
                    m_messageWindow = null;
                }
                if (m_restaratCountDown != null)
                {
                    m_restaratCountDown.Dispose();
                    m_restaratCountDown = null;
                }
                if (m_liveStartControl != null)
                {
                    m_liveStartControl.Dispose();
                    m_liveStartControl = null;
                }
                if (m_touchControl != null)
                {
                    m_touchControl.Dispose();
                    m_touchControl = null;
                }
                Live.LiveCommon.Dispose();
                Live.SoundControl.Dispose();
                if (player != null)
                {
                    player.Remove();
                    player = null;
                }
                Live.GraphicsControl.DisposeLiveAsset();

                // Unloading after every reference above is nulled lets these assets be freed in
                // the same call.
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }

            /// <summary>
            /// Started as a coroutine once the start effect ends; the player begins only after the
            /// asset unload and collection finish.
            /// </summary>
            IEnumerator Play()
            {
                yield return Unload();
                player.Play();
            }

            IEnumerator Unload()
            {
                // Yielding on the unload operation makes a caller that yields on Unload wait until
                // it is done.
                yield return Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }

            public override void Initialize()
            {
                // Clears caches and hides the shared canvases and input before building the live
                // objects.
                GetGameObjectFactory().ClearAllCache();

                m_GameSceneManager.ReleaseUISet();

                Project.Unity.Scene.Canvas.Layer1C.ActiveControl(false);
                Project.Unity.Scene.Canvas.Overlay.ActiveControl(false);

                TapParticle.DisposeAll();

                Enabled(false);

                // Timing adjustment builds its own single-lane setup and skips all song, card and
                // player work below.
                if (Live.LiveCommon.livePlayMode == Live.PlayMode.Adjustment)
                {
                    InitAdjustment();
                    return;
                }
                //列の初期化
                Live.LiveCommon.InitArraySize(Live.LiveCommon.DifficultyToLineNumber(m_difficulty));
                // Lane arrays were sized from the difficulty on the line before.
                Live.LiveCommon.InitDispShowTime(m_difficulty);

                //カードの出力順番を変更する
                GameStatus.UserCard[] card = new GameStatus.UserCard[5];
                // Reorders the unit's first five cards: walking i from 4 down to 0, odd slots fill
                // from the front and even slots from the back, so cards c0..c4 become [c3, c1, c0,
                // c2, c4]; the list needs at least five entries.
                int front = 0;
                int back = card.Length - 1;
                for (int i = card.Length - 1; -1 < i; i--)
                {
                    if (i % 2 == 0)
                    {
                        card[back] = Scene.m_GameData.m_userUnitList[m_unitIndex].m_UserCardList[i];
                        back--;
                    }
                    else
                    {
                        card[front] = Scene.m_GameData.m_userUnitList[m_unitIndex].m_UserCardList[i];
                        front++;
                    }
                }

                // Song record supplying the unit and attribute rates, the note mode for the
                // difficulty and the resources for the start effect.
                GameStatus.BaseMusicIDList.BaseMusicID res = GameData.inst.m_baseMusicIDList.getMusicID(m_musicID);
                //要員の初期化
                {
                    GameStatus.FriendCommon fc = null;
                    if (m_userMusicGuest != null)
                    {
                        fc = m_userMusicGuest.m_friend;
                    }
                    // The unit rate is looked up by the team ID of the selected unit.
                    float unitRate = res.m_info.GetUnitRate()[Scene.m_GameData.m_userUnitList[m_unitIndex].getTeamID()];
                    Live.LiveCommon.Init(GetGameObjectFactory(), card, unitRate, res.m_info.GetAttrRate(), res.m_info.m_mode[(int)m_difficulty], fc, m_difficulty);

                    // The scene implements the asterisk and combo callback interfaces, so it
                    // registers itself with LiveCommon here.
                    Live.LiveCommon.SetAsteriskListener(this);
                    Live.LiveCommon.SetComboListener(this);
                    Live.SkillManager.GetInstance().SetOnSkillCutin(OnSkillCutin);//スキルカットインを行う場合のみ使う
                }
                // Sound gets the unit's card list in its stored order, not the reordered array.
                Live.SoundControl.Init(Scene.m_GameData.m_userUnitList[m_unitIndex].m_UserCardList);
                m_touchControl = Live.TouchControl.Init();
                // grpLive is read only after LiveCommon.Init above, so this parenting must follow
                // it.
                m_touchControl.gameObject.transform.SetParent(Live.LiveCommon.grpLive.transform);
                // Appreciation gets no stop button; taps there are handled in Event instead.
                if (Live.LiveCommon.livePlayMode != Live.PlayMode.Appreciation)
                {
                    CreateStopButton();
                }

                // The unload runs in the background; Initialize does not wait for it.
                Unity.StartCoroutine(Unload());

                // The tutorial branch creates no LivePlayer, so player stays null; Update sends
                // this mode to EventTutorial, never to Event.
                if (Live.LiveCommon.livePlayMode == Live.PlayMode.Tutorial)
                {
                    //2d背景を作る
                    Live.LiveCommon.Create2DBG("bg_001office1");

                    //メッセージテキストの取得・位置調整
                    m_messageText = Live.MessageText.Create(Unity.FontRegular);
                    // Text placed near the top left of the screen.
                    m_messageText.SetPos(new Vector3(-450f, 385f, 0f));

                    m_tutorialIndex = -1;
                    NextTutorialMessage();

                    StopBGM();
                }
                else
                {
                    //カットイン画像の取得を行わないと、ChangeImageDataがエラーを吐きます。
                    if (Live.LiveCommon.livePlayMode != Live.PlayMode.Appreciation)
                    {
                        // Appreciation skips the skill name cut-in setup.
                        Live.SkillManager.GetInstance().InitSkillNameCutin(Unity.FontRegular);
                    }
                    //音楽のリズム取得
                    Live.LiveCommon.InitRhythm("Live/" + GameStatus.MusicInfo.getMusicNoteFile(m_musicID, m_difficulty));

                    //ずれ補正
                    m_adjustmentTime = Convert.ToSingle(Math.Round((double)GameStatus.MusicInfo.getMusicNoteFrame(m_musicID) / (double)Application.targetFrameRate, 2));
                    //セーブデータ
                    m_adjustmentTime += SaveData.m_LiveAdjustment;
                    // The 2D stage and its cut-ins are used only outside Appreciation;
                    // Appreciation always takes the 3D player.
                    if (is2DMode && Live.LiveCommon.livePlayMode != Live.PlayMode.Appreciation)
                    {
                        //2d背景を作る
                        Live.LiveCommon.Create2DBG("BG_012LiveStage");
                        //カットイン生成。2Dモードでカットインが無いのは体験モードだけで、評価モードと一般モードには必要
                        Live.SkillManager.GetInstance().InitSkillCutin2d(card);

                        player = new LivePlayer(m_musicID, m_unitIndex, false);
                    }
                    else
                    {
                        player = new LivePlayer(m_musicID, m_unitIndex, true);
                    }

                    // The player loads its data from the live asset root.
                    player.SetDataRootPath(AssetPath.getAbsolutePath(string.Empty, AssetPath.Type.Live, AssetPath.FileType.None));
                    // Loading continues over later frames; Event waits for the player to reach
                    // PLAYWAIT.
                    player.LoadStart();

                    //UIフェードアウト
                    FadeUI(0);

                    // Built last; Event drives it until Update reports it finished.
                    m_liveStartControl = new Live.LiveStartControl(res.m_res, Unity.FontRegular);
                }
            }

            void CreateStopButton()
            {
                // Placed at top-left coordinates (1801, 9) under the system group, above the
                // lanes.
                m_stopButton = Live.LiveButton.Create("main_btn_stop");
                m_stopButton.SetName("StopButton");
                m_stopButton.SetParent(Live.LiveCommon.grpSystem);
                m_stopButton.SetPos(m_stopButton.ToLeftTop(1801.0f, 9.0f, 0.0f));
            }

            /// <summary>
            /// タイミング調整を初期化します。
            /// </summary>
            private void InitAdjustment()
            {
                // Every recorded value goes into this list, which CalcAdjustment averages.
                m_adjustmentList = new List<float>();
                // One lane only; LoadBmseAdjustment moves every note to lane 0 to match.
                Live.LiveCommon.InitArraySize(1);
                Live.LiveCommon.InitDispShowTime(m_difficulty);
                Live.LiveCommon.InitAdjustment(GetGameObjectFactory());

                // No cards are passed, as this mode has no unit.
                Live.SoundControl.Init(null);

                m_touchControl = Live.TouchControl.Init();
                m_touchControl.gameObject.transform.SetParent(Live.LiveCommon.grpLive.transform);

                CreateStopButton();

                Live.LiveCommon.Create2DBG("bg_001office1");

                // Created after the background so it can overlay it.
                Live.LiveCommon.CreateMask(GetGameObjectFactory());

                m_messageText = Live.MessageText.Create("音に合わせてタイミングよくタップしてください。", Unity.FontRegular);
                m_messageText.SetPos(new Vector3(-450f, 458f, 0f));

                // Notes load first; the BGM is created here and started later by EventAdjustment
                // when the text ends.
                LoadBmseAdjustment();
                Live.SoundControl.CreateBGM(SystemSoundID.Tap_Adjustment);
            }

            /// <summary>
            /// タイミング調整で使う専用のBMSEデータを読み込みます。
            /// </summary>
            private void LoadBmseAdjustment()
            {
                // Each note is forced to lane 0 and gets OnAdjustment as its callback before the
                // array is given to LiveCommon.
                Live.RhythmData[] adjustment = Live.BMSE.load("etc/Tap_Adjustment.bin");
                for (int i = 0; i < adjustment.Length; i++)
                {
                    adjustment[i].m_line1 = 0;
                    adjustment[i].m_line2 = 0;
                    adjustment[i].SetOnAdjustment(OnAdjustment);
                }
                Live.LiveCommon.SetRhythm(adjustment);
            }

            /// <summary>
            /// Does nothing unless active. With m_Collider true it runs the mode's main handler;
            /// with it false an overlay is open and only one is served, in order: retire, continue,
            /// menu, game over, countdown.
            /// </summary>
            public override void Update()
            {
                if (m_Active == true)
                {
                    m_touchControl.UpdateEvent();
                    if (m_Collider == true)
                    {
                        switch (Live.LiveCommon.livePlayMode)
                        {
                            //体験モードの場合
                            case Live.PlayMode.Tutorial:
                                EventTutorial();
                                break;
                            //タイミング調整の場合
                            case Live.PlayMode.Adjustment:
                                EventAdjustment();
                                break;
                            default:
                                Event();
                                break;
                        }
                    }
                    else
                    {
                        //鑑賞モードの場合
                        if (Live.LiveCommon.livePlayMode == Live.PlayMode.Appreciation)
                        {
                            // Appreciation uses only its quit window, so the other overlays are
                            // never checked in this mode.
                            if (m_messageWindow != null)
                            {
                                //ウインドウ表示前に動かされてしまったらこっちに流れないので対処
                                EventAppreciationMenu();
                            }
                            // Returning here keeps Appreciation out of the retire and menu
                            // branches below.
                            return;
                        }

                        // After retiring, the screen waits for the retire voice to end or any
                        // touch.
                        if (m_liveState == LiveState.Retire)
                        {
                            //リタイアボイス再生終了もしくはタップされたら戻る
                            if (Live.SoundControl.IsRetireVoiceEnd() || Live.TouchControl.IsTouch())
                            {
                                // Set before leaving so later frames do not call
                                // BackLiveSelectScene again.
                                m_liveState = LiveState.RetireEnd;

                                BackLiveSelectScene();
                            }
                        }
                        else if (m_liveContinue != null)
                        {
                            // Continue has priority over the game over window that opened it,
                            // which stays alive beneath.
                            EventLiveContinue();
                        }
                        else if (m_LiveMenu != null)
                        {
                            EventMenu();
                        }
                        else if (m_gameOverWindow != null)
                        {
                            EventGameOver();
                        }
                        else if (m_restaratCountDown != null)
                        {
                            EventCountDown();
                        }
                    }
                }
            }

            /// <summary>
            /// ポーズボタンが押されたらライブメニューを表示します。
            /// </summary>
            void CheckMenuButton()
            {
                // A stop tap plays the stop sound, pauses, and replaces any existing menu with a
                // new one so two are never open.
                if (m_stopButton.IsTapped())
                {
                    Live.SoundControl.PlaySE(Live.SoundControl.LiveSE.Stop);
                    PauseControl(true);

                    if (m_LiveMenu != null)
                    {
                        m_LiveMenu.Dispose();
                        m_LiveMenu = null;
                    }
                    m_LiveMenu = new Live.LiveMenu(Unity.FontRegular);
                }
            }

            /// <summary>
            /// ポーズメニュー表示中の制御を行います。
            /// </summary>
            void EventMenu()
            {
                // While a confirmation window is open, the menu itself is not updated and taps go
                // to CheckMessageWindow.
                if (m_messageWindow == null)
                {
                    m_LiveMenu.Update();

                    // The menu is deactivated so only the confirmation window reacts;
                    // CheckMessageWindow reactivates it on No.
                    if (m_LiveMenu.IsTapGiveUpButton() == true)
                    {
                        PlayTapSE();
                        m_messageWindow = new Live.LiveMessageWindow(Unity.FontRegular, Live.LiveMessageWindow.MessageWindowType.YES_NO);
                        string message = Live.LiveCommon.livePlayMode == Live.PlayMode.TutorialFull ?
                                "チュートリアルライブを終了しますか？"
                                : "ギブアップすると報酬は手に入りません。\n本当にギブアップしますか？";
                        m_messageWindow.SetMessage(message);
                        m_LiveMenu.ActiveControl(false);
                        return;
                    }

                    // Cancelling drops the menu, so from the next frame Update reaches the
                    // countdown branch.
                    if (m_LiveMenu.IsTapCancelButton() == true)
                    {
                        Live.SoundControl.PlaySE(Live.SoundControl.LiveSE.Cancel);
                        m_LiveMenu.Dispose();
                        m_LiveMenu = null;

                        m_restaratCountDown = new Live.LiveRestartCountDown();
                        m_restaratCountDown.Start();
                        return;
                    }
                }
                else
                {
                    CheckMessageWindow(m_LiveMenu);
                }
            }

            /// <summary>
            /// Yes leaves for the live select scene; No closes the window and resumes play.
            /// </summary>
            private void EventAppreciationMenu()
            {
                if (m_messageWindow == null)
                {
                    return;
                }
                if (m_messageWindow.IsTapPositiveButton())
                {
                    PlayTapSE();
                    NextScene(SceneList.LIVE_SELECT);
                }
                else if (m_messageWindow.IsTapNegativeButton())
                {
                    Live.SoundControl.PlaySE(Live.SoundControl.LiveSE.Cancel);
                    m_messageWindow.Dispose();
                    m_messageWindow = null;
                    PauseControl(false);
                }
            }

            /// <summary>
            /// ポーズメニュー終了中の制御を行います。
            /// </summary>
            void EventCountDown()
            {
                // A paused countdown is resumed only once the HP display has stopped moving; when
                // it ends play resumes and the countdown is dropped.
                if (Live.LiveCommon.IsMoveHP() == false && m_restaratCountDown.IsPause() == true)
                {
                    m_restaratCountDown.ActiveControl(true);
                    m_restaratCountDown.Start();
                }
                if (m_restaratCountDown.IsCountEnd())
                {
                    m_restaratCountDown.Dispose();
                    m_restaratCountDown = null;
                    PauseControl(false);
                }
            }

            /// <summary>
            /// ゲームオーバー表示中の制御を行います。
            /// </summary>
            void EventGameOver()
            {
                // Continue starts a SaveStatus_LiveContinue, which Update then serves ahead of
                // this window; Retire asks for confirmation first.
                if (m_messageWindow == null)
                {
                    m_gameOverWindow.Update();
                    if (m_gameOverWindow.IsTapContinueButton())
                    {
                        PlayTapSE();
                        m_gameOverWindow.ActiveControl(false);
                        m_liveContinue = SaveStatus_LiveContinue.SetupInit();
                        m_liveContinue.Start();
                    }
                    else if (m_gameOverWindow.IsTapRetireButton())
                    {
                        Live.SoundControl.PlaySE(Live.SoundControl.LiveSE.Cancel);
                        m_messageWindow = new Live.LiveMessageWindow(Unity.FontRegular, Live.LiveMessageWindow.MessageWindowType.YES_NO);
                        m_messageWindow.SetMessage("あきらめた場合、報酬は受け取れません。\nそれでもあきらめますか？");
                        m_gameOverWindow.ActiveControl(false);
                    }
                }
                else
                {
                    CheckMessageWindow(m_gameOverWindow);
                }
            }

            /// <summary>
            /// ポーズメニューやゲームオーバーのメッセージウィンドウの制御を行います。
            /// </summary>
            void CheckMessageWindow(Live.LiveWindowBase windowBase)
            {
                // Yes retires; No closes the window and reactivates the menu or game over window
                // it was opened over.
                if (m_messageWindow.IsTapPositiveButton())
                {
                    PlayTapSE();
                    OnRetire();
                }
                else if (m_messageWindow.IsTapNegativeButton())
                {
                    Live.SoundControl.PlaySE(Live.SoundControl.LiveSE.Cancel);
                    m_messageWindow.Dispose();
                    m_messageWindow = null;
                    if (windowBase != null)
                    {
                        windowBase.ActiveControl(true);
                    }
                }
            }

            /// <summary>
            /// Also given to GameOverWindow as its callback. The full tutorial goes straight to the
            /// story scene; other modes play the retire voice and let Update wait in Retire.
            /// </summary>
            void OnRetire()
            {
                if (Live.LiveCommon.livePlayMode == Live.PlayMode.TutorialFull)
                {
                    NextScene(SceneList.STORY_THIRD);
                }
                else
                {
                    m_liveState = LiveState.Retire;
                    Live.SoundControl.PlayMainVoice(Live.SoundControl.MainVoiceType.Retire);
                    //リタイアの声再生
                }
            }


            /// <summary>
            /// ライブの制御を行います。
            /// </summary>
            void Event()
            {
                // On game over the player is paused and the window is made once; every later frame
                // returns here, so the player is no longer updated.
                if (Live.LiveCommon.IsGameOver())
                {
                    if (m_gameOverWindow == null)
                    {
                        PauseControl(true);
                        m_gameOverWindow = new Live.GameOverWindow(Unity.FontRegular, OnRetire);
                    }
                    return;
                }

                player.Update();

                //プレイヤー初期化待機
                if (player.m_State == LivePlayer.ProcessState.PLAYWAIT)
                {
                    // When loading reaches PLAYWAIT, the live canvas replaces the scene root and
                    // the player is started, updated once and paused; isPlayerInitEnd lets the
                    // start effect finish.
                    m_GameSceneManager.SetLivePlay(true);
                    Project.Unity.Scene.Canvas.Overlay.ActiveControl(true);
                    Scene.Unity.SceneRoot.ActiveControl(false);
                    player.Play();
                    player.Update();//Play直後にPauseをかけると事故るので
                    player.Pause(true);
                    isPlayerInitEnd = true;
                }
                else if (m_liveStartControl != null)
                {
                    // The wait sound and the start effect run each frame until the effect reports
                    // done.
                    PlayWaitSE();

                    //ライブスタート演出
                    if (m_liveStartControl.Update(isPlayerInitEnd))
                    {
                        // The effect and live assets are released before Play runs the unload and
                        // starts the player.
                        m_liveStartControl.Dispose();
                        m_liveStartControl = null;
                        Live.GraphicsControl.DisposeLiveAsset();
                        Unity.StartCoroutine(Play());
                    }
                }

                // Appreciation does no judging; the first touch that ends opens the quit window.
                if (player.m_State == LivePlayer.ProcessState.PLAY)
                {
                    //鑑賞モードの処理
                    if (Live.LiveCommon.livePlayMode == Live.PlayMode.Appreciation)
                    {
                        //とりあえずタップでウインドウ生成
                        int count = Live.TouchControl.Count();
                        for (int i = 0; i < count; i++)
                        {
                            Live.TouchData td = Live.TouchControl.get(i);
                            if (td.phase == Live.TouchPhaseEx.Ended)
                            {
                                PlayTapSE();
                                // Marking the touch Dead keeps it from being handled again, and
                                // the break limits this to one window.
                                Live.TouchControl.SetTouchPhase(i, Live.TouchPhaseEx.Dead);
                                PauseControl(true);
                                if (m_LiveMenu != null)
                                {
                                    m_LiveMenu.Dispose();
                                    m_LiveMenu = null;
                                }
                                m_messageWindow = new Live.LiveMessageWindow(Unity.FontRegular, Live.LiveMessageWindow.MessageWindowType.YES_NO);
                                m_messageWindow.SetMessage("ライブ鑑賞を終了しますか？");
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Song time plus the offset made in Initialize from the note file's frame
                        // count divided by targetFrameRate, rounded to 2 places, plus the saved
                        // adjustment; e.g. 30 frames at 60 fps is 0.5 s, plus a saved 0.05 gives
                        // 0.55.
                        m_time = player.getTime() + m_adjustmentTime;
                        UpdateLive();
                        // Checked after the notes update, so a stop tap pauses after this frame's
                        // judging.
                        CheckMenuButton();
                    }
                }

                if (player.m_State == LivePlayer.ProcessState.END)
                {
                    // LiveExit is called on every frame the player reports END.
                    LiveExit();
                }

                //フェード変更
                float nowFadeValue = player.getFadeValue();
                // FadeUI runs only when the player's fade value changes, not every frame.
                if (m_nowFadeValue != nowFadeValue)
                {
                    m_nowFadeValue = nowFadeValue;
                    FadeUI(m_nowFadeValue);
                }
            }

            void UpdateLive()
            {
                // All note movement and judging for the current song time happens inside
                // LiveCommon.Update.
                Live.LiveCommon.Update(m_time);
            }

            void EventAdjustment()
            {
                // Tap effects are updated here because this mode does not use the normal Event
                // path.
                Live.TapEffect.UpdateEffect();//タップエフェクトはこっちでも実行

                // While the quit window is open nothing else runs: Yes goes home, No closes it and
                // resumes the BGM.
                if (m_messageWindow != null)
                {
                    if (m_messageWindow.IsTapPositiveButton())
                    {
                        PlayTapSE();
                        NextScene(SceneList.HOME);
                    }
                    else if (m_messageWindow.IsTapNegativeButton())
                    {
                        Live.SoundControl.PlaySE(Live.SoundControl.LiveSE.Cancel);
                        m_messageWindow.Dispose();
                        m_messageWindow = null;

                        //一時停止
                        Live.SoundControl.PauseBGM(false);
                    }
                    return;
                }

                // Stopping pauses the BGM until the window is answered.
                if (m_stopButton.IsTapped())
                {
                    Live.SoundControl.PlaySE(Live.SoundControl.LiveSE.Stop);
                    m_messageWindow = new Live.LiveMessageWindow(Unity.FontRegular, Live.LiveMessageWindow.MessageWindowType.YES_NO);
                    m_messageWindow.SetMessage("タイミング調整を中止しますか？");

                    //一時停止
                    Live.SoundControl.PauseBGM(true);
                    return;
                }

                // A touch moves the instruction text along.
                if (m_messageText.isActive)
                {
                    //タップしたら処理スキップ
                    m_messageText.UpdateEvent(Live.TouchControl.IsTouch());
                }

                // MESSAGE waits for the text to end and starts the BGM; MANUAL runs the notes
                // until the music or the countdown ends.
                switch (m_tutorialState)
                {
                    case TutorialState.MESSAGE:
                        //体験モードの終了チェック
                        if (m_messageText != null && m_messageText.isEnd)
                        {
                            //メッセージの後始末
                            m_messageText.ActiveControl(false);
                            m_tutorialState = TutorialState.MANUAL;
                            //音楽を流す
                            Live.SoundControl.PlayBgm();
                        }
                        break;
                    case TutorialState.MANUAL:
                        // Ending on BGM end covers frame-rate drift in the time checks below.
                        if (Live.SoundControl.IsBgmPlayEnd)
                        {
                            //fpsで誤差があるかもしれないので、最後まで行ったら終了
                            LiveExit();
                        }
                        else if (m_adjustmentTime != 0)
                        {
                            // Once m_adjustmentTime is non-zero, m_time counts up by frame time
                            // until it reaches that value; e.g. from 10.0 to 12.0 takes about 120
                            // frames at 60 fps.
                            if (m_adjustmentTime <= m_time)
                            {
                                LiveExit();
                            }
                            else
                            {
                                m_time += Time.deltaTime;
                            }
                        }
                        else
                        {
                            // Otherwise note time follows the BGM playback position directly.
                            m_time = Live.SoundControl.bgmTime;
                            UpdateLive();
                        }
                        break;
                }
            }

            /// <summary>
            /// ライブ補正値をセーブデータに保存します。
            /// </summary>
            void SaveAdjustment()
            {
                // The stored value is added to the offset in Initialize for later lives;
                // m_adjustmentConfirmWindow must exist here.
                SaveData.m_LiveAdjustment = m_adjustmentConfirmWindow.GetNowValue();
                SaveData.Save();
            }

            /// <summary>
            /// 平均値を計算する
            /// </summary>
            /// <returns></returns>
            float CalcAdjustment()
            {
                // Mean of the recorded values, or 0 for an empty list; e.g. 0.1, -0.02 and 0.04
                // give 0.12 / 3 = 0.04.
                float sum = 0;
                if (m_adjustmentList.Count != 0)
                {
                    foreach (var d in m_adjustmentList)
                    {
                        sum += d;
                    }
                    sum /= m_adjustmentList.Count;
                }
                return sum;
            }
        }
    }
}
