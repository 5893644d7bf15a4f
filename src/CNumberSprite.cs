/*
 * Draws the absolute value of an integer as a row of digit sprites, with one slot per digit in
 * NumofDigit. Each slot holds a sprite, or null for a suppressed leading zero. SetNumber, and
 * SetPos after the first build, rebuild the row through CreateSpriteList. That method disposes the
 * old digits, makes new ones from the pool factory or from image names formatted for the CG type,
 * then shifts them for center or right justification. Justification and fixed-width flags are only
 * read during a rebuild, so they should be set before SetNumber.
 */
using UnityEngine;
using System.Collections.Generic;

public class CNumberSprite : CBaseSprite {
	public enum ECGType {
		COMMON_NUM,
		COMMON_NUM_LP,
		COMMON_NUM_EXP,
		COMMON_NUM_CARD_LV,
		RESULT_NUM_L,
		RESULT_NUM_L_PINK,
		RESULT_NUM_M,
		RESULT_NUM_PERFECT,
		RESULT_NUM_GOOD,
		RESULT_NUM_BAD,
		RESULT_NUM_MISS,
		RESULT_NUM_COMBO,
		RESULT_NUM_TRUST,
		RESULT_NUM_FAN,
		RESULT_NUM_PLVBAR,
		MEMORY_NUM_LV,
		MEMORY_NUM_TRUST,
		LOADING_NUM,
	}

	/// <summary>
	/// When set, digit images are cloned from this pool instead of being created by name.
	/// </summary>
	private CNumberSpriteFactory m_NumberSpriteFactory;
	
	private CSpriteBasePos m_BasePos;
	private CSpriteBaseZ m_BaseZ;
	private List<CSprite> m_SpriteList;
	
	private bool	m_Created;
	private int		m_Number;
	
	private CGameObjectFactory m_GameObjectFactory;
	private GameObject m_Layer;
	private Project.Anchor m_Anchor;
	private Vector2 m_Pos;
	private int m_SortingOrder;
	private string m_CGBaseName;
	private Color m_Color;
	private bool m_ZeroPadding;
	private float m_Scale;
	private CSprite m_ParentSprite;
	/// <summary>
	/// Nominal width of one digit cell for the CG type. It replaces each sprite's own width only
	/// while m_FixedWidth is on.
	/// </summary>
	private float m_Width;
	private bool m_LeftJustified;
	private bool m_CenterJustified;
	private bool m_RightJustified;
	private bool m_FixedWidth;
	/// <summary>
	/// Digits are active only while both this flag and m_Show are true.
	/// </summary>
	private bool m_ActiveControl;
	private bool m_Show;

