/*
 * Picks and drives one minigame at a time from the MinigameClass components on this GameObject.
 * LateUpdate works as a state machine. With no minigame it rolls a height-based chance to prepare
 * one, and once one is prepared it waits for the player to reach the start height. While running
 * it ends on reaching TargetHeight, on timeout for time-sensitive games, or on game over.
 * MinigameEnded clears the current game and restores the timer, background and soundtrack.
 */
using UnityEngine;

public class MinigameManager : MonoBehaviour {

	public RectTransform timeLeft;
	public UnityEngine.UI.Text timeLeftText;
	public BackgroundSpawner backgroundSpawner;

	private static MinigameManager instance;

	private static MinigameClass _currentMinigame;
	private MinigameClass[] minigames;

	private int minigamesInGame = 0;

	private int lastChance = 0;
	private int previousSeconds;

	private bool hasStarted;
	private float startingHeight;

	public static float startTime;

	void Awake()
	{
		instance = this;
	}

	public static Minigame CurrentMinigame
	{
			// Between games this reports None, but it already reports the prepared type while
			// waiting to start, so spawner rules keyed on it apply from preparation.
			get{ return _currentMinigame == null ? Minigame.None : _currentMinigame.Type;	}
	}

	void Start () {
		minigames = GetComponents<MinigameClass>();

		_currentMinigame = null;
	}

	void LateUpdate()
	{
		if(CurrentMinigame == Minigame.None)
		{
			// A roll happens only when newChance beats its earlier best, and newChance is negative
			// until Height passes the next 500 mark. Example: with no game played yet and Height
			// 650, newChance is 150, giving 150 in 3000 odds. After one game the rolls resume only
			// past 1000, since PrepareMinigame resets lastChance to 0.
			int newChance = GameManager.instance.Height - (minigamesInGame + 1)*500;

			if(newChance > lastChance)
			{
				lastChance = newChance;
				if(UnityEngine.Random.Range(0, 3000) < newChance)
					PrepareMinigame();
			}
		}
		else if(! hasStarted)
		{	
			if(PlayerCollision.instance.transform.position.y >= startingHeight)
			{
				hasStarted = true;

				startTime = Time.time;

				_currentMinigame.StartMinigame();
				_currentMinigame.startingTextAnimation.Play();
				GameplayAudio.instance.RushSoundtrack.Play();

				instance.backgroundSpawner.MinigameStateChanged();

				if(_currentMinigame.IsTimeSensitive)
				{
					// Showing the timer panel sets its height equal to its width; MinigameEnded
					// hides it by setting the height to 0.
					var rt = timeLeft.sizeDelta;
					rt.y = rt.x;
					timeLeft.sizeDelta = rt;
					// -24 cannot match a rounded remaining time, which is never negative here, so
					// the first countdown frame always ticks and writes the text.
					previousSeconds = -24;
				}
			}
		}
		//runs when minigame has been started
		else if(PlayerCollision.instance.transform.position.y >= TargetHeight)
		{
			_currentMinigame.MinigameSuccessful();
			MinigameEnded(true);
		}
		else if(_currentMinigame.IsTimeSensitive)
		{
			if(Time.time > _currentMinigame.TargetTime || GameManager.instance.IsGameOver)
			{
				_currentMinigame.MinigameUnsuccessful();
				MinigameEnded(false);
			}
			else 
			{
				int seconds = Mathf.RoundToInt(_currentMinigame.TargetTime - Time.time);


				if(seconds != previousSeconds)
				{
					GameplayAudio.instance.rushCountdownTick.Play();

					previousSeconds = seconds;

					// Only seconds are formatted, with a leading zero below ten: 7 becomes 0:07
					// and 42 becomes 0:42.
					if(seconds < 10)
					{
						timeLeftText.text = "0:0" + seconds;
					}
					else
					{
						timeLeftText.text = "0:" + seconds;
					}
				}

				_currentMinigame.MinigameUpdate();
			}
		}		
		else
		{
			if(GameManager.instance.IsGameOver)
			{
				_currentMinigame.MinigameUnsuccessful();
				MinigameEnded(false);
			}
			else
			{
				_currentMinigame.MinigameUpdate();
			}
		}
	}

	void PrepareMinigame()
	{		
		lastChance = 0;
		minigamesInGame++;

		// Every attached minigame has an equal chance, and PrepareForStart may enqueue pillar rows
		// straight away.
		_currentMinigame = minigames[UnityEngine.Random.Range(0, minigames.Length)];

		hasStarted = false;

		startingHeight = _currentMinigame.PrepareForStart();
	}

	#region MinigameManager methods
	public static float TargetHeight
	{
		get
		{
			return _currentMinigame.TargetHeight;
		}
	}

	/// <summary>
	/// GoldRushMinigame also calls this directly after its own success.
	/// </summary>
	internal static void MinigameEnded(bool success)
	{
		if(success)
		{
			AchievementManager.SurvivedChallenge();
		}

		if(_currentMinigame.IsTimeSensitive)
		{
			Vector2 size = instance.timeLeft.sizeDelta;
			size.y = 0;
			instance.timeLeft.sizeDelta = size;

			instance.timeLeftText.text = "";
		}

		_currentMinigame = null;
		instance.backgroundSpawner.MinigameStateChanged();
		GameplayAudio.instance.RushSoundtrack.Stop();
	}

	#endregion
}
