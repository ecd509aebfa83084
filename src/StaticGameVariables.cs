namespace AcidRain
{
    /// <summary>
    /// Static variables used throughout the game are defined here.
    /// </summary>
    public static class StaticGameVariables
    {
        /// <summary>
        /// Stores the total number of people rescued over all playthroughs.
        /// </summary>
        public static int NumOfRescuesTotal = 0;

        /// <summary>
        /// Stores the current number of rescues made in the current mission playthrough.
        /// </summary>
        public static int NumOfRescuesPerMission = 0;

        /// <summary>
        /// Stores the total number of people killed by enemies in the current mission playthrough.
        /// </summary>
        public static int NumOfActorsKilled = 0;

        /// <summary>
        /// Stores the total number of people killed by enemies over all playthroughs.
        /// </summary>
        public static int NumOfActorsKilledTotal = 0;

        /// <summary>
        /// Stores the total number of flares used by the player over all playthroughs.
        /// </summary>
        public static int NumOfFlares = 0;

        /// <summary>
        /// Like the counters above, this is a plain int. In C#'s default unchecked context, going
        /// past int.MaxValue wraps to a negative value rather than throwing.
        /// </summary>
        public static int numOfCellRectCollisions = 0;

        /// <summary>
        /// These are public static fields, so any code can change them at any time. Nothing in this
        /// class resets them during a run.
        /// </summary>
        public static bool BringHeliToThrownFlare = false;
        public static bool HeliToCavePostSurviveKit = false;
        public static bool CaveCollisionOn = false;
        public static bool PlayerHealthReset = false;
        public static bool PlayerAttacked = false;
        public static bool PlayerAttackedVibratorEnemy = false;
        public static bool PlayerAttackedVibratorNestEnemy = false;
        
        public static bool TreesReset = false;


        /// <summary>
        /// Static initializers run once per process, so these flags start false on each launch. Any
        /// stored progress has to be assigned back into them.
        /// </summary>
        public static bool AllMissionsPlayedOnce = false;
        public static bool TutorialComplete = false;
        public static bool TutorialOff = false;
        public static bool FatherAndSonComplete = false;
        public static bool CaveEntranceComplete = false;
        public static bool InjuredChildComplete = false;
        public static bool CaveDeeperStillComplete = false;
        public static bool MotherAndScoutsComplete = false;
        public static bool InjuredManComplete = false;
        public static bool GroupSaveComplete = false;
        public static bool CaveDeepEchoesComplete = false;
        public static bool SpreadOutComplete = false;
        public static bool MultipleInjuriesComplete = false;
        public static bool SingleManComplete = false;
        public static bool CaveThroughDarknessComplete = false;

        /// <summary>
        /// Nothing here links these to the per-mission flags above, so each one must be set by its
        /// own code.
        /// </summary>
        public static bool FinalMissionComplete = false;
        public static bool EndCreditsRolled = false;

        /// <summary>
        /// Stores whether catharsis/celebration is over. Rescues happen automatically when RescueCelebrate is true.
        /// </summary>
        public static bool RescueCelebrate = false;

        /// <summary>
        /// If true, stores whether the Injured child treasure unlock is on/enabled. (ie. that the rescue has been done)
        /// </summary>
        public static bool TreasureInjuredChild = false;

        /// <summary>
        /// If true, stores whether the Cave through darkness treasure unlock is on/enabled. (ie. that the rescue has been done)
        /// </summary>
        public static bool TreasureThroughDarkness = false;
        
        /// <summary>
        /// If true, stores whether the Group Save treasure unlock is on/enabled. (ie. that the rescue has been done)
        /// </summary>
        public static bool TreasureGroupSave = false;

        /// <summary>
        /// If true, stores whether the Hand shake mission treasure unlock is on/enabled. (ie. that the rescue has been done)
        /// </summary>
        public static bool TreasureHandShake = false;

        /// <summary>
        /// If true, stores whether the Heart mission treasure unlock is on/enabled. (ie. that the rescue has been done)
        /// </summary>
        public static bool TreasureHeart = false;

        /// <summary>
        /// If true, stores whether the First aid training treasure unlock is on/enabled. (ie. that the rescue has been done)
        /// </summary>
        public static bool TreasureMedical = false;

        /// <summary>
        /// If true, stores whether the Blankets first mission treasure unlock is on/enabled. (ie. that the rescue has been done)
        /// </summary>
        public static bool TreasureExcessiveDeath = false;

        /// <summary>
        /// If true, stores whether the End credits rolling treasure unlock is on/enabled. (ie. that the rescue has been done)
        /// </summary>
        public static bool UltimateReward = false;

        /// <summary>
        /// With no initializer this still starts false, the default for bool, the same as the
        /// fields set explicitly above.
        /// </summary>
        public static bool HeliPlayerDialog1;
    }
}
