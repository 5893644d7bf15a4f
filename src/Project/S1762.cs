/*
 * Shows one user card in detail and lets the player lock it, release it or go back to the screen
 * it came from. Initialize builds the card sprite, an optional full-size image, level and trust
 * gauges, attribute values, skills, a comment balloon and the lock, delete and OK buttons, and
 * registers them all with the shared sprite observer. Each Update advances card image loading and,
 * while the scene is active with colliders on, runs Event, which serves at most one modal flow per
 * frame: confirm popup, error popup, lock save, release save, then the normal buttons. While any
 * popup or save flow is open, this scene's colliders and the manager's UI set are switched off,
 * and they are switched back on when it ends.
 */
using UnityEngine;
using static Project.Common;
namespace Project{
	public partial class Scene : MonoBehaviour {
/**
 * S1762:カード詳細
 */
//=============================================================================
public partial class S1762 : CGameScene {
	//=========================================================================
	/**
	 * ColliderControl
	 * 各ボタンのコライダーを操作する
	 */
	 public void ColliderControlMain(bool InputCollider)
	{
		// Each element is null-checked, so the method works with whichever popups and save flows
		// currently exist; most of the time those four are null.
		if (m_DetailButton != null)
		{
			m_DetailButton.ColliderControl(InputCollider);
		}
		if (m_LockButton != null)
		{
			m_LockButton.ColliderControl(InputCollider);
		}
		//ロックされているカードは売却しないので、Deleteボタンも触れない
		if (m_DeleteButton != null)
		{
			// The delete button is only made touchable when enabling and the card is unlocked;
			// with InputCollider true and m_locked true it gets false.
			m_DeleteButton.ColliderControl(m_UserCardData.m_locked == false && InputCollider);
		}
		if (m_OKButton != null)
		{
			m_OKButton.ColliderControl(InputCollider);
		}

		if (m_PopupWindow != null)
		{
			m_PopupWindow.ColliderControl(InputCollider);
		}
		if (m_ErrorPopupWindow != null)
		{
			m_ErrorPopupWindow.ColliderControl(InputCollider);
		}

		// The save-flow popups are included so that enabling or disabling the scene also reaches
		// an open lock or release dialog.
		if (m_SaveStatusAndErrorPopupForLock != null)
            m_SaveStatusAndErrorPopupForLock.ColliderControl(InputCollider);

		if (m_SaveStatusAndErrorPopupForRelease != null)
            m_SaveStatusAndErrorPopupForRelease.ColliderControl(InputCollider);
	}

	//=========================================================================
	/**
	 * Dispose
	 * 全リソースを開放する
	 */
	public override void Dispose()
	{
		// Every element is disposed and its field nulled, so a second Dispose does nothing and the
		// null checks in IsLoading and Update treat the elements as gone.
		if(m_SaveStatusAndErrorPopupForRelease != null){
			m_SaveStatusAndErrorPopupForRelease.Dispose();
			m_SaveStatusAndErrorPopupForRelease = null;
		}
		
		if(m_SaveStatusAndErrorPopupForLock != null){
			m_SaveStatusAndErrorPopupForLock.Dispose();
			m_SaveStatusAndErrorPopupForLock = null;
		}

		if (m_Card != null)
		{
			// The card sprites take an argument to Dispose; this scene passes null.
			m_Card.Dispose(null);
			m_Card = null;
		}
		if (m_FullSizeCard != null)
		{
			m_FullSizeCard.Dispose(null);
			m_FullSizeCard = null;
		}
		if (m_DetailButton != null)
		{
			m_DetailButton.Dispose();
			m_DetailButton = null;
		}
		if (m_FrameBase != null)
		{
			m_FrameBase.Dispose();
			m_FrameBase = null;
		}
		if (m_NameBase != null)
		{
			m_NameBase.Dispose();
			m_NameBase = null;
		}
		if (m_NameText != null)
		{
			m_NameText.Dispose();
			m_NameText = null;
		}
		if (m_SpecialCostumeIcon != null)
		{
			m_SpecialCostumeIcon.Dispose();
			m_SpecialCostumeIcon = null;
		}
		if (m_LevelLabel != null)
		{
			m_LevelLabel.Dispose();
			m_LevelLabel = null;
		}
		if (m_LevelNumber != null)
		{
			m_LevelNumber.Dispose();
			m_LevelNumber = null;
		}
		if (m_LevelGauge != null)
		{
			m_LevelGauge.Dispose();
			m_LevelGauge = null;
		}
		if (m_LevelGaugeBase != null)
		{
			m_LevelGaugeBase.Dispose();
			m_LevelGaugeBase = null;
		}
		if (m_LevelUntilLabel != null)
		{
			m_LevelUntilLabel.Dispose();
			m_LevelUntilLabel = null;
		}
		if (m_LevelUntilNumber != null)
		{
			m_LevelUntilNumber.Dispose();
			m_LevelUntilNumber = null;
		}
		if (m_TrustLabel != null)
		{
			m_TrustLabel.Dispose();
			m_TrustLabel = null;
		}
		if (m_TrustGauge != null)
		{
			m_TrustGauge.Dispose();
			m_TrustGauge = null;
		}
		if (m_TrustGaugeBase != null)
		{
			m_TrustGaugeBase.Dispose();
			m_TrustGaugeBase = null;
		}
		if (m_TrustMaxLabel != null)
		{
			m_TrustMaxLabel.Dispose();
			m_TrustMaxLabel = null;
		}
		if (m_TrustNumber != null)
		{
			m_TrustNumber.Dispose();
			m_TrustNumber = null;
		}
		if (m_StaminaAttribute != null)
		{
			m_StaminaAttribute.Dispose();
			m_StaminaAttribute = null;
		}
		if (m_Attribute1 != null)
		{
			m_Attribute1.Dispose();
			m_Attribute1 = null;
		}
		if (m_Attribute2 != null)
		{
			m_Attribute2.Dispose();
			m_Attribute2 = null;
		}
		if (m_Attribute3 != null)
		{
			m_Attribute3.Dispose();
			m_Attribute3 = null;
		}
		if (m_CenterSkill != null)
		{
			m_CenterSkill.Dispose();
			m_CenterSkill = null;
		}
		if (m_NormalSkill != null)
		{
			m_NormalSkill.Dispose();
			m_NormalSkill = null;
		}
		if (m_CommentBase != null)
		{
			m_CommentBase.Dispose();
			m_CommentBase = null;
		}
		if (m_CommentText != null)
		{
			m_CommentText.Dispose();
			m_CommentText = null;
		}
		if (m_LockButton != null)
		{
			m_LockButton.Dispose();
			m_LockButton = null;
		}
		if (m_DeleteButton != null)
		{
			m_DeleteButton.Dispose();
			m_DeleteButton = null;
		}
		if (m_OKButton != null)
		{
			m_OKButton.Dispose();
			m_OKButton = null;
		}
		if (m_PopupWindow != null)
		{
			m_PopupWindow.Dispose();
			m_PopupWindow = null;
		}
		if (m_ErrorPopupWindow != null)
		{
			m_ErrorPopupWindow.Dispose();
			m_ErrorPopupWindow = null;
		}
	}

