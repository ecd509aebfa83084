#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace AcidRain
{
    /// <summary>
    /// A roaming creature (the bear of ActorManager.MakeRoamingBear). ActorManager updates and
    /// draws it inside its own camera SpriteBatch; MissionManager moves it and resets its speeds.
    /// 
    /// It wanders at half speed toward points it picks at random within wanderFocusRadius of
    /// wanderFocusPoint, turning at most enemyTurnSpeed radians a frame. The player or a person
    /// on its map who comes within enemyChaseDistance is chased at maxEnemySpeed, with the chase
    /// sound playing, until the quarry is more than giveUpDistance beyond that. A bite hurts and
    /// leaves the bear standing for a moment before it speeds up again to maxEnemySpeedReset. A
    /// cave bear (inCave) lives in the cave: ActorManager moves it only on the cave map, and it
    /// hunts only the player and the people there.
    /// </summary>
    public class Enemy
    {
        #region Types

        enum EnemyState
        {
            Wander,
            Chase,
        }

        #endregion

        #region Fields

        SpriteBatch spriteBatch;
        ActorManager actorManager;

        /// <summary>
        /// A cave enemy lives only in the cave.
        /// </summary>
        public bool inCave;
        /// <summary>
        /// Set by ActorManager to take the enemy out of its list.
        /// </summary>
        public bool RemoveDeadEnemy;

        public Vector2 enemyPos;
        public float enemyChaseDistance;
        /// <summary>
        /// Radians the heading may turn in a 60th of a second.
        /// </summary>
        public float enemyTurnSpeed;
        // Pixels a 60th of a second while chasing. A bite drops the speed to nothing, and it
        // grows back to maxEnemySpeedReset.
        public float maxEnemySpeed;
        public float maxEnemySpeedReset;

        /// <summary>
        /// The chase sound, looping at the bear's pitch. Other code pauses, stops and disposes it
        /// without a null test, so it is created with the bear.
        /// </summary>
        public SoundEffectInstance bearChaseSndInstance;

        string enemyName;
        float enemyScale;
        Vector2 wanderFocusPoint;
        float wanderFocusRadius;
        // A bear that faces forward is drawn unturned; otherwise it turns to its heading.
        bool faceForward;
        float giveUpDistance;
        // Half the side of the bear's body box at scale 1, in quarters: the box is
        // 4 * circleCenter * enemyScale wide.
        float circleCenter;
        Random wanderRandom;

        EnemyState enemyState = EnemyState.Wander;
        // Radians: 0 is right, growing clockwise on the screen.
        float heading;
        Vector2 wanderTarget;

        // The quarry: the player when chaseActor is null.
        Actor chaseActor;

        Rectangle enemyCollisionRect;

        // Seconds between bites, and what a bite costs.
        float biteTimer;
        const float biteDelay = 1f;
        const float playerBiteDamage = 10f;
        const float actorBiteDamage = 5f;

        AnimatedTexture enemyAnime;
        const int enemyFrameSize = 160;

        bool moving;

        #endregion

        #region Initialization

        public Enemy(Game game, ContentManager content, ActorManager actorManager, string enemyName,
            Vector2 startPos, bool inCave, float audioPitch, float enemyScale, Vector2 wanderFocusPoint,
            float wanderFocusRadius, bool faceForward, float speed, float turnSpeed, float chaseDistance,
            float giveUpDistance, float circleCenter, int randomWanderSeed)
        {
            this.actorManager = actorManager;
            this.enemyName = enemyName;
            enemyPos = startPos;
            this.inCave = inCave;
            this.enemyScale = enemyScale;
            this.wanderFocusPoint = wanderFocusPoint;
            this.wanderFocusRadius = wanderFocusRadius;
            this.faceForward = faceForward;
            maxEnemySpeed = speed;
            maxEnemySpeedReset = speed;
            enemyTurnSpeed = turnSpeed;
            enemyChaseDistance = chaseDistance;
            this.giveUpDistance = giveUpDistance;
            this.circleCenter = circleCenter;
            wanderRandom = new Random(randomWanderSeed);

            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));

            enemyAnime = new AnimatedTexture(new Vector2(enemyFrameSize / 2, enemyFrameSize / 2), 0f, enemyScale);
            enemyAnime.Load(content, "Enemy Textures/" + enemyName, 8, 10, enemyFrameSize, enemyFrameSize);

            SoundEffect bearChaseSnd = content.Load<SoundEffect>("Audio/BearChase");
            bearChaseSndInstance = bearChaseSnd.CreateInstance();
            bearChaseSndInstance.IsLooped = true;
            bearChaseSndInstance.Pitch = MathHelper.Clamp(audioPitch, -1f, 1f);

            heading = (float)(wanderRandom.NextDouble() * MathHelper.TwoPi);
            PickWanderTarget();
            UpdateCollisionRect();
        }

        #endregion

        #region Update and Draw

        public void UpdateEnemy(GameTime gameTime)
        {
            if (RemoveDeadEnemy)
                return;

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            float frameStep = elapsed * 60f;
            moving = false;

            biteTimer -= elapsed;

            // Back up to full speed after a bite.
            if (maxEnemySpeed < maxEnemySpeedReset)
                maxEnemySpeed = Math.Min(maxEnemySpeed + 0.02f * frameStep, maxEnemySpeedReset);

            switch (enemyState)
            {
                case EnemyState.Wander:
                    if (FindQuarry())
                    {
                        enemyState = EnemyState.Chase;
                        break;
                    }

                    if (Vector2.Distance(enemyPos, wanderTarget) < 50f)
                        PickWanderTarget();
                    Move(wanderTarget, maxEnemySpeed * 0.5f * frameStep, frameStep);
                    break;

                case EnemyState.Chase:
                    if (!QuarryStillInReach())
                    {
                        chaseActor = null;
                        enemyState = EnemyState.Wander;
                        PickWanderTarget();
                        break;
                    }

                    Move(QuarryPos(), maxEnemySpeed * frameStep, frameStep);
                    Bite();
                    break;
            }

            UpdateCollisionRect();
            UpdateChaseSound();

            if (moving)
                enemyAnime.UpdateFrame(elapsed);
        }

        /// <summary>
        /// Called inside ActorManager's SpriteBatch Begin/End.
        /// </summary>
        public void DrawEnemy(GameTime gameTime)
        {
            // The sheet faces up the screen.
            float rotation = faceForward ? 0f : heading + MathHelper.PiOver2;

            enemyAnime.DrawFrame(spriteBatch, new Vector2(enemyPos.X + 10, enemyPos.Y + 10), new Color(0, 0, 0, 80),
                rotation, enemyScale, SpriteEffects.None, 0f);
            enemyAnime.DrawFrame(spriteBatch, enemyPos, Color.White, rotation, enemyScale,
                SpriteEffects.None, 0f);
        }

        #endregion

        #region Wander and Chase

        void PickWanderTarget()
        {
            double angle = wanderRandom.NextDouble() * MathHelper.TwoPi;
            double distance = wanderRandom.NextDouble() * wanderFocusRadius;
            wanderTarget = new Vector2(wanderFocusPoint.X + (float)(Math.Cos(angle) * distance),
                                       wanderFocusPoint.Y + (float)(Math.Sin(angle) * distance));
        }

        /// <summary>
        /// Turns toward target by at most the turn speed, then walks ahead.
        /// </summary>
        void Move(Vector2 target, float speed, float frameStep)
        {
            Vector2 toTarget = target - enemyPos;
            if (toTarget.LengthSquared() < 1f)
                return;

            float wanted = (float)Math.Atan2(toTarget.Y, toTarget.X);
            float turn = MathHelper.WrapAngle(wanted - heading);
            float maxTurn = enemyTurnSpeed * frameStep;
            heading = MathHelper.WrapAngle(heading + MathHelper.Clamp(turn, -maxTurn, maxTurn));

            if (speed <= 0f)
                return;

            enemyPos += new Vector2((float)Math.Cos(heading), (float)Math.Sin(heading)) * speed;
            moving = true;

            if (Terrain.TotalMapWidth > 0 && Terrain.TotalMapHeight > 0)
            {
                enemyPos.X = MathHelper.Clamp(enemyPos.X, 0f, Terrain.TotalMapWidth);
                enemyPos.Y = MathHelper.Clamp(enemyPos.Y, 0f, Terrain.TotalMapHeight);
            }
        }

        /// <summary>
        /// True while the player stands on the bear's map.
        /// </summary>
        bool PlayerOnMyMap()
        {
            if (inCave)
                return StaticGameStates.mapState == StaticGameStates.MapState.CaveMap;

            return StaticGameStates.mapState == StaticGameStates.MapState.MainMap ||
                   StaticGameStates.mapState == StaticGameStates.MapState.Intro;
        }

        bool ActorIsQuarry(Actor actor)
        {
            return actor.InCave == inCave && actor.drawActor &&
                   actor.actorState != Actor.ActorState.Rescue && actor.actorState != Actor.ActorState.Death;
        }

        /// <summary>
        /// Picks the player when he is within enemyChaseDistance, else the nearest person within it.
        /// </summary>
        bool FindQuarry()
        {
            if (!PlayerOnMyMap())
                return false;

            float nearestDistance = enemyChaseDistance;
            chaseActor = null;

            if (Vector2.Distance(enemyPos, Player.PlayerPos) < enemyChaseDistance)
                return true;

            foreach (Actor actor in actorManager.actorList)
            {
                if (!ActorIsQuarry(actor))
                    continue;

                float distance = Vector2.Distance(enemyPos, actor.actorPos);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    chaseActor = actor;
                }
            }
            return chaseActor != null;
        }

        bool QuarryStillInReach()
        {
            if (!PlayerOnMyMap())
                return false;

            if (chaseActor != null && (!actorManager.actorList.Contains(chaseActor) || !ActorIsQuarry(chaseActor)))
                return false;

            return Vector2.Distance(enemyPos, QuarryPos()) <= enemyChaseDistance + giveUpDistance;
        }

        Vector2 QuarryPos()
        {
            return chaseActor != null ? chaseActor.actorPos : Player.PlayerPos;
        }

        /// <summary>
        /// A bite when the bear's body touches its quarry.
        /// </summary>
        void Bite()
        {
            if (biteTimer > 0f)
                return;

            if (chaseActor != null)
            {
                if (!enemyCollisionRect.Intersects(chaseActor.ActorCollisionRect))
                    return;

                chaseActor.ActorHealth -= actorBiteDamage;
            }
            else
            {
                if (!enemyCollisionRect.Intersects(Player.PlayerCollisionRect))
                    return;

                Player.PlayerHealth -= playerBiteDamage;
                StaticGameVariables.PlayerAttacked = true;
                StaticGameVariables.PlayerAttackedVibratorEnemy = true;
            }

            biteTimer = biteDelay;
            maxEnemySpeed = 0f;
        }

        #endregion

        #region Helpers

        void UpdateCollisionRect()
        {
            int half = (int)(circleCenter * 2f * enemyScale);
            enemyCollisionRect = new Rectangle((int)enemyPos.X - half, (int)enemyPos.Y - half, half * 2, half * 2);
        }

        /// <summary>
        /// The chase sound plays while the bear chases, except while the pickup zone's flares burn
        /// (ActorManager pauses it then).
        /// </summary>
        void UpdateChaseSound()
        {
            if (bearChaseSndInstance.IsDisposed)
                return;

            if (enemyState == EnemyState.Chase && !Terrain.PickUpZoneFlaresOn)
            {
                if (bearChaseSndInstance.State != SoundState.Playing)
                    bearChaseSndInstance.Play();
            }
            else if (bearChaseSndInstance.State == SoundState.Playing)
            {
                bearChaseSndInstance.Pause();
            }
        }

        #endregion
    }
}
