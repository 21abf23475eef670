/*
 * Drives the menu scene through a simulated host and checks the results. Each test launches scene
 * 0 from a list of tab-separated prefs lines, then presses named buttons, sends keys, drags and
 * waits simulated seconds. It then checks the menu UI manager, prefs, mixer levels and the
 * services' records. Menu resets the world before each launch, so a test that launches twice
 * starts the second launch only from the prefs lines it passes. GameOver needs a running
 * GameManager, so every call follows a press on "Servus" and a wait.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>M1-M9 and G14: the menu scene, its submenus, the app's services and the way back to it.</summary>
public class MenuTests
{
	/// <summary>
	/// Whole days on UnbiasedTime's clock since a fixed date, the form lastDayLoggedInString is
	/// saved in. If Today is 10000, a saved 9999 makes the launch a next-day launch.
	/// </summary>
	static int Today { get { return (UnbiasedTime.Instance.Now() - new DateTime(1995, 2, 22)).Days; } }

	/// <summary>A launch at the menu with the prefs an earlier launch saved ("type\tkey\tvalue"); by default played today.</summary>
	static void Menu(params string[] prefs) {
		World.Fresh();
		Host.output = TextWriter.Null;
		string file = Path.GetTempFileName();
		// With no lines given, only today's login day is saved, which keeps the reward menu
		// closed, as the calendar test shows for Today.
		File.WriteAllLines(file, prefs.Length > 0 ? prefs : new[] { "int\tlastDayLoggedInString\t" + Today });
		Host.Start(0, 1, file);
		// The file is gone once Start returns, so the prefs must already have been read by then.
		File.Delete(file);
		// One step runs the scene's first frame; the calendar test finds the rewards menu showing
		// right after it, before any wait.
		Engine.Step();
	}

	/// <summary>
	/// Single fails the test unless exactly one MenuUIManager exists.
	/// </summary>
	static MenuUIManager Ui { get { return UnityEngine.Object.FindObjectsOfType<MenuUIManager>().Single(); } }

	static T Find<T>(string name) where T : Component {
		// Matched by object name; Single fails on zero or duplicate names.
		return UnityEngine.Object.FindObjectsOfType<T>().Single(c => c.name == name);
	}

	static float Mixer(string name) {
		float value;
		// GetFloat returns false for a name the mixer doesn't expose, and the assert turns that
		// into a failure instead of returning 0.
		Assert.True(ApplicationManager.instance.masterMixer.GetFloat(name, out value));
		return value;
	}

	[Fact]
	public void TappingTheHeroBreaksTheChainsAndStartsTheRunAndEscapeClosesOrQuits() {
		Menu();
		Host.Key(KeyCode.Escape);
		Assert.True(Application.quitRequested);
		// Cleared so the check after the submenu block sees only a new quit request.
		Application.quitRequested = false;

		// Not while a submenu is open; escape closes it.
		Host.Press("Settings");
		Host.Press("Servus");
		Host.Wait(0.5f);
		// With Settings open, the press on Servus doesn't start the run.
		Assert.True(GameManager.instance == null);
		Host.Key(KeyCode.Escape);
		Host.Wait(1);
		Assert.Equal(MenuUIManager.NoMenu, Ui.ShowingMenu);
		Assert.False(Application.quitRequested);

		// Found before the run starts, because Unity's FindObjectsOfType skips inactive objects
		// and Servus ends inactive.
		ServusMenu servus = Find<ServusMenu>("Servus");
		Host.Press("Servus");
		Host.Wait(1);
		Assert.NotNull(GameManager.instance);
		Assert.False(servus.chainBeginL.activeSelf);
		Host.Wait(2.5f);
		Assert.False(servus.title.activeSelf);
		Assert.False(servus.gameObject.activeSelf);
		Assert.Equal(60, Camera.main.fieldOfView);
		Assert.True(Camera.main.transform.position.z < -10);
		Assert.True(PlayerCollision.instance.gameObject.activeInHierarchy);
		Assert.True(WallMover.instance.currentSpread > 1);
		// The room around the menu goes 5 s of game time after the camera has widened.
		Host.Press("don't show again");
		Host.Wait(6);
		// Only active transforms are searched, so this proves no active Menu Room is left.
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "Menu Room");
	}

	[Fact]
	public void SubmenusOpenCloseAndSwitchOneAtATime() {
		Menu();
		Host.Press("Shop");
		Assert.Equal(MenuUIManager.ShopMenu, Ui.ShowingMenu);
		// The other menu buttons wait until the shop is closed.
		Host.Press("High Scores");
		Assert.Equal(MenuUIManager.ShopMenu, Ui.ShowingMenu);
		// Closed, and at once another chosen: it opens once the shop has hidden.
		Host.Press("Shop");
		Host.Press("Settings");
		// The second choice opens only after the shop has finished hiding, hence the wait.
		Host.Wait(1);
		Assert.Equal(MenuUIManager.SettingsMenu, Ui.ShowingMenu);

		// Unlike High Scores during the shop, Credits chosen from Settings is kept and opens after
		// the wait.
		Host.Press("Credits");
		Assert.Equal(MenuUIManager.SettingsMenu, Ui.ShowingMenu);
		Host.Wait(1);
		Assert.Equal(MenuUIManager.Credits, Ui.ShowingMenu);
		Assert.False(Ui.menus[MenuUIManager.SettingsMenu].activeSelf);
		Assert.True(Ui.menus[MenuUIManager.Credits].activeSelf);
		// Credits, opened from Settings, adds no "Entered submenu" hit.
		Assert.Equal(new[] { "ShopMenu", "ShopMenu", "SettingsMenu" }, GoogleAnalytics.Client.hits.Where(h => h.action == "Entered submenu").Select(h => h.label));
	}

	[Fact]
	public void TheRewardCalendarAdvancesOnTheNextDayAndRestartsAfterAGap() {
		// Read before the launch; the next-day reward is checked as 50 above this.
		int glory = ApplicationManager.GloryPoints;
		// Yesterday's login with day 5 advances the calendar to 6, sets the boost key and opens
		// the rewards menu.
		Menu("int\tlastDayLoggedInString\t" + (Today - 1), "int\tcurrentDayPPString\t5");
		Assert.Equal(MenuUIManager.Rewards, Ui.ShowingMenu);
		Assert.Equal(6, PlayerPrefs.GetInt(RewardMenu.currentDayPPString, 0));
		Assert.True(PlayerPrefs.HasKey("RUSHFORGLORYBOOSTEDTODAY"));
		Host.Wait(2);
		Assert.Equal(glory + 50, PlayerPrefs.GetInt("GLORYPOINTS", 0));
		RewardMenu rewards = Ui.menus[MenuUIManager.Rewards].GetComponent<RewardMenu>();
		Assert.True(rewards.dayRewards[6].activeSelf);
		// The first OK shows the calendar; the second closes the menu.
		Host.Press("OK");
		Assert.True(rewards.calendar.activeSelf);
		Host.Press("OK");
		Host.Wait(1);
		Assert.Equal(MenuUIManager.NoMenu, Ui.ShowingMenu);

		// A two-day gap resets the day to 0 and clears the boost key; the same day opens no menu.
		Menu("int\tlastDayLoggedInString\t" + (Today - 2), "int\tcurrentDayPPString\t5");
		Assert.Equal(0, PlayerPrefs.GetInt(RewardMenu.currentDayPPString, 0));
		Assert.False(PlayerPrefs.HasKey("RUSHFORGLORYBOOSTEDTODAY"));
		Menu("int\tlastDayLoggedInString\t" + Today, "int\tcurrentDayPPString\t5");
		Assert.Equal(MenuUIManager.NoMenu, Ui.ShowingMenu);
	}

	[Fact]
	public void DraggingAVolumeKnobSetsTheMixerAndSavesIt() {
		Menu("int\tlastDayLoggedInString\t" + Today, "float\tsfxPPValue\t0.5");
		Host.Press("Settings");
		Host.Wait(0.1f);
		// A saved effects volume of 0.5 puts its knob at local x 0 on its track.
		Assert.Equal(0, Find<ScrollBar>("Effects").transform.localPosition.x, 3);
		Transform knob = Find<ScrollBar>("Music").transform;
		Vector3 from = Camera.main.WorldToScreenPoint(knob.position), to = Camera.main.WorldToScreenPoint(knob.parent.position);
		// Dragged to 100 pixels left of the track's centre, which saves a music volume between 0.2
		// and 0.45.
		Host.Drag(from.x, from.y, to.x - 100, to.y);
		float volume = PlayerPrefs.GetFloat("musicPPValue", 1);
		Assert.InRange(volume, 0.2f, 0.45f);
		// The mixer gets -80 + 80 * volume decibels; 0.25 gives -60, as the launch test expects.
		Assert.Equal(-80 + 80 * volume, Mixer("music"), 3);
	}

	[Fact]
	public void HighScoresShowTheSavedBestOrFacebookScoresFourToAPage() {
		Menu("int\tlastDayLoggedInString\t" + Today, "int\tMyHighscore\t120");
		foreach (int score in new[] { 500, 400, 300, 200, 50 })
			Facebook.Unity.FB.scores.Add(new Facebook.Unity.FB.Score { userId = "friend" + score, userName = "Friend " + score, score = score });
		// Five friends plus the local user make six scores, so four to a page gives two pages.
		Facebook.Unity.FB.scores.Add(new Facebook.Unity.FB.Score { userId = Facebook.Unity.FB.LocalUserId, userName = "Me", score = 100 });
		Host.Press("High Scores");
		Host.Wait(0.1f);
		HighScoreTable table = Ui.menus[MenuUIManager.HighScoreMenu].GetComponent<HighScoreTable>();
		Assert.Equal("My Score", table.cells[0].playerName.text);
		Assert.Equal("120", table.cells[0].score.text);
		Assert.False(table.cells[1].gameObject.activeSelf);

		Host.Press("Facebook");
		Assert.Equal("1/2", table.pageText.text);
		Assert.Equal("Friend 500", table.cells[0].playerName.text);
		Host.Press("Scores Next");
		// At the last page the next page button does nothing.
		Host.Press("Scores Next");
		Assert.Equal("2/2", table.pageText.text);
		Assert.Equal("5.", table.cells[0].number.text);
		Assert.Equal("120", table.cells[0].score.text);
		Assert.False(table.cells[2].gameObject.activeSelf);
		Assert.Equal(120, Facebook.Unity.FB.scores.Single(s => s.userName == "Me").score);

		// A second press logs out and falls back to the saved best alone.
		Host.Press("Facebook");
		Assert.False(Facebook.Unity.FB.IsLoggedIn);
		Assert.Equal("My Score", table.cells[0].playerName.text);
	}

	[Fact]
	public void CreditsPagesFlipEveryFiveSeconds() {
		Menu();
		Host.Press("Settings");
		Host.Press("Credits");
		Host.Wait(1);
		CreditsTable credits = Ui.menus[MenuUIManager.Credits].GetComponent<CreditsTable>();
		Assert.True(credits.firstPage.activeSelf);
		// Pages alternate every 5 s and wrap back to the first.
		Host.Wait(5);
		Assert.True(credits.secondPage.activeSelf);
		Assert.False(credits.firstPage.activeSelf);
		Host.Wait(5);
		Assert.True(credits.firstPage.activeSelf);
	}

	[Fact]
	public void TheShopSendsPurchasesToTheStoreAndGrantsWhatItApproves() {
		// The finally block puts the platform back to LinuxPlayer so later tests don't run as
		// iPhone.
		try {
			Menu();
			int glory = ApplicationManager.GloryPoints;
			Host.Press("Shop");
			// Purchases are declined until approvePurchases is set: glory stays and a
			// PaymentDeclined error is logged.
			Host.Press("Glory 20");
			Assert.Equal(glory, ApplicationManager.GloryPoints);
			Assert.Contains(GoogleAnalytics.Client.hits, h => h.action == "Purchase Error" && h.label == "PaymentDeclined");
			UnityEngine.Purchasing.UnityPurchasing.approvePurchases = true;
			Host.Press("Glory 20");
			Assert.Equal((glory + 20).ToString(), Find<TextMesh>("Shop Glory").text);
			Host.Press("Shop Next");
			Host.Press("Watch Ad");
			// The ad adds 1 to the 20 bought.
			Assert.Equal(glory + 21, ApplicationManager.GloryPoints);

			// The store restores on Apple platforms only.
			var log = new System.Collections.Generic.List<string>();
			// Debug lines are collected so the restore log can be checked.
			Debug.output = log.Add;
			IAPManager.Instance.BuyProduct(ShopItem.Restore);
			Assert.DoesNotContain(log, l => l.StartsWith("RestorePurchases continuing"));
			Application.platform = RuntimePlatform.IPhonePlayer;
			IAPManager.Instance.BuyProduct(ShopItem.Restore);
			Assert.Contains(log, l => l.StartsWith("RestorePurchases continuing: True"));
			// Remove Ads saves PAYTOWIN and disables its cell.
			Assert.True(Host.Press("Remove Ads"));
			Assert.True(PlayerPrefs.HasKey("PAYTOWIN"));
			Assert.True(Find<ShopCell>("Remove Ads").Disabled);
		} finally {
			Application.platform = RuntimePlatform.LinuxPlayer;
		}
	}

	[Fact]
	public void TheAchievementsButtonShowsTheAchievements() {
		Menu();
		TextWriter console = Console.Out;
		var shown = new StringWriter();
		try {
			// The console is swapped only around the press and restored in finally, so a failing
			// press can't leave output redirected.
			Console.SetOut(shown);
			Host.Press("Achievements");
		} finally {
			Console.SetOut(console);
		}
		Assert.Contains("[Google Play Games achievements]", shown.ToString());
	}

	[Fact]
	public void TheAppStartsItsServicesWithTheSavedVolumes() {
		Menu("int\tlastDayLoggedInString\t" + Today, "float\tmusicPPValue\t0.25", "float\tsfxPPValue\t0.5");
		// From the saved volumes: -80 + 80 * 0.25 = -60 for music and -80 + 80 * 0.5 = -40 for
		// SFX.
		Assert.Equal(-60, Mixer("music"), 3);
		Assert.Equal(-40, Mixer("SFX"), 3);
		Assert.Equal(-46, Mixer("walls"), 3);
		Assert.True(Facebook.Unity.FB.IsInitialized);
		Assert.True(Social.user.authenticated);
		Assert.Equal("Google Play Games", Social.platform);
		Assert.True(ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default));
		// Setting GloryPoints writes through to the GLORYPOINTS pref.
		ApplicationManager.GloryPoints += 3;
		Assert.Equal(ApplicationManager.GloryPoints, PlayerPrefs.GetInt("GLORYPOINTS", 0));
	}

	/// <summary>
	/// A fall death, then "No Thanks" on the offer it brings; each step waits 1 s, leaving the
	/// game-over menu up.
	/// </summary>
	static void GameOver() {
		GameManager.instance.HandleDeath(DeathType.Fall);
		Host.Wait(1);
		Host.Press("No Thanks");
		Host.Wait(1);
	}

	[Fact]
	public void TheGameOverMenuReplaysOrGoesBackToTheMenuWithAnAd() {
		Menu("int\tlastDayLoggedInString\t" + Today, "int\tTUTORIAL_GameStart\t1337");
		Host.Press("Servus");
		Host.Wait(3);
		GameOver();
		Assert.True(Host.Press("Replay"));
		// Replay loads scene 2 without the menu's Servus.
		Assert.Equal(2, SceneManager.loadedScene);
		Assert.True(UnityEngine.Object.FindObjectsOfType<ServusMenu>().Length == 0);
		Host.Wait(1);
		GameOver();
		Assert.Equal(0, ChartboostSDK.Chartboost.interstitialsShown);
		Assert.True(Host.Press("Menu"));
		Assert.Equal(0, SceneManager.loadedScene);
		// Going back to scene 0 shows one interstitial.
		Assert.Equal(1, ChartboostSDK.Chartboost.interstitialsShown);
		Assert.NotNull(Find<ServusMenu>("Servus"));

		// With ads removed in the shop, the next return shows none.
		UnityEngine.Purchasing.UnityPurchasing.approvePurchases = true;
		Host.Press("Shop");
		Host.Press("Shop Next");
		Host.Press("Remove Ads");
		Host.Press("Shop");
		// Closing the shop and waiting lets the Servus press through, since other buttons wait
		// while the shop is open.
		Host.Wait(1);
		Host.Press("Servus");
		Host.Wait(3);
		GameOver();
		Assert.True(Host.Press("Menu"));
		// With ads removed, the count stays at 1.
		Assert.Equal(1, ChartboostSDK.Chartboost.interstitialsShown);
	}
}