	//=========================================================================
	/**
	 *
	 * 初期化
	 */
	public override void Initialize()
	{
		//BGM再生
		PlayBGM(GameStatus.SystemSoundID.BGM3_Home);
		//カードのレイヤー
		int cardLayer = 0;
		//カードの生成
		m_Card		= new CCardSprite(m_UserCardData, GameStatus.CardImageType.Default, DEFAULT_CARD_POS, cardLayer + 4, defaultCardScale, null, null, null, GetGameObjectFactory());
		//返却データが増えるためFullSize画像も重複チェック対象から除外する		
		string fileName = m_UserCardData.getCardFile(GameStatus.CardImageType.FullSize);
		//インストールしていない画像を参照すると、SpriteLoaderのStackOverFlowBugが再発するため、インストール済みかも調べる		
		if(AssetBundleUtil.FileIO.isFile(AssetPath.getAbsolutePath(fileName, AssetPath.Type.Card, AssetPath.FileType.Asset))){            
        	// The full-size sprite exists only when its asset file is installed; otherwise
        	// m_FullSizeCard stays null and the magnify animation scales m_Card instead.
        	m_FullSizeCard	= new CCardSprite(m_UserCardData, GameStatus.CardImageType.FullSize, new Vector2(960, 540), cardLayer + 5, 1f, null, null, null, GetGameObjectFactory());
			// It starts fully transparent and UpdateCardMagnification fades it in with the same
			// rate that drives its scale.
			m_FullSizeCard.SetAlpha(0f);
		}
		//レイヤー1~5まで使用
		//詳細ボタン
		m_DetailButton	= CreateUISprite("ms_btn_detail",					(string)"DetailButton",		new Vector2(89, 983),			cardLayer + 5);
		//フレーム台座
		m_FrameBase		= CreateUISprite("common_img_flame2_base",			(string)"FrameBase",		new Vector2(1280, 330),			cardLayer);
									// The frame is a 9-slice sprite stretched to 1148 by 468, so
									// one image covers the whole info panel.
									m_FrameBase.Set9Slice(new Vector2(1148, 468));
		//カード名台座は
		m_NameBase		= CreateUISprite("common_img_title_base",			(string)"NameBase",			new Vector2(1280, 105),			cardLayer + 1);
									m_NameBase.Set9Slice(new Vector2(870, 60));
		//カード名
		m_NameText		= CreateTextSprite((string)"NameText",							new Vector2(878, 105),			cardLayer + 2, 30, new Vector2(810, 60));
															m_NameText.SetText(m_UserCardData.getCardTitleText());
		//特別衣装アイコン
		if(m_UserCardData.isSpecialCostume())
			m_SpecialCostumeIcon = CreateUISprite("memory_icon_specialdress",(string)"SpecialCostumeIcon",	new Vector2(1700, 105),			cardLayer + 2);
		//Lvラベル
		m_LevelLabel	= CreateUISprite("memory_img_lv",					(string)"LevelLabel",		new Vector2(759, 187),			cardLayer + 1);
		//Lv数値
		m_LevelNumber	= GetGameObjectFactory().CreateNumberSprite			(new Vector2(797, 183),										cardLayer + 1, CNumberSprite.ECGType.MEMORY_NUM_LV, Color.white, 3);
											m_LevelNumber.SetNumber(m_UserCardData.m_lv);
		//Lvゲージの台座
		m_LevelGaugeBase= CreateUISprite("memory_gauge_base_lv",			(string)"LevelGaugeBase",	new Vector2(1083, 180),			cardLayer + 1);
									m_LevelGaugeBase.Set9Slice(new Vector2(364, 54));
									// The level gauge is parented under this masked base at the
									// next steps, so the fill is drawn inside the base.
									m_LevelGaugeBase.SetUseMask(true);
		//Lvゲージ
		float expRate = 1;
		// expRate is the fraction of the bar to fill, exp divided by needed exp; when needed exp
		// is 0 or less it stays 1 and the bar shows full. Example: exp 91 of 364 needed gives
		// 0.25, a fill 91 units wide.
		if(m_UserCardData.getNeedExp() > 0)
			expRate = (float)m_UserCardData.getExp() / (float)m_UserCardData.getNeedExp();
		m_LevelGauge	= CreateUISprite("memory_gauge_lv",					(string)"LevelGauge",		new Vector2(901, 180),			cardLayer + 2);
									// The left-centre pivot makes the fill grow from its left
									// edge; x 901 is the base centre 1083 minus half the 364
									// width, so the fill starts at the base's left edge.
									m_LevelGauge.SetPivot(new Vector2(0, 0.5f));
									m_LevelGauge.Set9Slice(new Vector2(364f * expRate, 54));
									// SetParent with false, as with the trust gauge below, keeps
									// the gauge inside the masked base.
									m_LevelGauge.SetParent(m_LevelGaugeBase, false);
		// The "until next level" label and number are only built when more exp is needed, so they
		// can be null and every later use checks for that.
		if(m_UserCardData.getNeedExp() > 0){
			//腹具合ラベル
			m_LevelUntilLabel = new CSprite(
					GetGameObjectFactory().Create(EAssetGroup.S1700,"memory_img_untill"),
					"LevelUntilLabel",Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(983, 180), cardLayer + 2);
			//次のレベルまで何匹必要か数値
			m_LevelUntilNumber = GetGameObjectFactory().CreateNumberSprite(new Vector2(1083, 180), cardLayer + 2, CNumberSprite.ECGType.MEMORY_NUM_LV, Color.white, 5);
										m_LevelUntilNumber.SetNumber(m_UserCardData.getNextExp());
		}
		//絆ラベル
		m_TrustLabel	= CreateUISprite("memory_img_trust",				(string)"TrustLabel",		new Vector2(1387, 180),			cardLayer + 1);
		//絆ゲージ台座
		m_TrustGaugeBase= CreateUISprite("memory_gauge_base_trust",			(string)"TrustGaugeBase",	new Vector2(1644, 180),			cardLayer + 1);
									m_TrustGaugeBase.Set9Slice(new Vector2(364, 54));
									m_TrustGaugeBase.SetUseMask(true);
		//絆ゲージ
		m_TrustGauge= CreateUISprite("memory_gauge_trust",					(string)"TrustGauge",		new Vector2(1462, 180),			cardLayer + 2);
									m_TrustGauge.SetPivot(new Vector2(0f, 0.5f));
															// The trust fill width is 364 times friendly over
															// its limit, with the same left-pivot trick as the
															// level gauge (1644 minus 182 gives 1462). Example:
															// 50 of 200 gives a 91-unit fill.
															m_TrustGauge.Set9Slice(new Vector2((364f * ((float)m_UserCardData.getFriendly() / (float)m_UserCardData.getLimitFriendly())), 54));
															m_TrustGauge.SetParent(m_TrustGaugeBase, false);
		// Exactly one of m_TrustMaxLabel and m_TrustNumber is created, depending on whether trust
		// has reached its limit; the other stays null.
		if(m_UserCardData.getFriendly() == m_UserCardData.getLimitFriendly()){
			//絆MAX
			m_TrustMaxLabel = CreateUISprite("memory_img_trust_max",		(string)"TrustMaxLabel",	new Vector2(1644, 180),			cardLayer + 3);
		}else{
			//絆
			m_TrustNumber	= GetGameObjectFactory().CreateNumberSprite		(new Vector2(1644, 180),									cardLayer + 3, CNumberSprite.ECGType.MEMORY_NUM_TRUST, Color.white, 5);
									m_TrustNumber.SetCenterJustified(true);
									m_TrustNumber.SetNumber(m_UserCardData.getFriendly());
		}
		//ステータス
		m_StaminaAttribute	= new CMemoryAttributeView("memory_img_stamina",	new Vector2( 789, 250), cardLayer + 1, GetGameObjectFactory());
		m_Attribute1		= new CMemoryAttributeView("memory_img_property1",	new Vector2(1056, 250), cardLayer + 1, GetGameObjectFactory());
		m_Attribute2		= new CMemoryAttributeView("memory_img_property2",	new Vector2(1338, 250), cardLayer + 1, GetGameObjectFactory());
		m_Attribute3		= new CMemoryAttributeView("memory_img_property3",	new Vector2(1621, 250), cardLayer + 1, GetGameObjectFactory());
		m_StaminaAttribute.SetNumber(m_UserCardData.getLife());
		m_Attribute1.SetNumber(m_UserCardData.getAttr1());
		m_Attribute2.SetNumber(m_UserCardData.getAttr2());
		m_Attribute3.SetNumber(m_UserCardData.getAttr3());

		// Each skill panel gets the skill's name and help text from the card data.
		m_CenterSkill = new CCardDetailSkill("memory_img_centerskill", m_UserCardData.getCenterSkillName(), m_UserCardData.getCenterSkillHelp(), new Vector2(1052, 312), cardLayer,  GetGameObjectFactory());
		m_NormalSkill = new CCardDetailSkill("memory_img_normalskill", m_UserCardData.getNormalSkillName(), m_UserCardData.getNormalSkillHelp(), new Vector2(1052, 450), cardLayer,  GetGameObjectFactory());
		//Commentのフキダシ
		m_CommentBase	= CreateUISprite("memory_img_balloon",				(string)"CommentBase",		new Vector2(1261, 627),			cardLayer);
									m_CommentBase.Set9Slice(new Vector2(1186, 108));
		//Comment
		m_CommentText	= GetGameObjectFactory().CreateTextSprite	((string)"CommentText",					    new Vector2(733, 627),				cardLayer + 1, 30, new Vector2(1120, 107));
								m_CommentText.SetColor(Color.black);
								m_CommentText.SetText(m_UserCardData.getSerifText());
		//Lockボタン
		m_LockButton	= new CToggleButton(GetGameObjectFactory().Create(EAssetGroup.S1700,"common_btn_lock_on"),
							   		GetGameObjectFactory().Create(EAssetGroup.S1700,"common_btn_lock_off"),
							   		"LockButton", Anchor.TopLeft, new Vector2(848, 756), cardLayer);
		m_LockButton.SetOn	(m_UserCardData.m_locked);
		//Deleteボタン
		m_DeleteButton	= CreateUISprite("memory_btn_delete",				(string)"DeleteButton",		new Vector2(1242, 756),			cardLayer);
		//ロック中カードは壊せないのでAlphaを落とす
		if(m_UserCardData.m_locked == true)
			m_DeleteButton.SetAlpha(0.5f);
		//OKボタン
		m_OKButton		= CreateUISprite("common_btn_ok",					(string)"OKButton",		new Vector2(1666, 756),					cardLayer);
		// Composite elements that own several sprites are hooked up with SetSpriteObserver, while
		// single sprites are added directly; optional ones are added only when they were created.
		m_Card.								 SetSpriteObserver(m_SpriteObserver);
		if (m_FullSizeCard != null)
		{
			m_FullSizeCard.					 SetSpriteObserver(m_SpriteObserver);
		}
		m_SpriteObserver.Add(m_DetailButton);
		m_SpriteObserver.Add(m_FrameBase);
		m_SpriteObserver.Add(m_NameBase);
		m_SpriteObserver.Add(m_NameText);
		if(m_SpecialCostumeIcon != null) m_SpriteObserver.Add(m_SpecialCostumeIcon);
		m_SpriteObserver.Add(m_LevelLabel);
		m_SpriteObserver.Add(m_LevelNumber);
		m_SpriteObserver.Add(m_LevelGaugeBase);
		if(m_LevelUntilLabel != null) m_SpriteObserver.Add(m_LevelUntilLabel);
		if(m_LevelUntilNumber != null) m_SpriteObserver.Add(m_LevelUntilNumber);
		m_SpriteObserver.Add(m_TrustGauge);
		m_SpriteObserver.Add(m_LevelGauge);
		m_SpriteObserver.Add(m_TrustLabel);
		m_SpriteObserver.Add(m_TrustGaugeBase);
		if(m_TrustMaxLabel != null) m_SpriteObserver.Add(m_TrustMaxLabel);
		if(m_TrustNumber != null) m_SpriteObserver.Add(m_TrustNumber);
		m_StaminaAttribute.					 SetSpriteObserver(m_SpriteObserver);
		m_Attribute1.						 SetSpriteObserver(m_SpriteObserver);
		m_Attribute2.						 SetSpriteObserver(m_SpriteObserver);
		m_Attribute3.						 SetSpriteObserver(m_SpriteObserver);
		m_CenterSkill.						 SetSpriteObserver(m_SpriteObserver);
		m_NormalSkill.						 SetSpriteObserver(m_SpriteObserver);
		m_SpriteObserver.Add(m_CommentBase);
		m_SpriteObserver.Add(m_CommentText);
		m_LockButton.						 SetSpriteObserver(m_SpriteObserver);
		m_SpriteObserver.Add(m_DeleteButton);
		m_SpriteObserver.Add(m_OKButton);
		// SetBase comes after every element is registered so the base position and depth reach all
		// of them.
		m_SpriteObserver.			SetBase(m_BasePos,m_BaseZ);
		m_GameSceneManager.SetNextTitleText(GameStatus.TextID.MemoryDetail);
	}

