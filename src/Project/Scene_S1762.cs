/*
 * Holds the state of the card detail scene and its input and display switching. The constructor
 * keeps the card plus the context needed to return: the caller's scene name (such as "S1733" or
 * "S1761"), page index, list scroll X, source and selected cards, the selected-card list and the
 * tapped index, which defaults to 0. Every sprite, view and popup field starts null, and the
 * detail mode starts as CardDetailMode.NONE. onActiveControl sends the m_Active field to each of
 * these members that is not null. onColliderControl forwards its own argument.
 */
using UnityEngine;

namespace Project {
// おもいで詳細 / カード詳細
public partial class Scene : MonoBehaviour
{
	// おもいで詳細
	public partial class S1762 : CGameScene
	{
		private const float defaultCardScale = 0.722f;

		/// <summary>
		/// These are screen positions for the card in the default layout and in the detail layout.
		/// </summary>
		private static readonly Vector2	DEFAULT_CARD_POS = new Vector2( 312f, 535f );
		private static readonly Vector2	DETAIL_CARD_POS = new Vector2( 955f, 540f );

		private static readonly Vector2	detailDefaultPos = new Vector2( 89f, 983f );
		/// <summary>
		/// Static field initializers run in textual order, so detailDefaultPos must stay above this
		/// line. With the shown values, the result is (89, 1383).
		/// </summary>
		private static readonly Vector2	DETAIL_MOVE_POS = detailDefaultPos + new Vector2( 0f, 400f );


		// カードのデータ
		private GameStatus.UserCard m_UserCardData;
		// 選択カードリストの操作を、リストを作成もしくは操作した画面に返す場合に、その画面のゲームシーン名
		private string	m_ReturnGameSceneName;
		// 選択カードリストの操作を、リストを作成もしくは操作した画面に返す場合に、SetPageIndexから呼び出すページ番号の値
		private int	m_PageIndexToReturn;

		// カードリストの初期スクロール座標Ｘ
		private float m_CardListScrollX;

		// 交換前のカードのデータ
		private GameStatus.UserCard m_SourceUserCardData;
		// 交換後のカードのデータ
		private GameStatus.UserCard m_SelectedUserCardData;

		// 交換済みカードリスト
		private CMemorySelectedCardList	m_SelectedCardList;
		// 交換済みリストの、押されたカードのインデックス
		private int m_TappedCardIndex;


		// カードのアイコン
		private CCardSprite m_Card;
		// カードのフルサイズイメージ
		private CCardSprite m_FullSizeCard;

		// 詳細ボタン
		private CSprite m_DetailButton;

		// フレーム
		private CSprite m_FrameBase;
		// 名前の背景
		private CSprite m_NameBase;
		// 名前Text
		private CTextSprite m_NameText;

		// 限定衣装アイコン
		private CSprite m_SpecialCostumeIcon;

		// Lv
		private CSprite m_LevelLabel;
		/// <summary>
		/// This number sprite is paired with the Lv label above it.
		/// </summary>
		private CNumberSprite m_LevelNumber;
		// Lvゲージ
		private CSprite m_LevelGaugeBase;
		private CSprite m_LevelGauge;
		// UNTILラベル
		private CSprite m_LevelUntilLabel;
		/// <summary>
		/// This number sprite is paired with the UNTIL label.
		/// </summary>
		private CNumberSprite m_LevelUntilNumber;
		// 絆ラベル
		private CSprite m_TrustLabel;
		// 絆ゲージ
		private CSprite m_TrustGaugeBase;
		private CSprite m_TrustGauge;
		/// <summary>
		/// This number sprite for the trust value sits alongside the trust gauge sprites.
		/// </summary>
		private CNumberSprite m_TrustNumber;
		// 絆MAXラベル
		private CSprite m_TrustMaxLabel;

		// ステータス
		private CMemoryAttributeView	m_StaminaAttribute;		// ライフ
		private CMemoryAttributeView	m_Attribute1;		// トップス
		private CMemoryAttributeView	m_Attribute2;		// ボトムス
		private CMemoryAttributeView	m_Attribute3;		// シューズ

		// センタースキル
		private CCardDetailSkill m_CenterSkill;
		// ノーマルスキル
		private CCardDetailSkill m_NormalSkill;

		// 思い出ベース
		private CSprite m_CommentBase;
		// 思い出Text
		private CTextSprite m_CommentText;
		

		// ロックボタン
		private CToggleButton m_LockButton;
		// 削除ボタン
		private CSprite m_DeleteButton;

		// OKボタン
		private CSprite m_OKButton;



