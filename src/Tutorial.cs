/*
 * Shows one-time tutorial overlays through a single scene instance reached by static calls. Show
 * picks the settings for a type; if that entry's PlayerPrefs key is absent, it pauses the game,
 * darkens the background and reveals child TutorialPanel objects step by step as NextPanel is
 * called. When no panel remains, the overlay hides, optionally records the key so it is not shown
 * again, and the game resumes one second later.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial:MonoBehaviour
{
    public GameObject gameCanvas;

    public Animator darkBackground;

    public enum Type
    {
        GameStart,
        SmashBoost,
        RushForGlory,
        GoldRush,
        SawScreamer,
        ArrowField
    }

    [Serializable]
    public class TutorialSettings
    {
        public Type type;
        public GameObject tutorialObject;
        public string PPString;
    }

    public TutorialSettings[] tutorials;

    /// <summary>
    /// Set in Awake. The static show methods do nothing while it is null, but IsShowingTutorial and
    /// DontShow read it without checking.
    /// </summary>
    private static Tutorial instance;

    private Animator anim;
    private TutorialSettings currentTutorial;
    private bool dontShowThisTutAgain;

    public static void ShowTutorial(Type type)
    {
        if (instance != null)
        {
            instance.Show(type);
        }
    }

    public static void ShowTutorial(Type type, float time)
    {
        if (instance != null)
        {
            instance.StartCoroutine(instance.ShowTutorialInSeconds(type, time));
        }
    }

    private IEnumerator ShowTutorialInSeconds(Type type, float time)
    {
        yield return new WaitForSeconds(time);
        Show(type);
    }

    private void Awake()
    {
        anim = GetComponent<Animator>();
        instance = this;

        
    }

    public void HideAndDontShow()
    {
        dontShowThisTutAgain = true;
        HideTutorial();
    }

    private void HideTutorial()
    {
        currentTutorial.tutorialObject.SetActive(false);

        if (dontShowThisTutAgain)
        {
            // Show tests only whether the key exists, so the stored number itself is never read.
            PlayerPrefs.SetInt(currentTutorial.PPString, 1337);
        }

        darkBackground.SetBool(Const.Animator.show, false);
        currentTutorial = null;
        StartCoroutine(ResumeIn(1));
    }

    private IEnumerator ResumeIn(float time)
    {
        // Counts real time instead of scaled game time, so the one-second delay passes at the same
        // pace whatever Time.timeScale is.
        float endTime = Time.realtimeSinceStartup + time;

        while (Time.realtimeSinceStartup < endTime)
        {
            yield return new WaitForEndOfFrame();
        }

        GameManager.instance.ResumeGame();
    }
    public static bool IsShowingTutorial
    {
        get
        {
            return instance.currentTutorial != null;
        }
    }

    private void Show(Type type)
    {
        // If several entries share a type, the last one wins.
        for (int i = 0; i < tutorials.Length; i++)
        {
            if (tutorials[i].type == type)
            {
                currentTutorial = tutorials[i];
            }
        }

        if (!PlayerPrefs.HasKey(currentTutorial.PPString))
        {
            GameManager.instance.PauseGame();
            darkBackground.SetBool(Const.Animator.show, true);
            dontShowThisTutAgain = false;
            currentTutorial.tutorialObject.SetActive(true);
            _currentPanel = 0;
            ShowPanels();
        }
        else
        {
            currentTutorial = null;
        }
        
    }

    public void NextPanel()
    {
        _currentPanel++;
        ShowPanels();        
    }

    private void ShowPanels()
    {
        if (currentTutorial == null)
        {
            return;
        }
        // Passing true includes inactive panels, which matters because the loop below deactivates
        // every panel outside the current step.
        TutorialPanel[] panels = currentTutorial.tutorialObject.GetComponentsInChildren<TutorialPanel>(true);

        bool showedAnything = false;
        for (int i = 0; i < panels.Length; i++)
        {
            // A panel is visible while showIndex <= current step < hideIndex. The overlay closes
            // once no panel has a showIndex at or past the current step, so panels at 0 and 1
            // close it when the step reaches 2.
            showedAnything = showedAnything || panels[i].showIndex >= _currentPanel;
            panels[i].gameObject.SetActive((panels[i].showIndex <= _currentPanel) && (panels[i].hideIndex > _currentPanel));
        }

        if (!showedAnything)
        {
            HideTutorial();
        }
    }

    /// <summary>
    /// Marks every matching tutorial as seen without showing it.
    /// </summary>
    internal static void DontShow(Type type)
    {
        for (int i = 0; i < instance.tutorials.Length; i++)
        {
            if (instance.tutorials[i].type == type)
            {
                PlayerPrefs.SetInt(instance.tutorials[i].PPString, 1337);
            }
        }
    }

    private int _currentPanel;


}
