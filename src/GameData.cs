namespace AcidRain
{
    /// <summary>
    /// The saved progress: Engine copies StaticGameVariables into these fields
    /// before a save and back out of them after a load. Public, with public fields
    /// and a parameterless constructor, so XmlSerializer can write and read it.
    /// </summary>
    public class GameData
    {
        #region Fields

        public int NumOfRescuesTotalSaved;
        public int NumOfFlaresSaved;
        public bool AllMissionsPlayedOnce;

        // Treasures
        public bool TreasureInjuredChildSaved;
        public bool TreasureThroughDarknessSaved;
        public bool TreasureGroupSaveSaved;
        public bool TreasureHandShakeSaved;
        public bool TreasureHeartSaved;
        public bool TreasureMedicalSaved;
        public bool TreasureExcessiveDeathSaved;
        public bool UltimateRewardSaved;

        // Missions
        public bool TutorialCompleteSaved;
        public bool FatherAndSonCompleteSaved;
        public bool CaveEntranceCompleteSaved;
        public bool InjuredChildCompleteSaved;
        public bool CaveDeeperStillCompleteSaved;
        public bool MotherAndScoutsCompleteSaved;
        public bool InjuredManCompleteSaved;
        public bool GroupSaveCompleteSaved;
        public bool CaveDeepEchoesCompleteSaved;
        public bool SpreadOutCompleteSaved;
        public bool MultipleInjuriesCompleteSaved;
        public bool SingleManCompleteSaved;
        public bool CaveThroughDarknessCompleteSaved;

        // End game
        public bool EndCreditsRolledSaved;
        public bool FinalMissionCompleteSaved;

        #endregion
    }
}
