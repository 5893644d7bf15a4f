using System;
using System.IO;
using UnityEngine;
using Live;

namespace Project
{
	public partial class Scene : MonoBehaviour {

		//	ÉâÉCÉuê›íË
		public partial class S1501 : CGameScene
		{
			//	èâä˙âª
			public override void Initialize()
			{
				//	BGMÇçƒê∂
				PlayBGM( GameStatus.SystemSoundID.BGM3_Home );

				//	ångÇËë¢
				m_UnderBase = new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1500, "ms_img_base" ),
					"Background",
					Unity.Scene.Canvas.Layer1,
					Anchor.TopLeft, new Vector2( 960, 820 ), 30);

				//	éÛí£ÇËÇ»Ç∑
				m_UnderBase.Set9Slice(new Vector2( 1920, 530 ) );

				//	èàóùÇãLò^
				m_EasyButton = new CToggleButton(
					GetGameObjectFactory().Create( EAssetGroup.S1500, "ms_btn_easy_off" ),
					GetGameObjectFactory().Create( EAssetGroup.S1500, "ms_btn_easy_on" ),
					"EasyButton",
					Anchor.TopLeft, new Vector2( 697, 670 ), 91 );

				// Each difficulty toggle is built from an off sprite and an on sprite; x 697, 938
				// and 1184 are reused by the status view under each button.
				m_NormalButton = new CToggleButton(
					GetGameObjectFactory().Create( EAssetGroup.S1500, "ms_btn_normal_off" ),
					GetGameObjectFactory().Create( EAssetGroup.S1500, "ms_btn_normal_on" ),
					"NormalButton",
					Anchor.TopLeft, new Vector2( 938, 670 ), 91 );

				m_HardButton = new CToggleButton(
					GetGameObjectFactory().Create( EAssetGroup.S1500, "ms_btn_hard_off" ),
					GetGameObjectFactory().Create( EAssetGroup.S1500, "ms_btn_hard_on" ),
					"HardButton",
					Anchor.TopLeft, new Vector2( 1184, 670 ), 91 );

				// The three status views sit at y 781, under the difficulty buttons at y 670, with
				// the same x values so each lines up with its button.
				m_EasyDifficultyStatusView = new CLiveSelectDifficultyStatusView( new Vector2( 697, 781), 91, GetGameObjectFactory());

				m_NormalDifficultyStatusView = new CLiveSelectDifficultyStatusView( new Vector2( 938, 781 ), 91, GetGameObjectFactory());

				m_HardDifficultyStatusView = new CLiveSelectDifficultyStatusView(new Vector2(1184, 781), 91, GetGameObjectFactory());

				//	ä¡ÉéÉ{É^Éì
				m_WatchButton = new CSprite(
					GetGameObjectFactory().Create( EAssetGroup.S1500, "ms_btn_watch" ),
					"LiveWatchButton",
					Unity.Scene.Canvas.Layer1,
					Anchor.TopLeft, new Vector2( 1407, 662 ), 91);

				//	OKÉ{É^Éì
				m_OKButton = new CSprite(
					GetGameObjectFactory().Create( EAssetGroup.S1500, "common_btn_ok" ),
					"OKButton",
					Unity.Scene.Canvas.Layer1,
					Anchor.TopLeft, new Vector2( 1702, 667 ), 91);

				// Default delivery-type tab, always created; its on-state uses the first sprite.
				// The special and event tabs below exist only when their delivery list is
				// non-empty, so they may stay null and every later use checks them.
				m_DefaultButton = new CToggleButton(
					GetGameObjectFactory().Create( EAssetGroup.S1500, "ms_btn_common" ),
					GetGameObjectFactory().Create( EAssetGroup.S1500, "ms_btn_common_non" ), "SpecialButton",//ms_btn_commonÇflg=1ÇÃèÛë‘Ç∆Ç»Ç¡ÇƒÇ¢ÇÈ
					Anchor.TopLeft, new Vector2( 106, 180 ), 91 );

				//	MusicDeliveryType.Dailyâ~è⁄Ç™Ç»ÇØÇÍÇŒï\é¶Ç∑ÇÈïKóvÇ»Çµ
				if (GameData.inst.m_baseMusicSelectTableList.getMusicList(GameStatus.MusicDeliveryType.Daily).Length > 0) {
					//	âÛ
					m_SpecialButton = new CToggleButton(
						GetGameObjectFactory().Create(EAssetGroup.S1500, "ms_btn_special"),
						GetGameObjectFactory().Create(EAssetGroup.S1500, "ms_btn_special_non"), "SpecialButton",//ms_btn_special_nonÇflg=1ÇÃèÛë‘Ç∆Ç»Ç¡ÇƒÇ¢ÇÈ
						Anchor.TopLeft, new Vector2(290, 180), 91);
				}

				//	MusicDeliveryType.Eventâ~è⁄Ç™Ç»ÇØÇÍÇŒï\é¶Ç∑ÇÈïKóvÇ»Çµ
				if( GameData.inst.m_baseMusicSelectTableList.getMusicList( GameStatus.MusicDeliveryType.Event ).Length > 0 ) {
					// Built only when the Event delivery list has at least one entry; otherwise
					// m_EventButton stays null and its tap check in Event is skipped.
					m_EventButton = new CToggleButton(
						GetGameObjectFactory().Create(EAssetGroup.S1500, "ms_btn_event"),
						GetGameObjectFactory().Create(EAssetGroup.S1500, "ms_btn_event_non"),"SpecialButton",//ms_btn_event_nonÇflg=1ÇÃèÛë‘Ç∆Ç»Ç¡ÇƒÇ¢ÇÈ
						Anchor.TopLeft, new Vector2( 474, 180 ), 91 );
				}

				//	ã»ñ îzêMï˚ñ@Ç≈çXêV. ãNìÆéûÇÕDefaultÇ»ÇÃÇ≈ÇªÇÃÇ‹Ç‹
				ChangeMusicList( m_Model.selectedMusicDeliveryType );

