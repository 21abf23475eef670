using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Climb;

/// <summary>G7: the smash (swipe or button) and bullet time.</summary>
public class BoostTests
{
	static PlayerBoost Boosts { get { return Hero.GetComponent<PlayerBoost>(); } }

	/// <summary>A state the in-game boost button's animator shows.</summary>
	static bool Button(string state) {
		return true.Equals(UnityEngine.Object.FindObjectsOfType<BoostButton>().Single().GetComponent<Animator>().GetParameter(state));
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
		Assert.False(Button("IsCharged"));

		ApplicationManager.GloryPoints = 25;
		// Under a fifteenth of the screen width the swipe is not taken over.
		Host.Drag(100, 150, 160, 150);
		Assert.Equal(Boost.None, Boosts.currentBoost);
		// A swipe let go over the pillar across is no tap on it.
		Pillar from = Hero.currentPillar;
		Vector3 across = Host.PillarPixel(Across<Pillar>());
		Host.Drag(100, 150, across.x, across.y);
		float end = Time.time + 3;
		Assert.Equal(Boost.Smash, Boosts.currentBoost);
		Assert.Equal(15, ApplicationManager.GloryPoints);
		Engine.Step();
		Assert.False(Hero.isMoving);
		Assert.Equal(from, Hero.currentPillar);
		Assert.True(Button("IsCharged") && Button("IsActive"));
		Assert.Equal(30, Hero.jumpSpeed);
		Host.Press("boost");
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
		Assert.False(Button("IsActive"));

		Host.Press("boost");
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
		Host.Press("boost");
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
