/*
 * Keeps sprites of any CBaseSprite type in a list and forwards input checks, position updates,
 * base assignment and active and collider switches to each entry in insertion order.
 */
using UnityEngine;

using System.Collections.Generic;



public class CSpriteObserver {

	// メンバ変数.

	private List<CBaseSprite> m_BaseSpriteList;					// ベーススプライトリスト.



	// コンストラクタ.

	public CSpriteObserver() {

		m_BaseSpriteList = new List<CBaseSprite>();

	}



	// 追加.

	public void Add( CBaseSprite BaseSprite ) {

		// Duplicates are not rejected, so a sprite added twice receives every forwarded call
		// twice.
		m_BaseSpriteList.Add( BaseSprite );

	}



	// 消去.

	public void Erase( CBaseSprite BaseSprite ) {

		// List.Remove drops only the first matching entry and does nothing when the sprite is
		// absent.
		m_BaseSpriteList.Remove( BaseSprite );

	}



	// 入力チェック.

	public void CheckInput( CInputState InputState ) {

		CBaseSprite BaseSprite;



		// リスト全検索.

		foreach( var BaseSpritePair in m_BaseSpriteList ) {

			BaseSprite = BaseSpritePair;

			// Calls the base overload, so every sprite gets the default mask arguments.
			BaseSprite.CheckInput( InputState );

		}

	}



	// 座標更新.

	public void UpdatePos() {

		CBaseSprite BaseSprite;



		// リスト全検索.

		foreach( var BaseSpritePair in m_BaseSpriteList ) {

			BaseSprite = BaseSpritePair;

			BaseSprite.UpdatePos();

		}

	}



	// ベース設定.

	public void SetBase( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ ) {

		CBaseSprite BaseSprite;



		// リスト全検索.

		foreach( var BaseSpritePair in m_BaseSpriteList ) {

			BaseSprite = BaseSpritePair;

			BaseSprite.SetBase( BasePos, BaseZ );

		}

	}



	// 動作状態オン・オフ.

	public void ActiveControl( bool Active ) {

		CBaseSprite BaseSprite;



		// リスト全検索.

		foreach( var BaseSpritePair in m_BaseSpriteList ) {

			BaseSprite = BaseSpritePair;

			BaseSprite.ActiveControl( Active );

		}

	}



	// コライダーオン・オフ.

	public void ColliderControl( bool Collider ) {

		CBaseSprite BaseSprite;



		// リスト全検索.

		foreach( var BaseSpritePair in m_BaseSpriteList ) {

			BaseSprite = BaseSpritePair;

			BaseSprite.ColliderControl( Collider );

		}

	}

}
