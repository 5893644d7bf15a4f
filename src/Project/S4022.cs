using UnityEngine;

namespace Project
{
    public partial class Scene : MonoBehaviour
    {
        // S4021 shows one of three friend lists, chosen by the view type; S4022 and S4023 are
        // S4021 with another type.
        public partial class S4021 : CGameScene
        {
            private EFriendViewType m_ViewType = EFriendViewType.LIST;

            // Indexed by EFriendViewType: LIST, APPLYING, PENDING.
            private static readonly GameStatus.FriendState[] ListState = { GameStatus.FriendState.Friend, GameStatus.FriendState.Applying, GameStatus.FriendState.Pending };
            private static readonly GameStatus.TextID[] TitleText = { GameStatus.TextID.FriendList, GameStatus.TextID.FriendApplyingList, GameStatus.TextID.FriendPendingList };
            private static readonly GameStatus.TextID[] HelpText = { GameStatus.TextID.FriendListHelp, GameStatus.TextID.FriendApplyingListHelp, GameStatus.TextID.FriendPendingListHelp };

            protected S4021(CGameSceneManager GameSceneManager, EFriendViewType ViewType, int BeginPageIndex) : this(GameSceneManager, BeginPageIndex)
            {
                m_ViewType = ViewType;
            }

            /// <summary>
            /// The friend state whose users a list shows: Friend for LIST (S4021), Applying, the
            /// requests this user sent, for APPLYING (S4022), and Pending, the requests this user
            /// received, for PENDING (S4023).
            /// </summary>
            public static GameStatus.FriendState GetFriendState(EFriendViewType ViewType)
            {
                return ListState[(int)ViewType];
            }
        }

        // Scene.S4022
        //   申請一覧
        public class S4022 : S4021
        {
            public S4022(CGameSceneManager GameSceneManager, int BeginPageIndex = 0) : base(GameSceneManager, EFriendViewType.APPLYING, BeginPageIndex)
            {
            }
        }
    }
}
