/*
 * Runs a unit formation screen (S1781) and a card selection screen (S1782) that opens when a card
 * slot is tapped. S1781 builds its sprites, page list and button list in Initialize. Each Update
 * then handles loading and positioning, and calls Event only while the scene is active and its
 * colliders are on. Event gives any open modal (auto formation view, free team notice, dissolution
 * confirmation) sole use of input. Otherwise it handles swipes, formation changes, card taps,
 * buttons and the back button. A local state machine, driven by BeginLocalTransition and
 * EndLocalTransition, animates page scrolls and the slide between the main buttons and the OK
 * button.
 */
using UnityEngine;

namespace Project
{   
    public partial class Scene : MonoBehaviour
    {
        ///-----------------------------------------------------------------------------------------
        ///<summary>
        ///ユニット編成
        ///</summary>
        public class S1781 : CGameScene 
        {
            /// <summary>
            /// DEFAULT is normal browsing and CHANGE is formation rearranging, where the main
            /// buttons are hidden and the OK button is shown. The two TRANSITION states animate
            /// toward m_NextLocalState and then hand over to it.
            /// </summary>
            private enum ELocalState
            {
                DEFAULT,
                CHANGE,
                TRANSITION_PAGE, 
                TRANSITION_CHANGE,
            }

            /// <summary>
            /// Page index passed in by the caller and applied to the page view list in Initialize,
            /// before any text is derived from the current page.
            /// </summary>
            private int m_BeginPageIndex;
            /// <summary>
            /// Gates behaviour in Event: card taps and new swipe input are handled only in DEFAULT,
            /// and formation dragging only in CHANGE.
            /// </summary>
            private ELocalState m_LocalState;

            private CSprite m_Base;
            private CSprite m_TitleBase;
            private CSprite m_MainTag;
            private CTextSprite m_AdminTeamText;
            private CTextSprite m_TeamNameText;
            private CTextSprite m_PageNumberText;
            private CUnitTeamingPageViewList m_PageViewList;
            private CLRArrow m_LRArrow;

            private CUnitTeamingMainButtonList m_MainButtonList;
            private CSprite m_OKButton;
            private CUnitTeamingAutoFormationView m_AutoFormationView;
            private CPopupWindow m_DissolutionConfirmWindow;
            private CPopupWindow m_freeConfirmWindow;
            /// <summary>
            /// Set in Initialize from IsChangedFree and cleared by the first Event call, which
            /// opens the notice then, so it appears once the scene is interactive instead of during
            /// setup.
            /// </summary>
            private bool m_OpenFirstFreeConfirm;//free更新時に立つフラグ

            /// <summary>
            /// Covers the same Rect as the page view list, so swipes register only over the page
            /// area.
            /// </summary>
            private CInputRect m_InputRectForPageView;
            /// <summary>
            /// Sum of this swipe's per-frame X distances. A nonzero value after release triggers
            /// the page snap in CheckPageSwipe, and the value is then reset to 0.
            /// </summary>
            private float m_TotalScrollX;
            /// <summary>
            /// Scroll position when a page snap starts; the interpolation runs from here to
            /// m_EndScrollX.
            /// </summary>
            private float m_BeginScrollX;
            /// <summary>
            /// Scroll position of the page being snapped to, taken from GetCurrentPagePosX after
            /// any AddPage.
            /// </summary>
            private float m_EndScrollX;
            /// <summary>
            /// Seconds elapsed in the current local transition; reset to 0 by BeginLocalTransition
            /// and advanced by Time.deltaTime.
            /// </summary>
            private float m_LocalTransitionParseTime;
            /// <summary>
            /// State that EndLocalTransition switches to when a TRANSITION state finishes.
            /// </summary>
            private ELocalState m_NextLocalState;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public S1781(CGameSceneManager GameSceneManager, int BeginPageIndex) :
                base(GameSceneManager, null, SaveStatus_CardUnitChange.SetupInit())
            {
                // Element fields start null and are created in Initialize; every method that
                // touches them checks for null first.
                m_BeginPageIndex = BeginPageIndex;
                m_LocalState =  ELocalState.DEFAULT;
                m_Base = null;
                m_TitleBase = null;
                m_MainTag = null;
                m_AdminTeamText = null;
                m_TeamNameText = null;
                m_PageNumberText = null;
                m_PageViewList = null;
                m_LRArrow = null;
                m_MainButtonList = null;
                m_OKButton = null;
                m_AutoFormationView = null;
                m_DissolutionConfirmWindow = null;
                m_freeConfirmWindow = null;
                m_OpenFirstFreeConfirm = false;

                m_InputRectForPageView = null;
                m_TotalScrollX = 0.0f;
                m_BeginScrollX = 0.0f;
                m_EndScrollX = 0.0f;
                m_LocalTransitionParseTime = 0.0f;
                m_NextLocalState = ELocalState.DEFAULT;

                // Left and right offsets are one full view width each way.
                SetLeftOffsetPos(new Vector2(-GetViewSize().x, 0.0f));
                SetRightOffsetPos(new Vector2(GetViewSize().x, 0.0f));

                // Requests the home background, the home menu with no button disabled, and the
                // title bar, plus the header from the memory UI set, before the scene starts.
                m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
                m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN);
                m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();

