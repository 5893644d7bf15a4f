/*
 * Builds either three team panels or nine single-character panels, and moves them together through
 * one base position parented to the caller's base. The non-team list sits 1920 to the right, and
 * SetScrollX keeps that offset while adding the drag. For selection, SetSelectedMotionType marks
 * each panel as left of, equal to or right of the tapped index. UpdateSelectedMotion then passes
 * one rate to every panel so they animate together. Loading, visibility, collider and input calls
 * go to each panel in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class CStoryUnitListView {
	/*============================================================================*/
	/*  Public                                                                    */
	/*============================================================================*/
	/* ctor */ public CStoryUnitListView( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, bool Team, CGameObjectFactory GameObjectFactory, CGameObjectReserver GameObjectReserver ) {
		m_Team = Team;

		m_BasePos = new CSpriteBasePos(); // 親子関係は持つが独立している(Setする必要がある)
		m_BaseZ = BaseZ;
		m_BasePos.SetParent( BasePos );
		// チーム以外は、横位置をずらす
		if( m_Team == false ) {
			m_BasePos.Set( new Vector2( 1920, 0 ) );
		}

		m_TeamList = new List<CStoryUnitView>();
		if( m_Team == true ) {
			// Each team panel gets three character numbers, in order 1–3, 4–6 and 7–9, plus its
			// team number. On the team path CStoryUnitView reads neither the base number nor the
			// single character number.
			m_TeamList.Add( new CStoryUnitView( new Vector2( 472, 564 ), 0, new int[] { 1, 2, 3 }, 1, 0, 0, Team, GameObjectFactory, GameObjectReserver ) );
			m_TeamList.Add( new CStoryUnitView( new Vector2( 960, 564 ), 0, new int[] { 4, 5, 6 }, 2, 0, 0, Team, GameObjectFactory, GameObjectReserver ) );
			m_TeamList.Add( new CStoryUnitView( new Vector2( 1442, 564 ), 0, new int[] { 7, 8, 9 }, 3, 0, 0, Team, GameObjectFactory, GameObjectReserver ) );
		} else {
			for( int i = 0; i < 9; i++ ) {
				// Panels step 210 apart, so i = 8 sits at x = 1810. The base number and character
				// number are both 1 + i, which runs from 1 to 9.
				m_TeamList.Add( new CStoryUnitView( new Vector2( 130 + ( 210 * i ), 564 ), 0, new int[ 0 ], 0, 1 + i, 1 + i, Team, GameObjectFactory, GameObjectReserver ) );
			}
		}

		UpdateBase();
	} // CStoryUnitListView()

	public void Dispose() {
		if( m_TeamList != null ) {
			foreach( CStoryUnitView _event in m_TeamList ) {
				_event.Dispose();
			}
			m_TeamList = null;
		}
	} // Dispose()

	public void ActiveControl( bool Active ) {
		foreach( CStoryUnitView _event in m_TeamList ) {
			_event.ActiveControl( Active );
		}
	} // ActiveControl()

	public void ColliderControl( bool Collider ) {
		foreach( CStoryUnitView _event in m_TeamList ) {
			_event.ColliderControl( Collider );
		}
	} // ColliderControl()

	public void SetBase( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ ) {
		// Replaces the base made in the constructor with the caller's. Later SetScrollX calls then
		// write into the object passed here.
		m_BasePos = BasePos;
		m_BaseZ = BaseZ;
		UpdateBase();
	} // SetBase()

	public void SetScrollX( float ScrollX ) {
		if( m_Team == true ) {
			m_BasePos.Set( new Vector2( ScrollX, 0 ) );
		} else {
			// Keeps the one-screen offset from the constructor, so a drag of -1920 brings the
			// non-team list to x = 0.
			m_BasePos.Set( new Vector2( 1920 + ScrollX, 0 ) );
		}
		UpdateBase();
	} // SetScrollX()

	public void SetShowAll() {
		foreach( CStoryUnitView _event in m_TeamList ) {
			_event.SetShow( true );
		}
	} // SetShowAll()

	public void SetShowSelectedOnly() {
		foreach( CStoryUnitView _event in m_TeamList ) {
			_event.SetShowSelectedOnly();
		}
	} // SetShowSelectedOnly()

	public void UpdatePos() {
		foreach( CStoryUnitView _event in m_TeamList ) {
			_event.UpdatePos();
		}
	} // UpdatePos()

	public void UpdateLoading() {
		foreach( CStoryUnitView _event in m_TeamList ) {
			_event.UpdateLoading();
		}
	} // UpdateLoading()

	public bool IsLoading() {
		foreach( CStoryUnitView _event in m_TeamList ) {
			// True while any panel still has a character sprite loading.
			if( _event.IsLoading() == true ) {
				return true;
			}
		}
		return false;
	} // IsLoading()

	public void CheckInput( CInputState InputState ) {
		foreach( CStoryUnitView _event in m_TeamList ) {
			_event.CheckInput( InputState );
		}
	} // CheckInput()

	public void ClearInput() {
		foreach( CStoryUnitView _event in m_TeamList ) {
			_event.ClearInput();
		}
	} // ClearInput()

	/// <summary>
	/// Returns the first tapped panel in list order. Index is left untouched when none was tapped.
	/// </summary>
	public bool IsTapped( ref int Index ) {
		for( int i = 0; i < m_TeamList.Count; i++ ) {
			if( m_TeamList[ i ].IsTapped() == true ) {
				Index = i;
				return true;
			}
		}		
		return false;
	} // IsTapped()

	public void SetSelectedMotionType( int TappedIndex ) {
		for( int i = 0; i < m_TeamList.Count; i++ ) {
			CStoryUnitView.ESelectedMotionType SelectedMotionType;
			// With three panels and TappedIndex = 1, the result is 0 LEFT, 1 SELECTED and 2 RIGHT.
			// An index below zero marks every panel RIGHT, and one past the end marks every panel
			// LEFT.
			if( i < TappedIndex ) {
				SelectedMotionType = CStoryUnitView.ESelectedMotionType.LEFT;
			} else if( i == TappedIndex ) {
				SelectedMotionType = CStoryUnitView.ESelectedMotionType.SELECTED;
			} else {
				SelectedMotionType = CStoryUnitView.ESelectedMotionType.RIGHT;
			}
			m_TeamList[ i ].SetSelectedMotionType( SelectedMotionType );
		}
	} // SetSelectedMotionType()

	public void UpdateSelectedMotion( float Rate ) {
		foreach( CStoryUnitView _event in m_TeamList ) {
			_event.UpdateSelectedMotion( Rate );
		}
	} // UpdateSelectedMotion()

	/*============================================================================*/
	/*  Private                                                                   */
	/*============================================================================*/
	bool m_Team;
	CSpriteBasePos m_BasePos;
	CSpriteBaseZ m_BaseZ;
	List<CStoryUnitView> m_TeamList;

	void UpdateBase() {
		foreach( CStoryUnitView _event in m_TeamList ) {
			_event.SetBase( m_BasePos, m_BaseZ );
		}
	} // UpdateBase()
} // class CStoryUnitListView
