/*
 * Sort button with a text label showing the current sort type. Both sprites share one
 * CSpriteBasePos, so SetBasePos moves them together. A tap on either sprite counts as a button
 * tap, and the label dims to half alpha while the button is held.
 */
using UnityEngine;
using GameStatus;

// カード一覧表示ページのソートボタン
public class CMemorySortButton
{
	private CSpriteBasePos m_BasePos;
	private CSprite m_SortButton;
	private CTextSprite m_SortTypeText;

	// コンストラクタ
	public CMemorySortButton(int ZOrder, CCardSortType CardSortType, CGameObjectFactory GameObjectFactory)
	{
		m_BasePos = new CSpriteBasePos();
		m_SortButton    = GameObjectFactory.CreateUISprite(       "common_btn_sort", "SortButton",   new Vector2(182f, 984f),          ZOrder);
		m_SortTypeText  = GameObjectFactory.CreateTextSpriteBold(       "SortTypeText",  new Vector2(189f, 990f), ZOrder + 1, 26, new Vector2(200f, 96));
		// The label sprite must already exist at this point, because SetType writes to it.
		this.SetType(CardSortType);
		m_SortButton.SetBasePos(m_BasePos);
		m_SortTypeText.SetBasePos(m_BasePos);
	}

	// デストラクタ
	public void Dispose()
	{
		if(m_SortButton != null)
		{
			m_SortButton.Dispose();
			m_SortButton = null;
		}

		if(m_SortTypeText != null)
		{
			m_SortTypeText.Dispose();
			m_SortTypeText = null;
		}
	}

	//! 表示・非表示設定
	public void ActiveControl(bool Active)
	{
		if(m_SortButton != null)
		{
			m_SortButton.ActiveControl(Active);
		}

		if(m_SortTypeText != null)
		{
			m_SortTypeText.ActiveControl(Active);
		}
	}

	// 当たり判定の設定
	public void ColliderControl(bool Collider)
	{
		if(m_SortButton != null)
		{
			m_SortButton.ColliderControl(Collider);
		}
	}

	//! ソートテキストの設定
	public void SetType(CCardSortType CardSortType)
	{
		m_SortTypeText.SetText(CardSortType.GetViewName(),0.0f,true);
	}

	//! タップ入力の取得
	public void CheckInput(CInputState InputState)
	{
		m_SortButton.CheckInput(InputState);
		m_SortTypeText.CheckInput(InputState);
		// The label's alpha follows only the button's press state, not its own.
		m_SortTypeText.SetAlpha(m_SortButton.IsTapDown() ? 0.5f : 1f);
	}

	//! ソートボタンがタップされたかどうか
	public bool IsTapped()
	{
		// A tap on either the button or its label counts.
		return m_SortButton.IsTapped() || m_SortTypeText.IsTapped();
	}

	//! 表示・非表示設定
	public void SetShow(bool Show)
	{
		if(m_SortButton != null)
		{
			m_SortButton.SetShow(Show);
		}

		if(m_SortTypeText != null)
		{
			m_SortTypeText.SetShow(Show);
		}

		// Colliders follow visibility, so a hidden button cannot be tapped.
		ColliderControl(Show);
	}

	//! 座標の設定
	public void SetBasePos(Vector2 BasePos)
	{
		// Only stores the offset; the sprites move when UpdatePos is called.
		m_BasePos.Set(BasePos);
	}

	//! 座標の更新
	public void UpdatePos()
	{
		if(m_SortButton != null)
		{
			m_SortButton.UpdatePos();
		}

		if(m_SortTypeText != null)
		{
			m_SortTypeText.UpdatePos();
		}
	}
}