	//=========================================================================
	/**
	 *
	 * IsLoading
	 * ロード中ならtrue
	 * このシーン内でロードが終わるものがあり、
	 * ロードが終わりそうになったらfalseを返すならここで処理する
	 * 失敗しても終わる用の判定は各ローダ側で処理してね
	 * 	 */
	public override bool IsLoading()
	{
		// Loading lasts until both card sprites have finished; the full-size sprite counts only
		// when it was created.
		if (m_Card != null && m_Card.IsLoading())
		{
			return true;
		}
		if (m_FullSizeCard != null && m_FullSizeCard.IsLoading())
		{
			return true;
		}
        return false;
    }

	//=========================================================================
	/**
	 *
	 * 更新
	 */
	public override void Update()
	{
		// Loading advances every frame, even while the scene is inactive or its colliders are off.
		if (m_Card != null)
			m_Card.UpdateLoading();
		if (m_FullSizeCard != null)
			m_FullSizeCard.UpdateLoading();

		// Input is only handled while the scene is active and its colliders are enabled.
		if(m_Active == true && m_Collider)
		{
			Event();
		}
	}

	//=========================================================================
	/**
	 * Event
	 * 各ボタンなどを管理する
	 */
	private void Event()
	{
		//ポップアップウィンドウ処理、最重要
		if (m_PopupWindow != null)
		{
			// The popup and save-flow branches come first and return, so buttons underneath never
			// react while a dialog or save is in progress.
			DoPopupWindow();
			return;
		}

		//エラーポップアップウィンドウ処理、最重要
		if (m_ErrorPopupWindow != null)
		{
			DoErrorPopupWindow();
			return;
		}

		//ロック処理
		if(m_SaveStatusAndErrorPopupForLock != null)
		{
			UpdateSaveStatusForLock();
			return;
		}

		//リリース処理
		if(m_SaveStatusAndErrorPopupForRelease != null)
		{
			UpdateSaveStatusForRelease();
			return;
		}

		//OKボタンが押されたら戻る
		if(m_OKButton.IsTapped())
		{
			PlayTapSE();
			ReturnPrevGameScene();
		}
		
		// UpdateDetail runs every frame that reaches this point, stepping the magnify, detail and
		// reduce states.
		UpdateDetail();
		//カード拡大ボタンが押されたら拡大状態へ移行
		if(m_DetailButton.IsTapped())
		{
			PlayTapSE();
			// Starting magnification disables the other buttons at once; UpdateCardMagnification
			// disables them again when it finishes.
			m_CardDetailMode = Scene.CardDetailMode.MAGNIFICATION;
			//ボタンのタッチを無効にする
			m_OKButton.ColliderControl(false);
			m_DeleteButton.ColliderControl(false);
			m_LockButton.ColliderControl(false);
		}
		//Lockボタンが押下された場合
		if(m_LockButton.IsTapped()){
			PlayTapSE();
			// Lock toggling has no confirmation step; the save flow starts straight away.
			BeginSaveStatusForLock();
		}
		//Deleteボタンが押下された場合、売却確認のダイアログを表示し、確認を促す。
		if(m_DeleteButton.IsTapped()){
			PlayTapSE();
			string errMsg;
			// isSale returns whether the card may be released and, when it may not, a message that
			// goes into the error popup.
			if(m_UserCardData.isSale(out errMsg))
				OpenPopupWindow("移籍","移籍します。<br>よろしいですか？");
			else
				OpenErrorPopupWindow(errMsg);
		}
	}

/**
 * 遷移元の画面に戻る
 */
private void ReturnPrevGameScene(){
	// The stored name of the previous scene selects which scene to rebuild, passing back the
	// scroll position, page index or selections it needs to restore its view. A name not listed
	// here starts no transition.
	switch(m_ReturnGameSceneName){
		// ホーム画面「ぜんぶみる」   
		case "S1721":
			m_GameSceneManager.BeginTransition(new S1721(m_GameSceneManager, m_CardListScrollX), ESceneTransitionType.SLIDERIGHT);
			break;
		// 編集画面「ぜんぶみる」 
		case "S1723":
			m_GameSceneManager.BeginTransition(new S1723(m_GameSceneManager, m_SourceUserCardData, m_SelectedCardList, m_CardListScrollX), ESceneTransitionType.SLIDERIGHT);
			break;
		// マイカード画面「ぜんぶみる」   
		case "S1731":
			m_GameSceneManager.BeginTransition(new S1731(m_GameSceneManager, m_CardListScrollX), ESceneTransitionType.SLIDERIGHT);
			break;
		// イベント編集画面「ぜんぶみる」
		case "S1733":
			m_GameSceneManager.BeginTransition(new S1733(m_GameSceneManager, m_SourceUserCardData, m_SelectedUserCardData, m_CardListScrollX), ESceneTransitionType.SLIDERIGHT);
			break;
		// ログインボーナス３回目以降のフリー選択画面
		case "S1761":
			m_GameSceneManager.BeginTransition(new S1761(m_GameSceneManager, m_CardListScrollX), ESceneTransitionType.SLIDERIGHT);
			break;
		// ガチャ選択画面
		case "S1781":
			m_GameSceneManager.BeginTransition(new S1781(m_GameSceneManager, m_PageIndexToReturn), ESceneTransitionType.SLIDERIGHT);
			break;
		// ガチャ結果画面
		case "S1782":
			m_GameSceneManager.BeginTransition(new S1782(m_GameSceneManager, m_SourceUserCardData, m_SelectedUserCardData, m_PageIndexToReturn, m_TappedCardIndex, m_CardListScrollX), ESceneTransitionType.SLIDERIGHT);
			break;
	}
}

