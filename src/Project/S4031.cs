/*
 * Shows the user's comment log in a comment window and leads from it to a friend's page or back to
 * S4001. The loader handed to the base constructor fills GameData.inst.m_userTalkLogList before
 * Initialize builds the window from it. The scene passes its active and collider state, position
 * updates and disposal on to the window, and counts as loading while the window does. Each Update
 * advances the window's loading and, when input is allowed, checks the close button before a
 * tapped friend.
 */
using UnityEngine;

namespace Project
{
    public partial class Scene : MonoBehaviour
    {
        // Scene.S4031
        //   リアクション要求
        public class S4031 : CGameScene
        {
            // Where the list starts: a positive value (S4001 passes float.MaxValue) starts at the
            // bottom, otherwise the scroll that S4011 hands back.
            float m_BeginScrollY;
            /// <summary>
            /// Null until Initialize builds it and again after Dispose, so the members that can run
            /// outside that span check it first.
            /// </summary>
            CFriendCommentWindow m_CommentWindow = null;

            /// <summary>
            /// The comments load with LoadStatus_SceneSetFriendComment before Initialize runs.
            /// </summary>
            public S4031(CGameSceneManager GameSceneManager, float BeginScrollY) : base(GameSceneManager, LoadStatus_SceneSetFriendComment.SetupInit(), null)
            {
                m_BeginScrollY = BeginScrollY;

                SetRightOffsetPos(new Vector2(GetViewSize().x, 0));
                // These calls set up the home background, home menu, status window and title bar
                // for this scene; the home menu disables no button and uses the slide transition.
                m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
                m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN);
                m_GameSceneManager.GetHomeUISet().SetNextUseStatusWindow();
                m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
            }

            public override void onActiveControl(bool InputActive)
            {
                if( m_CommentWindow != null )
                {
                    m_CommentWindow.ActiveControl(m_Active);
                }
            }

            public override void onColliderControl(bool InputCollider)
            {
                if( m_CommentWindow != null )
                {
                    m_CommentWindow.ColliderControl(m_Collider);
                }
            }

            public override void Dispose()
            {
                if( m_CommentWindow != null )
                {
                    m_CommentWindow.Dispose();
                    m_CommentWindow = null;
                }
            }

            public override void Initialize()
            {
                PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

                // m_BeginScrollY decides whether the list opens at its bottom or at the scroll a
                // return from S4011 brings back.
                m_CommentWindow = new CFriendCommentWindow(0, GameData.inst.m_userTalkLogList, m_BasePos, m_BaseZ, m_BeginScrollY, GetGameObjectFactory());

                m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);

                m_GameSceneManager.SetNextTitleText(GameStatus.TextID.FriendTop);
            }

            public override bool IsLoading()
            {
                if( m_CommentWindow != null && m_CommentWindow.IsLoading() )
                {
                    return true;
                }
                return false;
            }

            public override void Update()
            {
                if( m_CommentWindow != null )
                {
                    // Loading advances every frame, even while input is off, so the window can
                    // finish loading before it takes taps.
                    m_CommentWindow.UpdateLoading();
                }

                // Event reads input only when both the active and collider flags are set.
                if( m_Active && m_Collider )
                {
                    Event();
                }
            }

            public override void UpdatePos()
            {
                base.UpdatePos();

                if( m_CommentWindow != null )
                {
                    m_CommentWindow.UpdatePos();
                }
            }

            void Event()
            {
                // The input must reach the window before the tap queries below, which report what
                // this check found.
                m_CommentWindow.CheckInput(m_GameSceneManager.GetInputState());

                if( m_CommentWindow.IsTappedCloseButton() )
                {
                    PlaySE(GameStatus.SystemSoundID.SE_Back);
                    m_GameSceneManager.BeginTransition(new S4001(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
                    // Returning here keeps a friend tap in the same frame from starting a second
                    // transition.
                    return;
                }

                long FriendID = -1;
                if( m_CommentWindow.IsTappedFriend( ref FriendID ) )
                {
                    GameStatus.FriendCommon friendCommon = GameData.inst.m_friendCommonList.getUser( FriendID );
                    // A user missing from the friend-common list is ignored, as in S1501.
                    if( friendCommon == null )
                    {
                        return;
                    }
                    PlayTapSE();
                    // The scroll is handed on so S4011's back returns to the same place.
                    m_GameSceneManager.BeginTransition(new S4011(m_GameSceneManager, friendCommon, "S4031", 0, m_CommentWindow.GetScrollY()), ESceneTransitionType.SLIDEOUTIN);
                }
            }
        }
    }
}