	public CNumberSprite( CGameObjectFactory GameObjectFactory, GameObject layer, Project.Anchor anchor, Vector2 Pos, int ZOrder, ECGType CGType, Color color, int NumofDigit, float Scale = 1.0f, CSprite ParentSprite = null, CNumberSpriteFactory NumberSpriteFactory = null ) {
		m_NumberSpriteFactory = NumberSpriteFactory;

		string CGBaseName = string.Empty;
		switch( CGType ) {
		case ECGType.COMMON_NUM:					CGBaseName = "common_num_{0}";			break;
		case ECGType.COMMON_NUM_LP:					CGBaseName = "common_num_{0}_lp";		break;
		case ECGType.COMMON_NUM_EXP:				CGBaseName = "common_num_{0}_exp";		break;
		case ECGType.COMMON_NUM_CARD_LV:			CGBaseName = "common_num_card_lv{0}";	break;
		case ECGType.RESULT_NUM_L:					CGBaseName = "result_num_l_{0}";		break;
		case ECGType.RESULT_NUM_L_PINK:				CGBaseName = "result_num_l_pink_{0}";	break;
		case ECGType.RESULT_NUM_M:					CGBaseName = "result_num_m_{0}";		break;
		case ECGType.RESULT_NUM_PERFECT:			CGBaseName = "result_num_perfect_{0}";	break;
		case ECGType.RESULT_NUM_GOOD:				CGBaseName = "result_num_good_{0}";		break;
		case ECGType.RESULT_NUM_BAD:				CGBaseName = "result_num_bad_{0}";		break;
		case ECGType.RESULT_NUM_MISS:				CGBaseName = "result_num_miss_{0}";		break;
		case ECGType.RESULT_NUM_COMBO:				CGBaseName = "result_num_combo_{0}";	break;
		case ECGType.RESULT_NUM_TRUST:				CGBaseName = "result_num_trust_{0}";	break;
		case ECGType.RESULT_NUM_FAN:				CGBaseName = "result_num_fan_{0}";		break;
		case ECGType.RESULT_NUM_PLVBAR:				CGBaseName = "result_num_plvbar_{0}";	break;
		case ECGType.MEMORY_NUM_LV:					CGBaseName = "memory_num_lv_{0}";		break;
		case ECGType.MEMORY_NUM_TRUST:				CGBaseName = "memory_num_trust_{0}";	break;
		case ECGType.LOADING_NUM:					CGBaseName = "loading_num_{0}";			break;
		default: break;
		}

		// An enum value with no case keeps an empty image name and a width of 0.
		int Width = 0;
		switch( CGType ) {
		case ECGType.COMMON_NUM:					Width = 52;	break;
		case ECGType.COMMON_NUM_LP:					Width = 26;	break;
		case ECGType.COMMON_NUM_EXP:				Width = 26;	break;
		case ECGType.COMMON_NUM_CARD_LV:			Width = 30;	break;
		case ECGType.RESULT_NUM_L:					Width = 52;	break;
		case ECGType.RESULT_NUM_L_PINK:				Width = 52;	break;
		case ECGType.RESULT_NUM_M:					Width = 38;	break;
		case ECGType.RESULT_NUM_PERFECT:			Width = 37;	break;
		case ECGType.RESULT_NUM_GOOD:				Width = 37;	break;
		case ECGType.RESULT_NUM_BAD:				Width = 37;	break;
		case ECGType.RESULT_NUM_MISS:				Width = 37;	break;
		case ECGType.RESULT_NUM_COMBO:				Width = 37;	break;
		case ECGType.RESULT_NUM_TRUST:				Width = 26;	break;
		case ECGType.RESULT_NUM_FAN:				Width = 26;	break;
		case ECGType.RESULT_NUM_PLVBAR:				Width = 25;	break;
		case ECGType.MEMORY_NUM_LV:					Width = 30;	break;
		case ECGType.MEMORY_NUM_TRUST:				Width = 30;	break;
		case ECGType.LOADING_NUM:					Width = 52;	break;
		default: break;
		}

		m_BasePos = new CSpriteBasePos();
		m_BaseZ = new CSpriteBaseZ();
		m_GameObjectFactory = GameObjectFactory;
		m_Layer = layer;
		m_Anchor = anchor;
		m_Pos = Pos;
		m_SortingOrder = ZOrder;
		m_CGBaseName = CGBaseName;
		m_Color = color;
		m_ZeroPadding = false;
		m_Scale = Scale;
		m_ParentSprite = ParentSprite;
		m_Width = Width;
		m_LeftJustified = false;
		m_CenterJustified = false;
		m_RightJustified = false;
		m_FixedWidth = false;

		m_SpriteList = new List<CSprite>();
		// Slots start null; nothing is drawn until the first SetNumber builds the row and sets
		// m_Created.
		for( int i = 0; i < NumofDigit; i++ ) {
			m_SpriteList.Add( null );
		}
		m_Created = false;
		m_Number = 0;
		m_ActiveControl = true;
		m_Show = true;
	}

	public override void Dispose() {
		if( m_SpriteList != null ) {
			for( int i = m_SpriteList.Count - 1; i >= 0; i-- ) {
				if( m_SpriteList[ i ] == null ) {
					continue;
				}
				m_SpriteList[ i ].Dispose();
			}
			m_SpriteList = null;
		}

		m_GameObjectFactory = null;
		m_Layer = null;
		m_CGBaseName = null;
	}
	
	public void SetNumber( int Number ) {
		// After the first build, setting the same number skips the rebuild. The first call always
		// builds, even for 0.
		if( m_Number == Number && m_Created ) {
			return;
		}

		m_Number = Number;
		CreateSpriteList();
	}
	
	public int GetNumber() {
		return m_Number;
	}
	
	public void SetLeftJustified( bool LeftJustified ) {
		m_LeftJustified = LeftJustified;
	}

	public void SetCenterJustified( bool CenterJustified ) {
		m_CenterJustified = CenterJustified;
	}

	public void SetRightJustified( bool RightJustified ) {
		m_RightJustified = RightJustified;
	}

	public void SetFixedWidth( bool FixedWidth ) {
		m_FixedWidth = FixedWidth;
	}
	
	public override void ActiveControl( bool Active ) {
		if( m_SpriteList == null ) {
			return;
		}

		m_ActiveControl = Active;
		UpdateActiveContorl();
	}

