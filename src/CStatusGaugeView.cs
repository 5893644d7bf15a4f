/*
 * Draws a horizontal status gauge with these parts: a masked base sprite, a fill bar 300 pixels
 * wide times Numerator / Denominator, a label, an optional remaining-count label and a number
 * readout. With a slash asset name, the readout becomes value, slash, Denominator, using a second
 * number sprite. Without one, it is a single left-justified number. The constructor always shows
 * Denominator − Numerator. SetFractonNumber lets the caller choose between that remaining value
 * and Numerator, and it resizes the bar only when the shown value changes. BaseZ is optional; when
 * it is null, every part uses only BasePos.
 */
using UnityEngine;
using System;

public class CStatusGaugeView
{
	private CSprite					m_Base			= null;
	private CSprite					m_Gauge			= null;
	private CSprite					m_Label			= null;
	private CSprite					m_RemainLabel	= null;
	private CNumberSprite			m_Number		= null;
	private CNumberSprite			m_MaxNumber		= null;
	private CSprite					m_Slash			= null;

	public CStatusGaugeView( int Numerator, int Denominator, Vector2 Pos, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, string BaseCGName, string GaugeCGName, string LabelCGName, string RemainCGName, string SlashCGName, CNumberSprite.ECGType NumberCGType, int NumofDigit, CGameObjectFactory GameObjectFactory )
	{
		m_Base = GameObjectFactory.CreateUISprite( BaseCGName, "GaugeBase", Pos, ZOrder );
		m_Base.SetBasePos( BasePos );
		if ( BaseZ != null ) m_Base.SetBaseZ( BaseZ );
		m_Base.SetUseMask( true );
		// The bar starts 150 left of Pos with its pivot on the left edge, so a full bar spans from
		// Pos − 150 to Pos + 150 and it grows rightward.
		m_Gauge = GameObjectFactory.CreateUISprite( GaugeCGName, "Gauge", Pos + new Vector2( -150.0f, 0 ), ZOrder + 1 );
		m_Gauge.SetPivot( new Vector2( 0.0f, 0.5f ) );
		// Example: Numerator 30 and Denominator 120 give 300 × 0.25 = 75 wide. The float casts
		// avoid integer division; a Denominator of 0 yields Infinity or NaN rather than an
		// exception.
		m_Gauge.Set9Slice( new Vector2( 300.0f * ( (float) Numerator / (float) Denominator ), 48.0f ) );
		// Parented to the base, which has masking switched on above.
		m_Gauge.SetParent( m_Base, false );
		m_Gauge.SetBasePos( BasePos );
		if ( BaseZ != null ) m_Gauge.SetBaseZ( BaseZ );

		m_Label = GameObjectFactory.CreateUISprite( LabelCGName, "GaugeLabel", Pos + new Vector2( -102.0f, 0.0f ), ZOrder + 2 );
		m_Label.SetBasePos( BasePos );
		if ( BaseZ != null ) m_Label.SetBaseZ( BaseZ );

		// The remaining label is skipped only for an exact empty string; the slash test below uses
		// IsNullOrEmpty instead.
		if ( RemainCGName != String.Empty )
		{
			m_RemainLabel = GameObjectFactory.CreateUISprite( RemainCGName, "RemainLabel", Pos + new Vector2( -34.0f, 0.0f ), ZOrder + 2 );
			m_RemainLabel.SetBasePos( BasePos );
			if ( BaseZ != null ) m_RemainLabel.SetBaseZ( BaseZ );
		}
		else
		{
			m_RemainLabel = null;
		}

		if ( string.IsNullOrEmpty( SlashCGName ) )
		{
			m_Number = GameObjectFactory.CreateNumberSprite( Pos + new Vector2( -10.0f, 0.0f ), ZOrder + 2, NumberCGType, Color.white, NumofDigit, 1.0f, null, null );
			m_Number.SetLeftJustified( true );
			m_MaxNumber = null;
			m_Slash = null;
		}
		else
		{
			// The value is right-justified at Pos and the maximum left-justified at Pos + 20, on
			// either side of the slash at Pos + 10.
			m_Number = GameObjectFactory.CreateNumberSprite( Pos + new Vector2( 0.0f, 0.0f ), ZOrder + 2, NumberCGType, Color.white, NumofDigit, 1.0f, null, null );
			m_Number.SetRightJustified( true );
			m_MaxNumber = GameObjectFactory.CreateNumberSprite( Pos + new Vector2( 20.0f, 0.0f ), ZOrder + 2, NumberCGType, Color.white, NumofDigit, 1.0f, null, null );
			m_MaxNumber.SetLeftJustified( true );
			m_MaxNumber.SetNumber( Denominator );
			if ( BaseZ != null )
			{
				m_MaxNumber.SetBase( BasePos, BaseZ );
			}
			else
			{
				m_MaxNumber.SetBasePos( BasePos );
			}
			m_Slash = GameObjectFactory.CreateUISprite( SlashCGName, "Slash", Pos + new Vector2( 10.0f, 0.0f ), ZOrder + 2 );
			m_Slash.SetBasePos( BasePos );
			if ( BaseZ != null ) m_Slash.SetBaseZ( BaseZ );
		}
		// Always the remaining amount at construction. For example, 30 of 120 shows 90 while the
		// bar is 75 wide, a quarter full.
		m_Number.SetNumber( Denominator - Numerator );
		if ( BaseZ != null )
		{
			m_Number.SetBase( BasePos, BaseZ );
		}
		else
		{
			m_Number.SetBasePos( BasePos );
		}
	}

