/*
 * Nested CGameScene subclasses form a card powerup flow: S1721 lists cards to pick a base, S1722
 * shows that base with its chosen materials, a forecast of the stat gains, a confirmation popup
 * and the save step, S1723 lists cards to edit the materials, and S1724 receives the completed
 * result. The base card, the selection object and the list scroll position are handed along
 * through constructors at each BeginTransition. Each scene builds its views in Initialize, reports
 * IsLoading until they have loaded, and only runs Event while both m_Active and m_Collider are
 * set. Overlays take input by switching the main and UI-set colliders off and back on when they
 * close.
 */
using UnityEngine;

namespace Project
{ // Namespace

public partial class Scene : MonoBehaviour
{ // Class

    public partial class S1721 : CGameScene // メモリー強化ベース選択画面		
    { // Class

        /// <summary>
        /// CardListScrollX restores the list's horizontal scroll when this scene is re-entered,
        /// because S1722 hands back the value it was given. Both views stay null until Initialize
        /// builds them.
        /// </summary>
        public S1721( CGameSceneManager GameSceneManager, float CardListScrollX )
            : base( GameSceneManager, null, null )
        { // Constructor

            m_MemoryCardListView = null;
            m_CardListScrollX = CardListScrollX;

            m_MemorySortView = null;

            // The left and right offsets are one full view width to either side, so the scene sits
            // exactly one screen away on each side.
            SetLeftOffsetPos( new Vector2( -GetViewSize().x, 0.0f ) );
            SetRightOffsetPos( new Vector2( GetViewSize().x, 0.0f ) );

            // Requests the background, home menu and title bar from the home UI set, and the
            // header and sort button from the memory UI set. Event later reads the header's back
            // button and the sort button from that same memory UI set.
            m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
            m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu( CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN );
            m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();

            m_GameSceneManager.GetMemoryUISet().SetNextUseHeader();
            m_GameSceneManager.GetMemoryUISet().SetNextUseSortButton();

        } // Constructor                

        /// <summary>
        /// Forwards the scene's m_Active flag, not the InputActive argument, to whichever views
        /// exist. The sort view is null unless it has been opened.
        /// </summary>
        public override void onActiveControl( bool InputActive )
        { // Function	

            if( m_MemoryCardListView != null )
            { // If

                m_MemoryCardListView.ActiveControl( m_Active );
            } // If

            if( m_MemorySortView != null )
            { // If

                m_MemorySortView.ActiveControl( m_Active );
            } // If

        } // Function

        /// <summary>
        /// Applies m_Collider to the card list through ColliderControlMain, then to the sort view
        /// if one is open.
        /// </summary>
        public override void onColliderControl( bool InputCollider )
        { // Function

            ColliderControlMain( m_Collider );

            if( m_MemorySortView != null )
            { // If

                m_MemorySortView.ColliderControl( m_Collider );
            } // If

        } // Function

        /// <summary>
        /// Toggles only the card list's colliders. This lets OpenSortView and CloseSortView switch
        /// the list without touching the sort view, whose collider they set separately.
        /// </summary>
        private void ColliderControlMain( bool Collider )
        { // Function

            if( m_MemoryCardListView != null )
            { // If

                m_MemoryCardListView.ColliderControl( Collider );
            } // If

        } // Function

        /// <summary>
        /// Disposes the child views and nulls the fields so that later null checks skip them.
        /// SaveLocalFlag(true) on the user card list runs on every dispose, whichever transition
        /// left the scene.
        /// </summary>
        public override void Dispose()
        { // Function

            if( m_MemoryCardListView != null )
            { // If

                m_MemoryCardListView.Dispose();
                m_MemoryCardListView = null;
            } // If

            if( m_MemorySortView != null )
            { // If

                m_MemorySortView.Dispose();
                m_MemorySortView = null;
            } // If

            GameData.inst.m_userCardList.SaveLocalFlag( true );
        } // Function

        public override void Initialize()
        { // Function		

            // BGM開始
            this.PlayBGM( GameStatus.SystemSoundID.BGM3_Home );

            // The list model wraps the user's card list and has SetCanTapLimitPowerup(false)
            // applied. S1723 instead calls SetDisableCanTapLimitPowerup with the chosen base card.
            CMemoryCardList MemoryCardList = new CMemoryCardList( Scene.m_GameData.m_userCardList );
            MemoryCardList.SetCanTapLimitPowerup( false );
            // The first argument false and the null selection list set this list apart from
            // S1723's, which passes true and the shared selection. The saved scroll X is applied
            // at construction.
            m_MemoryCardListView = new CMemoryCardListView( false, MemoryCardList, null, Scene.m_GameData.m_userCardList, m_GameSceneManager.GetGameData().GetCardSortType(), true,
                                                            m_BasePos, m_BaseZ, m_CardListScrollX, GetGameObjectFactory(), GetNumberSpriteFactory() );

            // Title and help texts are queued on the manager for this scene.
            m_GameSceneManager.SetNextTitleText( GameStatus.TextID.MemoryStrengthening );
            m_GameSceneManager.SetMemoryNextDescriptionText( GameStatus.TextID.MemoryStrengtheningHelp );
        } // Function

        /// <summary>
        /// Reports loading only while the list view exists and says it is still loading. Before
        /// Initialize the view is null, so this returns false.
        /// </summary>
        public override bool IsLoading()
        { // Function		

            if( m_MemoryCardListView != null && m_MemoryCardListView.IsLoading() == true )
            { // If

                return true;
            } // If

            return false;
        } // Function

        /// <summary>
        /// UpdateLoading runs every frame even when input is off, so loading keeps advancing during
        /// transitions or while the sort view is open. Input handling in Event needs both flags
        /// set.
        /// </summary>
        public override void Update()
        { // Function		

            if( m_MemoryCardListView != null )
            { // If

                m_MemoryCardListView.UpdateLoading();
            } // If

            if( m_Active && m_Collider )
            { // If

                this.Event();
            } // If

        } // Function

