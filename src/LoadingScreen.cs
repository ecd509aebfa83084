using Microsoft.Xna.Framework;

namespace AcidRain
{
    /// <summary>
    /// Moves from one set of screens to another: every current screen exits and the
    /// new ones come in for the controlling player.
    /// Declared only: Load does nothing yet; that comes with issue 4, "Menus, screens and saved progress".
    /// </summary>
    class LoadingScreen : GameScreen
    {
        #region Initialization

        /// <summary>
        /// Activates the loading screen. Does nothing yet (issue 4).
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                PlayerIndex? controllingPlayer,
                                params GameScreen[] screensToLoad)
        {
        }

        #endregion
    }
}