	public override void ColliderControl( bool Collider ) {
		if( m_SpriteList == null ) {
			return;
		}

		foreach( CSprite sprite in m_SpriteList ) {
			if( sprite == null ) {
				continue;
			}
			
			sprite.ColliderControl( Collider );
		}
	}
	
	public void SetShow( bool Show ) {
		m_Show = Show;
		UpdateActiveContorl();
	}

	public bool IsShow() {
		return m_Show;
	}

	private void UpdateActiveContorl() {
		foreach( CSprite sprite in m_SpriteList ) {
			if( sprite == null ) {
				continue;
			}
			
			sprite.ActiveControl( m_ActiveControl && m_Show );
		}
	}
	
	public void SetPos( Vector2 Pos ) {
		m_Pos = Pos;
		// Before the first SetNumber only the position is stored; afterwards every move rebuilds
		// all digit sprites.
		if( m_Created ) {
			CreateSpriteList();
		}
	}
	
	/// <summary>
	/// Returns the first drawn digit's position less half its width. Before any build, or if every
	/// slot is empty, it returns Vector2.zero.
	/// </summary>
	public Vector2 GetLeftPos() {
		if( !m_Created ) {
			return Vector2.zero;
		}
		
		foreach( CSprite sprite in m_SpriteList ) {
			if( sprite == null ) {
				continue;
			}
			return sprite.GetPos() - new Vector2( sprite.GetWidth() * 0.5f, 0 );
		}
		return Vector2.zero;
	}
	
	/// <summary>
	/// The last slot is never suppressed, so after a build it holds the ones digit. The result is
	/// its position plus either the scaled cell width or its own width.
	/// </summary>
	public Vector2 GetRightPos() {
		if( !m_Created ) {
			return Vector2.zero;
		}

		return m_SpriteList[ m_SpriteList.Count - 1 ].GetPos() + new Vector2( m_FixedWidth ? m_Width * m_Scale : m_SpriteList[ m_SpriteList.Count - 1 ].GetWidth(), 0 );
	}
	
	/// <summary>
	/// Rebinds the existing digits; digits made by later rebuilds pick up the stored bases in
	/// CreateSprite.
	/// </summary>
	public override void SetBase( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ ) {
		m_BasePos = BasePos;
		m_BaseZ = BaseZ;
		if( m_SpriteList == null ) {
			return;
		}

		foreach( CSprite sprite in m_SpriteList ) {
			if( sprite == null ) {
				continue;
			}
			sprite.SetBase( m_BasePos, m_BaseZ );
		}
		UpdatePos();
	}
	
	public void SetBasePos( CSpriteBasePos BasePos ) {
		m_BasePos = BasePos;
		if( m_SpriteList == null ) {
			return;
		}

		foreach( CSprite sprite in m_SpriteList ) {
			if( sprite == null ) {
				continue;
			}
			sprite.SetBasePos( m_BasePos );
		}
		UpdatePos();
	}
	
	public void SetBaseZ( CSpriteBaseZ BaseZ ) {
		m_BaseZ = BaseZ;
		if( m_SpriteList == null ) {
			return;
		}

		foreach( CSprite sprite in m_SpriteList ) {
			if( sprite == null ) {
				continue;
			}
			sprite.SetBaseZ( m_BaseZ );
		}
		UpdatePos();
	}
	
	public override void CheckInput( CInputState InputState, bool CheckInMask = false, CSprite MaskSprite = null ) {
		
	}
	
	public override void UpdatePos() {
		if( m_SpriteList == null ) {
			return;
		}

		foreach( CSprite sprite in m_SpriteList ) {
			if( sprite == null ) {
				continue;
			}

			sprite.UpdatePos();
		}
	}
	