        /// <summary>
        /// Calls the base first, then lets the list view follow the scene's position. The list was
        /// given m_BasePos and m_BaseZ at construction rather than being added to the sprite
        /// observer.
        /// </summary>
        public override void UpdatePos()
        { // Function

            base.UpdatePos();

            if( m_MemoryCardListView != null )
            { // If

                m_MemoryCardListView.UpdatePos();
            } // If

        } // Function

        /// <summary>
        /// While the sort view exists it alone receives input. The card list, the header and the
        /// sort button are polled only in the else branch, so taps behind the overlay are ignored.
        /// </summary>
        private void Event()
        { // Function	

            if( m_MemorySortView != null )
            { // If

                m_MemorySortView.Update( m_GameSceneManager.GetInputState(), m_GameSceneManager.GetGameData(), m_MemoryCardListView, m_GameSceneManager.GetMemoryUISet().GetSortButton() );

                // OK and Close both close the sort view; they differ only in the sound played.
                if( m_MemorySortView.IsTapOKButton() == true )
                { // If

                    this.PlayTapSE();
                    this.CloseSortView();
                } // If
                else if( m_MemorySortView.IsTapCloseButton() == true )
                { // If

                    this.PlaySE( GameStatus.SystemSoundID.SE_Back );
                    this.CloseSortView();
                } // If

            } // If
            else
            { // Else

                // The list is updated before the tap queries, so the queries below read the state
                // from this update.
                m_MemoryCardListView.Update( m_GameSceneManager.GetInputState() );

                GameStatus.UserCard TappedUserCardData = null;
                // A short tap picks the base card and opens S1722 with a newly created, empty
                // selection and the current scroll. Materials chosen for an earlier base are
                // therefore not carried over.
                if( m_MemoryCardListView.IsTappedCard( ref TappedUserCardData ) == true )
                { // If

                    this.PlayTapSE();

                    m_GameSceneManager.BeginTransition( new Scene.S1722( m_GameSceneManager, TappedUserCardData, new CMemorySelectedCardList(), m_MemoryCardListView.GetScrollX() ), ESceneTransitionType.SLIDELEFT );
                } // If
                else if( m_MemoryCardListView.IsLongTappedCard( ref TappedUserCardData ) == true )
                { // Else if                         

                    // A long tap opens S1762 with this scene's type name and the current scroll,
                    // but with null where S1723 passes its base card and selection.
                    PlayTapSE();

                    // カード詳細シーンへ遷移
                    m_GameSceneManager.BeginTransition( new Scene.S1762( m_GameSceneManager,
                                                                         TappedUserCardData,
                                                                         0,
                                                                         m_MemoryCardListView.GetScrollX(),
                                                                         this.GetType().Name,
                                                                         null,
                                                                         null,
                                                                         null,
                                                                         0 ), ESceneTransitionType.SLIDELEFT );
                } // Else

                // The back button belongs to the shared memory UI set, not to this scene, and
                // leads to S1701 with a slide-out-in transition.
                if( m_GameSceneManager.GetMemoryUISet().GetHeader().IsTapBackButton() == true )
                { // If

                    this.PlaySE( GameStatus.SystemSoundID.SE_Back );

                    m_GameSceneManager.BeginTransition( new Scene.S1701( m_GameSceneManager ), ESceneTransitionType.SLIDEOUTIN );
                } // If

                // The sort view takes over input from the next frame, when Event enters its first
                // branch.
                if( m_GameSceneManager.GetMemoryUISet().GetSortButton().IsTapped() == true )
                { // If

                    this.PlayTapSE();
                    this.OpenSortView();
                } // If

            } // Else

        } // Function

        /// <summary>
        /// Ignored if a sort view already exists. Otherwise the new view gets the current sort type
        /// from game data. The card list and the UI set then lose their colliders and only the sort
        /// view keeps one, which makes it modal.
        /// </summary>
        private void OpenSortView()
        { // Function

            if( m_MemorySortView != null )
            { // If

                return;
            } // If

            m_MemorySortView = new CMemorySortView( 100, m_GameSceneManager.GetGameData().GetCardSortType(), GetGameObjectFactory() );

            this.ColliderControlMain( false );
            m_MemorySortView.ColliderControl( true );
            m_GameSceneManager.ColliderControlUISet( false );

        } // Function

        /// <summary>
        /// Reverses OpenSortView: disposes the view and gives colliders back to the card list and
        /// the UI set. Does nothing when no sort view is open, so both the OK and Close paths can
        /// call it.
        /// </summary>
        private void CloseSortView()
        { // Function

            if( m_MemorySortView == null )
            { // If

                return;
            } // If

            m_MemorySortView.Dispose();
            m_MemorySortView = null;

            this.ColliderControlMain( true );
            m_GameSceneManager.ColliderControlUISet( true );

        } // Function

    } // Class

    /// <summary>
    /// Shows the chosen base card, its stats with forecast gains, the selected materials with their
    /// summed exp and coin cost, and a button that confirms and then saves the powerup.
    /// </summary>
    public class S1722 : CGameScene // メモリー強化素材選択画面
    { // Class

        /// <summary>
        /// The base card being strengthened. It is passed on to S1723, comes back to S1722, and is
        /// used in the forecast and save calls.
        /// </summary>
        private GameStatus.UserCard m_UserCardData;
        /// <summary>
        /// Materials picked in S1723. Its count decides whether the strengthen button is dimmed and
        /// whether the button receives collider changes.
        /// </summary>
        private CMemorySelectedCardList m_SelectedCardList;

        private CSprite m_FrameBase;
        private CCardSprite m_Card;
        private CMemoryStrengthenParamView m_LvParam;
        private CMemoryStrengthenParamView m_StaminaParam;
        private CMemoryStrengthenParamView m_PureParam;
        private CMemoryStrengthenParamView m_ActiveParam;
        private CMemoryStrengthenParamView m_UniqueParam;
        private CSprite m_PlusMark;
        private CMemoryStrengthenCardListView m_CardListView;
        private CMemoryStrengthenParamView m_Exp;
        private CMemoryStrengthenParamView m_RequiredCoin;
        private CSprite m_StrengthenButton;

