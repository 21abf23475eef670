/*
 * Keeps this object at its starting offset from a followed target.
 */
using UnityEngine;

public class FollowScript : MonoBehaviour {

	public Transform objectToFollow;

	Vector3 delta;

	void Start() {
		delta = objectToFollow.position - transform.position;
	}

	void Update () {
		transform.position = objectToFollow.position + delta;
	}
}
