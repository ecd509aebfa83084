#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
#endregion

namespace AcidRain
{
    /// <summary>
    /// A roaming creature (the bear of ActorManager.MakeRoamingBear). ActorManager updates and
    /// draws it inside its own camera SpriteBatch; MissionManager moves it and resets its speeds.
    /// </summary>
    public class Enemy
    {
        #region Fields

        /// <summary>
        /// A cave enemy lives only in the cave; leaving the cave flags it for removal.
        /// </summary>
        public bool inCave;
        public bool RemoveDeadEnemy;

        public Vector2 enemyPos;
        public float enemyChaseDistance;
        public float enemyTurnSpeed;
        public float maxEnemySpeed;
        public float maxEnemySpeedReset;

        /// <summary>
        /// The chase sound. Other code pauses, stops and disposes it without a null test. No
        /// SoundEffect for it is loaded anywhere yet, so it stays null until issue 7 "People and
        /// creatures" loads the sound and creates the instance here.
        /// </summary>
        public SoundEffectInstance bearChaseSndInstance;

        #endregion

        #region Initialization

        public Enemy(Game game, ContentManager content, ActorManager actorManager, string enemyName,
            Vector2 startPos, bool inCave, float audioPitch, float enemyScale, Vector2 wanderFocusPoint,
            float wanderFocusRadius, bool faceForward, float speed, float turnSpeed, float chaseDistance,
            float giveUpDistance, float detailCenter, int randomWanderSeed)
        {
            enemyPos = startPos;
            this.inCave = inCave;
            maxEnemySpeed = speed;
            maxEnemySpeedReset = speed;
            enemyTurnSpeed = turnSpeed;
            enemyChaseDistance = chaseDistance;
            // The other arguments are not kept yet: issue 7 "People and creatures" gives them
            // their use.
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
