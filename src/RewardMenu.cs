/*
 * Runs the daily login calendar. ShowDay stores the day index, clears both daily boost flags,
 * grants that day's reward as glory points or a PlayerPrefs flag, and sets each day's Animator
 * state. On a reward day, a pillar-smash reveal plays, and OK then switches to the calendar.
 * Otherwise the calendar shows at once, and OK hides the menu through MenuUIManager.
 */
using UnityEngine;
using System.Collections;

public class RewardMenu : MonoBehaviour {

	/// <summary>
	/// PlayerPrefs keys also read and written by MenuUIManager.
	/// </summary>
	public const string currentDayPPString = "currentDayPPString";
	public const string lastDayLoggedInString = "lastDayLoggedInString";

	public MenuUIManager mngr;
	public Animator[] days;
	public GameObject textReward, textToGainReward;
	public GameObject calendar;
	public Animator reward;
	private bool isRewardToday = false;

	private int currentDay;
	public GameObject wholePillar, smashedPillar;
	public GameObject[] dayRewards;

	void Start () {
	}

	public void ShowDay(int currentDayIndex) {
		PlayerPrefs.SetInt(currentDayPPString, currentDayIndex);
		// Both flags are cleared first, so a boost flag lasts only until the next ShowDay call.
		PlayerPrefs.DeleteKey("RUSHFORGLORYBOOSTEDTODAY");
		PlayerPrefs.DeleteKey("SMASHBOOSTEDTODAY");

		currentDay = currentDayIndex;
		// Day 1 gives +5 glory, day 3 +30, day 6 +50 plus the rush flag, and days 9–11 the smash
		// flag. These cases match the reward days marked in SetUpCalendarDays.
		switch(currentDayIndex)
		{
		case 1:
			ApplicationManager.GloryPoints += 5;
			break;
		case 3:
			ApplicationManager.GloryPoints += 30;
			break;
		case 6:
			ApplicationManager.GloryPoints += 50;
			PlayerPrefs.SetInt("RUSHFORGLORYBOOSTEDTODAY", 1337);
			break;
		case 9:
		case 10:
		case 11:
			PlayerPrefs.SetInt("SMASHBOOSTEDTODAY", 1337);
			break;
		}
		SetUpCalendarDays(currentDayIndex);

		textToGainReward.SetActive(!isRewardToday);
		textReward.SetActive(isRewardToday);

		if (isRewardToday) {
			calendar.SetActive(false);
			StartCoroutine(ShowReward());
		} else {
			calendar.SetActive(true);
			SetUpCalendarDays(currentDayIndex);
			MenuAudio.instance.rewardCurrentDay.Play();
		}

	}

	void SetUpCalendarDays(int currentDayIndex){
		for (int i = 0; i < days.Length; i++) {
			switch(i)
			{
			case 1:
			case 3:
			case 6:
			case 9:
			case 10:
			case 11:
				days[i].SetBool("reward", true);
				// isRewardToday is only set true here; PressedOKButton clears it.
				if (i == currentDayIndex) isRewardToday = true;
				break;
			default:
				days[i].SetBool("reward", false);
				break;
			}
			// For index 4, day 4 is "here" and days 0–3 are "passed".
			days[i].SetBool("here", i == currentDayIndex);
			days[i].SetBool("passed", i < currentDayIndex);
		}
	}

	public void PressedOKButton() {
		if (isRewardToday) {
			// OK is ignored while the reveal coroutine is running.
			if (isSpinning) return;
			calendar.SetActive(true);
			SetUpCalendarDays(currentDay);
			isRewardToday = false;
			// dayRewards is indexed by day number, so it needs entries up to the highest reward
			// day.
			dayRewards[currentDay].SetActive(false);
			MenuAudio.instance.rewardCurrentDay.Play();
		} else {
			MenuAudio.instance.rewardCurrentDay.Stop();
			mngr.HideMenu();
		}
	}

	bool isSpinning;
	/// <summary>
	/// The whole pillar shows for 1.5 s; then the smashed pillar and reward animation start, and
	/// 0.1 s later the day's reward object appears.
	/// </summary>
	IEnumerator ShowReward () {
		MenuAudio.instance.rewardSmash.Play();
		isSpinning = true;
		wholePillar.SetActive(true);
		yield return new WaitForSeconds (1.5f);
		wholePillar.SetActive(false);
		smashedPillar.SetActive(true);
		reward.SetTrigger(Const.Animator.show);
		yield return new WaitForSeconds (0.1f);
		dayRewards[currentDay].SetActive(true);
		isSpinning = false;
	}
}