	//=========================================================================
	/**
	 * 移籍確認のポップアップウィンドウを開く
	 */
	private void OpenPopupWindow(string Title, string Description)
	{
		// Only one confirmation popup may be open; a second request is ignored.
		if (m_PopupWindow != null)
		{
			return;
		}

	  	m_PopupWindow = new CPopupWindow(100, Title, Description, GetGameObjectFactory(), CPopupMode.YES_NO,"はい", "いいえ");
		//各ボタンのコライダーを触れなくする
		ColliderControlMain(false);
		// The scene manager's UI set is disabled too, so shared menu elements cannot be tapped
		// while the popup is open.
		m_GameSceneManager.ColliderControlUISet(false);
		//ポップアップウィンドウのコライダーを触れるようにする
		m_PopupWindow.ColliderControl(true);
	}

	//=========================================================================
	/**
	 *
	 * 移籍確認ポップアップウィンドウの処理
	 */
	private void DoPopupWindow()
	{
		// The popup receives this frame's input before its buttons are checked.
		m_PopupWindow.Update(m_GameSceneManager.GetInputState());

		//はい
		if (m_PopupWindow.IsTappedOKButton())
		{
			PlayTapSE();
			// The popup is disposed before the release save begins; colliders are not restored
			// here because BeginSaveStatusForRelease keeps them off.
			m_PopupWindow.Dispose();
			m_PopupWindow = null;
			//カード売却処理に入る
			BeginSaveStatusForRelease();
			return;
		}

		//キャンセル
		if (m_PopupWindow.IsTappedCancelButton())
		{
			PlaySE(GameStatus.SystemSoundID.SE_Back);
			// On cancel, colliders are restored before the popup is dropped, returning the screen
			// to normal input.
			ColliderControlMain(true);
			m_GameSceneManager.ColliderControlUISet(true);
			m_PopupWindow.Dispose();
			m_PopupWindow = null;
			return;
		}
	}

