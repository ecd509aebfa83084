using Microsoft.Xna.Framework;

namespace AcidRain
{
    /// <summary>
    /// Base class for screens that hold a menu of options under a title and a
    /// subtitle. Internal, as PlayerIndexEventArgs in its OnCancel handler is.
    /// Declared only: the menu itself (entries, selection, select and cancel)
    /// comes with issue 4, "Menus, screens and saved progress".
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        #region Initialization

        /// <summary>
        /// Constructor. Keeps nothing yet (issue 4).
        /// </summary>
        protected MenuScreen(string menuTitle, string menuSubtitle)
        {
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Called when the player selects an entry. Does nothing yet (issue 4).
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
        }

        /// <summary>
        /// Called when the player cancels the menu. Does nothing yet (issue 4).
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
        }

        /// <summary>
        /// Helper overload, so OnCancel can be hooked to a menu entry's Selected event.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        #endregion
    }
}
