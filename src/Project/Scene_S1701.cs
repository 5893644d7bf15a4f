/*
 * A menu scene with four buttons, each of which starts a slide transition to a different scene.
 * The constructor queues the shared home UI parts and sets the slide offset. Initialize plays the
 * BGM, creates the buttons, registers them with the sprite observer, hides the message balloon and
 * sets the title. Update calls Event only while the scene is active and its colliders are enabled.
 * The two control overrides pass the scene's flags on to each button, and Dispose releases the
 * buttons.
 */
using UnityEngine;


namespace Project;

public partial class Scene : MonoBehaviour
{
    public partial class S1701 : CGameScene
	{
		CSprite m_MemoryListButton;
		CSprite m_MemoryStrengthenButton;
		CSprite m_MemoryAwakeButton;
		CSprite m_UnitTeamingButton;

		/// <summary>
		/// The home UI parts are set up in the constructor so they are ready before this scene is
		/// shown.
		/// </summary>
		public S1701(CGameSceneManager GameSceneManager)
			: base( GameSceneManager, LoadStatus_SceneSetCard.SetupInit(), null )
		{
			// Each button stays null until Initialize runs, so the null checks in the control
			// overrides and Dispose cover calls made before Initialize or after Dispose.
			m_MemoryListButton	= null;
			m_MemoryStrengthenButton = null;
			m_MemoryAwakeButton = null;
			m_UnitTeamingButton = null;

            // The right offset is half the view width.
            SetRightOffsetPos(new Vector2(GetViewSize().x * 0.5f, 0.0f));

            m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
            m_GameSceneManager.GetHomeUISet().SetNextUseCharacter();
            m_GameSceneManager.GetHomeUISet().SetNextUseMessageBalloon();
            // MEMORY is the home button passed to be disabled, and SLIDEOUTIN is the transition
            // type handed to the home menu.
            m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.MEMORY, ESceneTransitionType.SLIDEOUTIN);
            m_GameSceneManager.GetHomeUISet().SetNextUseStatusWindow();
            m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
        }

		/// <summary>
		/// The InputActive argument is not read; each button gets the scene's m_Active flag
		/// instead.
		/// </summary>
		public override void onActiveControl( bool InputActive )
		{
			if( m_MemoryListButton != null )
			{
				m_MemoryListButton.ActiveControl( m_Active );
			}

			if ( m_MemoryStrengthenButton != null )
			{
				m_MemoryStrengthenButton.ActiveControl(m_Active);
			}

			if ( m_MemoryAwakeButton != null )
			{
				m_MemoryAwakeButton.ActiveControl(m_Active);
			}

			if ( m_UnitTeamingButton != null )
			{
				m_UnitTeamingButton.ActiveControl(m_Active);
			}
		}

		/// <summary>
		/// As in onActiveControl, the argument is ignored and m_Collider is passed on.
		/// </summary>
		public override void onColliderControl( bool InputCollider )
		{
			if( m_MemoryListButton != null )
			{
				m_MemoryListButton.ColliderControl( m_Collider );
			}

			if ( m_MemoryStrengthenButton != null )
			{
				m_MemoryStrengthenButton.ColliderControl(m_Collider);
			}

			if ( m_MemoryAwakeButton != null )
			{
				m_MemoryAwakeButton.ColliderControl(m_Collider);
			}

			if ( m_UnitTeamingButton != null )
			{
				m_UnitTeamingButton.ColliderControl(m_Collider);
			}
		}

		public override void Dispose()
		{
			if( m_MemoryListButton != null )
			{
				m_MemoryListButton.Dispose();
				// Nulling each field after Dispose makes a second Dispose call skip that button.
				m_MemoryListButton = null;
			}

			if ( m_MemoryStrengthenButton != null )
			{
				m_MemoryStrengthenButton.Dispose();
				m_MemoryStrengthenButton = null;
			}

			if ( m_MemoryAwakeButton != null )
			{
				m_MemoryAwakeButton.Dispose();
				m_MemoryAwakeButton = null;
			}

			if ( m_UnitTeamingButton != null )
			{
				m_UnitTeamingButton.Dispose();
				m_UnitTeamingButton = null;
			}
		}

		public override void Initialize()
		{
			PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

			// ボタン
            m_MemoryListButton = CreateUISprite("common_btn_list", "MemoryListButton", new Vector2(1389, 280), 0);
            m_MemoryStrengthenButton = CreateUISprite("common_btn_strengthen", "MemoryStrengthenButton", new Vector2(1389, 424), 0);
            m_MemoryAwakeButton = CreateUISprite("common_btn_awake", "MemoryAwakeButton", new Vector2(1389, 577), 0);
			m_UnitTeamingButton = CreateUISprite("common_btn_form", "MemoryFormButton", new Vector2(1389, 729), 0);

			// Buttons are added to the observer before SetBase so they move with the scene base.
			m_SpriteObserver.Add( m_MemoryListButton );
			m_SpriteObserver.Add( m_MemoryStrengthenButton );
			m_SpriteObserver.Add( m_MemoryAwakeButton );
			m_SpriteObserver.Add( m_UnitTeamingButton );
			
			m_SpriteObserver.SetBase( m_BasePos, m_BaseZ );

			// メッセージ
			m_GameSceneManager.GetHomeUISet().GetMessageBalloon().SetShow( false );

            m_GameSceneManager.SetNextTitleText(GameStatus.TextID.MemoryTopTitle);
        }

		public override void Update()
		{
			// Event runs only when both flags are true, so clearing either one stops all button
			// handling and balloon updates.
			if( m_Active == true && m_Collider == true ){
				Event();
			}
		}

		/// <summary>
		/// Each button is checked on its own, so two taps in one frame could start two transitions.
		/// Every button assumes Initialize has already created it.
		/// </summary>
		void Event()
		{
			m_GameSceneManager.GetHomeUISet().UpdateMessageBalloon();

			// 思い出一覧への移行
			if( m_MemoryListButton.IsTapped() == true ){
				PlayTapSE();
				// The list, strengthen and awake scenes get a scroll offset of 0.0f, so each one
				// opens at its start.
				m_GameSceneManager.BeginTransition( new Scene.S1761( m_GameSceneManager, 0.0f ), ESceneTransitionType.SLIDEOUTIN );
			}

			// 思い出強化ページへの移行
			if ( m_MemoryStrengthenButton.IsTapped() == true ){
				PlayTapSE();
				m_GameSceneManager.BeginTransition(new Scene.S1721( m_GameSceneManager, 0.0f ), ESceneTransitionType.SLIDEOUTIN);
			}

			// 思い出開花ページへの移行
			if ( m_MemoryAwakeButton.IsTapped() == true ){
				PlayTapSE();
				m_GameSceneManager.BeginTransition(new Scene.S1731( m_GameSceneManager, 0.0f ), ESceneTransitionType.SLIDEOUTIN);
			}

			// ユニット編成ページへの移行
			if ( m_UnitTeamingButton.IsTapped() == true ){
				PlayTapSE();
				m_GameSceneManager.BeginTransition(new Scene.S1781( m_GameSceneManager, 0 ), ESceneTransitionType.SLIDEOUTIN);
			}
		}
	}
}
