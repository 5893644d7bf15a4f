/*
 * Holds the state of the friend information screen: the friend being shown, where to go back to
 * (scene name, page index and scroll Y), and optional event and live-select context handed in by
 * the caller. The constructor stores these values and starts every display sprite, window and save
 * status as null. The active and collider methods skip any object that is still null. Only the
 * buttons, the windows and the save-status popup receive collider state; display sprites such as
 * the card and text receive only active state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GameStatus;

namespace Project
{
    using UDebug = UnityEngine.Debug;

    public partial class Scene : MonoBehaviour
    {
        // Scene.S4011
        //   フレンド情報
        public partial class S4011 : CGameScene
        {
            /// <summary>
            /// The friend whose details are shown, stored as passed in. S4001 passes the entry it
            /// found in m_friendCommonList.
            /// </summary>
            private GameStatus.FriendCommon     m_UserFriend;

            /// <summary>
            /// Name of the scene to return to. S4001 passes "S4001".
            /// </summary>
            private string                             m_ReturnSceneName;
            /// <summary>
            /// Stored together with m_ScrollYToReturn so the previous scene can be rebuilt at the
            /// same page and scroll position.
            /// </summary>
            private int                                m_BeginPageIndexToReturn;
            private float                              m_ScrollYToReturn;

            /// <summary>
            /// Optional context, stored unchanged. The constructor defaults are null, null, ROOT,
            /// true and 0.
            /// </summary>
            private CLiveSelectModel m_LiveSelectModel;
            private GameStatus.BaseEventList.BaseEvent      m_BaseEvent;
            private CEventMainView.ELocalState          m_EventStartState;
            private bool m_EventStartRankingMode;
            private float m_EventBeginScrollY;

            // Sprites
            private CSprite                 m_BackButton;
            /// <summary>
            /// Display sprites. Only the back, left and right buttons among them take collider
            /// state.
            /// </summary>
            private CCardSprite             m_Card;
            private CSprite                 m_CardLevel;
            private CNumberSprite           m_CardLevelNumber;
            private CSprite                 m_Base;
            private CSprite                 m_Level;
            private CNumberSprite           m_LevelNumber;
            private CTextSprite             m_Name;
            private CTextSprite             m_LastLogin;
            private CSprite                 m_LastLoginBase;
            private CTextSprite             m_LastLoginTime;

            private CSprite                 m_CommentBase;
            private CTextSprite             m_Comment;

            /// <summary>
            /// Side buttons. Like all sprites here, they stay null until created and are skipped
            /// until then.
            /// </summary>
            private CSprite                 m_LeftButton;
            private CSprite                 m_RightButton;

            // member data
			private CTextEditWindow m_SendCommentWindow;
			/// <summary>
			/// Generic popup, included in both active and collider control.
			/// </summary>
			private CPopupWindow m_PopupWindow;

            /// <summary>
            /// Friend request save status. It takes part in neither control method.
            /// </summary>
            private SaveStatus_FriendRequest     m_friendRequest;
			/// <summary>
			/// Wraps a friend message save together with its error popup, and receives both active
			/// and collider state.
			/// </summary>
			private CSaveStatusAndErrorPopup<SaveStatus_FriendMessage>	m_SaveStatusAndErrorPopup;

			/// <summary>
			/// Separate popup used for the send-comment flow, controlled in the same way as the
			/// others.
			/// </summary>
			private CPopupWindow		m_PopupWindowForSendComment;

            /// <summary>
            /// The base receives LoadStatus_SceneSetFriend.SetupInit(true). Optional parameters
            /// left out by the caller fall back to the defaults listed in the signature; for
            /// example, S4001 leaves ranking mode true and the event scroll Y at 0.
            /// </summary>
            public S4011(CGameSceneManager GameSceneManager, GameStatus.FriendCommon userFriend, string ReturnSceneName, int BeginPageIndexToReturn, float ScrollY, CLiveSelectModel LiveSelectModel = null, GameStatus.BaseEventList.BaseEvent baseEvent = null, CEventMainView.ELocalState StartState = CEventMainView.ELocalState.ROOT, bool EventStartRankingMode = true , float EventBeginScrollY = 0.0f) : base(GameSceneManager, LoadStatus_SceneSetFriend.SetupInit(true), null)
            {
                m_UserFriend                    = userFriend;

                m_ReturnSceneName          = ReturnSceneName;
                m_BeginPageIndexToReturn   = BeginPageIndexToReturn;
                m_ScrollYToReturn          = ScrollY;

                m_LiveSelectModel = LiveSelectModel;
                m_BaseEvent = baseEvent;
                m_EventStartState = StartState;
                m_EventStartRankingMode = EventStartRankingMode;
                m_EventBeginScrollY = EventBeginScrollY;

                //  Object
                m_BackButton              = null;
                m_Card                    = null;
                m_CardLevel               = null;
                m_CardLevelNumber         = null;
                m_Base                    = null;
                m_Level                   = null;
                m_LevelNumber             = null;
                m_Name                    = null;
                m_LastLogin               = null;
                m_LastLoginBase           = null;
                m_LastLoginTime           = null;
                m_CommentBase             = null;
                m_Comment                 = null;
                m_LeftButton              = null;
                m_RightButton             = null;

                //  member data
                m_SendCommentWindow   = null;
				m_PopupWindow		= null;
				m_friendRequest		= null;
                m_SaveStatusAndErrorPopup = null;
				m_PopupWindowForSendComment = null;

                //  Position
                SetRightOffsetPos       (new Vector2(GetViewSize().x, 0.0f));

                //  SceneUI
                m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
                // Requests the background, home menu and title bar for the next use. The status
                // window, character and balloon are not requested.
                m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN);
                m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
            }

            /// <summary>
            /// Forwards m_Active to every sprite and window that exists, including the display-only
            /// sprites.
            /// </summary>
            public override void onActiveControl(bool InputActive)
            {
                if (m_BackButton != null)           m_BackButton.ActiveControl(m_Active);
                if (m_Card != null)                 m_Card.ActiveControl(m_Active);
                if (m_CardLevel != null)            m_CardLevel.ActiveControl(m_Active);
                if (m_CardLevelNumber != null)      m_CardLevelNumber.ActiveControl(m_Active);
                if (m_Base != null)                 m_Base.ActiveControl(m_Active);
                if (m_Level != null)                m_Level.ActiveControl(m_Active);
                if (m_LevelNumber != null)          m_LevelNumber.ActiveControl(m_Active);
                if (m_Name != null)                 m_Name.ActiveControl(m_Active);
                if (m_LastLogin != null)            m_LastLogin.ActiveControl(m_Active);
                if (m_LastLoginBase != null)        m_LastLoginBase.ActiveControl(m_Active);
                if (m_LastLoginTime != null)        m_LastLoginTime.ActiveControl(m_Active);
                if (m_CommentBase != null)          m_CommentBase.ActiveControl(m_Active);
                if (m_Comment != null)              m_Comment.ActiveControl(m_Active);

                if (m_LeftButton != null)           m_LeftButton.ActiveControl(m_Active);
                if (m_RightButton != null)          m_RightButton.ActiveControl(m_Active);

                if (m_SendCommentWindow != null)    m_SendCommentWindow.ActiveControl(m_Active);

                if (m_PopupWindow != null)          m_PopupWindow.ActiveControl(m_Active);

                if (m_SaveStatusAndErrorPopup != null) m_SaveStatusAndErrorPopup.ActiveControl(m_Active);

                if (m_PopupWindowForSendComment != null) m_PopupWindowForSendComment.ActiveControl(m_Active);
            }

            /// <summary>
            /// Delegates to ColliderControlMain using the scene's m_Collider field rather than the
            /// argument.
            /// </summary>
            public override void onColliderControl(bool InputCollider)
            {
				ColliderControlMain(m_Collider);
            }

			/// <summary>
			/// Applies one collider state to every tappable object and window, so opening or
			/// closing a window can switch the whole screen in a single call.
			/// </summary>
			private void ColliderControlMain(bool Collider)
			{
				if (m_BackButton != null) m_BackButton.ColliderControl(Collider);
				if (m_LeftButton != null) m_LeftButton.ColliderControl(Collider);
				if (m_RightButton != null) m_RightButton.ColliderControl(Collider);
				if (m_PopupWindow != null) m_PopupWindow.ColliderControl(Collider);

                if (m_SendCommentWindow != null)         m_SendCommentWindow.ColliderControl(Collider);

                if (m_SaveStatusAndErrorPopup != null) m_SaveStatusAndErrorPopup.ColliderControl(Collider);

                if (m_PopupWindowForSendComment != null) m_PopupWindowForSendComment.ColliderControl(Collider);
            }
        }
    }
}