	/// <summary>
	///移籍不可のエラー時に表示するポップアップのオープン
	/// </summary>
	/// <param name="ErrorMessage">エラーメッセージ</param>
	private void OpenErrorPopupWindow(string ErrorMessage)
	{
		// Closing first drops any earlier error popup; that also re-enables colliders, which the
		// next lines switch off again for the new popup.
		CloseErrorPopupWindow();

		// POPUPの作成
		m_ErrorPopupWindow = new CPopupWindow(
				270, 
				"エラー",
				ErrorMessage,
				GetGameObjectFactory(), 
				CPopupMode.OK,
				"ＯＫ", "いいえ");

		ColliderControlMain(false);
		m_GameSceneManager.ColliderControlUISet(false);
		m_ErrorPopupWindow.ColliderControl(true);
	}

	/// <summary>
	/// エラーポップアップの後処理
	/// </summary>
	private void DoErrorPopupWindow()
	{
		// The null guard lets the method be called when no error popup is open.
		if (m_ErrorPopupWindow == null)
		{
			return;
		}

		m_ErrorPopupWindow.Update(m_GameSceneManager.GetInputState());

		//OK押下で消去。
		if (m_ErrorPopupWindow.IsTappedOKButton())
		{
			PlayTapSE();
			CloseErrorPopupWindow();
			return;
		}
	}

