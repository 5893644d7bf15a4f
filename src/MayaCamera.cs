/*
 * Every frame, even in edit mode, sets the child camera's field of view to the z scale divided by
 * the aspect ratio.
 */
using UnityEngine;






[ ExecuteInEditMode ]

public class MayaCamera : MonoBehaviour {

	private Camera _camera;



	void Awake() {

		_camera = GetComponentInChildren<Camera>();

	}

	void LateUpdate() {

		_camera.fieldOfView = transform.localScale.z / ( (float)_camera.pixelWidth / _camera.pixelHeight );

	}

}