	private void CreateSpriteList() {
		Vector2 Pos = m_Pos;
		// Despite its name, this local is true while leading zeros are still being skipped.
		// m_ZeroPadding is always false, so suppression always starts on, and the first drawn
		// digit turns it off.
		bool ZeroPadding = !m_ZeroPadding;
		float Width = 0;

		// The last slot's sibling index is read before the loop disposes that sprite. It is then
		// given to each new digit, so the rebuilt row keeps its place in the hierarchy order.
		CSprite OldSprite = m_SpriteList[ m_SpriteList.Count - 1 ];
		int OldSiblingIndex = ( OldSprite == null ) ? -1 : OldSprite.GetSiblingIndex();

		for( int i = 0; i < m_SpriteList.Count; i++ ) {
			// Example with 4 slots and 305: places 4 to 1 give the digits 0, 3, 0, 5. The first 0
			// is skipped and the second is drawn. Higher digits are lost, so 12345 in 3 slots
			// shows 345.
			int Place = m_SpriteList.Count - i;
			int DigitNumber = ( Mathf.Abs( m_Number ) / PowN( 10, Place - 1 ) % 10 );
			
			if( m_SpriteList[ i ] != null ) {
				m_SpriteList[ i ].Dispose();
			}
			// The last slot is excluded so that 0 still shows as a single digit.
			if( ZeroPadding && DigitNumber == 0 && i < m_SpriteList.Count - 1 ) {
				// Without justification, a skipped zero still advances Pos by a measured digit
				// width, so the number stays pushed to the right of its slots. The probe sprite is
				// disposed at once.
				if( !m_LeftJustified && !m_CenterJustified && !m_RightJustified ) {
					m_SpriteList[ i ] = CreateSprite( DigitNumber, Pos );
					Pos += new Vector2( m_FixedWidth ? m_Width * m_Scale : m_SpriteList[ i ].GetWidth(), 0 );
					m_SpriteList[ i ].Dispose();
					m_SpriteList[ i ] = null;
				}
				else {
					// With justification the skipped slot takes no space and adds nothing to
					// Width.
					m_SpriteList[ i ] = null;
				}
			}
			else {
				m_SpriteList[ i ] = CreateSprite( DigitNumber, Pos );
				if( OldSiblingIndex != -1 ) {
					m_SpriteList[ i ].SetSiblingIndex( OldSiblingIndex );
				}
				float DigitWidth = m_FixedWidth ? m_Width * m_Scale : m_SpriteList[ i ].GetWidth();
				Pos += new Vector2( DigitWidth, 0 );
				ZeroPadding = false;
				// Width totals only the drawn digits and drives the justification shift below.
				Width += DigitWidth;
			}
		}

		// Centering shifts every digit left by half the drawn width, so the number centers on
		// m_Pos. Right justification shifts by the full width, so the number ends at m_Pos.
		// Example: three 37-wide digits give Width 111 and a shift of -55.5 or -111.
		if( m_CenterJustified ) {
			foreach( CSprite sprite in m_SpriteList ) {
				if( sprite == null ) {
					continue;
				}
				sprite.SetPos( sprite.GetPos() + new Vector2( -Width * 0.5f, 0 ) );
			}
		}
		else if( m_RightJustified ) {
			foreach( CSprite sprite in m_SpriteList ) {
				if( sprite == null ) {
					continue;
				}
				sprite.SetPos( sprite.GetPos() + new Vector2( -Width, 0 ) );
			}
		}

		// New sprites are switched only when the combined flag is off, so a hidden or inactive
		// number stays hidden after a rebuild.
		if( !m_ActiveControl || !m_Show ) {
			UpdateActiveContorl();
		}

		m_Created = true;
	}

	private CSprite CreateSprite( int DigitNumber, Vector2 Pos ) {
		GameObject gameObject;
		if( m_NumberSpriteFactory != null ) {
			gameObject = m_NumberSpriteFactory.CreateGameObject( DigitNumber );
		}
		else {
			// The name's {0} takes the digit, giving each digit 0 to 9 its own image.
			gameObject = m_GameObjectFactory.Create( EAssetGroup.CommonUI, string.Format( m_CGBaseName, DigitNumber ) );
		}
		CSprite Sprite = new CSprite( gameObject, "Number", m_Layer, m_Anchor, Vector2.zero, m_SortingOrder );
		if( m_ParentSprite != null ) {
			Sprite.SetParent( m_ParentSprite, false );
		}
		Sprite.SetPivot( new Vector2( 0, 0.5f ) );
		// With a fixed width, the sprite is offset inside its cell by the scaled cell width minus
		// half its own scaled width. Otherwise it starts at Pos.
		Sprite.SetPos( Pos + new Vector2( m_FixedWidth ? m_Width * m_Scale - Sprite.GetWidth() * m_Scale * 0.5f : 0, 0 ) );
		Sprite.SetColor( m_Color );
		Sprite.SetLocalScale( m_Scale );
		Sprite.SetBase( m_BasePos, m_BaseZ );
		return Sprite;
	}

	private static int PowN( int n, int p ) {
		// A non-positive exponent returns 1, so the ones place divides by 1. Otherwise n is
		// multiplied by itself p - 1 times. With n = 10, 10^9 is the largest power that fits in an
		// int.
		if( p <= 0 ) {
			return 1;
		}

		int Result = n;
		for( int i = 0; i < p - 1; i++ ) {
			Result *= n;
		}
		return Result;
	}
}
