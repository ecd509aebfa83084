using System;
using Microsoft.Xna.Framework;

namespace AcidRain
{
    /// <summary>
    /// One entry of a menu screen: its text and the Selected event raised when the
    /// player picks it. Internal, as PlayerIndexEventArgs is. The menu screen that
    /// holds it reads the text to draw it and calls OnSelectEntry on a select press.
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
        /// Raises Selected for the player who pressed select. An entry nobody listens
        /// to does nothing.
        /// </summary>
        protected internal void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        #endregion
    }
}
