using System;
using Microsoft.Xna.Framework;

namespace AcidRain
{
    /// <summary>
    /// One entry of a menu screen: its text and the Selected event raised when the
    /// player picks it. Internal, as PlayerIndexEventArgs is.
    /// Declared only: raising Selected comes with issue 4, "Menus, screens and saved progress".
    /// </summary>
    class MenuEntry
    {
        #region Properties

        /// <summary>
        /// The text shown for this entry.
        /// </summary>
        public string Text { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the menu entry is selected.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Selected;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructs a new menu entry with the given text.
        /// </summary>
        public MenuEntry(string text)
        {
            Text = text;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called when the entry is selected. Does nothing yet: raising Selected is issue 4.
        /// </summary>
        protected internal void OnSelectEntry(PlayerIndex playerIndex)
        {
        }

        #endregion
    }
}
