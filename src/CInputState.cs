/*
 * Wraps mouse button 0 and the cursor; m_Valid is only stored and reported, and no getter checks
 * it.
 */
using UnityEngine;

public class CInputState
{
	private bool					m_Valid;		// フィールドが無効だった場合、処理しない用


	public CInputState()
	{
		m_Valid				= true;
	}


	public void SetValid(bool Valid)
	{
		m_Valid					= Valid;
	}

	public bool IsValid()
	{
		return m_Valid;
	}


	// 情報取得
	public GameObject GetHitGameObject()
	{
		return Project.Common.Mouse.MouseHitObject;
	}
	public bool IsHoldingDown()
	{
		return InputEx.GetMouseButton(0);
	}
	public bool IsTapDown()
	{
		return InputEx.GetMouseButtonDown(0);
	}
	public bool IsTapUp()
	{
		return InputEx.GetMouseButtonUp(0);
	}
	public Vector2 GetCursorPos()
	{
		// Maps to 1920x1080 with y pointing down: on a 960x540 screen, mouse (480,540) becomes
		// (960,0).
		Vector2 Pos = new Vector2(InputEx.mousePosition.x * 1920 / Screen.width, 1080 - InputEx.mousePosition.y * 1080 / Screen.height);
		return Pos;
	}
}
