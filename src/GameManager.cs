/*
 * Runs a single game. It tracks the best height reached, rank changes and height rewards, counts
 * coins, handles deaths and revives, pauses time, spends glory points on boosts and logs the
 * finished game. The game counts as over while any death cause other than None is stored.
 * HandleDeath sets that cause and schedules the game-over screen, Update shows the screen once its
 * time passes, and PlayerRevive clears both so play can continue.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	public bool isReplayScene;
	
	public static GameManager instance;
	
	private Transform playerTrans;
	private UIManager uiManager;
	
	private string currentRank;

	public Animator ingameUIAnimator;
	public Text distanceText;
	public Text coinText;

	/// <summary>
	/// Starts at 5 so that Height, which subtracts 5, begins at 0 and only changes once the player
	/// climbs past y 5.
	/// </summary>
	private int _height = 5;
	
	public bool IsGameOver {
		get {
			return _lastDeathCause != DeathType.None;
		}
	}

	public bool IsPaused {
		get {
			return isPaused;
		}
	}

	internal int Height {
		get {
			return _height - 5;
		}
	}

	public Animator playerAnimator;

	private bool isPaused;
	
	public PlayerBoost boostScript;
	
	void Awake () {
		instance = this;
	}
	
	void Start () {
	
		uiManager = UIManager.instance;
		playerTrans = boostScript.transform;
		
		MiddlePillar.didShowTutorialThisGame = false;

		currentRank = AchievementManager.GetRank(Height);

	}

	public void StartGame() {
		ingameUIAnimator.gameObject.SetActive(true);
		boostScript.gameObject.SetActive(true);

		LevelSpawner.instance.GameStarted();
		WallMover.instance.GameStarted();
	}
	
	void Update () {
		int playerPos = (int)playerTrans.position.y;
		if (playerPos > _height) {
			_height = playerPos;
			distanceText.text = string.Empty + Height;
			string newRank = AchievementManager.GetRank(Height);
			if(newRank != currentRank) {
				currentRank = newRank;
				RankWidget.Show(Height);
				AchievementManager.SingleRunHeightAchievements(Height);
			}
			// Uses the raw y rather than Height, giving one reward each time y passes another
			// 1000. For example, y 2150 with one reward already given adds the second; at most one
			// reward is given per frame.
			if(playerPos / 1000 > numberOfHeightRewardGiven) {
				ApplicationManager.GloryPoints += Const.GloryPointAwards.TousandMetersClimbed;
				numberOfHeightRewardGiven++;
			}
		}

		if(whenToShowGameOver < Time.time && !didShowGameOver) {
			didShowGameOver = true;
			uiManager.ShowGameOver();
		}
	}

	private int numberOfHeightRewardGiven;

	private DeathType _lastDeathCause;

	private int comboDeathCounter;
	private float deathTime;

	public void CoinPickedUp() {
		LevelSpawner.instance.CoinPickedUp();
		coinText.text = string.Empty + LevelSpawner.instance.CoinsBeforeSpliter;
		AchievementManager.TotalCoinsCollected++;
	}

	public DeathType LastDeathCause {
		get { return _lastDeathCause; }
	}

	internal bool didShowGameOver = false;

	/// <summary>
	/// Infinity keeps the game-over check in Update from firing until a death schedules it.
	/// </summary>
	float whenToShowGameOver = float.PositiveInfinity;


	public void HandleDeath(DeathType death) {
		uiManager.canvasUI.canvas.gameObject.SetActive(false);
		// On the first death, Saw deaths delay the game-over screen by 2 seconds and other deaths
		// by half a second. Later deaths while already over raise the combo only when their cause
		// differs from the previous one. If the screen has not been shown yet, they also push it
		// to 1 second from now.
		if (!IsGameOver) {
			deathTime = Time.time;
			comboDeathCounter = 1;
			PlayerCollision.instance.Death();
			distanceText.text = string.Empty + Height;
			AchievementManager.ReportDeath(death);
			LevelSpawner.EmptySpawnQueue();
			ScreenBlood.Show();
			switch(death) {
			   case DeathType.Saw:
					whenToShowGameOver = Time.time + 2;
					break;
			   default:
					whenToShowGameOver = Time.time + 0.5f;
					break;
			}
		} else {
			if (_lastDeathCause != death)
				AchievementManager.ReportComboDeath(++comboDeathCounter);
			if(!didShowGameOver) {
				whenToShowGameOver = Time.time + 1;
			}
		}
		_lastDeathCause = death;
	}

	public void PauseGame() {
		isPaused = true;
		Time.timeScale = 0;
		playerAnimator.enabled = false;
	}
	
	public void ResumeGame() {
		isPaused = false;
		Time.timeScale = 1;
		playerAnimator.enabled = true;
	}

	public void BoostPauseMenuActivate() {
		PauseGame();
		ingameUIAnimator.SetBool("Boost Menu", true);
	}

	public void BoostSelect(string b) {
		if(IsGameOver) {
			return;
		}
		if(b.Equals(Boost.Smash.ToString())) {
			// Smash needs no active boost and enough glory points; bullet time needs only that no
			// boost is active and costs nothing here.
			if(boostScript.currentBoost == Boost.None && ApplicationManager.GloryPoints >= Const.PriceOfSmash) {
				ApplicationManager.GloryPoints -= Const.PriceOfSmash;
				boostScript.StartSmash();
				boostsUsed++;
			}
		} else if(b.Equals(Boost.BulletTime.ToString())) {
			if(boostScript.currentBoost == Boost.None) {
				boostScript.StartBulletTime();
			}
		}
	}

	public void PlayerRevive()
	{
		_lastDeathCause = DeathType.None;
		PauseGame();
		whenToShowGameOver = float.PositiveInfinity;
		didShowGameOver = false;
		uiManager.canvasUI.canvas.SetBool("Game Over", false);
		StartCoroutine(PlayerCollision.instance.GetComponent<PlayerController>().Revive());
	}

	private int boostsUsed;

	internal void LogGameOver() {
		AchievementManager.ReportGame(Height, PlayerCollision.instance.jumpCount);
		int continues = 0;
		// Counts how often the continue price halves before reaching 5 or less; a price of 20
		// gives 20 and 10, so 2 continues.
		for (int c = UIManager.instance.continuePrice; c > 5; c /= 2)
			continues++;
		GoogleAnalytics.Client.SendEventHit("Game Data", "Game Finished", "Continues Used", continues, false);
		GoogleAnalytics.Client.SendEventHit("Game Data", "Continued with AD", UIManager.instance.advertismentWatchedThisGame ? "YES" : "NO", -1, false);
		GoogleAnalytics.Client.SendEventHit("Game Data", "Game Finished", "Height", Height, false);
		GoogleAnalytics.Client.SendEventHit("Game Data", "Game Finished", "Boosts Used", boostsUsed, false);
		// Buckets by hundreds, so a height of 347 gives the label 300+.
		GoogleAnalytics.Client.SendEventHit("Game Data", "Height Distribution", Height / 100 + "00+", continues, false);
	}
}
