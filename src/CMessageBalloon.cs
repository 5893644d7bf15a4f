/*
 * Shows a speech bubble made of a frame sprite and a black, top-left-aligned text sprite whose
 * contents are revealed over time. SetText starts a new Project.TextObject, and each Event call
 * made while the text is shown copies that object's current output into the text sprite.
 * IsEndShowText and SkipText query or finish that reveal. Showing and hiding apply to the frame
 * and text together, while their positions can be moved separately, as the home set does during
 * transitions.
 */
using UnityEngine;

public class CMessageBalloon
{
	// ---------------------------------------------------------------- //
	// 定数宣言
	// ---------------------------------------------------------------- //

	// ---------------------------------------------------------------- //
	// メンバ変数
	// ---------------------------------------------------------------- //
	// メッセージ枠
	private CSprite m_MessageFrame;
	// メッセージテキスト
	private CTextSprite m_MessageText;
	// テキストのオブジェクト
	private Project.TextObject m_MessageTextObject;

	// ---------------------------------------------------------------- //
	// 公開メソッド
	// ---------------------------------------------------------------- //

	/**
	 *	@brief	コンストラクタ
	 */
	public CMessageBalloon(bool FontBold,int FontSize,Vector2 TextRectSize,CGameObjectFactory GameObjectFactory)
	{
		// These default frame and text positions match the rest positions CHomeUISet restores at
		// the end of a transition.
		m_MessageFrame = GameObjectFactory.CreateUISprite("home_img_bubble","MessageFrame",new Vector2(388.0f,697.0f),61);
		if (FontBold==true)
		{
			m_MessageText = GameObjectFactory.CreateTextSpriteBold("MessageText",new Vector2(68.0f,670.0f),62,FontSize,TextRectSize);
		}
		else
		{
			m_MessageText = GameObjectFactory.CreateTextSprite("MessageText",new Vector2(68.0f,670.0f),62,FontSize,TextRectSize);
		}
		m_MessageText.SetColor(Color.black);
		m_MessageText.SetUseOutline(false);
		m_MessageText.SetUseShadow(false);
		m_MessageText.SetTextAlignment(TextAnchor.UpperLeft,false);
		// A pivot of (0,1) anchors the text at its top-left corner, so lines grow downward from
		// the set position.
		m_MessageText.SetPivot(new Vector2(0.0f,1.0f));
		m_MessageText.SetLineSpacing(0.77f);
		m_MessageTextObject = new Project.TextObject();
		// The balloon starts hidden, with a text object that holds no text yet.
		SetShow(false);
	}

	/**
	 *	@brief	破棄
	 */
	public void Dispose()
	{
		if (m_MessageTextObject != null)
		{
			m_MessageTextObject.Dispose();
			m_MessageTextObject = null;
		}
		if (m_MessageText != null)
		{
			m_MessageText.Dispose();
			m_MessageText = null;
		}
		if (m_MessageFrame != null)
		{
			m_MessageFrame.Dispose();
			m_MessageFrame = null;
		}
	}

	/**
	 *	@brief  アクティブコントロール
	 */
	public void ActiveControl(bool Active)
	{
		if (m_MessageFrame != null) m_MessageFrame.ActiveControl(Active);
		if (m_MessageText != null) m_MessageText.ActiveControl(Active);
	}

	/**
	 *	@brief  当たり判定制御
	 */
	public void ColliderControl(bool Collider)
	{
		if (m_MessageFrame != null) m_MessageFrame.ColliderControl(Collider);
		if (m_MessageText != null) m_MessageText.ColliderControl(Collider);
	}

	/**
	 *	@brief	テキストの設定
	 */
	public void SetText(string Text)
	{
		if (m_MessageTextObject != null)
		{
			m_MessageTextObject.Dispose();
			m_MessageTextObject = null;
		}
		// Any previous reveal is dropped and the sprite is cleared before the new text starts.
		m_MessageText.SetText(string.Empty);
		// Only the exact empty string counts as no text. It leaves the text object null, so
		// IsEndShowText reports true.
		if (Text == string.Empty)
		{
			// テキスト無しか状態。消したいので処理終了
			return;
		}
		m_MessageTextObject = new Project.TextObject(Text,100,80,0);
		// ここで初めて表示したいことがあるのでSetShowしない
	}

	/**
	 *	@brief	テキストが全て表示された
	 *	@retval	true	した
	 */
	public bool IsEndShowText()
	{
		// With no text object, the reveal counts as finished.
		if (m_MessageTextObject==null) return true;
		if (m_MessageTextObject.Status==false) return true;
		return false;
	}

	/**
	 *	@brief	テキスト表示の完了へ移動
	 */
	public void SkipText()
	{
		if (m_MessageTextObject==null) return;
		m_MessageTextObject.Skip();
	}

	/**
	 *	@brief	更新
	 */
	public void Event()
	{
		// While the text is hidden, the object's Update is not called and the sprite is not
		// refreshed.
		if (m_MessageText.IsShow()==true && m_MessageTextObject!=null)
		{
			m_MessageText.SetText(m_MessageTextObject.Update());
		}
	}

	/**
	 *	@brief	非アクティブなら表示する
	 */
	public void PopIfInactive()
	{
		// Shows both parts regardless of their current state.
		m_MessageFrame.SetShow(true);
		m_MessageText.SetShow(true);
	}

	/**
	 *	@brief	表示設定
	 */
	public void SetShow(bool Show)
	{
		if (m_MessageFrame != null) m_MessageFrame.SetShow(Show);
		if (m_MessageText != null) m_MessageText.SetShow(Show);
	}
	public void SetFramePos(Vector2 Pos)
	{
		m_MessageFrame.SetPos(Pos);
	}
	public void SetTextPos(Vector2 Pos)
	{
		m_MessageText.SetPos(Pos);
	}
}
