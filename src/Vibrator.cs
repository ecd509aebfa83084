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
    /// <remarks>
    /// The pad is driven through InputGameState.Global, which sums the forces added since its last
    /// Update, sends them to every pad and clears them: while a rumble lasts, this adds its force
    /// every frame before running that Update, and once it is over the pad gets nothing, so it
    /// stops.
    /// </remarks>
    public class Vibrator : GameComponent
    {
        #region Fields

        /// <summary>
        /// The pad that rumbles: (int)PlayerIndex, 0 to 3.
        /// </summary>
        public int playerIndex;

        /// <summary>
        /// Milliseconds of rumble left, and the two motor speeds it runs at.
        /// </summary>
        float rumbleTimeLeft;
        float leftMotor;
        float rightMotor;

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
        /// (0 to 1). A new rumble replaces the one running.
        /// </summary>
        public void RumblePad(int duration, float leftMotor, float rightMotor)
        {
            rumbleTimeLeft = duration;
            this.leftMotor = leftMotor;
            this.rightMotor = rightMotor;
        }

        public override void Update(GameTime gameTime)
        {
            if (rumbleTimeLeft > 0)
            {
                InputGameState.Global.AddForce((PlayerIndex)playerIndex, leftMotor, rightMotor);
                rumbleTimeLeft -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }

            InputGameState.Global.Update((float)gameTime.ElapsedGameTime.TotalSeconds);

            base.Update(gameTime);
        }

        #endregion
    }
}
