/*
 * Groups CSprite instances so one call applies the same state change, base, position update or
 * input pass to each sprite in insertion order.
 */
using UnityEngine;

using System.Collections.Generic;



public class CSpriteList {

	private List<CSprite> m_List;					// リスト.



	// コンストラクタ.

	public CSpriteList() {

		m_List = new List<CSprite>();

	}



	// 破棄.

	public void Dispose() {

		// Disposes from last to first and then empties the list, so the list holds no disposed
		// sprites afterwards.
		for( int i = m_List.Count - 1; i >= 0; i-- ) {

			m_List[ i ].Dispose();

		}



		m_List.Clear();

	}



	// 数を取得.

	public int GetNumof() {

		return m_List.Count;

	}



	// 追加.

	public void Add( CSprite sprite ) {

		m_List.Add( sprite );

	}



	// スプライト取得.

	public CSprite this[ int Index ] {

		get {

			return m_List[ Index ];

		}

	}



	// 動作状態オン・オフ.

	public void ActiveControl( bool Active ) {

		foreach( CSprite sprite in m_List ) {

			sprite.ActiveControl( Active );

		}

	}



	// コライダーオン・オフ.

	public void ColliderControl( bool Collider ) {

		foreach( CSprite sprite in m_List ) {

			sprite.ColliderControl( Collider );

		}

	}



	// 表示状態オン・オフ.

	public void SetShow( bool Show ) {

		foreach( CSprite sprite in m_List ) {

			sprite.SetShow( Show );

		}

	}



	// スプライト監視設定.

	public void SetSpriteObserver( CSpriteObserver SpriteObserver ) {

		// Registers every current member with the observer. Sprites added to this list later are
		// not registered.
		foreach( CSprite sprite in m_List ) {

			SpriteObserver.Add( sprite );

		}

	}



	// ベースを設定.

	public void SetBase( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ ) {

		foreach( CSprite sprite in m_List ) {

			sprite.SetBase( BasePos, BaseZ );

		}

	}



	// 座標を更新.

	public void UpdatePos() {

		foreach( CSprite sprite in m_List ) {

			sprite.UpdatePos();

		}

	}



	// 入力チェック.

	public void CheckInput( CInputState InputState ) {

		foreach( CSprite sprite in m_List ) {

			sprite.CheckInput( InputState );

		}

	}



	// 入力クリア.

	public void ClearInput() {

		foreach( CSprite sprite in m_List ) {

			sprite.ClearInput();

		}

	}



	// タップされたかどうか.

	public bool IsTapped() {

		// Returns at the first tapped sprite, so the remaining sprites are not queried.
		foreach( CSprite sprite in m_List ) {

			if( sprite.IsTapped() == true ) {

				return true;

			}

		}



		return false;

	}

}
