/*
 * A pillar that breaks under the player: landing parents the player and its target to the breaking
 * part, plays the crack animation and turns off the collider. A later call kills the player if
 * they are still on it and the game isn't over. Reset restores a random intact look.
 */
using UnityEngine;

public class CrackedPillar : Pillar
{

    public MeshFilter partMeshFilter;

    public Mesh[] baseMeshes;
    public Mesh[] partMeshes;

    private Animation anim;

    // Use this for initialization
    void OnEnable()
    {
        anim = GetComponent<Animation>();
    }

    public override void PlayerLanded()
    {
        base.PlayerLanded();

        Transform target = PlayerCollision.instance.target;
        Transform parent = partMeshFilter.transform.parent;
        PlayerCollision.instance.transform.parent = parent;
        target.parent = parent;

        anim.Play("crack");
        GetComponent<Collider>().enabled = false;
        GameplayAudio.instance.ObstaclePillarFalloff.Play();
    }

    void FallApartAnimationFinished()
    {
        if (PlayerCollision.instance.currentPillar == this &&
            !GameManager.instance.IsGameOver)
            PlayerCollision.instance.FallToDeath();
    }

    public override void Reset()
    {
        base.Reset();

        // One index picks both meshes so base and part match, so partMeshes must be at least as
        // long as baseMeshes.
        int rand = Random.Range(0, baseMeshes.Length);
        pillarMeshFilter.mesh = baseMeshes[rand];
        partMeshFilter.mesh = partMeshes[rand];

        anim = GetComponent<Animation>();
        anim.Play("uncrack");
        GetComponent<Collider>().enabled = true;
    }

    internal override bool CanSpawnPickupItems()
    {
        return false;
    }
}
