public static class Const
{
    public struct PhysicsLayers
    {
        /// <summary>
        /// Bit masks for layers 5, 8 and 9, for use as layer masks and not as layer indices.
        /// </summary>
        public const int UI = 1 << 5;
        public const int Pillar = 1 << 8;
        public const int Projectile = 1 << 9;
    }

    /// <summary>
    /// These values are the stored PlayerPrefs keys; renaming one loses the saved data under it.
    /// </summary>
    public struct PlayerPrefs
    {
        public const string CurrentLetterInWord = "CurrentLetterGlory";
        public const string HighScore = "MyHighscore";
        public const string GloryPoints = "GLORYPOINTS";
        public const string AdsRemoved = "PAYTOWIN";
        public const string TwoSecondsOnSmash = "SMASHBOOSTEDTODAY";
        public const string FiveSecondsOnRush = "RUSHFORGLORYBOOSTEDTODAY";
    }

    public struct GloryPointAwards
    {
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
        /// Filled with hashes by the static constructor; they are zero before Const is first
        /// touched.
        /// </summary>
        public static int resetTrigger;
        public static int show;

        public struct InGameUI
        {
            public static int letterParam;
            public static int buttonPressed;
            public static int buttonDisabled;
        }

        public struct MiddlePillar
        {
            public static int shakeBool;
            public static int retractedBool;
        }


        public struct Servus
        {
            public static int spikesDeath;
            public static int jumpYSpeed;
            /// <summary>
            /// An Animator layer index, not a hash.
            /// </summary>
            public const int JumpYLayer = 1;
        }

        public struct ServusMenu
        {
            public static int rattleChains;
            public static int breakChains;
            public static int flashChains;
        }
    }

    public struct Servus
    {
        public const float JumpYAnimationHeight = 2.367f;
    }

    public static string StartingConsoleMessage;

    /// <summary>
    /// The hash names must match the Animator parameter names exactly, or the SetBool and
    /// SetTrigger calls hit nothing.
    /// </summary>
    static Const()
    {
        StartingConsoleMessage = "";
        Animator.resetTrigger = UnityEngine.Animator.StringToHash("restart");
        Animator.show = UnityEngine.Animator.StringToHash("show");
        Animator.MiddlePillar.shakeBool = UnityEngine.Animator.StringToHash("Shake");
        Animator.MiddlePillar.retractedBool = UnityEngine.Animator.StringToHash("Retracted");
        Animator.InGameUI.letterParam = UnityEngine.Animator.StringToHash("Current Letter");
        Animator.InGameUI.buttonPressed = UnityEngine.Animator.StringToHash("Pressed");
        Animator.InGameUI.buttonDisabled = UnityEngine.Animator.StringToHash("Disabled");
        Animator.Servus.spikesDeath = UnityEngine.Animator.StringToHash("Spikes Death");
        Animator.Servus.jumpYSpeed = UnityEngine.Animator.StringToHash("Jump Speed Multi");
        Animator.ServusMenu.rattleChains = UnityEngine.Animator.StringToHash("Pull Chains");
        Animator.ServusMenu.breakChains = UnityEngine.Animator.StringToHash("Break Chains");
        Animator.ServusMenu.flashChains = UnityEngine.Animator.StringToHash("Flash");
    }
}
