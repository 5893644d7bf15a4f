/*
 * Runs the friend top screen. Five buttons are laid out in two columns; four of them go to other
 * friend scenes and the fifth opens a user ID search window. While that window exists, Event sends
 * all work to DoSearchWindow and ignores the main buttons. The window's collider state selects the
 * phase: when it is on, typed IDs are validated and a LoadStatus_FriendSearch is started; when it
 * is off, that request's result is handled. A user found in GameData.inst.m_friendCommonList opens
 * S4011 with "S4001" as the return scene.
 */
using System;
using System.IO;
using UnityEngine;
using GameStatus;

namespace Project
{
public partial class Scene : MonoBehaviour {
    // Scene.S4001
    //   フレンド
    public class S4001  : CGameScene {
        // Sprites
        private CSprite                 m_FriendListButton;
        private CSprite                 m_RequestListButton;
        private CSprite                 m_CommentListButton;
        private CSprite                 m_ApplyListButton;
        private CSprite                 m_SearchButton;
		/// <summary>
		/// Non-null exactly while the search window is open. Its presence decides which branch
		/// Event takes.
		/// </summary>
		private CFriendSearchWindow		m_searchWindow;
        /// <summary>
        /// Request started from a validated ID. It is read only while the search window's collider
        /// is off.
        /// </summary>
        private LoadStatus_FriendSearch m_LoadStatus_FriendSearch;

        /// <summary>
        /// The base gets no load status. The search window and request fields keep their default
        /// null until the search starts.
        /// </summary>
        public S4001(CGameSceneManager GameSceneManager) : base (GameSceneManager, null, null)
        {
            m_FriendListButton              = null;
            m_RequestListButton             = null;
            m_CommentListButton             = null;
            m_ApplyListButton               = null;
            m_SearchButton                  = null;

            //  Position
            SetRightOffsetPos       (new Vector2(GetViewSize().x * 0.75f, 0.0f));
     
            //  SceneUI
            m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
            m_GameSceneManager.GetHomeUISet().SetNextUseCharacter();
            m_GameSceneManager.GetHomeUISet().SetNextUseMessageBalloon();
            m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN);
            m_GameSceneManager.GetHomeUISet().SetNextUseStatusWindow();
            m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
        }

        /// <summary>
        /// Forwards m_Active to each button and, if open, to the search window.
        /// </summary>
        public override void onActiveControl(bool InputActive)
        {
            if (m_FriendListButton != null)  m_FriendListButton.ActiveControl(m_Active);
            if (m_RequestListButton != null) m_RequestListButton.ActiveControl(m_Active);
            if (m_CommentListButton != null) m_CommentListButton.ActiveControl(m_Active);
            if (m_ApplyListButton != null)   m_ApplyListButton.ActiveControl(m_Active);
            if (m_SearchButton != null)      m_SearchButton.ActiveControl(m_Active);
            if (m_searchWindow != null)      m_searchWindow.ActiveControl(m_Active);
        }
   
        /// <summary>
        /// Forwards m_Collider to every button and the window. When the window is open,
        /// OpenSearchWindow and DoSearchWindow also set colliders directly.
        /// </summary>
        public override void onColliderControl(bool InputCollider)
        {
            if (m_FriendListButton != null)     m_FriendListButton.ColliderControl(m_Collider);
            if (m_RequestListButton != null)    m_RequestListButton.ColliderControl(m_Collider);
            if (m_CommentListButton != null)    m_CommentListButton.ColliderControl(m_Collider);
            if (m_ApplyListButton != null)      m_ApplyListButton.ColliderControl(m_Collider);
            if (m_SearchButton != null)         m_SearchButton.ColliderControl(m_Collider);
            if (m_searchWindow != null)         m_searchWindow.ColliderControl(m_Collider);
        }
        
        /// <summary>
        /// Each existing object is disposed and nulled. The search request is not held by any
        /// disposable object here.
        /// </summary>
        public override void Dispose()
        {
            if (m_FriendListButton != null)     { m_FriendListButton.Dispose(); m_FriendListButton = null; }
            if (m_RequestListButton != null)    { m_RequestListButton.Dispose(); m_RequestListButton = null; }
            if (m_CommentListButton != null)    { m_CommentListButton.Dispose(); m_CommentListButton = null; }
            if (m_ApplyListButton != null)      { m_ApplyListButton.Dispose(); m_ApplyListButton = null; }
            if (m_SearchButton != null)         { m_SearchButton.Dispose(); m_SearchButton = null; }
            if (m_searchWindow != null)         { m_searchWindow.Dispose(); m_searchWindow = null; }
        }