		// カード詳細表示モード
		private Scene.CardDetailMode m_CardDetailMode;
		
		
		// ポップアップウィンドウ
		private CPopupWindow m_PopupWindow;
		// エラー時ポップアップウィンドウ
		private CPopupWindow m_ErrorPopupWindow;


		// カード詳細表示遷移までの時間カウント
		private float m_CardDetailTransTime;
		
		// 詳細表示カード拡大率
		private float m_FullSizeScale;
		
		// ロック状態変更　保存状況＆エラーポップアップ
		private CSaveStatusAndErrorPopup<SaveStatus_CardLockChange> m_SaveStatusAndErrorPopupForLock;
		// クビ状態変更　保存状況＆エラーポップアップ
		private CSaveStatusAndErrorPopup<SaveStatus_CardRelease> m_SaveStatusAndErrorPopupForRelease;
		

		// 初期化
		public S1762( CGameSceneManager GameSceneManager, GameStatus.UserCard cardData, int PageIndexToReturn, float CardListScrollX, string ReturnGameSceneName, GameStatus.UserCard SourceUserCardData, GameStatus.UserCard SelectedUserCardData, CMemorySelectedCardList SelectedCardList, int TappedCardIndex = 0) : base( GameSceneManager, null, null )
		{
			// カードのデータ
			m_UserCardData = cardData;

			// 選択カードリストの操作を、リストを作成もしくは操作した画面に返す場合に、その画面のゲームシーン名
			m_ReturnGameSceneName = ReturnGameSceneName;

			// 選択カードリストの操作を、リストを作成もしくは操作した画面に返す場合に、SetPageIndexから呼び出すページ番号の値
			m_PageIndexToReturn = PageIndexToReturn;

			// カードリストの初期スクロール座標Ｘ
			m_CardListScrollX = CardListScrollX;

			// 交換前のカードのデータ
			m_SourceUserCardData = SourceUserCardData;
			// 交換後のカードのデータ
			m_SelectedUserCardData = SelectedUserCardData;

			// 交換済みカードリスト
			m_SelectedCardList = SelectedCardList;
			// 交換済みリストの、押されたカードのインデックス
			m_TappedCardIndex = TappedCardIndex;


			// カードのアイコン
			m_Card = null;
			// カードのフルサイズイメージ
			m_FullSizeCard = null;

			// 詳細ボタン
			m_DetailButton = null;

			// フレーム
			m_FrameBase = null;
			// 名前の背景
			m_NameBase = null;
			// 名前Text
			m_NameText = null;

			// 限定衣装アイコン
			m_SpecialCostumeIcon = null;

			// Lv
			m_LevelLabel = null;
			// The number sprites start null like the other members, so the null guards in
			// onActiveControl skip them until they are assigned.
			m_LevelNumber = null;
			// Lvゲージ
			m_LevelGaugeBase = null;
			m_LevelGauge = null;
			// UNTILラベル
			m_LevelUntilLabel = null;
			m_LevelUntilNumber = null;
			// 絆ラベル
			m_TrustLabel = null;
			// 絆ゲージ
			m_TrustGaugeBase = null;
			m_TrustGauge = null;
			m_TrustNumber = null;
			// 絆MAXラベル
			m_TrustMaxLabel = null;


			// ステータス
			m_StaminaAttribute = null;		// ライフ
			m_Attribute1 = null;		// トップス
			m_Attribute2 = null;		// ボトムス
			m_Attribute3 = null;		// シューズ

			// センタースキル
			m_CenterSkill = null;
			// ノーマルスキル
			m_NormalSkill = null;

			// 思い出ベース
			m_CommentBase = null;
			// 思い出Text
			m_CommentText = null;

			
			// ロックボタン
			m_LockButton = null;
			// 削除ボタン
			m_DeleteButton = null;

			// OKボタン
			m_OKButton = null;


			// カード詳細表示モード
			m_CardDetailMode = CardDetailMode.NONE;
			
			// ポップアップウィンドウ
			m_PopupWindow = null;
			// エラー時ポップアップウィンドウ
			m_ErrorPopupWindow = null;

			// カード詳細表示遷移までの時間カウント
			m_CardDetailTransTime = 0.0f;
			
			// 詳細表示カード拡大率
			m_FullSizeScale = 0f;

			// ロック状態変更　保存状況＆エラーポップアップ
			m_SaveStatusAndErrorPopupForLock = null;
			// クビ状態変更　保存状況＆エラーポップアップ
			m_SaveStatusAndErrorPopupForRelease = null;
			

			// Only the right offset, one view width, is set in this constructor.
			SetRightOffsetPos( new Vector2(GetViewSize().x, 0f) );

			// 背景
			m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
			// ホームメニュー
			m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu( CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN );
			// タイトルバー
			m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
		}

