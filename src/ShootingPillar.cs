/*
 * A pillar that triggers its shooting animation on an interval until the game is over, restarting
 * the loop whenever it is enabled. Shoot takes one pooled projectile per fire location from
 * inactiveProjectilesParent, aims it away from the pillar's side and records this pillar's
 * collider as its launcher.
 */
using UnityEngine;
using System.Collections;

public class ShootingPillar : Pillar {

    public Transform inactiveProjectilesParent;

    public Transform[] fireLocations;

    public float howOftenToShoot = 2f;

    new Collider collider;
    AudioSource shootSound;

    void OnEnable()
    {
        collider = GetComponent<Collider>();
        shootSound = GetComponent<AudioSource>();
        isShooting = false;

        StartShooting();
    }

    bool isShooting;

    public void StartShooting() {
        if (!isShooting)
            StartCoroutine(ShootIntervalCoroutine());
    }

    public void Shoot() {
        for (int f = 0; f < fireLocations.Length; f++)
        {
            // Always takes the first pooled child, so the pool needs at least one per fire
            // location.
            Transform projectile = inactiveProjectilesParent.GetChild(0);
            projectile.parent = null;
            projectile.position = fireLocations[f].position;
            projectile.rotation = Quaternion.identity;

            Vector2 dir = Vector2.right;
            // Pillars to the right of x 0 shoot left and mirror the arrow's x scale.
            if (transform.position.x > 0)
            {
                dir = Vector2.left;
                projectile.localScale = new Vector3(-1, +1, 1);
            }
            else
            {
                projectile.localScale = new Vector3(+1, +1, 1);
            }

            Rigidbody2D rigidbody = projectile.GetComponent<Rigidbody2D>();

            rigidbody.AddForce(dir * Random.Range(100f, 150f), ForceMode2D.Force);

            projectile.GetComponent<Projectile>().launcherCollider = collider;
        }
    }

    IEnumerator ShootIntervalCoroutine()
    {
        bool isFirstTime = true;

        isShooting = true;

        yield return new WaitForEndOfFrame();
        while (!GameManager.instance.IsGameOver)
        {
            if (MinigameManager.CurrentMinigame == Minigame.ArrowField)
            {
                //distance of pillar
                float distance = (MinigameManager.TargetHeight - transform.position.y) / LevelSpawner.PILLAR_HEIGHT;

                float targetTime = MinigameManager.startTime;
                targetTime = targetTime - distance * .5f;
                // Offsets the schedule by half a second per pillar of distance, then rounds up to
                // the next 1.5-second slot; for example start 10 and distance 4 give base 8, and
                // at time 12 the wait lasts until 12.5.
                targetTime = targetTime + Mathf.Ceil((Time.time - targetTime) / 1.5f) * 1.5f;
                yield return new WaitForSeconds(targetTime - Time.time);
            }
            else if (isFirstTime)
            {
                // A random first delay keeps pillars out of step.
                yield return new WaitForSeconds(Random.Range(0f, howOftenToShoot));
                isFirstTime = false;
            }
            else
            {
                yield return new WaitForSeconds(howOftenToShoot);
            }


            // Checked again because the game may end during the wait.
            if (GameManager.instance.IsGameOver)
                break;

            GetComponent<Animation>().Play();
            shootSound.Play();
        }

        isShooting = false;
    }

    internal override bool CanSpawnPickupItems()
    {
        return false;
    }
}
