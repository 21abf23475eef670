/*
 * Advances the particle system by a set number of seconds at start.
 */
using UnityEngine;

public class FastForwardParticleSystem : MonoBehaviour {

	public float seconds;

	void Start() {
		GetComponent<ParticleSystem>().Simulate(seconds, true);
	}
}
