#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
#endregion

namespace AcidRain
{
    /// <summary>
    /// The rescue helicopter (draw order 25, hidden until the first phone call ends). It seeks what
    /// seekState names, answers thrown flares, drops the survival kit and lifts people out in its
    /// basket. GameplayScreen resets its statics at load; MissionManager drives them.
    /// </summary>
    public class Helicopter : DrawableGameComponent
    {
        #region Types

        public enum HelicopterState
        {
            WanderAroundEntity,
            CaughtEntity,
            Rescue,
        }

        public enum CaughtPattern
        {
            None,
        }

        public enum SeekState
        {
            SeekPlayer,
            SeekActor,
            SeekCave,
            SeekFlyAway,
            SeekFinalRescue,
        }

        public enum SurvivalKitState
        {
            Launch,
        }

        #endregion

        #region Fields

        // Static so that GameplayScreen can reset them at load and MissionManager can set them.
        public static HelicopterState helicopterState;
        public static CaughtPattern caughtPattern;
        public static SeekState seekState;
        public static SurvivalKitState survivalKitState;
        public static bool heliSndFadeOut;

        /// <summary>
        /// (int)PlayerIndex of the controlling player; GameplayScreen keeps it in step.
        /// </summary>
        public int playerIndex;

        /// <summary>
        /// The rotor sound; GameplayScreen pauses it when it is not null.
        /// </summary>
        public SoundEffectInstance heliSoundInstance;

        /// <summary>
        /// Plays when the survival kit heals the player; GameplayScreen removes it and its smoke
        /// from Game.Components at unload.
        /// </summary>
        public Cinematics PlayerHealthUpCine;

        /// <summary>
        /// The basket people are lifted out in.
        /// </summary>
        public Rectangle basketRect;

        // How closely the helicopter tracks while wandering; MissionManager sets high or medium.
        public float heliWanderTrackingValue;
        public float heliWanderTrackingValueReset;

        // Speeds and distances. These starting values are the ones MissionManager restores after
        // the final mission's escape raises them (MissionManager.cs:1536-1539).
        public float heliSpeedMax = 6f;
        public float heliChaseDistance = 350f;
        public float maxSpotSpeed = 7f;
        public float spotChaseDistance = 500f;

        #endregion

        #region Initialization

        public Helicopter(Game game, Player player, ActorManager actorManager, int playerIndex)
            : base(game)
        {
            this.playerIndex = playerIndex;
            // The player and the actor manager are not kept yet: issue 8 "The helicopter and the
            // hand" gives them their use, and creates PlayerHealthUpCine.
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