	/// <summary>
	/// エラーPOPUPを閉じる
	/// </summary>
	private void CloseErrorPopupWindow()
	{
		if (m_ErrorPopupWindow != null)
		{
			m_ErrorPopupWindow.Dispose();
			m_ErrorPopupWindow = null;
		}
		
		// Colliders are re-enabled even when no popup existed, and ColliderControlMain keeps the
		// delete button off for a locked card.
		ColliderControlMain(true);
		m_GameSceneManager.ColliderControlUISet(true);
	}

	/// <summary>
	/// カードロック保存処理開始
	/// </summary>
	private void BeginSaveStatusForLock()
	{
		// A leftover lock flow is discarded before a new one starts. SetupInit with the current
		// card data, then Start, launches the save, and the popup wrapper polls it from then on.
		CloseSaveStatusForLock();
		m_SaveStatusAndErrorPopupForLock
			= new CSaveStatusAndErrorPopup<SaveStatus_CardLockChange>(
				SaveStatus_CardLockChange.SetupInit(m_UserCardData).Start() as SaveStatus_CardLockChange, GetGameObjectFactory());

		ColliderControlMain(false);
		m_GameSceneManager.ColliderControlUISet(false);
	}

	/// <summary>
	/// カードロック保存処理
	/// </summary>
	private void UpdateSaveStatusForLock()
	{
		// The wrapper's Update returns a status each frame, and the scene reacts to it.
		switch (m_SaveStatusAndErrorPopupForLock.Update(m_GameSceneManager.GetInputState()))
        {
            case ESaveStatusAndErrorPopupStatus.UPDATING:
            	break;
            	
        	// On success the button is toggled locally to match the saved state, and the delete
        	// button's alpha and collider follow it.
        	case ESaveStatusAndErrorPopupStatus.SUCCEEDED:
        		CloseSaveStatusForLock();
				m_LockButton.Toggle();
				m_DeleteButton.SetAlpha(m_LockButton.IsOn() ? 0.5f : 1f);
				m_DeleteButton.ColliderControl(m_LockButton.IsOn() ? false : true);
				
				// The card data is re-read from the global card list by id, so m_locked reflects
				// the saved change before ColliderControlMain reads it two lines below.
				m_UserCardData = GameData.inst.m_userCardList.GetCardData(m_UserCardData.m_id);
				
				ColliderControlMain(true);
				m_GameSceneManager.ColliderControlUISet(true);     
            	break;
            	
        	// When the wrapper opens its own popup, everything else is disabled and only that
        	// popup is made touchable.
        	case ESaveStatusAndErrorPopupStatus.OPENPOPUP:
				ColliderControlMain(false);
				m_GameSceneManager.ColliderControlUISet(false);
                m_SaveStatusAndErrorPopupForLock.ColliderControl(true);
            	break;
            	
        	case ESaveStatusAndErrorPopupStatus.DOPOPUP:
            	break;

			// On cancel the flow is dropped and input restored; the lock button is not toggled.
			case ESaveStatusAndErrorPopupStatus.CANCEL:
				m_SaveStatusAndErrorPopupForLock.Dispose();
				m_SaveStatusAndErrorPopupForLock = null;
				
				ColliderControlMain(true);
				m_GameSceneManager.ColliderControlUISet(true);     
            	break;
            	 	
           // On reboot the flow is dropped and the scene moves to S1011 with a fade; colliders are
           // not restored because this scene is being replaced.
           case ESaveStatusAndErrorPopupStatus.REBOOT:
				m_SaveStatusAndErrorPopupForLock.Dispose();
				m_SaveStatusAndErrorPopupForLock = null;
				//タイトル画面から再起動する。ここではOFFLINE扱い
				m_GameSceneManager.BeginTransition(new Scene.S1011(m_GameSceneManager),
					ESceneTransitionType.FADEOUTIN);
				break;
        }
	}

