/*
 * Defines five scenes nested in Scene, all derived from CGameScene, which the scene manager drives
 * through overrides such as Initialize, IsLoading, Update, UpdatePos and Dispose. S8002 and S8003
 * each wrap one event view and, when its confirm button is tapped, start a transition to a new
 * S8001 for the same event. S9011 shows a card from the main unit alongside a two-page
 * name-and-comment window that can be swiped, and opens edit dialogs whose results are saved
 * through a status-and-error popup. S9015 saves a password through the same popup pattern. S9030
 * pushes user profile values to analytics and then picks the next scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GameStatus;

namespace Project
{
    public partial class Scene : MonoBehaviour
    {
        public partial class S8002 : CGameScene
        {
            /// <summary>
            /// Forwards the current m_Collider field, not the InputCollider argument, to the group
            /// select view. The null check skips the call when no view exists, as after Dispose.
            /// </summary>
            public override void onColliderControl(bool InputCollider)
            {
                if (m_GroupSelectView != null)
                {
                    m_GroupSelectView.ColliderControl(m_Collider);
                }
            }

            /// <summary>
            /// Passes the shared sprite observer to the view's Dispose and then clears the field,
            /// so later calls to IsLoading, Update or UpdatePos find no view and do nothing.
            /// </summary>
            public override void Dispose()
            {
                if (m_GroupSelectView != null)
                {
                    m_GroupSelectView.Dispose(m_SpriteObserver);
                    m_GroupSelectView = null;
                }
            }

            /// <summary>
            /// The view is built at the scene's base position and depth, and the sprite observer is
            /// then given that same base so sprites it tracks line up with the view.
            /// </summary>
            public override void Initialize()
            {
                PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

               m_GroupSelectView = new CEventGroupSelectView(m_Event, 0, m_BasePos, m_BaseZ, m_SpriteObserver, m_GameSceneManager, GetGameObjectFactory());

                m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);
            }

            /// <summary>
            /// The scene counts as loading only while a view exists and reports loading; with no
            /// view it counts as loaded.
            /// </summary>
            public override bool IsLoading()
            {
                if(m_GroupSelectView != null && m_GroupSelectView.IsLoading())
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// UpdateLoading runs every frame, whatever the scene's state, so loading keeps going
            /// while the scene is inactive; input is handled only when both m_Active and m_Collider
            /// are set.
            /// </summary>
            public override void Update()
            {
                if( m_GroupSelectView != null )
                {
                    m_GroupSelectView.UpdateLoading();
                }

                if (m_Active && m_Collider)
                {
                    Event();
                }
            }

            /// <summary>
            /// The base position is updated first, so the view reads the scene's current offsets
            /// when it repositions.
            /// </summary>
            public override void UpdatePos()
            {
                base.UpdatePos();

                if( m_GroupSelectView != null )
                {
                    m_GroupSelectView.UpdatePos();
                }
            }

            /// <summary>
            /// Calls the view without a null check, so it needs Initialize to have created the view
            /// before Update reaches this with m_Active and m_Collider set.
            /// </summary>
            void Event()
            {
                m_GroupSelectView.Update( m_GameSceneManager.GetInputState() );

                if( m_GroupSelectView.IsTappedOKButton() )
                {
                    PlayTapSE();
                    // Starts a fade-out-in transition to a new S8001 that gets the same event, the
                    // ROOT local state, true and 0.0f.
                    m_GameSceneManager.BeginTransition( new S8001( m_GameSceneManager, m_Event, CEventMainView.ELocalState.ROOT, true, 0.0f ), ESceneTransitionType.FADEOUTIN );
                }
            }
        }

        /// <summary>
        /// Scene that wraps a music select view for one event and returns to S8001 when its start
        /// button is tapped. It follows the same lifecycle pattern as S8002.
        /// </summary>
        public class S8003 : CGameScene
        {
            /// <summary>
            /// The event this scene was opened for. It is passed to the view and to the S8001 built
            /// on exit.
            /// </summary>
            GameStatus.BaseEventList.BaseEvent m_Event = null;
            CEventMusicSelectView m_MusicSelectView = null;

            /// <summary>
            /// The view is created in Initialize, not here. The constructor only stores the event
            /// and sets up positioning and the shared home UI.
            /// </summary>
            public S8003(CGameSceneManager GameSceneManager, GameStatus.BaseEventList.BaseEvent ev ) : base(GameSceneManager, null, null)
            {
                m_Event = ev;
                m_MusicSelectView = null;

                // The right offset is one full view width. The scene manager is asked to use the
                // status window and title bar for the next scene.
                SetRightOffsetPos(new Vector2(GetViewSize().x, 0));
                m_GameSceneManager.GetHomeUISet().SetNextUseStatusWindow();
                m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
            }

            /// <summary>
            /// Forwards the m_Active field, not the InputActive argument, to the view.
            /// </summary>
            public override void onActiveControl(bool InputActive)
            {
                if( m_MusicSelectView != null )
                {
                    m_MusicSelectView.ActiveControl(m_Active);
                }
            }

            public override void onColliderControl(bool InputCollider)
            {
                if( m_MusicSelectView != null )
                {
                    m_MusicSelectView.ColliderControl(m_Collider);
                }
            }

            public override void Dispose()
            {
                if( m_MusicSelectView != null )
                {
                    m_MusicSelectView.Dispose( m_SpriteObserver );
                    m_MusicSelectView = null;
                }
            }

            public override void Initialize()
            {
                PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

                // The view gets the same base position, depth and sprite observer as the scene.
                // The observer's base is set afterwards to match.
                m_MusicSelectView = new CEventMusicSelectView(m_Event, 0, m_BasePos, m_BaseZ, m_SpriteObserver, m_GameSceneManager, GetGameObjectFactory());

                m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);
            }

            public override bool IsLoading()
            {
                if(m_MusicSelectView != null && m_MusicSelectView.IsLoading())
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// UpdateLoading runs every frame. Input handling through Event runs only when the
            /// scene is active and collider input is on.
            /// </summary>
            public override void Update()
            {
                if( m_MusicSelectView != null )
                {
                    m_MusicSelectView.UpdateLoading();
                }

                if (m_Active && m_Collider)
                {
                    Event();
                }
            }

            public override void UpdatePos()
            {
                base.UpdatePos();

                if( m_MusicSelectView != null )
                {
                    m_MusicSelectView.UpdatePos();
                }
            }

            /// <summary>
            /// Needs Initialize to have created the view, because the view is used without a null
            /// check.
            /// </summary>
            void Event()
            {
                m_MusicSelectView.Update( m_GameSceneManager.GetInputState() );

                if( m_MusicSelectView.IsTappedStartButton() )
                {
                    PlayTapSE();
                    // A tapped start button plays the tap sound and fades out to a new S8001 for
                    // the same event at its ROOT state.
                    m_GameSceneManager.BeginTransition( new S8001( m_GameSceneManager, m_Event, CEventMainView.ELocalState.ROOT, true, 0.0f ), ESceneTransitionType.FADEOUTIN );
                }
            }
        }

        /// <summary>
        /// Scene that shows a card from the main unit and a name window with two horizontally
        /// scrolled pages. On the comment page m_CommentViewActive is true; on the other page it is
        /// false, shifted left by m_ScrollWidth. From this scene the user can edit the name and
        /// comment, and each edit is saved through its own status popup.
        /// </summary>
        public class S9011 : CGameScene
        {
            /// <summary>
            /// DEFAULT means the scene accepts swipes. TRANSITION_PAGE means the name window is
            /// animating to its snap position, and swipes are ignored.
            /// </summary>
            enum ELocalState
            {
                DEFAULT,
                TRANSITION_PAGE,
            }

            ELocalState m_LocalState = ELocalState.DEFAULT;
            /// <summary>
            /// Index into the main unit's card list. Tapping the card cycles it through 0 to 4.
            /// </summary>
            int m_CardViewIndex = 0;
            CCardSprite m_Card = null;
            CUserInfoNameWindow m_NameWindow = null;
            CTextEditWindow m_NameEditWindow = null;
            CTextEditWindow m_CommentEditWindow = null;
            CLRArrow m_LRArrow = null;
            CInputRect m_InputRect = null;
            /// <summary>
            /// During a drag this holds the swipe distance added up relative to the current page.
            /// While a page transition runs, it holds the absolute scroll instead.
            /// EndLocalTransition resets it to 0.
            /// </summary>
            float m_TotalScrollX = 0;
            float m_BeginScrollX = 0;
            float m_EndScrollX = 0;
            /// <summary>
            /// Seconds spent so far in the current page transition.
            /// </summary>
            float m_LocalTransitionParseTime = 0;
            /// <summary>
            /// The state to restore when the page transition finishes.
            /// </summary>
            ELocalState m_NextLocalState = ELocalState.DEFAULT;
            bool m_CommentViewActive = true;
            /// <summary>
            /// The page value that m_CommentViewActive takes once the running transition ends.
            /// </summary>
            bool m_NextCommentViewActive = false;
            /// <summary>
            /// Width of one page. It equals the width of the input rectangle created in Initialize,
            /// so one full drag across the rectangle moves one page.
            /// </summary>
            float m_ScrollWidth = 1112.0f;
            
            /// <summary>
            /// At most one save popup per kind exists at a time. While either popup is non-null,
            /// Event sends all input to it.
            /// </summary>
            CSaveStatusAndErrorPopup<SaveStatus_UserInfo> m_SaveStatusAndErrorPopupForUserName = null;
            CSaveStatusAndErrorPopup<SaveStatus_UserInfo> m_SaveStatusAndErrorPopupForComment = null;

            /// <summary>
            /// m_LeftBasePos is created here because the card is placed on it rather than on
            /// m_BasePos. The offsets are set to one view width on each side.
            /// </summary>
            public S9011(CGameSceneManager GameSceneManager) : base(GameSceneManager, null, null)
            {
                m_LeftBasePos = new CSpriteBasePos();

                SetLeftOffsetPos(new Vector2(-GetViewSize().x, 0));
                SetRightOffsetPos(new Vector2(GetViewSize().x, 0));
                m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
                m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE);
                m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
            }

            /// <summary>
            /// Forwards the m_Active field to every part that currently exists. Parts that are
            /// null, such as closed dialogs, are skipped.
            /// </summary>
            public override void onActiveControl(bool InputActive)
            {
                if (m_Card != null)
                {
                    m_Card.ActiveControl(m_Active);
                }

                if (m_NameWindow != null)
                {
                    m_NameWindow.ActiveControl( m_Active );
                }

                if (m_NameEditWindow != null)
                {
                    m_NameEditWindow.ActiveControl(m_Active);
                }

                if (m_CommentEditWindow != null)
                {
                    m_CommentEditWindow.ActiveControl(m_Active);
                }

                if (m_LRArrow != null)
                {
                    m_LRArrow.ActiveControl(m_Active);
                }

                if (m_SaveStatusAndErrorPopupForUserName != null)
                {
                    m_SaveStatusAndErrorPopupForUserName.ActiveControl(m_Active);
                }

                if (m_SaveStatusAndErrorPopupForComment != null)
                {
                    m_SaveStatusAndErrorPopupForComment.ActiveControl(m_Active);
                }
            }

            /// <summary>
            /// Forwards m_Collider through ColliderControlMain so that the name window also gets
            /// the current page.
            /// </summary>
            public override void onColliderControl(bool InputCollider)
            {
                ColliderControlMain(m_Collider);
            }

            /// <summary>
            /// Turns collider input on or off for every existing part. Callers pass false while a
            /// dialog or popup is modal and true after it closes. The name window also gets
            /// m_CommentViewActive, so it can tell which page's controls to enable.
            /// </summary>
            void ColliderControlMain(bool Collider)
            {
                if (m_Card != null)
                {
                    m_Card.ColliderControl(Collider);
                }

                if (m_NameWindow != null)
                {
                    m_NameWindow.ColliderControl( Collider, m_CommentViewActive );
                }

                if (m_NameEditWindow != null)
                {
                    m_NameEditWindow.ColliderControl(Collider);
                }

                if (m_CommentEditWindow != null)
                {
                    m_CommentEditWindow.ColliderControl(Collider);
                }

                if (m_SaveStatusAndErrorPopupForUserName != null)
                {
                    m_SaveStatusAndErrorPopupForUserName.ColliderControl(Collider);
                }

                if (m_SaveStatusAndErrorPopupForComment != null)
                {
                    m_SaveStatusAndErrorPopupForComment.ColliderControl(Collider);
                }
            }

            /// <summary>
            /// Disposes the popups and dialogs first, then the arrow, the name window and finally
            /// the card. Each field is nulled so that a repeated call does nothing.
            /// </summary>
            public override void Dispose()
            {
                if (m_SaveStatusAndErrorPopupForComment != null)
                {
                    m_SaveStatusAndErrorPopupForComment.Dispose();
                    m_SaveStatusAndErrorPopupForComment = null;
                }

                if (m_SaveStatusAndErrorPopupForUserName != null)
                {
                    m_SaveStatusAndErrorPopupForUserName.Dispose();
                    m_SaveStatusAndErrorPopupForUserName = null;
                }
                
                if( m_LRArrow != null )
                {
                    m_LRArrow.Dispose();
                    m_LRArrow = null;
                }

                if( m_CommentEditWindow != null )
                {
                    m_CommentEditWindow.Dispose();
                    m_CommentEditWindow = null;
                }

                if (m_NameEditWindow != null)
                {
                    m_NameEditWindow.Dispose();
                    m_NameEditWindow = null;
                }

                if (m_NameWindow != null)
                {
                    m_NameWindow.Dispose();
                    m_NameWindow = null;
                }

                if (m_Card != null)
                {
                    m_Card.Dispose(null);
                    m_Card = null;
                }
            }

            /// <summary>
            /// Builds the card for the current index, the name window from the common user data,
            /// the left and right arrows, and the swipe area. The arrows need m_LRArrow, so
            /// UpdateShowButton must run after it is created.
            /// </summary>
            public override void Initialize()
            {
                PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

                CreateCard(m_CardViewIndex);

                m_NameWindow = new CUserInfoNameWindow(GameData.inst.m_userCommon, 0, m_BasePos, m_BaseZ, GetGameObjectFactory());
                // The two arrow positions share y 494. The last argument names the arrow image.
                m_LRArrow = new CLRArrow(new Vector2(677, 494), new Vector2(1885, 494), 4, GetGameObjectFactory(), "common_img_arrow");
                // The swipe area is 1112 wide, the same as m_ScrollWidth, starting at x 726.
                m_InputRect = new CInputRect(new Rect(726, 113, 1112, 674));
                m_LRArrow.SetSpriteObserver( m_SpriteObserver );

                m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);
                UpdateShowButton();

                m_GameSceneManager.SetNextTitleText(GameStatus.TextID.UserInfo);
            }
            
            /// <summary>
            /// Only the card is awaited. When CreateCard left m_Card null, the scene counts as
            /// loaded.
            /// </summary>
            public override bool IsLoading()
            {
                if( m_Card != null && m_Card.IsLoading() )
                {
                    return true;
                }
                
                return false;
            }
            
            /// <summary>
            /// Card loading advances every frame. Input handling runs only while both m_Active and
            /// m_Collider are set.
            /// </summary>
            public override void Update()
            {
                if (m_Card != null)
                {
                    m_Card.UpdateLoading();
                }
                
                if (m_Active && m_Collider)
                {
                    Event();
                }
            }

            public override void UpdatePos()
            {
                base.UpdatePos();

                if( m_Card != null )
                {
                    m_Card.UpdatePos();
                }

                if (m_NameWindow != null)
                {
                    m_NameWindow.UpdatePos();
                }
            }

            /// <summary>
            /// Handles input with a fixed priority: the name save popup, then the comment save
            /// popup, then the name editor, then the comment editor. Only the first of these that
            /// exists gets input this frame. When none exists, the swipe area, card and name window
            /// get input. The arrows animate first, so they keep moving while a dialog is open.
            /// </summary>
            void Event()
            {
                if( m_LRArrow != null )
                {
                    m_LRArrow.UpdateFrame();
                }

                if (m_SaveStatusAndErrorPopupForUserName != null)
                {
                    UpdateSaveStatusForUserName();
                    return;
                }

                if (m_SaveStatusAndErrorPopupForComment != null)
                {
                    UpdateSaveStatusForComment();
                    return;
                }
                
                if (m_NameEditWindow != null)
                {
                    UpdateNameEditWindow();
                    return;
                }
                
                if (m_CommentEditWindow != null)
                {
                    UpdateCommentEditWindow();
                    return;
                }

                // The swipe area is checked before the card and name window, so CheckPageSwipe
                // later in this frame sees the current drag.
                m_InputRect.Check(m_GameSceneManager.GetInputState());

                if( m_Card != null )
                {
                    m_Card.CheckInput(m_GameSceneManager.GetInputState());
                }

                m_NameWindow.CheckInput(m_GameSceneManager.GetInputState());

                // Tapping the card advances the index and rebuilds the card. For example, at index
                // 4 the increment gives 5, which wraps to 0.
                if( m_Card != null && m_Card.IsTapped() )
                {
                    PlayTapSE();
                    if ((++m_CardViewIndex) >= 5) m_CardViewIndex = 0;
                    CreateCard(m_CardViewIndex);
                    // CreateCard may leave m_Card null, so the new card's collider is enabled only
                    // when one was built.
                    if (m_Card != null) m_Card.ColliderControl(true);

                    // Re-sorts Layer1 so that the newly created card objects take their place in
                    // the draw order.
                    Common.ObjectSorting(Unity.Scene.Canvas.Layer1);
                }

                if (m_NameWindow.IsTappedNameEditButton())
                {
                    PlayTapSE();
                    OpenNameEditWindow();
                }

                if( m_NameWindow.IsTappedCommentBox() )
                {
                    PlayTapSE();
                    OpenCommentEditWindow();
                }

                // The transition advances before the swipe check, so a transition that ends this
                // frame restores DEFAULT and the next frame can start a new drag.
                UpdateLocalTransition();
                CheckPageSwipe();
            }

            /// <summary>
            /// While a drag lasts, the name window follows the finger. On release with any drag
            /// distance, a snap animation starts toward a page. A drag of at least 100 units toward
            /// the other page switches pages. A shorter drag returns to the current page.
            /// </summary>
            void CheckPageSwipe()
            {
                if (m_LocalState == ELocalState.TRANSITION_PAGE)
                {
                    return;
                }

                if (m_InputRect.IsSwiping())
                {
                    float swiperate_x = m_InputRect.GetSwipeDistance().x;

                    m_TotalScrollX += swiperate_x;
                    // On the other page the window sits a further m_ScrollWidth to the left. Its
                    // controls are disabled and its input cleared during the drag, so releasing
                    // does not also count as a tap.
                    m_NameWindow.SetScrollX(m_TotalScrollX + ((m_CommentViewActive == false) ? -m_ScrollWidth : 0));
                    m_NameWindow.ColliderControl(false, m_CommentViewActive);
                    m_NameWindow.ClearInput();
                }
                else
                {
                    // A zero total means no drag took place since the last transition, so no
                    // animation starts.
                    if (m_TotalScrollX != 0)
                    {
                        // Example: on the comment page, a drag of -150 gives begin -150 and end
                        // -1112, switching pages. On the other page, a drag of +50 gives begin 50
                        // - 1112 = -1062 and end -1112, snapping back.
                        m_BeginScrollX = m_TotalScrollX + ((m_CommentViewActive == false) ? -m_ScrollWidth : 0);

                        if (m_CommentViewActive == true && m_TotalScrollX <= -100)
                        {
                            m_EndScrollX = -m_ScrollWidth;
                            m_NextCommentViewActive = false;
                        }
                        else if (m_CommentViewActive == false && m_TotalScrollX >= 100)
                        {
                            m_EndScrollX = 0;
                            m_NextCommentViewActive = true;
                        }
                        else
                        {
                            m_EndScrollX = (m_CommentViewActive == true) ? 0 : -m_ScrollWidth;
                            m_NextCommentViewActive = m_CommentViewActive;
                        }

                        // Passing the current state as the next state makes the transition return
                        // to that state when it ends.
                        BeginLocalTransition(m_LocalState, ELocalState.TRANSITION_PAGE);
                        
                        // Input stays disabled for the whole animation. EndLocalTransition enables
                        // it again.
                        m_GameSceneManager.GetInputState().SetValid(false);
                    }
                }
            }

            /// <summary>
            /// Resets the timer, remembers the state to return to, and enters the transition state.
            /// The arrows still show the old page here, because m_CommentViewActive changes only in
            /// EndLocalTransition.
            /// </summary>
            void BeginLocalTransition(ELocalState NextLocalState, ELocalState TransitionState)
            {
                m_LocalTransitionParseTime = 0;
                m_NextLocalState = NextLocalState;
                m_LocalState = TransitionState;
                UpdateShowButton();
            }
            
            /// <summary>
            /// Places the window exactly at the target and enables the controls of the new page,
            /// then commits the page value. It clears the drag total so the next swipe starts from
            /// zero, and enables input again.
            /// </summary>
            void EndLocalTransition()
            {
                m_LocalState = m_NextLocalState;
                m_NameWindow.SetScrollX(m_EndScrollX);
                m_NameWindow.ColliderControl(true, m_NextCommentViewActive);
                m_CommentViewActive = m_NextCommentViewActive;
                m_TotalScrollX = 0;

                m_GameSceneManager.GetInputState().SetValid(true);
                UpdateShowButton();
            }
            
            void UpdateLocalTransition()
            {
                switch (m_LocalState)
                {
                    case ELocalState.TRANSITION_PAGE:
                        UpdateLocalTransitionPage();
                        break;
                }
            }

            /// <summary>
            /// Duration scales with distance: moving one full view width takes 0.5 s. If begin
            /// already equals end, the duration is 0, and the &gt;= test ends the transition on the
            /// first frame without dividing.
            /// </summary>
            void UpdateLocalTransitionPage()
            {
                m_LocalTransitionParseTime += Time.deltaTime;
                float ParseTime = 0.5f * Mathf.Abs(m_EndScrollX - m_BeginScrollX) / GetViewSize().x;
                
                if( m_LocalTransitionParseTime >= ParseTime )
                {
                    EndLocalTransition();
                }
                else
                {
                    // Interpolates linearly. Halfway through the duration, the scroll is at the
                    // midpoint between begin and end.
                    m_TotalScrollX = m_BeginScrollX + (m_EndScrollX - m_BeginScrollX) * (m_LocalTransitionParseTime / ParseTime);
                    m_NameWindow.SetScrollX(m_TotalScrollX);
                }
            }

            /// <summary>
            /// The left arrow shows only on the other page and the right arrow only on the comment
            /// page, so exactly one of them shows at a time.
            /// </summary>
            void UpdateShowButton()
            {
                m_LRArrow.SetShowLeft( !m_CommentViewActive );
                m_LRArrow.SetShowRight( m_CommentViewActive );
            }

            /// <summary>
            /// Does nothing if the editor is already open. Otherwise it disables every other
            /// control in the scene and in the shared UI set, so only the editor takes input.
            /// </summary>
            void OpenNameEditWindow()
            {
                if( m_NameEditWindow != null )
                {
                    return;
                }
                
                // The editor starts from the stored name. The last argument is 10, the same upper
                // limit that IsSafeNameText enforces.
                m_NameEditWindow = new CTextEditWindow(100, false, GameData.inst.m_userCommon.m_name, "プロデューサー名変更", "プロデューサー名を入力してください。\nプロデューサー名は１文字以上１０文字以内で入力できます。", false, "common_btn_cancel", "common_btn_decision", GetGameObjectFactory(), 10);
                ColliderControlMain(false);
                m_NameEditWindow.ColliderControl(true);
                m_GameSceneManager.ColliderControlUISet(false);
            }

            /// <summary>
            /// Accepts names of 1 to 10 characters by string Length. An empty name gives 0 and is
            /// rejected.
            /// </summary>
            static bool IsSafeNameText(string NameText)
            {
                int Length = NameText.Length;

                if (Length < 1 || Length > 10)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// The decide button is enabled or disabled every frame from the current text, so an
            /// out-of-range name cannot be confirmed.
            /// </summary>
            void UpdateNameEditWindow()
            {
                m_NameEditWindow.CheckInput(m_GameSceneManager.GetInputState());

                bool SafeNameText = IsSafeNameText(m_NameEditWindow.GetText());
                m_NameEditWindow.SetEnableRightButton( SafeNameText );

                // Cancel or close brings back the scene and shared UI controls and discards the
                // editor without saving.
                if (m_NameEditWindow.IsTappedLeftButton() || m_NameEditWindow.IsTappedCloseButton() )
                {
                    PlaySE(GameStatus.SystemSoundID.SE_Back);
                    ColliderControlMain(true);
                    m_GameSceneManager.ColliderControlUISet(true);
                    m_NameEditWindow.Dispose();
                    m_NameEditWindow = null;
                    return;
                }

                // Confirming shows the new name at once and starts the save. SUCCEEDED later
                // rewrites the name from the stored user data. BeginSaveStatusForUserName disables
                // the controls again right after they are re-enabled here.
                if (m_NameEditWindow.IsTappedRightButton())
                {
                    PlayTapSE();
                    ColliderControlMain(true);
                    m_GameSceneManager.ColliderControlUISet(true);
                    m_NameWindow.SetNameText(m_NameEditWindow.GetText());
                    BeginSaveStatusForUserName( m_NameEditWindow.GetText() );
                    m_NameEditWindow.Dispose();
                    m_NameEditWindow = null;
                    return;
                }
            }

            /// <summary>
            /// Same open pattern as the name editor: a single instance, with all other controls
            /// disabled while it is open.
            /// </summary>
            void OpenCommentEditWindow()
            {
                if (m_CommentEditWindow != null)
                {
                    return;
                }

                // The comment editor has its own title, prompt, flags and OK button, with 100 as
                // its last argument.
                m_CommentEditWindow = new CTextEditWindow(100, true, GameData.inst.m_userCommon.m_comment, "コメント変更", "個人情報や公序良俗に反する内容は書き込まないでください。", true, "common_btn_cancel", "common_btn_ok", GetGameObjectFactory(), 100);
                ColliderControlMain(false);
                m_CommentEditWindow.ColliderControl(true);
                m_GameSceneManager.ColliderControlUISet(false);
            }

            /// <summary>
            /// Unlike the name editor, the confirm button is never disabled here, so any text,
            /// including empty text, can be saved.
            /// </summary>
            void UpdateCommentEditWindow()
            {
                m_CommentEditWindow.CheckInput(m_GameSceneManager.GetInputState());
                
                if (m_CommentEditWindow.IsTappedLeftButton() || m_CommentEditWindow.IsTappedCloseButton())
                {
                    PlaySE(GameStatus.SystemSoundID.SE_Back);
                    ColliderControlMain(true);
                    m_GameSceneManager.ColliderControlUISet(true);
                    m_CommentEditWindow.Dispose();
                    m_CommentEditWindow = null;
                    return;
                }
                
                if (m_CommentEditWindow.IsTappedRightButton())
                {
                    PlayTapSE();
                    ColliderControlMain(true);
                    m_GameSceneManager.ColliderControlUISet(true);

                    string Text = m_CommentEditWindow.GetText();
                    // Removes only line feed characters, so a multi-line entry is saved as one
                    // line. Carriage returns are not removed.
                    Text = Text.Replace("\n", string.Empty);
                    m_NameWindow.SetCommentText(Text);
                    BeginSaveStatusForComment(Text);
                    m_CommentEditWindow.Dispose();
                    m_CommentEditWindow = null;
                    return;
                }
            }

            /// <summary>
            /// Always disposes the old card first. It then builds a new one only if the main unit
            /// exists and has at least 5 card slots, and if the chosen slot holds a card. In every
            /// other case m_Card stays null.
            /// </summary>
            void CreateCard(int Index)
            {
                if (m_Card != null)
                {
                    m_Card.Dispose(null);
                    m_Card = null;
                }

                GameStatus.UserUnitList.UserUnit userunit = Scene.m_GameData.m_userUnitList.GetMainUnit();
                if( userunit == null || userunit.m_UserCardList == null || userunit.m_UserCardList.Length < 5 )
                {
                    return;
                }

                GameStatus.UserCard usercard = userunit.m_UserCardList[Index];
                if( usercard == null )
                {
                    return;
                }

                // The card uses the default image type at a fixed position and scale on
                // m_LeftBasePos.
                m_Card = new CCardSprite(usercard, GameStatus.CardImageType.Default, new Vector2(325.5f, 503.3f), 0, 0.7222387f, m_LeftBasePos, m_BaseZ, null, GetGameObjectFactory());
            }

            /// <summary>
            /// Closes any earlier name save before starting a new one. It then disables all other
            /// controls so that only the popup can take input.
            /// </summary>
            void BeginSaveStatusForUserName(string UserName)
            {
                CloseSaveStatusForUserName();
                // The save is started here by Start. The popup then reports its progress each
                // frame through Update.
                m_SaveStatusAndErrorPopupForUserName = new CSaveStatusAndErrorPopup<SaveStatus_UserInfo>(SaveStatus_UserInfo.SetupInitUserName(UserName).Start() as SaveStatus_UserInfo, GetGameObjectFactory());
                ColliderControlMain( false );
                m_GameSceneManager.ColliderControlUISet( false );
            }

            /// <summary>
            /// Handles each popup status. UPDATING and DOPOPUP need no action. SUCCEEDED and CANCEL
            /// close the popup and bring back the controls. OPENPOPUP leaves only the popup with
            /// collider input. REBOOT disposes the popup and fades out to S1011 without re-enabling
            /// the controls.
            /// </summary>
            void UpdateSaveStatusForUserName()
            {
                switch (m_SaveStatusAndErrorPopupForUserName.Update(m_GameSceneManager.GetInputState()))
                {
                case ESaveStatusAndErrorPopupStatus.UPDATING:
                    break;
                case ESaveStatusAndErrorPopupStatus.SUCCEEDED:
                    CloseSaveStatusForUserName();
                    ColliderControlMain(true);
                    m_GameSceneManager.ColliderControlUISet(true);

                    // After a successful save, the name window and the status window's producer
                    // name are refreshed from the stored user data.
                    m_NameWindow.SetNameText(GameData.inst.m_userCommon.m_name);
                    m_GameSceneManager.GetHomeUISet().GetStatusWindow().UpdateProducerName();
                    break;
                case ESaveStatusAndErrorPopupStatus.OPENPOPUP:
                    ColliderControlMain(false);
                    m_GameSceneManager.ColliderControlUISet(false);
                    m_SaveStatusAndErrorPopupForUserName.ColliderControl(true);
                    break;
                case ESaveStatusAndErrorPopupStatus.DOPOPUP:
                    break;
                case ESaveStatusAndErrorPopupStatus.CANCEL:
                    m_SaveStatusAndErrorPopupForUserName.Dispose();
                    m_SaveStatusAndErrorPopupForUserName = null;
                    ColliderControlMain(true);
                    m_GameSceneManager.ColliderControlUISet(true);
                    break;
                case ESaveStatusAndErrorPopupStatus.REBOOT:
                    m_SaveStatusAndErrorPopupForUserName.Dispose();
                    m_SaveStatusAndErrorPopupForUserName = null;
                    m_GameSceneManager.BeginTransition( new S1011(m_GameSceneManager), ESceneTransitionType.FADEOUTIN );
                    break;
               }
            }
            
            /// <summary>
            /// Safe to call when no popup exists. Used before starting a new save and after
            /// success.
            /// </summary>
            void CloseSaveStatusForUserName()
            {
                if( m_SaveStatusAndErrorPopupForUserName == null )
                {
                    return;
                }
                m_SaveStatusAndErrorPopupForUserName.Dispose();
                m_SaveStatusAndErrorPopupForUserName = null;
            }

            /// <summary>
            /// Same flow as the name save, using the comment setup of SaveStatus_UserInfo.
            /// </summary>
            void BeginSaveStatusForComment(string Comment)
            {
                CloseSaveStatusForComment();
                m_SaveStatusAndErrorPopupForComment = new CSaveStatusAndErrorPopup<SaveStatus_UserInfo>(SaveStatus_UserInfo.SetupInitUserComment(Comment).Start() as SaveStatus_UserInfo, GetGameObjectFactory());
                ColliderControlMain( false );
                m_GameSceneManager.ColliderControlUISet( false );
            }

            /// <summary>
            /// Status handling matches UpdateSaveStatusForUserName. On success, only the comment
            /// text is refreshed from the stored user data.
            /// </summary>
            void UpdateSaveStatusForComment()
            {
                switch (m_SaveStatusAndErrorPopupForComment.Update(m_GameSceneManager.GetInputState()))
                {
                case ESaveStatusAndErrorPopupStatus.UPDATING:
                    break;
                case ESaveStatusAndErrorPopupStatus.SUCCEEDED:
                    CloseSaveStatusForComment();
                    ColliderControlMain(true);
                    m_GameSceneManager.ColliderControlUISet(true);

                    m_NameWindow.SetCommentText( GameData.inst.m_userCommon.m_comment );
                    break;
                case ESaveStatusAndErrorPopupStatus.OPENPOPUP:
                    ColliderControlMain(false);
                    m_GameSceneManager.ColliderControlUISet(false);
                    m_SaveStatusAndErrorPopupForComment.ColliderControl(true);
                    break;
                case ESaveStatusAndErrorPopupStatus.DOPOPUP:
                    break;
                case ESaveStatusAndErrorPopupStatus.CANCEL:
                    m_SaveStatusAndErrorPopupForComment.Dispose();
                    m_SaveStatusAndErrorPopupForComment = null;
                    ColliderControlMain(true);
                    m_GameSceneManager.ColliderControlUISet(true);
                    break;
                case ESaveStatusAndErrorPopupStatus.REBOOT:
                    m_SaveStatusAndErrorPopupForComment.Dispose();
                    m_SaveStatusAndErrorPopupForComment = null;
                    m_GameSceneManager.BeginTransition( new S1011(m_GameSceneManager), ESceneTransitionType.FADEOUTIN );
                    break;
               }
            }
            
            void CloseSaveStatusForComment()
            {
                if( m_SaveStatusAndErrorPopupForComment == null )
                {
                    return;
                }
                m_SaveStatusAndErrorPopupForComment.Dispose();
                m_SaveStatusAndErrorPopupForComment = null;
            }
        }

        /// <summary>
        /// Scene that either shows an existing code and password or asks for a password and saves
        /// it through a status popup. It exits to S1101, or to S1011 on REBOOT.
        /// </summary>
        public class S9015 : CGameScene
        {
            CInheritingMainView m_MainView = null;

            /// <summary>
            /// Non-null only while a password save is running or showing its error popup. While it
            /// exists, Event sends all input to it.
            /// </summary>
            CSaveStatusAndErrorPopup<SaveStatus_TakeOver> m_SaveStatusAndErrorPopup = null;

            public S9015(CGameSceneManager GameSceneManager) : base(GameSceneManager, null, null)
            {
                SetLeftOffsetPos(new Vector2(-GetViewSize().x, 0));
                SetRightOffsetPos(new Vector2(GetViewSize().x, 0));
                // Both arguments of the transition-in Z order are set to the SCENEPOPUP layer.
                SetTransitionInZOrder(CGameSceneManager.EZOrder.SCENEPOPUP, CGameSceneManager.EZOrder.SCENEPOPUP);
                m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
                m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE);
                m_GameSceneManager.GetHomeUISet().SetNextUseStatusWindow();
            }

            /// <summary>
            /// Forwards the m_Active field to the main view and to the popup when one exists.
            /// </summary>
            public override void onActiveControl(bool InputActive)
            {
                if (m_MainView != null)
                {
                    m_MainView.ActiveControl(m_Active);
                }

                if (m_SaveStatusAndErrorPopup != null)
                {
                    m_SaveStatusAndErrorPopup.ActiveControl(m_Active);
                }
            }

            public override void onColliderControl(bool InputCollider)
            {
                ColliderControlMain(m_Collider);
            }

            /// <summary>
            /// Turns collider input on or off for the main view and any save popup. Modal phases
            /// pass false.
            /// </summary>
            void ColliderControlMain(bool Collider)
            {
                if (m_MainView != null)
                {
                    m_MainView.ColliderControl(Collider);
                }

                if (m_SaveStatusAndErrorPopup != null)
                {
                    m_SaveStatusAndErrorPopup.ColliderControl(Collider);
                }
            }

            /// <summary>
            /// The popup is closed before the main view is disposed with the shared sprite
            /// observer.
            /// </summary>
            public override void Dispose()
            {
                CloseSaveStatus();

                if (m_MainView != null)
                {
                    m_MainView.Dispose(m_SpriteObserver);
                    m_MainView = null;
                }
            }

            /// <summary>
            /// If both a code and a password are stored, the result popup opens with true as its
            /// third argument. Otherwise the input view opens. The save-success path opens the same
            /// popup with false.
            /// </summary>
            public override void Initialize()
            {
                PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

                m_MainView = new CInheritingMainView( 0, m_BasePos, m_BaseZ, m_SpriteObserver, GetGameObjectFactory());

                string Code = GameData.inst.m_userTakeOverList.getTakeOverCode();
                string Password = GameData.inst.m_userTakeOverList.getPassword();
                // Each string must be neither null nor empty. This is the same test as
                // string.IsNullOrEmpty.
                if (Code != null && Code != string.Empty && Password != null && Password != string.Empty)
                {
                    m_MainView.OpenResultPopup(Code, Password, true);
                }
                else
                {
                    m_MainView.OpenInputView();
                }

                m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);
            }

            /// <summary>
            /// No loading to advance here. Input is handled only while m_Active and m_Collider are
            /// both set.
            /// </summary>
            public override void Update()
            {
                if( m_Active && m_Collider )
                {
                    Event();
                }
            }

            public override void UpdatePos()
            {
                base.UpdatePos();

                if (m_MainView != null)
                {
                    m_MainView.UpdatePos();
                }
            }

            /// <summary>
            /// The shared home UI stays without collider input every frame while this scene runs.
            /// It is re-enabled only just before the two transitions to S1101.
            /// </summary>
            void Event()
            {
                m_GameSceneManager.GetHomeUISet().ColliderControl(false);
                // The main view is updated before the popup check, so it keeps animating while a
                // save is in progress.
                m_MainView.Update(m_GameSceneManager.GetInputState());

                if( m_SaveStatusAndErrorPopup != null )
                {
                    UpdateSaveStatus();
                    return;
                }
                
                // Only one button is handled per frame, in this order: decide, reset, result OK,
                // cancel.
                if (m_MainView.IsTappedDecideButton())
                {
                    PlayTapSE();
                    // The password text is read when decide is tapped and passed to the save.
                    string Password = m_MainView.GetPasswordText();
                    BeginSaveStatus(Password);
                }
                else if (m_MainView.IsTappedResetButton())
                {
                    PlayTapSE();
                    // Reset returns to the input view without starting a save.
                    m_MainView.OpenInputView();
                }
                else if (m_MainView.IsTappedResultPopupOKButton())
                {
                    PlayTapSE();
                    m_GameSceneManager.GetHomeUISet().ColliderControl(true);
                    m_GameSceneManager.BeginTransition(new S1101(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
                }
                else if (m_MainView.IsTappedCancelButton())
                {
                    PlaySE(GameStatus.SystemSoundID.SE_Back);
                    m_GameSceneManager.GetHomeUISet().ColliderControl(true);
                    m_GameSceneManager.BeginTransition(new S1101(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
                }
            }

            /// <summary>
            /// Replaces any earlier popup, starts the password save, and disables the scene and
            /// shared UI controls while it runs.
            /// </summary>
            void BeginSaveStatus(string Password)
            {
                CloseSaveStatus();
                m_SaveStatusAndErrorPopup = new CSaveStatusAndErrorPopup<SaveStatus_TakeOver>(SaveStatus_TakeOver.SetupInit_SetPassword(Password).Start() as SaveStatus_TakeOver, GetGameObjectFactory());
                ColliderControlMain(false);
                m_GameSceneManager.ColliderControlUISet(false);
            }
            
            /// <summary>
            /// Handles the same statuses as the S9011 save popups. On success it reads the code and
            /// password back from the stored data and shows them in the result popup. REBOOT fades
            /// out to S1011.
            /// </summary>
            void UpdateSaveStatus()
            {
                switch (m_SaveStatusAndErrorPopup.Update(m_GameSceneManager.GetInputState()))
                {
                case ESaveStatusAndErrorPopupStatus.UPDATING:
                    break;
                case ESaveStatusAndErrorPopupStatus.SUCCEEDED:
                    // The values are read before CloseSaveStatus, from the data the save just
                    // updated.
                    string Code = GameData.inst.m_userTakeOverList.getTakeOverCode();
                    string Password = GameData.inst.m_userTakeOverList.getPassword();
                    CloseSaveStatus();
                    ColliderControlMain(true);
                    m_GameSceneManager.ColliderControlUISet(true);
                    m_MainView.OpenResultPopup(Code, Password, false);
                    break;
                case ESaveStatusAndErrorPopupStatus.OPENPOPUP:
                    ColliderControlMain(false);
                    m_GameSceneManager.ColliderControlUISet(false);
                    m_SaveStatusAndErrorPopup.ColliderControl(true);
                    break;
                case ESaveStatusAndErrorPopupStatus.DOPOPUP:
                    break;
                case ESaveStatusAndErrorPopupStatus.CANCEL:
                    m_SaveStatusAndErrorPopup.Dispose();
                    m_SaveStatusAndErrorPopup = null;
                    ColliderControlMain(true);
                    m_GameSceneManager.ColliderControlUISet(true);
                    break;
                case ESaveStatusAndErrorPopupStatus.REBOOT:
                    m_SaveStatusAndErrorPopup.Dispose();
                    m_SaveStatusAndErrorPopup = null;
                    m_GameSceneManager.BeginTransition(new S1011(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
                    break;
               }
            }

            /// <summary>
            /// Does nothing when no popup exists, so Dispose and BeginSaveStatus can call it at any
            /// time.
            /// </summary>
            void CloseSaveStatus()
            {
                if( m_SaveStatusAndErrorPopup == null )
                {
                    return;
                }
                m_SaveStatusAndErrorPopup.Dispose();
                m_SaveStatusAndErrorPopup = null;
            }

            /// <summary>
            /// Passes the scene's transition rate to the main view so it can animate along with the
            /// transition.
            /// </summary>
            protected override void UpdateTransitionRate(float Rate)
            {
                if (m_MainView != null)
                {
                    m_MainView.UpdateTransition(Rate);
                }
            }
        }

        /// <summary>
        /// Scene with no views. Its base is given a login load step, and on its first frame that
        /// handles input it reports user profile values and moves on.
        /// </summary>
        public class S9030 : CGameScene
        {
            /// <summary>
            /// The load status set up here is handed to the base class. This class does nothing
            /// else with it.
            /// </summary>
            public S9030(CGameSceneManager GameSceneManager) : base(GameSceneManager, LoadStatus_SceneSetLogin.SetupInit(), null)
            {
            }

            public override void onActiveControl(bool InputActive)
            {
            }

            public override void onColliderControl(bool InputCollider)
            {
            }

            public override void Dispose()
            {
            }

            /// <summary>
            /// Only starts the background music. Nothing is created, so Dispose has nothing to
            /// release.
            /// </summary>
            public override void Initialize()
            {
                PlayBGM(GameStatus.SystemSoundID.BGM3_Home);
            }

            public override void Update()
            {
                if( m_Active && m_Collider )
                {
                    Event();
                }
            }

            /// <summary>
            /// Sends the user's name, level and id as string profile values. It then fades out to
            /// S9031 with 0 when loginBonus2 has any entries, and otherwise to S1101.
            /// </summary>
            void Event()
            {
                MetapsAnalyticsScript.SetUserProfile("NAME", GameData.inst.m_userCommon.m_name);
                MetapsAnalyticsScript.SetUserProfile("LEVEL", GameData.inst.m_userCommon.m_lv.ToString());
                MetapsAnalyticsScript.SetUserProfile("ORIGINAL_ID", GameData.inst.m_userCommon.m_id.ToString());

                // Only the length of loginBonus2 is checked here. Its contents are left to the
                // next scene.
                if (GameData.inst.loginBonus2.Length > 0)
                {
                    m_GameSceneManager.BeginTransition(new S9031(m_GameSceneManager, 0), ESceneTransitionType.FADEOUTIN);
                }
                else
                {
                    m_GameSceneManager.BeginTransition(new S1101(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
                }
            }
        }
    }
}