                m_GameSceneManager.GetMemoryUISet().SetNextUseHeader();
            }

            /// <summary>
            /// Passes m_Active, not the argument, to every element that exists, including modals
            /// only while open, and then applies the same value to colliders.
            /// </summary>
            public override void onActiveControl(bool InputActive)
            {
                if (m_Base != null) m_Base.ActiveControl(m_Active);
                if (m_TitleBase != null) m_TitleBase.ActiveControl(m_Active);
                if (m_MainTag != null) m_MainTag.ActiveControl(m_Active);
                if (m_AdminTeamText != null) m_AdminTeamText.ActiveControl(m_Active);
                if (m_TeamNameText != null) m_TeamNameText.ActiveControl(m_Active);
                if (m_PageNumberText != null) m_PageNumberText.ActiveControl(m_Active);
                if (m_PageViewList != null) m_PageViewList.ActiveControl(m_Active);
                if (m_LRArrow != null) m_LRArrow.ActiveControl(m_Active);
                if (m_MainButtonList != null) m_MainButtonList.ActiveControl(m_Active);
                if (m_OKButton != null) m_OKButton.ActiveControl(m_Active);
                if (m_AutoFormationView != null) m_AutoFormationView.ActiveControl(m_Active);
                if (m_DissolutionConfirmWindow != null) m_DissolutionConfirmWindow.ActiveControl(m_Active);
                if (m_freeConfirmWindow != null) m_freeConfirmWindow.ActiveControl(m_Active);
                SetColliderControl(m_Active);
            }

            /// <summary>
            /// Applies the m_Collider field rather than the argument, so collider state follows the
            /// scene's own flag.
            /// </summary>
            public override void onColliderControl(bool InputCollider)
            {
                ColliderControlMain(m_Collider);
            }

            /// <summary>
            /// Shared by the modals: opening one calls this with false and closing one calls it
            /// with true. When enabling, the main buttons' enabled states are recomputed so their
            /// rules apply again after the blanket enable.
            /// </summary>
            private void ColliderControlMain(bool Collider)
            {                
                if (m_PageViewList != null) m_PageViewList.ColliderControl(Collider);
                if (m_MainButtonList != null)
                {
                    m_MainButtonList.ColliderControl(Collider);
                    // Without this, turning colliders back on would leave the button rules from
                    // UpdateEnableMainButtons out of date for the current unit.
                    if (Collider) UpdateEnableMainButtons();
                }
                if (m_OKButton != null) m_OKButton.ColliderControl(Collider);
                if (m_AutoFormationView != null) m_AutoFormationView.ColliderControl(Collider);
                if (m_DissolutionConfirmWindow != null) m_DissolutionConfirmWindow.ColliderControl(Collider);
                if (m_freeConfirmWindow != null) m_freeConfirmWindow.ColliderControl(Collider);
            }

            /// <summary>
            /// Disposes each created element and nulls its field, so a second call does nothing for
            /// those elements.
            /// </summary>
            public override void Dispose()
            {
                if (m_Base != null)
                {
                    m_Base.Dispose();
                    m_Base = null;
                }
                if (m_TitleBase != null)
                {
                    m_TitleBase.Dispose();
                    m_TitleBase = null;
                }
                if (m_MainTag != null)
                {
                    m_MainTag.Dispose();
                    m_MainTag = null;
                }
                if (m_AdminTeamText != null)
                {
                    m_AdminTeamText.Dispose();
                    m_AdminTeamText = null;
                }
                if (m_TeamNameText != null)
                {
                    m_TeamNameText.Dispose();
                    m_TeamNameText = null;
                }
                if (m_PageNumberText != null)
                {
                    m_PageNumberText.Dispose();
                    m_PageNumberText = null;
                }
                if (m_PageViewList != null)
                {
                    m_PageViewList.Dispose();
                    m_PageViewList = null;
                }
                if (m_LRArrow != null)
                {
                    m_LRArrow.Dispose();
                    m_LRArrow = null;
                }
                if (m_MainButtonList != null)
                {
                    m_MainButtonList.Dispose();
                    m_MainButtonList = null;
                }
                if (m_OKButton != null)
                {
                    m_OKButton.Dispose();
                    m_OKButton = null;
                }
                if (m_AutoFormationView != null)
                {
                    m_AutoFormationView.Dispose();
                    m_AutoFormationView = null;
                }
                if (m_DissolutionConfirmWindow != null)
                {
                    m_DissolutionConfirmWindow.Dispose();
                    m_DissolutionConfirmWindow = null;
                }
                if (m_freeConfirmWindow != null)
                {
                    m_freeConfirmWindow.Dispose();
                    m_freeConfirmWindow = null;
                }
            }

