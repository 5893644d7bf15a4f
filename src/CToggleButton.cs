/*
 * Keeps an ordered list of sprites and shows only the one at the active index, so the same class
 * works as a two-state On/Off button or a button with more states. The two-state constructor adds
 * the Off sprite first and the On sprite second, which is why index 1 means On. Position,
 * collider, input and observer calls go to every sprite in the list. GetPos reads only the first
 * sprite, and IsTapped asks the list as a whole.
 */
using UnityEngine;

/// <summary>
/// 複数のスプライトを切り替えて表示するトグルボタン
/// </summary>
public class CToggleButton
{
	private CSpriteList m_SpriteList;		// スプライトリスト
	private int m_ActiveIndex;				// 表示中のインデックス

	// 作成
	public CToggleButton()
	{
		m_SpriteList = new CSpriteList();
	}

	// 作成(Off/Onの2状態)
	public CToggleButton(GameObject gameObjectOn, GameObject gameObjectOff, string Name, Project.Anchor anchor, Vector2 pos, int SortingOrder)
	{
		m_SpriteList = new CSpriteList();
		// Off goes in at index 0 and On at index 1, and SetOn and IsOn depend on this order; both
		// sprites share anchor, position and sorting order, so they overlap exactly.
		m_SpriteList.Add(new CSprite(gameObjectOff, Name + "Off", Project.Unity.Scene.Canvas.Layer1, anchor, pos, SortingOrder, 1));
		m_SpriteList.Add(new CSprite(gameObjectOn, Name + "On", Project.Unity.Scene.Canvas.Layer1, anchor, pos, SortingOrder, 1));
		// Starts Off, and through ActiveControl this also hides the On sprite.
		SetOn(false);
	}

	// 破棄
	public void Dispose()
	{
		if( m_SpriteList != null )
		{
			m_SpriteList.Dispose();
			m_SpriteList = null;
		}
	}

	// スプライトの追加
	public void AddSprite(CSprite sprite)
	{
		m_SpriteList.Add(sprite);
	}

	// On/Offの設定
	public void SetOn(bool On)
	{
		m_ActiveIndex = On ? 1 : 0;
		ActiveControl(true);
	}

	// Onかどうか
	public bool IsOn()
	{
		return m_ActiveIndex == 1;
	}

	// 表示インデックスの設定
	public void SetActiveIndex(int ActiveIndex)
	{
		// The index is not range-checked; a value outside the list hides every sprite, because no
		// i matches it in ActiveControl.
		m_ActiveIndex = ActiveIndex;
		ActiveControl(true);
	}

	// 表示インデックスの取得
	public int GetActiveIndex()
	{
		return m_ActiveIndex;
	}

	// 次の状態へ切り替え
	public void Toggle()
	{
		// Wraps around the sprite count: with two sprites 0 becomes 1 and 1 becomes 0, and with
		// three sprites 2 returns to 0. The count is the divisor, so the list needs at least one
		// sprite.
		m_ActiveIndex = (m_ActiveIndex + 1) % m_SpriteList.GetNumof();
		ActiveControl(true);
	}

	// 表示設定
	public void ActiveControl(bool Active)
	{
		// True shows only the sprite at the active index; false hides the whole list whatever the
		// index is.
		if( Active )
		{
			for( int i = 0; i < m_SpriteList.GetNumof(); i++ )
			{
				m_SpriteList[i].ActiveControl(i == m_ActiveIndex);
			}
		}
		else
		{
			m_SpriteList.ActiveControl(false);
		}
	}

	// コライダーの設定
	public void ColliderControl(bool Collider)
	{
		m_SpriteList.ColliderControl(Collider);
	}

	// 基準設定
	public void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ)
	{
		m_SpriteList.SetBase(BasePos, BaseZ);
	}

	// 更新
	public void UpdatePos()
	{
		m_SpriteList.UpdatePos();
	}

	// 入力チェック
	public void CheckInput(CInputState InputState)
	{
		m_SpriteList.CheckInput(InputState);
	}

	// タップしたかどうか
	public bool IsTapped()
	{
		return m_SpriteList.IsTapped();
	}

	// 位置の設定
	public void SetPos(Vector2 pos)
	{
		for( int i = 0; i < m_SpriteList.GetNumof(); i++ )
		{
			m_SpriteList[i].SetPos(pos);
		}
	}

	// 位置の取得
	public Vector2 GetPos()
	{
		// Reads only the first sprite and relies on SetPos keeping all sprites at one place; the
		// list needs at least one sprite.
		return m_SpriteList[0].GetPos();
	}

	// スプライトオブザーバーへの登録
	public void SetSpriteObserver(CSpriteObserver SpriteObserver)
	{
		for( int i = 0; i < m_SpriteList.GetNumof(); i++ )
		{
			SpriteObserver.Add(m_SpriteList[i]);
		}
	}

	// コライダーサイズの設定
	public void SetColliderSize(Vector2 size)
	{
		for( int i = 0; i < m_SpriteList.GetNumof(); i++ )
		{
			m_SpriteList[i].SetColliderSize(size);
		}
	}
}
