/*
 * Builds a radio button from two overlapping sprites, one for the unchecked look and one for the
 * checked look, plus a label. All three share the optional parent, base position and base Z.
 * UpdateShow derives their visibility from m_Show and m_On: exactly one sprite is visible while
 * shown, and none while hidden. Input is fed to all three parts, and a tap on any of them counts
 * as a tap on the button.
 */
using UnityEngine;

public class CRadioButton
{
	private CSprite			m_RadioButtonOff;	//未チェック時のラジオボタン
	private CSprite			m_RadioButtonOn;	//チェック時のラジオボタン
	private CTextSprite	m_Text;		//ラジオボタンのテキスト
	private bool			m_Show;				//ラジオボタンの表示状態
	private bool			m_On;				//ラジオボタンの状態

	public CRadioButton( Vector2 Pos, Vector2 TextPos, int ZOrder, string Text, Vector2 textRect, CGameObjectFactory GameObjectFactory, int FontSize = 32, CSpriteBasePos BasePos = null, CSpriteBaseZ BaseZ = null, CSprite ParentSprite = null )
	{
		m_RadioButtonOff	= GameObjectFactory.CreateUISprite( "common_btn_radio_off", "RadioButtonOff", Vector2.zero, ZOrder );
		if( ParentSprite != null )
		{
			m_RadioButtonOff.SetParent( ParentSprite, false );
		}
		if( BasePos != null )
		{
			m_RadioButtonOff.SetBasePos( BasePos );
		}
		if( BaseZ != null )
		{
			m_RadioButtonOff.SetBaseZ( BaseZ );
		}
		m_RadioButtonOff.SetPos( Pos );
		m_RadioButtonOn		= GameObjectFactory.CreateUISprite( "common_btn_radio_on", "RadioButtonOn", Vector2.zero, ZOrder );
		if( ParentSprite != null )
		{
			m_RadioButtonOn.SetParent( ParentSprite, false );
		}
		if( BasePos != null )
		{
			m_RadioButtonOn.SetBasePos( BasePos );
		}
		if( BaseZ != null )
		{
			m_RadioButtonOn.SetBaseZ( BaseZ );
		}
		m_RadioButtonOn.SetPos( Pos );
		// Widens the hit area to reach the label. With Pos.x 100, TextPos.x 160, a sprite width of
		// 40 and a 40×40 collider, the width grows by 160-100-20 = 40 to 80; the height is raised
		// to the label height when that is larger.
		Vector2	ButtonSize	= m_RadioButtonOff.GetColliderSize() + new Vector2( TextPos.x - Pos.x - m_RadioButtonOff.GetSize().x / 2, 0.0f );
		if( ButtonSize.y < textRect.y )
		{
			ButtonSize.y	= textRect.y;
		}
		// Offsets the collider by half the extra width, (80-40)/2 = 20 in that example, which
		// moves its center toward the label.
		Vector2	ButtonOffset	= new Vector2( ( ButtonSize.x - m_RadioButtonOff.GetSize().x ) / 2, 0.0f );
		m_RadioButtonOff.SetColliderSize( ButtonSize );
		m_RadioButtonOff.SetColliderOffset( ButtonOffset );
		m_RadioButtonOn.SetColliderSize( ButtonSize );
		m_RadioButtonOn.SetColliderOffset( ButtonOffset );

		m_Text		= GameObjectFactory.CreateTextSprite( "RadioButtonText", Vector2.zero, ZOrder + 1, FontSize, textRect );
		if( ParentSprite != null )
		{
			m_Text.SetParent( ParentSprite );
		}
		if( BasePos != null )
		{
			m_Text.SetBasePos( BasePos );
		}
		if( BaseZ != null )
		{
			m_Text.SetBaseZ( BaseZ );
		}
		m_Text.SetPos( TextPos );
		m_Text.SetColor( Color.black );
		m_Text.SetText( Text );

		// The button starts shown and unchecked; SetState then applies that state to the sprites.
		m_Show	= true;
		m_On	= false;
		SetState( false );
	}

	public void	Dispose()
	{
		if( m_Text != null )
		{
			m_Text.Dispose();
			m_Text	= null;
		}

		if( m_RadioButtonOn != null )
		{
			m_RadioButtonOn.Dispose();
			m_RadioButtonOn	= null;
		}

		if( m_RadioButtonOff != null )
		{
			m_RadioButtonOff.Dispose();
			m_RadioButtonOff	= null;
		}
	}

	public void ActiveControl( bool Active )
	{
		if( m_RadioButtonOff != null )
		{
			m_RadioButtonOff.ActiveControl( Active );
		}
		if( m_RadioButtonOn != null )
		{
			m_RadioButtonOn.ActiveControl( Active );
		}
		if( m_Text != null )
		{
			m_Text.ActiveControl( Active );
		}
	}

	public void	ColliderControl( bool Collider )
	{
		if( m_RadioButtonOff != null )
		{
			m_RadioButtonOff.ColliderControl( Collider );
		}
		if( m_RadioButtonOn != null )
		{
			m_RadioButtonOn.ColliderControl( Collider );
		}
		if( m_Text != null )
		{
			m_Text.ColliderControl( Collider );
		}
	}

	public void UpdatePos()
	{
		m_RadioButtonOff.UpdatePos();
		m_RadioButtonOn.UpdatePos();
		m_Text.UpdatePos();
	}

	/// <summary>
	/// Both setters only store their flag and recompute visibility from both flags, so they can be
	/// called in any order.
	/// </summary>
	public void	SetState( bool On )
	{
		m_On	= On;
		UpdateShow();
	}

	public void	SetShow( bool Show )
	{
		m_Show	= Show;
		UpdateShow();
	}

	private void UpdateShow()
	{
		m_RadioButtonOff.SetShow(	m_Show && !m_On );
		m_RadioButtonOn.SetShow(	m_Show &&  m_On );
		m_Text.SetShow( m_Show );
	}

	public void CheckInput( CInputState InputState, bool CheckInMask = false )
	{
		m_RadioButtonOff.CheckInput( InputState, CheckInMask );
		m_RadioButtonOn.CheckInput( InputState, CheckInMask );
		m_Text.CheckInput( InputState, CheckInMask );
	}

	public bool IsTapped()
	{
		return m_RadioButtonOff.IsTapped() || m_RadioButtonOn.IsTapped() || m_Text.IsTapped();
	}
}
