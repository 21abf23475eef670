using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>G8-G9: the glory letters and the zodiac pillar.</summary>
public class PickupTests
{
	static PlayerCollision Hero { get { return PlayerCollision.instance; } }

	/// <summary>
	/// Starts the run of a scene just built, tutorials dismissed, the hero on the starting pillar (left, row 2); the rows
	/// from 3 up on the right take the given pillars, the rest are normal pillars, queued and counted as the spawner does.
	/// </summary>
	static void Run(params SpawnableObject[] right) {
		LevelSpawner.instance.rightToSpawn.Clear();
		for (int i = 0; i < 20; i++) {
			LevelSpawner.instance.leftToSpawn.Enqueue(SpawnableObject.NormalPillar);
			LevelSpawner.instance.rightToSpawn.Enqueue(i >= 3 && i - 3 < right.Length ? right[i - 3] : SpawnableObject.NormalPillar);
			LevelSpawner.instance.numberOfSpawned[0] += 2;
		}
		foreach (Tutorial.Type t in Enum.GetValues(typeof(Tutorial.Type))) PlayerPrefs.SetInt("TUTORIAL_" + t, 1337);
		Host.Wait(3);
	}

	static void Tap(Pillar p) {
		Vector3 tip = p.GetComponent<Collider>().bounds.center;
		tip.x = Mathf.Sign(tip.x) * (Mathf.Abs(tip.x) - 0.3f);
		Vector3 pixel = Camera.main.WorldToScreenPoint(tip);
		Host.Tap(pixel.x, pixel.y);
	}

	static void Jump(Pillar p) {
		Tap(p);
		Engine.Step();
		for (int i = 0; i < 120 && Hero.isMoving; i++) Engine.Step();
		Host.Wait(0.1f);
	}

	/// <summary>The lowest pillar of the kind on the other wall above the hero's (for Pillar, of any kind: cracked ones are left before they fall).</summary>
	static T Across<T>() where T : Pillar {
		Transform wall = Hero.currentPillar.transform.parent == LevelSpawner.instance.leftWall ? LevelSpawner.instance.rightWall : LevelSpawner.instance.leftWall;
		return UnityEngine.Object.FindObjectsOfType<T>().Where(p => p.transform.parent == wall && p.transform.position.y > Hero.currentPillar.transform.position.y)
			.OrderBy(p => p.transform.position.y).FirstOrDefault();
	}

	/// <summary>The letter over the pillar across, as the spawner places it when its chance comes; the hero takes it on his takeoff from there.</summary>
	static void TakeLetter() {
		Pillar under = Across<Pillar>();
		typeof(LevelSpawner).GetMethod("SpawnPickUpItem", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(LevelSpawner.instance, new object[] { SpawnableObject.PickUpLetter, under });
		Jump(under);
		Jump(Across<Pillar>());
	}

	[Fact]
	public void LettersSpellTheWordAcrossRestartsAndPayGlory() {
		World.Start(2);
		PlayerPrefs.SetInt("CurrentLetterGlory", 5);
		PlayerPrefs.SetInt("PP_IMPETUS_WORD_TIMES", 4);
		Run();
		ApplicationManager.GloryPoints = 0;
		TakeLetter();
		Assert.Equal(1, ApplicationManager.GloryPoints);
		Assert.Equal(6, PlayerPrefs.GetInt("CurrentLetterGlory"));

		// Replay: a new scene on the saved prefs; its letter shows the last one of the word, which completes it.
		SceneManager.LoadScene(2);
		Engine.Step();
		Run();
		TakeLetter();
		Assert.Equal(5, ApplicationManager.GloryPoints);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentLetterGlory"));
		Assert.True(World.Reported("ACHIEVEMENT_ID_IMPETUS_WORD_COLLECTED_5"));
	}

	[Fact]
	public void AZodiacPillarChargesAfterTwoSecondsAndTheNextShowsTheNextSign() {
		World.Start(2);
		Run(SpawnableObject.ZodiacPillar, SpawnableObject.NormalPillar, SpawnableObject.NormalPillar, SpawnableObject.NormalPillar, SpawnableObject.ZodiacPillar);
		ApplicationManager.GloryPoints = 0;
		ZodiacPillar first = Across<ZodiacPillar>();
		Jump(first);
		Assert.Equal(first, Hero.currentPillar);
		Host.Wait(2);
		Assert.Equal(3, ApplicationManager.GloryPoints);
		Assert.Equal(0, PlayerPrefs.GetInt("PP_Previous_Sign", -1));

		// Left before its 2 s, the next one pays nothing and keeps its sign for next time.
		for (int i = 0; i < 6 && !(Across<Pillar>() is ZodiacPillar); i++) Jump(Across<Pillar>());
		ZodiacPillar next = Across<ZodiacPillar>();
		Assert.Equal(next.zodiacMeshes[1], next.pillarSign.mesh);
		Jump(next);
		Host.Wait(1);
		Jump(Across<Pillar>());
		Host.Wait(2);
		Assert.Equal(3, ApplicationManager.GloryPoints);
		Assert.Equal(0, PlayerPrefs.GetInt("PP_Previous_Sign", -1));
	}
}
