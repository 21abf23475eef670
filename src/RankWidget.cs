/*
 * Shows a rank badge for a height. The static Show goes through the instance set in the latest
 * Awake, picks one of ten meshes by height thresholds, then triggers the show animation and the
 * rank-up sound.
 */
using UnityEngine;

public class RankWidget : MonoBehaviour {

	public MeshFilter rankMeshFilter;
	public Mesh[] rankMeshes;
	Animator anim;

	static RankWidget instance;

	void Awake() {
		anim = GetComponent<Animator>();
		instance = this;
	}

	public static void Show(int height) {
		int index = GetRankIndex(height);

		instance.rankMeshFilter.mesh = instance.rankMeshes[index];
		instance.anim.SetTrigger(Const.Animator.show);
		GameplayAudio.instance.RankUp.Play();

	}

	 /// <summary>
	 /// Thresholds rise in order: 750 gives 3, and 20000 or more gives 9, so rankMeshes needs ten
	 /// entries.
	 /// </summary>
	 static int GetRankIndex(int height) {
		if (height < 100) return 0;
		if (height < 300) return 1;
		if (height < 700) return 2;
		if (height < 1000) return 3;
		if (height < 2500) return 4;
		if (height < 5000) return 5;
		if (height < 8000) return 6;
		if (height < 10000) return 7;
		if (height < 20000) return 8;
		return 9;
	}
}