		/// <summary>
		/// 表示制御
		/// </summary>
		public override void onActiveControl( bool InputActive )
		{
			// カードのアイコン
			if( m_Card != null ){ m_Card.ActiveControl( m_Active ); }
			// カードのフルサイズイメージ
			if( m_FullSizeCard != null ){ m_FullSizeCard.ActiveControl( m_Active ); }

			// 詳細ボタン
			if( m_DetailButton != null ){ m_DetailButton.ActiveControl( m_Active ); }

			// フレーム
			if( m_FrameBase != null ){ m_FrameBase.ActiveControl( m_Active ); }
			// 名前の背景
			if( m_NameBase != null ){ m_NameBase.ActiveControl( m_Active ); }
			// 名前Text
			if( m_NameText != null ){ m_NameText.ActiveControl( m_Active ); }

			// 限定衣装アイコン
			if (m_SpecialCostumeIcon != null) { m_SpecialCostumeIcon.ActiveControl(m_Active); }

			// Lv
			if( m_LevelLabel != null ){ m_LevelLabel.ActiveControl( m_Active ); }
			// Number sprites are switched together with their labels, and each one only when it is
			// not null.
			if( m_LevelNumber != null ){ m_LevelNumber.ActiveControl( m_Active ); }
			// Lvゲージ
			if( m_LevelGaugeBase != null ){ m_LevelGaugeBase.ActiveControl( m_Active ); }
			if( m_LevelGauge != null ){ m_LevelGauge.ActiveControl( m_Active ); }
			// UNTILラベル
			if( m_LevelUntilLabel != null ){ m_LevelUntilLabel.ActiveControl( m_Active ); }
			if( m_LevelUntilNumber != null ){ m_LevelUntilNumber.ActiveControl( m_Active ); }
			// 絆ラベル
			if( m_TrustLabel != null ){ m_TrustLabel.ActiveControl( m_Active ); }
			// 絆ゲージ
			if( m_TrustGaugeBase != null ){ m_TrustGaugeBase.ActiveControl( m_Active ); }
			if( m_TrustGauge != null ){ m_TrustGauge.ActiveControl( m_Active ); }
			if( m_TrustNumber != null ){ m_TrustNumber.ActiveControl( m_Active ); }
			// 絆MAXラベル
			if( m_TrustMaxLabel != null ){ m_TrustMaxLabel.ActiveControl( m_Active ); }


			// スタミナ
			if( m_StaminaAttribute != null ){ m_StaminaAttribute.ActiveControl( m_Active ); }
			if( m_Attribute1 != null ){ m_Attribute1.ActiveControl( m_Active ); }
			if( m_Attribute2 != null ){ m_Attribute2.ActiveControl( m_Active ); }
			// All four attribute views receive the same active flag.
			if( m_Attribute3 != null ){ m_Attribute3.ActiveControl( m_Active ); }

			// センタースキル
			if( m_CenterSkill != null ){ m_CenterSkill.ActiveControl( m_Active ); }
			// ノーマルスキル
			if( m_NormalSkill != null ){ m_NormalSkill.ActiveControl( m_Active ); }

			// 思い出ベース
			if( m_CommentBase != null ){ m_CommentBase.ActiveControl( m_Active ); }
			// 思い出Text
			if( m_CommentText != null ){ m_CommentText.ActiveControl( m_Active ); }

			
			// ロックボタン
			if( m_LockButton != null ){ m_LockButton.ActiveControl( m_Active ); }
			// 削除ボタン
			if( m_DeleteButton != null ){ m_DeleteButton.ActiveControl( m_Active ); }

			// OKボタン
			if( m_OKButton != null ){ m_OKButton.ActiveControl( m_Active ); }


			// ポップアップウィンドウ
			if( m_PopupWindow != null ){ m_PopupWindow.ActiveControl( m_Active ); }
			// エラー時ポップアップウィンドウ
			if( m_ErrorPopupWindow != null ){ m_ErrorPopupWindow.ActiveControl( m_Active ); }
		
			// ロック状態変更　保存状況＆エラーポップアップ
			if( m_SaveStatusAndErrorPopupForLock != null ){ m_SaveStatusAndErrorPopupForLock.ActiveControl( m_Active ); }
			// クビ状態変更　保存状況＆エラーポップアップ
			if( m_SaveStatusAndErrorPopupForRelease != null ){ m_SaveStatusAndErrorPopupForRelease.ActiveControl( m_Active ); }
		
		}


		/// <summary>
		/// 反応制御
		/// </summary>
		public override void onColliderControl( bool InputCollider )
		{
			// Unlike onActiveControl, which reads the m_Active field, this passes the
			// InputCollider argument straight to ColliderControlMain.
			ColliderControlMain( InputCollider );
		}
	}
}
}