        /// <summary>
        /// Scroll position of the card list, passed unchanged to S1721 and S1723.
        /// </summary>
        private float m_CardListScrollX;

        /// <summary>
        /// At most one of these two popups is open at a time. Event checks the confirm popup first,
        /// then the save popup, and polls the main controls only when neither exists.
        /// </summary>
        private CPopupWindow m_ConfirmPopupWindow;
        private CSaveStatusAndErrorPopup<SaveStatus_CardPowerup> m_SaveStatusAndErrorPopup;

        /// <summary>
        /// Every view starts null and is created in Initialize. The control, collider and dispose
        /// handlers all check for null before touching a view.
        /// </summary>
        public S1722( CGameSceneManager GameSceneManager, GameStatus.UserCard cardData, CMemorySelectedCardList SelectedCardList, float CardListScrollX )
            : base( GameSceneManager, null, null )
        { // Constructor

            m_UserCardData = cardData;
            m_SelectedCardList = SelectedCardList;
            m_CardListScrollX = CardListScrollX;

            m_FrameBase = null;
            m_Card = null;
            m_LvParam = null;
            m_StaminaParam = null;
            m_PureParam = null;
            m_ActiveParam = null;
            m_UniqueParam = null;
            m_PlusMark = null;
            m_CardListView = null;
            m_Exp = null;
            m_RequiredCoin = null;
            m_StrengthenButton = null;

            m_ConfirmPopupWindow = null;
            m_SaveStatusAndErrorPopup = null;

            SetLeftOffsetPos( new Vector2( -GetViewSize().x, 0.0f ) );
            SetRightOffsetPos( new Vector2( GetViewSize().x, 0.0f ) );

            m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
            m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu( CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN );
            m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();

            // Unlike S1721 and S1723, no sort button is requested here, only the header whose back
            // button Event reads.
            m_GameSceneManager.GetMemoryUISet().SetNextUseHeader();

        } // Constructor

        /// <summary>
        /// Forwards m_Active to each element that exists, including any open popup.
        /// </summary>
        public override void onActiveControl( bool InputActive )
        { // onActiveControl

            if( m_FrameBase != null )
            { // If

                m_FrameBase.ActiveControl( m_Active );
            } // If

            if( m_Card != null )
            { // If

                m_Card.ActiveControl( m_Active );
            } // If

            if( m_LvParam != null )
            { // If

                m_LvParam.ActiveControl( m_Active );
            } // If

            if( m_StaminaParam != null )
            { // If

                m_StaminaParam.ActiveControl( m_Active );
            } // If

            if( m_PureParam != null )
            { // If

                m_PureParam.ActiveControl( m_Active );
            } // If

            if( m_ActiveParam != null )
            { // If

                m_ActiveParam.ActiveControl( m_Active );
            } // If

            if( m_UniqueParam != null )
            { // If

                m_UniqueParam.ActiveControl( m_Active );
            } // If

            if( m_PlusMark != null )
            { // If

                m_PlusMark.ActiveControl( m_Active );
            } // If

            if( m_CardListView != null )
            { // If

                m_CardListView.ActiveControl( m_Active );
            } // If

            if( m_Exp != null )
            { // If

                m_Exp.ActiveControl( m_Active );
            } // If

            if( m_RequiredCoin != null )
            { // If

                m_RequiredCoin.ActiveControl( m_Active );
            } // If

            if( m_StrengthenButton != null )
            { // If

                m_StrengthenButton.ActiveControl( m_Active );
            } // If

            if( m_ConfirmPopupWindow != null )
            { // If

                m_ConfirmPopupWindow.ActiveControl( m_Active );
            } // If

            if( m_SaveStatusAndErrorPopup != null )
            { // If

                m_SaveStatusAndErrorPopup.ActiveControl( m_Active );
            } // If

        } // onActiveControl

        /// <summary>
        /// Collider changes from the base class go through ColliderControlMain, which also covers
        /// both popups.
        /// </summary>
        public override void onColliderControl( bool InputCollider )
        { // onColliderControl

            this.ColliderControlMain( m_Collider );

        } // onColliderControl

        /// <summary>
        /// The strengthen button gets the flag only when at least one material is selected; with an
        /// empty selection this method leaves its collider alone. Popups get the same flag as the
        /// main controls here, while their open paths below set them separately.
        /// </summary>
        private void ColliderControlMain( bool Collider )
        { // Function

            if( m_CardListView != null )
            { // If

                m_CardListView.ColliderControl( Collider );
            } // If

            if( m_StrengthenButton != null && m_SelectedCardList.GetNumof() > 0 )
            { // If

                m_StrengthenButton.ColliderControl( Collider );
            } // If

            if( m_ConfirmPopupWindow != null )
            { // If

                m_ConfirmPopupWindow.ColliderControl( Collider );
            } // If

            if( m_SaveStatusAndErrorPopup != null )
            { // If

                m_SaveStatusAndErrorPopup.ColliderControl( Collider );
            } // If

        } // Function

