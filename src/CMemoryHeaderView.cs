/*
 * Header bar made of a stretched base sprite, a description text and a back button. All three
 * share one CSpriteBasePos, so SetMoveAnimationRate slides them together by up to 200 units. If
 * new description text arrives while the header is visible and partly slid, it is held and applied
 * in EndMoveAnimation.
 */
using UnityEngine;

// カード一覧表示ページのヘッダー
public class CMemoryHeaderView
{
	private CSpriteBasePos m_BasePos;
	private CSprite m_HeaderBase;
	private CTextSprite m_DescriptionText;
	private string m_NextDescriptionText;
	private CSprite m_BackButton;
	private bool m_Show;				//!< 表示・非表示
	private float m_Rate;

	// コンストラクタ
	public CMemoryHeaderView(int ZOrder, CGameObjectFactory GameObjectFactory)
	{
		// A single base position shared by all header sprites; moving it moves the whole header.
		m_BasePos = new CSpriteBasePos();
		m_HeaderBase      = GameObjectFactory.CreateUISprite(        "common_img_header_base_min",    "HeaderBase",            new Vector2(1363, 50),   ZOrder    );
		m_HeaderBase.Set9Slice(new Vector2(1132, 132));
		m_DescriptionText = GameObjectFactory.CreateTextSpriteBold(        "HeaderDescriptionText", new Vector2(911, 50), ZOrder + 1, 30, new Vector2(750, 80));
		m_DescriptionText.SetColor(Color.black);
		m_NextDescriptionText = string.Empty;
		m_BackButton      = GameObjectFactory.CreateUISprite(        "common_btn_back",               "HeaderBackButton",      new Vector2(1784, 53),   ZOrder + 1);
		m_HeaderBase.SetBasePos(m_BasePos);
		m_DescriptionText.SetBasePos(m_BasePos);
		m_BackButton.SetBasePos(m_BasePos);

		m_Show = true;
		// Starts at 1 so that SetNextDescriptionText applies text right away until an animation
		// sets a rate.
		m_Rate = 1;
	}

	// デストラクタ
	public void Dispose()
	{
		if(m_HeaderBase != null)
		{
			m_HeaderBase.Dispose();
			m_HeaderBase = null;
		}

		if(m_DescriptionText != null)
		{
			m_DescriptionText.Dispose();
			m_DescriptionText = null;
		}

		if(m_BackButton != null)
		{
			m_BackButton.Dispose();
			m_BackButton = null;
		}
	}

	// 表示・非表示設定
	public void ActiveControl(bool Active)
	{
		if(m_HeaderBase != null)
		{
			m_HeaderBase.ActiveControl(Active);
		}

		if(m_DescriptionText != null)
		{
			m_DescriptionText.ActiveControl(Active);
		}

		if(m_BackButton != null)
		{
			m_BackButton.ActiveControl(Active);
		}
	}

	// 当たり判定の設定
	public void ColliderControl(bool Collider)
	{
		if(m_BackButton != null)
		{
			m_BackButton.ColliderControl(Collider);
		}
	}

	//! タップ入力の取得
	public void CheckInput(CInputState InputState)
	{
		m_BackButton.CheckInput(InputState);
	}

	//! 戻るボタンがタップされたかどうか
	public bool IsTapBackButton()
	{
		return m_BackButton.IsTapped();
	}

	//! 表示・非表示設定
	public void SetShow(bool Show)
	{
		// The early return keeps a repeated call from clearing the text or touching colliders
		// again.
		if (m_Show == Show)
		{
			return;
		}

		if (m_HeaderBase != null) { m_HeaderBase.SetShow(Show); }
		if (m_DescriptionText != null)
		{
			m_DescriptionText.SetShow(Show);
		}
		if (m_BackButton != null) { m_BackButton.SetShow(Show); }
		if (!Show)
		{
			// Hiding clears the text, so it has to be set again after the header is shown.
			SetDescriptionText(string.Empty);
		}
		ColliderControl(Show);
		m_Show = Show;
	}

	//! 移動アニメーションの割合設定
	public void SetMoveAnimationRate(float Rate)
	{
		// Rate 0 gives offset (0, 0) and rate 1 gives (0, -200). For example, 0.5 moves the header
		// to (0, -100).
		m_BasePos.Set(Vector2.Lerp(Vector2.zero, new Vector2(0.0f, -200.0f), Rate));
		m_Rate = Rate;
	}

	//! 移動アニメーションを終了
	public void EndMoveAnimation()
	{
		// Moves the header back to rest and sets m_Rate to 0, before any held text is applied.
		SetMoveAnimationRate(0);
		// Held text is compared with the empty string, so an empty text is never applied from
		// here.
		if(m_NextDescriptionText != string.Empty) {
			SetDescriptionText(m_NextDescriptionText);
			m_NextDescriptionText = string.Empty;
		}
	}

	//! 座標の更新
	public void UpdatePos()
	{
		if(m_HeaderBase != null)
		{
			m_HeaderBase.UpdatePos();
		}

		if(m_DescriptionText != null)
		{
			m_DescriptionText.UpdatePos();
		}

		if(m_BackButton != null)
		{
			m_BackButton.UpdatePos();
		}
	}

	//! 説明文の設定
	public void SetDescriptionText(string text)
	{
		if (m_DescriptionText != null)
		{
			m_DescriptionText.SetText(text,0.0f,true);
		}
	}

	//! 次の説明文の設定
	public void SetNextDescriptionText(string NextDescriptionText)
	{
		// Text applies now when the header is hidden or m_Rate has reached 1. Otherwise it waits
		// for EndMoveAnimation, and a later call replaces it.
		if (!m_Show || m_Rate >= 1)
		{
			SetDescriptionText(NextDescriptionText);
		}
		else
		{
			m_NextDescriptionText = NextDescriptionText;
		}
	}
}
