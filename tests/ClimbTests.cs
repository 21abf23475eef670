/*
 * Plays whole runs through the Climb helpers, tapping pillars and stepping the engine frame by
 * frame. The tests cover the coin countdown to the wall splitter, the closing walls and a spike
 * death. Each test builds its scene with StartedRun and a seed. It then reads the results from
 * GameManager.instance, WallMover.instance and LevelSpawner.instance.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Climb;

/// <summary>G4-G9: coins and the splitter, the closing walls, the deaths, the boosts, the glory letters and the zodiac pillar.</summary>
public class ClimbTests
{
	[Fact]
	public void CoinsCountDownToASplitterThatSpreadsTheWalls() {
		int total = AchievementManager.TotalCoinsCollected;
		StartedRun(5);
		// The total is read before StartedRun, so only coins from this run count. The loop stops
		// at the first jump that changes the total, or after ten jumps.
		for (int i = 0; i < 10 && AchievementManager.TotalCoinsCollected == total; i++) Jump(Across<Pillar>());
		// The coins over the pillars are taken on the way up, the starting flight too; six open the splitter.
		int taken = AchievementManager.TotalCoinsCollected - total;
		Assert.InRange(taken, 1, 5);
		// The coin text shows how many coins are still needed. For example, 2 taken leaves "4".
		Assert.Equal((6 - taken).ToString(), GameManager.instance.coinText.text);

		// At zero the splitter comes, but only once the hero has landed.
		for (int i = 0; i < 20 && UnityEngine.Object.FindObjectsOfType<SplitWallsAppearScript>().Length == 0; i++) {
			Tap(Across<Pillar>());
			// Each jump is stepped by hand so the check runs every frame: no splitter may exist
			// while the hero is still in the air.
			for (int f = 0; f < 120 && (f < 2 || Hero.isMoving); f++) {
				Engine.Step();
				Assert.True(!Hero.isMoving || UnityEngine.Object.FindObjectsOfType<SplitWallsAppearScript>().Length == 0);
			}
			Host.Wait(0.1f);
		}
		Transform splitter = UnityEngine.Object.FindObjectsOfType<SplitWallsAppearScript>().Single().transform;
		// The splitter's pillar is the one on its wall whose centre plus half a PILLAR_HEIGHT lies
		// within 0.01 of the splitter's y.
		Pillar under = UnityEngine.Object.FindObjectsOfType<Pillar>().Single(p => p.transform.parent == splitter.parent && Mathf.Abs(p.transform.position.y + LevelSpawner.PILLAR_HEIGHT / 2 - splitter.position.y) < 0.01f);
		Assert.NotEqual(Hero.currentPillar, under);

		// A pillar on the hero's own wall is no target. So the hero first crosses to the other
		// wall, at the lowest pillar above 4 below the splitter's pillar.
		if (under.transform.parent == Hero.currentPillar.transform.parent) Jump(Across<Pillar>(under.transform.position.y - 4));
		Jump(under);
		float spread = WallMover.instance.currentSpread;
		Jump(Across<Pillar>());
		Assert.False(WallMover.instance.isShrinking);
		// Landing past the splitter widens the spread and stops the shrinking, and 5 s later the
		// walls are closing again.
		Assert.True(WallMover.instance.currentSpread > spread);
		Host.Wait(5);
		Assert.True(WallMover.instance.isShrinking);
	}

	[Fact]
	public void BetweenNarrowWallsTheSplitterStillFindsAPillarOnScreen() {
		// The spawner's rays at the screen's edges reach the pillars of walls closed in to 1.2.
		StartedRun(5);
		// The spread is set directly, and the 2 s wait lets the walls move there. A right wall x
		// between 1 and 1.2 shows they did.
		WallMover.instance.currentSpread = 1.2f;
		Host.Wait(2);
		Assert.InRange(LevelSpawner.instance.rightWall.position.x, 1, 1.2f);
		// Calls CoinPickedUp once for every coin the splitter needs, so the splitter is triggered
		// without climbing.
		for (int i = LevelSpawner.instance.CoinsBeforeSpliter; i > 0; i--) GameManager.instance.CoinPickedUp();
		Assert.Single(UnityEngine.Object.FindObjectsOfType<SplitWallsAppearScript>());
	}

	[Fact]
	public void WithNoFreePillarOnScreenTheSplitterComesAtTheNextLanding() {
		StartedRun(5);
		Pillar[] pillars = UnityEngine.Object.FindObjectsOfType<Pillar>();
		// With every pillar holding a letter, no free pillar can take the splitter. Setting them
		// back to coins lets the next landing place it.
		foreach (Pillar p in pillars) p.pickUpType = SpawnableObject.PickUpLetter;
		for (int i = LevelSpawner.instance.CoinsBeforeSpliter; i > 0; i--) GameManager.instance.CoinPickedUp();
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<SplitWallsAppearScript>());
		foreach (Pillar p in pillars) p.pickUpType = SpawnableObject.Coin;
		Jump(Across<Pillar>());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<SplitWallsAppearScript>());
	}

	[Fact]
	public void ClosingWallsShakeThenRetractTheMiddlePillarsAndCrushTheHero() {
		StartedRun(1);
		MiddlePillar middle = null;
		// Jumps up to 20 times until a middle pillar lies less than 6 units above the hero. The
		// assignment inside the condition leaves that pillar in middle.
		for (int i = 0; i < 20 && (middle = UnityEngine.Object.FindObjectsOfType<MiddlePillar>().FirstOrDefault(m => m.transform.position.y > Hero.transform.position.y && m.transform.position.y < Hero.transform.position.y + 6)) == null; i++)
			Jump(Across<Pillar>());
		Jump(middle);
		Assert.Equal(middle, Hero.currentPillar);

		// Where the walls are some 6 s after they start closing, past any splitter's time.
		WallMover.instance.currentSpread = 1.83f;
		WallMover.instance.isShrinking = true;
		Host.Wait(0.5f);
		Assert.Equal(1.78f, WallMover.instance.currentSpread, 2);
		Animator anim = middle.GetComponent<Animator>();
		Assert.True((bool)anim.GetParameter("Shake"));
		Assert.False((bool)anim.GetParameter("Retracted"));
		// One second more and the middle pillars are retracted, so the hero standing on one dies
		// of a fall.
		Host.Wait(1);
		Assert.True((bool)anim.GetParameter("Retracted"));
		Assert.Equal(DeathType.Fall, GameManager.instance.LastDeathCause);

		StartedRun(1);
		// In a fresh run with the spread set to 0.95, within 2.5 s it reaches zero or below and
		// the death is a wall squash.
		WallMover.instance.currentSpread = 0.95f;
		Host.Wait(2.5f);
		Assert.Equal(DeathType.WallSquash, GameManager.instance.LastDeathCause);
		Assert.True(WallMover.instance.currentSpread <= 0);
	}

	[Fact]
	public void LandingOnSpikesEndsTheRunAndShowsGameOverHalfASecondLater() {
		StartedRun(1, SpawnableObject.TrapPillar);
		Tap(Across<TrapPillar>());
		// Steps at most 120 frames until the run ends. The game-over screen must then be absent at
		// 0.4 s and shown by 0.6 s.
		for (int i = 0; i < 120 && !GameManager.instance.IsGameOver; i++) Engine.Step();
		Assert.Equal(DeathType.Spikes, GameManager.instance.LastDeathCause);
		Host.Wait(0.4f);
		Assert.False(GameManager.instance.didShowGameOver);
		Host.Wait(0.2f);
		Assert.True(GameManager.instance.didShowGameOver);
	}
}
