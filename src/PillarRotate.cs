using UnityEngine;

/**Randomly rotates pillars to give pillars extra randomness*/
public class PillarRotate:MonoBehaviour
{
    // Use this for initialization
    void OnEnable()
    {
        Vector3 rotation = transform.localRotation.eulerAngles;
        // One of four quarter turns: 0, 90, 180 or 270 degrees.
        rotation.y = Random.Range(0, 4) * 90;
        transform.localRotation = Quaternion.Euler(rotation);
    }
}
