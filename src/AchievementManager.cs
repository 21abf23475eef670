/*
 * Keeps achievement counters and streaks in PlayerPrefs and reports unlocks and progress through
 * Unity's Social API. Game code calls the Report methods at events such as a death, a collected
 * word or the end of a run. Each one compares a stored or passed count against tier thresholds and
 * sends every tier that is met to AchievementAchieved. AchievementAchieved reports a tier once and
 * records success under a per-ID PlayerPrefs key. The coin total is loaded into a static field
 * when the class is first used, raised through TotalCoinsCollected during play, and saved and
 * reported only inside ReportGame.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using Facebook.Unity;
using System.Text;

public static class AchievementManager {
	/// <summary>
	/// PlayerPrefs keys for persisted counters; the ACH_ constants below are the IDs passed to
	/// Social.ReportProgress.
	/// </summary>
	public const string TOTAL_COINS_COLLECTED = "PP_TOTAL_COINS_COLLECTED";
	private const string DEATH_UNDER_100_IN_A_ROW = "PP_death_under_100";
	private const string IMPETUS_WORD_COLLECTED = "PP_IMPETUS_WORD_TIMES";
	private const string LAST_DEATH = "PP_last_death";
	private const string LAST_DEATH_IN_A_ROW = "PP_last_death_in_a_row";

	private const string ACH_5_ARROWS_IN_ROW = "ACHIEVEMENT_ID_5_ARROWS_IN_ROW";
	private const string ACH_10_ARROWS_IN_ROW = "";
	private const string ACH_5_SPIKES_IN_ROW = "ACHIEVEMENT_ID_5_SPIKES_IN_ROW";
	private const string ACH_5_PILLAR_IN_ROW = "ACHIEVEMENT_ID_5_PILLAR_IN_ROW";
	private const string ACH_10_PILLAR_IN_ROW = "";
	private const string ACH_COMBO_DEATH_2 = "ACHIEVEMENT_ID_COMBO_DEATH_2";
	private const string ACH_COMBO_DEATH_3 = "ACHIEVEMENT_ID_COMBO_DEATH_3";
	private const string ACH_COMBO_DEATH_4 = "";
	private const string ACH_DEATH_UNDER_100_5 = "ACHIEVEMENT_ID_DEATH_UNDER_100_5";
	private const string ACH_DEATH_UNDER_100_10 = "ACHIEVEMENT_ID_DEATH_UNDER_100_10";
	private const string ACH_DEATH_AFTER_1_JUMP = "ACHIEVEMENT_ID_DEATH_AFTER_1_JUMP";
	private const string ACH_IMPETUS_WORD_COLLECTED_5 = "ACHIEVEMENT_ID_IMPETUS_WORD_COLLECTED_5";
	private const string ACH_IMPETUS_WORD_COLLECTED_20 = "ACHIEVEMENT_ID_IMPETUS_WORD_COLLECTED_20";
	private const string ACH_IMPETUS_WORD_COLLECTED_50 = "ACHIEVEMENT_ID_IMPETUS_WORD_COLLECTED_50";
	private const string ACH_IMPETUS_WORD_COLLECTED_100 = "";
	private const string ACH_IMPETUS_WORD_COLLECTED_1000 = "";
	private const string ACH_SINGLE_RUN_100 = "ACHIEVEMENT_ID_SINGLE_RUN_100";
	private const string ACH_SINGLE_RUN_300 = "ACHIEVEMENT_ID_SINGLE_RUN_300";
	private const string ACH_SINGLE_RUN_1000 = "ACHIEVEMENT_ID_SINGLE_RUN_1000";
	private const string ACH_SINGLE_RUN_2500 = "ACHIEVEMENT_ID_SINGLE_RUN_2500";
	private const string ACH_SINGLE_RUN_5000 = "ACHIEVEMENT_ID_SINGLE_RUN_5000";
	private const string ACH_SINGLE_RUN_8000 = "ACHIEVEMENT_ID_SINGLE_RUN_8000";
	private const string ACH_SINGLE_RUN_10000 = "ACHIEVEMENT_ID_SINGLE_RUN_10000";
	private const string ACH_SURVIVE_CHALLENGE = "ACHIEVEMENT_ID_SURVIVE_CHALLENGE";
	private const string ACH_TOTAL_COINS_1000 = "ACHIEVEMENT_ID_TOTAL_COINS_1000";
	private const string ACH_TOTAL_COINS_10000 = "ACHIEVEMENT_ID_TOTAL_COINS_10000";
	private const string ACH_TOTAL_COINS_100000 = "ACHIEVEMENT_ID_TOTAL_COINS_100000";
	/// <summary>
	/// In-memory coin total; changes made through TotalCoinsCollected stay unsaved until ReportGame
	/// writes them to PlayerPrefs.
	/// </summary>
	private static int _totalCoins;

	static AchievementManager() {
		_totalCoins = PlayerPrefs.GetInt(TOTAL_COINS_COLLECTED, 0);
	}

	public static int TotalCoinsCollected {
		get { return _totalCoins; }
		set { _totalCoins = value; }
	}

	/// <summary>
	/// Takes the run's final height and jump count. A height of 100 or less extends the stored
	/// short-run streak, so the fifth such run in a row unlocks the 5 tier and the tenth also
	/// unlocks the 10 tier. Any higher run resets the streak to 0.
	/// </summary>
	public static void ReportGame(int height, int numberOfJumps) {
		if (height <= 100) {
			int currentDeaths = PlayerPrefs.GetInt(DEATH_UNDER_100_IN_A_ROW, 0) + 1;
			PlayerPrefs.SetInt(DEATH_UNDER_100_IN_A_ROW, currentDeaths);
			if (currentDeaths >= 5) {
				AchievementAchieved(ACH_DEATH_UNDER_100_5);
				if (currentDeaths >= 10)
					AchievementAchieved(ACH_DEATH_UNDER_100_10);
			}
		}
		else
			PlayerPrefs.SetInt(DEATH_UNDER_100_IN_A_ROW, 0);

		// Local best height; a new best is also submitted to Facebook, but only while a login is
		// active.
		int highestHeight = PlayerPrefs.GetInt("MyHighscore", 0);
		if (highestHeight < height) {
			PlayerPrefs.SetInt("MyHighscore", height);
			if (FB.IsLoggedIn)
				ApplicationManager.SubmitHighScoreFacebook(height);
		}

		if (numberOfJumps == 1)
			AchievementAchieved(ACH_DEATH_AFTER_1_JUMP);

		// Saving first keeps the persisted total in step with the value ReportCoins reports.
		PlayerPrefs.SetInt(TOTAL_COINS_COLLECTED, TotalCoinsCollected);
		ReportCoins();
	}

	/// <summary>
	/// Adds one to the persisted word count and re-checks every tier from the lowest. At 20 words,
	/// for example, the 5 and 20 tiers are both sent again, and AchievementAchieved drops any that
	/// are already recorded.
	/// </summary>
	public static void ReportWordCollected() {
		int newNumber = PlayerPrefs.GetInt(IMPETUS_WORD_COLLECTED, 0) + 1;
		PlayerPrefs.SetInt(IMPETUS_WORD_COLLECTED, newNumber);
		if (newNumber >= 5) {
			AchievementAchieved(ACH_IMPETUS_WORD_COLLECTED_5);
			if (newNumber >= 20) {
				AchievementAchieved(ACH_IMPETUS_WORD_COLLECTED_20);
				if (newNumber >= 50) {
					AchievementAchieved(ACH_IMPETUS_WORD_COLLECTED_50);
					if (newNumber >= 100) {
						AchievementAchieved(ACH_IMPETUS_WORD_COLLECTED_100);
						if (newNumber >= 1000) {
							AchievementAchieved(ACH_IMPETUS_WORD_COLLECTED_1000);
						}
					}	
				}
			}
		}
	}

	public static void ReportDeath(DeathType type) {
		// The streak counter starts at 1 on a new death type, so five identical deaths in a row
		// give timesInRow 5.
		if (type.ToString() == PlayerPrefs.GetString(LAST_DEATH)) {
			int timesInRow = PlayerPrefs.GetInt(LAST_DEATH_IN_A_ROW, 0);
			PlayerPrefs.SetInt(LAST_DEATH_IN_A_ROW, ++timesInRow);
			DeathsInRowAchievements(type, timesInRow);
		} else {
			PlayerPrefs.SetString(LAST_DEATH, type.ToString());
			PlayerPrefs.SetInt(LAST_DEATH_IN_A_ROW, 1);
		}
	}

	/// <summary>
	/// combo is the count of differing death causes in one game, as kept by
	/// GameManager.HandleDeath; a value of 3 unlocks the 2 and 3 tiers.
	/// </summary>
	public static void ReportComboDeath(int combo) {
		if (combo >= 2) {
			AchievementAchieved(ACH_COMBO_DEATH_2);
			if (combo >= 3) {
				AchievementAchieved(ACH_COMBO_DEATH_3);
				if (combo >= 4) {
					AchievementAchieved(ACH_COMBO_DEATH_4);
				}
			}
		}
	}

	/// <summary>
	/// Only Arrow, Spikes and Saw deaths have streak tiers; Saw deaths use the PILLAR IDs, and
	/// Spikes has a single tier at 5.
	/// </summary>
	private static void DeathsInRowAchievements(DeathType type, int timesInRow) {
		switch (type) {
			case DeathType.Arrow:
				if (timesInRow >= 5) {
					AchievementAchieved(ACH_5_ARROWS_IN_ROW);
					if (timesInRow >= 10)
						AchievementAchieved(ACH_10_ARROWS_IN_ROW);
				}
				break;
			case DeathType.Spikes:
				if (timesInRow >= 5)
					AchievementAchieved(ACH_5_SPIKES_IN_ROW);
				break;
			case DeathType.Saw:
				if (timesInRow >= 5) {
					AchievementAchieved(ACH_5_PILLAR_IN_ROW);
					if (timesInRow >= 10)
						AchievementAchieved(ACH_10_PILLAR_IN_ROW);
				}
				break;
			default: break;
		}
	}

	/// <summary>
	/// Maps a height to a rank name through ascending thresholds with exclusive upper bounds, so
	/// 700 gives Corax and 20000 or more gives the last rank.
	/// </summary>
	public static string GetRank(int height) {
		if (height < 100)
			return "Nullus";
		if (height < 300)
			return "Servus";
		if (height < 700)
			return "Votum";
		if (height < 1000)
			return "Corax";
		if (height < 2500)
			return "Nymphobus";
		if (height < 5000)
			return "Miles";
		if (height < 8000)
			return "Leo";
		if (height < 10000)
			return "Perses";
		if (height < 20000)
			return "Heliodromus";
		return "Pater vanitati";
	}

	/// <summary>
	/// Cascades through the height tiers, so 2600 reports 100, 300, 1000 and 2500. GameManager
	/// calls this only when the rank name changes, and every tier value here is also a rank
	/// boundary in GetRank, so each tier is checked as it is crossed.
	/// </summary>
	public static void SingleRunHeightAchievements(int height) {
		if (height >= 100) {
			AchievementAchieved(ACH_SINGLE_RUN_100);
			if (height >= 300) {
				AchievementAchieved(ACH_SINGLE_RUN_300);
				if (height >= 1000) {
					AchievementAchieved(ACH_SINGLE_RUN_1000);
					if (height >= 2500) {
						AchievementAchieved(ACH_SINGLE_RUN_2500);
						if (height >= 5000) {
							AchievementAchieved(ACH_SINGLE_RUN_5000);
							if (height >= 8000) {
								AchievementAchieved(ACH_SINGLE_RUN_8000);
								if (height >= 10000)
									AchievementAchieved(ACH_SINGLE_RUN_10000);
							}
						}
					}
				}
			}
		}
	}

	public static void SurvivedChallenge() {
		AchievementAchieved(ACH_SURVIVE_CHALLENGE);
	}

	/// <summary>
	/// Reports progress toward the next unmet tier in percent, e.g. 4200 coins gives 42 of the 10000 tier;
	/// once 100000 is reached no progress is sent.
	/// </summary>
	private static void ReportCoins() {
		// Starts at the lowest tier. Each tier already passed is reported as achieved and moves
		// both the target ID and the divisor up one step.
		string achiev = ACH_TOTAL_COINS_1000;
		double progress = _totalCoins / 1000.0;
		if (_totalCoins >= 1000) {
			AchievementAchieved(ACH_TOTAL_COINS_1000);
			achiev = ACH_TOTAL_COINS_10000;
			progress = _totalCoins / 10000.0;
			if (_totalCoins >= 10000) {
				AchievementAchieved(ACH_TOTAL_COINS_10000);
				achiev = ACH_TOTAL_COINS_100000;
				progress = _totalCoins / 100000.0;
				if (_totalCoins >= 100000)
					AchievementAchieved(ACH_TOTAL_COINS_100000);
			}
		}
		// progress is a fraction, so it is scaled to a percentage here, and the callback result is
		// ignored.
		if (_totalCoins < 100000)
			Social.ReportProgress(achiev, progress * 100, res => { });
	}
	
	/// <summary>
	/// Reports an ID at 100 percent unless its PP_ACH_ marker key exists. The marker is written
	/// only from a successful callback, so a failed report is sent again on the next call. Only the
	/// presence of the key is checked, never its value.
	/// </summary>
	private static void AchievementAchieved(string achievementID) {
		if (achievementID.Equals(string.Empty))
			return;

		string playerPrefsString = "PP_ACH_" + achievementID;
		if (!PlayerPrefs.HasKey(playerPrefsString)) {
			Debug.Log("Reporting achievement: " + achievementID);
			Social.ReportProgress(achievementID, 100, delegate(bool res) {
				if (res) 
					PlayerPrefs.SetInt(playerPrefsString, 1337);
				Debug.Log("Reported ach: " + achievementID + "\n Success: " + res);
			});
		}
	}
}