            public override void Initialize()
            {
                // Layout values below are absolute positions and sizes; the OK button's rest
                // position (960, 770) must match StdPos in UpdateLocalTransitionChange.
                PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

                m_Base = CreateUISprite("common_img_flame2_base", "Base", new Vector2(960.0f, 432.0f), 0);
                m_Base.Set9Slice(new Vector2(1882.0f, 455.0f));

                m_TitleBase = CreateUISprite("common_img_title_base", "TitleBase", new Vector2(960.0f, 183.0f), 1);
                m_TitleBase.Set9Slice(new Vector2(730.0f, m_TitleBase.GetSize().y));

                m_MainTag = CreateUISprite("unit_img_main_tag", "MainTag", new Vector2(683.0f, 183.0f), 2);

                m_AdminTeamText = CreateTextSprite("AdminTeamText", new Vector2(833.0f, 183.0f), 2, 24, new Vector2(256.0f, 48.0f));
                m_AdminTeamText.SetTextAlignment(TextAnchor.MiddleCenter);
                // Fixed label shown next to the team name; the name itself is filled in by
                // UpdateUnitName.
                m_AdminTeamText.SetText("所属チーム");

                m_TeamNameText = CreateTextSprite("TeamNameText", new Vector2(943.0f, 183.0f), 2, 32, new Vector2(356.0f, 48.0f));
                m_TeamNameText.SetTextAlignment(TextAnchor.MiddleLeft);

                m_PageNumberText = CreateTextSprite("PageNumberText", new Vector2(64.0f, 253.0f), 2, 30, new Vector2(256.0f, 48.0f));
                m_PageNumberText.SetTextAlignment(TextAnchor.MiddleLeft);
                m_PageNumberText.SetColor(new Color(101.0f / 255.0f, 101.0f / 255.0f, 101.0f / 255.0f, 1.0f));

                // Shared by the page view list and m_InputRectForPageView, so the swipe area and
                // the displayed pages cover the same region.
                Rect PageViewRange = new Rect(0.0f, 240.0f, 1850.0f, 430.0f);
                m_PageViewList = new CUnitTeamingPageViewList(m_GameData.m_userUnitList, m_GameData.m_userCardList, PageViewRange, m_BasePos, m_BaseZ, 1, GetGameObjectFactory(), GetNumberSpriteFactory());
                // Must run before the Update*Text calls below, because they all read the current
                // page index from this list.
                m_PageViewList.SetPage(m_BeginPageIndex);
                m_LRArrow = new CLRArrow(new Vector2(24.0f, 432.0f), new Vector2(1895.0f, 432.0f), 10, GetGameObjectFactory(), "common_img_arrow");

                m_MainButtonList = new CUnitTeamingMainButtonList(m_BasePos, m_BaseZ, GetGameObjectFactory());
                // Starts one view width to the right of its rest position and hidden;
                // UpdateLocalTransitionChange slides it in when entering CHANGE.
                m_OKButton = new CSprite(GetGameObjectFactory().Create(EAssetGroup.S1700, "common_btn_ok"), "OKButton", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(960.0f, 770.0f) + new Vector2(GetViewSize().x, 0.0f), 0, 1.0f);
                m_OKButton.SetShow(false);

                m_InputRectForPageView = new CInputRect(PageViewRange);

                // Plain sprites and the arrows are registered with the observer. The page view
                // list and main button list are positioned through their own UpdatePos calls.
                m_SpriteObserver.Add(m_Base);
                m_SpriteObserver.Add(m_TitleBase);
                m_SpriteObserver.Add(m_MainTag);
                m_SpriteObserver.Add(m_AdminTeamText);
                m_SpriteObserver.Add(m_TeamNameText);
                m_SpriteObserver.Add(m_PageNumberText);
                m_LRArrow.SetSpriteObserver(m_SpriteObserver);
                m_SpriteObserver.Add(m_OKButton);
                m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);
                
                UpdatePageNumberText();
                UpdateMainUnitText();
                // false keeps the free team notice from opening during setup; the flag set on the
                // next line defers it to the first Event.
                UpdateUnitName(false);
                
                //カードがきめられているユニットかつフリーチームにunit id更新時のPopup初回表示
                m_OpenFirstFreeConfirm = IsChangedFree();
               
                m_GameSceneManager.SetNextTitleText(GameStatus.TextID.UnitTeaming);
                m_GameSceneManager.SetMemoryNextDescriptionText(GameStatus.TextID.UnitTeamingHelp);
            }

            public override bool IsLoading()
            {
                // Only the page view list loads assets, so the scene counts as loaded once it
                // reports done.
                if (m_PageViewList != null && m_PageViewList.IsLoading()) return true;
                return false;
            }

            public override void Update()
            {
                // Loading and positioning run every frame, even while input is blocked by an
                // inactive scene or disabled colliders.
                if (m_PageViewList != null) m_PageViewList.UpdateLoading();
                if (m_PageViewList != null) m_PageViewList.UpdatePos();
                if (m_MainButtonList != null) m_MainButtonList.UpdatePos();

                // Disabling colliders, which every modal open does through ColliderControlUISet
                // and ColliderControlMain, does not stop this call, because the scene's own
                // m_Collider is left unchanged.
                if (m_Active && m_Collider) Event();
            }

            public override void UpdatePos()
            {
                // Keeps the lists aligned with the scene's base position after the base class
                // moves it.
                base.UpdatePos();
                if (m_PageViewList != null) m_PageViewList.UpdatePos();
                if (m_MainButtonList != null) m_MainButtonList.UpdatePos();
            }

