namespace AcidRain
{
    /// <summary>
    /// The screen that sits behind the menus.
    /// Declared only: it draws nothing yet; that comes with issue 4, "Menus, screens and saved progress".
    /// </summary>
    class BackgroundScreen : GameScreen
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BackgroundScreen()
        {
        }
    }
}
