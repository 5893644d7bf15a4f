/*
 * Shows a vertical list of fixed-height blocks inside a masked rectangle, and creates each block
 * from the factory only when it comes near the visible area. Input flows through CheckInput:
 * blocks see it first, then a swipe over the rectangle moves m_ScrollY through AddScrollY.
 * AddScrollY clamps the value, rebuilds which blocks are active and moves the scroll bar box.
 * m_ScrollY is 0 at the top and runs down to GetMinScrollY(). The block count and height come from
 * the factory, so all size math works before any block exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//-----------------------------------------------------------------
// CScrollBlockList

public class CScrollBlockList<T> where T : CScrollBlock
{
	//-----------------------------------------------------------------
	// CScrollBlockList

	public CScrollBlockList(
		Rect rect, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ,
		float BeginScrollY, CScrollBlockFactory<T> ScrollBlockFactory, CGameObjectFactory GameObjectFactory,
		float ScrollBarOffsetX = 0f, float ScrollBarOffsetY = 0f, float ScrollBarShortenHeight = 0f)
	{
		m_ScrollBlockFactory = ScrollBlockFactory;

		m_Rect = rect;
		m_Mask = new CMaskSprite(rect, ZOrder, BasePos, BaseZ, GameObjectFactory);

		// One null slot per block index makes GetTotalHeight known now, while the blocks
		// themselves are made later by BuildList; this must come before the scroll setup below.
		m_List = new List<T>();
		for (int i = 0; i < m_ScrollBlockFactory.GetNumofBlock(); i++)
		{
			m_List.Add(null);
		}

		// A positive BeginScrollY asks for the bottom end: with 10 blocks of 100 and a rect height
		// of 400 it becomes -600. Zero or negative values are kept as given.
		if (BeginScrollY <= 0f)
		{
			m_ScrollY = BeginScrollY;
		}
		else
		{
			if (!IsNeedScroll())
			{
				m_ScrollY = 0f;
			}
			else
			{
				m_ScrollY = GetMinScrollY();
			}
		}

		// スクロールバー作成
		if (IsNeedScroll())
		{
			float BoxHeight = 64f;
			Vector2 ScrollBarPos =
				new Vector2(m_Rect.x + m_Rect.width + ScrollBarOffsetX, m_Rect.y + ScrollBarOffsetY + BoxHeight * 0.5f + ScrollBarShortenHeight * 0.5f);
			float ScrollBarHeight = m_Rect.height - BoxHeight - ScrollBarShortenHeight;
			// Clamps a negative start that lies past the bottom, so a start of -900 in the example
			// above becomes -600.
			m_ScrollY = Mathf.Max(m_ScrollY, GetMinScrollY());
			m_ScrollBar = new CScrollBar(ScrollBarPos, ZOrder + 10, ScrollBarHeight, GameObjectFactory, null, null);
			m_ScrollBar.SetBase(BasePos, BaseZ);
			UpdateScrollBoxPos();
		}
		else
		{
			m_ScrollY = 0f;
			m_ScrollBar = null;
		}

		m_InputRect = new CInputRect(m_Rect);

		// リストの作成
		BuildList();
	}

	public void Dispose(CSpriteObserver SpriteObserver = null)
	{
		if (m_ScrollBar != null)
		{
			m_ScrollBar.Dispose();
			m_ScrollBar = null;
		}

		if (m_List != null)
		{
			for (int i = m_List.Count - 1; i >= 0; i--)
			{
				if (m_List[i] == null) continue;

				m_List[i].Dispose(SpriteObserver);
			}
			m_List = null;
		}

		if (m_Mask != null)
		{
			m_Mask.Dispose();
			m_Mask = null;
		}
	}

	//-----------------------------------------------------------------
	// CScrollBlockList override

	public void ActiveControl(bool Active)
	{
		// 必ず被せている方から制御すること

		if (m_Mask != null)
		{
			m_Mask.ActiveControl(Active);
		}
		if (m_List != null)
		{
			foreach (CScrollBlock ScrollBlock in m_List)
			{
				if (ScrollBlock == null) continue;

				ScrollBlock.ActiveControl(Active);
			}
		}
		if (m_ScrollBar != null)
		{
			m_ScrollBar.ActiveControl(Active);
		}
	}

	bool m_isCollider = true;
	bool m_isSwipe = false;
	public void ColliderControl(bool Collider)
	{
		m_isCollider = Collider;

		// The requested state is kept in m_isCollider, but colliders stay off while a swipe is in
		// progress. The scroll bar is not touched here.
		m_Mask.ColliderControl(Collider && !m_isSwipe);
		foreach (CScrollBlock ScrollBlock in m_List)
		{
			if (ScrollBlock == null) continue;

			ScrollBlock.ColliderControl(Collider && !m_isSwipe);
		}
	}

	//------------------------------------------------------------
	// CScrollBlockList public

	public List<T> GetList()
	{
		return m_List;
	}
	public void AddScrollY(float ScrollY)
	{
		// リストに要素がない時は抜ける
		if (!IsNeedScroll()) return;

		// 上限の時
		float OldY = m_ScrollY + ScrollY;
		if(OldY > 0f)
		{
			ScrollY = ScrollY + (-OldY);
			OldY = 0f;
		}

		// 下限の時
		float MinY = GetMinScrollY();
		if (OldY < MinY)
		{
			ScrollY = ScrollY + (MinY - OldY);
			OldY = MinY;
		}

		m_ScrollY += ScrollY;

		BuildList();

		// スクロールバーのボックスの位置を調整
		UpdateScrollBoxPos();
	}
	public float GetScrollY()
	{
		return m_ScrollY;
	}

	//-----------------------------------------------------------------
	// CScrollBlockList protected

	float GetMinScrollY()
	{
		// Gives the most negative scroll value: 10 blocks of 100 in a rect 400 high give -(1000 -
		// 400) = -600.
		return -(GetTotalHeight() - m_Rect.height);
	}

	float GetTotalHeight()
	{
		return m_List.Count * m_ScrollBlockFactory.GetBlockHeight();
	}

	//--------------------------------------

	bool IsNeedScroll()
	{
		return GetTotalHeight() > m_Rect.height;
	}

	//--------------------------------------

	public void UpdateLoading()
	{
		foreach (CScrollBlock ScrollBlock in m_List)
		{
			if (ScrollBlock == null) continue;

			ScrollBlock.UpdateLoading();
		}
	}
	public bool IsLoading()
	{
		foreach (CScrollBlock ScrollBlock in m_List)
		{
			if (ScrollBlock == null) continue;

			if (ScrollBlock.IsLoading())
			{
				return true;
			}
		}

		return false;
	}

	//--------------------------------------

	public void UpdatePos()
	{
		m_Mask.UpdatePos();
		foreach (CScrollBlock ScrollBlock in m_List)
		{
			if (ScrollBlock == null) continue;

			ScrollBlock.UpdatePos();
		}
		if (m_ScrollBar != null)
		{
			m_ScrollBar.UpdatePos();
		}
	}
	
	public bool CheckInput(CInputState InputState)
	{
		// Blocks take the input before the swipe check, so a swipe can cancel what they saw
		// through ClearInput below.
		foreach(var block in m_List)
		{
			if (block == null) continue;

			block.CheckInput(InputState);
		}

		m_InputRect.Check(InputState);

		if (m_isCollider && m_InputRect.IsSwiping())
		{
			float QuadToY = m_InputRect.GetSwipeDistance().y;
			AddScrollY(QuadToY);

			m_isSwipe = true;
			ClearInput();

			return true; // handled;
		}
		else
		{
			// Once the swipe ends, reapplying the stored flag turns mask and block colliders back
			// on if m_isCollider allows.
			m_isSwipe = false;
			ColliderControl(m_isCollider);

			return false; // not handled;
		}
	}

	public void ClearInput()
	{
		foreach (CScrollBlock ScrollBlock in m_List)
		{
			if (ScrollBlock == null) continue;

			ScrollBlock.ClearInput();
		}
	}
	
	//------------------------------------------------------------
	// CScrollBlockList protected

	void BuildList()
	{ 
		for (int i = 0; i < m_List.Count; i++)
		{
			// 表示が必要か
			if (IsNeedViewBlock(i))
			{
				// 既に生成されているか
				if (m_List[i] == null)
				{
					// A block is created the first time it is needed and is not disposed when it
					// leaves view; it is only deactivated and reused when it comes back.
					m_List[i] = m_ScrollBlockFactory.CreateByIndex(i, m_Mask.GetSprite());
				}
				m_List[i].ActiveControl(true);
				m_List[i].SetScrollY(m_ScrollY);
			}
			else
			{
				if (m_List[i] != null)
				{
					m_List[i].ActiveControl(false);
				}
			}
		}
	}

	bool IsNeedViewBlock(int Index)
	{
		// A block stays built while it is within two block heights of the rect. With height 100,
		// scroll -600 and rect 400, block 3 (Y -300, bottom -200) is dropped and block 4 (Y -200)
		// is kept.
		float Y = m_ScrollBlockFactory.GetBlockHeight() * Index + m_ScrollY;
		if (Y + m_ScrollBlockFactory.GetBlockHeight() <= 2f * -m_ScrollBlockFactory.GetBlockHeight()) return false;
		if (Y >= m_Rect.height + 2f * m_ScrollBlockFactory.GetBlockHeight()) return false;
		return true;
	}

	//--------------------------------------

	void UpdateScrollBoxPos()
	{
		if (m_ScrollBar == null) return;

		float ScrollRate = GetScrollRate();
		m_ScrollBar.SetBoxPosByRate(ScrollRate);
	}

	public float GetScrollRate()
	{
		float MinScrollY = GetMinScrollY();
		// A zero range would divide by zero. Otherwise 0 is the top and 1 the bottom, so -300 of
		// -600 gives 0.5.
		if (MinScrollY == 0f) return 0f;
		return -m_ScrollY / -MinScrollY;
	}

	//--------------------------------------
	// 変数

	CScrollBlockFactory<T> m_ScrollBlockFactory;

	Rect m_Rect;                            // 表示範囲
	CMaskSprite m_Mask;                     // マスク

	List<T> m_List;							// 表示物のリスト

	float m_ScrollY;						// スクロールY
	CScrollBar m_ScrollBar;					// スクロールバー

	CInputRect m_InputRect;					// 入力エリア
}
