/*
 * Keeps an ordered list of item sprites and forwards each call to every entry in turn. IsLoading
 * reports true if any entry is still loading, and false for an empty list. Dispose releases the
 * entries from last to first, passes the same sprite observer to each, and then drops the list.
 */
using UnityEngine;

/**
 *	@brief	アイテムスプライトリスト
 */
public class CItemSpriteList
{
	// ---------------------------------------------------------------- //
	// 定数宣言
	// ---------------------------------------------------------------- //

	// ---------------------------------------------------------------- //
	// メンバ変数
	// ---------------------------------------------------------------- //
	// リスト
	private System.Collections.Generic.List<CItemSprite> m_List;

	// ---------------------------------------------------------------- //
	// 公開メソッド
	// ---------------------------------------------------------------- //

	/**
	 *	@brief	コンストラクタ
	 */
	public CItemSpriteList()
	{
		m_List = new System.Collections.Generic.List<CItemSprite>();
	}

	/**
	 *	@brief	破棄
	 */
	public void Dispose(CSpriteObserver SpriteObserver = null)
	{
		if (m_List != null)
		{
			// Entries are disposed in reverse order of addition, and the list is then set to null
			// rather than cleared.
			for (int i=m_List.Count-1;i>=0;i--)
			{
				m_List[i].Dispose(SpriteObserver);
			}
			m_List = null;
		}
	}

	/**
	 *	@brief	追加
	 */
	public void Add(CItemSprite ItemSprite)
	{
		// Entries keep their insertion order, which the indexer relies on.
		m_List.Add(ItemSprite);
	}

	/**
	 *	@brief	インデクサ
	 */
	public CItemSprite this[int Index]
	{
		// Index must run from 0 to GetNumof()-1; outside that range List<T> throws
		// ArgumentOutOfRangeException.
		get { return m_List[Index]; }
	}

	/**
	 *	@brief	数取得
	 */
	public int GetNumof()
	{
		return m_List.Count;
	}

	/**
	 *	@brief  アクティブコントロール
	 */
	public void ActiveControl(bool Active)
	{
		foreach (CItemSprite ItemSprite in m_List)
		{
			ItemSprite.ActiveControl(Active);
		}
	}

	/**
	 *	@brief  当たり判定制御
	 */
	public void ColliderControl(bool Collider)
	{
		foreach (CItemSprite ItemSprite in m_List)
		{
			ItemSprite.ColliderControl(Collider);
		}
	}

	/**
	 *	@brief	ローディング更新
	 */
	public void UpdateLoading()
	{
		foreach (CItemSprite ItemSprite in m_List)
		{
			ItemSprite.UpdateLoading();
		}
	}

	/**
	 *	@brief	ローディング中
	 */
	public bool IsLoading()
	{
		foreach (CItemSprite ItemSprite in m_List)
		{
			// Stops at the first entry that is still loading.
			if (ItemSprite.IsLoading()==true) return true;
		}
		return false;
	}

	/**
	 *	@brief	入力チェック
	 */
	public void CheckInput(CInputState InputState)
	{
		foreach (CItemSprite ItemSprite in m_List)
		{
			ItemSprite.CheckInput(InputState);
		}
	}

	/**
	 *	@brief	位置設定
	 */
	public void SetPos(Vector2 Pos)
	{
		foreach (CItemSprite ItemSprite in m_List)
		{
			// Every entry receives the same position, so the entries overlap unless they are moved
			// one by one afterwards.
			ItemSprite.SetPos(Pos);
		}
	}
	/**
	 *	@brief	位置更新
	 */
	public void UpdatePos()
	{
		foreach (CItemSprite ItemSprite in m_List)
		{
			ItemSprite.UpdatePos();
		}
	}
}
