using System;
using System.Linq;
using UnityEngine;

/// <summary>Puts rows of the game's own kinds in front of the hero and climbs them by tapping, as a player does.</summary>
static class Climb
{
	public static readonly SpawnableObject[] None = new SpawnableObject[0];

	public static PlayerCollision Hero { get { return PlayerCollision.instance; } }

	/// <summary>
	/// The next rows of a scene just built: from the given row up (2 is the starting pillar's, on the left) the walls take
	/// the given pillars, the rest are normal pillars, queued and counted as the spawner does. Every tutorial dismissed.
	/// </summary>
	public static void Queue(int from, SpawnableObject[] left, params SpawnableObject[] right) {
		LevelSpawner.instance.leftToSpawn.Clear();
		LevelSpawner.instance.rightToSpawn.Clear();
		for (int i = 0; i < 20; i++) {
			LevelSpawner.instance.leftToSpawn.Enqueue(i >= from && i - from < left.Length ? left[i - from] : SpawnableObject.NormalPillar);
			LevelSpawner.instance.rightToSpawn.Enqueue(i >= from && i - from < right.Length ? right[i - from] : SpawnableObject.NormalPillar);
			LevelSpawner.instance.numberOfSpawned[0] += 2;
		}
		DismissTutorials();
	}

	/// <summary>Every tutorial kept hidden, as "don't show again" keeps it.</summary>
	public static void DismissTutorials() {
		foreach (Tutorial.Type t in Enum.GetValues(typeof(Tutorial.Type))) PlayerPrefs.SetInt("TUTORIAL_" + t, 1337);
	}

	/// <summary>The run of a scene just built, the hero on the starting pillar; rows from 3 up on the right take the given pillars.</summary>
	public static void Run(params SpawnableObject[] right) {
		Queue(3, None, right);
		Host.Wait(3);
	}

	public static void StartedRun(int seed, params SpawnableObject[] right) {
		World.Start(2, seed);
		Run(right);
	}

	public static void Tap(Pillar p) {
		Vector3 pixel = Host.PillarPixel(p);
		Host.Tap(pixel.x, pixel.y);
	}

	/// <summary>Taps the pillar and runs frames until the hero has landed.</summary>
	public static void Jump(Pillar p) {
		Tap(p);
		for (int i = 0; i < 120 && (i < 2 || Hero.isMoving); i++) Engine.Step();
	}

	/// <summary>The lowest pillar of the kind (or of exactly the kind) on the other wall, above the hero's pillar or the given height.</summary>
	public static T Across<T>(float above = float.NaN, bool exact = false) where T : Pillar {
		Transform wall = Hero.currentPillar.transform.parent == LevelSpawner.instance.leftWall ? LevelSpawner.instance.rightWall : LevelSpawner.instance.leftWall;
		if (float.IsNaN(above)) above = Hero.currentPillar.transform.position.y;
		return UnityEngine.Object.FindObjectsOfType<T>().Where(p => p.transform.parent == wall && (!exact || p.GetType() == typeof(T)) && p.transform.position.y > above)
			.OrderBy(p => p.transform.position.y).FirstOrDefault();
	}
}