        /// <summary>
        /// Creates the buttons, registers them with the observer, and hides the shared message
        /// balloon. Event reads IsTapped on each button, so Initialize must run before Update.
        /// </summary>
        public override void Initialize()
        {
            PlayBGM(SystemSoundID.BGM3_Home);

            //  Buttons
            m_FriendListButton        = new CSprite(GetGameObjectFactory().Create(EAssetGroup.S4000,  "friend_btn_list"),         "FriendListButton",          Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(1073.0f, 298.0f), 0, 1.0f);
            // Left column at x 1073 (y 298, 498, 698) and right column at x 1647 (y 298, 498), all
            // anchored top-left.
            m_RequestListButton       = new CSprite(GetGameObjectFactory().Create(EAssetGroup.S4000,  "friend_btn_request_list"), "RequestListButton",         Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(1073.0f, 498.0f), 0, 1.0f);
            m_CommentListButton       = new CSprite(GetGameObjectFactory().Create(EAssetGroup.S4000,  "friend_btn_comment_list"), "CommentListButton",         Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(1073.0f, 698.0f), 0, 1.0f);
            m_ApplyListButton         = new CSprite(GetGameObjectFactory().Create(EAssetGroup.S4000,  "friend_btn_apply_list"),   "ApplyListButton",           Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(1647.0f, 298.0f), 0, 1.0f);
            m_SearchButton            = new CSprite(GetGameObjectFactory().Create(EAssetGroup.S4000,  "friend_btn_search"),        "SearchButton",              Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(1647.0f, 498.0f), 0, 1.0f);

            //  基準位置設定と同時にobserverに追加
            m_SpriteObserver.Add(m_FriendListButton);
            m_SpriteObserver.Add(m_RequestListButton);
            m_SpriteObserver.Add(m_CommentListButton);
            m_SpriteObserver.Add(m_ApplyListButton);
            m_SpriteObserver.Add(m_SearchButton);
            // Called after all five Add calls, so every button gets the same base position and
            // depth.
            m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);
            
            //  SceneUIs
            m_GameSceneManager.GetHomeUISet().GetMessageBalloon().SetShow(false);

            // Title text is queued on the manager instead of being set directly.
            m_GameSceneManager.SetNextTitleText(GameStatus.TextID.FriendTop);
        }

