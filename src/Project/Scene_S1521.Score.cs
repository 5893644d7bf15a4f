/*
 * Builds and runs the opening score part of a live result screen from the record in
 * GameData.inst.m_userLiveResult. Initialize creates the sprites, number displays, card views,
 * sound players and effect, and seeds the count-up work objects. IsLoading reports true until the
 * background, character, card sprites, event views and optional friend-request window have loaded.
 * Update keeps their loading going each frame and, while m_Active and m_Collider are both set,
 * calls Event, which dispatches on m_LocalState. In the score state the judgement counts, combo
 * and score count up one after another, and a tap on the full-view m_DummyToTap skips to the final
 * values. A score above the previous best then runs a timed high-score banner before
 * COUNTHIGHSCORE; any other score goes to BeginShowRank.
 */
using System.Collections.Generic;
using UnityEngine;
using Project;

namespace Project
{
	public partial class Scene : MonoBehaviour
	{

		public partial class S1521 : CGameScene
		{
			/// <summary>
			/// Sets up the fields that IsLoading, Update and the Event handlers read. Children are
			/// parented to three empty offset bases (score, increased fan, trust), so each group
			/// can be moved as one by moving its base.
			/// </summary>
			public override void Initialize()
			{
				PlayBGM(GameStatus.SystemSoundID.BGM7);

				// All values below come from this one result record: counters take it as a whole,
				// and the static displays use its start values.
				GameStatus.UserLiveResult userLiveResult = GameData.inst.m_userLiveResult;

				m_PerfectWork = userLiveResult.m_EvaluationCounts[0];
				m_GoodWork = userLiveResult.m_EvaluationCounts[1];
				m_BadWork = userLiveResult.m_EvaluationCounts[2];
				m_MissWork = userLiveResult.m_EvaluationCounts[3];
				m_HighScoreWork = userLiveResult.m_HiScore;

				int targetFan = this.CalcNumofTotalFan( userLiveResult );
				// Example: targetFan 1500 and m_UpTotalFan.getLast() 200 give a count-up from 1300
				// to 1500.
				m_CurrentFanWork = new CountUpControl( (long)( targetFan - (int)userLiveResult.m_UpTotalFan.getLast() ), (long)targetFan, 1L, 0.8f ); //!< @attention 最終Fanが信頼Fanなので、足した分を引いて開始Fanとする
				m_CoinWork = userLiveResult.m_GetCoin;
				m_Exp = userLiveResult.m_UpExp;
				m_LP = userLiveResult.m_UpLP;

				// Depth base for everything built here. Elements stack at offsets +1 to +7 above
				// it, and the tap catcher alone sits at +7, on top.
				int baseDepth = 90;

				m_ResultNumTrustFactory = new CNumberSpriteFactory( "result_num_trust_{0}", GetGameObjectFactory(), GetPoolTransform() );
				m_ResultNumFanFactory = new CNumberSpriteFactory( "result_num_fan_{0}", GetGameObjectFactory(), GetPoolTransform() );

				m_Background = new CBGSprite( "BG_010Park", 0, GetGameObjectFactory() );
				// The idol on the first card of the used unit is drawn as the character and later
				// selects the rank comment voice.
				uint IdolID = userLiveResult.m_useUnit.m_UserCardList[0].getIdolID();
				m_Character = new CStoryCharacter( (int)IdolID, userLiveResult.m_ScoreRank, new Vector2( -700.0f, 129.0f ), baseDepth + 4 );

				m_ScoreBase = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1520, "result_base" ), "ScoreBase", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 0f, 229.0f ), baseDepth, 1f );
				m_ScoreBase.SetPivot( new Vector2( 0f, 1f ) );

				// Empty node that parents the score label, judgement numbers, full-combo mark and
				// rank sprite, so moving it shifts the whole score panel.
				m_ScoreOffsetBase = CSprite.CreateEmpty( "ScoreOffsetBase", Project.Unity.Scene.Canvas.Layer1, Anchor.MiddleCenter, Vector2.zero, baseDepth + 1, 1f );

