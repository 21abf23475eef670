/*
 * Turns taps and clicks on pillars into jumps. Update raycasts each released touch or mouse click
 * against the pillar layer and queues the hit collider in nextCollider. Once PlayerCollision
 * reports the player is not moving, the queued pillar goes to AttemptJumpOnPillar. That method
 * computes the landing point beside the pillar, rejects invalid directions and tries decreasing
 * vertical curve weights, checking each arc with CanJump before calling PlayerCollision.JumpTo.
 * Revive is a coroutine that resets the player after a death and jumps them onto the highest
 * normal pillar on screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour {
    internal float PlayerHeight;
    internal float yOffset;

    private PlayerCollision _collisionScript;
    private PlayerBoost _boostScript;

	private Animator anim;

    //To avoid using touches over drag sections.
    private bool ignoreNextTouch;

    //set to null when touch is not down
    internal Collider nextCollider;
    //set to null when touching directly a pillar so that nextCollider is not reset
    private Collider currentPillarCollider;

    private void Start()
    {
        _collisionScript = GetComponent<PlayerCollision>();
        _boostScript = GetComponent<PlayerBoost>();

	    anim = GetComponentInChildren<Animator>();

	    // Reads the collider that PlayerCollision assigns in its own Start, so that Start must
	    // already have run.
	    PlayerHeight = _collisionScript.collider.size.y;
        yOffset = _collisionScript.collider.offset.y;

        // Queues the starting pillar so the first Update attempts a jump onto it without input.
        nextCollider = LevelSpawner.instance.startingPillar.GetComponent<Collider>();

		Camera.main.GetComponent<GameCamera>().enabled = true;
    }

    public void IgnoreNextTouch()
    {
        ignoreNextTouch = true;
    }

    private void Update()
    {
        // After game over, any queued pillar is discarded.
        if (GameManager.instance.IsGameOver)
        {
            nextCollider = null;
            return;
        }
        if (GameManager.instance.IsPaused)
        {
            return;
        }

        // A queued pillar waits until the current jump ends, and it is consumed whether or not the
        // jump succeeds.
        if (nextCollider != null && !_collisionScript.isMoving)
        {
            AttemptJumpOnPillar(nextCollider);
            nextCollider = null;
        }

        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch t = Input.GetTouch(i);
                // Only touches ending this frame count, and a later ended touch overwrites an
                // earlier one's pillar.
                if (t.phase == TouchPhase.Ended)
                {
                    if (ignoreNextTouch)
                    {
                        ignoreNextTouch = false;
                        // An ignored release also skips every remaining touch this frame.
                        break;
                    }

                    Ray ray = Camera.main.ScreenPointToRay(t.position);

                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, 200, Const.PhysicsLayers.Pillar))
                    {
                        nextCollider = hit.collider;
                    }
                }
            }
        }
        else
        {
            // The mouse path runs only when there are no touches and no pillar is already queued.
            if (Input.GetMouseButtonUp(0) && nextCollider == null)
            {
                if (ignoreNextTouch)
                {
                    ignoreNextTouch = false;
                    return;
                }

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 200, Const.PhysicsLayers.Pillar))
                {
                    nextCollider = hit.collider;
                }
            }
        }
    }

    private bool AttemptJumpOnPillar(Collider pillarCollider)
    {
        if (pillarCollider == null)
        {
            return false;
        }

        Pillar pillar = pillarCollider.GetComponent<Pillar>();

        Vector3 desiredPos = Vector3.zero;

        desiredPos.y = pillarCollider.bounds.center.y;
        // Landing point: level with the pillar's centre, DistanceFromWall outside its left edge
        // when isLeft, otherwise outside its right edge.
        desiredPos.x = _collisionScript.isLeft ? pillarCollider.bounds.min.x - Const.DistanceFromWall : pillarCollider.bounds.max.x + Const.DistanceFromWall;

        if (pillar is MiddlePillar)
        {
            // Jumps from one middle pillar to another are refused; otherwise x is set to 0.95 on
            // the same side of zero.
            if (_collisionScript.currentPillar is MiddlePillar)
            {
                return false;
            }
            else
            {
                desiredPos.x = Mathf.Sign(desiredPos.x) * 0.95f;
            }
        }
        else
        {
            // Side pillars must lie in the direction of travel: right of the player when isLeft,
            // left of them otherwise.
            if (_collisionScript.isLeft && desiredPos.x <= transform.position.x)
            {
                return false;
            }
            else if (!_collisionScript.isLeft && desiredPos.x >= transform.position.x)
            {
                return false;
            }
        }

        // The arc starts at the collider edge facing the jump, at its vertical centre, and ends at
        // the landing point raised by the collider's y offset.
        Vector2 playerPosition = _collisionScript.isLeft ? _collisionScript.collider.bounds.max : _collisionScript.collider.bounds.min;
        playerPosition.y = _collisionScript.collider.bounds.center.y;

        Vector2 jumpEndPosition = desiredPos;
        //Addition done so that the calculations are legit for the camera to know where he will land
        jumpEndPosition.y += yOffset;

        Vector2 deltaJump = jumpEndPosition - playerPosition;
        float deltaJumpMagnitude = deltaJump.magnitude;

        //y layer control
        var startingCurveWeight = GetYLayerWeight(desiredPos - transform.position);
        float yCurveWeight = startingCurveWeight;

        //added delta jump y to deal with wall splitter
        Vector2 verticalPositionOffset = new Vector2(0, PlayerHeight / 2.0f);

        Collider blockingCollider = null;

        // Tries the starting weight and lower ones in steps of 0.1 while the weight stays at least
        // a third of the start. From 1.0 this tries 1.0 down to 0.4, seven arcs; from 0 (Smash) it
        // tries only one.
        for (; startingCurveWeight <= 3 * yCurveWeight; yCurveWeight -= 0.1f)
        {
            Vector2 checkFromA = playerPosition;
            Vector2 checkFromB = checkFromA + deltaJump;

            //Ignore raycasts for middle pillar
            bool successfullJump = true;
            if (!(pillar is MiddlePillar))
            {
                // Checks arcs offset by minus, zero and plus half the player height. It stops
                // casting after the first blocked arc and remembers that arc's collider.
                for (int i = -1; i <= 1; i++)
                {
                    Vector2 vertical = verticalPositionOffset * i;

                    Collider hitCollider = null;
                    bool canJump = successfullJump && CanJump(checkFromA + vertical, checkFromB + vertical, yCurveWeight, out hitCollider);
                    if (hitCollider != null)
                    {
                        blockingCollider = hitCollider;
                    }

                    successfullJump = successfullJump && canJump;
                }
            }

            if (successfullJump)
            {
                currentPillarCollider = pillarCollider;

                _collisionScript.JumpTo(desiredPos, pillarCollider.GetComponent<Pillar>(), yCurveWeight);
                return true;
            }
        }
        // If every weight is blocked, retries the jump on the pillar that blocked it. With no
        // blocker the argument is null and the call returns false.
        return AttemptJumpOnPillar(blockingCollider);
    }

    /// <summary>
    /// Casts one ray from the top centre of the player's collider to the raised midpoint of the
    /// jump; the peak height grows with yCurveWeight.
    /// </summary>
    private bool CanJump(Vector3 jumpStartPosition, Vector3 jumpEndPosition, float yCurveWeight, out Collider blockingCollider)
    {
        //Castin from the top bottom of the player
        Vector3 castPosition = _collisionScript.collider.bounds.max;
        castPosition.x = _collisionScript.collider.bounds.center.x;

        //Jump height offsets
        Vector3 middleCastPosition = (jumpStartPosition + jumpEndPosition) / 2;
        // Peak: half the player height plus 1.3 times the weighted jump animation height, plus
        // 0.1.
        middleCastPosition.y += PlayerHeight / 2 + 1.3f * yCurveWeight * Const.Servus.JumpYAnimationHeight + 0.1f;

        Vector3 deltaCastPosition = middleCastPosition - castPosition;

        Ray ray = new Ray(castPosition, deltaCastPosition);

        RaycastHit hit;
        // With Smash, every pillar on the ray is prepared for destruction and the jump is allowed.
        if (_boostScript.currentBoost == Boost.Smash)
        {
            var hits = Physics.RaycastAll(ray, deltaCastPosition.magnitude, Const.PhysicsLayers.Pillar);

            foreach (var hit2 in hits)
            {
                hit2.collider.GetComponent<MiddlePillar>().PrepareForDestruction();
            }
        }
        else if (Physics.Raycast(ray, out hit, deltaCastPosition.magnitude, Const.PhysicsLayers.Pillar))
        {
            blockingCollider = hit.collider;
            return false;
        }
        blockingCollider = null;
        return true;
    }

    /// <summary>
    /// Picks the vertical layer weight from the absolute jump offset. Under 1.5 high it is 0.1 or
    /// 0.55, split at 3.2 wide; under 4.5 high it is 0.5 or 0.7, split at 3.5 wide; otherwise 1.
    /// Smash uses 0. Example: offset (4, 2) gives 0.7.
    /// </summary>
    public float GetYLayerWeight(Vector3 deltaJump)
    {
        if (_boostScript.currentBoost == Boost.Smash)
        {
            return 0;
        }

        deltaJump.y = Mathf.Abs(deltaJump.y);
        deltaJump.x = Mathf.Abs(deltaJump.x);

        if (deltaJump.y < 1.5f)
        {
            return deltaJump.x < 3.2f ? 0.1f : 0.55f;
        }

        if (deltaJump.y < 4.5f)
        {
            return deltaJump.x < 3.5f ? 0.5f : 0.7f;
        }

        return 1.0f;
    }

    /// <summary>
    /// Restores the player after a death. It waits for the walls to restart, places a kinematic
    /// body 7 units below the camera, releases any arrows stuck in it and jumps onto the highest
    /// normal pillar on screen.
    /// </summary>
    public IEnumerator Revive()
    {
        anim.SetFloat(Const.Animator.Servus.jumpYSpeed, 50);
        GameplayAudio.instance.Revive.Play();
        yield return WallMover.instance.Restarting();

        GetComponent<Rigidbody2D>().isKinematic = true;
        Vector3 newPos = Camera.main.transform.position;
        newPos.z = 0;
        newPos.y -= 7;
        transform.position = newPos;

        anim.ResetTrigger(Const.Animator.Servus.spikesDeath);
        anim.Play("IDLE");


        // Arrows stuck in the player are shifted 100 along x, given back physics and returned to
        // their inactive parent.
        var arrows = GetComponentsInChildren<Projectile>();
        foreach (var arrow in arrows)
        {
            arrow.transform.position += new Vector3(100, 0);
            arrow.GetComponent<Rigidbody2D>().isKinematic = false;
            arrow.GetComponent<BoxCollider2D>().enabled = true;
            arrow.transform.parent = arrow.inactiveParent;
        }

        var normalPillars = LevelSpawner.instance.GetNormalPillarsInScreen(Camera.main);
        // Requires at least one normal pillar on screen; keeps the one with the greatest y.
        Pillar target = normalPillars[0];
        for (int i = 1; i < normalPillars.Count; ++i)
        {
            if (normalPillars[i].transform.position.y > target.transform.position.y)
            {
                target = normalPillars[i];
            }
        }

        Collider targetColl = target.GetComponent<Collider>();
        Vector2 position;
        position.y = targetColl.bounds.center.y;
        position.x = (transform.position.x < target.transform.position.x ? targetColl.bounds.min.x - Const.DistanceFromWall : targetColl.bounds.max.x + Const.DistanceFromWall);

        // The side flag is set from where the player stands relative to the pillar, before the
        // jump whose landing flips it.
        _collisionScript.isLeft = transform.position.x < target.transform.position.x;
        _collisionScript.JumpTo(position, target, 1);

        // Faces the body by the wall the pillar hangs from: the left wall gives a negative z
        // scale.
        if (_collisionScript.currentPillar.transform.parent == LevelSpawner.instance.leftWall)
        {
            anim.transform.localScale = new Vector3(0.77f, 0.77f, -0.77f);
        }
        else
        {
            anim.transform.localScale = new Vector3(0.77f, 0.77f, 0.77f);
        }

        // The remaining resets are spread over the following frames, ending with the UI shown and
        // the game resumed.
        yield return new WaitForEndOfFrame();
        var blood = GetComponent<PlayerBlood>();
        
        blood.DestroySpawnedBlood();
        blood.SetMaterial(blood.normalMaterial);

        yield return new WaitForEndOfFrame();

        var shootingPillars = FindObjectsOfType<ShootingPillar>();
        for (int i = 0; i < shootingPillars.Length; ++i)
        {
            shootingPillars[i].StartShooting();
        }

        yield return new WaitForEndOfFrame();
        UIManager.instance.canvasUI.canvas.gameObject.SetActive(true);
        GameManager.instance.ResumeGame();
    }
}
