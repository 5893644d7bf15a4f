/*
 * Keeps a list of radio buttons so that at most one is checked, and stores the chosen index in
 * m_State. Update feeds input to every button and selects the first tapped one in list order,
 * playing a button sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class CRadioButtonGroup
{
	private List<CRadioButton>		m_List;
	private int						m_State;

	public CRadioButtonGroup()
	{
		m_List		= new List<CRadioButton>();
		// GetState reads 0 before any SetState call, even though the group has not yet checked any
		// button.
		m_State		= 0;
	}

	public void	Dispose()
	{
		if( m_List != null )
		{
			for( int i = m_List.Count - 1; i >= 0; i-- )
			{
				m_List[i].Dispose();
			}
			m_List	= null;
		}
	}

	public void ActiveControl( bool Active )
	{
		foreach( CRadioButton rd in m_List )
		{
			rd.ActiveControl( Active );
		}
	}

	public void	ColliderControl( bool Collider )
	{
		foreach( CRadioButton rd in m_List )
		{
			rd.ColliderControl( Collider );
		}
	}

	public void UpdatePos()
	{
		foreach( CRadioButton rd in m_List )
		{
			rd.UpdatePos();
		}
	}

	public void	Add( CRadioButton MemoryRadioButton )
	{
		m_List.Add( MemoryRadioButton );
	}

	public void	SetState( int Index )
	{
		for( int i = 0; i < m_List.Count; i++ )
		{
			// An index outside the list checks no button but is still stored; for example,
			// SetState(-1) clears every button and GetState then returns -1.
			m_List[i].SetState( i == Index );
		}
		m_State	= Index;
	}

	public int GetState()
	{
		return m_State;
	}

	public void	SetShow( bool Show )
	{
		foreach( CRadioButton rd in m_List )
		{
			rd.SetShow( Show );
		}
	}

	public bool Update( CInputState InputState, bool CheckInMask = false )
	{
		foreach( CRadioButton rd in m_List )
		{
			rd.CheckInput( InputState, CheckInMask );
		}

		for( int i = 0; i < m_List.Count; i++ )
		{
			if( m_List[i].IsTapped() )
			{
				//ラジオボタン押したらSEを鳴らす
				SystemSoundManager.GetInstance().Play( GameStatus.SystemSoundID.SE_Main_Button, false );

				SetState( i );
				return true;
			}
		}
		return false;
	}
}
