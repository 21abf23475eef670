/*
 * A saw pillar that, on Reset, re-enables the saw collider, plays the reset animation and queues
 * one of three saw rows. DestroySaw turns the collider off and plays the destroy animation.
 */
using UnityEngine;

public class MultiRowSawPillar : Pillar {

    public BoxCollider2D sawCollider;
    public MeshRenderer sawRenderer;

    public Material normal;
    public Material blood;
    

    public override void Reset()
    {
        base.Reset();
        sawCollider.enabled = true;
        Animation anim = GetComponent<Animation>();
        anim.Play("multiSawReset");

        int rand;
        if (MinigameManager.CurrentMinigame != Minigame.SawField)
        {
            // Outside the saw-field minigame the row is random: 0, 1 or 2.
            rand = Random.Range(0, 3);
            sawRenderer.material = normal;
        }
        else
        {
            sawRenderer.material = blood;

            //calculate the distance in TagCoins. CoinTag distance is 2.87516
            float distance = (MinigameManager.TargetHeight - transform.position.y) / LevelSpawner.PILLAR_HEIGHT;
            // Pillar count to the target, divided by 3, rounded and taken modulo 3; for example 6
            // pillars give 2 and the bottom row. A negative remainder also falls to the default
            // case.
            distance = distance/ 3;
            rand = Mathf.RoundToInt(distance) % 3;
        }
        switch (rand)
        {
            case 0:
                anim.PlayQueued("multiSawTrapTop");
                break;
            case 1:
                anim.PlayQueued("multiSawTrapMiddle");
                break;
            default:
                anim.PlayQueued("multiSawTrapBottom");
                break;
        }
    }

    public void GetBloody()
    {
        sawRenderer.material = blood;
    }

    internal override bool CanSpawnPickupItems()
    {
        return false;
    }

    public void DestroySaw()
    {
        sawCollider.enabled = false;
        GetComponent<Animation>().Play("multiSawDestroy");

        GameplayAudio.instance.SmashSaw.Play();
    }

}
