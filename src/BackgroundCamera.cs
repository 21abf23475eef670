/*
 * Copies the main camera's field of view and rotation each frame and sits 40 units to its left.
 * Once the main camera reaches identity rotation and a field of view of 60, it parents itself and
 * the menu's background plane to the main camera, then disables the menu camera and itself.
 */
using UnityEngine;

public class BackgroundCamera : MonoBehaviour {

	Camera backCamera;

	Transform mainCamera;

	readonly Vector3 deltaDistance = new Vector3(-40, 0, 0);

	void Start() {
		backCamera = GetComponent<Camera>();
		mainCamera = Camera.main.transform;
		LateUpdate();
	}

	void LateUpdate () {
		backCamera.fieldOfView = Camera.main.fieldOfView;
		transform.position = mainCamera.position + deltaDistance;
		transform.rotation = mainCamera.rotation;

		if(transform.rotation == Quaternion.identity && Mathf.Approximately(backCamera.fieldOfView, 60)){
			transform.parent = mainCamera;
			MenuCamera menuCamera = mainCamera.GetComponent<MenuCamera>();
			menuCamera.backgroundPlane.parent = transform;
			menuCamera.enabled = false;
			enabled = false;
		}
	}
}
