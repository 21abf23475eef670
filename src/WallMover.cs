/*
 * Moves two side walls toward and away from each other to squeeze the player, and keeps the
 * spawned middle pillars in step with the gap. GameStarted opens the walls to full spread, and
 * then WallCollapsing narrows the gap every 0.05 s until game over, while StartExpanding widens it
 * for a while. Crossing spread thresholds shakes, retracts or protracts every queued pillar, and a
 * gap below 0.9 kills the player by wall squash. Update fades the spread and collapse sounds by
 * comparing the spread with its value three frames earlier.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WallMover:MonoBehaviour
{
    private const float maxSpread = 2.4f;

    public bool IS_DEBUGGING;

    public static WallMover instance;

    public Transform leftWall;
    public Transform rightWall;
    public float currentSpread;

    private float twoFramesAgo;
    private float threeFramesAgo;
    private float previousSpread;

    public float spreadForCollapsingMiddle = 1.7f;
    public float spreadForShaking = 1.8f;

    internal bool isShrinking = true;
    private float expandUntil = 0;
    private bool collapseCompletely;

    private Queue<MiddlePillar> spawnedMiddlePillars = new Queue<MiddlePillar>();

    /// <summary>
    /// Static, so the value outlives any single instance. AddPillar reads it to give each newly
    /// spawned pillar the current state.
    /// </summary>
    public static bool arePillarsRetracted = true;
    private bool arePillarsShaking;


    void Awake()
    {
        instance = this;
    }

    public void GameStarted()
    {
        arePillarsRetracted = true;
        StartCoroutine(ExpandToMaximumOnStart());
    }
	// Update is called once per frame
	void Update ()
    {
        // Each frame, the sound for the current direction gains 0.03 volume and the other loses
        // 0.03, clamped to 0..1, so a full fade takes about 34 frames. If the spread has not
        // changed, both sounds fade out. The three-frame lag roughly spans one 0.05 s wall step at
        // 60 fps.
        GameplayAudio.instance.wallSoundSpread.volume = Mathf.Clamp(
            GameplayAudio.instance.wallSoundSpread.volume + (threeFramesAgo >= currentSpread ? -0.03f : 0.03f), 0, 1);
        GameplayAudio.instance.wallSoundCollapse.volume = Mathf.Clamp(
            GameplayAudio.instance.wallSoundCollapse.volume + (threeFramesAgo <= currentSpread ? -0.03f : 0.03f), 0, 1);

        threeFramesAgo = twoFramesAgo;
        twoFramesAgo = previousSpread;
        previousSpread = currentSpread;
    }


    IEnumerator ExpandToMaximumOnStart()
    {
        Vector3 position = Vector3.zero;
        // Opens 0.05 per step every 0.05 s, so starting from 0 it takes 48 steps, about 2.4 s, to
        // reach full spread.
        while (currentSpread < maxSpread)
        {
            position.x = currentSpread += 0.05f;
            leftWall.localPosition = -position;
            rightWall.localPosition = position;
            yield return new WaitForSeconds(0.05f);
        }

        ProtractPillars();
        Tutorial.ShowTutorial(Tutorial.Type.GameStart);

        yield return WallCollapsing();
    }


    public void StartExpanding()
    {
        // Expansion time stacks: calls at t = 10 and t = 12 leave expandUntil at 20, not 17.
        expandUntil = Mathf.Max(expandUntil,Time.time);
        expandUntil += 5;
        isShrinking = false;

    }

    IEnumerator WallCollapsing()
    {
        if (IS_DEBUGGING)
        {
            yield break;
        }

        yield return new WaitForSeconds(3);

        Vector3 position = Vector3.zero;
        while (!GameManager.instance.IsGameOver)
        {
            if (isShrinking)
            {
                if (MinigameManager.CurrentMinigame != Minigame.SawField)
                {
                    // Shrinking 0.005 per 0.05 s step is 0.1 per second. From 2.4, the pillars
                    // start shaking at 1.8 after about 6 s, retract at 1.7 after about 7 s, and
                    // the walls kill at 0.9 after about 15 s. The saw field minigame halves the
                    // rate.
                    currentSpread -= 0.005f;
                }
                else
                {
                    currentSpread -= 0.0025f;
                }


                if (currentSpread <= spreadForShaking)
                {
                    ShakePillars();
                }
            }
            else
            {
                // Expansion still runs in the step where the deadline passes, and shrinking
                // resumes on the next step.
                if (Time.time > expandUntil)
                {
                    isShrinking = true;
                }
                currentSpread += 0.005f;

                if (currentSpread > maxSpread)
                {
                    currentSpread = maxSpread;
                }

                StabilizePillars();
            }

            // Called every step; the state flags inside make repeated calls do nothing.
            if (currentSpread <= spreadForCollapsingMiddle)
            {
                RetractPillars();
            }
            else
            {
                ProtractPillars();
            }

            if (currentSpread < 0.9f)
            {
                CollapseWalls();
            }

            position.x = currentSpread;
            leftWall.localPosition = -position;
            rightWall.localPosition = position;

            yield return new WaitForSeconds(0.05f);
        }

        // After a wall squash, the walls slam shut at 0.15 per 0.01 s. Any other death leaves them
        // where they are and only steadies the pillars.
        while (collapseCompletely && currentSpread > 0)
        {
            position.x = currentSpread -= 0.15f;
            leftWall.localPosition = -position;
            rightWall.localPosition = position;
            yield return new WaitForSeconds(0.01f);
        }

        if (collapseCompletely)
        {
            PlayerCollision.instance.effects.WallSquashBlood();
        }
        else
        {
            StabilizePillars();
        }
    }

    public void CollapseWalls()
    {
        // The player's parent is saved and restored around HandleDeath, so the player ends up with
        // the same parent it had before the death was handled.
        Transform parent = PlayerCollision.instance.transform.parent;
        GameManager.instance.HandleDeath(DeathType.WallSquash);
        PlayerCollision.instance.transform.parent = parent;
        collapseCompletely = true;
    }

    public IEnumerator Restarting()
    {
        Vector3 position = Vector3.zero;
        // Reopens 0.03 per frame. collapseCompletely is cleared only once full spread is reached,
        // and then the pillars are reset and the collapse loop starts again.
        while (currentSpread < maxSpread)
        {
            currentSpread += 0.03f;
            position.x = currentSpread;
            leftWall.localPosition = -position;
            rightWall.localPosition = position;
            yield return new WaitForEndOfFrame();
        }
        
        collapseCompletely = false;
        ProtractPillars();
        StabilizePillars();
        StartCoroutine(WallCollapsing());
    }


    public void AddPillar(MiddlePillar pillar)
    {
        spawnedMiddlePillars.Enqueue(pillar);
        if (arePillarsRetracted)
        {
            pillar.Retract();
        }
        else
        {
            pillar.Protract();
        }
        
    }

    public void RemovePillar(MiddlePillar pillar)
    {
        // Pillars must be removed in the order they were added. A mismatch is logged, but the
        // front pillar is still dequeued.
        MiddlePillar retrievedMid = spawnedMiddlePillars.Dequeue();

        if (retrievedMid != pillar)
        {
            Debug.LogError("Wrong pillar removed from queue");
        }
    }

    private void ProtractPillars()
    {
        if (arePillarsRetracted)
        {
            foreach (MiddlePillar pillars in spawnedMiddlePillars)
            {
                pillars.Protract();
            }
            arePillarsRetracted = false;
        }
    }

    private void RetractPillars()
    {
        if (!arePillarsRetracted)
        {
            foreach (MiddlePillar pillars in spawnedMiddlePillars)
            {
                pillars.Retract();
            }
            arePillarsRetracted = true;
            arePillarsShaking = false;
        }
    }

    private void ShakePillars()
    {
        // Starts shaking only when the pillars are protracted and not already shaking.
        if(!(arePillarsShaking || arePillarsRetracted))
        {
            foreach(MiddlePillar pillars in spawnedMiddlePillars)
            {
                pillars.StartShaking();
            }
            arePillarsShaking = true;
        }

    }

    private void StabilizePillars()
    {
        if (arePillarsShaking)
        {
            foreach (MiddlePillar pillars in spawnedMiddlePillars)
            {
                pillars.StopShaking();
            }
            arePillarsShaking = false;
        }
    }
}
