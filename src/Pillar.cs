/*
 * Base pillar with empty landing behaviour. Reset clears the pickup and sets its type to Coin, and
 * pickups may spawn only while that type is Coin.
 */
using UnityEngine;

public class Pillar : MonoBehaviour {

    public MeshFilter pillarMeshFilter;
    internal SpawnableObject pickUpType;
    internal Transform pickUpItem;

    public virtual void PlayerLanded()
    {
    }

    public virtual void Reset()
    {
        pickUpItem = null;
        pickUpType = SpawnableObject.Coin;
    }

    internal virtual bool CanSpawnPickupItems()
    {
        return pickUpType == SpawnableObject.Coin;
    }

}
