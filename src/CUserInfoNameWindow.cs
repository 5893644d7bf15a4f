/*
 * Builds the top panel of a user info screen: the name and its edit button, rank label and number,
 * EXP gauge, fan count, a divider, and a mask that holds a comment view and a parameter view. The
 * owner drives it through paired calls: ActiveControl and ColliderControl to show and enable it,
 * CheckInput before the IsTapped queries and ClearInput after them, UpdatePos after the shared
 * base moves, and SetScrollX to slide only the masked views. Dispose must come last, because the
 * other methods assume each element exists.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ユーザー情報：名前関連の表示View
/// </summary>
public class CUserInfoNameWindow
{
	/// <summary>
	/// 土台
	/// </summary>
	private CSprite m_Base;

	/// <summary>
	/// ユーザー名
	/// </summary>
	private CTextSprite m_Name;

	/// <summary>
	/// ユーザー名編集ボタン
	/// </summary>
	private CSprite m_NameEditButton;

	/// <summary>
	/// "rank"
	/// </summary>
	private CSprite m_LevelLabel;

	/// <summary>
	/// ランク数値
	/// </summary>
	private CNumberSprite m_LevelNumber;

	/// <summary>
	/// EXPゲージ
	/// </summary>
	private CStatusGaugeView m_EXPGauge;

	/// <summary>
	/// "ファン数"
	/// </summary>
	private CSprite m_FanNumberLabel;

	/// <summary>
	/// ファン数数値
	/// </summary>
	private CNumberSprite m_FanNumber;

	/// <summary>
	/// 区切り線
	/// </summary>
	private CSprite m_BorderLine;

	/// <summary>
	/// マスク
	/// </summary>
	private CSprite m_Mask;

	/// <summary>
	/// コメント表示用View
	/// </summary>
	private CUserInfoCommentView m_CommentView;

	/// <summary>
	/// パラメーター表示用View
	/// </summary>
	private CUserInfoParamView m_ParamView;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CUserInfoNameWindow(GameStatus.UserCommon userCommon, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory)
	{
		// 土台の作成
		m_Base = GameObjectFactory.CreateUISprite("userinfo_base2", "Base", Vector2.zero, ZOrder);
		// All elements share the caller's BasePos and BaseZ, so moving those moves the whole
		// panel. Only the two masked views add an offset of their own.
		m_Base.SetBase(BasePos, BaseZ);
		m_Base.SetPos(new Vector2(1282, 450f));	// ユーザーアイコンあたりに合わせる

		// ユーザー名の作成
		m_Name = GameObjectFactory.CreateTextSprite("Name", Vector2.zero, ZOrder+2, 40, new Vector2(512, 48));
		m_Name.SetBase(BasePos, BaseZ);
		m_Name.SetPivot(new Vector2(0, 0.5f));
		m_Name.SetPos(new Vector2(765, 163));
		m_Name.SetUseRichText(false);
		m_Name.SetText(userCommon.m_name, 0.0f, true);

		// ユーザー名編集ボタンの作成
		m_NameEditButton = GameObjectFactory.CreateUISprite("userinfo_btn_nameedit", "NameEditButton", Vector2.zero, ZOrder+2);
		m_NameEditButton.SetBase(BasePos, BaseZ);
		// The sum is x 1677.5.
		m_NameEditButton.SetPos(new Vector2(1215+64+398.5f, 164));

		// ランクラベルの作成
		m_LevelLabel = GameObjectFactory.CreateUISprite("userinfo_txt_lv", "Level", Vector2.zero, ZOrder+2);
		m_LevelLabel.SetBase(BasePos, BaseZ);
		m_LevelLabel.SetPos(new Vector2(815, 286.5f));

		// ランク数値の作成
		m_LevelNumber = GameObjectFactory.CreateNumberSprite(Vector2.zero, ZOrder+2, 
			CNumberSprite.ECGType.COMMON_NUM, new Color(0, 0.81960785f, 0.8980392f, 1), 3, 1.0f, null, null);
		m_LevelNumber.SetBase(BasePos, BaseZ);
		m_LevelNumber.SetLeftJustified(true);
		m_LevelNumber.SetPos(new Vector2(839, 274.5f));
		m_LevelNumber.SetNumber(userCommon.m_lv);

		// EXPゲージの作成
		m_EXPGauge = new CStatusGaugeView(userCommon.m_exp, userCommon.m_exp_next, new Vector2(1282-126, 277), ZOrder+2,
			BasePos, BaseZ, "common_gauge_base_exp", "common_gauge_exp", "common_img_exp", "common_gauge_ato_exp", string.Empty, CNumberSprite.ECGType.COMMON_NUM_EXP, 5, GameObjectFactory);

		// ファンラベルの作成
		m_FanNumberLabel = GameObjectFactory.CreateUISprite("userinfo_txt_fan", "FanNumberLabel", Vector2.zero, ZOrder+2);
		m_FanNumberLabel.SetBase(BasePos, BaseZ);
		m_FanNumberLabel.SetPos(new Vector2(1457, 284));
		
		// ファン数数値の作成（ファン数は切り上げ、切り捨て禁止）
		m_FanNumber = GameObjectFactory.CreateNumberSprite(Vector2.zero, ZOrder+2,
			CNumberSprite.ECGType.RESULT_NUM_TRUST, Color.white, 8, 1.0f, null, null);
		m_FanNumber.SetBase(BasePos, BaseZ);
		m_FanNumber.SetPos(new Vector2(1536, 284.5f));
		m_FanNumber.SetFixedWidth(true);
		m_FanNumber.SetNumber((int)userCommon.getTotalFanNum());

		// 区切り線の作成
		m_BorderLine = GameObjectFactory.CreateUISprite("common_img_hr", "BorderLine", Vector2.zero, ZOrder+2);
		m_BorderLine.SetBase(BasePos, BaseZ);
		// The width is stretched to 1000 while the sprite keeps its own height.
		m_BorderLine.Set9Slice(new Vector2(1000, m_BorderLine.GetSize().y));
		m_BorderLine.SetPos(new Vector2(1282-11, 323));

		// マスクの作成（1096x674）
		Rect MaskRect = new Rect(1282f, 450f, 1096, 674);
		// The mask rectangle sits at the base's position (1282, 450), so its 1096x674 area lies
		// over the panel base. It is drawn at ZOrder+1, between the base and the elements on top.
		// Both views receive ZOrder+2 and add their own steps, so the comment icon ends at
		// ZOrder+6 and the parameter numbers at ZOrder+3.
		m_Mask = new CSprite(GameObjectFactory.Create(EAssetGroup.S0000, "64Panel"), 
			"Mask", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder+1);
		m_Mask.SetBase(BasePos, BaseZ);
		m_Mask.Set9Slice(MaskRect.size);
		m_Mask.SetPos(MaskRect.position);
		m_Mask.SetShowMask(false);	// 他UIの調整によって一応ONにしておいたほうがいいので見えない対策
		
		// コメント表示用Viewの作成
		m_CommentView = new CUserInfoCommentView(userCommon, ZOrder+2, BasePos, BaseZ, m_Mask, GameObjectFactory);
		
		// パラメーター表示用Viewの作成
		m_ParamView = new CUserInfoParamView(userCommon, ZOrder+2, BasePos, BaseZ, m_Mask, GameObjectFactory);
	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	public void Dispose()
	{
		// The masked views go first, so they are released before the mask they are parented to.
		// The rest follow in reverse order of creation, and the nulled fields make a second
		// Dispose do nothing.
		if (m_ParamView != null) { m_ParamView.Dispose(); m_ParamView = null; }
		if (m_CommentView != null) { m_CommentView.Dispose(); m_CommentView = null; }
		if (m_Mask != null) { m_Mask.Dispose(); m_Mask = null; }
		if (m_BorderLine != null) { m_BorderLine.Dispose(); m_BorderLine = null; }
		if (m_FanNumber != null) { m_FanNumber.Dispose(); m_FanNumber = null; }
		if (m_FanNumberLabel != null) { m_FanNumberLabel.Dispose(); m_FanNumberLabel = null; }
		if (m_EXPGauge != null) { m_EXPGauge.Dispose(); m_EXPGauge = null; }
		if (m_LevelNumber != null) { m_LevelNumber.Dispose(); m_LevelNumber = null; }
		if (m_LevelLabel != null) { m_LevelLabel.Dispose(); m_LevelLabel = null; }
		if (m_NameEditButton != null) { m_NameEditButton.Dispose(); m_NameEditButton = null; }
		if (m_Name != null) { m_Name.Dispose(); m_Name = null; }
		if (m_Base != null) { m_Base.Dispose(); m_Base = null; }
	}

	/// <summary>
	/// アクティブ設定
	/// </summary>
	public void ActiveControl(bool Active)
	{
		m_Base.ActiveControl(Active);
		m_Name.ActiveControl(Active);
		m_NameEditButton.ActiveControl(Active);
		m_LevelLabel.ActiveControl(Active);
		m_LevelNumber.ActiveControl(Active);
		m_EXPGauge.ActiveControl(Active);
		m_FanNumberLabel.ActiveControl(Active);
		m_FanNumber.ActiveControl(Active);
		m_BorderLine.ActiveControl(Active);
		m_Mask.ActiveControl(Active);
		m_CommentView.ActiveControl(Active);
		m_ParamView.ActiveControl(Active);
	}

	/// <summary>
	/// コライダー設定
	/// </summary>
	public void ColliderControl(bool Collider, bool CommentViewActive)
	{
		// ユーザー名とかは特に出す必要はないので自分ウィンドウが閉じたらOFF

		// ユーザー名編集ボタンのコライダー設定
		m_NameEditButton.ColliderControl(Collider);

		// コメント編集アイコンも二重編集になっちゃいそうなので、自分コメントとか開いていなければ
		// こちらではコメントアイコンのコライダーONにはしない
		// ※OFFは共通で行われる
		m_CommentView.ColliderControl(Collider && CommentViewActive);
	}

	/// <summary>
	/// 入力チェック
	/// </summary>
	public void CheckInput(CInputState InputState)
	{
		// The name button and the comment frame are checked in the same pass. Read
		// IsTappedNameEditButton and IsTappedCommentBox afterwards, then call ClearInput.
		m_NameEditButton.CheckInput(InputState, false);
		m_CommentView.CheckInput(InputState);
	}

	/// <summary>
	/// 入力クリア
	/// </summary>
	public void ClearInput()
	{
		m_NameEditButton.ClearInput();
		m_CommentView.ClearInput();
	}

	/// <summary>
	/// ユーザー名編集ボタンがタップされたかどうか
	/// </summary>
	public bool IsTappedNameEditButton()
	{
		return m_NameEditButton.IsTapped();
	}

	/// <summary>
	/// コメント枠がタップされたかどうか
	/// </summary>
	public bool IsTappedCommentBox()
	{
		return m_CommentView.IsTappedCommentBox();
	}

	/// <summary>
	/// 座標更新
	/// </summary>
	public void UpdatePos()
	{
		// Each element reapplies the shared base, including the masked views, which also reapply
		// their own offsets.
		m_Base.UpdatePos();
		m_Name.UpdatePos();
		m_NameEditButton.UpdatePos();
		m_LevelLabel.UpdatePos();
		m_LevelNumber.UpdatePos();
		m_EXPGauge.UpdatePos();
		m_FanNumberLabel.UpdatePos();
		m_FanNumber.UpdatePos();
		m_BorderLine.UpdatePos();
		m_Mask.UpdatePos();
		m_CommentView.UpdatePos();
		m_ParamView.UpdatePos();
	}

	/// <summary>
	/// スクロールしたらスクロールの値だけくっついてくるように
	/// </summary>
	/// <param name="ScrollX"></param>
	public void SetScrollX(float ScrollX)
	{
		// マスク内にある
		m_CommentView.SetScrollX(ScrollX);
		// Only the masked views move; the name, gauge and counters stay where they are. Example:
		// ScrollX -1112 puts the comment view at offset -1112 and the parameter view at 0.
		m_ParamView.SetScrollX(ScrollX);
	}

	/// <summary>
	/// テキスト変更
	/// </summary>
	public void SetNameText(string Text)
	{
		// Refreshes the displayed name in place after an edit.
		m_Name.SetText(Text, 0.0f, true);
	}

	/// <summary>
	/// 所詮・・・伝書鳩・・・
	/// </summary>
	public void SetCommentText(string CommentText)
	{
		// Passes the text straight on to the comment view.
		m_CommentView.SetCommentText(CommentText);
	}
}