        /// <summary>
        /// Input is handled only while the scene is both active and collider-enabled.
        /// </summary>
        public override void Update()
        {
            if (m_Active == true && m_Collider == true)
            {
                //　表示してるときだけ更新とか
                Event();
            }
        }

//*** private methods --------------------------------------------------------
        private void Event()
        {
            // リストウィンドウ
            if ( m_searchWindow != null ){
                // While the window is open, neither the main buttons nor the message balloon are
                // updated.
                DoSearchWindow();
            } else {
                // SceneUI
                m_GameSceneManager.GetHomeUISet().UpdateMessageBalloon();

                // Event
                if(m_FriendListButton.IsTapped() == true){
                    //  フレンドリストへ
                    PlayTapSE();
                    // Each button is tested on its own rather than in an else chain; a tap plays
                    // the tap sound and starts a slide transition to that button's scene.
                    m_GameSceneManager.BeginTransition(new S4021(m_GameSceneManager,0), ESceneTransitionType.SLIDEOUTIN);
                }

                if(m_RequestListButton.IsTapped() == true){
                    //  リクエスト
                    PlayTapSE();
                    m_GameSceneManager.BeginTransition(new S4023(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
                }

                if(m_CommentListButton.IsTapped() == true){
                    //  リアクション要求
                    PlayTapSE();
                    m_GameSceneManager.BeginTransition(new S4031(m_GameSceneManager, float.MaxValue), ESceneTransitionType.SLIDEOUTIN);
                }

                if(m_ApplyListButton.IsTapped() == true){
                    //  申請一覧
                    PlayTapSE();
                    m_GameSceneManager.BeginTransition(new S4022(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
                }

                if(m_SearchButton.IsTapped() == true){
                    PlayTapSE();
                    // Opening the window also hands input over to it; see OpenSearchWindow.
                    OpenSearchWindow();
                }
            }
        }
        /// <summary>
        /// Does nothing if a window already exists. Otherwise it creates one, turns off the five
        /// buttons and the home UI set, and turns on only the window. ColliderControlMain does not
        /// touch the window, so that step is separate.
        /// </summary>
        private void OpenSearchWindow()
        {
            if (m_searchWindow != null) return;

            m_searchWindow = new CFriendSearchWindow(100, GetGameObjectFactory());

            ColliderControlMain(false);
            m_searchWindow.ColliderControl(true);
        }

        /// <summary>
        /// Collider on means editing; collider off means the request is running or its error is
        /// being shown. Turning the collider off after the request starts is what moves control
        /// into the second branch.
        /// </summary>
        private void DoSearchWindow()
        {
            //入力部分
            if ( m_searchWindow.IsCollider() ){
                //　入力可能
                m_searchWindow.CheckInput(m_GameSceneManager.GetInputState());
                if (m_searchWindow.IsTappedOKButton()){
                    PlayTapSE();
                    // Clears the previous error first, so a message appears only if this attempt
                    // fails.
                    m_searchWindow.SetErrorMsg(string.Empty);
                    // Checks run in order: empty text, text that does not parse as a long, a value
                    // of zero or less, then the player's own ID. The first failure sets its
                    // message and stops.
                    string parseString = m_searchWindow.GetText();

                    //空テキスト
                    if(string.IsNullOrEmpty(parseString)==true){
                        m_searchWindow.SetErrorMsg("ユーザーIDが未入力です。");
                        return;
                    }

                    //数字じゃない
                    long id = 0;
                    try{
                        // long.Parse throws on non-digit text and on values beyond the long range,
                        // such as a 20-digit number; both go to the same message. A leading minus
                        // parses and is then rejected by the check below.
                        id = long.Parse(parseString);
                    }catch{
                        m_searchWindow.SetErrorMsg("入力されたユーザーIDは無効です。");
                        return ;
                    }

                    //0以下
                    if(id <= 0){
                        m_searchWindow.SetErrorMsg("入力されたユーザーIDは無効です。");
                        return ;
                    }

                    //  自分自身
                    if(id.Equals(GameData.inst.m_userCommon.m_id)==true){
                        // Searching for your own ID is rejected before any request is made.
                        m_searchWindow.SetErrorMsg("自分のユーザーIDが入力されています。");
                        return;
                    }

                    // The request carries a one-element ID array and is started straight away.
                    m_LoadStatus_FriendSearch = LoadStatus_FriendSearch.SetupInit(new long[] { id });
                    m_LoadStatus_FriendSearch.Start();

					// With the collider off, the next call goes to the result branch and typing
					// stops.
					m_searchWindow.ColliderControl(false);
                }
                else if (m_searchWindow.IsTappedCancelButton()){
                    // Cancel restores the main buttons and UI set before the window is disposed.
                    PlaySE(GameStatus.SystemSoundID.SE_Back);
                    ColliderControlMain(true);
                    m_searchWindow.Dispose();
                    m_searchWindow = null;
                }
            } else{
                // With no error popup open, a successful request is resolved and any other status
                // opens the error popup for this request.
                if (IsOpenErrorPopupWindow() == false)
                {
                    if (m_LoadStatus_FriendSearch.isSuccess == true){
                        // The ID is parsed again from the window text, which passed the checks
                        // above before the request started.
                        GameStatus.FriendCommon commonFriend = GameData.inst.m_friendCommonList.getUser(long.Parse(m_searchWindow.GetText()));
                        if (commonFriend == null){
                            // Not found: the message is shown and the collider is turned back on
                            // so another ID can be entered.
                            m_searchWindow.SetErrorMsg("ユーザーが存在しません。");
                            m_searchWindow.ColliderControl(true);
                        } else {
                            m_searchWindow.Dispose();
                            m_searchWindow = null;
                            // The window is closed before the transition. The arguments name this
                            // scene for the return and pass 0 for the page index and 0 for scroll
                            // Y, with no live model, no event and the ROOT state.
                            m_GameSceneManager.BeginTransition(new S4011(m_GameSceneManager, commonFriend, "S4001",0,0,null,null, CEventMainView.ELocalState.ROOT), ESceneTransitionType.SLIDEOUTIN);
                        }
                    }else {
                        OpenErrorPopupWindow(m_LoadStatus_FriendSearch);
                    }
                }
                else
                {
                    //  ロード失敗
                    if (DoErrorPopupWindow(m_LoadStatus_FriendSearch) == true)
                    {
                        // Once the error popup reports it is done, the window accepts input again.
                        m_searchWindow.ColliderControl(true);
                    }
                }
            }
        }

        /// <summary>
        /// Switches the five buttons and the home UI set together. The search window is left out,
        /// so callers set it themselves.
        /// </summary>
        private void ColliderControlMain(bool Collider)
        {
            if (m_FriendListButton != null)     m_FriendListButton.ColliderControl(Collider);
            if (m_RequestListButton != null)    m_RequestListButton.ColliderControl(Collider);
            if (m_CommentListButton != null)    m_CommentListButton.ColliderControl(Collider);
            if (m_ApplyListButton != null)      m_ApplyListButton.ColliderControl(Collider);
            if (m_SearchButton != null)         m_SearchButton.ColliderControl(Collider);
            m_GameSceneManager.ColliderControlUISet(Collider);
        }
    }
}
}
