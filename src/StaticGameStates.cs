namespace AcidRain
{
    /// <summary>
    /// The states the whole game shares: which map the player is on and which
    /// mission of the story is running.
    /// </summary>
    public static class StaticGameStates
    {
        /// <summary>
        /// The map the player is on. Intro (the first member, so the value before any
        /// play) is the time before GameplayScreen starts in the tent.
        /// </summary>
        public enum MapState
        {
            Intro,
            TentMap,
            MainMap,
            CaveMap
        }

        /// <summary>
        /// The missions in the order the story plays them (MissionManager moves from
        /// each to the next). Prelude is the first member, so the value before any play.
        /// </summary>
        public enum MissionState
        {
            Prelude,
            OpeningText,
            StartUp,
            FatherAndSon,
            CaveEntrance,
            InjuredChild,
            CaveDeeperStill,
            MotherAndScouts,
            InjuredMan,
            GroupSave,
            CaveDeepEchoes,
            SpreadOut,
            MultipleInjuries,
            SingleMan,
            CaveThroughDarkness,
            FinalMission,
            EndGame
        }

        /// <summary>
        /// The map the player is on now.
        /// </summary>
        public static MapState mapState = MapState.Intro;

        /// <summary>
        /// The mission running now.
        /// </summary>
        public static MissionState missionState = MissionState.Prelude;
    }
}
