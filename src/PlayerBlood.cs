/*
 * Spawns blood, decals and hit effects on the player for each kind of death, and recolours the
 * body through the SmashSettings renderer on PlayerBoost. Long-lived spawned objects go into
 * bloodQueue so DestroySpawnedBlood can remove them all at once, while short pickup and smash
 * effects are destroyed on a timer instead. The saw death also starts a coroutine that keeps
 * splattering for up to 2 seconds, and StopSawEffect halts its particles.
 */
using UnityEngine;
using System.Collections.Generic;


public class PlayerBlood : MonoBehaviour
{
    new BoxCollider2D collider;

    PlayerBoost boostScript;

    public Material bloodMaterial;
    public Material normalMaterial;

    public GameObject arrowPierceBloodPrefab;
    public GameObject boulderBloodPrefab;

    public Transform headWound;
    public Transform headWoundDirection;

    public GameObject spikesBloodPrefabLeft;
    public GameObject spikesBloodPrefabRight;
    public Transform[] spikesWounds;

    public GameObject throatBloodPrefabLeft;
    public GameObject throatBloodPrefabRight;

    public GameObject bloodRiverPrefab;

    public GameObject bloodDecalPrefab;

    public GameObject arrowWallHitPrefab;

    public GameObject sawSmashEffectPrefab;
    public GameObject sawBloodPrefab;
    internal GameObject sawBlood;

    public GameObject wallSquashPrefab;

    public GameObject coinEffectPrefab;
    public GameObject keyEffectPrefab;

    /// <summary>
    /// Holds every persistent blood object until DestroySpawnedBlood dequeues and destroys them.
    /// </summary>
    Queue<GameObject> bloodQueue = new Queue<GameObject>();

    void Awake()
    {
        collider = GetComponent<BoxCollider2D>();
        boostScript = GetComponent<PlayerBoost>();
    }

    public void SpikesHit()
    {
        // Throat blood goes on the first wound and one spikes splash on every wound, each choosing
        // the left or right prefab by the player's side.
        GameObject instance = Instantiate(PlayerCollision.instance.isLeft ? throatBloodPrefabLeft : throatBloodPrefabRight);
        instance.transform.localRotation = Quaternion.identity;

        instance.transform.position = spikesWounds[0].position;
        instance.transform.parent = spikesWounds[0];

        bloodQueue.Enqueue(instance);

        for (int s = 0; s < spikesWounds.Length; s++)
        {
            instance = Instantiate(PlayerCollision.instance.isLeft ? spikesBloodPrefabLeft : spikesBloodPrefabRight);
            instance.transform.rotation = Quaternion.identity;

            instance.transform.parent = spikesWounds[s];
            instance.transform.localPosition = Vector3.zero;

            bloodQueue.Enqueue(instance);
        }

        GameObject instance2 = Instantiate(wallSquashPrefab);
        bloodQueue.Enqueue(instance2);
        instance2.transform.position = collider.bounds.center;

        SpawnBloodSplatter(40);

        SetMaterial(bloodMaterial);
        GameplayAudio.instance.DeathSpikes.Play();
    }


    public void SpawnBloodSplatter(int num)
    {
        //splatter blood

        Vector3 rndPoint = collider.bounds.center;

        // Splatter is biased toward the wall on the player's side of x = 0.
        Vector3 wallDir = transform.position.x > 0 ? Vector3.right : Vector3.left;

        Ray ray;
        RaycastHit hitInfo;
        // Caps total attempts at about 200; missed rays retry, so without this cap the loop would
        // never end while no pillar is within reach.
        int maximum_tries = 200;
        for (int s = 0; s < num; s++)
        {
            if (maximum_tries-- < 0)
                break;

            Vector3 globalDir = transform.TransformDirection(Random.onUnitSphere * 4);

            // Takes 20% of the random direction toward the wall but keeps its full vertical part;
            // for example a wall to the right and a transformed random direction of (0, 4, 0) give
            // (0.8, 4, 0).
            Vector3 dir = Vector3.Lerp(wallDir, globalDir, 0.2f);
            dir.y = globalDir.y;

            ray = new Ray(rndPoint, dir);

            // Rays are 4 units long and only hit the pillar layer.
            if (Physics.Raycast(ray, out hitInfo, 4, Const.PhysicsLayers.Pillar))
            {
                Debug.DrawRay(rndPoint, dir, Color.green);

                // The decal is offset 0.05 along the surface normal and aligned with it. It is
                // then shrunk by a random factor and spun about the normal by 0 to 358 degrees.
                GameObject splatInstnace = Instantiate(bloodDecalPrefab, hitInfo.point + hitInfo.normal * 0.05f, Quaternion.FromToRotation(Vector3.up, hitInfo.normal));
                splatInstnace.transform.localScale *= Random.value;

                int randomRotation = Random.Range(0, 359);
                splatInstnace.transform.RotateAround(hitInfo.point, hitInfo.normal, randomRotation);


                bloodQueue.Enqueue(splatInstnace);
            }
            else
            {
                // A miss does not count toward num.
                s--; //try again yo
                Debug.DrawRay(rndPoint, dir, Color.red);
            }
        }
    }

