/*
 * Moves a single 64 px tall scroll box along a vertical track that starts at m_OriginPos. The
 * caller sets the box position as a rate rather than in pixels.
 */
using UnityEngine;

public class CScrollBar
{
	private Vector2	m_OriginPos;	//スクロールした時の戻り先座標
	private float	m_MovableHeight;//移動できる高さ

	private CSprite		m_ScrollBox;	//スクロールボックス

	public CScrollBar( Vector2 Pos, int ZOrder, float MovableHeight, CGameObjectFactory GameObjectFactory, CSpriteBasePos BasePos = null, CSpriteBaseZ BaseZ = null )
	{
		m_OriginPos		= Pos;
		m_MovableHeight	= MovableHeight;

		m_ScrollBox	= GameObjectFactory.CreateUISprite( "common_img_scroll", "ScrollBox", Vector2.zero, ZOrder );
		if( BasePos != null )
		{
			m_ScrollBox.SetBasePos( BasePos );
		}
		if( BaseZ != null )
		{
			m_ScrollBox.SetBaseZ( BaseZ );
		}
		m_ScrollBox.Set9Slice( new Vector2( m_ScrollBox.GetSize().x, 64 ) );
		m_ScrollBox.SetPos( m_OriginPos );
	}

	public void	Dispose()
	{
		if( m_ScrollBox != null )
		{
			m_ScrollBox.Dispose();
			m_ScrollBox	= null;
		}
	}

	public void ActiveControl( bool Active )
	{
		if( m_ScrollBox != null )
		{
			m_ScrollBox.ActiveControl( Active );
		}
	}

	public void SetShow( bool Show )
	{
		m_ScrollBox.SetShow( Show );
	}

	public void SetBase( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ )
	{
		m_ScrollBox.SetBase( BasePos, BaseZ );
	}

	public void UpdatePos()
	{
		m_ScrollBox.UpdatePos();
	}

	//スクロールバーのボタン部を進捗度で動かす
	public void	SetBoxPosByRate( float Rate )
	{
		// Rate 0 puts the box at the origin and rate 1 puts it MovableHeight away; with a height
		// of 215, a rate of 0.4 gives an offset of 86. The rate is not clamped here.
		m_ScrollBox.SetPos( m_OriginPos + new Vector2( 0, m_MovableHeight * Rate ) );
	}
}
