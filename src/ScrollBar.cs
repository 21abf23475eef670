/*
 * Volume slider handle for music or effects. OnTouchDown records the finger and the offset from
 * the touch point to the handle, measured on the handle's z plane. Update then follows that
 * finger, clamps local x to the range and applies the volume live. Touch up or cancel ends the
 * drag and saves the volume to PlayerPrefs. Start places the handle from the saved volume.
 */
using UnityEngine;

public class ScrollBar : UIButton
{
	public Sound type;
	public float minLocalX, maxLocalX;

	Vector3 deltaPos;

	/// <summary>
	/// -1 means no drag is in progress, and Update then does nothing.
	/// </summary>
	int fingerID = -1;

    private void DragOver()
    {
		fingerID = -1;
		// Any type other than Music saves under the sfx key.
		string ppSaveKey = type == Sound.Music ? "musicPPValue" : "sfxPPValue";
		PlayerPrefs.SetFloat(ppSaveKey, GetVolumeForX(transform.localPosition.x));
		ApplicationManager.instance.SetVolume(type, GetVolumeForX(transform.localPosition.x));
    }

	float GetVolumeForX(float x) {
		// Maps local x linearly onto 0..1: with min -2 and max 2, x = 1 gives 0.75.
		return (x - minLocalX) / (maxLocalX - minLocalX);
	}

	// Use this for initialization
	void Start () {
		Vector3 pos = transform.localPosition;

		float vol = 0;
		switch(type)
		{
		case Sound.Music:
			vol = PlayerPrefs.GetFloat("musicPPValue", 1);
			break;
		case Sound.Effects:
			vol = PlayerPrefs.GetFloat("sfxPPValue", 1);
			break;
		}

		// Inverse of GetVolumeForX; the default volume of 1 puts the handle at maxLocalX.
		pos.x = minLocalX + vol * (maxLocalX - minLocalX);
		transform.localPosition = pos;
	}
	
	// Update is called once per frame
	void Update () {
		if (fingerID != -1) {

			Vector2 screenPoint;

			// With no touches, the mouse position is used in place of the finger.
			if (Input.touchCount > 0) {
				Touch touch = Input.GetTouch(fingerID);
				screenPoint = touch.position;
			} else {
				screenPoint = Input.mousePosition;
			}
			Ray ray = ButtonTouchHandler.scrollInstance.uiCamera.ScreenPointToRay(screenPoint);

			Vector3 normal = new Vector3(0, 0, -1);
			// A plane facing -z through the handle; the ray's hit is the world point under the
			// finger at the handle's depth.
			Plane plane = new Plane(normal, transform.position);
			float enter;
			if (plane.Raycast(ray, out enter)) {
				Vector3 point = ray.GetPoint(enter);
				// Captured before the move, so only x comes from the dragged position, and y and z
				// keep their values.
				Vector3 localPos = transform.localPosition;
				transform.position = point + deltaPos;
				localPos.x = Mathf.Clamp(transform.localPosition.x, minLocalX, maxLocalX);
				transform.localPosition = localPos;
				ApplicationManager.instance.SetVolume(type, GetVolumeForX(transform.localPosition.x));
			}
		}
	}

	public override void OnTouchCancel() {
		DragOver();
	}
		
	public override void OnTouchDown(int ID) {
		fingerID = ID;

		Vector2 screenPoint;

		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch(fingerID);
			screenPoint = touch.position;
		} else {
			screenPoint = Input.mousePosition;
		}
		Ray ray = ButtonTouchHandler.scrollInstance.uiCamera.ScreenPointToRay(screenPoint);
		Vector3 normal = new Vector3(0, 0, -1);
		Plane plane = new Plane(normal, transform.position);
		float enter;
		if (plane.Raycast(ray, out enter)) {

			Vector3 point = ray.GetPoint(enter);
			// Keeping this offset stops the handle from jumping to centre itself under the finger.
			deltaPos = transform.position - point;
		}
	}
		
	public override void OnTouchUp() {
		DragOver();
	}
}