        /// <summary>
        /// Disposes the popups first, then every sprite and view, nulling each field afterwards.
        /// </summary>
        public override void Dispose()
        { // Function

            if( m_SaveStatusAndErrorPopup != null )
            { // If

                m_SaveStatusAndErrorPopup.Dispose();
                m_SaveStatusAndErrorPopup = null;
            } // If

            if( m_ConfirmPopupWindow != null )
            { // If

                m_ConfirmPopupWindow.Dispose();
                m_ConfirmPopupWindow = null;
            } // If

            if( m_FrameBase != null )
            { // If

                m_FrameBase.Dispose();
                m_FrameBase = null;
            } // If

            if( m_Card != null )
            { // If

                m_Card.Dispose();
                m_Card = null;
            } // If

            if( m_LvParam != null )
            { // If

                m_LvParam.Dispose();
                m_LvParam = null;
            } // If

            if( m_StaminaParam != null )
            { // If

                m_StaminaParam.Dispose();
                m_StaminaParam = null;
            } // If

            if( m_PureParam != null )
            { // If

                m_PureParam.Dispose();
                m_PureParam = null;
            } // If

            if( m_ActiveParam != null )
            { // If

                m_ActiveParam.Dispose();
                m_ActiveParam = null;
            } // If

            if( m_UniqueParam != null )
            { // If

                m_UniqueParam.Dispose();
                m_UniqueParam = null;
            } // If

            if( m_PlusMark != null )
            { // If

                m_PlusMark.Dispose();
                m_PlusMark = null;
            } // If

            if( m_CardListView != null )
            { // If

                m_CardListView.Dispose();
                m_CardListView = null;
            } // If

            if( m_Exp != null )
            { // If

                m_Exp.Dispose();
                m_Exp = null;
            } // If

            if( m_RequiredCoin != null )
            { // If

                m_RequiredCoin.Dispose();
                m_RequiredCoin = null;
            } // If

            if( m_StrengthenButton != null )
            { // If

                m_StrengthenButton.Dispose();
                m_StrengthenButton = null;
            } // If


        } // Function

        /// <summary>
        /// Builds every element at fixed canvas coordinates, sums the materials' exp and coin cost,
        /// registers everything with the sprite observer, and fills the stat texts from a forecast.
        /// </summary>
        public override void Initialize()
        { // Function		

            // BGM開始
            this.PlayBGM( GameStatus.SystemSoundID.BGM3_Home );

            // The frame uses this layer and every other element uses layer + 1, one above it.
            var layer = 0;

            m_FrameBase
              = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1700, "common_img_flame2_base" ), "FrameBase",
                             Unity.Scene.Canvas.Layer1, Anchor.TopLeft,
                             new Vector2( 960.0f, 486.0f ), layer, 1.0f );
            // The frame is stretched by 9-slice to 1876 by 620.
            m_FrameBase.Set9Slice( new Vector2( 1876.0f, 620.0f ) );

            // The base card sits at x 301 above the five stat rows. The rows share that x and step
            // down 42 units each: 573, 615, 657, 699, 741.
            m_Card
              = new CCardSprite( m_UserCardData, GameStatus.CardImageType.Default,
                                 new Vector2( 301.0f, 377.0f ), layer + 1, 0.3015873f, null, null, null, GetGameObjectFactory() );

            m_LvParam
              = new CMemoryStrengthenParamView( "memory_txt_lv1",
                                                new Vector2( 301.0f, 573.0f ),
                                                layer + 1, GetGameObjectFactory() );
            m_StaminaParam
              = new CMemoryStrengthenParamView( "memory_txt_stamina1",
                                                new Vector2( 301.0f, 615.0f ),
                                                layer + 1, GetGameObjectFactory() );
            m_PureParam
              = new CMemoryStrengthenParamView( "memory_txt_pure1",
                                                new Vector2( 301.0f, 657.0f ),
                                                layer + 1, GetGameObjectFactory() );
            m_ActiveParam
              = new CMemoryStrengthenParamView( "memory_txt_active1",
                                                new Vector2( 301.0f, 699.0f ),
                                                layer + 1, GetGameObjectFactory() );
            m_UniqueParam
              = new CMemoryStrengthenParamView( "memory_txt_unique1",
                                                new Vector2( 301.0f, 741.0f ),
                                                layer + 1, GetGameObjectFactory() );