    /// <summary>
    /// カードロック保存処理終了指示
    /// </summary>
    private void CloseSaveStatusForLock()
    {
        // Returns early when no lock flow is open, so it can be called unconditionally.
        if (m_SaveStatusAndErrorPopupForLock == null)
        {
            return;
        }

        m_SaveStatusAndErrorPopupForLock.Dispose();
        m_SaveStatusAndErrorPopupForLock = null;
    }

    /// <summary>
    /// カード売却保存処理開始
    /// </summary>
    private void BeginSaveStatusForRelease()
    {
        // Like the lock flow, any earlier release flow is discarded and a new save is started from
        // the current card data.
        CloseSaveStatusForRelease();
        m_SaveStatusAndErrorPopupForRelease = new CSaveStatusAndErrorPopup<SaveStatus_CardRelease>(
        	SaveStatus_CardRelease.SetupInit(m_UserCardData).Start() as SaveStatus_CardRelease,
            GetGameObjectFactory());

		ColliderControlMain(false);
		m_GameSceneManager.ColliderControlUISet(false);
    }

    /// <summary>
    /// カード売却保存処理
    /// </summary>
    private void UpdateSaveStatusForRelease()
    {
        switch (m_SaveStatusAndErrorPopupForRelease.Update(m_GameSceneManager.GetInputState()))
        {
            case ESaveStatusAndErrorPopupStatus.UPDATING:
                break;

            // After a successful release the scene returns to the previous screen, which is
            // rebuilt with its stored state.
            case ESaveStatusAndErrorPopupStatus.SUCCEEDED:
                CloseSaveStatusForRelease();
                
                ColliderControlMain(true);
                m_GameSceneManager.ColliderControlUISet(true);
                //前の画面に戻る
                ReturnPrevGameScene();
                break;

            // Same handling as the lock flow: only the wrapper's popup stays touchable.
            case ESaveStatusAndErrorPopupStatus.OPENPOPUP:
                ColliderControlMain(false);
                m_GameSceneManager.ColliderControlUISet(false);
                m_SaveStatusAndErrorPopupForRelease.ColliderControl(true);
                break;

            case ESaveStatusAndErrorPopupStatus.DOPOPUP:
                break;

            // Cancelling leaves the card in place and restores normal input.
            case ESaveStatusAndErrorPopupStatus.CANCEL:
                m_SaveStatusAndErrorPopupForRelease.Dispose();
                m_SaveStatusAndErrorPopupForRelease = null;
                
                ColliderControlMain(true);
                m_GameSceneManager.ColliderControlUISet(true);
                break;

            // A reboot status leaves this scene for S1011 without restoring input.
            case ESaveStatusAndErrorPopupStatus.REBOOT:
                m_SaveStatusAndErrorPopupForRelease.Dispose();
                m_SaveStatusAndErrorPopupForRelease = null;
                //タイトル画面から再起動する。ここではOFFLINE扱い
                m_GameSceneManager.BeginTransition(new Scene.S1011(m_GameSceneManager),
                    ESceneTransitionType.FADEOUTIN);
                break;
        }
    }

    /// <summary>
    /// カード売却保存処理終了指示
    /// </summary>
    private void CloseSaveStatusForRelease()
    {
        // Returns early when no release flow is open.
        if (m_SaveStatusAndErrorPopupForRelease == null)
        {
            return;
        }

        m_SaveStatusAndErrorPopupForRelease.Dispose();
        m_SaveStatusAndErrorPopupForRelease = null;
    }

	//=========================================================================
	/**
	 *
	 * 詳細イメージを表示するか判定する
	 * 各ボタンが押されたときだけ対象＋自分自身内で処理する
	 * 他対象に処理に変化は与えない
	 */
	private void UpdateDetail()
	{
		//カード画像を拡大しているモード⇒拡大しきる
		switch(m_CardDetailMode)
		{
			// MAGNIFICATION and REDUCTION each run a 0.5-second animation; DETAIL waits for input;
			// NONE does nothing.
			case Scene.CardDetailMode.MAGNIFICATION:
				UpdateCardMagnification(0.5f);
				break;

			case Scene.CardDetailMode.DETAIL:
				//拡大中は背景タッチも有効にする
				if(Mouse.Status == MouseStatus.Down)
				{
					// In DETAIL any mouse press anywhere starts the reduction.
					m_CardDetailMode = Scene.CardDetailMode.REDUCTION;
				}
				break;

			case Scene.CardDetailMode.REDUCTION:
				UpdateCardReduction(0.5f);
				break;
		}
	}

