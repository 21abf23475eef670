/*
 * Tracks progress through a fixed word whose letters are picked up one at a time during play. Each
 * pickup raises CurrentLetterIndex, whose setter shows the UI indicator, saves progress to
 * PlayerPrefs and swaps the displayed letter mesh. Reaching the end of the word awards glory
 * points and wraps the index back to zero. Start must run before any pickup, because it builds the
 * letter table and the mesh reference that the setter uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PickUpLetter:MonoBehaviour
{
    private string word = "IMPETUS";

    public int CurrentLetterIndex
    {
        get
        {
            return _currentLetterIndex;
        }
        set
        {
            _currentLetterIndex = value;

            if (_currentLetterIndex != 0) // Show Animation
            {
                StartCoroutine(showUICoroutine(_currentLetterIndex));

            }

            // WordCollected resets the index to 0 before it is saved, so with a 7-letter word, a
            // pickup at index 6 stores 0 rather than 7.
            if (_currentLetterIndex >= word.Length)
            {
                WordCollected();
            }

            PlayerPrefs.SetInt(Const.PlayerPrefs.CurrentLetterInWord, _currentLetterIndex);

            SetLetter();
        }
    }

    public Animator UILetterIndicator;

    public Mesh[] letters;
    private int[] lettersInWord;
    private int _currentLetterIndex;

    internal MeshFilter letterMesh;

    private bool showAnimation;



    // Use this for initialization
    void Start()
    {
        byte[] stringBytes = System.Text.Encoding.ASCII.GetBytes(word);
        byte A = System.Text.Encoding.ASCII.GetBytes("A")[0];

        lettersInWord = new int[stringBytes.Length];

        for (int i = 0; i < stringBytes.Length; i++)
        {
            // Maps each letter to its zero-based position in the alphabet, so 'I' becomes 8. That
            // number indexes the letters mesh array.
            lettersInWord[i] = stringBytes[i] - A;
        }

        letterMesh = GetComponentInChildren<MeshFilter>();

        // showAnimation is still false at this point, so restoring saved progress updates the
        // indicator without firing its show trigger.
        CurrentLetterIndex = PlayerPrefs.GetInt(Const.PlayerPrefs.CurrentLetterInWord, 0);

        showAnimation = true;
    }

    public void LetterPickedUp()
    {
        CurrentLetterIndex++;

        // A zero here means the word has just been completed, and WordCollected has already played
        // its own sound and awarded points.
        if (_currentLetterIndex != 0) // Play sound if end of word hasn't been reached yet
        {
            GameplayAudio.instance.PickupLetter.Play();
            ApplicationManager.GloryPoints++;
        }

    }

    void SetLetter()
    {
        letterMesh.mesh = letters[lettersInWord[_currentLetterIndex]];
    }

    void WordCollected()
    {
        _currentLetterIndex = 0;
        AchievementManager.ReportWordCollected();
        ApplicationManager.GloryPoints += Const.GloryPointAwards.WordCollected;
        GameplayAudio.instance.PickupLetterCompleteWord.Play();

    }

    private IEnumerator showUICoroutine(int letterNumber)
    {
        if (showAnimation)
        {
            UILetterIndicator.SetTrigger(Const.Animator.show);
            yield return new WaitForSeconds(0.3f);

        }

        UILetterIndicator.SetInteger(Const.Animator.InGameUI.letterParam, letterNumber);

        // Only the latest pickup hides the indicator: if another letter arrived during the wait,
        // the index no longer matches and this run leaves the indicator alone. The modulo lets a
        // completing pickup match the reset index, since 7 % 7 = 0.
        if (CurrentLetterIndex == letterNumber % word.Length) // So multiple letters isn't picked up
        {
            yield return new WaitForSeconds(2);
            UILetterIndicator.SetTrigger(Const.Animator.resetTrigger); // Hide UI animation
            UILetterIndicator.SetInteger(Const.Animator.InGameUI.letterParam, CurrentLetterIndex);
        }
    }
}
