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
    /// A cockroach or spider that an EnemyNest releases in the cave. ActorManager updates and draws
    /// it only on the cave map.
    /// 
    /// It walks for timeToWalk seconds at walkVelocity pixels a second, its heading wobbling by up
    /// to headingAdjust degrees each tenth of a second, turning back whenever it strays more than
    /// half of wanderDiameter from its focus point; then it stops for delayAtWalkStop seconds and
    /// sets off again. Walking plays bugMovementSndInstance and each stop bugWanderSndInstance,
    /// near the player only. Touching the player bites him, and it bites again no sooner than
    /// delayAfterHurt milliseconds later. The player's flashlight beam burns it: while it is
    /// inside one of the beam's spheres it sets Player.LightBeamBugCollide and stands still, and
    /// after enough light it bursts (ActorManager's blast, explosion and gore particles) and sets
    /// RemoveDeadCaveEnemy.
    /// </summary>
    public class EnemyNestEnemy
    {
        #region Fields

        SpriteBatch spriteBatch;
        ActorManager actorManager;

        public BoundingSphere CaveEnemyCollisionSphere;
        public bool RemoveDeadCaveEnemy;

        /// <summary>
        /// The walking and wandering sounds. ActorManager and GameplayScreen pause, stop and
        /// dispose them without a null test, so they are created with the bug and disposed
        /// together when it dies.
        /// </summary>
        public SoundEffectInstance bugMovementSndInstance;
        public SoundEffectInstance bugWanderSndInstance;

        string animeName;
        Vector2 enemyPos;
        Vector2 wanderFocusPoint;
        float wanderDiameter;
        float timeToWalk;
        float delayAtWalkStop;
        // Seconds (delayAfterHurt is given in milliseconds).
        float delayAfterHurt;
        float walkVelocity;
        float headingAdjust;

        // Radians: 0 is right, growing clockwise on the screen.
        float heading;
        bool walking = true;
        float walkTimer;
        float stopTimer;
        float hurtTimer;

        // Seconds spent in the light, and how many kill it.
        float lightTime;
        const float lightToDie = 1f;
        float lightBlastTimer;
        const float lightBlastDelay = 0.1f;
        bool inLight;

        // The flashlight sprite's width, which sets the beam's length.
        Texture2D lightBeamTex;

        const float bugRadius = 20f;
        const float biteDamage = 2f;
        // Sounds are heard within this distance of the player, louder as he nears.
        const float hearingDistance = 800f;

        AnimatedTexture enemyAnime;
        const int bugFrameSize = 64;

        #endregion

        #region Initialization

        public EnemyNestEnemy(Game game, ActorManager actorManager, string animeName, Vector2 startPos,
            Vector2 wanderFocusPoint, float wanderDiameter, float timeToWalk, float delayAtWalkStop,
            float delayAfterHurt, float walkVelocity, float headingAdjust)
        {
            this.actorManager = actorManager;
            this.animeName = animeName;
            enemyPos = startPos;
            this.wanderFocusPoint = wanderFocusPoint;
            this.wanderDiameter = wanderDiameter;
            this.timeToWalk = timeToWalk;
            this.delayAtWalkStop = delayAtWalkStop;
            this.delayAfterHurt = delayAfterHurt / 1000f;
            this.walkVelocity = walkVelocity;
            this.headingAdjust = headingAdjust;

            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
            ContentManager content = (ContentManager)game.Services.GetService(typeof(ContentManager));

            enemyAnime = new AnimatedTexture(new Vector2(bugFrameSize / 2, bugFrameSize / 2), 0f, 1f);
            enemyAnime.Load(content, "Enemy Textures/" + animeName, 8, 20, bugFrameSize, bugFrameSize);

            lightBeamTex = content.Load<Texture2D>("Background/Cave/CaveLightBeam");

            bugMovementSndInstance = content.Load<SoundEffect>("Audio/BugMovement").CreateInstance();
            bugMovementSndInstance.IsLooped = true;
            bugWanderSndInstance = content.Load<SoundEffect>("Audio/BugWander").CreateInstance();

            heading = Engine.RandomBetween(-MathHelper.Pi, MathHelper.Pi);
            UpdateCollisionSphere();
        }

        #endregion

        #region Update and Draw

        public void UpdateEnemy(GameTime gameTime)
        {
            if (RemoveDeadCaveEnemy)
                return;

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            hurtTimer -= elapsed;

            inLight = InLightBeam();
            if (inLight)
            {
                Burn(elapsed);
                if (RemoveDeadCaveEnemy)
                    return;
            }
            else
            {
                Wander(elapsed);
            }

            UpdateCollisionSphere();
            BitePlayer();
            UpdateSounds();

            if (walking && !inLight)
                enemyAnime.UpdateFrame(elapsed);
        }

        /// <summary>
        /// Called inside ActorManager's SpriteBatch Begin/End.
        /// </summary>
        public void DrawEnemy(GameTime gameTime)
        {
            if (RemoveDeadCaveEnemy)
                return;

            // The sheet faces up the screen. A burning bug glows.
            float rotation = heading + MathHelper.PiOver2;
            Color color = inLight ? Color.OrangeRed : Color.White;

            enemyAnime.DrawFrame(spriteBatch, new Vector2(enemyPos.X + 4, enemyPos.Y + 4), new Color(0, 0, 0, 80),
                rotation, 1f, SpriteEffects.None, 0f);
            enemyAnime.DrawFrame(spriteBatch, enemyPos, color, rotation, 1f, SpriteEffects.None, 0f);
        }

        #endregion

        #region Wander

        void Wander(float elapsed)
        {
            if (walking)
            {
                walkTimer += elapsed;

                // Back toward the focus point once outside the wander circle; otherwise wobble.
                Vector2 toFocus = wanderFocusPoint - enemyPos;
                if (toFocus.Length() > wanderDiameter / 2f)
                {
                    heading = (float)Math.Atan2(toFocus.Y, toFocus.X);
                }
                else
                {
                    heading += MathHelper.ToRadians(Engine.RandomBetween(-headingAdjust, headingAdjust)) * elapsed * 10f;
                }

                enemyPos += new Vector2((float)Math.Cos(heading), (float)Math.Sin(heading)) * walkVelocity * elapsed;

                if (walkTimer >= timeToWalk)
                {
                    walking = false;
                    walkTimer = 0f;
                    stopTimer = 0f;
                    PlayNearPlayer(bugWanderSndInstance);
                }
            }
            else
            {
                stopTimer += elapsed;
                if (stopTimer >= delayAtWalkStop)
                {
                    walking = true;
                    heading = Engine.RandomBetween(-MathHelper.Pi, MathHelper.Pi);
                }
            }
        }

        /// <summary>
        /// A bite when the bug touches the player; it then turns away.
        /// </summary>
        void BitePlayer()
        {
            if (hurtTimer > 0f || StaticGameStates.mapState != StaticGameStates.MapState.CaveMap)
                return;

            Rectangle playerRect = Player.PlayerCollisionRect;
            if (playerRect.IsEmpty)
                return;

            BoundingSphere playerSphere = new BoundingSphere(
                new Vector3(playerRect.Center.X, playerRect.Center.Y, 0f),
                Math.Min(playerRect.Width, playerRect.Height) / 2f);

            if (CaveEnemyCollisionSphere.Intersects(playerSphere))
            {
                Player.PlayerHealth -= biteDamage;
                StaticGameVariables.PlayerAttacked = true;
                StaticGameVariables.PlayerAttackedVibratorNestEnemy = true;
                hurtTimer = delayAfterHurt;
                heading += MathHelper.Pi;
            }
        }

        #endregion

        #region Light

        /// <summary>
        /// The beam's four spheres, laid out along it from the player as PlayerClass lays them out
        /// to clear Player.LightBeamBugCollide; the bug is in the light when it touches one.
        /// </summary>
        bool InLightBeam()
        {
            if (Player.lightBeamScale == 0f)
                return false;

            float originalRaySize = (float)lightBeamTex.Width * Player.lightBeamScale;
            Vector2 direction = new Vector2((float)Math.Sin(-Player.lightBeamOrientation),
                                            (float)Math.Cos(-Player.lightBeamOrientation));
            Vector2 beamStart = Player.PlayerPos;

            BoundingSphere sphere1 = new BoundingSphere(
                new Vector3(beamStart + direction * (originalRaySize + 60f), 0f), originalRaySize / 4f);
            BoundingSphere sphere2 = new BoundingSphere(
                new Vector3(beamStart + direction * (originalRaySize - 80f), 0f), originalRaySize / 7f);
            BoundingSphere sphere3 = new BoundingSphere(
                new Vector3(beamStart + direction * 120f, 0f), originalRaySize / 9f);
            BoundingSphere sphere4 = new BoundingSphere(
                new Vector3(beamStart + direction * 50f, 0f), originalRaySize / 12f);

            return sphere1.Intersects(CaveEnemyCollisionSphere) ||
                   sphere2.Intersects(CaveEnemyCollisionSphere) ||
                   sphere3.Intersects(CaveEnemyCollisionSphere) ||
                   sphere4.Intersects(CaveEnemyCollisionSphere);
        }

        /// <summary>
        /// Held in the light the bug stops, sparks, and bursts once it has had enough.
        /// </summary>
        void Burn(float elapsed)
        {
            Player.LightBeamBugCollide = true;
            lightTime += elapsed;

            lightBlastTimer -= elapsed;
            if (lightBlastTimer <= 0f)
            {
                actorManager.UpdateLightBlastParticles(enemyPos);
                lightBlastTimer = lightBlastDelay;
            }

            if (lightTime >= lightToDie)
                Die();
        }

        void Die()
        {
            switch (animeName)
            {
                case "Cockroach":
                    actorManager.UpdateRoachExplosion(enemyPos);
                    actorManager.UpdateRoachGoreSplash(enemyPos);
                    break;

                case "Spider":
                    actorManager.UpdateSpiderExplosion(enemyPos);
                    actorManager.UpdateSpiderGoreSplash(enemyPos);
                    break;
            }

            if (!bugMovementSndInstance.IsDisposed)
            {
                bugMovementSndInstance.Stop();
                bugMovementSndInstance.Dispose();
            }
            if (!bugWanderSndInstance.IsDisposed)
            {
                bugWanderSndInstance.Stop();
                bugWanderSndInstance.Dispose();
            }

            RemoveDeadCaveEnemy = true;
        }

        #endregion

        #region Helpers

        void UpdateCollisionSphere()
        {
            CaveEnemyCollisionSphere = new BoundingSphere(new Vector3(enemyPos, 0f), bugRadius);
        }

        /// <summary>
        /// The walking sound loops while the bug walks near the player.
        /// </summary>
        void UpdateSounds()
        {
            if (bugMovementSndInstance.IsDisposed)
                return;

            if (walking && !inLight && Vector2.Distance(enemyPos, Player.PlayerPos) < hearingDistance)
            {
                bugMovementSndInstance.Volume = Loudness();
                if (bugMovementSndInstance.State != SoundState.Playing)
                    bugMovementSndInstance.Play();
            }
            else if (bugMovementSndInstance.State == SoundState.Playing)
            {
                bugMovementSndInstance.Pause();
            }
        }

        void PlayNearPlayer(SoundEffectInstance sound)
        {
            if (sound.IsDisposed || Vector2.Distance(enemyPos, Player.PlayerPos) >= hearingDistance)
                return;

            sound.Volume = Loudness();
            sound.Stop();
            sound.Play();
        }

        float Loudness()
        {
            return MathHelper.Clamp(1f - Vector2.Distance(enemyPos, Player.PlayerPos) / hearingDistance, 0f, 1f);
        }

        #endregion
    }
}
