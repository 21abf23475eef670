/*
 * On Start and on each enable, places the child 5.5 units below the main camera at z 0. Each frame
 * it then moves the child's local x and y toward zero by 0.1 and 0.5 without crossing zero. Start
 * also plays the key spawn sound.
 */
using UnityEngine;

public class SplitWallsAppearScript : MonoBehaviour {
	public Transform child;

	// Use this for initialization
	void Start () {
		FirstFrame();
		GameplayAudio.instance.PickupKeySpawn.Play();
	}

	void OnEnable() {
		FirstFrame();
	}

	// Update is called once per frame
	void Update () {
		Vector3 pos = child.localPosition;
		// y = -1.2 gives 0.7, restored to -0.7 by the sign; y = 0.3 gives a negative value,
		// clamped to 0.
		pos.y = Mathf.Abs(pos.y) - 0.5f;
		pos.x = Mathf.Abs(pos.x) - 0.1f;
		if (pos.y < 0) pos.y = 0;
		if (pos.x < 0) pos.x = 0;
		pos.y *= Mathf.Sign(child.localPosition.y);
		pos.x *= Mathf.Sign(child.localPosition.x);
		child.localPosition = pos;
	}

	void FirstFrame() {
		Vector3 pos = Camera.main.transform.position;
		pos.y -= 5.5f;
		pos.z = 0;
		child.position = pos;
	}
}
