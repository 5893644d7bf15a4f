/*
 * Wraps a rectangular panel sprite that is anchored and pivoted at its top-left. A Rect's position
 * is therefore its top-left corner, and its size becomes the nine-slice size. SetShowMask(false)
 * is applied at creation.
 */
using UnityEngine;

public class CMaskSprite {
	private CSprite m_Mask;
	public CMaskSprite( Rect MaskRect, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory ) {
		m_Mask = new CSprite( GameObjectFactory.Create( EAssetGroup.S0000, "64Panel" ), "Mask", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder );
		m_Mask.SetPivot( new Vector2( 0, 1 ) );
		// The base is applied only when both parts are given; one alone is ignored.
		if( BasePos != null && BaseZ != null ) {
			m_Mask.SetBase( BasePos, BaseZ );
		}
		m_Mask.SetPos( MaskRect.position );
		m_Mask.Set9Slice( MaskRect.size );
		m_Mask.SetShowMask( false );
	}

	public void Dispose() {
		if( m_Mask != null ) {
			m_Mask.Dispose();
			m_Mask = null;
		}
	}

	public void ActiveControl( bool Active ) {
		m_Mask.ActiveControl( Active );
	}

	public void ColliderControl( bool Collider ) {
		m_Mask.ColliderControl( Collider );
	}

	public void SetShow( bool Show ) {
		m_Mask.SetShow( Show );
	}

	/// <summary>
	/// The pivot stays at the top-left, so a new rect moves that corner and resizes from it.
	/// </summary>
	public void SetRect( Rect rect ) {
		m_Mask.SetPos( rect.position );
		m_Mask.Set9Slice( rect.size );
	}

	public void UpdatePos() {
		m_Mask.UpdatePos();
	}

	public CSprite GetSprite() {
		return m_Mask;
	}
}
