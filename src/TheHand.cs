#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace AcidRain
{
    /// <summary>
    /// A pointing hand (draw order 20) over the person to follow or over the pickup zone.
    /// MissionManager sets handState and HandIsOn and waits for handTrans to fade out.
    /// </summary>
    public class TheHand : DrawableGameComponent
    {
        #region Types

        public enum HandState
        {
            Off,
            PointToActor,
            PointToPickUpZone,
        }

        #endregion

        #region Fields

        public HandState handState;
        /// <summary>
        /// While set the hand fades in; cleared, it fades out.
        /// </summary>
        public bool HandIsOn;
        /// <summary>
        /// The hand's alpha, 0 to 1.
        /// </summary>
        public float handTrans;

        #endregion

        #region Initialization

        public TheHand(Game game, Helicopter helicopter, ActorManager actorManager, float scale)
            : base(game)
        {
            // The arguments are not kept yet: issue 8 "The helicopter and the hand" gives them
            // their use.
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            // Does nothing yet: issue 8 "The helicopter and the hand".
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Draws nothing yet: issue 8 "The helicopter and the hand".
            base.Draw(gameTime);
        }

        #endregion
    }
}
