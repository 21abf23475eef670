/*
 * Runs the main menu's chained character and starts the game. While idle, a coroutine rattles the
 * chains every few seconds and dips the idle sound. A touch with no menu open runs StartGame,
 * which locks input, loads scene 1 additively and triggers the chain-break animation. The
 * remaining public methods switch chain and title objects, play sounds and finally hand control to
 * GameManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ServusMenu : UIButton
{
    public GameObject playButton;
    public Animator[] animators;

    /// <summary>
    /// Set once StartGame begins; it blocks Escape, further touches and new rattles.
    /// </summary>
    bool gameStarting;

    public Transform[] menuBackgrounds;
    public MenuCamera cam;

    public MenuUIManager uiManager;

    public GameObject chainBeginL;
    public GameObject chainBeginR;

    public GameObject chainBreakL;
    public GameObject chainBreakR;

    public GameObject title;
    public GameObject smashedTitle;

    private void Start()
    {
        StartCoroutine(RattleOccasionaly());
    }

    private void Update()
    {
        if (!gameStarting && Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape quits when no submenu is open; otherwise the open menu is passed back to
            // ShowMenu with null.
            if (uiManager.ShowingMenu == MenuUIManager.NoMenu)
            {
                Application.Quit();
            }
            else
            {
                uiManager.ShowMenu(uiManager.ShowingMenu, null);
            }
        }
    }

    IEnumerator RattleOccasionaly()
    {
        // The first rattle comes 5 to 10 seconds after start, and later ones 3 to 7 seconds after
        // each cycle ends.
        yield return new WaitForSeconds(Random.Range(5.0f, 10.0f));

        while (!gameStarting)
        {
            Animate(Const.Animator.ServusMenu.rattleChains);

            MenuAudio.instance.servus.pullChains.Play();

            // Fades the idle audio down in 0.05 steps every 0.05 seconds, about one second from
            // full volume, then back up after a one-second pause.
            while (MenuAudio.instance.servus.idle.volume > 0.01f)
            {
                MenuAudio.instance.servus.idle.volume -= 0.05f;
                yield return new WaitForSeconds(0.05f);
            }

            yield return new WaitForSeconds(1.0f);
            while (MenuAudio.instance.servus.idle.volume < 0.99f)
            {
                MenuAudio.instance.servus.idle.volume += 0.05f;
                yield return new WaitForSeconds(0.05f);
            }

            yield return new WaitForSeconds(Random.Range(3.0f, 7.0f));
        }
    }
    IEnumerator StartGame()
    {
        playButton.SetActive(false);

        ShowMenuButton[] buttons = GameObject.FindObjectsOfType<ShowMenuButton>();
        foreach (var button in buttons)
        {
            button.isLoadingLevel = true;
        }

        gameStarting = true;

        Animate(Const.Animator.ServusMenu.rattleChains);

        MenuAudio.instance.servus.idle.Stop();

        MenuAudio.instance.servus.pullChains.Play();

        // Waits for scene 1 to load on top of the menu before fading the music and moving the
        // backgrounds 40 units left.
        yield return SceneManager.LoadSceneAsync(1, LoadSceneMode.Additive);

        StartCoroutine(TurnOffMenuMusic());

        cam.GetComponent<Camera>().clearFlags = CameraClearFlags.Nothing;

        for (int i = 0; i < menuBackgrounds.Length; ++i)
        {
            menuBackgrounds[i].position += new Vector3(-40, 0);
        }

        Animate(Const.Animator.ServusMenu.breakChains);
    }

    IEnumerator TurnOffMenuMusic()
    {
        var menuMusic = MenuAudio.instance.GetComponent<AudioSource>();
        while (menuMusic.volume > 0.01f)
        {
            menuMusic.volume -= 0.02f;
            yield return new WaitForSeconds(0.05f);
        }
    }

    public void Animate(int animation)
    {
        for (int i = 0; i < animators.Length; ++i)
        {
            animators[i].SetTrigger(animation);
        }

    }

    public override void OnTouchDown(int ID)
    {
        if (!gameStarting && uiManager.ShowingMenu == MenuUIManager.NoMenu)
        {
            StartCoroutine(StartGame());
        }
    }

    public override void OnTouchUp()
    {
        
    }

    public override void OnTouchCancel()
    {

    }

    public void BreakOut()
    {
        chainBeginL.SetActive(false);
        chainBeginR.SetActive(false);

        chainBreakL.SetActive(true);
        chainBreakR.SetActive(true);
    }

    public void FlashChains()
    {
        // Only flashes once the game has begun starting.
        if (gameStarting)
        {
            Animate(Const.Animator.ServusMenu.flashChains);
        }
    }

    public void SmashTitle()
    {
        title.SetActive(false);
        smashedTitle.SetActive(true);

        cam.GameStarted();
    }

    /// <summary>
    /// Hides the menu and starts the game in GameManager.
    /// </summary>
    public void SmashFinished()
    {
        gameObject.SetActive(false);
        GameManager.instance.StartGame();
    }

    public void BreakoutStarted()
    {
        MenuAudio.instance.servus.breakChains.Play();
    }
}
