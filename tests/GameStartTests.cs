using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>G1-G3: starting a run, climbing by tapping, and the level built around the climb.</summary>
public class GameStartTests
{
	static Pillar[] WallPillars() {
		return Object.FindObjectsOfType<Pillar>().Where(p => p.transform.parent == LevelSpawner.instance.leftWall ||
			p.transform.parent == LevelSpawner.instance.rightWall).ToArray();
	}

	/// <summary>A started run past its game-start tutorial, the hero standing on the starting pillar.</summary>
	static void StartedRun() {
		// Seed 5 builds plain pillars on the rows just above the start.
		World.Start(2, 5);
		PlayerPrefs.SetInt("TUTORIAL_GameStart", 1337);
		Host.Wait(3);
	}

	[Fact]
	public void StartingARunShowsTheHeroOpensTheWallsAndShowsTheTutorialOnce() {
		// A seed whose starting flight meets a coin on its first frame.
		World.Start(2, 2);
		var errors = new System.Collections.Generic.List<string>();
		Debug.output = line => { if (line.StartsWith("ERROR")) errors.Add(line); };
		Host.Wait(3);
		Assert.Empty(errors);
		PlayerCollision hero = PlayerCollision.instance;
		Assert.True(hero.gameObject.activeInHierarchy);
		Assert.True(GameManager.instance.ingameUIAnimator.gameObject.activeInHierarchy);
		Assert.True(WallMover.instance.currentSpread >= 2.4f);
		Assert.False(WallMover.arePillarsRetracted);
		Assert.True(Tutorial.IsShowingTutorial);
		Assert.True(GameManager.instance.IsPaused);
		// Landed on the fifth pillar built, the third row on the left.
		Assert.False(hero.isMoving);
		Assert.Equal(LevelSpawner.instance.leftWall, hero.currentPillar.transform.parent);
		Assert.Equal(-4.3351603f + 2 * LevelSpawner.PILLAR_HEIGHT, hero.currentPillar.transform.position.y, 3);
	}

	[Fact]
	public void TappingAPillarAcrossFliesTheHeroThereAndCountsTheHeight() {
		StartedRun();
		PlayerCollision hero = PlayerCollision.instance;
		Pillar from = hero.currentPillar;
		Pillar across = Climb.Across<Pillar>(float.NaN, true);

		// A pillar on his own side is no target.
		Pillar own = WallPillars().First(p => p.transform.parent == LevelSpawner.instance.leftWall && p.transform.position.y > from.transform.position.y);
		Climb.Tap(own);
		Host.Wait(1);
		Assert.Equal(from, hero.currentPillar);

		Climb.Tap(across);
		Host.Wait(0.1f);
		Assert.True(hero.isMoving);
		Host.Wait(1.5f);
		Assert.False(hero.isMoving);
		Assert.Equal(across, hero.currentPillar);

		Pillar next = Climb.Across<Pillar>(float.NaN, true);
		Climb.Tap(next);
		Host.Wait(1.5f);
		Assert.Equal(next, hero.currentPillar);
		// Heights count from a base of 5: the third row up, at 7.17, reads 2.
		Assert.Equal("2", GameManager.instance.distanceText.text);

		// While paused a tap does nothing.
		UIManager.instance.PauseGame();
		Climb.Tap(across);
		Host.Wait(0.1f);
		Assert.False(hero.isMoving);
	}

	[Fact]
	public void AutoplayClimbsThroughTheSameTapsAndNewHighsPayRanksAndGlory() {
		StartedRun();
		Host.Autoplay(true);
		Host.Wait(4);
		Assert.True(GameManager.instance.Height > 5, "height " + GameManager.instance.Height);
		Host.Autoplay(false);
		Host.Wait(1.5f);

		ApplicationManager.GloryPoints = 0;
		Transform hero = PlayerCollision.instance.transform;
		hero.position = new Vector3(hero.position.x, 105, 0);
		Engine.Step();
		Assert.Equal("100", GameManager.instance.distanceText.text);
		Assert.True(World.Reported("ACHIEVEMENT_ID_SINGLE_RUN_100"));
		Assert.False(World.Reported("ACHIEVEMENT_ID_SINGLE_RUN_300"));
		Assert.Equal(0, ApplicationManager.GloryPoints);
		hero.position = new Vector3(hero.position.x, 1001, 0);
		Engine.Step();
		Engine.Step();
		Assert.Equal(10, ApplicationManager.GloryPoints);
	}

	[Fact]
	public void RowsAreBuiltEveryPillarHeightOnBothWallsAndRecycledBelowTheCamera() {
		StartedRun();
		var rows = WallPillars().GroupBy(p => Mathf.RoundToInt((p.transform.position.y + 4.3351603f) / LevelSpawner.PILLAR_HEIGHT * 1000)).ToArray();
		Assert.All(rows, row => {
			Assert.Equal(0, row.Key % 1000);
			Assert.Equal(2, row.Count());
			Assert.Single(row, p => p.transform.parent == LevelSpawner.instance.leftWall);
		});

		Transform cam = GameCamera.instance.transform;
		cam.position = cam.position + new Vector3(0, 60, 0);
		Engine.Step();
		Pillar[] pillars = WallPillars();
		Assert.DoesNotContain(pillars, p => p.transform.position.y < cam.position.y - 30);
		Assert.Contains(pillars, p => p.transform.position.y > cam.position.y + 8);
		Assert.True(LevelSpawner.instance.objectParents[(int)SpawnableObject.NormalPillar].childCount > 20);

		// With a letter due on every free pillar, there is still one letter at a time and the rows left behind go back.
		LevelSpawner.instance.numberOfSpawned[(int)SpawnableObject.LevelSplitter] = -10;
		Transform hero = PlayerCollision.instance.transform;
		Climb.DismissTutorials();
		for (int i = 0; i < 40; i++) {
			hero.position = hero.position + new Vector3(0, 3, 0);
			Engine.Step();
		}
		// One frame more: the spawner recycles against where the camera stood after the frame before.
		Engine.Step();
		Assert.DoesNotContain(WallPillars(), p => p.transform.position.y < cam.position.y - 30);
	}
}