            ///------------------
            /// Event
            //-------------------

            private void Event()
            {
                // Arrow animation advances only on interactive frames.
                if (m_LRArrow != null) m_LRArrow.UpdateFrame();

                // Opens the deferred free team notice on the first interactive frame; the window's
                // own branch below then takes over from the next frame.
                if (m_OpenFirstFreeConfirm)
                {
                    OpenFreeConfirmWindow();
                    m_OpenFirstFreeConfirm = false;
                }

                // Modal priority is the auto formation view, then the free notice, then the
                // dissolution confirmation. Each branch returns, so swipes, buttons and the back
                // button are ignored while any of them is open.
                if (m_AutoFormationView != null)
                {
                    m_AutoFormationView.Update(m_GameSceneManager.GetInputState());
                    if (m_AutoFormationView.IsTapOKButton())
                    {
                        PlayTapSE();
                        // Requests as many new card ids as the current unit has slots and replaces
                        // the unit's cards with them.
                        m_GameData.m_userUnitList[m_PageViewList.GetCurrentPageIndex()].ChangeUnitCard(
                            m_AutoFormationView.GetNewUnitMids(m_GameData.m_userUnitList[m_PageViewList.GetCurrentPageIndex()].m_UserCardList.Length, m_GameData.m_userCardList)
                        );
                        // Closing first re-enables colliders, and the UpdateEnableMainButtons call
                        // inside that runs on the old cards. That is why the button rules are
                        // applied again after UpdateCards.
                        CloseAutoFormationView();
                        m_PageViewList.UpdateCards(GetGameObjectFactory());
                        UpdateMainUnitText();
                        UpdateEnableMainButtons();
                        // Uses the default true, so if the new cards made the unit free, the
                        // notice opens here and gets priority from the next frame.
                        UpdateUnitName();
                    }
                    else if (m_AutoFormationView.IsTapCloseButton())
                    {
                        PlaySE(GameStatus.SystemSoundID.SE_Back);
                        CloseAutoFormationView();
                    }
                    return;
                }

                if (m_freeConfirmWindow != null)
                {
                    m_freeConfirmWindow.Update(m_GameSceneManager.GetInputState());
                    // The notice has only an OK button; no other input is checked until it closes.
                    if (m_freeConfirmWindow.IsTappedOKButton())
                    {
                        PlayTapSE();
                        CloseFreeConfirmWindow();
                    }
                    return;
                }

                if (m_DissolutionConfirmWindow != null)
                {
                    m_DissolutionConfirmWindow.Update(m_GameSceneManager.GetInputState());
                    if (m_DissolutionConfirmWindow.IsTappedOKButton())
                    {
                        PlayTapSE();
                        CloseDissolutionConfirmWindow();
                        // Dissolving clears every slot of the current page's unit to null, and the
                        // page view then rebuilds from the emptied list.
                        for (int i = 0; i < m_GameData.m_userUnitList[m_PageViewList.GetCurrentPageIndex()].m_UserCardList.Length; i++)
                        {
                            m_GameData.m_userUnitList[m_PageViewList.GetCurrentPageIndex()].m_UserCardList[i] = null;
                        }
                        m_PageViewList.UpdateCards(GetGameObjectFactory());
                        UpdateMainUnitText();
                        UpdateEnableMainButtons();
                        // false keeps the free team notice from appearing after a dissolution.
                        UpdateUnitName(false);
                    }
                    else if (m_DissolutionConfirmWindow.IsTappedCancelButton())
                    {
                        PlaySE(GameStatus.SystemSoundID.SE_Back);
                        CloseDissolutionConfirmWindow();
                    }
                    return;
                }

                // Page list and button input are read every frame, but swipe input is fed only in
                // DEFAULT. A new swipe therefore cannot start during CHANGE or a transition.
                m_PageViewList.CheckInput(m_GameSceneManager.GetInputState());
                m_MainButtonList.CheckInput(m_GameSceneManager.GetInputState());

                switch (m_LocalState)
                {
                    case ELocalState.DEFAULT:
                        m_InputRectForPageView.Check(m_GameSceneManager.GetInputState());
                        break;
                }
                // Advances any running transition before swipe handling, so a snap that ends this
                // frame has already updated the page texts.
                UpdateLocalTransition();

                CheckPageSwipe();
                DoChangeFormation();

                // Card taps lead to other scenes only in DEFAULT, never while rearranging or
                // animating.
                if (m_LocalState == ELocalState.DEFAULT)
                {
                    GameStatus.UserCard TappedCardData = null;
                    int TappedCardIndex = 0;
                    if (m_PageViewList.IsTappedCard(ref TappedCardData, ref TappedCardIndex))
                    {
                        PlayTapSE();
                        // Opens card selection with the tapped card, no preselected card, the page
                        // to return to, the tapped slot index and a list scroll of 0.
                        m_GameSceneManager.BeginTransition(new Scene.S1782(m_GameSceneManager, TappedCardData, null, m_PageViewList.GetCurrentPageIndex(), TappedCardIndex, 0.0f), ESceneTransitionType.SLIDELEFT);
                    }

                    GameStatus.UserCard LongTappedCardData = null;                    
                    if (m_PageViewList.IsLongTappedCard(ref LongTappedCardData))
                    {
                        PlayTapSE();
                        // A long tap opens S1762 with the card, the current page index, the
                        // literal "S1781" and null for the remaining arguments.
                        m_GameSceneManager.BeginTransition(new Scene.S1762(m_GameSceneManager, LongTappedCardData, m_PageViewList.GetCurrentPageIndex(), 0.0f, "S1781", null, null, null), ESceneTransitionType.SLIDELEFT);
                    }
                }

                if (m_MainButtonList.IsTappedMainUnitButton())
                {
                    PlayTapSE();
                    // Makes the current page's unit the main unit. Re-applying the button rules
                    // then disables the main and dissolution buttons, because IsMainUnit is now
                    // true.
                    m_GameData.m_userUnitList.SetMainUnit(m_GameData.m_userUnitList[m_PageViewList.GetCurrentPageIndex()]);
                    UpdateMainUnitText();
                    UpdateEnableMainButtons();
                }
                if (m_MainButtonList.IsTappedChangeButton())
                {
                    PlayTapSE();
                    // Starts the slide that hides the main buttons and brings the OK button in,
                    // ending in CHANGE.
                    BeginLocalTransition(ELocalState.CHANGE, ELocalState.TRANSITION_CHANGE);
                }
                if (m_MainButtonList.IsTappedAutoButton())
                {
                    PlayTapSE();
                    OpenAutoFormationView();
                }
                if (m_MainButtonList.IsTappedDissolutionButton())
                {
                    PlayTapSE();
                    OpenDissolutionConfirmWindow();
                }

                if (m_OKButton.IsTapped())
                {
                    PlayTapSE();
                    // Takes the rearranged formation from the page list, applies it to the current
                    // unit, then slides back to DEFAULT. UpdateUnitName may open the free team
                    // notice.
                    m_GameData.m_userUnitList[m_PageViewList.GetCurrentPageIndex()].ChangeUnitCard(m_PageViewList.EndChangeFormain());
                    UpdateUnitName();
                    BeginLocalTransition(ELocalState.DEFAULT, ELocalState.TRANSITION_CHANGE);
                }

                if (m_GameSceneManager.GetMemoryUISet().GetHeader().IsTapBackButton())
                {
                    PlaySE(GameStatus.SystemSoundID.SE_Back);
                    // The header's back button leaves for S1701 with the slide out and in
                    // transition.
                    m_GameSceneManager.BeginTransition(new Scene.S1701(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
                }

                // Arrow visibility is set after all handling, so it reflects any page or state
                // change made this frame.
                UpdateShowArrow();
            }

            private void UpdateShowArrow()
            {
                // Example: on page index 0 only the right arrow shows, on index 3 both show, and
                // on index 7 or higher the right arrow is hidden. Both are hidden in CHANGE.
                m_LRArrow.SetShowLeft(m_LocalState != ELocalState.CHANGE && m_PageViewList.GetCurrentPageIndex() > 0);
                m_LRArrow.SetShowRight(m_LocalState != ELocalState.CHANGE && m_PageViewList.GetCurrentPageIndex() < 7);
            }

            private void UpdateShowButton()
            {
                // Main buttons are hidden only in CHANGE. The OK button is visible in CHANGE and
                // during TRANSITION_CHANGE, so both sets are on screen while sliding.
                m_MainButtonList.SetShow(m_LocalState != ELocalState.CHANGE);
                if (m_OKButton != null) m_OKButton.SetShow(m_LocalState == ELocalState.CHANGE || m_LocalState == ELocalState.TRANSITION_CHANGE);
            }

            private void UpdatePageNumberText()
            {
                // Looks up full-width digits by index, so each value used must be between 0 and 9
                // or Substring throws. Example: PageIndex 0 and NumofPage 8 give "１" and "８".
                string strNumber = "０１２３４５６７８９";
                int PageIndex = m_PageViewList.GetCurrentPageIndex(), NumofPage = m_PageViewList.GetNumofPage();
                m_PageNumberText.SetText(string.Format("編成\u3000{0}／{1}", strNumber.Substring(PageIndex + 1, 1), strNumber.Substring(NumofPage, 1)));
            }

            private void UpdateMainUnitText()
            {
                // The main unit tag shows only when the current page's unit is the main unit.
                m_MainTag.SetShow(m_PageViewList.IsMainUnit());
            }

            private void UpdateEnableMainButtons()
            {
                // Example: a non-main unit with 3 cards gets main disabled, change enabled and
                // dissolve enabled. With 5 cards, main is enabled too. With 1 card, change is
                // disabled.
                bool IsUnitCard = m_PageViewList.IsUnitCarad();
                m_MainButtonList.SetEnabledUnitButton(!m_PageViewList.IsMainUnit() && IsUnitCard && m_PageViewList.GetUnitCardNumber() == 5);
                m_MainButtonList.SetEnabledChangeButton(IsUnitCard && m_PageViewList.GetUnitCardNumber() != 1);
                m_MainButtonList.SetEnabledDissolutionButton(IsUnitCard && !m_PageViewList.IsMainUnit());
            }

            private bool IsChangedFree()
            {
                // True only when the current page's unit returns true from
                // teamNameUpDateAndIsChanged and its team ID is 0u.
                return m_GameData.m_userUnitList[m_PageViewList.GetCurrentPageIndex()].teamNameUpDateAndIsChanged()
                    && m_GameData.m_userUnitList[m_PageViewList.GetCurrentPageIndex()].getTeamID() == 0u;
            }

            /// <summary>
            /// Callers pass false after page snaps and dissolution, and keep the default after card
            /// changes, so the notice follows only formation edits.
            /// </summary>
            private void UpdateUnitName(bool ShowFreeConfirmWindow = true)
            {
                if (ShowFreeConfirmWindow && IsChangedFree())
                {
                    OpenFreeConfirmWindow();
                }

            	string TeamNameString = m_GameData.m_userUnitList[m_PageViewList.GetCurrentPageIndex()].getTeamName();
                m_TeamNameText.SetText(TeamNameString);
            }

            private void CheckPageSwipe()
            {
                // While dragging, the list scrolls directly by each frame's distance. Its
                // colliders are turned off and its input cleared, so the drag is not read as a
                // card tap.
                if (m_InputRectForPageView.IsSwiping())
                {
                    float ScrollX = m_InputRectForPageView.GetSwipeDistance().x;
                    m_TotalScrollX += ScrollX;

                    if (m_PageViewList != null)
                    {
                        m_PageViewList.ColliderControl(false);
                        m_PageViewList.ClearInput();
                        m_PageViewList.AddScrollX(ScrollX);
                    }
                }
                else
                {
                    if (m_TotalScrollX != 0.0f)
                    {
                        // Thresholds are 100 either way. Example: a total of -150 moves to the
                        // next page, +120 to the previous page, and -60 snaps back to the same
                        // page.
                        if (m_TotalScrollX <= -100.0f)
                        {
                            m_PageViewList.AddPage(1);
                        }
                        else if (m_TotalScrollX >= 100.0f)
                        {
                            m_PageViewList.AddPage(-1);
                        }

                        // The animation starts at the dragged position and ends at the current
                        // page's position. It returns to the state that was current when the swipe
                        // ended.
                        m_BeginScrollX = m_PageViewList.GetScrollX();
                        m_EndScrollX = m_PageViewList.GetCurrentPagePosX();
                        BeginLocalTransition(m_LocalState, ELocalState.TRANSITION_PAGE);

                        // Reset so the snap starts only once per swipe.
                        m_TotalScrollX = 0.0f;
                    }

                    if (m_PageViewList != null)
                    {
                        // Re-enabled on every frame without a swipe, which undoes the disable from
                        // the dragging branch.
                        m_PageViewList.ColliderControl(true);
                    }
                }
            }

            private void DoChangeFormation()
            {
                // Dragging cards between slots is processed only in CHANGE; the result is
                // collected by the OK button's EndChangeFormain.
                if (m_LocalState != ELocalState.CHANGE) return;

                m_PageViewList.DoChangeFormation(m_GameSceneManager.GetInputState());
            }

            private void OpenAutoFormationView()
            {
                // Opening is ignored while a view is already open.
                if (m_AutoFormationView != null) return;

                m_AutoFormationView = new CUnitTeamingAutoFormationView(100, GetGameObjectFactory(), m_GameData.m_baseTeamList);
                // Scene and UI set colliders are turned off, then only the view's own are turned
                // on, so it alone receives taps.
                ColliderControlMain(false);
                m_AutoFormationView.ColliderControl(true);
                m_GameSceneManager.ColliderControlUISet(false);
            }

            private void CloseAutoFormationView()
            {
                // Closing reverses the opening order: it disposes the view, then restores scene
                // and UI set colliders.
                if (m_AutoFormationView == null) return;

                m_AutoFormationView.Dispose();
                m_AutoFormationView = null;
                ColliderControlMain(true);
                m_GameSceneManager.ColliderControlUISet(true);       
            }

            private void OpenDissolutionConfirmWindow()
            {
                // Same modal pattern as the auto formation view: guard against a second open, then
                // block every other collider.
                if (m_DissolutionConfirmWindow != null) return;

                m_DissolutionConfirmWindow = new CPopupWindow(100, "確認", "ユニットを解散しますか？", GetGameObjectFactory(), CPopupMode.YES_NO, "はい", "いいえ", false, 0);
                ColliderControlMain(false);
                m_DissolutionConfirmWindow.ColliderControl(true);
                m_GameSceneManager.ColliderControlUISet(false);
            }

            private void CloseDissolutionConfirmWindow()
            {
                // Nulling the field is what makes Event stop routing input to this window on the
                // next frame.
                if (m_DissolutionConfirmWindow == null) return;

                m_DissolutionConfirmWindow.Dispose();
                m_DissolutionConfirmWindow = null;
                ColliderControlMain(true);
                m_GameSceneManager.ColliderControlUISet(true);
            }
            
            private void OpenFreeConfirmWindow()
            {
                // Called both from the deferred first-frame check and from UpdateUnitName. The
                // guard stops a second window stacking on the first.
                if (m_freeConfirmWindow != null) return;

                m_freeConfirmWindow = new CPopupWindow((int)CGameSceneManager.EZOrder.SCENEPOPUP, "確認", "所属チームがフリー構成に変更されました。<br>ライブクリアー時等で特定チームクリアー条件等を満たせない場合があります。", GetGameObjectFactory(), CPopupMode.OK, "はい", "いいえ", false, 0);
                ColliderControlMain(false);
                m_freeConfirmWindow.ColliderControl(true);
                m_GameSceneManager.ColliderControlUISet(false);
            }

            private void CloseFreeConfirmWindow()
            {
                // Restoring colliders through ColliderControlMain(true) also re-applies the main
                // button rules.
                if (m_freeConfirmWindow == null) return;

                m_freeConfirmWindow.Dispose();
                m_freeConfirmWindow = null;
                ColliderControlMain(true);
                m_GameSceneManager.ColliderControlUISet(true);
            }

            /// <summary>
            /// Clears the elapsed time, records the target state and enters the transition state.
            /// It then updates button visibility, so the OK button shows as soon as a change
            /// transition starts.
            /// </summary>
            private void BeginLocalTransition(ELocalState NextLocalState, ELocalState TransitionState)
            {
                m_LocalTransitionParseTime = 0.0f;
                m_NextLocalState = NextLocalState;
                m_LocalState = TransitionState;
                UpdateShowButton();
            }

            /// <summary>
            /// Switches to the stored target state and re-applies button visibility for it.
            /// </summary>
            private void EndLocalTransition()
            {
                m_LocalState = m_NextLocalState;
                UpdateShowButton();
            }

            /// <summary>
            /// Only the two TRANSITION states animate; DEFAULT and CHANGE do nothing here.
            /// </summary>
            private void UpdateLocalTransition()
            {
                switch (m_LocalState)
                {
                    case ELocalState.TRANSITION_PAGE: UpdateLocalTransitionPage(); break;
                    case ELocalState.TRANSITION_CHANGE: UpdateLocalTransitionChange(); break;
                }
            }

            private void UpdateLocalTransitionPage()
            {
                m_LocalTransitionParseTime += Time.deltaTime;
                // Duration is 0.5 s per view width of distance. Example: with a 1920-wide view and
                // a 960 distance, it is 0.25 s. A zero distance gives 0, and the check below ends
                // the animation before any division.
                float ParseTime = 0.5f * Mathf.Abs(m_EndScrollX - m_BeginScrollX) / GetViewSize().x;

                if (m_LocalTransitionParseTime >= ParseTime)
                {
                    // Snaps exactly to the target, then refreshes the page texts and rules,
                    // because AddPage may have changed the page.
                    m_PageViewList.SetScrollX(m_EndScrollX);
                    UpdatePageNumberText();
                    UpdateMainUnitText();
                    UpdateEnableMainButtons();
                    UpdateUnitName(false);

                    EndLocalTransition();
                    return;
                }

                // Linear interpolation: at half the duration, the scroll is midway between begin
                // and end.
                float ScrollX = m_BeginScrollX + (m_EndScrollX - m_BeginScrollX) * (m_LocalTransitionParseTime / ParseTime);
                m_PageViewList.SetScrollX(ScrollX);
            }

            private void UpdateLocalTransitionChange()
            {
                m_LocalTransitionParseTime += Time.deltaTime;
                // Fixed 0.5 s duration, regardless of direction.
                float MaxParseTime = 0.5f;
                // Rest position of the OK button; must match the position used in Initialize.
                Vector2 StdPos = new Vector2(960.0f, 770.0f);

                if (m_LocalTransitionParseTime >= MaxParseTime)
                {
                    // Final values: DEFAULT leaves the main buttons unshifted and the OK button
                    // one view width to the right, while CHANGE shifts the buttons a full width
                    // and puts the OK button at StdPos.
                    m_MainButtonList.SetScrollX(m_NextLocalState == ELocalState.DEFAULT ? 0.0f : GetViewSize().x);
                    m_OKButton.SetPos(m_NextLocalState == ELocalState.DEFAULT ? StdPos + new Vector2(GetViewSize().x, 0.0f) : StdPos);

                    EndLocalTransition();
                    return;
                }

                // Parse runs from 0 to 1 when entering CHANGE and from 1 to 0 when leaving.
                // Example: entering at 0.25 s gives 0.5, so the buttons are shifted half a width
                // and the OK button is halfway in.
                float Parse = m_LocalTransitionParseTime / MaxParseTime;
                if (m_NextLocalState == ELocalState.DEFAULT) Parse = 1.0f - Parse;

                m_MainButtonList.SetScrollX(GetViewSize().x * Parse);
                m_OKButton.SetPos(Vector2.Lerp(StdPos, StdPos + new Vector2(GetViewSize().x, 0.0f), 1.0f - Parse));
            }
        }

        ///-----------------------------------------------------------------------------------------
        /// <summary>
        /// ユニット編成
        /// </summary>
        public partial class S1782 : CGameScene
        {
            /// <summary>
            /// Index of the S1781 page whose unit owns the tapped slot; used to pick that unit in
            /// Initialize.
            /// </summary>
            private int m_PageIndexToReturn;
            /// <summary>
            /// Slot index within that unit, passed with the unit to SetDisableCanTapUnitCard.
            /// </summary>
            private int m_TappedCardIndex;
            /// <summary>
            /// Card that was in the tapped slot when this scene opened.
            /// </summary>
            private GameStatus.UserCard m_SourceUserCardData;
            /// <summary>
            /// Card chosen in this scene; S1781 passes null when opening it.
            /// </summary>
            private GameStatus.UserCard m_SelectedUserCardData;

            private CMemoryCardListView m_MemoryCardListView;
            /// <summary>
            /// Card list scroll position passed to the list view on creation, so a caller can
            /// restore a scroll offset.
            /// </summary>
            private float m_CardListScrollX;
            /// <summary>
            /// Disposed and given active and collider state only when not null.
            /// </summary>
            private CMemorySortView m_MemorySortView;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public S1782(CGameSceneManager GameSceneManager, GameStatus.UserCard SourceUserCardData, GameStatus.UserCard SelectedUserCardData, int PageIndexToReturn, int TappedCardIndex, float CardListScrollX):
                base(GameSceneManager, null, null)
            {
                m_PageIndexToReturn = PageIndexToReturn;
                m_TappedCardIndex = TappedCardIndex;
                m_SourceUserCardData = SourceUserCardData;
                m_SelectedUserCardData = SelectedUserCardData;
                m_MemoryCardListView = null;
                m_CardListScrollX = CardListScrollX;
                m_MemorySortView = null;

                // Same one view width offsets and home UI requests as S1781, plus the memory sort
                // button.
                SetLeftOffsetPos(new Vector2(-GetViewSize().x, 0.0f));
                SetRightOffsetPos(new Vector2(GetViewSize().x, 0.0f));

                m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
                m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN);
                m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();

                m_GameSceneManager.GetMemoryUISet().SetNextUseHeader();
                m_GameSceneManager.GetMemoryUISet().SetNextUseSortButton();
            }

            public override void onActiveControl(bool InputActive)
            {                
                if (m_MemoryCardListView != null) m_MemoryCardListView.ActiveControl(m_Active);
                if (m_MemorySortView != null) m_MemorySortView.ActiveControl(m_Active);
                // Active state goes to each view that exists, then to colliders through
                // SetColliderControl.
                SetColliderControl(m_Active);
            }

            public override void onColliderControl(bool InputCollider)
            {
                ColliderControlMain(m_Collider);
                // The sort view's colliders are set here, outside ColliderControlMain, so calls to
                // that method affect only the card list.
                if (m_MemorySortView != null) m_MemorySortView.ColliderControl(m_Collider);
            }

            void ColliderControlMain(bool Collider)
            {
                if (m_MemoryCardListView != null) m_MemoryCardListView.ColliderControl(Collider);
            }

            public override void Dispose()
            {
                // Each view is disposed and nulled. The card list's local flag is then saved
                // through GameData.inst, not m_GameData.
                if (m_MemoryCardListView != null)
                {
                    m_MemoryCardListView.Dispose();
                    m_MemoryCardListView = null;
                }
                if (m_MemorySortView != null)
                {
                    m_MemorySortView.Dispose();
                    m_MemorySortView = null;
                }

                GameData.inst.m_userCardList.SaveLocalFlag(true);
            }

            public override void Initialize()
            {
                PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

                // Wraps the user's cards for display. The unit on the return page and the tapped
                // slot are passed in, so m_PageIndexToReturn must be a valid unit index.
                CMemoryCardList MemoryCardList = new CMemoryCardList(m_GameData.m_userCardList);
                MemoryCardList.SetDisableCanTapUnitCard(m_GameData.m_userUnitList[m_PageIndexToReturn], m_TappedCardIndex);
                // The list uses the saved card sort type and starts at the scroll offset given to
                // the constructor.
                m_MemoryCardListView = new CMemoryCardListView(false, MemoryCardList, null, m_GameData.m_userCardList, m_GameSceneManager.GetGameData().GetCardSortType(), true, m_BasePos, m_BaseZ, m_CardListScrollX, GetGameObjectFactory(), GetNumberSpriteFactory());

                m_GameSceneManager.SetNextTitleText(GameStatus.TextID.UnitTeamingSelect);
                m_GameSceneManager.SetMemoryNextDescriptionText(GameStatus.TextID.UnitTeamingSelectHelp);
            }

            public override bool IsLoading()
            {
                // Only the card list view loads, so the scene is ready once it finishes.
                if (m_MemoryCardListView != null && m_MemoryCardListView.IsLoading()) return true;
                return false;
            }

            public override void Update()
            {
                if (m_MemoryCardListView != null) m_MemoryCardListView.UpdateLoading();

                // As in S1781, input is processed only while the scene is active and its colliders
                // are on.
                if (m_Active && m_Collider) Event();
            }

            public override void UpdatePos()
            {
                // Keeps the card list aligned with the scene's base position after the base class
                // moves it.
                base.UpdatePos();

                if (m_MemoryCardListView != null) m_MemoryCardListView.UpdatePos();
            }
        }
    }
}
