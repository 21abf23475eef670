/*
 * Shows the next zodiac sign in a cycle each time it is enabled, and awards glory points when the
 * player stays on it for 2 seconds. The sign index is saved in PlayerPrefs only after a successful
 * charge, so the same sign returns until it is charged.
 */
using UnityEngine;
using System.Collections;

public class ZodiacPillar : Pillar {

    const string PP_Previous_Sign = "PP_Previous_Sign";

    public Mesh[] zodiacMeshes;

    public MeshFilter pillarSign;

    int CHARGING;

    Animator anim;

    int currentSign;
    bool charged;

    void Awake()
    {
        anim = GetComponent<Animator>();
        CHARGING = Animator.StringToHash("charging");
    }

    void OnEnable()
    {
        anim.SetBool(CHARGING, false);
        anim.Play("normal");



        // With no saved value the default -1 gives sign 0, and the index wraps to 0 past the last
        // mesh.
        currentSign = PlayerPrefs.GetInt(PP_Previous_Sign, -1) + 1;
        if (currentSign >= zodiacMeshes.Length)
            currentSign = 0;

        pillarSign.mesh = zodiacMeshes[currentSign];

        charged = false;

        //reset scale
        Vector3 scale = pillarSign.transform.localScale;
        // Positive x scale on the left wall, negative otherwise.
        scale.x = ((transform.parent == WallMover.instance.leftWall ? 1 : -1)) * Mathf.Abs(scale.x);
        pillarSign.transform.localScale = scale;
    }

    public override void PlayerLanded()
    {
        base.PlayerLanded();
        if (!charged)
            StartCoroutine(Charging());
    }

    IEnumerator Charging() 
    {
        anim.SetBool(CHARGING, true);

        float chargeEndTime = Time.time + 2;
        // Polls each frame; leaving the pillar early ends the wait and aborts the charge.
        while (chargeEndTime > Time.time && PlayerCollision.instance.currentPillar == this)
        {
            yield return new WaitForEndOfFrame();
        }

        if (PlayerCollision.instance.currentPillar == this)
        {
            PlayerPrefs.SetInt(PP_Previous_Sign, currentSign);
            ApplicationManager.GloryPoints += Const.GloryPointAwards.ZodiacPillarCharged;
            charged = true;
        }
        else
        { //abort!!
            anim.SetBool(CHARGING, false);
        }
    }

}
