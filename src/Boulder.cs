using UnityEngine;

public class Boulder : MonoBehaviour {

	public MeshFilter boulderMeshFilter;

	private Camera cam;

	void OnEnable() {
		cam = Camera.main;
		GameplayAudio.instance.ObstacleBoulderWarning.Play();
	}

	void Update() {
		// Hides the warning once the boulder is within 6 units above the camera, then after it
		// falls 15 below, enables its collider and moves it back under the boulder pool.
		if (cam.transform.position.y + 6 > transform.position.y) {
			LevelSpawner.instance.boulderSettings.warningMessage.gameObject.SetActive(false);
			if (cam.transform.position.y - 15 > transform.position.y) {
				GetComponent<Collider2D>().enabled = true;
				transform.parent = LevelSpawner.instance.objectParents[(int)SpawnableObject.Boulder];
			}
		}
	}
}
