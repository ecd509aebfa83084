#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
#endregion

namespace AcidRain
{
    /// <summary>
    /// A cockroach or spider that an EnemyNest releases in the cave. ActorManager updates and draws
    /// it; the player's flashlight beam tests its collision sphere.
    /// </summary>
    public class EnemyNestEnemy
    {
        #region Fields

        public BoundingSphere CaveEnemyCollisionSphere;
        public bool RemoveDeadCaveEnemy;

        /// <summary>
        /// The walking and wandering sounds. ActorManager and GameplayScreen pause, stop and
        /// dispose them without a null test; no SoundEffect for them is loaded anywhere yet, so
        /// they stay null until issue 7 "People and creatures" creates them.
        /// </summary>
        public SoundEffectInstance bugMovementSndInstance;
        public SoundEffectInstance bugWanderSndInstance;

        #endregion

        #region Initialization

        public EnemyNestEnemy(Game game, ActorManager actorManager, string animeName, Vector2 startPos,
            Vector2 wanderFocusPoint, float wanderDiameter, float timeToWalk, float delayAtWalkStop,
            float delayAfterHurt, float walkVelocity, float headingAdjust)
        {
            // The arguments are not kept yet: issue 7 "People and creatures" gives them their use.
        }

        #endregion

        #region Update and Draw

        public void UpdateEnemy(GameTime gameTime)
        {
            // Does nothing yet: issue 7 "People and creatures".
        }

        /// <summary>
        /// Called inside ActorManager's SpriteBatch Begin/End.
        /// </summary>
        public void DrawEnemy(GameTime gameTime)
        {
            // Draws nothing yet: issue 7 "People and creatures".
        }

        #endregion
    }
}
