/*
 * Shows the home-screen character as one asynchronously loaded sprite chosen from the user's main
 * card, and rebuilds it only when that card's image changes. Create picks or replaces the sprite.
 * Update then advances loading, caps the hit area width and feeds input each time it is called.
 * UpdatePos and SetShow pass through to the sprite. Every method tolerates a null sprite, which is
 * the state before Create, after Dispose, or when the main card has no home image.
 */
using UnityEngine;

/// <summary>
/// ホームのキャラクター.
/// </summary>
public class CHomeCharacter {
	//==============================================================
	// メンバ
	//--------------------------------------------------------------

	//! 表示中のキャラ.
	private CAsyncSprite		m_Character;

	//==============================================================
	// メソッド
	//--------------------------------------------------------------
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public CHomeCharacter() {
		m_Character = null;
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public void	Dispose() {
		if( m_Character != null ) {
			m_Character.Dispose();
			m_Character = null;
		}
	}

	/// <summary>
	/// アクティブ操作.
	/// </summary>
	public void	ActiveControl( bool Active ) {
		if( m_Character != null ) {
			m_Character.ActiveControl( Active );
		}
	}

	/// <summary>
	/// Collider操作.
	/// </summary>
	/// <param name="Collider">入力可能か.</param>
	public void ColliderControl( bool Collider ) {
		if( m_Character != null ) {
			m_Character.ColliderControl( Collider );
		}
	}
	
	/// <summary>
	/// 作成.
	/// </summary>
	/// <param name="gameData">ゲームデータ.</param>
	/// <param name="BasePos">基本位置.</param>
	/// <param name="Show">表示設定.</param>
	/// <param name="GameObjectFactory">ゲームオブジェクトファクトリー.</param>
	public void	Create( GameData gameData, CSpriteBasePos BasePos, bool Show, CGameObjectFactory GameObjectFactory ) {
	    string fileName = "";

		// An empty name means the main card has no home image, and the else branch then removes
		// any character left from earlier.
		fileName = gameData.m_userCommon.m_mainCard.getCardFile(GameStatus.CardImageType.HomeChara);

		if (fileName != "") {
			// 同じキャラを表示中なら何もしない
			if (m_Character != null && m_Character.GetAssetName() == fileName) {
				// Returning here keeps the loaded sprite and its state instead of reloading the
				// same asset.
				return;
			}

			// キャラいたら削除
			if (m_Character != null)
			{
				m_Character.Dispose();
				m_Character = null;
			}
            m_Character = new CAsyncSprite("Character",
				                            fileName,
			                                AssetPath.Type.Card,
			                                Project.Unity.Scene.Canvas.Layer1,
			                                Project.Anchor.BottomLeft,
			                                Vector2.zero,
			                                60,
			                                GameObjectFactory,
			                                1.0f,
																			string.Empty);
            // A (0,0) pivot is the bottom-left corner in Unity's RectTransform terms, which
            // matches the BottomLeft anchor given above. Z is fixed at 60 with a fresh default Z
            // base rather than a shared one.
            m_Character.SetPivot(new Vector2(0.0f, 0.0f));
            m_Character.SetBase(BasePos, new CSpriteBaseZ());
            m_Character.SetDownSemiTransparent(false);
            m_Character.SetShow(Show);
        }
        else
        {
            if (m_Character != null) {
                m_Character.Dispose();
                m_Character = null;
            }
        }
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public void Update( CInputState InputState ) {
		if( m_Character != null ) {
			m_Character.UpdateLoading();
			
			// 当たり判定サイズ変更
			// x については800px固定にして、yについてはテクスチャいっぱいにする
			if( m_Character.GetSprite().GetColliderSize().x > 800.0f )
			{
				// Only the width is capped. For example, a 1024-wide collider on a sprite 900 tall
				// becomes 800 by 900, while a collider that is already 800 or narrower is left as
				// it is.
				m_Character.GetSprite().SetColliderSize( new Vector2( 800.0f, m_Character.GetSizeDelta().y ) );
			}
			
			// Input is checked after the resize, so the check in this frame uses the capped area.
			m_Character.CheckInput( InputState, false, null );
		}
	}

	/// <summary>
	/// 座標更新.
	/// </summary>
	public void	UpdatePos() {
		if( m_Character != null ) {
			m_Character.UpdatePos();
		}
	}
	
	/// <summary>
	/// 表示設定.
	/// </summary>
	/// <param name="Show">表示するか.</param>
	public void	SetShow( bool Show ) {
		if( m_Character != null ) {
			m_Character.SetShow( Show );
		}
	}
	
	/// <summary>
	/// CAsyncSpriteの取得.
	/// </summary>
	/// <returns>表示中のキャラのスプライト.</returns>
	public CAsyncSprite GetAsyncSprite()
	{
		// This may return null, so callers must check before use.
		return m_Character;
	}
}
