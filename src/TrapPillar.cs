/*
 * A spike pillar. Landing with the smash boost retracts the spikes until Reset. Landing on
 * extended spikes kills the player, bloodies the spikes and reports a spikes death.
 */
using UnityEngine;

public class TrapPillar : Pillar {

    public MeshRenderer spikes;
    public Material normalMaterial;
    public Material bloodyMaterial;

    /// <summary>
    /// Set once the spikes retract, so later landings are harmless and the retract effect plays
    /// only once.
    /// </summary>
    bool spikesRetracted = false;

    public override void Reset()
    {
        base.Reset();
        // Reset re-extends the spikes and restores the clean material.
        GetComponent<Animation>().Play("spikesProtract");
        spikesRetracted = false;

        spikes.material = normalMaterial;
    }

    public override void PlayerLanded()
    {
        if (PlayerCollision.instance.GetComponent<PlayerBoost>().currentBoost == Boost.Smash)
            RetractSpikes();
        else if (!spikesRetracted)
        {
            GetComponent<Animation>().Play("spikesKill");
            PlayerCollision.instance.anim.SetTrigger(Const.Animator.Servus.spikesDeath);
            PlayerCollision.instance.effects.SpikesHit();
            spikes.material = bloodyMaterial;
            GameManager.instance.HandleDeath(DeathType.Spikes);
        }
    }

    internal override bool CanSpawnPickupItems()
    {
        return false;
    }

    public void RetractSpikes()
    {
        if (!spikesRetracted)
        {
            spikesRetracted = true;
            GetComponent<Animation>().Play("spikesRetract");
            GameplayAudio.instance.SmashSpikes.Play();
        }
    }
}
