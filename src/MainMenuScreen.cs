namespace AcidRain
{
    /// <summary>
    /// The main menu, always added above a BackgroundScreen.
    /// Declared only: its entries come with issue 4, "Menus, screens and saved progress".
    /// </summary>
    class MainMenuScreen : GameScreen
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public MainMenuScreen()
        {
        }
    }
}
