namespace AcidRain
{
    /// <summary>
    /// The popup menu GameplayScreen adds when the game is paused. ScreenManager.RemoveScreen
    /// knows it by its type name.
    /// Declared only: its entries come with issue 4, "Menus, screens and saved progress".
    /// </summary>
    class PauseMenuScreen : GameScreen
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PauseMenuScreen()
        {
        }
    }
}
