/*
 * Merges touch and left-mouse input into one pointer with static, mouse-style queries. The first
 * query creates a GameObject carrying this component. Its LateUpdate recomputes the down, held and
 * up flags every frame, locking onto the first touch that began or onto the mouse until that
 * pointer is released.
 */
using UnityEngine;

public class InputEx : MonoBehaviour
{
	static GameObject inst;

	public InputEx()
	{
	}

	/// <summary>
	/// Last pointer position in screen pixels; it is kept after release.
	/// </summary>
	static Vector3 pos = Vector3.zero;

	static bool isLastDown = false;

	static bool isDown = false;
	static bool isUp = false;
	static int lastFingerId = -1;
	static bool isTouch = false;
	static bool isMouse = false;

	static void Inst() {
		if(inst == null) {
			inst = new GameObject("MouseControl_InputEx", typeof(InputEx));
		}
	}

	public static Vector3 mousePosition { get {
			return pos;
		}}
	/// <summary>
	/// n is not read; all three queries report the single tracked pointer.
	/// </summary>
	public static bool GetMouseButtonDown(int n) {
		Inst();
		return isDown;
	}
	public static bool GetMouseButton(int n) {
		Inst();
		return isLastDown;
	}
	public static bool GetMouseButtonUp(int n) {
		Inst();
		return isUp;
	}

	void Start()
	{
	}

	/// <summary>
	/// The flags are cleared at the start of every run, so the down and up flags each last for one
	/// frame.
	/// </summary>
	void LateUpdate()
	{
		isLastDown = false;
		isDown = false;
		isUp = false;

		if (isTouch == false && isMouse == false) {
			// new start wait.

			foreach(Touch touch in Input.touches) {
				// A touch that began wins over a mouse press in the same frame.
				if(touch.phase == TouchPhase.Began) {
					// touch
					isTouch = true;
					lastFingerId = touch.fingerId;
					isLastDown = isDown = true;
					pos = touch.position;

					return;
				}
			}
			if(Input.GetMouseButtonDown(0)) {
				// mouse
				isMouse = true;
				isLastDown = isDown = true;
				pos = Input.mousePosition;
				
				return;
			}

			// nothing
			return ;
		}
		else if(isTouch) {
			foreach(Touch touch in Input.touches) {
				if(touch.fingerId == lastFingerId) {
					pos = touch.position;

					switch (touch.phase) {
					default:
						break;

					case TouchPhase.Began:
						isLastDown = true;
						break;
					case TouchPhase.Moved:
						isLastDown = true;
						break;
					case TouchPhase.Stationary:
						isLastDown = true;
						break;

					// A cancelled touch ends tracking without setting isUp.
					case TouchPhase.Canceled:
						lastFingerId = -1;
						isTouch = false;
						break;
					case TouchPhase.Ended:
						isUp = true;
						lastFingerId = -1;
						isTouch = false;
						break;
					}
					return;
				}
			}
			// lost
			lastFingerId = -1;
			isTouch = false;
		}
		if(isMouse) {
			if(Input.GetMouseButton(0)) {
				isLastDown = true;
				pos = Input.mousePosition;
			}
			else {
				// The mouse counts as released either way; isUp is set only when Unity reports the
				// release this frame.
				if(Input.GetMouseButtonUp(0)) {
					isUp = true;
					isMouse = false;
				}
				else {
					isMouse = false;
				}
			}
		}
	}
}
