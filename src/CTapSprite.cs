/*
 * Provides an invisible tap area. It builds a CSprite from a panel object, optionally parents it
 * and gives it a base, sizes it with 9-slice and sets its alpha to zero. Other calls pass straight
 * to that sprite. The collider is created only when ColliderControl(true) runs.
 */
using UnityEngine;

using Project;
using Scene = Project.Unity.Scene;




public class CTapSprite : CCtrlBase {

	// メンバ変数.

	private CSprite m_Sprite;				// スプライト.



	// コンストラクタ.

	public CTapSprite( Vector2 Size, Anchor anchor, int ZOrder, CGameObjectFactory GameObjectFactory, CSprite ParentSprite = null, CSpriteBasePos BasePos = null, CSpriteBaseZ BaseZ = null, CGameObjectReserver GameObjectReserver = null ) {

		// スプライト作成.
		// 絵無しスプライトだと当たり判定が正常に動作しなかったため透明なスプライトを用意する.
		// GameObjectReserverが指定されていたらGameObjectFactoryの代わりに使用する.
		m_Sprite = new CSprite( ( GameObjectReserver != null ) ? GameObjectReserver.CreateGameObject( "64Panel" ) : GameObjectFactory.Create( EAssetGroup.S0000, "64Panel" ), "ScreenTap", Scene.Canvas.Layer1, anchor, Vector2.zero, ZOrder, 1 );



		// 親スプライトが指定されていたら親スプライト下に.

		if( ParentSprite != null ) {

			// The sprite is attached under the parent without mask checking.
			m_Sprite.SetParent( ParentSprite );

		}



		// 座標とZのベースが指定されていたらベースを設定.

		if( ( BasePos != null ) && ( BaseZ != null ) ) {

			// A base is applied only when both BasePos and BaseZ are supplied; otherwise the
			// sprite's own default base objects stay.
			m_Sprite.SetBase( BasePos, BaseZ );

		}



		// サイズ設定.

		m_Sprite.Set9Slice( Size );



		// アルファを０に設定.

		m_Sprite.SetAlpha( 0f );

	}



	// 破棄.

	public override void Dispose() {

		// Guarded so a second Dispose does nothing.
		if( m_Sprite != null ) {

			m_Sprite.Dispose();

			m_Sprite = null;

		}

	}



	// 動作状態オン・オフ.

	public override void ActiveControl( bool Active ) {

		// 動作状態オン・オフ更新.

		m_Sprite.ActiveControl( Active );

	}



	// コライダーオン・オフ.

	public override void ColliderControl( bool Collider ) {

		// コライダーオン・オフ更新.

		m_Sprite.ColliderControl( Collider );

	}



	// スプライト監視を設定.

	public void SetSpriteObserver( CSpriteObserver SpriteObserver ) {

		// スプライト監視に追加.

		SpriteObserver.Add( m_Sprite );

	}



	// 座標を設定.

	public void SetPos( Vector2 Pos ) {

		m_Sprite.SetPos( Pos );

	}



	// 座標を更新.

	public new void UpdatePos() {

		// Declared with new, so it runs only when called through a CTapSprite reference, not
		// through a CCtrlBase one.
		m_Sprite.UpdatePos();

	}



	// 入力チェック.

	public new void CheckInput( CInputState InputState, bool CheckInMask = false, CSprite MaskSprite = null ) {

		// The mask arguments pass through unchanged to the sprite's own mask choice.
		m_Sprite.CheckInput( InputState, CheckInMask, MaskSprite );

	}



	// 入力クリア.

	public new void ClearInput() {

		m_Sprite.ClearInput();

	}



	// タップされたかどうか.

	public bool IsTapped() {

		return m_Sprite.IsTapped();

	}

}
