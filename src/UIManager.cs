/*
 * Runs the in-game menus: pause, the continue offer after death, game over, and the glory point
 * shop. ShowGameOver opens a ten-second continue countdown, and the choice written into
 * playerChoice then leads to paying glory points, watching a rewarded ad, or the game over screen.
 * Pausing and resuming go through GameManager, and the show flag on menuPanel animates the shared
 * panel in and out around each switch.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class UIManager:MonoBehaviour, Refreshable
{
    public static UIManager instance;

    public GloryPointsUI gloryPointsIndicator;

    [System.Serializable]
    public class ShopMenu
    {
        public GameObject screen;
        public TextMesh currentGP;
    }

    [System.Serializable]
    public class PauseMenu
    {
        public GameObject screen;
        public TextMesh distance;
        public TextMesh rank;
        public TextMesh glory;
    }

    [System.Serializable]
    public class ContinueMenu
    {
        
        public GameObject screen;
        
        public TextMesh countdownText;
        public ContinuePlayerChoice watchAdButton;
        public ContinuePlayerChoice payButton;
        public TextMesh payButtonPrice;
    }

    [System.Serializable]
    public class GameOverMenu
    {
        
        public GameObject screen;

        
        public TextMesh distance;

        
        public TextMesh rank;

    }

    [System.Serializable]
    public class CanvasGameUI
    {
        
        public Animator canvas;

        
        public Image gloryPointsImage;

        
        public Text gloryPointsText;

        
        public Image heightImage;

    }

    public Camera uiCamera;

    public PauseMenu pauseMenu;
    public ContinueMenu continueMenu;
    public GameOverMenu gameOverMenu;
    public ShopMenu shopMenu;

    public CanvasGameUI canvasUI;

    public Animator menuPanel; //Move up and down menu


    /// <summary>
    /// Written from outside this class and polled by GameOverCoroutine. It is reset to None each
    /// time the continue menu opens.
    /// </summary>
    internal EndGameContinueChoice playerChoice;
    /// <summary>
    /// Once this is set, every later continue menu in the same run disables the ad button.
    /// </summary>
    internal bool advertismentWatchedThisGame;
    /// <summary>
    /// Doubles after each paid continue: 5, then 10, then 20.
    /// </summary>
    internal int continuePrice = 5;

    bool isAppInFocus = true;

    void Awake()
    {
        instance = this;
        canvasUI.gloryPointsText.text = "" + ApplicationManager.GloryPoints;
    }

    public void ShowGameOver()
    {
        StartCoroutine(GameOverCoroutine());
    }

    private bool IsInPauseMenu
    {
        get
        {
            return pauseMenu.screen.activeInHierarchy;
        }
    }

    public void PauseGame()
    {
        GameManager.instance.PauseGame();

        canvasUI.canvas.gameObject.SetActive(false);

        gameOverMenu.screen.SetActive(false);
        continueMenu.screen.SetActive(false);

        pauseMenu.screen.SetActive(true);
        pauseMenu.distance.text = "" + GameManager.instance.Height;
        pauseMenu.glory.text = "" + ApplicationManager.GloryPoints;
        pauseMenu.rank.text = AchievementManager.GetRank(GameManager.instance.Height);

        GameplayAudio.instance.pauseMenuOpen.Play();

        menuPanel.SetBool(Const.Animator.show, true);
    }

    public void ResumeGame()
    {
        StartCoroutine(ResumingGame());
    }

    private IEnumerator ResumingGame()
    {
        menuPanel.SetBool(Const.Animator.show, false);
        // Uses real time so the wait for the panel to slide away does not depend on the game's
        // time scale.
        float timeToWait = Time.realtimeSinceStartup + 1;
        while (timeToWait > Time.realtimeSinceStartup)
        {
            yield return new WaitForEndOfFrame();

        }

        GameManager.instance.ResumeGame();

        canvasUI.canvas.gameObject.SetActive(true);
        pauseMenu.screen.SetActive(false);

        // Focus may have been lost during the one-second wait, so the game is paused again instead
        // of running unattended.
        if (!isAppInFocus)
        {
            PauseGame();
        }
    }

    private IEnumerator GameOverCoroutine()
    {
        menuPanel.gameObject.SetActive(true);

        playerChoice = EndGameContinueChoice.None;
        menuPanel.SetBool(Const.Animator.show, true);
        continueMenu.payButtonPrice.text = "" + continuePrice;
        continueMenu.countdownText.text = "10";
        continueMenu.screen.SetActive(true);
        pauseMenu.screen.SetActive(false);
        shopMenu.screen.SetActive(false); ;
        gameOverMenu.screen.SetActive(false);
        continueMenu.watchAdButton.Disabled = advertismentWatchedThisGame;

        GameplayAudio.instance.continueMenuOpen.Play();

        yield return new WaitForSeconds(1);

        // Counts down ten seconds after a one-second opening delay, polling every 0.1 s. The label
        // and tick sound change only when the whole-second value drops, so 9.95 seconds left
        // truncates to 9. Timing out leaves the choice at None, which ends the game.
        float endTime = Time.time + 10;
        int previousNumber = 10;
        while (endTime > Time.time)
        {
            if (playerChoice != EndGameContinueChoice.None)
            {
                break;
            }

            int newNumber = (int)(endTime - Time.time);

            if (newNumber != previousNumber)
            {
                continueMenu.countdownText.text = "" + newNumber;
                GameplayAudio.instance.continueCountdownTick.Play();
                previousNumber = newNumber;
            }
            yield return new WaitForSeconds(0.1f);

        }

        menuPanel.SetBool(Const.Animator.show, false);

        switch (playerChoice)
        {
            case EndGameContinueChoice.PayInGlory:
                // With too few points the shop opens instead, and after a purchase Refresh reruns
                // this menu.
                if (ApplicationManager.GloryPoints < continuePrice)
                {
                    StartCoroutine(ShowShop());
                }
                else
                {
                    ApplicationManager.GloryPoints -= continuePrice;
                    continuePrice *= 2;
                    canvasUI.gloryPointsText.text = "" + ApplicationManager.GloryPoints;
                    ContinueGame();
                }
                break;
            case EndGameContinueChoice.WatchAnAd:
                yield return new WaitForSeconds(0.2f);
                ShowEndGameRewardedAd();
                break;
            case EndGameContinueChoice.None:
            case EndGameContinueChoice.NoContinue:
                yield return new WaitForSeconds(0.2f);
                EndGame();
                break;
        }
    }

    private IEnumerator ShowShop()
    {
        menuPanel.SetBool(Const.Animator.show, false);
        yield return new WaitForSeconds(0.5f);
        menuPanel.SetBool(Const.Animator.show, true);

        continueMenu.screen.SetActive(false);
        pauseMenu.screen.SetActive(false);
        gameOverMenu.screen.SetActive(false);
        shopMenu.screen.SetActive(true);
        shopMenu.currentGP.text = "" + ApplicationManager.GloryPoints;
    }

    public void Refresh()
    {
        canvasUI.gloryPointsText.text = "" + ApplicationManager.GloryPoints;
        StartCoroutine(AfterPurchase());
    }

    /// <summary>
    /// Closing the panel and waiting half a second lets its animation finish before the continue
    /// menu reopens with the new balance.
    /// </summary>
    private IEnumerator AfterPurchase()
    {
        menuPanel.SetBool(Const.Animator.show, false);
        yield return new WaitForSeconds(0.5f);

        yield return GameOverCoroutine();

    }

    public void ShowEndGameRewardedAd()
    {
        // Set before showing the ad so that any continue menu reopened afterwards has the ad
        // button disabled.
        advertismentWatchedThisGame = true;
        if (Advertisement.IsReady("rewardedVideoZone"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideoZone", options);
        }
        else
        {
            // With no ad ready, the continue menu reopens without the ad option.
            ShowGameOver();
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                ContinueGame();
                break;
            case ShowResult.Skipped:
                EndGame();
                break;
            // A failed ad reopens the continue menu, as when no ad is ready.
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                ShowGameOver();
                break;
        }
    }

    private void ContinueGame()
    {
        canvasUI.canvas.gameObject.SetActive(true);
        GameManager.instance.PlayerRevive();
    }

    private void EndGame()
    {
        continueMenu.screen.SetActive(false);
        gameOverMenu.screen.SetActive(true);
        pauseMenu.screen.SetActive(false);

        gameOverMenu.distance.text = "" + GameManager.instance.Height;
        gameOverMenu.rank.text = AchievementManager.GetRank(GameManager.instance.Height);

        GameplayAudio.instance.gameOverMenuOpen.Play();

        menuPanel.SetBool(Const.Animator.show, true);
        GameManager.instance.LogGameOver();
    }

    void OnApplicationFocus(bool focus)
    {
        isAppInFocus = focus;
        if (!focus)
        {
            // Pauses on losing focus only during a run that has started climbing, and only outside
            // the pause menu and any tutorial, because Tutorial.Show has already paused the game.
            if (!IsInPauseMenu && GameManager.instance.Height > 0 && !Tutorial.IsShowingTutorial)
            {
                TogglePause();
            }
        }
    }

    void Update()
    {
        // On Android the back button arrives as Escape, so it also toggles the pause menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TogglePause();
        }
    }

    void TogglePause()
    {
        // Pause toggling is ignored after game over, when the continue and game over menus use the
        // panel.
        if (!GameManager.instance.IsGameOver)
        {
            if (IsInPauseMenu)
            {
                ResumeGame();
            }
            else
            {
                PauseGame();
            }
        }

    }
}
