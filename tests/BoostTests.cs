using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>G7: the smash (swipe or button) and bullet time.</summary>
public class BoostTests
{
	static PlayerCollision Hero { get { return PlayerCollision.instance; } }
	static PlayerBoost Boosts { get { return Hero.GetComponent<PlayerBoost>(); } }

	/// <summary>A started run with the tutorials dismissed, the hero on the starting pillar (left, row 2); rows from 3 up on the right take the given pillars.</summary>
	static void StartedRun(int seed, params SpawnableObject[] right) {
		World.Start(2, seed);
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

	static T Across<T>() where T : Pillar {
		Transform wall = Hero.currentPillar.transform.parent == LevelSpawner.instance.leftWall ? LevelSpawner.instance.rightWall : LevelSpawner.instance.leftWall;
		return UnityEngine.Object.FindObjectsOfType<T>().Where(p => p.transform.parent == wall && p.transform.position.y > Hero.currentPillar.transform.position.y)
			.OrderBy(p => p.transform.position.y).FirstOrDefault();
	}

	[Fact]
	public void SmashSwipeCostsTenGloryAndTriplesTheJumpSpeedUntilItsTimeIsUpThenBulletTimeSlowsTime() {
		StartedRun(1);
		PlayerPrefs.SetInt("SMASHBOOSTEDTODAY", 1);
		Boosts.smashSettings.duration = 1;
		Boosts.bulletTimeSettings.duration = 1;
		ApplicationManager.GloryPoints = 9;
		Host.Drag(100, 150, 600, 150);
		Assert.Equal(Boost.None, Boosts.currentBoost);
		Assert.Equal(9, ApplicationManager.GloryPoints);

		ApplicationManager.GloryPoints = 25;
		// Under a fifteenth of the screen width the swipe is not taken over.
		Host.Drag(100, 150, 160, 150);
		Assert.Equal(Boost.None, Boosts.currentBoost);
		Host.Drag(100, 150, 600, 150);
		float end = Time.time + 3;
		Assert.Equal(Boost.Smash, Boosts.currentBoost);
		Assert.Equal(15, ApplicationManager.GloryPoints);
		Assert.Equal(30, Hero.jumpSpeed);
		Host.Press("smash");
		Assert.Equal(15, ApplicationManager.GloryPoints);

		// A smash-boosted day adds 2 s; a jump under way when the time is up finishes under smash.
		while (Time.time < end - 0.07f) Engine.Step();
		Tap(Across<Pillar>());
		while (Time.time < end + 0.02f) Engine.Step();
		Assert.True(Hero.isMoving);
		Assert.Equal(Boost.Smash, Boosts.currentBoost);
		while (Hero.isMoving) Engine.Step();
		Engine.Step();
		Assert.Equal(Boost.None, Boosts.currentBoost);
		Assert.Equal(10, Hero.jumpSpeed);

		Host.Press("bullet time");
		Assert.Equal(0.5f, Time.timeScale);
		Host.Wait(0.9f);
		Assert.Equal(0.5f, Time.timeScale);
		Host.Wait(0.2f);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void UnderSmashSpikesRetractAndSawsAreSmashed() {
		StartedRun(1, SpawnableObject.TrapPillar, SpawnableObject.NormalPillar, SpawnableObject.MultiPillarSaw);
		ApplicationManager.GloryPoints = 10;
		Host.Press("smash");
		Assert.Equal(0, ApplicationManager.GloryPoints);
		TrapPillar trap = Across<TrapPillar>();
		Jump(trap);
		Assert.Equal(trap, Hero.currentPillar);
		Assert.Equal("spikesRetract", trap.GetComponent<Animation>().lastPlayed);
		Jump(Across<Pillar>());
		MultiRowSawPillar saw = Across<MultiRowSawPillar>();
		Jump(saw);
		Assert.Equal(saw, Hero.currentPillar);
		Assert.False(saw.sawCollider.enabled);
		Assert.Equal(DeathType.None, GameManager.instance.LastDeathCause);
	}
}