				m_ScoreLabel = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1520, "result_img_scoretxt" ), "ScoreLabel", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 623.0f, 295f ), baseDepth + 1, 1f );
				m_ScoreLabel.SetParent( m_ScoreOffsetBase, false );
				m_ScoreLabel.SetPivot( new Vector2( 0f, 1f ) );

				m_PerfectNumber = GetGameObjectFactory().CreateNumberSprite( new Vector2( 1020, 313 ), baseDepth + 2, CNumberSprite.ECGType.RESULT_NUM_PERFECT, Color.white, 3, 1f, m_ScoreOffsetBase );
				m_GoodNumber = GetGameObjectFactory().CreateNumberSprite( new Vector2( 1020, 386), baseDepth + 2, CNumberSprite.ECGType.RESULT_NUM_GOOD, Color.white, 3, 1f, m_ScoreOffsetBase );
				m_BadNumber = GetGameObjectFactory().CreateNumberSprite( new Vector2( 1020, 462), baseDepth + 2, CNumberSprite.ECGType.RESULT_NUM_BAD, Color.white, 3, 1f, m_ScoreOffsetBase );
				m_MissNumber = GetGameObjectFactory().CreateNumberSprite( new Vector2( 1020, 541), baseDepth + 2, CNumberSprite.ECGType.RESULT_NUM_MISS, Color.white, 3, 1f, m_ScoreOffsetBase );
				m_ComboNumber = GetGameObjectFactory().CreateNumberSprite( new Vector2( 1020, 648), baseDepth + 2, CNumberSprite.ECGType.RESULT_NUM_COMBO, Color.white, 3, 1f, m_ScoreOffsetBase );

				m_ScoreNumber = GetGameObjectFactory().CreateNumberSprite( new Vector2( 1782, 383), baseDepth + 2, CNumberSprite.ECGType.RESULT_NUM_L, Color.white, 7, 1f, m_ScoreOffsetBase );
				m_HighScoreNumber = GetGameObjectFactory().CreateNumberSprite( new Vector2( 1782, 479 ), baseDepth + 2, CNumberSprite.ECGType.RESULT_NUM_M, Color.white, 7, 1f, m_ScoreOffsetBase );

				// Stays hidden until the full-combo step scales it in or FinishScoreAnimation
				// shows it at once.
				m_FullComboMark = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1520, "result_icon_fullcombo" ), "FullComboMark", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 880f, 577.0f ), baseDepth + 3, 1f );
				m_FullComboMark.SetParent( m_ScoreOffsetBase, false );
				m_FullComboMark.SetShow( false );
				m_FullComboMark.SetPivot( new Vector2( 0f, 1f ) );

				// The window is only built when IsNeedFriendRequestWindow agrees; IsLoading and
				// Update null-check the field before using it.
				if ( IsNeedFriendRequestWindow( m_userMusicGuest ) )
				{
					m_FriendRequestWindow = new CLiveResultFriendRequestWindow( 240, m_userMusicGuest, this.GetGameObjectFactory() );
					m_FriendRequestWindow.SetShow( false );
				}

				// Right justification with fixed width keeps each number's right edge in place
				// while its digits change during the count-up.
				m_PerfectNumber.SetRightJustified( true );
				m_GoodNumber.SetRightJustified( true );
				m_BadNumber.SetRightJustified( true );
				m_MissNumber.SetRightJustified( true );
				m_ComboNumber.SetRightJustified( true );
				m_ScoreNumber.SetRightJustified( true );
				m_HighScoreNumber.SetRightJustified( true );

				m_PerfectNumber.SetFixedWidth( true );
				m_GoodNumber.SetFixedWidth( true );
				m_BadNumber.SetFixedWidth( true );
				m_MissNumber.SetFixedWidth( true );
				m_ComboNumber.SetFixedWidth( true );
				m_ScoreNumber.SetFixedWidth( true );
				m_HighScoreNumber.SetFixedWidth( true );

				// Shows the previous best, the high score's start value, which IsHighScore also
				// compares against.
				m_HighScoreNumber.SetNumber((int)GameData.inst.m_userLiveResult.m_HiScore.getStart());

				string rankSpriteName;
				// Only S, A, B and C have their own sprite; any other rank falls through to the D
				// image.
				switch(userLiveResult.m_ScoreRank)
				{
				case GameStatus.MusicRank.S:
					rankSpriteName = "result_img_rank_s";
					break;

				case GameStatus.MusicRank.A:
					rankSpriteName = "result_img_rank_a";
					break;

				case GameStatus.MusicRank.B:
					rankSpriteName = "result_img_rank_b";
					break;

				case GameStatus.MusicRank.C:
					rankSpriteName = "result_img_rank_c";
					break;

				default:
					rankSpriteName = "result_img_rank_d";
					break;
				}

				m_RankSprite = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1520, rankSpriteName ), "Rank", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 1774f, 569f ), baseDepth + 3, 1f );
				m_RankSprite.SetParent( m_ScoreOffsetBase, false );
				m_RankSprite.SetShow( false );

				m_IncFanOffsetBase = CSprite.CreateEmpty( "IncFanOffsetBase", Project.Unity.Scene.Canvas.Layer1, Anchor.MiddleCenter, Vector2.zero, baseDepth + 1, 1f );

				m_CurrentFanLabel = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1520, "result_fan_txt1" ), "CurrentFanLabel", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 1213f, 388f ), baseDepth + 1, 1f );
				m_CurrentFanLabel.SetParent( m_IncFanOffsetBase, false );
				m_PLVLabel = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1520, "result_fan_txt2" ), "PLVLabel", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 1213f, 493f ), baseDepth + 1, 1f );
				m_PLVLabel.SetParent( m_IncFanOffsetBase, false );
				m_CoinLabel = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1520, "result_fan_txt3" ), "CoinLabel", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 1213f, 598f ), baseDepth + 1, 1f );
				m_CoinLabel.SetParent( m_IncFanOffsetBase, false );

				// The plus mark and both brackets around the added fan start hidden; the right
				// bracket's position is fixed after the added number is set.
				m_PlusMark = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1520, "result_fan_plus" ), "PlusMark", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 1468f, 382f ), baseDepth + 1, 1f );
				m_PlusMark.SetParent( m_IncFanOffsetBase, false );
				m_PlusMark.SetShow( false );
				m_LeftParenthesis = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1520, "result_brackets_l" ), "LeftParenthesis", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 1442f, 380f ), baseDepth + 1, 1f );
				m_LeftParenthesis.SetParent( m_IncFanOffsetBase, false );
				m_LeftParenthesis.SetShow( false );
				m_RightParenthesis = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1520, "result_brackets_r" ), "RightParenthesis", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 1442f, 380f ), baseDepth + 1, 1f );
				m_RightParenthesis.SetParent( m_IncFanOffsetBase, false );
				m_RightParenthesis.SetShow( false );

				m_CurrentFanNumber = GetGameObjectFactory().CreateNumberSprite( new Vector2( 1394, 372 ), baseDepth + 2, CNumberSprite.ECGType.RESULT_NUM_L_PINK, Color.white, 6, 1f, m_IncFanOffsetBase );
				m_CurrentFanNumber.SetRightJustified( true );
				m_CurrentFanNumber.SetFixedWidth( true );
				// Starts at the count-up's start value, the fan total before this live's gain.
				m_CurrentFanNumber.SetNumber( (int)m_CurrentFanWork.getStart() );

				m_AddFanNumber = GetGameObjectFactory().CreateNumberSprite( new Vector2( 1480, 381 ), baseDepth + 2, CNumberSprite.ECGType.RESULT_NUM_M, Color.white, 5, 1f, m_IncFanOffsetBase );
				m_AddFanNumber.SetLeftJustified( true );
				m_AddFanNumber.SetFixedWidth( true );
				m_AddFanNumber.SetNumber( (int)userLiveResult.m_UpTotalFan.getLast() );
				m_AddFanNumber.SetShow( false );

				// Placed 19 units right of the added-fan number's right edge, so this must come
				// after SetNumber: a wider value pushes GetRightPos, and the bracket with it,
				// further right.
				m_RightParenthesis.SetPos( m_AddFanNumber.GetRightPos() + new Vector2( 19.0f, 0.0f ) );

				m_CoinNumber = GetGameObjectFactory().CreateNumberSprite( new Vector2( 1430, 584), baseDepth + 2, CNumberSprite.ECGType.RESULT_NUM_L, Color.white, 7, 1f, m_IncFanOffsetBase );
				m_CoinNumber.SetRightJustified( true );
				m_CoinNumber.SetFixedWidth( true );
				// Coin, level and EXP gauge all start from their start values; the gauge takes
				// current exp, next-level exp and the limit flag.
				m_CoinNumber.SetNumber( (int)m_CoinWork.getStart() );

				m_LevelNumber = GetGameObjectFactory().CreateNumberSprite( new Vector2( 966, 492), baseDepth + 2, CNumberSprite.ECGType.RESULT_NUM_TRUST, Color.white, 3, 1f, m_IncFanOffsetBase );
				m_LevelNumber.SetLeftJustified( true );
				m_LevelNumber.SetNumber( m_Exp.getStart().m_level );

				m_EXPGauge = new CLiveResultGauge( new Vector2( 1246, 452), baseDepth + 2, GetGameObjectFactory(), m_IncFanOffsetBase );
				m_EXPGauge.Update( m_Exp.getStart().m_exp, m_Exp.getStart().m_nextExp, m_Exp.getStart().isLimit );

				// Shifts the whole fan panel right by one view width from its centre anchor.
				m_IncFanOffsetBase.SetPos( new Vector2( this.GetViewSize().x, 0.0f ) );

				// With no events the list is not created, which is why IsLoading and Update
				// null-check it.
				if ( userLiveResult.events.Length > 0 )
				{
					m_EventPointViewList = new List<CLiveResultEventPointView>();
					for ( int bi = 0; bi < userLiveResult.events.Length; bi++ ) {
						CLiveResultEventPointView eventPointView = new CLiveResultEventPointView( userLiveResult.events[ bi ], baseDepth + 1, GetGameObjectFactory() );
						m_EventPointViewList.Add( eventPointView );
					}
				}
				// Index into m_EventPointViewList, reset to the first event view.
				this.m_CurrentEventPointIndex = 0;

				m_TrustOffsetBase = CSprite.CreateEmpty( "TrustOffsetBase", Project.Unity.Scene.Canvas.Layer1, Anchor.MiddleCenter, Vector2.zero, baseDepth + 1, 1f );

				m_TrustLabel = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1520, "result_trust_base" ), "TrustLabel", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 720f, 195f ), baseDepth + 1, 1f );
				m_TrustLabel.SetParent( m_TrustOffsetBase, false );
				m_TrustLabel.SetPivot( new Vector2( 0f, 1f ) );

				m_TrustPlusMark = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1520, "result_num_plus" ), "TrustPlusMark", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 991f, 220f ), baseDepth + 2, 1f );
				m_TrustPlusMark.SetParent( m_TrustOffsetBase, false );
				m_TrustPlusMark.SetPivot( new Vector2( 0f, 1f ) );

				m_TrustAddNumber = GetGameObjectFactory().CreateNumberSprite( new Vector2( 1125.5f, 240f ), baseDepth + 2, CNumberSprite.ECGType.RESULT_NUM_M, Color.white, 3, 1f, m_TrustOffsetBase );
				m_TrustAddNumber.SetRightJustified( true );
				m_TrustAddNumber.SetFixedWidth( true );
				m_TrustAddNumber.SetNumber( (int)userLiveResult.m_TotalFriendly.getLast() );

				m_CardSpriteList = new CCardSpriteList();
				// Maps display column to unit slot: columns 0 to 4 show cards 3, 1, 0, 2 and 4, so
				// card 0 sits in the middle. Both loops read five slots, so the unit needs at
				// least five cards.
				int[] cardIndices = new int[] { 3, 1, 0, 2, 4 };
				for ( int index = 0; index < 5; index++ ) {
					GameStatus.UserCard userCard = userLiveResult.m_useUnit.m_UserCardList[ cardIndices[ index ] ];

					// Columns are 242 apart; index 2 lands at view width + 370 + 484 + 108.5 =
					// view width + 962.5.
					CCardSprite spr = new CCardSprite( userCard, GameStatus.CardImageType.Thumbnail, new Vector2( GetViewSize().x + 370.0f + 242 * index + 108.5f, 470.0f ), baseDepth + 1, 1.1481482f, null, null, m_TrustOffsetBase, this.GetGameObjectFactory() );
					m_CardSpriteList.Add( spr );
				}

				m_CardParamTrustLabel = GetGameObjectFactory().CreateTextSprite( "CardParamTrustLabel", Vector2.zero, baseDepth + 1, 36, new Vector2( 256.0f, 40.0f ) );
				m_CardParamTrustLabel.SetParent( m_TrustOffsetBase );
				m_CardParamTrustLabel.SetPos( new Vector2( 342.0f, 632.0f ) );
				m_CardParamTrustLabel.SetColor( new Color( 0.0f, 209.0f / 255.0f, 229.0f / 255.0f ) );
				m_CardParamTrustLabel.SetOutlineColor( Color.white );
				m_CardParamTrustLabel.SetTextAlignment( TextAnchor.MiddleRight );
				m_CardParamTrustLabel.SetPivot( new Vector2( 1f, 1f ) );
				m_CardParamTrustLabel.SetText( "信頼", 0.0f, true );

				m_CardParamFanLabel = GetGameObjectFactory().CreateTextSprite( "CardParamFanLabel", Vector2.zero, baseDepth + 1, 36, new Vector2( 256.0f, 40.0f ) );
				m_CardParamFanLabel.SetParent( m_TrustOffsetBase );
				m_CardParamFanLabel.SetPos( new Vector2( 342.0f, 678.0f ) );
				m_CardParamFanLabel.SetColor( new Color( 1.0f, 120.0f / 255.0f, 161.0f / 255.0f ) );
				m_CardParamFanLabel.SetOutlineColor( Color.white );
				m_CardParamFanLabel.SetTextAlignment( TextAnchor.MiddleRight );
				m_CardParamFanLabel.SetPivot( new Vector2( 1f, 1f ) );
				m_CardParamFanLabel.SetText( "ファン", 0.0f, true );

				m_CardParamViewList = new List<CLiveResultCardParamView>();
				for ( int index = 0; index < 5; index++ ) {
					// The same cardIndices pick the friendly and fan gains, so each value lines up
					// with its card; x is 370 + 242 × index, the cards' spacing.
					CLiveResultCardParamView cardParamView = new CLiveResultCardParamView( userLiveResult.m_UpFriendly[ cardIndices[ index ] ], userLiveResult.m_UpFans[ cardIndices[ index ] ], new Vector2( 370.0f + 242.0f * index, 635.0f ), baseDepth + 1, m_TrustOffsetBase, this.GetGameObjectFactory(), m_ResultNumTrustFactory, m_ResultNumFanFactory );
					m_CardParamViewList.Add( cardParamView );
				}

				// Like the fan panel, the trust panel starts one view width to the right.
				m_TrustOffsetBase.SetPos( new Vector2( this.GetViewSize().x, 0.0f ) );

				// Banner base and text for a new high score start hidden; BeginUpdateHightScore
				// shows them at alpha 0 for the fade-in.
				m_ResultBase = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1520, "result_base_highscore" ), "ResultBase", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 0f, 395f ), baseDepth + 5, 1f );
				m_ResultBase.SetPivot( new Vector2( 0f, 1f ) );
				m_ResultBase.SetShow( false );
				m_UpdateHighScoreSprite = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1520, "result_insert_txthighscore" ), "UpdateHighScore", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 485f, 418f ), baseDepth + 6, 1f );
				m_UpdateHighScoreSprite.SetPivot( new Vector2( 0f, 1f ) );
				m_UpdateHighScoreSprite.SetShow( false );
				// Clones the HighScoreParticle child of S0000 and moves it under the overlay
				// canvas, keeping its world position until it is reset to the origin;
				// EventUpdateHighScore plays it once.
				m_UpdateHighScoreEffect = GameObject.Instantiate( Scene.Unity.S0000.transform.Find( "HighScoreParticle" ).gameObject ) as GameObject;
				m_UpdateHighScoreEffect.layer = Project.Unity.Scene.Canvas.Overlay.layer;
				m_UpdateHighScoreEffect.transform.SetParent( Project.Unity.Scene.Canvas.Overlay.transform, true );
				m_UpdateHighScoreEffect.transform.position = new Vector3( 0.0f, 0.0f );
				m_UpdateHighScoreEffect.transform.localScale = Vector3.one;
				m_UpdateHighScoreEffect.SafeGetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 6001;

				m_LevelUpSprite = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1520, "result_insert_txtplvup" ), "LevelUp", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 416f, 415f ), baseDepth + 6, 1f );
				m_LevelUpSprite.SetPivot( new Vector2( 0f, 1f ) );
				m_LevelUpSprite.SetShow( false );

				// Panel stretched to the full view at the top depth used here; each tap check in
				// this file reads IsTapped on it.
				m_DummyToTap = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S0000, "64Panel" ), "DummyToTap", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, Vector2.zero, baseDepth + 7, 1f );
				m_DummyToTap.Set9Slice( GetViewSize() );
				m_DummyToTap.SetPivot( new Vector2( 0f, 1f ) );
				m_DummyToTap.SetShowMask( false );

				// One player per UseSEList entry, in the same order.
				m_se = new SystemSound[ UseSEList.Length ];
				for ( int index = 0; index < m_se.Length; index++ ) {
					m_se[ index ] = CreateSoundPlayer( UseSEList[ index ] );
				}
				SystemSound snd = GetSE( GameStatus.SystemSoundID.SE_Score_Count );
				// The count SE loops, so StartCalcSound can keep it running through the whole
				// count-up with a single Play.
				if ( snd != null ) { snd.SetLoop( true ); }

				// Rank D gets no comment voice; for other ranks a null voice leaves
				// m_RankCommentVoice unassigned.
				if ( userLiveResult.m_ScoreRank != GameStatus.MusicRank.D )
				{
					GameStatus.BaseSystemSound voice = GameData.inst.m_systemSoundList.getResultRankVoice( IdolID, userLiveResult.m_ScoreRank );
					if ( voice != null ) { m_RankCommentVoice = voice.createPlayer( false, false ); }
				}
				m_PlayRankCommentVoice = false;

				m_ComboWork = userLiveResult.m_combo;
				m_ScoreWork = userLiveResult.m_score;

				// Shared phase timer, reset by each Begin method and advanced by the timed
				// handlers.
				m_ParseTime = 0.0f;

				m_SpriteObserver.Add( m_DummyToTap );
			}

			/// <summary>
			/// Returns true while any asset is still loading. Only once every event view has loaded
			/// are their base positions set one view width right; this repeats on each call until
			/// the friend-request window, checked last, has loaded too.
			/// </summary>
			public override bool IsLoading()
			{
				if ( m_Background != null && m_Background.IsLoading() ) { return true; }
				if ( m_Character != null && m_Character.IsLoading() ) { return true; }
				if ( m_CardSpriteList != null && m_CardSpriteList.IsLoading() ) { return true; }
				if ( m_EventPointViewList != null ) {
					foreach ( CLiveResultEventPointView eventPointView in m_EventPointViewList ) {
						if ( eventPointView.IsLoading() ) { return true; }
					}

					foreach ( CLiveResultEventPointView eventPointView in m_EventPointViewList ) {
						eventPointView.SetBasePos( new Vector2( this.GetViewSize().x, 0.0f ) );
					}
				}

				if ( m_FriendRequestWindow != null && m_FriendRequestWindow.IsLoading() ) { return true; }

				return false;
			}
			/// <summary>
			/// Loading is pumped every frame even after it ends; the state machine runs only while
			/// both m_Active and m_Collider are set.
			/// </summary>
			public override void Update()
			{
				if ( m_Background != null ) { m_Background.UpdateLoading(); }
				if ( m_Character != null ) { m_Character.UpdateLoading(); }
				if ( m_CardSpriteList != null ) { m_CardSpriteList.UpdateLoading(); }
				if ( m_EventPointViewList != null ) {
					foreach ( CLiveResultEventPointView eventPointView in m_EventPointViewList ) {
						eventPointView.UpdateLoading();
					}
				}
				if ( m_FriendRequestWindow != null ) { m_FriendRequestWindow.UpdateLoading(); }

				if ( m_Active && m_Collider )
				{
					Event();
				}
			}

			/// <summary>
			/// Shows Sprite and shrinks it from 1.5 to 1.0 over TotalTime, advancing ParseTime by
			/// the frame time through the ref. Example: TotalTime 0.5 and ParseTime 0.25 give rate
			/// 0.5 and scale 1.25. Once rate reaches 1 the scale stays 1.0 and ParseTime is clamped
			/// to TotalTime, which callers test for the end. With Enable false nothing changes, not
			/// even ParseTime.
			/// </summary>
			private void UpdateSpriteScaleAnimation( CSprite Sprite, bool Enable, ref float ParseTime, float TotalTime )
			{
				if ( Enable == false ) { return; }

				float rate = ParseTime / TotalTime;
				Sprite.SetShow( true );
				if ( rate < 1f )
				{
					Sprite.SetLocalScale( Mathf.Lerp( 1.5f, 1.0f, rate ) );
					ParseTime += Time.deltaTime;
				}
				else
				{
					Sprite.SetLocalScale( 1.0f );
					ParseTime = TotalTime;
				}
			}
			/// <summary>
			/// スコアの計算とかするよ
			/// </summary>
			private void UpdateScoreAnimation()
			{
				// Holds the full-combo step only for a full combo and only until its mark
				// animation has run for m_FullComboTotalTime; without a full combo this is true at
				// once.
				bool enableFullCombo = !GameData.inst.m_userLiveResult.m_isFullCombo || m_FullComboTime >= m_FullComboTotalTime;

				// The step is rebuilt every frame from the counters' end flags in the order
				// perfect, good, bad, miss, combo, full-combo mark, score, reaching 7 when all are
				// done. Each counter therefore runs only after every earlier one has ended.
				m_scoreAnimationStep = 0;

				if ( m_PerfectWork.isEnd() ) { m_scoreAnimationStep = 1; }
				if ( m_scoreAnimationStep == 1 && m_GoodWork.isEnd() ) { m_scoreAnimationStep = 2; }
				if ( m_scoreAnimationStep == 2 && m_BadWork.isEnd() ) { m_scoreAnimationStep = 3; }
				if ( m_scoreAnimationStep == 3 && m_MissWork.isEnd() ) { m_scoreAnimationStep = 4; }
				if ( m_scoreAnimationStep == 4 && m_ComboWork.isEnd() ) { m_scoreAnimationStep = 5; }
				if ( m_scoreAnimationStep == 5 && enableFullCombo ) { m_scoreAnimationStep = 6; }
				if ( m_scoreAnimationStep == 6 && m_ScoreWork.isEnd() ) { m_scoreAnimationStep = 7; }

				// Only the counter for the current step advances, so the numbers count up one
				// after another.
				if ( m_scoreAnimationStep == 0 )
				{
					m_PerfectWork.update();
				}
				if ( m_scoreAnimationStep == 1 )
				{
					m_GoodWork.update();
				}
				if ( m_scoreAnimationStep == 2 )
				{
					m_BadWork.update();
				}
				if ( m_scoreAnimationStep == 3 )
				{
					m_MissWork.update();
				}
				if ( m_scoreAnimationStep == 4 )
				{
					m_ComboWork.update();
				}
				if ( m_scoreAnimationStep == 5 )
				{
					// m_FullComboTime stays 0 until the first scale frame adds Time.deltaTime to
					// it, so the SE sounds at the start of this step.
					if ( m_FullComboTime == 0f )
					{
						PlayLocalSE( GameStatus.SystemSoundID.SE_Full_Combo );
					}							
					UpdateSpriteScaleAnimation( m_FullComboMark, GameData.inst.m_userLiveResult.m_isFullCombo, ref m_FullComboTime, m_FullComboTotalTime );
				}
				if ( m_scoreAnimationStep == 6 )
				{
					m_ScoreWork.update();
				}

				m_PerfectNumber.SetNumber( (int)m_PerfectWork.getNow() );
				m_GoodNumber.SetNumber( (int)m_GoodWork.getNow() );
				m_BadNumber.SetNumber( (int)m_BadWork.getNow() );
				m_MissNumber.SetNumber( (int)m_MissWork.getNow() );
				m_ComboNumber.SetNumber( (int)m_ComboWork.getNow() );
				m_ScoreNumber.SetNumber( (int)m_ScoreWork.getNow() );

				// m_ScoreDecidedSEPlayCount keeps the highest step already announced, so one
				// decided SE plays per advance, and if several steps pass in one frame only one SE
				// plays for them. Reaching step 6 after a full combo plays SE_Rank_Decided
				// instead.
				if ( m_scoreAnimationStep > m_ScoreDecidedSEPlayCount ) {
					m_ScoreDecidedSEPlayCount = m_scoreAnimationStep;
					if ( m_scoreAnimationStep == 6 && GameData.inst.m_userLiveResult.m_isFullCombo ) {
						PlayLocalSE( GameStatus.SystemSoundID.SE_Rank_Decided );
					} else {
						PlayLocalSE( GameStatus.SystemSoundID.SE_Score_Decided );						
					}
					
				}

				// The looping count SE runs through steps 0 to 6 and stops at step 7.
				if ( m_scoreAnimationStep >= 7 )
				{
					StopCalcSound();
				}
				else
				{
					StartCalcSound();
				}
			}

			/// <summary>
			/// Both helpers check IsPlaying first, so calling them every frame neither restarts nor
			/// repeats the sound.
			/// </summary>
			private void StartCalcSound()
			{
				SystemSound snd = GetSE( GameStatus.SystemSoundID.SE_Score_Count );
				if ( !snd.IsPlaying() ) { snd.Play(); }
			}

			private void StopCalcSound()
			{
				SystemSound snd = GetSE( GameStatus.SystemSoundID.SE_Score_Count );
				if ( snd.IsPlaying() ) { snd.Stop(); }
			}

			/// <summary>
			/// Jumps the six count displays to their counters' last values for a tap skip; the
			/// counters themselves are not advanced. Setting m_FullComboTime to the total makes the
			/// full-combo check count the mark's animation as done.
			/// </summary>
			private void FinishScoreAnimation()
			{
				m_PerfectNumber.SetNumber( (int)m_PerfectWork.getLast() );
				m_GoodNumber.SetNumber( (int)m_GoodWork.getLast() );
				m_BadNumber.SetNumber( (int)m_BadWork.getLast() );
				m_MissNumber.SetNumber( (int)m_MissWork.getLast() );
				m_ComboNumber.SetNumber( (int)m_ComboWork.getLast() );
				m_ScoreNumber.SetNumber( (int)m_ScoreWork.getLast() );

				if ( GameData.inst.m_userLiveResult.m_isFullCombo )
				{
					m_FullComboMark.SetShow( true );
					m_FullComboMark.SetLocalScale( 1f );
				}
				m_FullComboTime = m_FullComboTotalTime;

				StopCalcSound();
			}

			/// <summary>
			/// スコア計算が終わっているか
			/// </summary>
			/// <returns></returns>
			private bool IsFinishedScoreAnimation()
			{
				// Step 6 or above with the score counter ended is the same condition
				// UpdateScoreAnimation turns into step 7.
				if ( 6 <= m_scoreAnimationStep && m_ScoreWork.isEnd() ) { return true; }
				return false;
			}

			private void Event()
			{
				// Called once per frame from Update; each case runs one phase of the result
				// sequence.
				switch(m_LocalState)
				{
				case ELocalState.COUNTSCORE:
					EventCountScore();
					break;

				case ELocalState.UPDATEHIGHSCORE:
					EventUpdateHighScore();
					break;

				case ELocalState.COUNTHIGHSCORE:
					EventCountHighScore();
					break;

				case ELocalState.SHOWRANK:
					EventShowRank();
					break;

				case ELocalState.FRIEND_REQUEST:
					EventFriendRequest();
					break;

				case ELocalState.SCROLLTOINCFAN:
					EventScrollToIncFan();
					break;

				case ELocalState.COUNTINCFAN:
					EventCountIncFan();
					break;

				case ELocalState.COUNTEXP:
					EventCountExp();
					break;

				case ELocalState.LEVELUP:
					EventLevelUp();
					break;

				case ELocalState.PREPOPUPKEYWAIT:
					EventPrePopupKeyWait();
					break;

				case ELocalState.UPDATEINFOPOPUP:
					EventUpdateInfoPopupWindow();
					break;

				case ELocalState.COUNTCOIN:
					EventCountCoin();
					break;

				case ELocalState.SCROLLTOEVENTPOINT:
					EventScrollToEventPoint();
					break;

				case ELocalState.COUNTEVENTPOINT:
					EventCountEventPoint();
					break;

				case ELocalState.SCROLLTOTRUST:
					EventScrollToTrust();
					break;

				case ELocalState.COUNTTRUST:
					EventCountTrust();
					break;

				case ELocalState.KEYWAITAFTEREXP:
					EventKeyWaitAfterExp();
					break;
				}
			}


			/// <summary>
			/// ハイスコアかどうか判定する
			/// </summary>
			/// <returns></returns>
			private bool IsHighScore()
			{
				// Compares the final score with the previous best's start value, so a tie is not a
				// high score. Example: start 50000 and final 50000 return false, and the rank is
				// shown without the banner.
				return (int)GameData.inst.m_userLiveResult.m_score.getLast() > (int)GameData.inst.m_userLiveResult.m_HiScore.getStart();
			}

			private void EventCountScore()
			{
				// A tap skips the count-up and then takes the same branch as normal completion.
				// Returning here keeps UpdateScoreAnimation, whose counters have not ended, from
				// restarting the count sound that was just stopped.
				if ( m_DummyToTap.IsTapped() )
				{
					FinishScoreAnimation();
					StopCalcSound();
					PlayLocalSE( GameStatus.SystemSoundID.SE_Score_Decided );

					if ( IsHighScore() )
					{
						BeginUpdateHightScore();
					}
					else
					{
						BeginShowRank();
					}
					return;
				}

				UpdateScoreAnimation();

				if ( IsFinishedScoreAnimation() )
				{
					StopCalcSound();
					PlayLocalSE( GameStatus.SystemSoundID.SE_Score_Decided );

					if ( IsHighScore() )
					{
						BeginUpdateHightScore();
					}
					else
					{
						BeginShowRank();
					}					
					return;
				}
			}

			/// <summary>
			/// ハイスコア更新場面を始める
			/// </summary>
			private void BeginUpdateHightScore()
			{
				// The state switches first so the next Event call goes to EventUpdateHighScore;
				// both sprites are shown at alpha 0 for the fade-in.
				m_LocalState = ELocalState.UPDATEHIGHSCORE;
				m_ResultBase.SetShow( true );
				m_UpdateHighScoreSprite.SetShow( true );
				m_ResultBase.SetAlpha( 0.0f );
				m_UpdateHighScoreSprite.SetAlpha( 0.0f );
				PlayLocalSE( GameStatus.SystemSoundID.SE_Hi_Score );

				m_ParseTime = 0.0f;
			}

			private void EventUpdateHighScore()
			{
				// m_ParseTime drives three phases: fade in from 0 to 1 s, hold from 1 to 2 s, fade
				// out from 2 to 3 s. A tap during fade-in jumps to full alpha; a tap during hold
				// or fade-out jumps to 3 s, so the next frame ends the banner.
				if ( m_ParseTime < 1.0f )
				{
					// 表示
					if ( m_DummyToTap.IsTapped() ) { m_ParseTime = 1.0f; }

					float rate = m_ParseTime / 1.0f;
					m_ResultBase.SetAlpha( rate );
					m_UpdateHighScoreSprite.SetAlpha( rate );
				}
				else if ( m_ParseTime < 2.0f )
				{
					// 待機
					if ( m_ShotUpdateHighScoreEffect == false )
					{
						// The particle fires on the first hold frame; the flag stops it from
						// replaying on later frames.
						m_UpdateHighScoreEffect.SafeGetComponent<ParticleSystem>().Play();
						m_ShotUpdateHighScoreEffect = true;
					}

					if ( m_DummyToTap.IsTapped() ) { m_ParseTime = 3.0f; }

					m_ResultBase.SetAlpha( 1.0f );
					m_UpdateHighScoreSprite.SetAlpha( 1.0f );
				}
				else
				{
					// 退場
					if ( m_DummyToTap.IsTapped() ) { m_ParseTime = 3.0f; }

					// Example: m_ParseTime 2.25 gives rate 0.25 and alpha 0.75; at 3.0 or beyond
					// the banner hides and the high-score count phase starts.
					float rate = ( m_ParseTime - 2.0f ) / 1.0f;
					if ( rate >= 1.0f )
					{
						m_ResultBase.SetShow( false );
						m_UpdateHighScoreSprite.SetShow( false );
						BeginCountHighScore();
						// Returns so the timer BeginCountHighScore has just reset is not advanced
						// by this frame's time.
						return;
					}
					else
					{
						m_ResultBase.SetAlpha( 1.0f - rate );
						m_UpdateHighScoreSprite.SetAlpha( 1.0f - rate );
					}
				}

				// Frame time is added after this frame's alpha is set, so the first fade-in frame
				// draws at alpha 0.
				m_ParseTime += Time.deltaTime;
			}

			/// <summary>
			/// ハイスコアカウント場面をはじめる
			/// </summary>
			private void BeginCountHighScore()
			{
				// Resets m_ParseTime so the next phase times itself from zero.
				m_LocalState = ELocalState.COUNTHIGHSCORE;

				m_ParseTime = 0.0f;
			}
		}
	}
}
