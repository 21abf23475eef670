/*
 * A pooled arrow. Once enabled it has 1 second before it is returned under inactiveParent, hitting
 * a pillar returns it at once, and StabPlayer pins it to the player's body instead.
 */
using UnityEngine;
using System.Collections;

public class Projectile : MonoBehaviour {

    internal Collider launcherCollider;

	// Use this for initialization
    public void OnEnable() {
        StartCoroutine(DisableAfter(1));
        didHitPlayer = false;
    }

    public Transform inactiveParent;

    IEnumerator DisableAfter(float time) {
        yield return new WaitForSeconds(time);

        if (!didHitPlayer)
            transform.parent = inactiveParent;
    }

	
    bool didHitPlayer = false;
    float hitY = 0;

    void Update() {
        if (didHitPlayer) {
            // Eases 10% per frame toward x 0 at the height where it struck, keeping it on the
            // body.
            transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0, hitY), 0.1f);
        }
    }

    public void OnCollisionEnter2D(Collision2D collision) {
        if (collision.collider.CompareTag("Pillar")) {
            transform.parent = inactiveParent;
        }
    }

    public void StabPlayer(Transform playerBody) {

        Rigidbody2D rigidbody = GetComponent<Rigidbody2D>();
        // Kinematic and with its collider off, so it no longer moves or collides once attached.
        rigidbody.isKinematic = true;


        transform.parent = playerBody;
        hitY = transform.localPosition.y;



        GetComponent<Collider2D>().enabled = false;


        didHitPlayer = true;
    }
}
