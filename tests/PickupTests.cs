using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Climb;

/// <summary>G8-G9: the glory letters and the zodiac pillar.</summary>
public class PickupTests
{
	/// <summary>The letter over the pillar across, as the spawner places it when its chance comes; the hero takes it on his takeoff from there.</summary>
	static void TakeLetter() {
		Pillar under = Across<Pillar>();
		typeof(LevelSpawner).GetMethod("SpawnPickUpItem", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(LevelSpawner.instance, new object[] { SpawnableObject.PickUpLetter, under });
		Jump(under);
		Jump(Across<Pillar>());
	}

	/// <summary>AchievementManager's private constant whose name ends so.</summary>
	static string Constant(string ending) {
		return (string)typeof(AchievementManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static).Single(f => f.Name.EndsWith(ending)).GetValue(null);
	}

	[Fact]
	public void LettersSpellTheWordAcrossRestartsAndPayGlory() {
		World.Start(2);
		PlayerPrefs.SetInt("CurrentLetterGlory", 5);
		PlayerPrefs.SetInt(Constant("_WORD_COLLECTED"), 4);
		Run();
		ApplicationManager.GloryPoints = 0;
		TakeLetter();
		Assert.Equal(1, ApplicationManager.GloryPoints);
		Assert.Equal(6, PlayerPrefs.GetInt("CurrentLetterGlory", 0));
		// The indicator hides again a little after a single letter, and after the word.
		Host.Wait(2.5f);
		Assert.Equal(true, UnityEngine.Object.FindObjectsOfType<PickUpLetter>()[0].UILetterIndicator.GetParameter("restart"));

		// Replay: a new scene on the saved prefs; its letter shows the last one of the word, which completes it.
		SceneManager.LoadScene(2);
		Engine.Step();
		Run();
		TakeLetter();
		Assert.Equal(5, ApplicationManager.GloryPoints);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentLetterGlory", 0));
		Assert.True(World.Reported(Constant("_WORD_COLLECTED_5")));
		Host.Wait(2.5f);
		Assert.Equal(true, UnityEngine.Object.FindObjectsOfType<PickUpLetter>()[0].UILetterIndicator.GetParameter("restart"));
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
