/*
 * Dims the screen with a black panel stretched to 1920 by 1080 plus a small margin, shown at half
 * opacity.
 */
using UnityEngine;

public class CHalfBlackBackSprite {
	private CSprite m_Background;

	public CHalfBlackBackSprite( int ZOrder, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory ) {
		m_Background = new CSprite( GameObjectFactory.Create( EAssetGroup.S0000, "64Panel" ), "HalfBlackBack", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.MiddleCenter, Vector2.zero, ZOrder );
		if( BaseZ != null ) {
			m_Background.SetBaseZ( BaseZ );
		}
		m_Background.Set9Slice( new Vector2( 1920 + 0.2f, 1080 + 0.2f ) );
		m_Background.SetColor( Color.black );
		m_Background.SetAlpha( 0.5f );
	}

	public void Dispose() {
		if( m_Background != null ) {
			m_Background.Dispose();
			m_Background = null;
		}
	}

	public void ActiveControl( bool Active ) {
		m_Background.ActiveControl( Active );
	}

	public void SetSpriteObserver( CSpriteObserver SpriteObserver ) {
		SpriteObserver.Add( m_Background );
	}
	
	public void SetAlpha( float Rate ) {
		// Rate is scaled to the panel's 0.5 ceiling: Rate 1 gives alpha 0.5 and Rate 0.4 gives
		// 0.2. A fade from 0 to 1 therefore ends at the normal dim level.
		m_Background.SetAlpha( Rate * 0.5f );
	}
	
	public void UpdatePos() {
		m_Background.UpdatePos();
	}
}
