/*
 * Holds the AudioSource references for gameplay sounds, grouped by environment, player, deaths,
 * pickups, obstacles, smash, menus, rush and post-game, and publishes them through a static
 * reference so other code can reach them as GameplayAudio.instance. The fields are public, so
 * Unity serializes them and they can be assigned in the Inspector. The class plays nothing itself.
 */
using UnityEngine;

public class GameplayAudio : MonoBehaviour
{

    /// <summary>
    /// Set in Awake with no check for an earlier value, so when several GameplayAudio objects wake,
    /// the last one wins. Unlike UniversalAudio, the object is not kept across scene loads.
    /// </summary>
    public static GameplayAudio instance;

    // General Environment
    public AudioSource wallSoundSpread;
    public AudioSource wallSoundCollapse;
    public AudioSource Ambient1;

    // Player
    public AudioSource jumpTakeOff;
    public AudioSource jumpLandLong;
    public AudioSource jumpLandShort;

    // Death Sounds
    public AudioSource DeathSpikes;
    public AudioSource DeathArrow;
    public AudioSource DeathSaw;
    public AudioSource DeathBoulderHitAir;
    public AudioSource DeathBoulderThud;
    public AudioSource DeathWallClose;
    public AudioSource DeathFalloff;

    // Pickups
    public AudioSource PickupCoin;
    public AudioSource PickupKeyPickup;
    public AudioSource PickupKeySpawn;
    public AudioSource PickupLetter;
    public AudioSource PickupLetterCompleteWord;

    // Obstacle Sounds
    public AudioSource ObstaclePillarFalloff;
    public AudioSource ObstacleArrowDraw;
    public AudioSource ObstacleArrowWallImpact;
    public AudioSource ObstacleMiddlePillarProtract;
    public AudioSource ObstacleMiddlePillarRetract;
    public AudioSource ObstacleBoulderWarning;
    public AudioSource ObstacleBoulderFalling;

    // Smash Sounds
    public AudioSource SmashSaw;
    public AudioSource SmashSpikes;
    public AudioSource SmashMiddlePillar;
    public AudioSource SmashBoulder;
    public AudioSource SmashLeap;
    public AudioSource SmashCharge;
    public AudioSource SmashStart;
    public AudioSource SmashEnd;

    // Menus
    public AudioSource rushCountdownTick;
    public AudioSource continueCountdownTick;
    public AudioSource pauseMenuOpen;
    public AudioSource continueMenuOpen;
    public AudioSource gameOverMenuOpen;
    public AudioSource Revive;

    // Rush
    public AudioSource RushSoundtrack;

    // Post-Game
    public AudioSource GloryPoints;
    public AudioSource servusIdle;
    public AudioSource RankUp;


    void Awake()
    {
        // Unity runs Awake before Start, so scene scripts that read instance in Start find it
        // already set.
        instance = this;
    }

}