            // The plus mark sits at x 545, level with the card's y of 377.
            m_PlusMark
              = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1700, "memory_card_plus" ),
                             "PlusMark", Unity.Scene.Canvas.Layer1, Anchor.TopLeft,
                             new Vector2( 545.0f, 377.0f ), layer + 1, 1.0f );

            // Shows the current selection and is tapped to open S1723.
            m_CardListView
              = new CMemoryStrengthenCardListView( layer + 1, m_SelectedCardList, GetGameObjectFactory() );

            // Sums exp and coin over the selection, skipping null entries. For two materials worth
            // 100 and 250 exp that cost 50 and 75 coins, the texts read 350 and 125. With no
            // materials both stay 0.
            int Exp = 0;
            int RequiredCoin = 0;
            for( int i = 0; i < m_SelectedCardList.GetNumof(); ++i )
            { // for

                GameStatus.UserCard UserCardData = m_SelectedCardList.GetUserCardData( i );

                if( UserCardData == null )
                { // if

                    continue;
                } // if

                Exp += UserCardData.getGrowMaterialExp();
                RequiredCoin += UserCardData.getGrowMaterialUseCoin();
            } // for

            // The exp and coin rows sit at x 1682, 38 units apart at y 516 and 554. The strengthen
            // button is below them at y 698.
            m_Exp
              = new CMemoryStrengthenParamView( "memory_txt_exp1",
                                                new Vector2( 1682.0f, 516.0f ),
                                                layer + 1, GetGameObjectFactory() );
            m_Exp.SetNumberText( Exp.ToString() );

            m_RequiredCoin
              = new CMemoryStrengthenParamView( "memory_txt_needcoin1",
                                                new Vector2( 1682.0f, 554.0f ),
                                                layer + 1, GetGameObjectFactory() );
            m_RequiredCoin.SetNumberText( RequiredCoin.ToString() );

            m_StrengthenButton
              = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1700, "memory_btn_strengthen" ),
                             "StrengthenButton", Unity.Scene.Canvas.Layer1, Anchor.TopLeft,
                             new Vector2( 1682.0f, 698.0f ), layer + 1, 1.0f );
            // With no materials the button is drawn at half alpha, matching ColliderControlMain,
            // which skips it in that case.
            if( m_SelectedCardList.GetNumof() <= 0 )
            { // if

                m_StrengthenButton.SetAlpha( 0.5f );
            } // if

            // Plain sprites are added directly, while composite views register their own parts
            // through SetSpriteObserver. SetBase runs after all of them are added, giving the
            // observer the scene's base position and depth.
            m_SpriteObserver.Add( m_FrameBase );
            m_Card.SetSpriteObserver( m_SpriteObserver );
            m_LvParam.SetSpriteObserver( m_SpriteObserver );
            m_StaminaParam.SetSpriteObserver( m_SpriteObserver );
            m_PureParam.SetSpriteObserver( m_SpriteObserver );
            m_ActiveParam.SetSpriteObserver( m_SpriteObserver );
            m_UniqueParam.SetSpriteObserver( m_SpriteObserver );
            m_SpriteObserver.Add( m_PlusMark );
            m_CardListView.SetSpriteObserver( m_SpriteObserver );
            m_Exp.SetSpriteObserver( m_SpriteObserver );
            m_RequiredCoin.SetSpriteObserver( m_SpriteObserver );
            m_SpriteObserver.Add( m_StrengthenButton );
            m_SpriteObserver.SetBase( m_BasePos, m_BaseZ );

            // Must run after the five stat views exist, because it writes into all of them.
            this.UpdateParams();

            m_GameSceneManager.SetNextTitleText( GameStatus.TextID.MemoryStrengtheningPrepare );
            m_GameSceneManager.SetMemoryNextDescriptionText( GameStatus.TextID.MemoryStrengtheningPrepareHelp );
        } // Function

        /// <summary>
        /// Both the base card and the material list keep loading every frame; input is handled only
        /// when both flags are set.
        /// </summary>
        public override void Update()
        { // Function	

            if( m_Card != null )
            { // If 

                m_Card.UpdateLoading();
            } // If

            if( m_CardListView != null )
            { // If

                m_CardListView.UpdateLoading();
            } // If

            if( m_Active && m_Collider )
            { // If

                this.Event();
            } // If

        } // Function

        /// <summary>
        /// True while either the base card or the material list is still loading; a null view
        /// counts as loaded.
        /// </summary>
        public override bool IsLoading()
        { // IsLoading

            if( m_Card != null && m_Card.IsLoading() == true )
            { // If

                return true;
            } // If

            if( m_CardListView != null && m_CardListView.IsLoading() == true )
            { // If

                return true;
            } // If

            return false;
        } // IsLoading

        /// <summary>
        /// Copies the selection into an array whose length is GetNumof(). An empty selection yields
        /// a zero-length array.
        /// </summary>
        private GameStatus.UserCard[] GetSelectedUserCardArray()
        { // GetSelectedUserCardArray

            GameStatus.UserCard[] Array = new GameStatus.UserCard[m_SelectedCardList.GetNumof()];

            for( int i = 0; i < m_SelectedCardList.GetNumof(); ++i )
            { // for

                Array[i] = m_SelectedCardList.GetUserCardData( i );
            } // for

            return Array;
        } // GetSelectedUserCardArray

        /// <summary>
        /// Forecasts the result of strengthening the base card with the selected materials and
        /// writes the final value and the gain for the level and four stats. Format widths pad for
        /// alignment: level 5 gaining 12 renders as "  5(+12)", and stamina 350 gaining 40 as "
        /// 350(+  40)".
        /// </summary>
        private void UpdateParams()
        { // UpdateParams

            SaveStatus_CardPowerup.Result Result = SaveStatus_CardPowerup.getResult_Forecast( m_UserCardData, this.GetSelectedUserCardArray() );

            // The level row reads m_level from the last level entry, while the other rows use
            // getLast() directly. Attr1, Attr2 and Attr3 feed the pure, active and unique rows, in
            // that order.
            m_LvParam.SetNumberText( string.Format( "{0,3}(+{1,2})", Result.Level.getLast().m_level, Result.Level.getAddLv() ) );
            m_StaminaParam.SetNumberText( string.Format( "{0,4}(+{1,4})", Result.Life.getLast(), Result.Life.getAddNum() ) );
            m_PureParam.SetNumberText( string.Format( "{0,5}(+{1,5})", Result.Attr1.getLast(), Result.Attr1.getAddNum() ) );
            m_ActiveParam.SetNumberText( string.Format( "{0,5}(+{1,5})", Result.Attr2.getLast(), Result.Attr2.getAddNum() ) );
            m_UniqueParam.SetNumberText( string.Format( "{0,5}(+{1,5})", Result.Attr3.getLast(), Result.Attr3.getAddNum() ) );

        } // UpdateParams

        /// <summary>
        /// Popups take priority in a fixed order. Only when neither is open are the back button,
        /// the list and the strengthen button read.
        /// </summary>
        private void Event()
        { // Event	

            if( m_ConfirmPopupWindow != null )
            { // If

                this.UpdateConfirmPopupWindow();
            } // If
            else if( m_SaveStatusAndErrorPopup != null )
            { // If

                this.UpdateSaveStatus();
            } // If
            else
            { // Else

                if( m_GameSceneManager.GetMemoryUISet().GetHeader().IsTapBackButton() == true )
                { // If

                    PlaySE( GameStatus.SystemSoundID.SE_Back );

                    // Back returns to S1721 with the saved scroll and does not pass the selection;
                    // S1721 creates a fresh one on its next short tap.
                    m_GameSceneManager.BeginTransition( new Scene.S1721( m_GameSceneManager, m_CardListScrollX ), ESceneTransitionType.SLIDERIGHT );
                } // If

                // Tapping the material list opens S1723 with the base card, this same selection
                // object and the scroll.
                if( m_CardListView.IsTapped() == true )
                { // If

                    this.PlayTapSE();

                    m_GameSceneManager.BeginTransition( new Scene.S1723( m_GameSceneManager, m_UserCardData, m_SelectedCardList, m_CardListScrollX ), ESceneTransitionType.SLIDELEFT );
                } // If

                // Only opens the confirmation popup; nothing is saved until its OK button is
                // tapped.
                if( m_StrengthenButton.IsTapped() == true )
                { // If

                    this.PlayTapSE();

                    this.OpenConfirmPopupWindow();
                } // if

            } // Else

        } // Event	

        /// <summary>
        /// Closes any earlier popup first, so repeated calls never leave two open. It then makes
        /// the popup modal by switching off the main and UI-set colliders and enabling only the
        /// popup's.
        /// </summary>
        private void OpenConfirmPopupWindow()
        { // OpenConfirmPopupWindow

            this.CloseConfirmPopupWindow();
            m_ConfirmPopupWindow = new CPopupWindow( (int)CGameSceneManager.EZOrder.SCENEPOPUP, "強化確認", "強化しますか？", GetGameObjectFactory(), CPopupMode.YES_NO, "はい", "いいえ" );

            this.ColliderControlMain( false );
            m_GameSceneManager.ColliderControlUISet( false );

            m_ConfirmPopupWindow.ColliderControl( true );

        } // OpenConfirmPopupWindow

        /// <summary>
        /// Cancel closes the popup and gives colliders back to the main controls and the UI set. OK
        /// closes it and starts the save at once, leaving those colliders off; BeginSaveStatus
        /// switches them off again in any case.
        /// </summary>
        private void UpdateConfirmPopupWindow()
        { // UpdateConfirmPopupWindow

            m_ConfirmPopupWindow.Update( m_GameSceneManager.GetInputState() );

            if( m_ConfirmPopupWindow.IsTappedCancelButton() == true )
            { // If

                this.PlaySE( GameStatus.SystemSoundID.SE_Back );

                this.CloseConfirmPopupWindow();

                this.ColliderControlMain( true );
                m_GameSceneManager.ColliderControlUISet( true );

            } // If
            else if( m_ConfirmPopupWindow.IsTappedOKButton() == true )
            { // If

                this.PlayTapSE();

                this.CloseConfirmPopupWindow();

                this.BeginSaveStatus();

            } // Else if

        } // UpdateConfirmPopupWindow

        /// <summary>
        /// Safe to call with no popup open; both the open and the tap paths rely on this.
        /// </summary>
        private void CloseConfirmPopupWindow()
        { // CloseConfirmPopupWindow

            if( m_ConfirmPopupWindow == null )
            { // if

                return;
            } // if

            m_ConfirmPopupWindow.Dispose();
            m_ConfirmPopupWindow = null;

        } // CloseConfirmPopupWindow

        /// <summary>
        /// Starts the save request for the base card and selected materials and wraps it in a
        /// status/error popup. Main and UI-set colliders go off here; the popup's own collider is
        /// enabled only when UpdateSaveStatus sees OPENPOPUP.
        /// </summary>
        private void BeginSaveStatus()
        { // BeginSaveStatus

            this.CloseSaveStatus();

            SaveStatus_CardPowerup CardPowerup
              = SaveStatus_CardPowerup.SetupInit( m_UserCardData, this.GetSelectedUserCardArray() ).Start() as SaveStatus_CardPowerup;
                
            m_SaveStatusAndErrorPopup
              = new CSaveStatusAndErrorPopup<SaveStatus_CardPowerup>( CardPowerup, GetGameObjectFactory() );

            this.ColliderControlMain( false );
            m_GameSceneManager.ColliderControlUISet( false );

        } // BeginSaveStatus

        /// <summary>
        /// Polled each frame while the save popup exists. UPDATING and DOPOPUP just wait.
        /// </summary>
        private void UpdateSaveStatus()
        { // UpdateSaveStatus

            switch( m_SaveStatusAndErrorPopup.Update( m_GameSceneManager.GetInputState() ) )
            { // Switch
                case ESaveStatusAndErrorPopupStatus.UPDATING:
                    break;

                case ESaveStatusAndErrorPopupStatus.SUCCEEDED:
                    // The completion result is read before CloseSaveStatus disposes and nulls the
                    // popup, since after that it can no longer be reached. S1724 then receives it
                    // with a fade transition.
                    SaveStatus_CardPowerup.Result Result = m_SaveStatusAndErrorPopup.GetSaveStatus().getResult_Completion();

                    this.CloseSaveStatus();

                    m_GameSceneManager.BeginTransition( new Scene.S1724( m_GameSceneManager, Result ), ESceneTransitionType.FADEOUTIN );
                    break;

                case ESaveStatusAndErrorPopupStatus.OPENPOPUP:

                    // When an error popup opens, it becomes modal in the same way as the confirm
                    // popup.
                    this.ColliderControlMain( false );
                    m_GameSceneManager.ColliderControlUISet( false );
                    m_SaveStatusAndErrorPopup.ColliderControl( true );
                    break;

                case ESaveStatusAndErrorPopupStatus.DOPOPUP:
                    break;

                case ESaveStatusAndErrorPopupStatus.CANCEL:

                    // Drops the save popup and gives input back to this screen, so the strengthen
                    // button or the back button can be used again.
                    this.CloseSaveStatus();

                    this.ColliderControlMain( true );
                    m_GameSceneManager.ColliderControlUISet( true );
                    break;

                case ESaveStatusAndErrorPopupStatus.REBOOT:

                    // Disposes the popup and leaves the flow for S1011 with a fade, discarding the
                    // base card and selection.
                    this.CloseSaveStatus();

                    m_GameSceneManager.BeginTransition( new Scene.S1011( m_GameSceneManager ), ESceneTransitionType.FADEOUTIN );
                    break;
            } // Switch
        } // UpdateSaveStatus

        /// <summary>
        /// Null-safe, so BeginSaveStatus can call it to clear any earlier popup before creating a
        /// new one.
        /// </summary>
        private void CloseSaveStatus()
        { // CloseSaveStatus

            if( m_SaveStatusAndErrorPopup == null )
            { // if

                return;
            } // if

            m_SaveStatusAndErrorPopup.Dispose();
            m_SaveStatusAndErrorPopup = null;

        } // CloseSaveStatus

    } // Class

    /// <summary>
    /// Shows the card list with the selection passed from S1722. On OK or back it returns to S1722
    /// with the same base card, selection and scroll it received.
    /// </summary>
    public class S1723 : CGameScene // メモリー強化素材選択画面
    { // Class

        private GameStatus.UserCard m_SourceUserCardData;
        private CMemorySelectedCardList m_SelectedCardList;
        private CMemoryCardListView m_MemoryCardListView;
        private float m_CardListScrollX;

        private CMemorySortView m_MemorySortView;

        /// <summary>
        /// Requests the background, title bar, header and sort button. Unlike the other scenes
        /// here, no home menu is requested.
        /// </summary>
        public S1723( CGameSceneManager GameSceneManager, GameStatus.UserCard SourceUserCardData, CMemorySelectedCardList SelectedCardList, float CardListScrollX )
            : base( GameSceneManager, null, null )
        { // Constructor

            m_SourceUserCardData = SourceUserCardData;
            m_SelectedCardList = SelectedCardList;
            m_MemoryCardListView = null;
            m_CardListScrollX = CardListScrollX;

            m_MemorySortView = null;

            SetLeftOffsetPos( new Vector2( -GetViewSize().x, 0.0f ) );
            SetRightOffsetPos( new Vector2( GetViewSize().x, 0.0f ) );

            m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
            m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();

            m_GameSceneManager.GetMemoryUISet().SetNextUseHeader();
            m_GameSceneManager.GetMemoryUISet().SetNextUseSortButton();

        } // Constructor

        /// <summary>
        /// Forwards m_Active, not the argument, to the list and to the sort view if one is open.
        /// </summary>
        public override void onActiveControl( bool InputActive )
        { // Function	

            if( m_MemoryCardListView != null )
            { // If

                m_MemoryCardListView.ActiveControl( m_Active );
            } // If

            if( m_MemorySortView != null )
            { // If

                m_MemorySortView.ActiveControl( m_Active );
            } // If

        } // Function

        /// <summary>
        /// Applies m_Collider to the list, then to the sort view if present.
        /// </summary>
        public override void onColliderControl( bool InputCollider )
        { // Function	

            ColliderControlMain( m_Collider );

            if( m_MemorySortView != null )
            { // If

                m_MemorySortView.ColliderControl( m_Collider );
            } // If

        } // Function

        /// <summary>
        /// Toggles only the card list, so the sort view's collider can be set separately when it
        /// opens or closes.
        /// </summary>
        private void ColliderControlMain( bool Collider )
        { // Function

            if( m_MemoryCardListView != null )
            { // If

                m_MemoryCardListView.ColliderControl( Collider );
            } // If

        } // Function

        /// <summary>
        /// Disposes both views; unlike S1721, no local save flag is set here.
        /// </summary>
        public override void Dispose()
        { // Function	

            if( m_MemoryCardListView != null )
            { // If

                m_MemoryCardListView.Dispose();
                m_MemoryCardListView = null;
            } // If

            if( m_MemorySortView != null )
            { // If

                m_MemorySortView.Dispose();
                m_MemorySortView = null;
            } // If

        } // Function

        public override void Initialize()
        { // Function		

            // BGM開始
            this.PlayBGM( GameStatus.SystemSoundID.BGM3_Home );

            // The base card is passed to SetDisableCanTapLimitPowerup, and the list view is built
            // with true and the received selection, so it works against the same selection that
            // S1722 displays.
            CMemoryCardList MemoryCardList = new CMemoryCardList( Scene.m_GameData.m_userCardList );
            MemoryCardList.SetDisableCanTapLimitPowerup( m_SourceUserCardData );
            m_MemoryCardListView = new CMemoryCardListView( true, MemoryCardList, m_SelectedCardList, Scene.m_GameData.m_userCardList, m_GameSceneManager.GetGameData().GetCardSortType(), true,
                                                            m_BasePos, m_BaseZ, m_CardListScrollX, GetGameObjectFactory(), GetNumberSpriteFactory() );

            m_GameSceneManager.SetNextTitleText( GameStatus.TextID.MemoryStrengtheningSelect );
            m_GameSceneManager.SetMemoryNextDescriptionText( GameStatus.TextID.MemoryStrengtheningSelectHelp );
        } // Function

        /// <summary>
        /// Loading only while the list view exists and reports loading; null counts as loaded.
        /// </summary>
        public override bool IsLoading()
        { // Function	

            if( m_MemoryCardListView != null && m_MemoryCardListView.IsLoading() == true )
            { // If

                return true;
            } // If

            return false;
        } // Function

        /// <summary>
        /// Loading advances every frame; Event runs only with both flags set.
        /// </summary>
        public override void Update()
        { // Function	

            if( m_MemoryCardListView != null )
            { // If

                m_MemoryCardListView.UpdateLoading();
            } // If

            if( m_Active && m_Collider )
            { // If

                this.Event();
            } // If

        } // Function

        /// <summary>
        /// Base position first, then the list view follows it.
        /// </summary>
        public override void UpdatePos()
        { // Function

            base.UpdatePos();

            if( m_MemoryCardListView != null )
            { // If

                m_MemoryCardListView.UpdatePos();
            } // If

        } // Function

        /// <summary>
        /// Same overlay rule as S1721: an open sort view takes all input. Back and the list's OK
        /// button both lead to S1722 with identical arguments and differ only in the sound played.
        /// </summary>
        private void Event()
        { // Function	

            if( m_MemorySortView != null )
            { // If

                m_MemorySortView.Update( m_GameSceneManager.GetInputState(), m_GameSceneManager.GetGameData(), m_MemoryCardListView, m_GameSceneManager.GetMemoryUISet().GetSortButton() );

                if( m_MemorySortView.IsTapOKButton() == true )
                { // If

                    this.PlayTapSE();
                    this.CloseSortView();
                } // If
                else if( m_MemorySortView.IsTapCloseButton() == true )
                { // If

                    this.PlaySE( GameStatus.SystemSoundID.SE_Back );
                    this.CloseSortView();
                } // If

            } // If
            else
            { // Else

                if( m_GameSceneManager.GetMemoryUISet().GetHeader().IsTapBackButton() == true )
                { // If

                    PlaySE( GameStatus.SystemSoundID.SE_Back );

                    m_GameSceneManager.BeginTransition( new Scene.S1722( m_GameSceneManager, m_SourceUserCardData, m_SelectedCardList, m_CardListScrollX ), ESceneTransitionType.SLIDERIGHT );
                } // If

                // Here the list is updated after the back check, and its OK button takes the place
                // of S1721's short-tap handling; per card, only long taps are read.
                m_MemoryCardListView.Update( m_GameSceneManager.GetInputState() );

                GameStatus.UserCard TappedUserCardData = null;
                if( m_MemoryCardListView.IsTapOKButton() == true )
                { // If

                    this.PlayTapSE();

                    m_GameSceneManager.BeginTransition( new Scene.S1722( m_GameSceneManager, m_SourceUserCardData, m_SelectedCardList, m_CardListScrollX ), ESceneTransitionType.SLIDERIGHT );
                } // If
                else if( m_MemoryCardListView.IsLongTappedCard( ref TappedUserCardData ) == true )
                { // Else if                         

                    // The long tap passes the base card and the selection to S1762 along with this
                    // type name, where S1721 passes null for both.
                    PlayTapSE();

                    // カード詳細シーンへ遷移
                    m_GameSceneManager.BeginTransition( new Scene.S1762( m_GameSceneManager,
                                                                          TappedUserCardData,
                                                                          0,
                                                                          m_MemoryCardListView.GetScrollX(),
                                                                          this.GetType().Name,
                                                                          m_SourceUserCardData,
                                                                          null,
                                                                          m_SelectedCardList,
                                                                          0 ), ESceneTransitionType.SLIDELEFT );
                } // Else if

                // The sort view takes over input from the next frame.
                if( m_GameSceneManager.GetMemoryUISet().GetSortButton().IsTapped() == true )
                { // If

                    this.PlayTapSE();
                    this.OpenSortView();
                } // If

            } // Else

        } // Function

        /// <summary>
        /// Does nothing if a sort view exists. Otherwise it creates one with the current sort type
        /// and makes it modal by switching off the list and UI-set colliders.
        /// </summary>
        private void OpenSortView()
        { // Function

            if( m_MemorySortView != null )
            { // If

                return;
            } // If

            m_MemorySortView = new CMemorySortView( 100, m_GameSceneManager.GetGameData().GetCardSortType(), GetGameObjectFactory() );

            this.ColliderControlMain( false );
            m_MemorySortView.ColliderControl( true );
            m_GameSceneManager.ColliderControlUISet( false );

        } // Function

        /// <summary>
        /// Null-safe reverse of OpenSortView that gives colliders back to the list and the UI set.
        /// </summary>
        private void CloseSortView()
        { // Function

            if( m_MemorySortView == null )
            { // If

                return;
            } // If

            m_MemorySortView.Dispose();
            m_MemorySortView = null;

            this.ColliderControlMain( true );
            m_GameSceneManager.ColliderControlUISet( true );

        } // Function

    } // Class

    public partial class S1724 : CGameScene // メモリー強化結果画面
    { // Class

        /// <summary>
        /// Completion result from S1722's save, received through the constructor.
        /// </summary>
        private SaveStatus_CardPowerup.Result m_CardPowerupResult;

        /// <summary>
        /// Null until set outside the constructor.
        /// </summary>
        private SynthesisAnimation m_synthesisAnimation;

        private CSprite m_FadeIn;
        /// <summary>
        /// Elapsed fade-in time, starting at 0.
        /// </summary>
        private float m_FadeInParseTime;

        /// <summary>
        /// Result elements that mirror S1722's layout, plus an exp gauge and an OK button; all
        /// start null.
        /// </summary>
        private CSprite m_FrameBase;
        private CCardSprite m_Card;
        private CSprite m_SucceededLabel;
        private CMemoryStrengthenParamView m_LvParam;
        private CMemoryStrengthenParamView m_StaminaParam;
        private CMemoryStrengthenParamView m_PureParam;
        private CMemoryStrengthenParamView m_ActiveParam;
        private CMemoryStrengthenParamView m_UniqueParam;
        private CLiveResultGauge m_EXPGauge;
        private CSprite m_OKButton;

        private SystemSound[] m_se;

        /// <summary>
        /// Stores the result and requests the background, home menu, title bar and header, with the
        /// same one-view-width offsets as the other scenes.
        /// </summary>
        public S1724( CGameSceneManager GameSceneManager, SaveStatus_CardPowerup.Result CardPowerupResult )
            : base( GameSceneManager, null, null )
        { // Constructor

            m_CardPowerupResult = CardPowerupResult;

            m_synthesisAnimation = null;

            m_FadeIn = null;
            m_FadeInParseTime = 0;

            m_FrameBase = null;
            m_Card = null;
            m_SucceededLabel = null;
            m_LvParam = null;
            m_StaminaParam = null;
            m_PureParam = null;
            m_ActiveParam = null;
            m_UniqueParam = null;
            m_EXPGauge = null;
            m_OKButton = null;

            SetLeftOffsetPos( new Vector2( -GetViewSize().x, 0.0f ) );
            SetRightOffsetPos( new Vector2( GetViewSize().x, 0.0f ) );

            m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
            m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu( CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN );
            m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();

            m_GameSceneManager.GetMemoryUISet().SetNextUseHeader();

        } // Constructor

        /// <summary>
        /// Static list of two sound IDs, shared by every instance.
        /// </summary>
        private static readonly GameStatus.SystemSoundID[] UseSEList = new GameStatus.SystemSoundID[]
        { // Array

            GameStatus.SystemSoundID.SE_Ex_Point,
		    GameStatus.SystemSoundID.SE_Lv_Up,     
        }; // Array
    } // Class

} // Class

} // Namespace
