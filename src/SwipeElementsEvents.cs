/*
 * Lets a horizontal drag pull the camera's smash particles to the right. The particles follow the
 * pointer at once, but the EventTrigger base only receives begin and end drag once the horizontal
 * movement passes a threshold. On release, a drag past the threshold that moved the particles
 * starts their animation toward the player; any other drag puts them back where they started.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SwipeElementsEvents : EventTrigger {
	bool isDragging = false;
	bool didHandle = false;
	Vector2 dragStartPosition;
	Vector3 localPositionOnStart;
	Vector3 deltaPosOnStart;

	public override void OnBeginDrag(PointerEventData eventData) {
		isDragging = true;
		didHandle = false;
		dragStartPosition = eventData.position;
		localPositionOnStart = GameCamera.instance.smashParticles.transform.localPosition;

		Vector2 pos = eventData.position;
		Ray ray = GameCamera.instance.camera.ScreenPointToRay(pos);
		Vector3 normal = new Vector3(0, 0, -1);
		Plane plane = new Plane(normal, GameCamera.instance.smashParticles.transform.position);
		float enter;
		if (plane.Raycast(ray, out enter)) {
			Vector3 point = ray.GetPoint(enter);

			// Offset between the pointer's hit point and the particles, so they keep their
			// position relative to the pointer instead of jumping.
			deltaPosOnStart = point - GameCamera.instance.smashParticles.transform.position;
		}
	}

	public override void OnEndDrag(PointerEventData eventData) {
		if (isDragging && didHandle) {
			base.OnEndDrag(eventData);

			if (GameCamera.instance.smashParticles.transform.localPosition != localPositionOnStart) {
				GameCamera.instance.AnimateSmashParticleToPlayer();
			}
		} else {
			// A drag that never passed the threshold puts the particles back at their starting
			// local position.
			GameCamera.instance.smashParticles.transform.localPosition = localPositionOnStart;
		}
		isDragging = false;
	} 

	public override void OnDrag(PointerEventData eventData) {
		if (isDragging) {
			if (!didHandle) {
				float delX = (eventData.position - dragStartPosition).x;
				// On a 1080-pixel-wide screen the threshold is 72 pixels; the cast drops the
				// fractional part of delX.
				if (Mathf.Abs((int)delX) > Screen.width / 15) {
					didHandle = true;
					base.OnBeginDrag(eventData);
				}
			}
			Vector2 pos = eventData.position;
			Ray ray = GameCamera.instance.camera.ScreenPointToRay(pos);

			Vector3 normal = new Vector3(0, 0, -1);
			Plane plane = new Plane(normal, GameCamera.instance.smashParticles.transform.position);
			float enter;
			if (plane.Raycast(ray, out enter)) {
				Vector3 point = ray.GetPoint(enter);
				GameCamera.instance.smashParticles.transform.position = point - deltaPosOnStart;

				Vector3 localPos = GameCamera.instance.smashParticles.transform.localPosition;
				// Vertical position is locked to where the drag began.
				localPos.y = localPositionOnStart.y;
				// Any move left of the start snaps the whole local position back to the start, z
				// included.
				if (localPos.x < localPositionOnStart.x) localPos = localPositionOnStart;
				GameCamera.instance.smashParticles.transform.localPosition = localPos;
			}

		}
	}
}
