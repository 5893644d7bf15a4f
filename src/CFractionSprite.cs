/*
 * Shows a fraction as a numerator and a denominator number sprite with a slash sprite between
 * them. All three share one base position and base Z, so moving the base moves the whole fraction.
 * Setting either number, or the position, calls UpdateColumnPos. That method lays the three pieces
 * out in a row from m_Pos: left to right by default, or growing leftwards from m_Pos when right
 * justified. The number sprites only report edge positions after their first SetNumber, so both
 * numbers should be set before the layout is relied on.
 */
using UnityEngine;

public class CFractionSprite {
	private CSpriteBasePos m_BasePos;
	private CSpriteBaseZ m_BaseZ;
	private CNumberSprite m_NumeratorSprite;
	private CNumberSprite m_DenominatorSprite;
	private CSprite m_SlashSprite;
	/// <summary>
	/// The layout's anchor point. By default it is where the numerator starts; when right justified
	/// it is where the denominator ends.
	/// </summary>
	private Vector2 m_Pos;
	private bool m_RightJustified;

	public CFractionSprite( Vector2 pos, int ZOrder, CGameObjectFactory GameObjectFactory,
		CNumberSprite.ECGType CGType, string SlashCGName, Color color, int NumofDigit, float Scale = 1.0f ) {
		m_BasePos = new CSpriteBasePos();
		m_BaseZ = new CSpriteBaseZ();
		// Both numbers are built with the same position, style and digit count; their real
		// positions come from UpdateColumnPos.
		m_NumeratorSprite = GameObjectFactory.CreateNumberSprite( pos, ZOrder, CGType, color, NumofDigit, Scale );
		m_NumeratorSprite.SetBase( m_BasePos, m_BaseZ );
		m_DenominatorSprite = GameObjectFactory.CreateNumberSprite( pos, ZOrder, CGType, color, NumofDigit, Scale );
		m_DenominatorSprite.SetBase( m_BasePos, m_BaseZ );
		m_SlashSprite = GameObjectFactory.CreateUISprite( SlashCGName, "Slash", pos, ZOrder );
		// Pivot (0, 0.5) puts the slash's reference point at its left edge, mid height, the same
		// pivot CNumberSprite gives its digits.
		m_SlashSprite.SetPivot( new Vector2( 0, 0.5f ) );
		m_SlashSprite.SetColor( color );
		m_SlashSprite.SetBase( m_BasePos, m_BaseZ );
		m_Pos = pos;
		m_RightJustified = false;
	}

	public void Dispose() {
		if( m_SlashSprite != null ) {
			m_SlashSprite.Dispose();
			m_SlashSprite = null;
		}
		if( m_DenominatorSprite != null ) {
			m_DenominatorSprite.Dispose();
			m_DenominatorSprite = null;
		}
		if( m_NumeratorSprite != null ) {
			m_NumeratorSprite.Dispose();
			m_NumeratorSprite = null;
		}
	}

	public void ActiveControl( bool Active ) {
		if( m_NumeratorSprite != null ) {
			m_NumeratorSprite.ActiveControl( Active );
		}
		if( m_DenominatorSprite != null ) {
			m_DenominatorSprite.ActiveControl( Active );
		}
		if( m_SlashSprite != null ) {
			m_SlashSprite.ActiveControl( Active );
		}
	}

	public void ColliderControl( bool Collider ) {
		if( m_NumeratorSprite != null ) {
			m_NumeratorSprite.ColliderControl( Collider );
		}
		if( m_DenominatorSprite != null ) {
			m_DenominatorSprite.ColliderControl( Collider );
		}
		if( m_SlashSprite != null ) {
			m_SlashSprite.ColliderControl( Collider );
		}
	}

	public void SetNumerator( int Numerator ) {
		m_NumeratorSprite.SetNumber( Numerator );
		UpdateColumnPos();
	}

	public int GetNumerator() {
		return m_NumeratorSprite.GetNumber();
	}

	public void SetDenominator( int Denominator ) {
		m_DenominatorSprite.SetNumber( Denominator );
		UpdateColumnPos();
	}

	public int GetDenominator() {
		return m_DenominatorSprite.GetNumber();
	}

	/// <summary>
	/// Replaces only the shared base position; the base Z already given to the children stays.
	/// </summary>
	public void SetBasePos( CSpriteBasePos BasePos ) {
		m_BasePos = BasePos;
		m_NumeratorSprite.SetBasePos( m_BasePos );
		m_DenominatorSprite.SetBasePos( m_BasePos );
		m_SlashSprite.SetBasePos( m_BasePos );
		UpdatePos();
	}

	public void SetBase( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ ) {
		m_BasePos = BasePos;
		m_BaseZ = BaseZ;
		m_NumeratorSprite.SetBase( m_BasePos, m_BaseZ );
		m_DenominatorSprite.SetBase( m_BasePos, m_BaseZ );
		m_SlashSprite.SetBase( m_BasePos, m_BaseZ );
		UpdatePos();
	}

	public void SetPos( Vector2 Pos ) {
		m_Pos = Pos;
		// In right-justified mode UpdateColumnPos overwrites this numerator position again.
		m_NumeratorSprite.SetPos( Pos );
		UpdateColumnPos();
	}

	public void UpdatePos() {
		if( m_NumeratorSprite != null ) {
			m_NumeratorSprite.UpdatePos();
		}
		if( m_DenominatorSprite != null ) {
			m_DenominatorSprite.UpdatePos();
		}
		if( m_SlashSprite != null ) {
			m_SlashSprite.UpdatePos();
		}
	}

	/// <summary>
	/// Moves nothing by itself. The number sprites only read the flag when they rebuild, so the new
	/// mode shows at the next SetNumerator, SetDenominator or SetPos.
	/// </summary>
	public void SetRightJustified( bool RightJustified ) {
		m_RightJustified = RightJustified;
		m_NumeratorSprite.SetRightJustified( RightJustified );
		m_DenominatorSprite.SetRightJustified( RightJustified );
	}

	private void UpdateColumnPos() {
		// The denominator ends at m_Pos. The slash starts one slash width left of the
		// denominator's reported left position. The numerator, itself right justified, ends where
		// the slash begins.
		if( m_RightJustified ) {
			m_DenominatorSprite.SetPos( m_Pos );
			Vector2 CenterPos = m_DenominatorSprite.GetLeftPos() - new Vector2( m_SlashSprite.GetWidth() * 0.5f, 0 );
			m_SlashSprite.SetPos( CenterPos - new Vector2( m_SlashSprite.GetWidth() * 0.5f, 0 ) );
			m_NumeratorSprite.SetPos( CenterPos - new Vector2( m_SlashSprite.GetWidth() * 0.5f, 0 ) );
		}
		else {
			// Example: a numerator ending at x = 100 and a slash 20 wide put the slash at 100 and
			// the denominator at 120. If the numerator was never set, GetRightPos returns
			// Vector2.zero and the row starts from zero.
			Vector2 CenterPos = m_NumeratorSprite.GetRightPos();
			m_SlashSprite.SetPos( CenterPos );
			CenterPos += new Vector2( m_SlashSprite.GetWidth(), 0 );
			m_DenominatorSprite.SetPos( CenterPos );
		}
	}
}
