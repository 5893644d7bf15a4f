using UnityEngine;

namespace Project
{
    public partial class Scene : MonoBehaviour
    {
        public partial class S4021 : CGameScene
        {
            private SaveStatus_FriendRequest m_ApplyRequest = null;

            /// <summary>
            /// Only the PENDING list (S4023) has a left button, which accepts that user's request
            /// at once; the list then reloads from its first page, as it may have lost a page.
            /// Returns true while the request runs, so the list takes no other input.
            /// </summary>
            private bool UpdateApplyRequest()
            {
                if( m_ApplyRequest == null )
                {
                    GameStatus.FriendCommon Common = null;
                    if( !m_PageViewList.IsTappedLeftButton( ref Common ) )
                    {
                        return false;
                    }
                    PlayTapSE();
                    m_ApplyRequest = SaveStatus_FriendRequest.SetupInit(Common.m_id, SaveStatus_FriendRequest.RequestType.Permit);
                    m_ApplyRequest.Start();
                    m_PageViewList.ColliderControl(false);
                    m_GameSceneManager.ColliderControlUISet(false);
                }
                else if( IsOpenErrorPopupWindow() )
                {
                    // A cancelled request is dropped and the list takes input again.
                    if( DoErrorPopupWindow(m_ApplyRequest) )
                    {
                        m_ApplyRequest = null;
                        m_PageViewList.ColliderControl(true);
                    }
                }
                else if( m_ApplyRequest.isSuccess )
                {
                    m_ApplyRequest = null;
                    m_GameSceneManager.BeginTransition(new S4023(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
                }
                else if( m_ApplyRequest.isError || m_ApplyRequest.isReboot || m_ApplyRequest.isCancel )
                {
                    OpenErrorPopupWindow(m_ApplyRequest);
                }
                return true;
            }
        }

        // Scene.S4023
        //   リクエスト
        public class S4023 : S4021
        {
            public S4023(CGameSceneManager GameSceneManager, int BeginPageIndex = 0) : base(GameSceneManager, EFriendViewType.PENDING, BeginPageIndex)
            {
            }
        }
    }
}
