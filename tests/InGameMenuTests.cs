/*
 * Exercises the in-game menus by pressing buttons by their labels through Host. The tests cover
 * the minigame reward, continuing by glory or by ad, pausing on focus loss and Escape, and the
 * tutorial panels. StartRun puts away the start tutorial with "don't show again" and waits out the
 * resume delay. Die forces a spike death and waits for the continue menu. Results are read from
 * the UIManager screens, GloryPoints, PlayerPrefs, FB.scores and GoogleAnalytics.Client.hits.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class InGameMenuTests
{
	static UIManager ui { get { return UIManager.instance; } }

	/// <summary>Scene 2 with the game-start tutorial put away and the game running again.</summary>
	static void StartRun() {
		World.Start(2);
		Host.Wait(2);
		Host.Press("don't show again");
		Host.Wait(1.1f);
	}

	static void Die() {
		// Ends the run directly with a spike death, then waits 1.6 s for the continue menu.
		GameManager.instance.HandleDeath(DeathType.Spikes);
		Host.Wait(1.6f);
	}

	[Fact]
	public void MinigameStartsByHeightAndPaysItsGlory() {
		StartRun();
		ApplicationManager.GloryPoints = 30;
		// The height the game has counted: at 3500 the manager's roll always picks a minigame.
		typeof(GameManager).GetField("_height", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
			.SetValue(GameManager.instance, 3505);
		// Within 0.1 s of the height passing 3500, the minigame has started with a 30 s timer
		// shown as "0:30".
		Host.Wait(0.1f);
		Assert.Equal(Minigame.RushForGlory, MinigameManager.CurrentMinigame);
		Assert.Equal("0:30", Object.FindObjectsOfType<MinigameManager>()[0].timeLeftText.text);

		Transform hero = PlayerCollision.instance.transform;
		// Moving the hero straight to TargetHeight completes the challenge. Glory goes from 30 to
		// 33, a reward of 3, and the survive achievement is reported.
		hero.position = new Vector3(hero.position.x, MinigameManager.TargetHeight, 0);
		Host.Wait(0.1f);
		Assert.Equal(33, ApplicationManager.GloryPoints);
		Assert.True(World.Reported("ACHIEVEMENT_ID_SURVIVE_CHALLENGE"));
	}

	[Fact]
	public void PaidContinueRevivesThenNoShowsGameOverAndSavesTheBest() {
		StartRun();
		ApplicationManager.GloryPoints = 12;
		// Logging in with publish permissions lets the best height reach FB.scores, which is
		// checked at the end.
		FB.LogInWithPublishPermissions(new[] { "publish_actions" }, null);
		Die();
		Assert.True(ui.continueMenu.screen.activeSelf);
		Host.Press("Pay Glory");
		Host.Wait(3);
		Assert.False(GameManager.instance.IsGameOver);
		// Paying revives the hero and takes 12 glory down to 7, a first price of 5. The second
		// death asks "10", double that.
		Assert.Equal(7, ApplicationManager.GloryPoints);
		int height = GameManager.instance.Height;
		Assert.True(height > 0);

		Die();
		Assert.Equal("10", ui.continueMenu.payButtonPrice.text);
		Host.Press("No Thanks");
		Host.Wait(0.5f);
		Assert.True(ui.gameOverMenu.screen.activeSelf);
		// Declining shows game over with the height reached and saves that height as the high
		// score and the Facebook score. It also sends an analytics hit with one continue used.
		Assert.Equal("" + height, ui.gameOverMenu.distance.text);
		Assert.Equal(height, PlayerPrefs.GetInt(Const.PlayerPrefs.HighScore, 0));
		Assert.Equal(height, FB.scores[0].score);
		Assert.Contains(GoogleAnalytics.Client.hits, h => h.action == "Game Finished" && h.label == "Continues Used" && h.value == 1);
	}

	[Fact]
	public void TooLittleGloryOpensTheShopAndAnAdRevivesOnlyOnce() {
		StartRun();
		ApplicationManager.GloryPoints = 3;
		Die();
		// 3 glory is below the price, so Pay Glory opens the shop, and closing the shop returns to
		// the continue menu.
		Host.Press("Pay Glory");
		Host.Wait(1);
		Assert.True(ui.shopMenu.screen.activeSelf);
		Host.Press("Close Shop");
		Host.Wait(1);
		Assert.True(ui.continueMenu.screen.activeSelf);
		Host.Press("Watch Ad");
		Host.Wait(3);
		Assert.False(GameManager.instance.IsGameOver);

		Die();
		// The ad revive is already used: the button is disabled and pressing it does nothing. No
		// Thanks then reaches game over with glory still at 3.
		Assert.True(ui.continueMenu.watchAdButton.Disabled);
		Host.Press("Watch Ad");
		Host.Press("No Thanks");
		Host.Wait(0.5f);
		Assert.True(ui.gameOverMenu.screen.activeSelf);
		Assert.Equal(3, ApplicationManager.GloryPoints);
	}

	[Fact]
	public void AFailedAdReopensTheContinueMenuWithoutTheAd() {
		StartRun();
		// Advertisement's showResult is set to Failed, so the ad brings the menu panel back with
		// the ad button disabled.
		UnityEngine.Advertisements.Advertisement.showResult = UnityEngine.Advertisements.ShowResult.Failed;
		Die();
		Host.Press("Watch Ad");
		Host.Wait(1.5f);
		Assert.Equal(true, ui.menuPanel.GetParameter("show"));
		Assert.True(ui.continueMenu.watchAdButton.Disabled);
		Host.Press("No Thanks");
		Host.Wait(0.5f);
		Assert.True(ui.gameOverMenu.screen.activeSelf);
	}

	[Fact]
	public void FocusLostMidClimbOrWhileResumingAndEscapePause() {
		StartRun();
		// The next run: its start tutorial, put away in this one, stays hidden, and losing focus mid-climb pauses.
		SceneManager.LoadScene(2);
		Engine.Step();
		Host.Wait(3);
		for (int i = 0; i < 2; i++) Climb.Jump(Climb.Across<Pillar>(float.NaN, true));
		Assert.True(GameManager.instance.Height > 0);
		Host.Focus(false);
		Assert.True(GameManager.instance.IsPaused);
		Host.Focus(true);
		Host.Press("Resume");
		Host.Wait(1.1f);
		Assert.False(GameManager.instance.IsPaused);

		ApplicationManager.GloryPoints = 30;
		// Escape pauses with timeScale 0, and the pause menu shows the current glory.
		Host.Key(KeyCode.Escape);
		Assert.True(GameManager.instance.IsPaused);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("30", ui.pauseMenu.glory.text);
		Host.Press("Resume");
		// Losing focus during the 1.1 s resume countdown pauses again and reopens the pause menu.
		Host.Focus(false);
		Host.Wait(1.1f);
		Assert.True(GameManager.instance.IsPaused);
		Assert.True(ui.pauseMenu.screen.activeSelf);

		Host.Focus(true);
		Host.Press("Resume");
		// After Resume the game is still paused at 0.5 s and running at 1.1 s, with timeScale back
		// at 1.
		Host.Wait(0.5f);
		Assert.True(GameManager.instance.IsPaused);
		Host.Wait(0.6f);
		Assert.False(GameManager.instance.IsPaused);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TutorialStepsThroughItsPanelsAndDontShowAgainKeepsItHidden() {
		World.Start(2);
		Host.Wait(2);
		Assert.True(Tutorial.IsShowingTutorial);
		Assert.True(GameManager.instance.IsPaused);
		// These are the first tutorial's panels. The first next hides panel 0 and shows panel 1,
		// and the second next closes the tutorial. The game then unpauses between 0.9 and 1.1 s
		// later.
		Transform panels = Object.FindObjectsOfType<Tutorial>()[0].tutorials[0].tutorialObject.transform;
		Host.Press("next");
		Assert.False(panels.GetChild(0).gameObject.activeSelf);
		Assert.True(panels.GetChild(1).gameObject.activeSelf);
		Host.Press("next");
		Assert.False(Tutorial.IsShowingTutorial);
		Host.Wait(0.9f);
		Assert.True(GameManager.instance.IsPaused);
		Host.Wait(0.2f);
		Assert.False(GameManager.instance.IsPaused);

		Tutorial.ShowTutorial(Tutorial.Type.SawScreamer);
		Assert.True(GameManager.instance.IsPaused);
		// "Don't show again" keeps this tutorial type hidden, so showing it again neither displays
		// it nor pauses.
		Host.Press("don't show again");
		Host.Wait(1.1f);
		Tutorial.ShowTutorial(Tutorial.Type.SawScreamer);
		Assert.False(Tutorial.IsShowingTutorial);
		Assert.False(GameManager.instance.IsPaused);
	}
}
