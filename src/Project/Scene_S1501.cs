/*
 * Holds the live selection scene's views and keeps them in step with the scene's active and
 * collider flags. The constructor starts every view, popup and load-and-error helper at null, sets
 * the local state to DEFAULT and the ranking type to TopRanking, and configures the home UI set.
 * onActiveControl passes m_Active to each existing view. ColliderControlMain passes one flag to
 * only the tappable ones. Both gate the HARD and watch buttons through IsShowHard and
 * IsShowWatchButton. Dispose releases each existing view once and nulls its field. The static
 * model is shared by every instance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Project
{
	public partial class Scene
	{
		// ライブ選択シーン
		public partial class S1501 : CGameScene
		{
			// 楽曲情報リスト
			GameStatus.BaseMusicIDList m_BaseMusicIDList;

			// 下地
			CSprite m_UnderBase;

			// CDジャケットから楽曲を選ぶUI
			CCDJacketSelecter m_CDJacketSelecter;

			// 難易度選択の「EASY」ボタン
			CToggleButton m_EasyButton;

			// 難易度選択の「NORMAL」ボタン
			CToggleButton m_NormalButton;

			// 難易度選択の「HARD」ボタン
			CToggleButton m_HardButton;

			// 難易度ステータスの表示
			CLiveSelectDifficultyStatusView m_EasyDifficultyStatusView;
			/// <summary>
			/// The NORMAL status view follows m_Active alone in onActiveControl, exactly like the
			/// EASY one.
			/// </summary>
			CLiveSelectDifficultyStatusView m_NormalDifficultyStatusView;
			/// <summary>
			/// The HARD status view is activated only when both m_Active and IsShowHard hold,
			/// matching the HARD button. It gets no collider switch in ColliderControlMain.
			/// </summary>
			CLiveSelectDifficultyStatusView m_HardDifficultyStatusView;

			// 観上げのボタン
			CSprite m_WatchButton;

			// 選んだ曲を確定するボタン
			CSprite m_OKButton;

			// 絞り込みボタン
			CToggleButton m_DefaultButton;
			/// <summary>
			/// The Default, Special and Event filter toggles are handled the same way in every
			/// pass: each follows m_Active, takes the collider flag unchanged and is disposed
			/// alongside the other buttons.
			/// </summary>
			CToggleButton m_SpecialButton;
			CToggleButton m_EventButton;

			// 曲の名前のベース背景
			CSprite m_SongTitleBase;

			// 曲の名前のテキスト
			CTextSprite m_SongTitleText;

			// NEWマーク
			CSprite m_NewMark;

			// 3Dを切り替えるON/OFFボタン
			CToggleButton m_3DButton;

			// 楽曲の詳細ボタン
			CSprite m_DetailButton;

			// 楽曲ランキングのボタン
			CSprite m_RankButton;

			// 楽曲のステップアップ報酬のボタン
			CSprite m_RewardButton;

			// ライブレベルなどが入った四角い枠のキャラ情報
			CSprite m_LevelWindow;

			// 「ライブレベル」のラベル
			CSprite m_LiveLevelLabel;

			// ライブレベル表記の星
			CSpriteList m_LiveLevelStar;
			/// <summary>
			/// m_LiveLevelStarMin is toggled and disposed right after m_LiveLevelStar with the same
			/// m_Active value. It is display-only, so it never receives a collider flag.
			/// </summary>
			CSpriteList m_LiveLevelStarMin;

			// ライブレベル値
			CNumberSprite m_LiveLevelNumber;

			// 「消費LP」のラベル
			CSprite m_UsedLPLabel;

			// LP値
			CNumberSprite m_UsedLPNumber;

			// 黒い背景
			CSprite m_BackgroundForFade;

			// 楽曲の詳細ウィンドウ
			CLiveSelectDetailWindow m_DetailWindow;

			// 3D設定ウィンドウ
			CLiveSelect3DConfigWindow m_3DConfigWindow;

			// 楽曲のステップアップ報酬をウィンドウで覗いたパネル情報
			CLiveSelectRewardWindow m_RewardWindow;

			// 楽曲のランキング情報を見る
			CLiveSelectRankingWindow m_RankingWindow;
			/// <summary>
			/// The ranking window opens on TopRanking until another type is chosen.
			/// </summary>
			LoadStatus_SceneSetRanking.RankingType m_RankingType;

			// 楽曲ごとの設定ウィンドウ
			CLiveSelectUnitWindow m_UnitWindow;

			// 観上げ用
			CLiveSelectGuestWindow m_GuestWindow;

			// クラス全体のローカルな状況
			ELocalState m_LocalState;
			/// <summary>
			/// Set to 0 in the constructor together with m_LocalState at DEFAULT.
			/// </summary>
			float m_LocalTransitionParseTime;



			// モデル
			static CLiveSelectModel m_Model = new CLiveSelectModel();

			// 選択されている楽曲 
			int m_SelectMusicIndex;

			// 背景情報 
			bool m_isAppreciation;

			// 選択しているユニットページインデックス
			int m_selectUnitPageIndex = -1;

			// エラーポップアップ
			CPopupWindow m_ErrorPopupWindow;

			// ロード + エラー処理クラス（ランキング用）
			CSaveStatusAndErrorPopup<LoadStatus_SceneSetRanking> m_SaveStatusAndErrorPopupForRanking;

			// ロード + エラー処理クラス（ライブ開始用）
			CSaveStatusAndErrorPopup<SaveStatus_LiveStart> m_SaveStatusAndErrorPopupForStart;

			/// <summary>
			/// Every view starts null and is created later, so every handler below checks for null
			/// before use.
			/// </summary>
			public S1501( CGameSceneManager GameSceneManager, CLiveSelectModel Model = null )
			 : base( GameSceneManager, LoadStatus_SceneSetLive.SetupInit() )
			{
				if( Model != null )
				{
					// m_Model is static. A non-null Model replaces it for later instances, while
					// null keeps whatever an earlier instance left. Dispose never releases it.
					m_Model = Model;
				}

				// Every view field begins null here. onActiveControl, ColliderControlMain and
				// Dispose each skip a null field. Calling any of them before a view exists
				// therefore leaves that view untouched instead of dereferencing null.
				m_BaseMusicIDList = null;
				m_UnderBase = null;
				m_CDJacketSelecter = null;
				m_EasyButton = null;
				m_NormalButton = null;
				m_HardButton = null;
				m_EasyDifficultyStatusView = null;
				m_NormalDifficultyStatusView = null;
				m_HardDifficultyStatusView = null;
				m_WatchButton = null;
				m_OKButton = null;
				m_DefaultButton = null;
				m_SpecialButton = null;
				m_EventButton = null;
				m_SongTitleBase = null;
				m_SongTitleText = null;
				m_NewMark = null;
				m_3DButton = null;
				m_DetailButton = null;
				m_RankButton = null;
				m_RewardButton = null;
				m_LevelWindow = null;
				m_LiveLevelLabel = null;
				// Both star lists start null and are treated identically by every method below.
				m_LiveLevelStar = null;
				m_LiveLevelStarMin = null;
				m_LiveLevelNumber = null;
				m_UsedLPLabel = null;
				m_UsedLPNumber = null;
				m_BackgroundForFade = null;
				m_DetailWindow = null;
				m_3DConfigWindow = null;
				m_RewardWindow = null;
				m_RankingWindow = null;
				m_UnitWindow = null;
				m_GuestWindow = null;
				m_RankingType = LoadStatus_SceneSetRanking.RankingType.TopRanking;

				m_LocalState = ELocalState.DEFAULT;
				m_LocalTransitionParseTime = 0;

				// The error popup and both load-and-error helpers also start null. They are
				// included in the null-checked passes of onActiveControl, ColliderControlMain and
				// Dispose.
				m_ErrorPopupWindow = null;

				m_SaveStatusAndErrorPopupForRanking = null;
				m_SaveStatusAndErrorPopupForStart = null;

				// These four calls run in the constructor, while every view of this scene is still
				// null. They ask the home UI set to use its background, home menu, status window
				// and title bar.
				this.m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
				// The LIVE home-menu button is disabled while this scene is shown.
				this.m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu( CHomeMenu.EDisableHomeButton.LIVE );
				this.m_GameSceneManager.GetHomeUISet().SetNextUseStatusWindow();
				this.m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
			}

			/// <summary>
			/// アクティブ切り替え
			/// </summary>
			public override void onActiveControl( bool InputActive )
			{
				// 下地
				if( m_UnderBase != null )
				{
					// Each view follows m_Active directly, including display-only sprites, windows
					// and popups. Only the HARD button, the HARD status view and the watch button
					// add a second condition.
					m_UnderBase.ActiveControl( m_Active );
				}

				// クラスが存在する
				if( m_CDJacketSelecter != null )
				{
					m_CDJacketSelecter.ActiveControl( m_Active );
				}

				// ボタンが存在
				if( m_EasyButton != null )
				{
					m_EasyButton.ActiveControl( m_Active );
				}

				// ボタンが存在
				if( m_NormalButton != null )
				{
					m_NormalButton.ActiveControl( m_Active );
				}

				// IsShowHard is evaluated once, and the same result governs both the HARD button
				// and its status view.
				bool isShowHard = IsShowHard();

				// ボタンが存在
				if( m_HardButton != null )
				{
					// Example: with m_Active true and IsShowHard false, the HARD button and HARD
					// status view go inactive while EASY and NORMAL stay active. With m_Active
					// false, all three go inactive whatever IsShowHard returns.
					m_HardButton.ActiveControl( m_Active && isShowHard );
				}

				// クラスが存在する
				if( m_HardDifficultyStatusView != null )
				{
					m_HardDifficultyStatusView.ActiveControl( m_Active && isShowHard );
				}

				// ボタンが存在
				if( m_WatchButton != null )
				{
					// The watch button shows only when IsShowWatchButton allows it, regardless of
					// m_Active.
					m_WatchButton.ActiveControl( m_Active && IsShowWatchButton() );
				}

				// クラスが存在する
				if( m_EasyDifficultyStatusView != null )
				{
					// The EASY and NORMAL status views have no show condition besides m_Active.
					m_EasyDifficultyStatusView.ActiveControl( m_Active );
				}

				// クラスが存在する
				if( m_NormalDifficultyStatusView != null )
				{
					m_NormalDifficultyStatusView.ActiveControl( m_Active );
				}

				// スプライトが存在する
				if( m_OKButton != null )
				{
					m_OKButton.ActiveControl( m_Active );
				}

				if( m_DefaultButton != null )
				{
					m_DefaultButton.ActiveControl( m_Active );
				}

				if( m_SpecialButton != null )
				{
					m_SpecialButton.ActiveControl( m_Active );
				}

				if( m_EventButton != null )
				{
					m_EventButton.ActiveControl( m_Active );
				}

				if( m_SongTitleBase != null )
				{
					m_SongTitleBase.ActiveControl( m_Active );
				}

				if( m_SongTitleText != null )
				{
					m_SongTitleText.ActiveControl( m_Active );
				}

				if( m_NewMark != null )
				{
					m_NewMark.ActiveControl( m_Active );
				}

				// The 3D toggle follows m_Active here and takes the collider flag unchanged in
				// ColliderControlMain, like the filter toggles.
				if( m_3DButton != null )
				{
					m_3DButton.ActiveControl( m_Active );
				}

				if( m_DetailButton != null )
				{
					m_DetailButton.ActiveControl( m_Active );
				}

				if( m_RankButton != null )
				{
					m_RankButton.ActiveControl( m_Active );
				}

				if( m_RewardButton != null )
				{
					m_RewardButton.ActiveControl( m_Active );
				}

				if( m_LevelWindow != null )
				{
					m_LevelWindow.ActiveControl( m_Active );
				}

				if( m_LiveLevelLabel != null )
				{
					m_LiveLevelLabel.ActiveControl( m_Active );
				}

				if( m_LiveLevelStar != null )
				{
					m_LiveLevelStar.ActiveControl( m_Active );
				}

				if( m_LiveLevelStarMin != null )
				{
					m_LiveLevelStarMin.ActiveControl( m_Active );
				}

				if( m_LiveLevelNumber != null )
				{
					m_LiveLevelNumber.ActiveControl( m_Active );
				}

				if( m_UsedLPLabel != null )
				{
					m_UsedLPLabel.ActiveControl( m_Active );
				}

				if( m_UsedLPNumber != null )
				{
					m_UsedLPNumber.ActiveControl( m_Active );
				}

				if( m_BackgroundForFade != null )
				{
					// The fade background is toggled with the other sprites but is absent from
					// ColliderControlMain.
					m_BackgroundForFade.ActiveControl( m_Active );
				}

				if( m_DetailWindow != null )
				{
					// The windows follow m_Active whether or not they are open. This method never
					// reads m_LocalState, so the same value reaches every window.
					m_DetailWindow.ActiveControl( m_Active );
				}

				if( m_3DConfigWindow != null )
				{
					m_3DConfigWindow.ActiveControl( m_Active );
				}

				if( m_RewardWindow != null )
				{
					m_RewardWindow.ActiveControl( m_Active );
				}

				if( m_RankingWindow != null )
				{
					m_RankingWindow.ActiveControl( m_Active );
				}

				if( m_UnitWindow != null )
				{
					m_UnitWindow.ActiveControl( m_Active );
				}

				if( m_GuestWindow != null )
				{
					m_GuestWindow.ActiveControl( m_Active );
				}

				// The error popup and both load-and-error helpers are toggled last, after every
				// view.
				if( m_ErrorPopupWindow != null )
				{
					m_ErrorPopupWindow.ActiveControl( m_Active );
				}

				if( m_SaveStatusAndErrorPopupForRanking != null )
				{
					m_SaveStatusAndErrorPopupForRanking.ActiveControl( m_Active );
				}

				if( m_SaveStatusAndErrorPopupForStart != null )
				{
					m_SaveStatusAndErrorPopupForStart.ActiveControl( m_Active );
				}
			}


			/// <summary>
			/// コライダー切り替え
			/// </summary>
			public override void onColliderControl( bool InputCollider )
			{
				// This passes the stored m_Collider. ColliderControlMain takes an explicit value
				// so it can also be called on its own.
				ColliderControlMain( m_Collider );
			}

			// コライダー切り替えメイン
			void ColliderControlMain( bool Collider )
			{
				// クラスが存在する
				if( m_CDJacketSelecter != null )
				{
					// Only elements that take taps are listed. Display-only sprites such as the
					// level window, labels, stars and numbers have no collider switch here.
					m_CDJacketSelecter.ColliderControl( Collider );
				}

				// ボタンが存在
				if( m_EasyButton != null )
				{
					// The EASY and NORMAL buttons take the flag unchanged, with no show condition.
					m_EasyButton.ColliderControl( Collider );
				}

				// ボタンが存在
				if( m_NormalButton != null )
				{
					m_NormalButton.ColliderControl( Collider );
				}

				// ボタンが存在
				if( m_HardButton != null )
				{
					// The HARD button is tappable only when it is shown, so a hidden button cannot
					// receive taps.
					m_HardButton.ColliderControl( Collider && IsShowHard() );
				}

				// ボタンが存在
				if( m_WatchButton != null )
				{
					// Both the argument and IsShowWatchButton must be true. Passing true while
					// IsShowWatchButton is false still leaves the watch button without taps.
					// Passing false disables it whatever IsShowWatchButton returns. IsShowHard and
					// IsShowWatchButton are called on each pass, so their current results decide
					// every time.
					m_WatchButton.ColliderControl( Collider && IsShowWatchButton() );
				}
				
				// スプライトが存在する
				if( m_OKButton != null )
				{
					m_OKButton.ColliderControl( Collider );
				}

				if( m_DefaultButton != null )
				{
					m_DefaultButton.ColliderControl( Collider );
				}

				if( m_SpecialButton != null )
				{
					m_SpecialButton.ColliderControl( Collider );
				}

				if( m_EventButton != null )
				{
					m_EventButton.ColliderControl( Collider );
				}

				if( m_3DButton != null )
				{
					m_3DButton.ColliderControl( Collider );
				}

				if( m_DetailButton != null )
				{
					m_DetailButton.ColliderControl( Collider );
				}

				if( m_RankButton != null )
				{
					m_RankButton.ColliderControl( Collider );
				}

				if( m_RewardButton != null )
				{
					m_RewardButton.ColliderControl( Collider );
				}

				// The windows get the same flag as the buttons. ColliderControlMain(false)
				// therefore turns off taps on any open window as well.
				if( m_DetailWindow != null )
				{
					m_DetailWindow.ColliderControl( Collider );
				}

				if( m_3DConfigWindow != null )
				{
					m_3DConfigWindow.ColliderControl( Collider );
				}

				if( m_RewardWindow != null )
				{
					m_RewardWindow.ColliderControl( Collider );
				}

				if( m_RankingWindow != null )
				{
					m_RankingWindow.ColliderControl( Collider );
				}

				if( m_UnitWindow != null )
				{
					m_UnitWindow.ColliderControl( Collider );
				}

				if( m_GuestWindow != null )
				{
					m_GuestWindow.ColliderControl( Collider );
				}

				// The error popup and the two load-and-error helpers follow the same flag. Nothing
				// in this method exempts them when false is passed.
				if( m_ErrorPopupWindow != null )
				{
					m_ErrorPopupWindow.ColliderControl( Collider );
				}

				if( m_SaveStatusAndErrorPopupForRanking != null )
				{
					m_SaveStatusAndErrorPopupForRanking.ColliderControl( Collider );
				}

				if( m_SaveStatusAndErrorPopupForStart != null )
				{
					m_SaveStatusAndErrorPopupForStart.ColliderControl( Collider );
				}
			}


			/// <summary>
			/// 破棄処理
			/// </summary>
			public override void Dispose()
			{
				// Each field is nulled after disposal, so a second Dispose call skips everything
				// already released.
				if( m_SaveStatusAndErrorPopupForStart != null )
				{
					// Release begins with the load-and-error helpers and the error popup,
					// continues with the under base, jacket selector and buttons, and ends with
					// the windows. Every disposal is guarded, so Dispose on a scene whose views
					// were never assigned only walks the null checks.
					m_SaveStatusAndErrorPopupForStart.Dispose();
					m_SaveStatusAndErrorPopupForStart = null;
				}

				if( m_SaveStatusAndErrorPopupForRanking != null )
				{
					m_SaveStatusAndErrorPopupForRanking.Dispose();
					m_SaveStatusAndErrorPopupForRanking = null;
				}

				if( m_ErrorPopupWindow != null )
				{
					m_ErrorPopupWindow.Dispose();
					m_ErrorPopupWindow = null;
				}

				// 下地
				if( m_UnderBase != null )
				{
					// The under base is only toggled and disposed. It never receives a collider
					// flag.
					m_UnderBase.Dispose();
					m_UnderBase = null;
				}

				// クラスが存在する
				if( m_CDJacketSelecter != null )
				{
					m_CDJacketSelecter.Dispose();
					m_CDJacketSelecter = null;
				}

				// ボタンが存在
				if( m_EasyButton != null )
				{
					m_EasyButton.Dispose();
					m_EasyButton = null;
				}

				// ボタンが存在
				if( m_NormalButton != null )
				{
					m_NormalButton.Dispose();
					m_NormalButton = null;
				}

				// ボタンが存在
				if( m_HardButton != null )
				{
					m_HardButton.Dispose();
					m_HardButton = null;
				}

				// クラスが存在する
				if( m_EasyDifficultyStatusView != null )
				{
					m_EasyDifficultyStatusView.Dispose();
					m_EasyDifficultyStatusView = null;
				}

				// クラスが存在する
				if( m_NormalDifficultyStatusView != null )
				{
					m_NormalDifficultyStatusView.Dispose();
					m_NormalDifficultyStatusView = null;
				}

				// クラスが存在する
				if( m_HardDifficultyStatusView != null )
				{
					// The three difficulty status views are released after all three difficulty
					// buttons, in EASY, NORMAL, HARD order.
					m_HardDifficultyStatusView.Dispose();
					m_HardDifficultyStatusView = null;
				}

				// ボタンが存在
				if( m_WatchButton != null )
				{
					m_WatchButton.Dispose();
					m_WatchButton = null;
				}

				// スプライトが存在する
				if( m_OKButton != null )
				{
					m_OKButton.Dispose();
					m_OKButton = null;
				}

				if( m_DefaultButton != null )
				{
					m_DefaultButton.Dispose();
					m_DefaultButton = null;
				}

				if( m_SpecialButton != null )
				{
					m_SpecialButton.Dispose();
					m_SpecialButton = null;
				}

				if( m_EventButton != null )
				{
					m_EventButton.Dispose();
					m_EventButton = null;
				}

				if( m_SongTitleBase != null )
				{
					m_SongTitleBase.Dispose();
					m_SongTitleBase = null;
				}

				if( m_SongTitleText != null )
				{
					m_SongTitleText.Dispose();
					m_SongTitleText = null;
				}

				if( m_NewMark != null )
				{
					m_NewMark.Dispose();
					m_NewMark = null;
				}

				if( m_3DButton != null )
				{
					m_3DButton.Dispose();
					m_3DButton = null;
				}

				if( m_DetailButton != null )
				{
					m_DetailButton.Dispose();
					m_DetailButton = null;
				}

				if( m_RankButton != null )
				{
					m_RankButton.Dispose();
					m_RankButton = null;
				}

				if( m_RewardButton != null )
				{
					m_RewardButton.Dispose();
					m_RewardButton = null;
				}

				if( m_LevelWindow != null )
				{
					m_LevelWindow.Dispose();
					m_LevelWindow = null;
				}

				if( m_LiveLevelLabel != null )
				{
					m_LiveLevelLabel.Dispose();
					m_LiveLevelLabel = null;
				}

				if( m_LiveLevelStar != null )
				{
					// The two star lists are released in the same order they are toggled in
					// onActiveControl.
					m_LiveLevelStar.Dispose();
					m_LiveLevelStar = null;
				}

				if( m_LiveLevelStarMin != null )
				{
					m_LiveLevelStarMin.Dispose();
					m_LiveLevelStarMin = null;
				}

				if( m_LiveLevelNumber != null )
				{
					m_LiveLevelNumber.Dispose();
					m_LiveLevelNumber = null;
				}

				if( m_UsedLPLabel != null )
				{
					m_UsedLPLabel.Dispose();
					m_UsedLPLabel = null;
				}

				if( m_UsedLPNumber != null )
				{
					m_UsedLPNumber.Dispose();
					m_UsedLPNumber = null;
				}

				if( m_BackgroundForFade != null )
				{
					// The fade background is released before the windows.
					m_BackgroundForFade.Dispose();
					m_BackgroundForFade = null;
				}

				if( m_DetailWindow != null )
				{
					m_DetailWindow.Dispose();
					m_DetailWindow = null;
				}

				if( m_3DConfigWindow != null )
				{
					m_3DConfigWindow.Dispose();
					m_3DConfigWindow = null;
				}

				if( m_RewardWindow != null )
				{
					m_RewardWindow.Dispose();
					m_RewardWindow = null;
				}

				if( m_RankingWindow != null )
				{
					m_RankingWindow.Dispose();
					m_RankingWindow = null;
				}

				if( m_UnitWindow != null )
				{
					m_UnitWindow.Dispose();
					m_UnitWindow = null;
				}

				if( m_GuestWindow != null )
				{
					// Value fields such as m_RankingType, m_LocalState,
					// m_LocalTransitionParseTime, m_SelectMusicIndex and m_selectUnitPageIndex are
					// not touched here and keep their values after Dispose.
					m_GuestWindow.Dispose();
					m_GuestWindow = null;
				}
			}
		}
	}
}
