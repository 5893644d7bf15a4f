/*
 * Per-frame tap detector for one game object. Check must run once per frame with the current
 * input, and IsTapDown, IsTapped and IsLongTapped read the result. A press starts only when it
 * lands on the object and inside the optional mask sprite. Releasing on the object yields a tap,
 * and releasing elsewhere cancels it. With SetCanLongTap(true), holding for one second while on
 * the object yields a single long-tap event instead, and the release that follows produces no tap.
 */
using UnityEngine;

/// =============================================================================
/// <summary>
/// 入力チェッカー
/// 押した瞬間
/// 長押し
/// 押して離した瞬間
/// いずれかが true になりうる
/// </summary>
/// =============================================================================
public class CInputChecker
{
	bool	m_TapDown;
	bool	m_Tapped;
	bool	m_LongTapped;
	bool	m_LongTapping;
	float	m_TapDownParseTime;

	bool	m_CanLongTap;

	public CInputChecker()
	{
		m_TapDown = false;
		m_Tapped = false;
		m_LongTapped = false;
		m_LongTapping = false;
		m_TapDownParseTime = 0f;
		m_CanLongTap = false;
	}
	/// <summary>
	/// Resets all press state but keeps the m_CanLongTap setting.
	/// </summary>
	public void Clear()
	{
		m_TapDown = false;
		m_Tapped = false;
		m_LongTapped = false;
		m_LongTapping = false;
		m_TapDownParseTime = 0f;
	}
	public bool IsTapDown()
	{
		return m_TapDown;
	}
	public bool IsTapped()
	{
		return m_Tapped;
	}
	public bool IsLongTapped()
	{
		return m_LongTapped;
	}
	public void SetCanLongTap(bool CanLongTap)
	{
		m_CanLongTap = CanLongTap;
	}

	private static bool CheckInMask(CInputState InputState, CSprite MaskSprite)
	{
		if(MaskSprite == null)
		{
			return true;
		}
		return MaskSprite.IsInRect(InputState.GetCursorPos());
	}
	public void Check(CInputState InputState, GameObject gameObject
	                  , CSprite MaskSprite = null
	                  )
	{
		// These two are one-frame events, so they are cleared at the start of every call.
		m_Tapped = false;
		m_LongTapped = false;

		// With no object, the events are cleared but any press in progress is kept as it was.
		if(gameObject == null)
		{
			return;
		}

		if(m_TapDown == false)
		{
			if( (InputState.GetHitGameObject() == gameObject) && InputState.IsTapDown()
			    && CheckInMask(InputState, MaskSprite)
			  )
			{
				m_TapDown = true;

				m_LongTapping = false;
				// Starting a press resets the hold timer so each press is timed from zero.
				m_TapDownParseTime = 0f;
			}
		}
		else
		if(m_TapDown)
		{
			const float LongTapTime = 1.0f;

			// 押し始めてからの時間
			m_TapDownParseTime += Time.deltaTime;

			// 長押し中
			if(m_LongTapping)
			{
				if(InputState.IsTapUp())
				{
					m_TapDown = false;
					m_LongTapping = false;
					m_TapDownParseTime = 0f;
				}
			}
			else
			// 長押し開始、時間オーバー
			if(m_CanLongTap && (m_TapDownParseTime >= LongTapTime) )
			{
				// A long tap fires only while the cursor is still on the object; otherwise it is
				// checked again next frame unless the press has been released.
				if(InputState.GetHitGameObject() == gameObject)
				{
					m_LongTapped = true;
					m_LongTapping = true;
				}
				else
				if(InputState.IsTapUp())
				{
					m_TapDown = false;
					m_TapDownParseTime = 0f;
				}
			}
			else
			// 通常タップ
			if(InputState.IsTapUp())
			{
				// A release always ends the press, but it counts as a tap only when the cursor is
				// still on the object.
				if(InputState.GetHitGameObject() == gameObject)
				{
					m_Tapped = true;
				}
				m_TapDown = false;
			}
		}
	}
}
