/*
 * Lays out story text buttons in a grid of three rows per column, with columns 641 apart, and
 * pages through them sideways. Every button shares one private base position, which is parented to
 * the caller's base. SetScrollX sets that base to the current column times minus the page width,
 * plus the live drag offset, and UpdateBase hands it to every button. FinishScrollX moves to a
 * neighbouring column once a drag ends and then shows only the current column and the next one.
 * Input calls go to each button, and IsTapped returns the first tapped index.
 */
using UnityEngine;
using System.Collections.Generic;

public class CStoryTextButtonList {
	/*============================================================================*/
	/*  Public                                                                    */
	/*============================================================================*/
	/* ctor */ public CStoryTextButtonList( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, List<CStoryTextData> TextList, CSprite ParentSprite, CGameObjectFactory GameObjectFactory ) {
		m_BasePos = new CSpriteBasePos(); // 親子関係は持つが独立している(Setする必要がある)
		m_BaseZ = BaseZ;
		m_BasePos.SetParent( BasePos );
		m_List = new List<CStoryTextButton>();
		for( int i = 0; i < TextList.Count; i++ ) {
			// 座標
			Vector2 Pos = new Vector2( 909 + ( 641 * ( i / 3 ) ), 368 + ( 170 * ( i % 3 ) ) );
			m_List.Add( new CStoryTextButton( Pos, TextList[ i ], ParentSprite, GameObjectFactory ) );
		}
		// 総列数を計算する
		m_TotalColumn = ( TextList.Count + 2 ) / 3;
		m_CurrentColumn = 0;
		UpdateBase();
	}

	public void Dispose() {
		if( m_List != null ) {
			// Buttons are disposed from last to first. After this m_List is null, so the other
			// methods, which iterate it without a check, must not be called again.
			for( int i = m_List.Count - 1; i >= 0; i-- ) {
				m_List[ i ].Dispose();
			}
			m_List = null;
		}
	} // Dispose()

	public void ActiveControl( bool Active ) {
		foreach( CStoryTextButton _event in m_List ) {
			_event.ActiveControl( Active );
		}
	} // ActiveControl()

	public void ColliderControl( bool Collider ) {
		foreach( CStoryTextButton _event in m_List ) {
			_event.ColliderControl( Collider );
		}
	} // ColliderControl()

	public void SetScrollX( float ScrollX ) {
		// For example, at column 2 with a drag of +100, the base x is 2 * -641 + 100 = -1182.
		// Passing 0 snaps to the page boundary.
		m_BasePos.Set( new Vector2( ( m_CurrentColumn * -GetPageWidth() ) + ScrollX, 0 ) );
		UpdateBase();
	} // SetScrollX()

	public void FinishScrollX( float ScrollX ) {
		// 中央を基準に、どのページに移動するか判定し、移動先のページに移動する（元に戻る）
		if( ScrollX < 0 ) {
			m_CurrentColumn++;
		} else if( ScrollX > 0 ) {
			m_CurrentColumn--;
		} else {
		}
		SetScrollX( 0 );
		UpdateShow();
	} // FinishScrollX()

	public bool CanScrollLeft() {
		// Two columns are shown at once, so with 5 columns, forward moves are allowed from columns
		// 0 to 2. The last view shows columns 3 and 4.
		return ( m_CurrentColumn < ( m_TotalColumn - 2 ) );
	} // CanScrollLeft()

	public bool CanScrollRight() {
		return ( m_CurrentColumn > 0 );
	} // CanScrollRight()

	public void SetShowAll() {
		foreach( CStoryTextButton _event in m_List ) {
			_event.SetShow( true );
		}
	} // SetShowAll()

	public void UpdatePos() {
		foreach( CStoryTextButton _event in m_List ) {
			_event.UpdatePos();
		}
	} // UpdatePos()

	public void CheckInput( CInputState InputState ) {
		foreach( CStoryTextButton _event in m_List ) {
			_event.CheckInput( InputState );
		}
	} // CheckInput()

	public void ClearInput() {
		foreach( CStoryTextButton _event in m_List ) {
			_event.ClearInput();
		}
	} // ClearInput()

	/// <summary>
	/// Returns the first tapped button in list order. Index is left untouched when nothing was
	/// tapped.
	/// </summary>
	public bool IsTapped( ref int Index ) {
		for( int i = 0; i < m_List.Count; i++ ) {
			if( m_List[ i ].IsTapped() ) {
				Index = i;
				return true;
			}
		}
		return false;
	} // IsTapped()

	/// <summary>
	/// Matches the column spacing used in the constructor, so shifting by one page moves exactly
	/// one column.
	/// </summary>
	public static float GetPageWidth() {
		return 641;
	} // GetPageWidth()

	/*============================================================================*/
	/*  Private                                                                   */
	/*============================================================================*/
	CSpriteBasePos m_BasePos;
	CSpriteBaseZ m_BaseZ;
	List<CStoryTextButton> m_List;
	int m_CurrentColumn = 0;
	int m_TotalColumn = 0;

	void UpdateBase() {
		foreach( CStoryTextButton _event in m_List ) {
			_event.SetBase( m_BasePos, m_BaseZ );
		}
	} // UpdateBase()

	void UpdateShow() {
		for( int i = 0; i < m_List.Count; i++ ) {
			int Column = i / 3;
			// With m_CurrentColumn = 1, only indices 3 to 8 (columns 1 and 2) are shown.
			m_List[ i ].SetShow( ( Column >= m_CurrentColumn ) && ( Column <= m_CurrentColumn + 1 ) );
		}
	} // UpdateShow()
} // class CStoryTextButtonList
