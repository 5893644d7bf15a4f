/*
 * Tracks a press that starts inside a fixed rectangle and turns dragging into per-call swipe
 * deltas. Check runs once per frame: a press inside the rect arms it, 32 units of travel starts a
 * swipe, and release calls Clear.
 */
using UnityEngine;

public class CInputRect
{
	private Rect			m_Rect;

	private	bool			m_TapDown;
	private bool			m_Swiping;
	private Vector2			m_DownPos;
	private Vector2			m_SwipeDistance;


	public CInputRect(Rect rect)
	{
		m_Rect = rect;

		m_TapDown = false;
		m_Swiping = false;
		m_DownPos = Vector2.zero;
		m_SwipeDistance = Vector2.zero;
	}


	public Rect GetRect()
	{
		return m_Rect;
	}

	public bool IsSwiping()
	{
		return m_Swiping;
	}
	public Vector2 GetSwipeDistance()
	{
		return m_SwipeDistance;
	}

public void Check(CInputState InputState)
{
	if (!m_TapDown)	// TapDown
	{
		if (m_Rect.Contains(InputState.GetCursorPos()) && InputState.IsTapDown())
		{
			m_TapDown			= true;
			m_Swiping			= false;
			m_DownPos			= InputState.GetCursorPos();
			m_SwipeDistance		= Vector2.zero;
		}
	}
	else if (m_TapDown)
	{
		// Tap Up
		if (InputState.IsTapUp())
		{
			Clear();
		}
		else
		{
			if (m_Swiping)
			{
				// The anchor moves on each call, so the distance is the step since the previous
				// call; cursor (100,50) then (110,50) gives (10,0).
				m_SwipeDistance	= InputState.GetCursorPos() - m_DownPos;
				m_DownPos		= InputState.GetCursorPos();
			}
			else
			{
				if (Vector2.Distance(InputState.GetCursorPos(), m_DownPos) >= 32f)
				{
					m_Swiping			= true;
					m_DownPos			= InputState.GetCursorPos();
					m_SwipeDistance		= Vector2.zero;
				}
			}
		}
	}
}


	public void Clear()
	{
		m_TapDown			= false;
		m_Swiping			= false;
		m_DownPos			= Vector2.zero;
		m_SwipeDistance		= Vector2.zero;
	}
}
