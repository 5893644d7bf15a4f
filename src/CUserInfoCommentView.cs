/*
 * Builds the user ID line, a tappable comment frame, the comment text and an edit-pen icon, all
 * parented to the mask passed in by the owner. Each element is positioned relative to a private
 * base position chained to the caller's, so SetScrollX can slide this group sideways without
 * moving anything else. Input is read only through the comment frame.
 */
using UnityEngine;

/// <summary>
/// コメント表示用View
/// </summary>
public class CUserInfoCommentView
{
	/// <summary>
	/// 基準座標
	/// </summary>
	private CSpriteBasePos m_BasePos;

	/// <summary>
	/// ユーザーID
	/// </summary>
	private CTextSprite m_UserID;

	/// <summary>
	/// コメント枠（ボタンとして動作させたいためSpriteで）
	/// </summary>
	private CSprite m_CommentBase;

	/// <summary>
	/// コメント
	/// </summary>
	private CTextSprite m_CommentText;

	/// <summary>
	/// コメント編集用の鉛筆アイコン
	/// </summary>
	private CSprite m_PencilIcon;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CUserInfoCommentView(GameStatus.UserCommon userCommon, int ZOrder, 
		CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CSprite Mask, CGameObjectFactory GameObjectFactory)
	{
		// 基準座標を動かすと残りも勝手に動く
		m_BasePos = new CSpriteBasePos();
		// Chaining to the caller's base keeps the group following the outer window, while Set on
		// this object adds its own offset on top.
		m_BasePos.SetParent(BasePos);

		// ユーザーIDの作成
		m_UserID = GameObjectFactory.CreateTextSprite("UserID", Vector2.zero, ZOrder+2, 30, new Vector2(768, 34));
		m_UserID.SetParent(Mask);
		m_UserID.SetBase(m_BasePos, BaseZ);
		m_UserID.SetColor(Color.black);
		m_UserID.SetPivot(new Vector2(0, 0.5f));
		// The subtraction gives x 801. With the left-middle pivot, this is where the ID text
		// starts.
		m_UserID.SetPos(new Vector2(1282, 378) - new Vector2(481f, 0f));
		m_UserID.SetText("ユーザーID : " + userCommon.m_id.ToString(), 0f, true);
		
		// コメント枠の作成
		m_CommentBase = GameObjectFactory.CreateUISprite("common_img_flame", "CommentBase", Vector2.zero, ZOrder+2);
		m_CommentBase.SetParent(Mask, false);
		m_CommentBase.SetBase(m_BasePos, BaseZ);
		m_CommentBase.Set9Slice(new Vector2(982, 303));
		// The vertical centre (212+929)/2 = 570.5 places the 982x303 frame midway between those
		// two y values.
		m_CommentBase.SetPos(new Vector2(1282, (212f+929f)/2f));

		// コメント文字列の作成
		m_CommentText = GameObjectFactory.CreateTextSprite("CommentText", Vector2.zero, ZOrder+3, 36, new Vector2(940, 168));
		m_CommentText.SetParent(Mask);
		m_CommentText.SetBase(m_BasePos, BaseZ);
		m_CommentText.SetColor(Color.black);
		m_CommentText.SetTextAlignment(TextAnchor.UpperLeft, false);
		m_CommentText.SetPivot(new Vector2(0, 0.5f));
		// Evaluates to x 812. The left pivot makes this the start of the 940-wide text area.
		m_CommentText.SetPos(new Vector2((1282 - 470), 514));
		m_CommentText.SetUseRichText(false);
		m_CommentText.SetText(userCommon.m_comment, 0f, true);

		// コメント編集用の鉛筆アイコンの作成
		m_PencilIcon = GameObjectFactory.CreateUISprite("common_icon_editpen", "PencilIcon", Vector2.zero, ZOrder + 4);
		m_PencilIcon.SetParent(Mask, false);
		m_PencilIcon.SetBase(m_BasePos, BaseZ);
		m_PencilIcon.SetPos(new Vector2(1728f, 678f));
	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	public void Dispose()
	{
		// Releases in reverse order of creation, and the nulled fields make a repeated Dispose do
		// nothing. The other methods do not check for null, so they must not be called after this.
		if (m_PencilIcon != null) { m_PencilIcon.Dispose(); m_PencilIcon = null; }
		if (m_CommentText != null) { m_CommentText.Dispose(); m_CommentText = null; }
		if (m_CommentBase != null) { m_CommentBase.Dispose(); m_CommentBase = null; }
		if (m_UserID != null) { m_UserID.Dispose(); m_UserID = null; }
	}

	/// <summary>
	/// アクティブ設定
	/// </summary>
	public void ActiveControl(bool Active)
	{
		m_UserID.ActiveControl(Active);
		m_CommentBase.ActiveControl(Active);
		m_CommentText.ActiveControl(Active);
		m_PencilIcon.ActiveControl(Active);
	}

	/// <summary>
	/// コライダー設定
	/// </summary>
	public void ColliderControl(bool Collider)
	{
		// コメント枠にコライダー設定すれば、自動でコメントと編集アイコンにもコライダーが飛び火するのでセーフ
		m_CommentBase.ColliderControl(Collider);
	}

	/// <summary>
	/// 入力チェック
	/// </summary>
	public void CheckInput(CInputState InputState)
	{
		// Only the frame is checked; the text and icon take no input of their own here.
		m_CommentBase.CheckInput(InputState, false);
	}

	/// <summary>
	/// 入力クリア
	/// </summary>
	public void ClearInput()
	{
		m_CommentBase.ClearInput();
	}

	/// <summary>
	/// コメント枠がタップされたかどうか
	/// </summary>
	public bool IsTappedCommentBox()
	{
		return m_CommentBase.IsTapped();
	}

	/// <summary>
	/// 座標更新
	/// </summary>
	public void UpdatePos()
	{
		m_UserID.UpdatePos();
		m_CommentBase.UpdatePos();
		m_CommentText.UpdatePos();
		m_PencilIcon.UpdatePos();
	}

	/// <summary>
	/// スクロールしたらXが動くようにする
	/// </summary>
	/// <param name="ScrollX">SCROLL[X]はマイナスのはず</param>
	public void SetScrollX(float ScrollX)
	{
		// The offset replaces the previous one instead of adding to it, and UpdatePos then
		// reapplies it to each element.
		m_BasePos.Set(new Vector2(ScrollX, 0));
		UpdatePos();
	}

	/// <summary>
	/// テキスト切り替え用に、要するにユーザー編集時のみ必要
	/// </summary>
	public void SetCommentText(string CommentText)
	{
		// Used when the comment is edited, so the view shows the new text without being rebuilt.
		m_CommentText.SetText(CommentText, 0.0f, true);
	}
}