	//トランジションを開始する
	private void UpdateCardMagnification(float TransTotalTime)
	{
		// rate runs from 0 to 1 over the animation. The end check comes before the time is added,
		// so the finish happens on the frame after the timer reaches its total. Example: at about
		// 0.016 s per frame, after 16 frames the timer is 0.256 and rate 0.512; once it is clamped
		// to 0.5, the next frame sets DETAIL and rate 1.
		float rate;
		//遷移時間が終了した場合
		if(TransTotalTime <= m_CardDetailTransTime)
		{
			// Resetting the timer here lets the reduction start from 0.
			m_CardDetailMode = CardDetailMode.DETAIL;
			m_CardDetailTransTime = 0;
			//ボタンのタッチを無効にする
			m_OKButton.ColliderControl(false);
			m_DeleteButton.ColliderControl(false);
			m_LockButton.ColliderControl(false);
			rate = 1.0f;
		}
		//遷移時間内は遷移時間を加算
		else
		{
			UpdateCardTransTime(TransTotalTime);
			rate = m_CardDetailTransTime / TransTotalTime;
		}

		//DETAILボタンを逃がす
		m_DetailButton.SetPos(Vector2.Lerp(detailDefaultPos, DETAIL_MOVE_POS,rate));

		// ホーム画面に遷移するための矢印を移動させます。
		this.UpdateTransitionHomeMenu( rate );

		//ロード中orロード失敗時
		if(m_FullSizeCard == null)
		{
			//通常の拡大を行う
			UpdateCardTrans(rate);
		}
		//読込成功時
		else
		{
			//初回
			if(m_FullSizeScale == 0.0f)
			{
				//標準サイズに合わせた拡大率を求める
				Vector2 sizeDelta = m_FullSizeCard.GetSizeDelta();
				// The fit scale is the smaller of the width and height ratios, so the whole image
				// fits the view. Example: a view of 1920 by 1080 and an image of 2048 by 1536 give
				// 0.9375 and 0.703, so 0.703 is used. A value of 0 means it has not been computed
				// yet.
				m_FullSizeScale = GetViewSize().x / sizeDelta.x;
				float tmpSide = GetViewSize().y / sizeDelta.y;
				if(tmpSide < m_FullSizeScale)
				{
					m_FullSizeScale = tmpSide;
				}
			}
			//状態に合わせて拡大率を変更する
			m_FullSizeCard.SetScale(rate * m_FullSizeScale);
			// Scale and alpha both follow rate, so the image grows and fades in together.
			m_FullSizeCard.SetAlpha(rate);
		}
	}

	//トランジションを開始する
	private void UpdateCardReduction(float TransTotalTime)
	{
		float rate;
		//遷移時間が終了した場合
		if(TransTotalTime <= m_CardDetailTransTime)
		{
			// At the end of the reduction the state returns to NONE and the timer resets for the
			// next magnification.
			m_CardDetailMode = CardDetailMode.NONE;
			m_CardDetailTransTime = 0;
			//ボタンを戻す
			m_OKButton.ColliderControl(true);
			// Delete becomes touchable again only for an unlocked card.
			m_DeleteButton.ColliderControl(m_UserCardData.m_locked == false);
			m_LockButton.ColliderControl(true);
			rate = 1.0f;
		}
		//遷移時間内は遷移時間を加算
		else
		{
			UpdateCardTransTime(TransTotalTime);
			rate = m_CardDetailTransTime / TransTotalTime;
		}

		//画面外に行った拡大ボタンを戻す
		m_DetailButton.SetPos(Vector2.Lerp(DETAIL_MOVE_POS, detailDefaultPos, rate));

		// ホーム画面に遷移するための矢印を移動させます。
		this.UpdateTransitionHomeMenu( 1.0f - rate );

		//ロード中orロード失敗時
		if(m_FullSizeCard == null)
		{
			//通常の拡大を行う
			UpdateCardTrans(1 - rate);
		}
		//読込成功時
		else
		{
			//状態に合わせて拡大率を変更する
			m_FullSizeCard.SetScale((1 - rate) * m_FullSizeScale);
			// Scale and alpha fall to 0 together, leaving the full-size image invisible again for
			// the next magnification.
			m_FullSizeCard.SetAlpha(1 - rate);
		}
	}

	/**
	 * 詳細表示ジュエルの表示切り替えトランジション時間を経過させる
	 */
	private void UpdateCardTransTime(float TransTotalTime)
	{
		// The timer adds the frame's time and is clamped to the total, so rate never goes above 1.
		m_CardDetailTransTime += Time.deltaTime;
		m_CardDetailTransTime = Mathf.Min(m_CardDetailTransTime, TransTotalTime);
	}

	/**
	 * トランジションを進める
	 */
	private void UpdateCardTrans(float Rate)
	{
		//拡大
		m_Card.SetScale(Mathf.Lerp(defaultCardScale, GetMaxScale(), Rate));
		//回転
		m_Card.SetEulerAngles(Vector3.Lerp(Vector3.zero, new Vector3(0, 0, -90), Rate));
		//座標
		m_Card.SetPos(Vector2.Lerp(DEFAULT_CARD_POS, DETAIL_CARD_POS, Rate));
	}

	/// <summary>
	/// The maximum scale makes the card's width 1080 units, which is its height on screen after the
	/// -90 degree turn. Example: a card 540 wide gives 2.0.
	/// </summary>
	private float GetMaxScale()
	{
		return 1080f / m_Card.GetSizeDelta().x;
	}
	
	/// <summary>
	/// As rate goes from 0 to 1, the home menu slides by 400 on y and the title bar by -200,
	/// clearing room for the enlarged card.
	/// </summary>
	private void UpdateTransitionHomeMenu( float rate )
	{
		// ホームメニューの座標を変えます。
		m_GameSceneManager.GetHomeUISet().GetHomeMenu().SetBasePos( Vector2.Lerp( Vector2.zero, new Vector2( 0, 400 ), rate ) );
		
		// タイトルバーの座標を変えます。
		m_GameSceneManager.GetHomeUISet().GetTitleBar().SetBasePos( Vector2.Lerp( Vector2.zero, new Vector2( 0, -200 ), rate ) );
		
		// 座標を更新します。
		m_GameSceneManager.GetHomeUISet().GetHomeMenu().UpdatePos();
		// UpdatePos applies the new base positions; setting them alone does not move the elements.
		m_GameSceneManager.GetHomeUISet().GetTitleBar().UpdatePos();
	}
}
	}
}
