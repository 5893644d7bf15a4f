/*
 * Debug entry scene: it runs LoadStatus_DebugStart through its base constructor, then jumps to the
 * scene named by a string. The constructor stores that name and the live settings. Update calls
 * Event while the scene is active and collidable, and Event maps the name to a new scene and
 * starts a fade transition. The remaining lifecycle overrides are empty, as the scene creates no
 * parts of its own.
 */
using System;
using UnityEngine;

namespace Project
{
    /// <summary>
    /// デバッグ用シーン
    /// </summary>
    public partial class Scene
    {
        public class S9999 : CGameScene
        {

            /// <summary>
            /// ライブの難易度
            /// </summary>
            private GameStatus.Difficulty m_LiveDifficulty;

            /// <summary>
            /// 次に表示するシーンの名前
            /// </summary>
            private String m_NextGameSceneName = String.Empty;

            /// <summary>
            /// ライブ曲ID
            /// </summary>
            private uint m_musicID = 0;

            // ユニットID
            private int m_unitIndex = 0;

            /// <summary>
            /// 再生モード
            /// </summary>
            private Live.PlayMode m_playMode;

            //----------------------------------------------------
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public S9999(CGameSceneManager GameSceneManager, String NextSceneName, GameStatus.Difficulty LiveDifficulty, uint musicID, int unitIndex, Live.PlayMode playMode) : base(GameSceneManager, LoadStatus_DebugStart.SetupInit())
            {
                // The live settings stored below are only read when NextSceneName is "S1511".
                m_NextGameSceneName = NextSceneName;
                m_LiveDifficulty = LiveDifficulty;
                m_musicID = musicID;
                m_unitIndex = unitIndex;
                m_playMode = playMode;
            }

            /// <summary>
            /// 活性状態が変化した時に呼ばれる.
            /// </summary>
            /// <param name="InputActive">true/active</param>
            public override void onActiveControl(bool InputActive)
            {
            }

            /// <summary>
            /// コリジョン状態が変化した時に呼ばれる.
            /// </summary>
            /// <param name="InputCollider">true/collider</param>
            public override void onColliderControl(bool InputCollider)
            {
            }

            /// <summary>
            /// 破棄する.
            /// </summary>
            public override void Dispose()
            {
            }

            /// <summary>
            /// 初期化する.
            /// </summary>
            public override void Initialize()
            {
            }

            /// <summary>
            /// 更新する.
            /// </summary>
            public override void Update()
            {
                // The jump starts only when both m_Active and m_Collider are set.
                if (m_Active && m_Collider)
                {
                    Event();
                }
            }

            /// <summary>
            /// 更新する.
            /// </summary>
            private void Event()
            {
                // A name not listed here matches no case and starts no transition, so the scene
                // stays as it is.
                switch (m_NextGameSceneName)
                {
                case "S1101":
                    m_GameSceneManager.BeginTransition(new Scene.S1101(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
                    break;
                case "S1201":
                    m_GameSceneManager.BeginTransition(new Scene.S1201(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
                    break;
                case "S1501":
                    // S1501 gets a new CLiveSelectModel, S1521 gets null, and S1721 and S1731
                    // below receive 0f.
                    m_GameSceneManager.BeginTransition(new Scene.S1501(m_GameSceneManager, new CLiveSelectModel()), ESceneTransitionType.FADEOUTIN);
                    break;
                case "S1521":
                    m_GameSceneManager.BeginTransition(new Scene.S1521(m_GameSceneManager, null), ESceneTransitionType.FADEOUTIN);
                    break;

                case "S1701":
                    m_GameSceneManager.BeginTransition(new Scene.S1701(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
                    break;
                case "S1721":
                    m_GameSceneManager.BeginTransition(new Scene.S1721(m_GameSceneManager, 0f), ESceneTransitionType.FADEOUTIN);
                    break;
                case "S1731":
                    m_GameSceneManager.BeginTransition(new Scene.S1731(m_GameSceneManager, 0f), ESceneTransitionType.FADEOUTIN);
                    break;
                case "S2301":
                    m_GameSceneManager.BeginTransition(new Scene.S2301(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
                    break;
                case "S4001":
                    m_GameSceneManager.BeginTransition(new Scene.S4001(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
                    break;
                case "S1511":
                    // "S1511" opens S1511 only in Adjustment mode. Every other play mode goes to
                    // S1531 with the stored music ID, difficulty, unit index and mode, and null as
                    // its fifth argument.
                    if (m_playMode == Live.PlayMode.Adjustment)
                    {
                        m_GameSceneManager.BeginTransition(new Scene.S1511(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
                    }
                    else
                    {
                        m_GameSceneManager.BeginTransition(new Scene.S1531(m_GameSceneManager, m_musicID, m_LiveDifficulty, m_unitIndex, null, m_playMode), ESceneTransitionType.FADEOUTIN);
                    }
                    break;

                case "S8001":
                    // S8001 to S8003 fetch their events with fixed GetEvent arguments: 2 for S8001
                    // and 3 for the other two.
                    m_GameSceneManager.BeginTransition(new Scene.S8001(m_GameSceneManager, GameData.inst.m_baseEventList.GetEvent(2), CEventMainView.ELocalState.ROOT, true), ESceneTransitionType.FADEOUTIN);
                    break;
                case "S8002":
                    m_GameSceneManager.BeginTransition(new Scene.S8002(m_GameSceneManager, GameData.inst.m_baseEventList.GetEvent(3)), ESceneTransitionType.FADEOUTIN);
                    break;
                case "S8003":
                    m_GameSceneManager.BeginTransition(new Scene.S8003(m_GameSceneManager, GameData.inst.m_baseEventList.GetEvent(3)), ESceneTransitionType.FADEOUTIN);
                    break;
                case "S9011":
                    m_GameSceneManager.BeginTransition(new Scene.S9011(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
                    break;
                }
            }
        };
    }
}
