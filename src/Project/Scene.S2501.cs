/*
 * Runs the idol introduction screen, which pairs a detail list paged sideways by swiping with a
 * character list that can animate between entries. Each frame the input rect is checked. While a
 * finger is down, its x distance scrolls the detail list and adds to a running total. On release,
 * a total of at least 100 px turns one page, and the scroll then moves linearly to that page's
 * position while the scene's input is turned off. When the character list's Update reports a
 * change, the detail list is rebuilt on the following Event call.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using GameStatus;

namespace Project
{
public partial class Scene : MonoBehaviour {
    // Scene.S2501
    //   アイドル紹介
    public class S2501 : CGameScene {
        /// <summary>
        /// DEFAULT means idle. TRANSITION_PAGE lasts while the detail list scroll is being animated
        /// toward a page position, and CheckPageSwipe ignores swipes in that state.
        /// </summary>
        private enum ELocalState {
            DEFAULT = 0,
            TRANSITION_PAGE
        }
        /// <summary>
        /// Changed only by BeginLocalTransition and EndLocalTransition, which also refresh the
        /// arrow visibility each time.
        /// </summary>
        private ELocalState m_LocalState;

        // Sprites
        private CSprite                 m_Base;

        // Lists
        private CIdolIntroDetailViewList        m_DetailViewList;
        /// <summary>
        /// Set when m_CharacterViewList.Update returns true. Event tests it before that call, so
        /// the rebuild always lands on the next Event call rather than the same one.
        /// </summary>
        private bool                            m_NeedUpdateDetailViewList;
        private CIdolIntroCharacterViewList     m_CharacterViewList;

        // Widgets
        private CLRArrow                m_LRArrow;
        /// <summary>
        /// Covers the same rectangle (540, 220, 1350 x 600) that is passed to the detail list, so
        /// only drags inside the list area count as page swipes.
        /// </summary>
        private CInputRect              m_InputRect;

        //  左右スワイプによるスクロール値
        private float m_TotalScrollX;

        // 遷移用
        private float       m_BeginScrollX;
        /// <summary>
        /// Target of the page animation: the current page's x position, read after AddPage has run.
        /// m_BeginScrollX holds the dragged scroll at release, which is where the animation starts.
        /// </summary>
        private float       m_EndScrollX;

        /// <summary>
        /// Seconds elapsed in the current page animation, built up from Time.deltaTime and reset to
        /// zero by BeginLocalTransition.
        /// </summary>
        private float       m_LocalTransitionParseTime;
        /// <summary>
        /// State restored by EndLocalTransition. CheckPageSwipe passes the state it saw before
        /// switching, which is DEFAULT because it returns early during TRANSITION_PAGE.
        /// </summary>
        private ELocalState m_NextLocalState;

        /// <summary>
        /// Only sets default values and asks the home UI set for the parts it should use next. All
        /// sprites, lists and widgets stay null until Initialize, so every method that can run
        /// before then checks them for null.
        /// </summary>
        public S2501(CGameSceneManager GameSceneManager) : base(GameSceneManager, LoadStatus_SceneSetIdol.SetupInit(), null)
        {
            m_LocalState        = ELocalState.DEFAULT;

            //  Obejcts
            m_Base              = null;

            m_DetailViewList    = null;
            m_CharacterViewList = null;

            m_LRArrow = null;
            m_InputRect = null;

            m_TotalScrollX = 0;
            m_NeedUpdateDetailViewList = false;

            //  for transition
            m_BeginScrollX      = 0;
            m_EndScrollX        = 0;
            m_LocalTransitionParseTime    = 0;
            m_NextLocalState    = ELocalState.DEFAULT;

            //  Positions
            SetLeftOffsetPos        (new Vector2(-GetViewSize().x * 0.5f, 0.0f));
            SetRightOffsetPos       (new Vector2( GetViewSize().x,        0.0f));

            //  SceneUI
            m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
            m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN);
            m_GameSceneManager.GetHomeUISet().SetNextUseStatusWindow();
            m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
        }

        /// <summary>
        /// Passes the scene's m_Active field down to each object that has been created. m_InputRect
        /// has no active state of its own.
        /// </summary>
        public override void onActiveControl(bool InputActive)
        {       
            if (m_Base != null)                 m_Base.ActiveControl(m_Active);
            if (m_DetailViewList != null)       m_DetailViewList.ActiveControl(m_Active);
            if (m_CharacterViewList != null)    m_CharacterViewList.ActiveControl(m_Active);
            if (m_LRArrow != null)              m_LRArrow.ActiveControl(m_Active);
        }

        /// <summary>
        /// Only the two lists get collider state; the base sprite and arrows are drawn but take no
        /// taps here.
        /// </summary>
        public override void onColliderControl(bool InputCollider)
        {
            if (m_DetailViewList != null)       m_DetailViewList.ColliderControl(m_Collider);
            if (m_CharacterViewList != null)    m_CharacterViewList.ColliderControl(m_Collider);
        }
        
        /// <summary>
        /// Each object is disposed and its field nulled, so calling Dispose a second time does
        /// nothing for these objects.
        /// </summary>
        public override void Dispose()
        {
            if (m_Base != null)                 { m_Base.Dispose(); m_Base = null; }
            if (m_DetailViewList != null)       { m_DetailViewList.Dispose(); m_DetailViewList = null; }
            if (m_CharacterViewList != null)    { m_CharacterViewList.Dispose(); m_CharacterViewList = null; }
            if (m_LRArrow != null)              { m_LRArrow.Dispose(); m_LRArrow = null; }
        }

        /// <summary>
        /// Creates every object, then registers them and sets their base positions.
        /// UpdateShowButton must come after both m_LRArrow and m_DetailViewList exist, because it
        /// reads the page count from one and sets the other.
        /// </summary>
        public override void Initialize()
        {
            PlayBGM(SystemSoundID.BGM3_Home);

            //  Object
            m_Base              = new CSprite(GetGameObjectFactory().Create(EAssetGroup.CommonUI,  "common_img_base"),     "Base",             Unity.Scene.Canvas.Layer1, Anchor.MiddleCenter, new Vector2(0.0f, -20.0f), 0, 1.0f);
            // Stretches the shared base image to 1920 x 600 with nine-slice scaling, so its
            // corners keep their size.
            m_Base.Set9Slice(new Vector2(1920.0f, 600.0f));

            // Lists
            m_DetailViewList     = new CIdolIntroDetailViewList(Vector2.zero, 1, m_BasePos, m_BaseZ, new Rect(540.0f, 220.0f, 1350.0f, 600.0f), m_GameData, GetGameObjectFactory());
            // The character list is positioned separately through SetBase below, not by the sprite
            // observer.
            m_CharacterViewList  = new CIdolIntroCharacterViewList(Unity.Scene.Canvas.Layer1, Vector2.zero, 1, GetGameObjectFactory());

            // Widget
            m_LRArrow           = new CLRArrow(new Vector2(47.0f, 494.0f), new Vector2(1895.0f, 494.0f), 4, GetGameObjectFactory(), "common_img_arrow");
            // Same rect as the detail list's view area, so swipe distances are measured in the
            // same space as its scroll.
            m_InputRect         = new CInputRect(new Rect(540.0f, 220.0f, 1350.0f, 600.0f));

            //  基準位置設定と同時にobserverに追加
            m_SpriteObserver.Add(m_Base);

            // The arrows join the observer before SetBase at the next step, so they receive the
            // same base position as m_Base.
            m_LRArrow.SetSpriteObserver(m_SpriteObserver);

            m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);
            // The character list is anchored to m_LeftBasePos, while every observer sprite uses
            // m_BasePos.
            m_CharacterViewList.SetBase(m_LeftBasePos, m_BaseZ);

            // Sets the initial arrow state. On page 0 the left arrow is hidden, and the right
            // arrow shows only when there is more than one page.
            UpdateShowButton();

            m_GameSceneManager.SetNextTitleText(GameStatus.TextID.IdolIntroduction);
        }

        /// <summary>
        /// Only the character list can hold the scene in its loading state. The detail list is not
        /// consulted.
        /// </summary>
        public override bool IsLoading()
        {
            if (m_CharacterViewList!=null && m_CharacterViewList.IsLoading()==true){
                return true;
            }

            return false;
        }

        /// <summary>
        /// Loading on the character list moves forward every frame, even while the scene is
        /// inactive. Input and animation in Event run only when the scene is both active and
        /// collider-enabled.
        /// </summary>
        public override void Update()
        {
            if(m_CharacterViewList!=null){
                m_CharacterViewList.UpdateLoading();
            }
            
            if (m_Active == true && m_Collider == true)
            {
                //　表示してるときだけ更新とか
                Event();
            }
        }

        /// <summary>
        /// The base call moves the observer sprites first. The two lists are not observer members,
        /// so they are moved here explicitly.
        /// </summary>
        public override void UpdatePos()
        {
            base.UpdatePos();

            if (m_DetailViewList != null)       m_DetailViewList.UpdatePos();
            if (m_CharacterViewList != null)    m_CharacterViewList.UpdatePos();
        }

//*** private methods --------------------------------------------------------
        private void Event()
        {
            if (m_LRArrow != null)          m_LRArrow.UpdateFrame();

            // Must come before CheckPageSwipe, which reads IsSwiping and GetSwipeDistance from the
            // state this call refreshes.
            m_InputRect.Check(m_GameSceneManager.GetInputState());

			// Advances the page animation before swipe handling. On the frame the animation ends,
			// the state is already back to DEFAULT and input is valid again when CheckPageSwipe
			// runs.
			UpdateLocalTransition();

            //  ページスワイプ制御
            CheckPageSwipe();

            if (m_NeedUpdateDetailViewList == true){
                // Rebuilds after a change that the character list reported on an earlier call.
                m_DetailViewList.BuildList();

                m_NeedUpdateDetailViewList = false;
            }

            // A true result marks the detail list for a rebuild on the next call.
            if (m_CharacterViewList.Update() == true){
                m_NeedUpdateDetailViewList = true;
            }
        }

        /// <summary>
        /// While dragging, the list follows the finger. On release it snaps to a page. Example: a
        /// total of -130 turns to the next page with direction 1; a total of +60 keeps the page,
        /// gives direction 0, and animates back to the current page's position.
        /// </summary>
        private void CheckPageSwipe()
        {
            // No new swipe is taken while a page animation is still running.
            if(m_LocalState == ELocalState.TRANSITION_PAGE) return;

            if (m_CharacterViewList != null) {
                // Swiping is also blocked while the character list is animating or loading, so the
                // two lists cannot fall out of step.
                if (m_CharacterViewList.IsTransitioning() == true) return;
                if (m_CharacterViewList.IsLoading() == true) return;
            }

            if (m_InputRect.IsSwiping() == true)
            {
                // The same x amount goes into the running total, which decides the page turn, and
                // into the list scroll, which shows the drag.
                float swipAmount = m_InputRect.GetSwipeDistance().x;
                m_TotalScrollX += swipAmount;
                if (m_DetailViewList != null) m_DetailViewList.AddScrollX(swipAmount);
                m_DetailViewList.UpdatePos();
            }
            else if (m_TotalScrollX != 0)
            {          
                // 1 means the next page (a drag to the left), -1 the previous page, and 0 means
                // the drag was shorter than 100 px in either direction.
                int direction = 0;

                //  100px/１ページ
                if (m_TotalScrollX <= -100)
                {
                    // 左に移動
                    direction = 1;
                    m_DetailViewList.AddPage(1, false);
				}
				else if (m_TotalScrollX >= 100)
				{
					//  右に移動
					direction = -1;
					m_DetailViewList.AddPage(-1, false);
				}

				// Begin is the scroll including the drag. End is read after any AddPage call, so
				// it is the new page's position, or the old one when direction is 0.
				m_BeginScrollX  = m_DetailViewList.GetScrollX();
				m_EndScrollX    = m_DetailViewList.GetCurrentPagePosX();

				// 遷移
				BeginLocalTransition(m_LocalState, ELocalState.TRANSITION_PAGE);

                // 入力を制限する
                m_GameSceneManager.GetInputState().SetValid(false);

                // リセット
                m_TotalScrollX = 0;

				// キャラクタービューの遷移
                if (direction != 0)
                {
                    // The character list animates only when the page actually changed.
                    m_CharacterViewList.BeginTransition(direction);
                }

                //  位置更新
                m_DetailViewList.UpdatePos();
            }
        }

        /// <summary>
        /// Resets the timer, records the state to return to, and enters TransitionState. The arrows
        /// are refreshed here because AddPage has already moved the current page index.
        /// </summary>
        private void BeginLocalTransition(ELocalState NextLocalState, ELocalState TransitionState)
        {
            m_LocalTransitionParseTime         = 0.0f;
            m_NextLocalState        = NextLocalState;
            m_LocalState            = TransitionState;

            UpdateShowButton();
        }

        /// <summary>
        /// Restores the saved state and refreshes the arrows. The caller sets the final scroll and
        /// turns input back on.
        /// </summary>
        private void EndLocalTransition()
        {
            m_LocalState = m_NextLocalState;
            UpdateShowButton();
        }

        /// <summary>
        /// ローカル遷移
        /// </summary>
        private void UpdateLocalTransition()
        {
            // Only TRANSITION_PAGE has per-frame work; DEFAULT does nothing here.
            switch(m_LocalState){
                case ELocalState.TRANSITION_PAGE:
                    UpdateLocalTransitionPage();
                    break;
            }
        }

        /// <summary>
        /// 左右遷移
        /// </summary>
        private void UpdateLocalTransitionPage()
        {
            m_LocalTransitionParseTime += Time.deltaTime;

            //　時間を計算
            float PlayTime = 0.5f * Mathf.Abs(m_EndScrollX - m_BeginScrollX) / GetViewSize().x;

            // Duration is 0.5 s per full view width. Example: a 960 px gap on a 1920 px view gives
            // 0.25 s. When begin equals end the duration is 0, the test passes at once, and the
            // division in the else branch is never reached.
            if (m_LocalTransitionParseTime >= PlayTime)
            {
                //　遷移終了
                m_DetailViewList.SetScrollX(m_EndScrollX);

                //  ローカルの遷移終了
                EndLocalTransition();

                //   位置更新
                if (m_DetailViewList != null) m_DetailViewList.UpdatePos();
                // Both lists are moved on the last frame so the final scroll is drawn before input
                // comes back.
                if (m_CharacterViewList != null) m_CharacterViewList.UpdatePos();

                // 入力を戻す
                m_GameSceneManager.GetInputState().SetValid(true);
            }
            else
            {
                // 遷移中
                float ScrollX = m_BeginScrollX + (m_EndScrollX - m_BeginScrollX) * (m_LocalTransitionParseTime / PlayTime);
                // Linear interpolation. Example: begin -200, end -1350, half the time gone gives
                // -775.
                m_DetailViewList.SetScrollX(ScrollX);

                //   位置更新
                if (m_DetailViewList != null) m_DetailViewList.UpdatePos();
                if (m_CharacterViewList != null) m_CharacterViewList.UpdatePos();
            }
        }

        /// <summary>
        /// Left arrow: any page before the current one. Right arrow: any page after it. With a
        /// single page both are hidden.
        /// </summary>
        private void UpdateShowButton()
        {
            m_LRArrow.SetShowLeft(m_DetailViewList.GetCurrentPageIndex() > 0);
            m_LRArrow.SetShowRight(m_DetailViewList.GetCurrentPageIndex() < m_DetailViewList.GetNumofPage() - 1);
        }
    }
}
}
