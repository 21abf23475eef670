/*
 * Kills the hero in each way the level can: a saw, a cracked pillar, arrows, a boulder, and spikes
 * followed by a boulder. Each test queues the rows in front of him and steps frames until the run
 * ends. Until bounds each wait at 60 steps per second. Climbed100 writes GameManager's private
 * height so that boulders can come. The arrow test chains five runs through the continue and
 * game-over menus to reach the streak.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Climb;

/// <summary>G6: the saw blade, the arrow, the boulder and the cracked pillar, and the death achievements across runs.</summary>
public class DeathTests
{
	/// <summary>The height the game has counted, set where it keeps it: boulders come from 100 up.</summary>
	static void Climbed100() {
		// Writes the private _height field by reflection. 105 is past the 100 that boulders need,
		// and renaming the field breaks these tests only when they run.
		typeof(GameManager).GetField("_height", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(GameManager.instance, 105);
	}

	static bool Until(Func<bool> done, float seconds) {
		// Allows 60 steps per second, so 2 s gives up to 120 steps. It returns the condition's
		// last value, so running out of time yields false.
		for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Step();
		return done();
	}

	[Fact]
	public void SawBladeOnTheWayPinsTheHeroAndGameOverWaitsTwoSeconds() {
		World.Start(2, 1);
		// Right-wall rows 2 and 3 are normal, row 4 holds the saw, row 5 is normal, and every
		// other row is a normal pillar.
		Queue(2, None, SpawnableObject.NormalPillar, SpawnableObject.NormalPillar, SpawnableObject.MultiPillarSaw, SpawnableObject.NormalPillar);
		Host.Wait(3);
		// Looks above height 0 and for exactly this type, so subclasses of MultiRowSawPillar are
		// skipped.
		MultiRowSawPillar saw = Across<MultiRowSawPillar>(0, true);
		Tap(saw);
		Assert.True(Until(() => GameManager.instance.IsGameOver, 2));
		Assert.Equal(DeathType.Saw, GameManager.instance.LastDeathCause);
		// While pinned, the hero is a child of the saw's collider and the blade shows its blood
		// material. The hero is unparented by the time game over shows.
		Assert.Equal(saw.sawCollider.transform, Hero.transform.parent);
		Assert.Equal(saw.blood, saw.sawRenderer.material);
		// Game over must still be hidden at 1.9 s and shown by 2.1 s.
		Host.Wait(1.9f);
		Assert.False(GameManager.instance.didShowGameOver);
		Host.Wait(0.2f);
		Assert.True(GameManager.instance.didShowGameOver);
		Assert.Null(Hero.transform.parent);
	}

	[Fact]
	public void CrackedPillarFallsApartUnderTheHero() {
		World.Start(2, 1);
		Queue(2, None);
		Host.Wait(3);
		// Takes the lowest cracked pillar on the other wall above one PILLAR_HEIGHT, of exactly
		// that type.
		CrackedPillar cracked = Across<CrackedPillar>(LevelSpawner.PILLAR_HEIGHT, true);
		Jump(cracked);
		Assert.Equal(cracked, Hero.currentPillar);
		// The collider is off as soon as he lands. He is alive at 0.9 s, has died of a fall by 1.1
		// s, and then drops more than 0.5 units in the next half second.
		Assert.False(cracked.GetComponent<Collider>().enabled);
		Host.Wait(0.9f);
		Assert.False(GameManager.instance.IsGameOver);
		Host.Wait(0.2f);
		Assert.Equal(DeathType.Fall, GameManager.instance.LastDeathCause);
		float y = Hero.transform.position.y;
		Host.Wait(0.5f);
		Assert.True(Hero.transform.position.y < y - 0.5f);
	}

	[Fact]
	public void ArrowsAcrossKillTheHeroAndTheFifthArrowDeathInARowIsTheStreak() {
		// A seed whose five runs start on sound pillars (a cracked starting pillar drops the hero first).
		World.Start(2, 5);
		for (int run = 1; run <= 5; run++) {
			Queue(2, None, SpawnableObject.ShootingPillar);
			Assert.True(Until(() => GameManager.instance.IsGameOver, 3));
			Assert.Equal(DeathType.Arrow, GameManager.instance.LastDeathCause);
			// The arrow ends up parented to the hero's anim child.
			Assert.Equal(Hero.anim.transform, Hero.GetComponentInChildren<Projectile>().transform.parent);
			// Only the fifth consecutive arrow death reports the streak, so runs 1 to 4 each
			// expect it absent.
			Assert.Equal(run == 5, World.Reported("ACHIEVEMENT_ID_5_ARROWS_IN_ROW"));
			Host.Wait(0.6f);
			// No Thanks declines the continue. The game-over menu must then open within 2 s before
			// Replay starts the next run.
			Host.Press("No Thanks");
			Assert.True(Until(() => UIManager.instance.gameOverMenu.screen.activeSelf, 2));
			Assert.True(Host.Press("Replay"));
		}
	}

	[Fact]
	public void BoulderFallsAfterItsWarningOntoTheHero() {
		World.Start(2, 1);
		Climbed100();
		Queue(2, None);
		RectTransform warning = LevelSpawner.instance.boulderSettings.warningMessage;
		Assert.True(Until(() => warning.gameObject.activeSelf, 7));
		Boulder boulder = UnityEngine.Object.FindObjectsOfType<Boulder>().Single();
		// The warning sits on the same side of x = 0 as the boulder, and the boulder starts more
		// than 15 units above the hero.
		Assert.Equal(Mathf.Sign(warning.anchoredPosition.x), Mathf.Sign(boulder.transform.position.x));
		Assert.True(boulder.transform.position.y > Hero.transform.position.y + 15);
		// Under it, on the side the warning shows.
		if (Mathf.Sign(Hero.transform.position.x) != Mathf.Sign(warning.anchoredPosition.x)) Jump(Across<Pillar>(LevelSpawner.PILLAR_HEIGHT, true));
		Assert.True(Until(() => GameManager.instance.IsGameOver, 3));
		Assert.Equal(DeathType.Boulder, GameManager.instance.LastDeathCause);
		Assert.False(warning.gameObject.activeSelf);
	}

	[Fact]
	public void BoulderOntoAHeroDeadOnSpikesIsACombo() {
		World.Start(2, 1);
		Climbed100();
		// The left wall takes a normal pillar at row 2 and spikes at row 3, and the right wall
		// takes spikes at row 2.
		Queue(2, new[] { SpawnableObject.NormalPillar, SpawnableObject.TrapPillar }, SpawnableObject.TrapPillar);
		RectTransform warning = LevelSpawner.instance.boulderSettings.warningMessage;
		Assert.True(Until(() => warning.gameObject.activeSelf, 7));
		// Onto the spikes under the boulder just before it comes down: across, or across and back.
		if (warning.anchoredPosition.x < 0) Jump(Across<Pillar>(LevelSpawner.PILLAR_HEIGHT, true));
		Transform boulder = UnityEngine.Object.FindObjectsOfType<Boulder>().Single().transform;
		TrapPillar trap = Across<TrapPillar>(0, true);
		// Waits until the boulder is within 8 units above the spikes, so it lands right after the
		// spike death. The cause then changes from Spikes to Boulder, and the combo is two deaths,
		// not three.
		Assert.True(Until(() => boulder.position.y < trap.transform.position.y + 8, 2));
		Tap(trap);
		Assert.True(Until(() => GameManager.instance.IsGameOver, 1));
		Assert.Equal(DeathType.Spikes, GameManager.instance.LastDeathCause);
		Assert.True(Until(() => GameManager.instance.LastDeathCause == DeathType.Boulder, 1));
		Assert.True(World.Reported("ACHIEVEMENT_ID_COMBO_DEATH_2"));
		Assert.False(World.Reported("ACHIEVEMENT_ID_COMBO_DEATH_3"));
	}
}
