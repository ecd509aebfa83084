using System;

namespace AcidRain
{
    /// <summary>
    /// A popup message with select and cancel prompts; Accepted is raised when the
    /// player accepts it. Internal, as PlayerIndexEventArgs is. ScreenManager.RemoveScreen
    /// knows it by its type name.
    /// Declared only: it shows and answers with issue 4, "Menus, screens and saved progress".
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        #region Events

        /// <summary>
        /// Raised when the player accepts the message. Not raised yet (issue 4).
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor. Keeps nothing yet (issue 4).
        /// </summary>
        public MessageBoxScreen(string message)
        {
        }

        #endregion
    }
}
