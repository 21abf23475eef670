/*
 * Opens and closes submenus through one Animator "show" bool and plays the menu sounds. Only one
 * menu is open at a time. Asking for a different menu while one is open stores it in
 * shouldShowMenu and hides the current one. MenuHidden then deactivates every menu and opens the
 * stored one. Awake may open the daily reward menu at once, and while it is showing, ShowMenu
 * ignores requests.
 */
using UnityEngine;
using System;


public class MenuUIManager : MonoBehaviour {

	public GameObject[] menus;

	/// <summary>
	/// Every id except NoMenu is an index into the menus array.
	/// </summary>
	public const int NoMenu = -1, ShopMenu = 0, SettingsMenu = 1, HighScoreMenu = 2, Credits = 3, Rewards = 4;
	public ShowMenuButton[] menuButtons;
	Animator anim;
	private int _showingMenu = NoMenu;

	private int shouldShowMenu = NoMenu;
	internal ShowMenuButton currentButton;

	void Awake() {
		anim = GetComponent<Animator>();

		//Show rewards
		ShowRewardsIfNeeded();
	}

	void ShowRewardsIfNeeded() {
		var dt = new DateTime(1995, 2, 22);
		// Whole days elapsed since a fixed reference date, read through UnbiasedTime and compared
		// with the last stored day.
		int daysSinceRelease = (UnbiasedTime.Instance.Now() - dt).Days;
		int lastDayLoggedIn = PlayerPrefs.GetInt(RewardMenu.lastDayLoggedInString, 0);
		int currentDayInCalendar = PlayerPrefs.GetInt(RewardMenu.currentDayPPString, 0);
		RewardMenu rewardScript = menus[Rewards].GetComponent<RewardMenu>();
		// A gap of more than one day, or a calendar index past 10, restarts at day 0 (last 100,
		// now 102 gives day 0). A gap of exactly one advances (last 100, now 101, index 3 gives
		// ShowDay(4)). A gap of zero opens nothing.
		if (daysSinceRelease - lastDayLoggedIn > 1 || currentDayInCalendar > 10) {
			PlayerPrefs.SetInt(RewardMenu.lastDayLoggedInString, daysSinceRelease);
			menus[Rewards].SetActive(true);
			anim.SetBool(Const.Animator.show, true);
			_showingMenu = Rewards;
			anim.SetTrigger("showImidiate");
			rewardScript.ShowDay(0);
		} else if (daysSinceRelease - lastDayLoggedIn == 1) {									//was last played yesterday
			PlayerPrefs.SetInt(RewardMenu.lastDayLoggedInString, daysSinceRelease);
			currentDayInCalendar++;
			menus[Rewards].SetActive(true);
			anim.SetBool(Const.Animator.show, true);
			_showingMenu = Rewards;
			anim.SetTrigger("showImidiate");
			rewardScript.ShowDay(currentDayInCalendar);
		}
	}


	public int ShowingMenu {
		get {return _showingMenu;}
	}

	public void ShowMenu(int submenuID, ShowMenuButton button) {
		// The reward menu blocks all others until MenuHidden resets _showingMenu.
		if (ShowingMenu == Rewards) return;
		// Every button is reset and disabled first; then only the pressed button is re-enabled and
		// shows its close state.
		foreach(ShowMenuButton b in menuButtons)
		{
			b.ShowRegularButton();
			b.Disabled = true;
		}

		currentButton = button;
		if (currentButton != null) {
			currentButton.Disabled = false;
			currentButton.ShowCloseButton();
		}
		
		if (_showingMenu == NoMenu) {
			menus[submenuID].SetActive(true);
			anim.SetBool(Const.Animator.show, true);
			MenuAudio.instance.menuAppear.Play();
			_showingMenu = submenuID;
		
		} else if (_showingMenu == submenuID) {
			anim.SetBool(Const.Animator.show, false);
			MenuAudio.instance.menuDisappear.Play();

			if (currentButton != null) {
				currentButton.ShowRegularButton();
				currentButton = null;
			}
			foreach(ShowMenuButton b in menuButtons)
			{
				b.Disabled = false;
			}
		} else {
			shouldShowMenu = submenuID;
			HideMenu();
			
		}

	}

	public void HideMenu() {
		anim.SetBool(Const.Animator.show, false);
		MenuAudio.instance.menuDisappear.Play();
	}

	public void MenuHidden() {
		_showingMenu = NoMenu;
		for(int i = 0; i < menus.Length; i++)
		{
			menus[i].SetActive(false);
		}
			
		// _showingMenu is already NoMenu here, so the stored menu takes the opening branch of
		// ShowMenu.
		if (shouldShowMenu != NoMenu) {
			ShowMenu(shouldShowMenu, currentButton);
			shouldShowMenu = NoMenu;
		}
	}
}
