#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace AcidRain
{
    /// <summary>
    /// A person to rescue, of one of the twelve actorType strings the ActorManager.Make* methods
    /// pass. ActorManager updates and draws it inside its own camera SpriteBatch; MissionManager,
    /// HUD, AcidRain and GameplayScreen read and set its state.
    /// </summary>
    public class Actor
    {
        #region Types

        public enum ActorState
        {
            Idle,
            Follow,
            Following,
            CaveFollow,
            Evade,
            FoundShelter,
            Rescue,
            Death,
        }

        #endregion

        #region Fields

        public ActorState actorState;
        public string actorType;

        public Vector2 actorPos;
        public float actorDegrees;
        public bool InCave;

        public float ActorHealth;
        public Rectangle ActorCollisionRect;
        /// <summary>
        /// The helicopter basket this actor is held in once rescued.
        /// </summary>
        public Rectangle basketRect;

        public bool drawActor;
        public bool removeDeadActor;
        public bool removeRescuedActor;
        public bool rescueThisActor;

        // Read and pulsed by HUD for this actor's ankh and blood splotch.
        public bool actorInDistress;
        public float ankhScale;
        public float bloodSplotchScale;

        // MissionManager slows carried and sheltering people and restores them.
        public float maxActorSpeed;
        public float maxActorSpeedReset;
        public float slowedSpeed;

        // The health bar HUD draws for this actor.
        public Texture2D healthBarTex;
        public Rectangle healthBarSourceRect;
        public byte red;
        public byte green;
        public byte blue;
        public byte alpha;

        #endregion

        #region Initialization

        public Actor(Game game, ActorManager actorManager, string actorType, Vector2 startPos, bool inCave,
            float scale, float actorSpeed, float audioPitch, float seeDistance, float giveUpDistance,
            float circleCenter, int rescueAmount)
        {
            this.actorType = actorType;
            actorPos = startPos;
            InCave = inCave;
            maxActorSpeed = actorSpeed;
            maxActorSpeedReset = actorSpeed;
            // The other arguments are not kept yet: issue 7 "People and creatures" gives them
            // their use.
        }

        #endregion

        #region Update and Draw

        public void UpdateActor(GameTime gameTime)
        {
            // Does nothing yet: issue 7 "People and creatures".
        }

        /// <summary>
        /// Called inside ActorManager's SpriteBatch Begin/End.
        /// </summary>
        public void DrawActor(GameTime gameTime)
        {
            // Draws nothing yet: issue 7 "People and creatures".
        }

        #endregion
    }
}
