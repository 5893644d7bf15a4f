/*
 * Abstract base for a sideways-paged list whose page objects are built by subclasses in BuildList.
 * m_List starts with one null slot per page, and every loop skips pages not yet built. Scrolling
 * moves a private base position parented to the caller's base. Page n sits at x = -n times the
 * page width.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ページリスト
/// 最終的にボタンリスト等に親子関係を抱いてもらうので、管理は外部クラスでする
/// </summary>
public abstract class CPageViewList<T> where T : CGameSceneObject
{
	/// <summary>
	/// 経緯的に前のボタンリストを継承させ、Generatorを後付けにした
	/// </summary>
	protected CGameObjectFactory	m_GameObjectFactory =null;

	// GameObject
	protected GameObject m_Layer = null;

	protected Vector2 m_Pos; // 左上が(0,0)
	protected int m_ZOrder;
	
	// ScrollY置き換え変数
	protected Rect				m_MaskRect;
	/// <summary>
	/// A fresh base parented to the caller's base, so scrolling moves only this list's pages;
	/// m_BaseZ is the caller's object itself.
	/// </summary>
	protected CSpriteBasePos	m_BasePos = null;
	protected CSpriteBaseZ		m_BaseZ	  = null;

	protected float m_PageWidth;
	
	// ページ制御
	protected int m_CurrentPageIndex;

	protected CMaskSprite		m_Mask;
	protected List<T>			m_List;

	// リストの構築
	public abstract void BuildList();

	// コンストラクタ
	public CPageViewList(GameObject layer, Vector2 Pos, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, Rect MaskRect, int NumofPage, CGameObjectFactory GameObjectFactory)
	{
		m_GameObjectFactory = GameObjectFactory;
		m_Layer				= layer;
		m_Pos				= Pos;
		m_ZOrder			= ZOrder;
		m_MaskRect			= MaskRect;
		m_BasePos			= new CSpriteBasePos();
		m_BaseZ				= BaseZ;
		m_BasePos.SetParent( BasePos );
		
		m_PageWidth = MaskRect.size.x;

		m_CurrentPageIndex = 0;

		// The mask uses the caller's base rather than m_BasePos, so it stays fixed while the pages
		// scroll.
		m_Mask = new CMaskSprite(MaskRect, ZOrder, BasePos, BaseZ, GameObjectFactory);
		m_List = new List<T>();
		
		
		// The page count is the length of this list.
		for (int i = 0; i < NumofPage; i++)
		{
			m_List.Add(null);
		}
	}

	// 破棄
	public virtual void Dispose()
	{
		if (m_List != null)
		{
			// Disposes built pages from last to first.
			for (int i = m_List.Count - 1; i >= 0; i--)
			{
				if (m_List[i] == null)
				{
					continue;
				}
				m_List[i].Dispose();
			}
			
			m_List = null;
		}
		
		if (m_Mask != null)
		{
			m_Mask.Dispose();
			m_Mask = null;
		}
	}

	// 表示の制御
	public void ActiveControl(bool Active)
	{
		if (m_Mask != null)
		{
			m_Mask.ActiveControl(Active);
		}
		
		if (m_List != null)
		{
			foreach (T button in m_List)
			{
				if (button != null)
				{
					button.ActiveControl(Active);
				}
			}
		}
	}
	
	// コライダーの制御
	public void ColliderControl(bool Collider)
	{
		if (m_Mask != null)
		{
			// The mask's collider is always turned off, whatever Collider is.
			m_Mask.ColliderControl(false);
		}
		
		if (m_List != null)
		{
			foreach (T button in m_List)
			{
				if (button != null)
				{
					button.ColliderControl(Collider);
				}
			}
		}
	}

	// ScrollX
	public void AddScrollX(float ScrollX)
	{
		// Adds to the current offset, while SetScrollX replaces it.
		m_BasePos.Set(m_BasePos.GetRelative() + new Vector2(ScrollX, 0.0f));
	}

	// ScrollX
	public void SetScrollX(float ScrollX)
	{
		m_BasePos.Set(new Vector2(ScrollX, 0.0f));
	}
	
	public float GetScrollX()
	{
		return m_BasePos.GetRelative().x;
	}

	public float GetCurrentPagePosX()
	{
		return GetPagePosX(m_CurrentPageIndex);
	}
	
	private float GetPagePosX(int PageIndex)
	{
		// For example, page 2 with 300-wide pages is at -600.
		return (PageIndex * -m_PageWidth);
	}
	
	// ページの加算
	public void AddPage(int Page, bool Build = true)
	{
		// Clamped to 0..count-1, so current 2 plus 5 with 4 pages gives 3; unlike SetPage, the
		// scroll offset does not move.
		m_CurrentPageIndex += Page;

		if (m_CurrentPageIndex < 0)
		{
			m_CurrentPageIndex = 0;
		}
		else if (m_CurrentPageIndex >= m_List.Count)
		{
			m_CurrentPageIndex = m_List.Count - 1;
		}
		
		if (Build)
		{
			BuildList();
		}
	}

	// ページの明示
	public void SetPage(int PageIndex)
	{
		// No clamping here; the page is built and the scroll jumps to it.
		m_CurrentPageIndex = PageIndex;
		
		BuildList();;

		SetScrollX(GetPagePosX(m_CurrentPageIndex));
	}

	public int GetCurrentPageIndex()
	{
		return m_CurrentPageIndex;
	}

	public int GetNumofPage()
	{
		return m_List.Count;
	}

	// ベースの反映
	protected void UpdateBase()
	{
		if (m_List != null)
		{
			foreach (T obj in m_List)
			{
				if (obj != null)
				{
					// Points each built page at this list's scrolling base and the shared Z.
					obj.SetBase(m_BasePos, m_BaseZ);
				}
			}
		}
	}
	
	// 座標
	public void UpdatePos()
	{
		m_Mask.UpdatePos();

		foreach (T obj in m_List)
		{
			if (obj != null)
			{
				obj.UpdatePos();
			}
		}
	}

}