				//	â ã»Ç»Ç«ÇÃò«
				m_SongTitleBase = new CSprite(
					GetGameObjectFactory().Create( EAssetGroup.S1100, "common_img_title_base" ),
					"SongTitleBase",
					Unity.Scene.Canvas.Layer1,
					Anchor.TopLeft, new Vector2( 960, 216 ), 90 );
				// 9-slice stretch widens the title base to 686x60 around its centre at (960, 216).
				m_SongTitleBase.Set9Slice( new Vector2( 686, 60 ) );

				// Title text is centred at (960, 218), two pixels below the base centre, drawn one
				// order above it (91 vs 90).
				m_SongTitleText = GetGameObjectFactory().CreateTextSprite(
					"SongTitleText",
					new Vector2( 960, 218 ),
					91, 40, new Vector2( 1024, 48 ) );
				// Centred both ways so titles of any length stay centred on the base.
				m_SongTitleText.SetTextAlignment( TextAnchor.MiddleCenter, true );

				// One toggle button holding three stacked sprites at the same spot; the active
				// index picks which one shows: 0 = "3DButton1", 1 = "3DButton2", 2 = "2DButton1".
				m_3DButton = new CToggleButton();
				m_3DButton.AddSprite( new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1100, "ms_btn_3d_1" ),
					"3DButton1",
					Unity.Scene.Canvas.Layer1,
					Anchor.TopLeft, new Vector2( 1765, 243 ), 91 ) );
				m_3DButton.AddSprite( new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1100, "ms_btn_3d_2" ),
					"3DButton2",
					Unity.Scene.Canvas.Layer1,
					Anchor.TopLeft, new Vector2( 1765, 243 ), 91 ) );
				m_3DButton.AddSprite( new CSprite( GetGameObjectFactory().Create( EAssetGroup.S1100, "ms_btn_2d_1" ),
					"2DButton1",
					Unity.Scene.Canvas.Layer1,
					Anchor.TopLeft, new Vector2( 1765, 243 ), 91 ) );

				// SaveData must be loaded before m_3dQualitySetting is read on the next line.
				SaveData.Load();
				// The saved setting is 1-based and the sprite index 0-based: a setting of 1 shows
				// index 0, a setting of 3 shows index 2. Update3DConfigWindow writes it back as
				// index + 1.
				m_3DButton.SetActiveIndex( SaveData.m_3dQualitySetting - 1 );

				//	èÓïÒÇÃèëÇ©ÇÍÇƒÇ¢ÇÈãÛä‘
				m_DetailButton = new CSprite( 
					GetGameObjectFactory().Create( EAssetGroup.S1500, "ms_btn_detail" ),
					"DetailButton",
					Unity.Scene.Canvas.Layer1,
					Anchor.TopLeft, new Vector2( 97, 662 ), 92 );
				// Detail, ranking and reward buttons share y 662 and order 92, at x 97, 296 and
				// 494.
				m_RankButton = new CSprite(
					GetGameObjectFactory().Create( EAssetGroup.S1500, "ms_btn_ranking" ),
					"RankButton",
					Unity.Scene.Canvas.Layer1,
					Anchor.TopLeft, new Vector2( 296, 662 ), 92 );
				m_RewardButton = new CSprite(
					GetGameObjectFactory().Create( EAssetGroup.S1500, "ms_btn_reward" ),
					"RewardButton",
					Unity.Scene.Canvas.Layer1,
					Anchor.TopLeft, new Vector2( 494, 662 ), 92 );

				//	ó˚Ç»Ç«
				m_LevelWindow = new CSprite(
					GetGameObjectFactory().Create( EAssetGroup.S1500, "common_img_flame" ),
					"LevelWindow",
					Unity.Scene.Canvas.Layer1,
					Anchor.TopLeft, new Vector2( 293, 840 ), 92 );
				// Level frame is stretched to 548x144 around (293, 840) to hold the level label,
				// stars and number.
				m_LevelWindow.Set9Slice( new Vector2( 548, 144 ) );

				//	êØãZÉâÉxÉãÇÃï∂éö
				m_LiveLevelLabel = new CSprite(
					GetGameObjectFactory().Create( EAssetGroup.S1500, "ms_img_livelv" ),
					"LiveLevelLavel",
					Unity.Scene.Canvas.Layer1,
					Anchor.TopLeft, new Vector2( 99, 812 ), 93 );

				// Ten full stars at x = 205 + 22.4*i, so star 0 is at 205 and star 9 at 406.6.
				m_LiveLevelStar = new CSpriteList();
				for( int i=0; i<10; ++i ) {
					// Order 103 + (9 - i) gives 112 for the leftmost star and 103 for the
					// rightmost, so overlapping stars stack left over right, all above the small
					// stars.
					m_LiveLevelStar.Add( new CSprite(
						GetGameObjectFactory().Create( EAssetGroup.S1500, "ms_img_star" ),
						"LiveLevelStar",
						Unity.Scene.Canvas.Layer1,
						Anchor.TopLeft, new Vector2( 205 + 22.4f*i, 809 ), 103 + ( 10 - i - 1 ) ) );//í«â¡
				}
				//	óßÇøÇΩêØğ
				m_LiveLevelStarMin = new CSpriteList();
				// Ten small stars at the same positions as the full ones, with orders 102 down to
				// 93, so any full star shown covers the small one at its spot.
				for( int i = 0; i < 10; ++i ) {
					m_LiveLevelStarMin.Add( new CSprite(
						GetGameObjectFactory().Create( EAssetGroup.S1500, "ms_img_star_min" ),
						"LiveLevelStarMin",
						Unity.Scene.Canvas.Layer1,
						Anchor.TopLeft, new Vector2( 205 + 22.4f*i, 809), 93 + ( 10 - i - 1) ) );
				}

				// Black common-font number sprite for the live level, placed right of the stars at
				// (460, 814).
				m_LiveLevelNumber = GetGameObjectFactory().CreateNumberSprite(
					new Vector2( 460, 814 ), 93,
					CNumberSprite.ECGType.COMMON_NUM,
					Color.black, 3, 0.54f, null, GetNumberSpriteFactory() );

				// Starts at 999 before any level is applied.
				m_LiveLevelNumber.SetNumber( 999 );

				//	ògópÇ≥ÇÍÇÈLP
				m_UsedLPLabel = new CSprite(
					GetGameObjectFactory().Create( EAssetGroup.S1500, "ms_img_lp" ),
					"UsedLPLavel",
					Unity.Scene.Canvas.Layer1,
					Anchor.TopLeft, new Vector2( 72, 876), 93 );

				// LP figure colour is the 8-bit RGB (146, 70, 230), each channel scaled to 0–1 by
				// dividing by 255.
				m_UsedLPNumber = GetGameObjectFactory().CreateNumberSprite(
					new Vector2( 174, 876 ), 93,
					CNumberSprite.ECGType.COMMON_NUM,
					new Color( 146/255f, 70/255f, 230/255f ), 2, 0.54f, null, GetNumberSpriteFactory() );
				// Starts at 99 before any LP value is applied.
				m_UsedLPNumber.SetNumber( 99 );

				// Full-screen dimming panel: centred, 9-sliced to the background size, black at
				// 50% alpha, order 240 so it sits under windows created at order 241.
				m_BackgroundForFade = new CSprite(
					GetGameObjectFactory().Create( EAssetGroup.S0000, "64Panel" ),
					"Background",//pbé~ìÆ
					Unity.Scene.Canvas.Layer1,
					Anchor.MiddleCenter, Vector2.zero, 240 );
				m_BackgroundForFade.Set9Slice( GetBackGroundSize() );
				m_BackgroundForFade.SetColor( Color.black );
				m_BackgroundForFade.SetAlpha( 0.5f );
				// Hidden until OpenUnitWindow shows it; CloseUnitWindow hides it again.
				m_BackgroundForFade.SetShow( false );

				//	ñ‚âÑÉ_ÉCÉAÉçÉOÇ…ÇÕSpriteObserverÅGSoundÇ…ÇÕèàóùÇê›íËÇµÇ»Ç¢
				m_SpriteObserver.Add( m_WatchButton );
				// Plain sprites are added to the observer directly, while toggle buttons register
				// themselves through SetSpriteObserver. The easy/normal/hard buttons are not
				// registered in this block.
				m_SpriteObserver.Add( m_OKButton );
				m_DefaultButton.SetSpriteObserver( m_SpriteObserver );
				// Special and event tabs may be null when their delivery list is empty, hence the
				// guards.
				if( m_SpecialButton != null ) {
					m_SpecialButton.SetSpriteObserver( m_SpriteObserver );
				}
				if( m_EventButton != null ) {
					m_EventButton.SetSpriteObserver( m_SpriteObserver );
				}
				m_SpriteObserver.Add( m_DetailButton );
				m_SpriteObserver.Add( m_RankButton );
				m_SpriteObserver.Add( m_RewardButton );
				// The 3D button registers all three of its sprites through the observer.
				m_3DButton.SetSpriteObserver( m_SpriteObserver );

				//	çƒì«Ç›çûÇ›
				SetDifficultyLevel( m_Model.difficultyLevel );
				// UInt32.MaxValue means no music is stored in the model; otherwise the jacket
				// selector jumps to that music and the level display is refreshed for the
				// difficulty restored just above.
				if( m_Model.selectedMusicID != UInt32.MaxValue ) {
					m_CDJacketSelecter.SetByMusicID( m_Model.selectedMusicID );
					UpdateLiveLevel();
				}
				//	èÓïÒÇÃçXêV
				UpdateMusicInfo();
				//	ÉâÉìÉLÉìÉOÇäJÇ≠
				if( m_Model.openedRankingView ) {
					// Set when this scene is rebuilt from a model where openedRankingView was
					// true, such as the clone stored on a friend tap, so the same ranking type is
					// loaded again.
					OpenRankingWindow( m_Model.rankingType );
				}

				//	ÉéÉ`Éãñºê›íË
				m_GameSceneManager.SetNextTitleText( GameStatus.TextID.LiveSelect );
			}

			/// <summary>
			/// Stores the difficulty in m_Model and switches on only the matching toggle. The hard
			/// button is hidden and loses its collider whenever IsShowHard returns false.
			/// </summary>
			private void SetDifficultyLevel( GameStatus.Difficulty DifficultyLevel ) {
				//	èàóùÇÃçXêV
				m_Model.difficultyLevel = DifficultyLevel;
				m_EasyButton.SetOn( m_Model.difficultyLevel == GameStatus.Difficulty.easy );
				m_NormalButton.SetOn( m_Model.difficultyLevel == GameStatus.Difficulty.normal );
				m_HardButton.SetOn( m_Model.difficultyLevel == GameStatus.Difficulty.hard );

				// Checked on every call, so hard visibility follows the current music as the
				// selection changes.
				var showing_HARD = IsShowHard(); // HARDÇÕïsâˆÇ©ÅH
				m_HardButton.ActiveControl( showing_HARD );
				// Collider follows visibility, so a hidden hard button cannot be tapped.
				m_HardButton.ColliderControl( showing_HARD );

				//	ÉâÉCÉuÇÃÉåÉxÉãç∑çˆçXêV
				//	èàóùÇ™êÿÇËë÷ÇÒÇ¡ÇΩÇÁà·Ç§ã»
				UpdateLiveLevel();
			}

			//	çXêV
			public override void Update()
			{
				// The jacket selector keeps updating even while popups or windows are open.
				if( m_CDJacketSelecter != null ) {
					m_CDJacketSelecter.Update();
				}

				//	ÉâÉìÉLÉìÉOÇÃÉçÅ[ÉhèàóùçXêV
				if( m_RankingWindow != null ) {
					// Ranking data loading keeps going every frame, even under the save-status
					// popups handled below.
					m_RankingWindow.UpdateLoading();
				}

				//	ÉåÅ[ÉeÉBÉìÉOíÜàÍéûÉ|ÉbÉvÉAÉbÉvï\é¶íÜèàóùçXêV
				if( m_SaveStatusAndErrorPopupForRanking != null ) {
					// The ranking save-status popup takes the whole frame; Event does not run
					// until it is disposed.
					UpdateSaveStatusForRanking();
					return;
				}

				//	ã»Ç[ÇÁÇ»Ç†
				if( m_SaveStatusAndErrorPopupForStart != null ) {
					// The live-start check is handled after the ranking popup; while it exists no
					// other input is read.
					UpdateSaveStatusForStart();
					return;
				}

				// Input is read only while the scene is active and its colliders are on.
				if( m_Active && m_Collider ) {
					Event();
				}
			}

			//	ì«Ç›çûÇ›íÜÇ©Çîªïÿ
			public override bool IsLoading() {
				//	ÉWÉÉÉPÉbÉgÉZÉåÉNÉ^Å[
				if( m_CDJacketSelecter != null && m_CDJacketSelecter.IsLoading() ) {
					// Loading is reported while the jacket selector loads, while a ranking
					// save-status popup exists, or while the ranking window loads. The live-start
					// popup does not count.
					return true;
				}

				//	çƒçXêVèàóù
				if( m_SaveStatusAndErrorPopupForRanking != null ) {
					return true;
				}

				//	ÉâÉìÉLÉìÉOÉåÅ[ÉhèàóùçXêVíÜ
				if( m_RankingWindow != null && m_RankingWindow.IsLoading() ) {
					return true;
				}

				return false;
			}

			/// <summary>
			/// Only the first open item in this order gets input each frame: error popup, local
			/// slide transition, detail, 3D config, reward, ranking, unit, guest; the main screen
			/// is reached only when none is open.
			/// </summary>
			private void Event() {
				if( m_ErrorPopupWindow != null ) {
					DoErrorPopupWindow();
					return;
				}

				// Not DEFAULT while the unit/guest windows slide; DoLocalTransition owns the frame
				// until that ends.
				if( m_LocalState != ELocalState.DEFAULT ) {
					DoLocalTransition();
					return;
				}

				if( m_DetailWindow != null ) {
					UpdateDetailWindow();
					return;
				}

				if( m_3DConfigWindow != null ) {
					Update3DConfigWindow();
					return;
				}

				if( m_RewardWindow != null ) {
					UpdateRewardWindow();
					return;
				}

				if( m_RankingWindow != null ) {
					UpdateRankingWindow();
					return;
				}

				if( m_UnitWindow != null ) {
					UpdateUnitWindow();
					return;
				}

				if( m_GuestWindow != null ) {
					UpdateGuestWindow();
					return;
				}

				// Main screen input begins with the jacket selector so UpdateMusicInfo below sees
				// this frame's selection.
				m_CDJacketSelecter.CheckInput( m_GameSceneManager.GetInputState() );

				//	ìÔà’ìxÇ™ïœÇÌÇ¡ÇΩÇÁâÊëúÇ∆ÉåÉxÉãÇïœÇ¶ÇÈ
				m_EasyButton.CheckInput( m_GameSceneManager.GetInputState() );
				m_NormalButton.CheckInput( m_GameSceneManager.GetInputState() );
				// The three difficulty toggles read input before their taps are checked further
				// down.
				m_HardButton.CheckInput( m_GameSceneManager.GetInputState() );

				// Refreshes the music info every frame after the jacket and toggle input.
				UpdateMusicInfo();

				//	É{É^ÉìÂüÇµ
				//	ã»ñ îzêMï˚ñ@ÇÃêÿÇËë÷Ç¶1
				if( m_DefaultButton.IsTapped()
					//	åªç›ÇÃê›íËÇ™DefaultÇ»ÇÁÇ»Ç…Ç‡Ç∑ÇÈïKóvÇ»Çµ
					&& m_Model.selectedMusicDeliveryType != GameStatus.MusicDeliveryType.Default
				) {
					// Tapping the already selected tab is ignored, so the list is rebuilt only on
					// a real change.
					PlayTapSE();
					ChangeMusicList( GameStatus.MusicDeliveryType.Default );
					UpdateMusicInfo();
				}

				//	ã»ñ îzêMï˚ñ@ÇÃêÿÇËë÷Ç¶2
				if( m_SpecialButton != null && m_SpecialButton.IsTapped()
					//	åªç›ÇÃê›íËÇ™Daily(âÛ)ÇÃèÍçáÇ»Ç…Ç‡Ç∑ÇÈïKóvÇ»Çµ
					&& m_Model.selectedMusicDeliveryType != GameStatus.MusicDeliveryType.Daily
				) {
					// Reached only when the special tab exists and Daily is not already selected.
					PlayTapSE();
					ChangeMusicList( GameStatus.MusicDeliveryType.Daily );
					UpdateMusicInfo();
				}

				//	ã»ñ îzêMï˚ñ@ÇÃêÿÇËë÷Ç¶3
				if( m_EventButton != null && m_EventButton.IsTapped()
					//	åªç›ÇÃê›íËÇ™EventÇ≈Ç»Ç¢èÍçáÇ»Ç…Ç‡Ç∑ÇÈïKóvÇ»Çµ
					&& m_Model.selectedMusicDeliveryType != GameStatus.MusicDeliveryType.Event
				) {
					// Reached only when the event tab exists and Event is not already selected.
					PlayTapSE();
					ChangeMusicList( GameStatus.MusicDeliveryType.Event );
					UpdateMusicInfo();
				}

				if( m_3DButton.IsTapped() ) {
					PlayTapSE();
					// Opens the quality selector starting from the button's current index.
					Open3DConfigWindow();
				}

				if( m_DetailButton.IsTapped() ) {
					PlayTapSE();
					OpenDetailWindow();
				}

				if( m_RankButton.IsTapped() ) {
					PlayTapSE();
					// The ranking button always requests the top ranking; the my-ranking view is
					// reached from inside the window.
					OpenRankingWindow( LoadStatus_SceneSetRanking.RankingType.TopRanking );
				}

				if( m_RewardButton.IsTapped() ) {
					PlayTapSE();
					OpenRewardWindow();
				}

				//	ìÔàÛñïxÇï€ë∂Ç∑ÇÈAPIÇÃÇ∆Ç±ÇÎÇ»Çµ
				if( m_EasyButton.IsTapped() ) {
					PlayTapSE();
					// Each difficulty tap re-runs SetDifficultyLevel, which also refreshes the
					// live level.
					SetDifficultyLevel( GameStatus.Difficulty.easy );
				}
				if( m_NormalButton.IsTapped() ) {
					PlayTapSE();
					SetDifficultyLevel( GameStatus.Difficulty.normal );
				}
				if( m_HardButton.IsTapped() ) {
					PlayTapSE();
					// The hard toggle can only be tapped while IsShowHard is true, because its
					// collider is turned off otherwise.
					SetDifficultyLevel( GameStatus.Difficulty.hard );
				}

				if( m_WatchButton.IsTapped() ) {
					PlayTapSE();
					// Watch mode: the flag makes UpdateUnitWindow skip the guest window and
					// GoLivePart pick Appreciation mode.
					m_isAppreciation = true;
					OpenUnitWindow();
				}

				if( m_OKButton.IsTapped() ) {
					PlayTapSE();
					// Normal play clears the watch flag before the error check, so a previous
					// watch tap cannot leak into this run.
					m_isAppreciation = false;
					//	êØãZÇÃìÔàÛñïxÇÃç≈í·å¿äxÇäÌíêÇµÇƒÇ¢Ç»Ç¢Ç©ÅHÅiÉâÉCÉuÇèâÇﬂÇƒç£ÇÈÅjÉ`ÉFÉbÉN
					string error_title = SaveStatus_LiveStart.LocalErrorCheck( m_BaseMusicIDList[m_SelectMusicIndex], m_Model.difficultyLevel );
					if( error_title != null ) {
						//	ÉGÉâÅ[É|ÉbÉvÉAÉbÉvÇåƒÇ—èoÇ∑
						OpenErrorPopupWindow( error_title );
						// On error the unit window is not opened; the error popup takes over input
						// in Event.
						return;
					}
					OpenUnitWindow();
				}
			}

			//	ÉâÉCÉuÇ÷êiÇﬁÉåÉCÉÑÅ[ÅAÅAÅI
			private void GoLivePart( int SelectedUnitIndex, GameStatus.UserMusicGuestList.UserMusicGuest selectedGuest ) {
				// BGM stops and the start sound plays before the transition begins.
				StopBGM();
				PlaySE( GameStatus.SystemSoundID.SE_Live_Start );

				// The music id comes from the entry at m_SelectMusicIndex, the same index the
				// windows use.
				var music_id = m_BaseMusicIDList[m_SelectMusicIndex].m_id;
				var playMode = Live.PlayMode.Normal;
				if( m_isAppreciation ) { playMode = Live.PlayMode.Appreciation; }
				// Auto mode is cleared for every launch from this scene, normal or watch.
				Live.LiveCommon.isAutoMode = false;

				// ÇﬂÇøÇ·ÇªÇ§.. ÉåÉCÉÑÅ[ÇÕéüÇ…ÉâÉCÉuÉVÅ[ÉìÇ…ÇîÚÇ‘
				m_GameSceneManager.BeginTransition(
					new Scene.S1531(
						m_GameSceneManager,
						music_id,
						m_Model.difficultyLevel,
						SelectedUnitIndex,
						selectedGuest,
						playMode),//	g u e s t + unit  ó∑ê´...
					ESceneTransitionType.FADEOUTIN );
			}

			//	ãOÇÃèÓïÒï\é¶
			private void OpenDetailWindow() {
				if( m_DetailWindow != null ) {
					return;
				}
				// Detail window at order 240 for the selected music; a second open while one
				// exists is ignored.
				m_DetailWindow = new CLiveSelectDetailWindow( m_BaseMusicIDList[m_SelectMusicIndex], 240, GetGameObjectFactory() );

				ColliderControlMain( false );
				m_GameSceneManager.ColliderControlUISet( false );
				// Only the window's colliders stay on; CloseDetailWindow re-enables the main and
				// UI-set ones.
				m_DetailWindow.ColliderControl( true );

				// Re-sorts Layer1 so the new window's order places it above the screen.
				Project.Common.ObjectSorting( Unity.Scene.Canvas.Layer1 );
			}

			private void UpdateDetailWindow() {
				if( m_DetailWindow == null ) {
					return;
				}

				m_DetailWindow.Update( m_GameSceneManager.GetInputState() );
				if( m_DetailWindow.IsTappedCloseButton() ) {
					PlaySE( GameStatus.SystemSoundID.SE_Back );
					CloseDetailWindow();
					return;
				}
			}

			private void CloseDetailWindow() {
				if( m_DetailWindow == null ) {
					return;
				}
				// Dispose then null, so Event stops routing to this window and the main screen
				// gets input again.
				m_DetailWindow.Dispose();
				m_DetailWindow = null;

				ColliderControlMain( true );
				m_GameSceneManager.ColliderControlUISet( true );
			}

			private void Open3DConfigWindow() {
				if( m_3DConfigWindow != null ) {
					return;
				}
				// The config window starts from the button's current index (0–2).
				m_3DConfigWindow = new CLiveSelect3DConfigWindow( m_3DButton.GetActiveIndex(), 241, GetGameObjectFactory() );

				ColliderControlMain( false );
				m_GameSceneManager.ColliderControlUISet( false );
				m_3DConfigWindow.ColliderControl( true );

				Project.Common.ObjectSorting( Unity.Scene.Canvas.Layer1 );
			}

			private void Update3DConfigWindow() {
				if( m_3DConfigWindow == null ) {
					return;
				}

				m_3DConfigWindow.Update( m_GameSceneManager.GetInputState(), m_GameSceneManager );
				if( m_3DConfigWindow.IsTappedOKButton() ) {
					PlayTapSE();
					// Chosen index is saved as a 1-based setting, e.g. index 1 saves setting 2,
					// then the button shows the same index.
					int index = m_3DConfigWindow.GetStateIndex();
					SaveData.m_3dQualitySetting = index + 1;
					// Saved at once, so the choice persists even if the scene is left without
					// other saves.
					SaveData.Save();
					m_3DButton.SetActiveIndex( index );
					Close3DConfigWindow();
					return;
				}
				if( m_3DConfigWindow.IsTappedCancelButton() ) {
					PlaySE( GameStatus.SystemSoundID.SE_Back );
					// Cancel closes without touching SaveData or the button.
					Close3DConfigWindow();
					return;
				}
			}

			private void Close3DConfigWindow() {
				if( m_3DConfigWindow == null ) {
					return;
				}
				m_3DConfigWindow.Dispose();
				m_3DConfigWindow = null;

				ColliderControlMain( true );
				m_GameSceneManager.ColliderControlUISet( true );
			}

			//	ï‰èûï\é¶
			private void OpenRewardWindow() {
				if( m_RewardWindow != null ) {
					return;
				}
				// Reward window for the selected music at the current difficulty.
				m_RewardWindow = new CLiveSelectRewardWindow( m_BaseMusicIDList[m_SelectMusicIndex], m_Model.difficultyLevel, 241, GetGameObjectFactory() );

				ColliderControlMain( false );
				m_GameSceneManager.ColliderControlUISet( false );
				m_RewardWindow.ColliderControl( true );

				Project.Common.ObjectSorting( Unity.Scene.Canvas.Layer1 );
			}

			private void UpdateRewardWindow() {
				if( m_RewardWindow == null ) {
					return;
				}

				// Closes only on its close button; nothing else in the window is acted on here.
				m_RewardWindow.Update( m_GameSceneManager.GetInputState(), m_GameSceneManager );
				if( m_RewardWindow.IsTappedCloseButton() ) {
					PlaySE( GameStatus.SystemSoundID.SE_Back );
					CloseRewardWindow();
					return;
				}
			}

			private void CloseRewardWindow() {
				if( m_RewardWindow == null ) {
					return;
				}
				m_RewardWindow.Dispose();
				m_RewardWindow = null;

				ColliderControlMain( true );
				m_GameSceneManager.ColliderControlUISet( true );
			}

			private void OpenRankingWindow( LoadStatus_SceneSetRanking.RankingType rankingType ) {
				CloseSaveStatusForRanking();
				// Any previous ranking popup is disposed first; the load is for the jacket
				// selector's current index, and its popup blocks Event until it ends.
				m_SaveStatusAndErrorPopupForRanking = new CSaveStatusAndErrorPopup<LoadStatus_SceneSetRanking>( LoadStatus_SceneSetRanking.SetupInit( m_BaseMusicIDList[m_CDJacketSelecter.GetCurrentIndex()], m_Model.difficultyLevel, rankingType ).Start() as LoadStatus_SceneSetRanking, GetGameObjectFactory() );
				// The requested type is kept so a successful load knows whether to build the top
				// or my ranking view.
				m_RankingType = rankingType;

				ColliderControlMain( false );
				m_GameSceneManager.ColliderControlUISet( false );
			}

			private void UpdateSaveStatusForRanking() {
				// Steps the popup's load/error state machine once per frame and reacts to the
				// returned state.
				var next = m_SaveStatusAndErrorPopupForRanking.Update( m_GameSceneManager.GetInputState() );
				switch( next ) {
					case ESaveStatusAndErrorPopupStatus.UPDATING:
						break;
					case ESaveStatusAndErrorPopupStatus.SUCCEEDED:
						CloseSaveStatusForRanking();

						// An existing ranking window is replaced only after the new data has
						// loaded, so switching top/my keeps the old one on screen meanwhile.
						if( m_RankingWindow != null ) {
							m_RankingWindow.Dispose();
						}
						// Built from the freshly loaded ranking and card lists, opening at
						// m_Model.scrollY.
						m_RankingWindow = new CLiveSelectRankingWindow( m_GameData.m_userRankingList, m_GameData.m_userCardList, m_RankingType == LoadStatus_SceneSetRanking.RankingType.TopRanking, 241, m_Model.scrollY, GetGameObjectFactory(), GetNumberSpriteFactory() );
						m_RankingWindow.ColliderControl( true );

						Project.Common.ObjectSorting( Unity.Scene.Canvas.Layer1 );
						// The stored scroll applies only to the first window built after restore;
						// later loads start at the top.
						m_Model.scrollY = 0.0f;
						break;
					case ESaveStatusAndErrorPopupStatus.OPENPOPUP:
						ColliderControlMain( false );
						m_GameSceneManager.ColliderControlUISet( false );
						// While an error popup shows, only the popup's colliders are on.
						m_SaveStatusAndErrorPopupForRanking.ColliderControl( true );
						break;
					case ESaveStatusAndErrorPopupStatus.DOPOPUP:
						break;
					case ESaveStatusAndErrorPopupStatus.CANCEL:
						m_SaveStatusAndErrorPopupForRanking.Dispose();
						m_SaveStatusAndErrorPopupForRanking = null;

						// Cancel discards the load and gives input back to the main screen.
						ColliderControlMain( true );
						m_GameSceneManager.ColliderControlUISet( true );
						break;
					case ESaveStatusAndErrorPopupStatus.REBOOT:
						m_SaveStatusAndErrorPopupForRanking.Dispose();
						m_SaveStatusAndErrorPopupForRanking = null;
						// REBOOT leaves this scene for S1011 after disposing the popup.
						m_GameSceneManager.BeginTransition(
							new Scene.S1011( m_GameSceneManager ),
							ESceneTransitionType.FADEOUTIN );
						break;
				}
			}

			private void CloseSaveStatusForRanking() {
				// Safe to call with nothing open, as OpenRankingWindow does first.
				if( m_SaveStatusAndErrorPopupForRanking == null ) {
					return;
				}

				m_SaveStatusAndErrorPopupForRanking.Dispose();
				m_SaveStatusAndErrorPopupForRanking = null;
			}

			private void UpdateRankingWindow() {
				if( m_RankingWindow == null ) {
					return;
				}

				m_RankingWindow.Update( m_GameSceneManager.GetInputState() );
				// Top and my ranking taps start a new load; the current window stays until that
				// load succeeds.
				if( m_RankingWindow.IsTappedTopRankingButton() ) {
					PlayTapSE();
					OpenRankingWindow( LoadStatus_SceneSetRanking.RankingType.TopRanking );
				}
				if( m_RankingWindow.IsTappedMyRankingButton() ) {
					PlayTapSE();
					OpenRankingWindow( LoadStatus_SceneSetRanking.RankingType.MyRanking );
				}

				if( m_RankingWindow.IsTappedCloseButton() ) {
					PlaySE( GameStatus.SystemSoundID.SE_Back );
					CloseRankingWindow();
					// Returns so no friend tap is read from a window that was just disposed.
					return;
				}
				// IsTappedFriend fills this through ref; -1 is only the starting value.
				long friendUserId = -1;
				if( m_RankingWindow.IsTappedFriend( ref friendUserId ) ) {
					var friendCommon = GameData.inst.m_friendCommonList.getUser( friendUserId );
					// An id missing from the friend list ends the frame without a sound or
					// transition.
					if( friendCommon == null ) {
						return;
					}
					PlayTapSE();
					//	é©ï™ÇÃèÓïÒÇï€ë∂
					var model = m_Model.Clone();
					model.rankingType = m_RankingType;
					model.openedRankingView = true;
					model.scrollY = m_RankingWindow.GetScrollY();
					m_GameSceneManager.BeginTransition( new Scene.S4011( m_GameSceneManager, friendCommon, "S1501", 0, m_RankingWindow.GetScrollY(), model, null, CEventMainView.ELocalState.ROOT, true ), ESceneTransitionType.FADEOUTIN );
				}
			}

			private void CloseRankingWindow() {
				if( m_RankingWindow == null ) {
					return;
				}
				m_RankingWindow.Dispose();
				m_RankingWindow = null;

				ColliderControlMain( true );
				m_GameSceneManager.ColliderControlUISet( true );

				// Cleared so a later restore from m_Model does not reopen the ranking.
				m_Model.openedRankingView = false;
			}

			private void BeginSaveStatusForStart() {
				CloseSaveStatusForStart();
				// Live-start check for the selected music and difficulty; its popup blocks Event
				// until it resolves.
				m_SaveStatusAndErrorPopupForStart = new CSaveStatusAndErrorPopup<SaveStatus_LiveStart>( SaveStatus_LiveStart.SetupInit_LiveStartCheck( m_BaseMusicIDList[m_SelectMusicIndex], m_Model.difficultyLevel ).Start() as SaveStatus_LiveStart, GetGameObjectFactory() );

				ColliderControlMain( false );
				m_GameSceneManager.ColliderControlUISet( false );
			}

			private void UpdateSaveStatusForStart() {
				var next = m_SaveStatusAndErrorPopupForStart.Update( m_GameSceneManager.GetInputState() );
				switch( next ) {
					case ESaveStatusAndErrorPopupStatus.UPDATING:
						break;
					case ESaveStatusAndErrorPopupStatus.SUCCEEDED: {
							// Unit index and guest must be read before CloseGuestWindow disposes
							// and nulls m_GuestWindow.
							var selectedUnitIndex = m_GuestWindow.GetSelectedUnitIndex();
							var selectedGuest = m_GuestWindow.GetSelectedGuest();
							CloseSaveStatusForStart();
							CloseGuestWindow();
							// Popup and guest window are closed first, then the scene transitions
							// to the live.
							GoLivePart( selectedUnitIndex, selectedGuest );
						} break;
					case ESaveStatusAndErrorPopupStatus.OPENPOPUP:
						ColliderControlMain( false );
						m_GameSceneManager.ColliderControlUISet( false );
						m_SaveStatusAndErrorPopupForStart.ColliderControl( true );
						break;
					case ESaveStatusAndErrorPopupStatus.DOPOPUP:
						break;
					case ESaveStatusAndErrorPopupStatus.CANCEL:
						// Cancel discards the check; the guest window stays open.
						m_SaveStatusAndErrorPopupForStart.Dispose();
						m_SaveStatusAndErrorPopupForStart = null;

						ColliderControlMain( true );
						m_GameSceneManager.ColliderControlUISet( true );
						break;
					case ESaveStatusAndErrorPopupStatus.REBOOT:
						// REBOOT goes to S1011 like the ranking popup.
						m_SaveStatusAndErrorPopupForStart.Dispose();
						m_SaveStatusAndErrorPopupForStart = null;
						m_GameSceneManager.BeginTransition(
							new Scene.S1011( m_GameSceneManager ),
							ESceneTransitionType.FADEOUTIN );
						break;
				}
			}

			private void CloseSaveStatusForStart() {
				if( m_SaveStatusAndErrorPopupForStart == null ) {
					return;
				}

				m_SaveStatusAndErrorPopupForStart.Dispose();
				m_SaveStatusAndErrorPopupForStart = null;
			}

			private void OpenUnitWindow() {
				if( m_UnitWindow != null ) {
					return;
				}
				// The window reopens on the last saved page; -1 is stored after a cancel.
				m_UnitWindow = new CLiveSelectUnitWindow( m_GameData.m_userUnitList, m_GameData.m_userCardList, m_selectUnitPageIndex, 241, GetGameObjectFactory() );

				ColliderControlMain( false );
				m_GameSceneManager.ColliderControlUISet( false );
				m_UnitWindow.ColliderControl( true );

				// Dimming panel and hidden jacket arrows stay until CloseUnitWindow reverses them.
				m_BackgroundForFade.SetShow( true );
				m_UnitWindow.ActiveControl( false );//	É\Å[ÉgÇÃñ¢í≤êÆÇ™ÇÌÇ©ÇÁÇ»Ç¢ÇÃÇ≈àÍéûìIÇ…å©å˘Ç‹Ç¡Ç»Ç≠ÇµÇÆÇÁÇ¢
													//	çÇë¨âªÇÃÇΩÇﬂâÊâﬂÇåvéZÇµÇ»Ç¢èàóù  
				m_CDJacketSelecter.SetShowArrow( false );


				// Re-sorts Layer1 so the unit window draws above the dimming panel.
				Project.Common.ObjectSorting( Unity.Scene.Canvas.Layer1 );
			}

			private void UpdateUnitWindow() {
				if( m_UnitWindow == null ) {
					return;
				}

				m_UnitWindow.Update( m_GameSceneManager.GetInputState() );

				if( m_UnitWindow.IsTappedOKButton() ) {
					PlayTapSE();
					// In watch mode the unit window closes and the live starts with no guest.
					if( m_isAppreciation ) {
						// ê∂íOâÒÇøå©êEÇËÉ`ÉPÉbÉg
						var currentUnitIndex = m_UnitWindow.GetCurrentUnitIndex();
						CloseUnitWindow();
						GoLivePart( currentUnitIndex, null );
					} else {
						// Normal play remembers the page so reopening the unit window returns to
						// it.
						m_selectUnitPageIndex = m_UnitWindow.GetCurrentPageIndex();
						OpenGuestWindow( m_UnitWindow.GetCurrentUnitIndex() );
					}
					return;
				}

				if( m_UnitWindow.IsTappedCancelButton() ) {
					// Cancel forgets the page before closing.
					m_selectUnitPageIndex = -1;
					PlaySE( GameStatus.SystemSoundID.SE_Back );
					CloseUnitWindow();
					return;
				}
			}

			private void CloseUnitWindow() {
				if( m_UnitWindow == null ) {
					return;
				}
				m_UnitWindow.Dispose();
				m_UnitWindow = null;

				ColliderControlMain( true );
				m_GameSceneManager.ColliderControlUISet( true );

				m_BackgroundForFade.SetShow( false );
				m_CDJacketSelecter.SetShowArrow( true );
			}

			private void OpenGuestWindow( int SelectedUnitIndex ) {
				if( m_GuestWindow != null ) {
					return;
				}
				// The index must be valid for m_userUnitList, since the unit entry is read here
				// directly.
				m_GuestWindow = new CLiveSelectGuestWindow( SelectedUnitIndex, m_GameData.m_userMusicGuestList, m_GameData.m_userUnitList[SelectedUnitIndex], m_GameData.m_userCardList, 241, GetGameObjectFactory(), GetNumberSpriteFactory() );

				ColliderControlMain( false );
				m_GameSceneManager.ColliderControlUISet( false );
				m_GuestWindow.ColliderControl( true );
				m_GuestWindow.ActiveControl( false );

				// The guest window starts one view width to the right, off screen, and
				// TRANSITION_TOGUEST with time 0 hands the slide to DoLocalTransition.
				m_GuestWindow.SetBasePos( new Vector2( GetViewSize().x, 0f ) );
				m_GuestWindow.UpdatePos();
				m_LocalState = ELocalState.TRANSITION_TOGUEST;
				m_LocalTransitionParseTime = 0.0f;

				Project.Common.ObjectSorting( Unity.Scene.Canvas.Layer1 );
			}

			private void UpdateGuestWindow() {
				if( m_GuestWindow == null ) {
					return;
				}

				m_GuestWindow.Update( m_GameSceneManager.GetInputState(), m_GameSceneManager );

				// Live start only begins the save-status check; GoLivePart runs when that check
				// succeeds.
				if( m_GuestWindow.IsTappedLiveStartButton() ) {
					//	ÉâÉCÉuäJénÅ[
					BeginSaveStatusForStart();
					return;
				}

				if( m_GuestWindow.IsTappedCancelButton() ) {
					PlaySE( GameStatus.SystemSoundID.SE_Back );
					// The unit window is reopened, which dims and disables colliders again, and
					// placed one view width to the left.
					OpenUnitWindow();

					//	m_UnitWindow ÇÕé©ìÆÉXÉNÉçÅ[Éã
					m_UnitWindow.SetBasePos( new Vector2( -GetViewSize().x, 0f ) );
					m_UnitWindow.UpdatePos();//ÉhÉäÉtÉgÇ∂Ç·Ç»Ç≠Ç»Ç¡ÇƒÇÈÇ¢Ç®ÇøÇ™Ç¢
					// The return slide runs in DoLocalTransition from time 0.
					m_LocalState = ELocalState.TRANSITION_RETURNTOUNIT;
					m_LocalTransitionParseTime = 0.0f;
					return;
				}
			}

			private void CloseGuestWindow() {
				if( m_GuestWindow == null ) {
					return;
				}
				// Dispose then null, and main and UI-set colliders come back.
				m_GuestWindow.Dispose();
				m_GuestWindow = null;

				ColliderControlMain( true );
				m_GameSceneManager.ColliderControlUISet( true );
			}
		}
	}
}
