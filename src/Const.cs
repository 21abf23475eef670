/// <summary>
/// Holds game-wide constants that other scripts read: physics layer masks, PlayerPrefs keys, glory
/// point award amounts, gameplay tuning numbers and animator parameter hashes. The nested structs
/// only group the names. Every member is const or static, so nothing is instantiated, and each
/// static hash is computed once when its nested type initializes.
/// </summary>
public static class Const
{
    public struct PhysicsLayers
    {
        /// <summary>
        /// These values are bit masks, not layer indices. For example, 1 &lt;&lt; 8 is 256, the
        /// mask for layer 8, so they fit physics query mask parameters and can be combined with |.
        /// </summary>
        public const int UI = 1 << 5;
        public const int Pillar = 1 << 8;
        public const int Projectile = 1 << 9;
    }

    public struct PlayerPrefs
    {
        /// <summary>
        /// These are the key names stored on the device. Renaming one leaves any existing saved
        /// value under the old name unreachable.
        /// </summary>
        public const string CurrentLetterInWord = "CurrentLetterGlory";
        public const string HighScore = "MyHighscore";
        public const string GloryPoints = "GLORYPOINTS";
        public const string AdsRemoved = "PAYTOWIN";
        public const string TwoSecondsOnSmash = "SMASHBOOSTEDTODAY";
        public const string FiveSecondsOnRush = "RUSHFORGLORYBOOSTEDTODAY";
    }

    public struct GloryPointAwards
    {
        /// <summary>
        /// Amounts of glory points to award. For example, PickUpLetter adds WordCollected when a
        /// whole word has been gathered.
        /// </summary>
        public const int StartingGloryPoints = 30;
        public const int WordCollected = 4;
        public const int RushMinigameCompleted = 3;
        public const int ArrowMinigameCompleted = 2;
        public const int SawMinigameCompleted = 3;
        public const int GoldRushMinigameCompleted = 3;
        public const int TousandMetersClimbed = 10;
        public const int AdWatched = 1;
        public const int ZodiacPillarCharged = 3;
    }

    public const float DistanceFromWall = 0.624f;

    public const int PriceOfSmash = 10;

    public struct Facebook
    {
        public const string AppID = "YOUR_FACEBOOK_APP_ID";
    }

    public struct Animator
    {
        /// <summary>
        /// Each hash is computed once, so animator calls pass an int instead of hashing the
        /// parameter name every time. The strings must match the animator's parameter names
        /// exactly.
        /// </summary>
        public static int resetTrigger = UnityEngine.Animator.StringToHash("restart");
        public static int show = UnityEngine.Animator.StringToHash("show");

        public struct InGameUI
        {
            public static int letterParam = UnityEngine.Animator.StringToHash("Current Letter");
            public static int buttonPressed = UnityEngine.Animator.StringToHash("Pressed");
            public static int buttonDisabled = UnityEngine.Animator.StringToHash("Disabled");
        }

        public struct MiddlePillar
        {
            public static int shakeBool = UnityEngine.Animator.StringToHash("Shake");
            public static int retractedBool = UnityEngine.Animator.StringToHash("Retracted");
        }


        public struct Servus
        {
            public static int spikesDeath = UnityEngine.Animator.StringToHash("Spikes Death");
            public static int jumpYSpeed = UnityEngine.Animator.StringToHash("Jump Speed Multi");
            public const int JumpYLayer = 1;
        }

        public struct ServusMenu
        {
            public static int rattleChains = UnityEngine.Animator.StringToHash("Pull Chains");
            public static int breakChains = UnityEngine.Animator.StringToHash("Break Chains");
            public static int flashChains = UnityEngine.Animator.StringToHash("Flash");
        }
    }

    public struct Servus
    {
        public const float JumpYAnimationHeight = 2.367f;
    }
}
