/*
 * Mirrors the player model through the sign of its z scale whenever layer 0 enters the
 * fall-to-death or idle state. It reads side and movement from the PlayerCollision on the
 * animator's parent and the boost from its PlayerBoost, which SetUp looks up.
 */
using UnityEngine;

public class FlipScript : StateMachineBehaviour
{

    bool didSetUp = false;
    PlayerCollision player;
    PlayerBoost boostScript;


    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        SetUp(animator);

        if (stateInfo.IsName("Fall To Death") && layerIndex == 0)
        {
            Vector3 localScale = animator.transform.localScale;
            localScale.z = -localScale.z;
            animator.transform.localScale = localScale;
        }
        else if (stateInfo.IsName("IDLE") && layerIndex == 0)
        {
            if (boostScript.currentBoost == Boost.Smash)
            {
                // True when exactly one of isLeft and isMoving holds; for example a player on the
                // left who is standing still gets a positive z scale.
                bool isFlipped = (!player.isLeft && player.isMoving) ||
                                (player.isLeft && !player.isMoving);

                Vector3 localScale = animator.transform.localScale;
                localScale.z = isFlipped ? Mathf.Abs(localScale.z) : -Mathf.Abs(localScale.z);
                animator.transform.localScale = localScale;
                lastTimeBoost = Time.time;
            }
            else if (Time.time - lastTimeBoost < 2)
            {
                bool isFlipped = (!player.isLeft && player.isMoving) ||
                                (player.isLeft && !player.isMoving);

                Vector3 localScale = animator.transform.localScale;
                localScale.z = isFlipped ? Mathf.Abs(localScale.z) : -Mathf.Abs(localScale.z);
                animator.transform.localScale = localScale;
                lastTimeBoost = Time.time;
            }
            else
            {
                // Outside those cases the scale is simply toggled, so the result depends on the
                // sign it had before.
                Vector3 localScale = animator.transform.localScale;
                localScale.z = -localScale.z;
                animator.transform.localScale = localScale;
            }

        }
    }


    float lastTimeBoost = -3;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
        if (stateInfo.IsName("IDLE") && layerIndex == 0)
        {
            animator.transform.parent.localScale = Vector3.one;
        }
    }

    void SetUp(Animator anim)
    {
        if (didSetUp)
            return;

        player = anim.transform.parent.GetComponent<PlayerCollision>();
        boostScript = player.GetComponent<PlayerBoost>();
    }
}
