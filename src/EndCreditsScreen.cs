namespace AcidRain
{
    /// <summary>
    /// The end credits GameplayScreen adds when the story ends: after endGameCreditsDelay
    /// the credits for the "Happy" or "Sad" endGameType.
    /// Declared only: the credits come with issue 4, "Menus, screens and saved progress".
    /// </summary>
    class EndCreditsScreen : GameScreen
    {
        /// <summary>
        /// Constructor. Keeps nothing yet (issue 4).
        /// </summary>
        public EndCreditsScreen(float endGameCreditsDelay, string endGameType)
        {
        }
    }
}
