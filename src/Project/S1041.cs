/*
 * Loading scene that runs between the title and the next scene. It starts the file download at
 * once if the background, loading and nine SD asset files are missing, and otherwise only after
 * the loading visuals built from them have finished loading. Each Update advances those visuals, a
 * progress gauge and a counter from the download status. It also turns download errors, cancels
 * and reboot requests into popups. After the download succeeds, it asks the scene manager to
 * prepare, and once the object factory is prepared it goes to S9030, runs the tutorial setup
 * first, or passes the stored live parameters to S9999.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using static AssetBundleUtil;

namespace Project
{
    public partial class Scene : MonoBehaviour
    {
        public partial class S1041 : CGameScene
        {
            /// <summary>
            /// The background asset name; IsExistLocalFiles checks this file as well.
            /// </summary>
            string m_BackgroundCGFileName = "bg_001office1";
            /// <summary>
            /// Becomes true once the download status object is created. It guards every read of
            /// m_LoadStatus_DownloadFileList.
            /// </summary>
            bool m_Downloading;
            /// <summary>
            /// Set after BeginInit. It switches Event from watching the download to watching the
            /// object factory.
            /// </summary>
            bool m_GameSceneManagerPreparing;
            string m_NextGameSceneName;
            CSprite m_BlackBack;
            CBGSprite m_Background;
            AssetBundleLocalLoader m_CGLocalLoader;
            CSprite m_NowLoadingMark;
            CSprite m_GaugeBase;
            CSprite m_Gauge;
            CNumberSpriteFactory m_NumberSpriteFactory;
            CNumberSprite m_NumberSprite1;
            CNumberSprite m_NumberSprite2;
            CSprite m_NumberSlashSprite;
            CLoadingSDCharaList m_SDCharaList;
            /// <summary>
            /// The difficulty, music, unit and play-mode fields are set only by the second
            /// constructor and used only for the S9999 transition.
            /// </summary>
            GameStatus.Difficulty m_LiveDifficulty = GameStatus.Difficulty.normal;
            uint m_musicID = 0;
            int m_unitIndex = 0;
            Live.PlayMode m_playMode;
            CPopupWindow m_PopupWindow = null;
            /// <summary>
            /// Non-null while tutorial setup runs; in that case EventSceneSetTutorial takes over
            /// the factory phase.
            /// </summary>
            LoadStatus_SceneSetTutorial m_sceneSetTutorial;
            SystemSound m_voice;
            LoadStatus_DownloadFileList m_LoadStatus_DownloadFileList;

            public S1041(CGameSceneManager GameSceneManager, string NextGameSceneName)
                : base(GameSceneManager, LoadStatus_GetFirstUpdateInfo.SetupInit())
            {
                m_Downloading = false;
                m_GameSceneManagerPreparing = false;
                m_NextGameSceneName = NextGameSceneName;
                m_BlackBack = null;
                m_Background = null;
                m_CGLocalLoader = null;
                m_NowLoadingMark = null;
                m_GaugeBase = null;
                m_Gauge = null;
                m_NumberSpriteFactory = null;
                m_NumberSprite1 = null;
                m_NumberSprite2 = null;
                m_NumberSlashSprite = null;
                m_SDCharaList = null;
                m_PopupWindow = null;
            }

            /// <summary>
            /// Runs the basic constructor first, then stores the live parameters.
            /// </summary>
            public S1041(CGameSceneManager GameSceneManager, string NextGameSceneName, uint musicID, GameStatus.Difficulty difficulty, int unitIndex, Live.PlayMode playMode) : 
                this(GameSceneManager,NextGameSceneName)
            {
                m_LiveDifficulty = difficulty;
                m_musicID = musicID;
                m_unitIndex = unitIndex;
                m_playMode = playMode;
               
            }

            // アクティブ/非アクティブの移行時処理
            public override void onActiveControl(bool InputActive)
            {
                // Forwards the scene's current m_Active flag to the backdrop and the popup when
                // they exist.
                if (m_BlackBack != null)
                {
                    m_BlackBack.ActiveControl(m_Active);
                }

                if (m_PopupWindow != null)
                {
                    m_PopupWindow.ActiveControl(m_Active);
                }
            }

            // 当たり判定の設定
            public override void onColliderControl(bool InputCollider)
            {
                if (m_PopupWindow != null)
                {
                    m_PopupWindow.ColliderControl(m_Collider);
                }
            }

            // 破棄時
            public override void Dispose()
            {
                // None of this scene's objects are registered with AddAutoCtrl, so each one is
                // disposed here by hand. Each is set to null afterwards, which makes a second call
                // do nothing.
                if (m_PopupWindow != null)
                {
                    m_PopupWindow.Dispose();
                    m_PopupWindow = null;
                }

                if (m_SDCharaList != null)
                {
                    m_SDCharaList.Dispose();
                    m_SDCharaList = null;
                }

                if (m_NumberSlashSprite != null)
                {
                    m_NumberSlashSprite.Dispose();
                    m_NumberSlashSprite = null;
                }

                if (m_NumberSprite1 != null)
                {
                    m_NumberSprite1.Dispose();
                    m_NumberSprite1 = null;
                }

                if (m_NumberSprite2 != null)
                {
                    m_NumberSprite2.Dispose();
                    m_NumberSprite2 = null;
                }

                if (m_NumberSpriteFactory != null)
                {
                    m_NumberSpriteFactory.Dispose();
                    m_NumberSpriteFactory = null;
                }

                if (m_Gauge != null)
                {
                    m_Gauge.Dispose();
                    m_Gauge = null;
                }

                if (m_GaugeBase != null)
                {
                    m_GaugeBase.Dispose();
                    m_GaugeBase = null;
                }

                if (m_NowLoadingMark != null)
                {
                    m_NowLoadingMark.Dispose();
                    m_NowLoadingMark = null;
                }

                if (m_CGLocalLoader != null)
                {
                    m_CGLocalLoader.Dispose();
                    m_CGLocalLoader = null;
                }

                if (m_Background != null)
                {
                    m_Background.Dispose(null);
                    m_Background = null;
                }

                if (m_BlackBack != null)
                {
                    m_BlackBack.Dispose();
                    m_BlackBack = null;
                }

                if (m_voice != null)
                {
                    m_voice.Dispose();
                    m_voice = null;
                }
            }

            // 初期化時
            public override void Initialize()
            {
                PlayBGM(GameStatus.SystemSoundID.BGM3_Home);
                // When the files already exist, the download is postponed until CheckAllLoadSprite
                // reports that the visuals are ready.
                if (IsExistLocalFiles() == true)
                {
                    m_Downloading = false;
                }
                else
                {
                    BeginDownloading();
                }

                m_BlackBack = new CSprite
                (
                    GetGameObjectFactory().Create(EAssetGroup.S0000, "64Panel"),
                    "BlackBack",
                    Unity.Scene.Canvas.Layer1,
                    Anchor.MiddleCenter,
                    Vector2.zero,
                    0
                );
                // The black backdrop is 9-sliced to the full background size.
                m_BlackBack.Set9Slice(GetBackGroundSize());
                m_BlackBack.SetColor(Color.black);
                // The loading mask is switched off again in CheckAllLoadSprite, with different
                // flags, once the visuals are ready.
                LoadingMask.SetNowLoading(true, false, true);
            }

            // 更新時
            public override void Update()
            {
                if (m_Active == false || m_Collider == false)
                {
                    return;
                }

                Event();
            }

            // イベント
            private void Event()
            {
                // Progress runs from 0 to 1 while downloading; before the download starts the rate
                // is 0.
                float load_rate = m_Downloading ? m_LoadStatus_DownloadFileList.progress : 0f; // 0.0f ～ 1.0f

                if (CheckAllLoadSprite(load_rate) == true)
                {
                    if (m_Downloading == false)
                    {
                        // This starts the download in the case where Initialize found the files
                        // already present.
                        BeginDownloading();
                    }
                }

                // An open popup blocks the rest of Event, including the gauge and counter updates.
                if (m_PopupWindow != null)
                {
                    DoPopupWindow();
                    return;
                }
                else
                if (m_SDCharaList != null)
                {
                    m_SDCharaList.CheckInput(m_GameSceneManager.GetInputState());
                    int chara_id = -1;
                    if (m_SDCharaList.IsTapped(ref chara_id) == true )
                    {
                        // Each tap replaces m_voice with a player for the tapped character's
                        // loading voice; a null player is skipped.
                        m_voice = GameData.inst.m_systemSoundList.getScene((uint)chara_id, GameStatus.SystemSoundType.Loading).createPlayer(false,false);
                        if (m_voice != null)
                        {
                            m_voice.Play();
                        }

                    }
                }

                if (m_GameSceneManagerPreparing == false)
                {
                    if (m_Downloading == true)
                    {
                        // Download results are checked in this order: error, cancel, reboot,
                        // success. Error opens a YES_NO popup, and cancel or reboot open OK popups
                        // whose label depends on the case.
                        if (m_LoadStatus_DownloadFileList.isError == true)
                        {
                            OpenPopupWindow(CPopupMode.YES_NO, "はい");
                            return;
                        }
                        else
                        if (m_LoadStatus_DownloadFileList.isCancel == true)
                        {
                            OpenPopupWindow(CPopupMode.OK, "再起動");
                            return;
                        }
                        else
                        if (m_LoadStatus_DownloadFileList.isReboot == true)
                        {
                            if (m_LoadStatus_DownloadFileList.isVersionUpReboot == true)
                            {
                                OpenPopupWindow(CPopupMode.OK, "アップデート");
                            }
                            else
                            {
                                OpenPopupWindow(CPopupMode.OK, "再起動");
                            }
                            return;
                        }
                        else
                        if (m_LoadStatus_DownloadFileList.isSuccess == true)
                        {
                            // Success asks the scene manager to begin preparing and moves to the
                            // factory phase on later frames.
                            m_GameSceneManager.BeginInit();
                            m_GameSceneManagerPreparing = true;
                        }
                    }
                }
                else
                {
                    // A factory error opens the same YES_NO popup as a download error.
                    if (m_GameSceneManager.GetGameObjectFactory().IsError())
                    {
                        OpenPopupWindow(CPopupMode.YES_NO, "はい");
                        return;
                    }
                    else
                    {
                        if(m_sceneSetTutorial != null){
                            EventSceneSetTutorial();
                            return; //同時にシーン進める必要ない
                        }
                        else
                        if (m_GameSceneManager.GetGameObjectFactory().IsPrepared())
                        {
                            m_GameSceneManager.Init();
                            if(m_NextGameSceneName == "S9030"){

                                if(GameData.inst.m_userCommon.getTutorialState() == GameStatus.TutorialStateType.End) {
                                    m_GameSceneManager.BeginTransition(new S9030(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
                                }
                                else {
                                    m_sceneSetTutorial = LoadStatus_SceneSetTutorial.SetupInit();
                                    m_sceneSetTutorial.Start();
                                }
                            }
                            else {
                                m_GameSceneManager.BeginTransition(new S9999(m_GameSceneManager, m_NextGameSceneName, m_LiveDifficulty, m_musicID, m_unitIndex, m_playMode), ESceneTransitionType.FADEOUTIN);
                            }
                        }
                    }
                }

                if (m_Gauge != null)
                {
                    // The gauge width scales with the rate up to 1516; for example, a rate of 0.5
                    // gives 758.
                    float fixGauge = 1516.0f * load_rate;
                    m_Gauge.Set9Slice(new Vector2(fixGauge, m_Gauge.GetSize().y));
                }

                if (m_Downloading == true)
                {
                    int nNum = m_LoadStatus_DownloadFileList.progressMaxNum;

                    if (m_NumberSprite1 != null)
                    {
                        m_NumberSprite1.SetNumber(m_LoadStatus_DownloadFileList.progressNum);
                    }

                    if (m_NumberSprite2 != null)
                    {
                        m_NumberSprite2.SetNumber(nNum);
                    }

                    // The counter sprites are shown only once a positive total count is known.
                    if (m_LoadStatus_DownloadFileList.progressMaxNum > 0)
                    {
                        if (m_NumberSprite1 != null)
                        {
                            m_NumberSprite1.SetShow(true);
                        }

                        if (m_NumberSlashSprite != null)
                        {
                            m_NumberSlashSprite.SetShow(true);
                        }

                        if (m_NumberSprite2 != null)
                        {
                            m_NumberSprite2.SetShow(true);

                            int length = 0;
                            int tempNum = nNum;
                            // Counts the digits of the total, so 250 gives 3, and a result of 0 is
                            // clamped to 1.
                            while (tempNum > 0)
                            {
                                tempNum = tempNum / 10;
                                length++;
                            }

                            if (length <= 0)
                            {
                                length = 1;
                            }

                            // The total is shifted left by 52 for each digit under four. For
                            // example, 250 gives 958 - 52, which is 906, and a four-digit total
                            // stays at 958.
                            m_NumberSprite2.SetPos(new Vector2(958 - ((4 - length) * 52), 1013));
                        }

                    }
                }
            }

            // ダウンロード開始
            private void BeginDownloading()
            {
                // This guard ensures only one download status object is ever created.
                if (m_Downloading == true)
                {
                    return;
                }

                m_LoadStatus_DownloadFileList = LoadStatus_DownloadFileList.SetupInit(LoadStatus_DownloadFileList.LoadType.StartDownload);
                m_LoadStatus_DownloadFileList.Start();
                m_Downloading = true;
            }

            // すべてのスプライト読み込みチェック
            private bool CheckAllLoadSprite(float LoadRate)
            {
                // Each check creates its visual on the first call and returns false until that
                // visual is loaded, so the steps complete one after another across frames.
                if(IsExistLocalFiles() == false)
                {
                    return false;
                }

                // バックグラウンド
                if (CheckLoadBackground() == false)
                {
                    return false;
                }

                // LiveCharacterCG一覧
                if (CheckLoadCG() == false)
                {
                    return false;
                }

                // SD文字
                if (CheckLoadSDChara() == false)
                {
                    return false;
                }

                if(m_Background == null || m_Background.IsLoading() == true)
                {
                    return false;
                }

                if (m_NowLoadingMark == null)
                {
                    return false;
                }

                if(m_SDCharaList == null || m_SDCharaList.IsLoading() == true)
                {
                    return false;
                }

                // Once everything is loaded, this switches the loading mask off and feeds the rate
                // to the SD list. It repeats on every later frame.
                LoadingMask.SetNowLoading(false, true, true);

                // 簡易プログレス更新
                m_SDCharaList.Update(LoadRate);

                return true;
            }

            // 必要な情報ファイルが存在しているか
            private bool IsExistLocalFiles()
            {
                if (FileIO.isFile(AssetPath.getAbsolutePath(m_BackgroundCGFileName,AssetPath.Type.BG, AssetPath.FileType.Asset)) == false) return false;
                if (FileIO.isFile(AssetPath.getAbsolutePath("loading", AssetPath.Type.Loading, AssetPath.FileType.Asset)) == false) return false;
                // Checks the files sd_01 to sd_09; the D2 format pads the number, so sd = 3 gives
                // "sd_03".
                for (uint sd = 1; sd <= 9; sd++)
                {
                    string resourceSDPath = string.Format("sd_{0:D2}", sd);
                    if (FileIO.isFile(AssetPath.getAbsolutePath(resourceSDPath, AssetPath.Type.SD, AssetPath.FileType.Asset)) == false) return false;
                }
                return true;
            }

            // ＣＧ読み込みチェック
            private bool CheckLoadBackground()
            {
                // Later calls poll the loader and show the background once it finishes.
                if (m_Background != null)
                {
                    m_Background.UpdateLoading();
                    if (m_Background.IsLoading() == false)
                    {
                        m_Background.SetShow(true);
                        return true;
                    }

                    return false;
                }

                // The first call creates the background hidden and tinted half grey, then returns
                // false so loading is polled on the following frames.
                m_Background = new CBGSprite(m_BackgroundCGFileName, 2, GetGameObjectFactory());
                m_Background.ActiveControl(true);
                m_Background.SetShow(false);
                m_Background.SetColor(new Color(0.5f, 0.5f, 0.5f));
                Common.ObjectSorting(Unity.Scene.Canvas.Layer1);
                return false;
            }

        } // class S1041
    } // class Scene
} // namespace Project
