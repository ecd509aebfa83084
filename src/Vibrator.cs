#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace AcidRain
{
    /// <summary>
    /// Rumbles the game pad of one player. GameplayScreen creates it with the controlling player's
    /// index, adds it to Game.Components and keeps playerIndex in step with ControllingPlayer;
    /// AcidRain and VolcanoRocks call RumblePad when the player is hurt.
    /// </summary>
    public class Vibrator : GameComponent
    {
        #region Fields

        /// <summary>
        /// The pad that rumbles: (int)PlayerIndex, 0 to 3.
        /// </summary>
        public int playerIndex;

        #endregion

        #region Initialization

        public Vibrator(Game game, int playerIndex)
            : base(game)
        {
            this.playerIndex = playerIndex;
        }

        #endregion

        #region Rumble

        /// <summary>
        /// Rumbles the pad of playerIndex for duration milliseconds with the two motor speeds
        /// (0 to 1).
        /// </summary>
        public void RumblePad(int duration, float leftMotor, float rightMotor)
        {
            // Does nothing yet: issue 5 "The world" makes the pad rumble.
        }

        #endregion
    }
}