	public void Dispose()
	{
		// Parts are released in reverse order of creation and nulled, so a second Dispose call
		// does nothing.
		if ( m_Slash != null )
		{
			m_Slash.Dispose();
			m_Slash = null;
		}
		if ( m_MaxNumber != null )
		{
			m_MaxNumber.Dispose();
			m_MaxNumber = null;
		}
		if ( m_Number != null )
		{
			m_Number.Dispose();
			m_Number = null;
		}
		if ( m_RemainLabel != null )
		{
			m_RemainLabel.Dispose();
			m_RemainLabel = null;
		}
		if ( m_Label != null )
		{
			m_Label.Dispose();
			m_Label = null;
		}
		if ( m_Gauge != null )
		{
			m_Gauge.Dispose();
			m_Gauge = null;
		}
		if ( m_Base != null )
		{
			m_Base.Dispose();
			m_Base = null;
		}
	}

	public void ActiveControl( bool Active )
	{
		if ( m_Base != null )
		{
			m_Base.ActiveControl( Active );
		}
		if ( m_Label != null )
		{
			m_Label.ActiveControl( Active );
		}
		if ( m_RemainLabel != null )
		{
			m_RemainLabel.ActiveControl( Active );
		}
		if ( m_Gauge != null )
		{
			m_Gauge.ActiveControl( Active );
		}
		if ( m_Number != null )
		{
			m_Number.ActiveControl( Active );
		}
		if ( m_MaxNumber != null )
		{
			m_MaxNumber.ActiveControl( Active );
		}
		if ( m_Slash != null )
		{
			m_Slash.ActiveControl( Active );
		}
	}

	public void SetFractonNumber( int Numerator, int Denominator, bool Remain )
	{
		// m_Number and m_Gauge are used without null checks, so this must be called before
		// Dispose.
		var change = false;

		// Remain true shows Denominator − Numerator, and false shows Numerator. The bar width
		// always uses Numerator / Denominator either way.
		var Value = ( Remain ) ? Denominator - Numerator : Numerator;
		// number更新
		if ( m_Number.GetNumber() != Value )
		{
			change = true;
			m_Number.SetNumber( Value );
		}
		// max number更新
		if ( m_MaxNumber != null )
		{
			// The maximum is updated on its own and does not set change, so a new Denominator with
			// the same shown value leaves the bar width unchanged.
			if ( m_MaxNumber.GetNumber() != Denominator )
			{
				m_MaxNumber.SetNumber( Denominator );
			}
		}

		// ゲージ更新
		if ( change == true )
		{
			// Example: after construction with (30, 120), a call with (40, 120, true) changes the
			// shown value from 90 to 80, so the bar is redrawn 100 wide.
			m_Gauge.Set9Slice( new Vector2( 300.0f * ( (float) Numerator / (float) Denominator ), 48.0f ) );
		}
	}

	public void UpdatePos()
	{
		if ( m_Base != null )
		{
			m_Base.UpdatePos();
		}
		if ( m_Gauge != null )
		{
			m_Gauge.UpdatePos();
		}
		if ( m_Label != null )
		{
			m_Label.UpdatePos();
		}
		if ( m_RemainLabel != null )
		{
			m_RemainLabel.UpdatePos();
		}
		if ( m_Number != null )
		{
			m_Number.UpdatePos();
		}
		if ( m_MaxNumber != null )
		{
			m_MaxNumber.UpdatePos();
		}
		if ( m_Slash != null )
		{
			m_Slash.UpdatePos();
		}
	}
}
