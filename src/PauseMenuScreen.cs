using Microsoft.Xna.Framework;

namespace AcidRain
{
    /// <summary>
    /// The popup menu GameplayScreen adds when the game is paused: Resume, or Quit to
    /// the main menu after a confirmation. Cancel resumes too. ScreenManager.RemoveScreen
    /// knows it by its type name: its removal resumes play.
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {
        #region Initialization

        /// <summary>
        /// Constructor: a popup, so the paused game stays drawn beneath it.
        /// </summary>
        public PauseMenuScreen()
            : base("Paused", " ")
        {
            IsPopup = true;

            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume");
            MenuEntry quitGameMenuEntry = new MenuEntry("Quit to Main Menu");

            // Resuming is leaving this menu: the ScreenManager resumes play as it goes.
            resumeGameMenuEntry.Selected += OnCancel;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Quit asks first: the mission in play is lost.
        /// </summary>
        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            const string message = "Are you sure you want to quit this game?\n" +
                                   "The mission in play will be lost.";

            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(message);

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }


        /// <summary>
        /// The player confirmed: the game and its menus leave, and the loading screen
        /// brings back the main menu over its background.
        /// </summary>
        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
        }

        #endregion

        #region Draw

        /// <summary>
        /// Darkens the paused game beneath, then draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            base.Draw(gameTime);
        }

        #endregion
    }
}
