/*
 * Holds an offset that can chain to a parent offset. Get sums the whole chain, so own (5, 0) under
 * parent (10, 10) gives (15, 10); GetRelative returns only the own part.
 */
using UnityEngine;



public class CSpriteBasePos {

	// メンバ変数.

	private Vector2 m_Pos;					// 座標.

	private CSpriteBasePos m_Parent;		// 親のベース座標.



	// コンストラクタ.

	public CSpriteBasePos() {

		m_Pos = Vector2.zero;

		m_Parent = null;

	}



	// 座標を設定.

	public void Set( Vector2 Pos ) {

		m_Pos = Pos;

	}



	// 座標を取得.

	public Vector2 Get() {

		return m_Pos + ( m_Parent != null ? m_Parent.Get() : Vector2.zero );

	}



	// 相対座標を取得.

	public Vector2 GetRelative() {

		return m_Pos;

	}



	// 親を設定.

	public void SetParent( CSpriteBasePos Parent ) {

		m_Parent = Parent;

	}

}
