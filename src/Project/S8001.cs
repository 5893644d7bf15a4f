using UnityEngine;

namespace Project
{
    public partial class Scene : MonoBehaviour
    {
        // Scene.S8001
        //   イベント
        public class S8001 : CGameScene
        {
            GameStatus.BaseEventList.BaseEvent m_Event = null;
            CEventMainView m_MainView = null;

            // The panel to open on, for a return from S4011 to the ranking where it was left.
            CEventMainView.ELocalState m_StartState;
            bool m_StartTopRankingMode;
            float m_BeginScrollY;

            /// <summary>
            /// The event's user data and rankings load with LoadStatus_SceneSetEvent before
            /// Initialize runs.
            /// </summary>
            public S8001(CGameSceneManager GameSceneManager, GameStatus.BaseEventList.BaseEvent ev, CEventMainView.ELocalState StartState, bool StartTopRankingMode, float BeginScrollY = 0.0f) : base(GameSceneManager, LoadStatus_SceneSetEvent.SetupInit(ev), null)
            {
                m_Event = ev;
                m_StartState = StartState;
                m_StartTopRankingMode = StartTopRankingMode;
                m_BeginScrollY = BeginScrollY;

                SetRightOffsetPos(new Vector2(GetViewSize().x, 0));
                m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN);
                m_GameSceneManager.GetHomeUISet().SetNextUseStatusWindow();
                m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
            }

            public override void onActiveControl(bool InputActive)
            {
                if( m_MainView != null )
                {
                    m_MainView.ActiveControl(m_Active);
                }
            }

            public override void onColliderControl(bool InputCollider)
            {
                if( m_MainView != null )
                {
                    m_MainView.ColliderControl(m_Collider);
                }
            }

            public override void Dispose()
            {
                if( m_MainView != null )
                {
                    m_MainView.Dispose( m_SpriteObserver );
                    m_MainView = null;
                }
            }

            public override void Initialize()
            {
                PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

                m_MainView = new CEventMainView(m_Event, m_BasePos, m_BaseZ, m_SpriteObserver, m_GameSceneManager, GetGameObjectFactory(), GetPoolTransform());

                m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);

                m_GameSceneManager.SetNextTitleText(GameStatus.TextID.Event);
            }

            public override bool IsLoading()
            {
                if(m_MainView != null && m_MainView.IsLoading())
                {
                    return true;
                }

                return false;
            }

            public override void Update()
            {
                if( m_MainView != null )
                {
                    m_MainView.UpdateLoading();
                }

                if (m_Active && m_Collider)
                {
                    Event();
                }
            }

            public override void UpdatePos()
            {
                base.UpdatePos();

                if( m_MainView != null )
                {
                    m_MainView.UpdatePos();
                }
            }

            /// <summary>
            /// The view moves to S1501 and S1201 itself; only a ranking user's tap is left to the
            /// scene.
            /// </summary>
            void Event()
            {
                m_MainView.Update( m_GameSceneManager.GetInputState() );

                long FriendID = -1;
                if( m_MainView.IsTappedFriend( ref FriendID ) )
                {
                    GameStatus.FriendCommon friendCommon = GameData.inst.m_friendCommonList.getUser( FriendID );
                    // A user missing from the friend-common list is ignored, as in S1501.
                    if( friendCommon == null )
                    {
                        return;
                    }
                    PlayTapSE();
                    // The panel, ranking mode and scroll are handed on so S4011's back returns here.
                    m_GameSceneManager.BeginTransition( new S4011( m_GameSceneManager, friendCommon, "S8001", 0, 0, null,
                        m_Event, m_MainView.GetState(), m_MainView.IsTopRankingMode(), m_MainView.GetScrollY() ), ESceneTransitionType.SLIDEOUTIN );
                }
            }

            /// <summary>
            /// The panel left for S4011 is restored once the scene is in place: the ranking rows
            /// take their sorting order from the base Z when they are made, and before the
            /// transition in that is not yet the scene's.
            /// </summary>
            protected override void FinishedTransitionIn()
            {
                if( m_StartState != CEventMainView.ELocalState.ROOT )
                {
                    m_MainView.SetState(m_StartState, m_StartTopRankingMode, m_BeginScrollY);
                }
            }

            /// <summary>
            /// The background fades and the character slides in with the scene transition.
            /// </summary>
            protected override void UpdateTransitionRate(float Rate)
            {
                if (m_MainView != null)
                {
                    m_MainView.UpdateTransition(Rate);
                }
            }
        }
    }
}
