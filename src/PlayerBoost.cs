/*
 * Tracks the active boost and its end time. Smash triples jumpSpeed, swaps the body material with
 * a stored one and turns on an extra object. Bullet time slows Time.timeScale. Update ends either
 * boost once its time is up, but only while the player isn't moving.
 */
using UnityEngine;

public class PlayerBoost : MonoBehaviour { 

    public Boost currentBoost;

    [System.Serializable]
    public class SmashSettings
    {
        public float duration;
        public GameObject manica;
        public SkinnedMeshRenderer body;
        public Material otherMaterial;
    }
    [System.Serializable]
    public class BulletTimeSettings
    {
        public float duration;
        public float slowDownIntensity;
    }

    public SmashSettings smashSettings;
    public BulletTimeSettings bulletTimeSettings;

    float boostEnd;

    PlayerCollision _collisionScript;
    Animator _anim;

    void Start()
    {
        _collisionScript = GetComponent<PlayerCollision>();
        _anim = GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update() {
        if (currentBoost != Boost.None &&
            Time.time >= boostEnd &&
            !_collisionScript.isMoving)
        {
            EndBoost();
        }

    }

    void EndBoost()
    {
        switch (currentBoost)
        {
            case Boost.Smash:
                EndSmash();
                break;
            case Boost.BulletTime:
                EndBulletTime();
                break;
        }
        currentBoost = Boost.None;
    }

    public void StartSmash()
    {
        Tutorial.DontShow(Tutorial.Type.SmashBoost);

        if (currentBoost != Boost.Smash)
        {
            // Only the first start applies the tripling and the material swap, so repeated pickups
            // don't stack; EndSmash undoes both once.
            _collisionScript.jumpSpeed = 3 * _collisionScript.jumpSpeed;
            Material tempMat = smashSettings.body.material;
            smashSettings.body.material = smashSettings.otherMaterial;
            smashSettings.otherMaterial = tempMat;
        }

        currentBoost = Boost.Smash;
        // Extends from whichever is later; with duration 5, now 10 and an old end of 12, the new
        // end is 17.
        boostEnd = Mathf.Max(Time.time, boostEnd) + smashSettings.duration;

        if (PlayerPrefs.HasKey("SMASHBOOSTEDTODAY"))
            boostEnd = boostEnd + 2;

        smashSettings.manica.SetActive(true);

        _anim.SetBool("Smashing", true);
        GameplayAudio.instance.SmashStart.Play();
    }

    void EndSmash()
    {
        _collisionScript.jumpSpeed = _collisionScript.jumpSpeed / 3;
        Material tempMat = smashSettings.body.material;
        smashSettings.body.material = smashSettings.otherMaterial;
        smashSettings.otherMaterial = tempMat;

        smashSettings.manica.SetActive(false);
        _anim.SetBool("Smashing", false);
        GameplayAudio.instance.SmashEnd.Play();
    }

    public void StartBulletTime()
    {
        // Time.time runs scaled, so the end is multiplied by the intensity; duration 3 at
        // intensity 0.5 ends 1.5 game seconds later, about 3 real seconds.
        boostEnd = Time.time + bulletTimeSettings.duration * bulletTimeSettings.slowDownIntensity;
        Time.timeScale = bulletTimeSettings.slowDownIntensity;
        // Physics steps shrink with the time scale so they stay at 60 per real second.
        Time.fixedDeltaTime = (1f / 60) * bulletTimeSettings.slowDownIntensity;
        currentBoost = Boost.BulletTime;
    }

    public void EndBulletTime()
    {
        Time.timeScale = 1;
        // Restores normal speed and a 0.02 physics step, not the 1/60 base used above.
        Time.fixedDeltaTime = 0.02f;
    }
}
