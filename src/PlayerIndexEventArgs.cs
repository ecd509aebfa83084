/*
 * Event data carrying a controller's PlayerIndex, set once in the constructor and exposed
 * read-only.
 */
using Microsoft.Xna.Framework;
using System;

namespace AcidRain
{
    internal class PlayerIndexEventArgs : EventArgs
    {
        private PlayerIndex playerIndex;
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
    }
}
