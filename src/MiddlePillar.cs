/*
 * A central pillar that shakes, retracts and protracts on outside calls, driving Animator bools,
 * both colliders and a sound. Retracting while the player stands on it makes the player fall to
 * death. PrepareForDestruction only sets a flag, and Update performs the smash once the player
 * nears the centre line. Update also shows the smash-boost tutorial once per game as the player
 * climbs close below it.
 */
using UnityEngine;

public class MiddlePillar : Pillar {

    public GameObject smashedPillarPrefab;

    new public Collider collider;
    new public Collider2D collider2D;

    Animator anim;
    AudioSource movingSound;

    public GameObject pillarShakeParticlePrefab;
    GameObject shakeParticle;

    /// <summary>
    /// Static, so the once-per-game tutorial flag is shared by every middle pillar.
    /// </summary>
    internal static bool didShowTutorialThisGame = false;

    bool shouldDestoy;

    public override void PlayerLanded()
    {
        PlayerCollision.instance.target.parent = pillarMeshFilter.transform.parent;
    }

    void Awake()
    {
        anim = GetComponent<Animator>();
        movingSound = GetComponent<AudioSource>();
    }

    public void StartShaking() {
        anim.SetBool(Const.Animator.MiddlePillar.shakeBool, true);

        if (shakeParticle == null)
        {
            shakeParticle = Instantiate(pillarShakeParticlePrefab);
            shakeParticle.transform.parent = transform;
            shakeParticle.transform.localPosition = Vector3.zero;
        }
    }
    public void StopShaking()
    {
        anim.SetBool(Const.Animator.MiddlePillar.shakeBool, false);

        DestroyShakeParticles();
    }

    public void Retract() {
        anim.SetBool(Const.Animator.MiddlePillar.retractedBool, true);
        collider.enabled = false;
        collider2D.enabled = false;

        if (PlayerCollision.instance != null && 
            PlayerCollision.instance.currentPillar == this) {
            PlayerCollision.instance.FallToDeath();
        }

        movingSound.Play();

        StopShaking();
    }

    public void Protract()
    {
        anim.SetBool(Const.Animator.MiddlePillar.retractedBool, false);
        collider.enabled = true;
        collider2D.enabled = true;

        // Forces the mesh's local z back to 0 alongside the animator state.
        Vector3 targetLocalPosition = pillarMeshFilter.transform.localPosition;
        targetLocalPosition.z = 0;
        pillarMeshFilter.transform.localPosition = targetLocalPosition;
        movingSound.Play();
    }

    void DestroyShakeParticles()
    {
        if (shakeParticle != null)
        {
            ParticleSystem[] ps = shakeParticle.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < ps.Length; i++)
            {
                ps[i].Stop();
            }
            // Emitters are stopped first and the object is removed after 2 seconds, so particles
            // already emitted can fade out. The field is cleared at once so StartShaking can
            // create a fresh one.
            Destroy(shakeParticle, 2);

            shakeParticle = null;
        }
    }

    public override void Reset()
    {
        base.Reset();
        if (shakeParticle != null)
            Destroy(shakeParticle);
    }

    void Update()
    {
        if (shouldDestoy)
        {
            // Waits until the player's x is within 0.4 of 0, then smashes and skips the tutorial
            // check for this frame.
            if (Mathf.Abs(PlayerCollision.instance.transform.position.x) < 0.4f)
            {
                Destroy();
                return;
            }
        }

        //SHOW TUTORIAL
        if (!didShowTutorialThisGame &&
            PlayerCollision.instance != null &&
            !WallMover.arePillarsRetracted)
        {
            // Fires when the player is below the pillar but less than 3 units under it; for
            // example with the pillar at y 10, for player y between 7 and 10.
            if (PlayerCollision.instance.transform.position.y > transform.position.y - 3)
            {
                if (PlayerCollision.instance.transform.position.y < transform.position.y)
                {
                    //SHOW
                    Tutorial.ShowTutorial(Tutorial.Type.SmashBoost);
                    didShowTutorialThisGame = true;
                }
            }
        }
    }

    public void PrepareForDestruction()
    {
        shouldDestoy = true;
    }

    public void Destroy()
    {
        shouldDestoy = false;

        GameObject instance = Instantiate(smashedPillarPrefab);
        instance.transform.position = transform.position;

        // The pillar is moved 100 units along x instead of being destroyed, so the object stays
        // alive.
        transform.position = transform.position + new Vector3(100, 0); //move away :)

        Destroy(instance, 10);

        GameplayAudio.instance.SmashMiddlePillar.Play();
    }

}