    public void BoulderHit()
    {
        GameObject instance = Instantiate(boulderBloodPrefab);
        instance.transform.position = headWound.position;
        instance.transform.parent = headWound;
        // Set after parenting, so the scale is relative to the head wound's scale.
        instance.transform.localScale = Vector3.one / 50f;

        instance.transform.LookAt(headWoundDirection);

        bloodQueue.Enqueue(instance);
    }

    public void ArrowPierce(Collision2D arrowCollision)
    {
        GameObject instance = Instantiate(arrowPierceBloodPrefab);
        instance.transform.parent = arrowCollision.collider.transform;
        instance.transform.localPosition = Vector3.zero;

        // Faces right when the launcher is to the right of the player, otherwise left.
        instance.transform.LookAt(instance.transform.position + (arrowCollision.collider.GetComponent<Projectile>().launcherCollider.transform.position.x > transform.position.x ? Vector3.right : Vector3.left));


        bloodQueue.Enqueue(instance);

        SetMaterial(bloodMaterial);
        GameplayAudio.instance.DeathArrow.Play();
    }

    public void WallTouchEffect() {

        if (GameManager.instance.LastDeathCause == DeathType.Arrow)
        {
            GameObject instance = Instantiate(arrowWallHitPrefab);
            // collider.offset is in local space but is added to the world position without
            // applying rotation or scale.
            Vector3 position = collider.offset;

            instance.transform.position = transform.position + position;
            bloodQueue.Enqueue(instance);
        }
    }

    public void ShowSawSmashEffect(Vector3 position)
    {
        GameObject instance = Instantiate(sawSmashEffectPrefab);
        instance.transform.position = position;

        Destroy(instance, 2);
    }

    public void SawEffect()
    {
        GameObject instance2 = Instantiate(wallSquashPrefab);
        bloodQueue.Enqueue(instance2);
        instance2.transform.position = collider.bounds.center;

        sawBlood = Instantiate(sawBloodPrefab);
        sawBlood.transform.localScale = Vector3.one;
        sawBlood.transform.parent = transform;

        // Uses the third spike wound, so spikesWounds needs at least three entries.
        sawBlood.transform.position = spikesWounds[2].position;
        bloodQueue.Enqueue(sawBlood);

        StartCoroutine(SprayBlood());

        SetMaterial(bloodMaterial);
        GameplayAudio.instance.DeathSaw.Play();
    }

    System.Collections.IEnumerator SprayBlood()
    {
        float endTime = Time.time + 2;
        int i = 0;
        // Stops after 2 seconds, or earlier when sawBlood is destroyed or the player has no
        // parent. Each pass splatters 10 decals, once every 0.1 seconds.
        while (endTime > Time.time && sawBlood != null && transform.parent != null)
        {
            // i is incremented before the first test, so extra squash effects spawn on the 5th and
            // 8th passes.
            if (i++ == 4 || i == 8)
            {
                GameObject instance2 = Instantiate(wallSquashPrefab);
                bloodQueue.Enqueue(instance2);
                instance2.transform.position = collider.bounds.center;
            }

            SpawnBloodSplatter(10);

            yield return new WaitForSeconds(0.1f);
        }
    }

    public void StopSawEffect()
    {
        if (sawBlood != null)
        {
            ParticleSystem[] particles = sawBlood.GetComponentsInChildren<ParticleSystem>();
            foreach (var particle in particles)
            {
                particle.Stop();
            }
        }
    }

    public void WallSquashBlood()
    {
        GameObject instance = Instantiate(wallSquashPrefab);
        bloodQueue.Enqueue(instance);

        // Placed at x 0 and z -1, level with the collider's centre.
        instance.transform.position = new Vector3(0, collider.bounds.center.y, -1);
    }


    public void ShowCoinPickUpEffect(Vector3 position)
    {
        GameObject instance = Instantiate(coinEffectPrefab);
        instance.transform.position = position;

        Destroy(instance, 1);
    }

    public void ShowKeyPickUpEffect(Vector3 position)
    {
        GameObject instance = Instantiate(keyEffectPrefab);
        instance.transform.position = position;

        Destroy(instance, 2);
    }

    public void DestroySpawnedBlood()
    {
        while (bloodQueue.Count > 0)
        {
            Destroy(bloodQueue.Dequeue());
        }
    }

    public void SetMaterial(Material mat)
    {
        // The body gets three slots, all set to the same material.
        Material[] mats = { mat, mat, mat };
        boostScript.smashSettings.body.materials = mats;
    }

}
