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
    /// A person to rescue, of one of the twelve actorType strings the ActorManager.Make* methods
    /// pass. ActorManager updates and draws it inside its own camera SpriteBatch, and only while
    /// the player is on the actor's map; MissionManager, HUD, AcidRain and GameplayScreen read and
    /// set its state.
    /// 
    /// A person stands Idle until the player comes within seeDistance, calls out (Follow) and then
    /// walks after him (Following, or CaveFollow in the cave, which GameplayScreen takes through
    /// the cave entrance with the player) until he is more than giveUpDistance beyond seeDistance.
    /// Left behind, it walks to the nearest tree canopy in sight and shelters there
    /// (FoundShelter). It runs from a bear that comes within seeDistance (Evade). The rain and the
    /// bears lower ActorHealth; at zero it dies (Death) and GameplayScreen takes it out of the
    /// list. A follower walks to the helicopter's lowered basket once it is in sight; there it is
    /// rescued (Rescue): counted once, rescueAmount added to the player's health, held at the
    /// basket's centre while the basket rises, then taken out of the list. InjuredChild and
    /// InjuredMan do not walk: MissionManager carries them with the player.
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

        Game game;
        ActorManager actorManager;
        SpriteBatch spriteBatch;
        ContentManager content;

        public ActorState actorState = ActorState.Idle;
        public string actorType;

        public Vector2 actorPos;
        /// <summary>
        /// The way the actor faces, in degrees: 0 is right, 90 is up the screen.
        /// </summary>
        public float actorDegrees = -90f;
        public bool InCave;

        public float ActorHealth;
        public Rectangle ActorCollisionRect;
        /// <summary>
        /// The helicopter basket this actor is held in once rescued.
        /// </summary>
        public Rectangle basketRect;

        public bool drawActor = true;
        public bool removeDeadActor;
        public bool removeRescuedActor;
        public bool rescueThisActor;

        // Read and pulsed by HUD for this actor's ankh and blood splotch.
        public bool actorInDistress;
        public float ankhScale = 1f;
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

        // Full health; HUD pulses the ankh below 7.
        const float actorMaxHealth = 30f;
        // The health bar texture's size in pixels; its source rectangle shrinks with health.
        const int healthBarWidth = 100;
        const int healthBarHeight = 10;
        // One bar texture serves every actor of a game.
        static Texture2D sharedHealthBarTex;

        // Scale 20 is a grown-up and 15 a child: the sprite is drawn at scale / 20.
        float scale;
        float audioPitch;
        float seeDistance;
        float giveUpDistance;
        // Half the width of the actor's body: followers keep a few of these from the player and
        // two of them from each other.
        float circleCenter;
        // Added to the player's health when this actor is rescued.
        int rescueAmount;

        // True for the injured, who are carried and do not walk.
        bool cannotWalk;

        // The frames a person is drawn with: walking plays them, standing holds the first.
        AnimatedTexture actorAnime;
        const int actorFrameSize = 128;

        // The call when the actor starts to follow, played at audioPitch.
        SoundEffect followSnd;

        // The Follow state lasts this long before Following.
        float followTimer;
        const float followCallTime = 1f;

        // The canopy the actor walks to when it is left behind.
        bool seekingShelter;
        Vector2 shelterPos;

        // The bear the actor runs from.
        Enemy evadeEnemy;

        // How long a rescued actor stays in the rising basket before it leaves the list.
        float rescueTimer;
        const float rescueLiftTime = 2f;

        bool moving;

        #endregion

        #region Initialization

        public Actor(Game game, ActorManager actorManager, string actorType, Vector2 startPos, bool inCave,
            float scale, float actorSpeed, float audioPitch, float seeDistance, float giveUpDistance,
            float circleCenter, int rescueAmount)
        {
            this.game = game;
            this.actorManager = actorManager;
            this.actorType = actorType;
            actorPos = startPos;
            InCave = inCave;
            this.scale = scale;
            maxActorSpeed = actorSpeed;
            maxActorSpeedReset = actorSpeed;
            slowedSpeed = actorSpeed / 2f;
            this.audioPitch = audioPitch;
            this.seeDistance = seeDistance;
            this.giveUpDistance = giveUpDistance;
            this.circleCenter = circleCenter;
            this.rescueAmount = rescueAmount;

            cannotWalk = actorType == "InjuredChild" || actorType == "InjuredMan";

            ActorHealth = actorMaxHealth;

            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
            content = (ContentManager)game.Services.GetService(typeof(ContentManager));

            LoadContent();
            UpdateCollisionRect();
            UpdateHealthBar();
        }

        /// <summary>
        /// The actor's animation sheet is named after its type.
        /// </summary>
        void LoadContent()
        {
            actorAnime = new AnimatedTexture(new Vector2(actorFrameSize / 2, actorFrameSize / 2), 0f, scale / 20f);
            actorAnime.Load(content, "Actor Textures/" + actorType, 8, 12, actorFrameSize, actorFrameSize);

            followSnd = content.Load<SoundEffect>("Audio/ActorFollow");

            if (sharedHealthBarTex == null || sharedHealthBarTex.IsDisposed ||
                sharedHealthBarTex.GraphicsDevice != game.GraphicsDevice)
            {
                sharedHealthBarTex = new Texture2D(game.GraphicsDevice, healthBarWidth, healthBarHeight);
                Color[] white = new Color[healthBarWidth * healthBarHeight];
                for (int i = 0; i < white.Length; i++)
                    white[i] = Color.White;
                sharedHealthBarTex.SetData(white);
            }
            healthBarTex = sharedHealthBarTex;
        }

        #endregion

        #region Update and Draw

        public void UpdateActor(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Speeds are in pixels per 60th of a second.
            float frameStep = elapsed * 60f;
            moving = false;

            switch (actorState)
            {
                case ActorState.Death:
                    // Waiting for GameplayScreen to take it out of the list.
                    break;

                case ActorState.Rescue:
                    UpdateRescue(elapsed);
                    break;

                default:
                    if (ActorHealth <= 0f)
                    {
                        Die();
                        break;
                    }

                    if (ReachedBasket())
                    {
                        Rescue();
                        break;
                    }

                    // A hidden actor (carried by the player, or not yet found) stays as it is.
                    if (drawActor)
                        UpdateBehaviour(elapsed, frameStep);
                    break;
            }

            UpdateCollisionRect();
            UpdateHealthBar();

            if (moving)
                actorAnime.UpdateFrame(elapsed);
            else
                actorAnime.Reset();
        }

        /// <summary>
        /// Called inside ActorManager's SpriteBatch Begin/End.
        /// </summary>
        public void DrawActor(GameTime gameTime)
        {
            if (!drawActor || actorState == ActorState.Death)
                return;

            // The sheet faces up the screen; actorDegrees counts anticlockwise from the right.
            float rotation = MathHelper.ToRadians(90f - actorDegrees);

            actorAnime.DrawFrame(spriteBatch, new Vector2(actorPos.X + 8, actorPos.Y + 8), new Color(0, 0, 0, 80),
                rotation, actorAnime.Scale, SpriteEffects.None, 0f);
            actorAnime.DrawFrame(spriteBatch, actorPos, Color.White, rotation, actorAnime.Scale,
                SpriteEffects.None, 0f);
        }

        #endregion

        #region Behaviour

        void UpdateBehaviour(float elapsed, float frameStep)
        {
            float playerDistance = Vector2.Distance(actorPos, Player.PlayerPos);

            // A bear near by comes before everything else.
            Enemy bear = NearestEnemy();
            if (bear != null)
            {
                float bearDistance = Vector2.Distance(actorPos, bear.enemyPos);
                if (actorState != ActorState.Evade && bearDistance < seeDistance)
                {
                    actorState = ActorState.Evade;
                    evadeEnemy = bear;
                    seekingShelter = false;
                }
            }

            if (actorState == ActorState.Evade)
            {
                if (evadeEnemy == null || !actorManager.enemyList.Contains(evadeEnemy) ||
                    Vector2.Distance(actorPos, evadeEnemy.enemyPos) > seeDistance + giveUpDistance)
                {
                    evadeEnemy = null;
                    actorState = ActorState.Idle;
                }
                else
                {
                    if (!cannotWalk)
                    {
                        Vector2 away = actorPos - evadeEnemy.enemyPos;
                        MoveToward(actorPos + away * 1000f, maxActorSpeed * frameStep, 0f);
                    }
                    return;
                }
            }

            if (cannotWalk)
            {
                // The injured lie where they are; under cover they are sheltered.
                actorState = UnderShelter() ? ActorState.FoundShelter : ActorState.Idle;
                return;
            }

            switch (actorState)
            {
                case ActorState.Idle:
                case ActorState.FoundShelter:
                    if (playerDistance < seeDistance)
                    {
                        StartFollowing();
                        break;
                    }

                    if (seekingShelter)
                    {
                        MoveToward(shelterPos, maxActorSpeed * frameStep, 0f);
                        if (Vector2.Distance(actorPos, shelterPos) < 2f || UnderShelter())
                            seekingShelter = false;
                    }

                    actorState = UnderShelter() ? ActorState.FoundShelter : ActorState.Idle;
                    break;

                case ActorState.Follow:
                case ActorState.Following:
                case ActorState.CaveFollow:
                    if (playerDistance > seeDistance + giveUpDistance)
                    {
                        // Left behind: look for cover.
                        actorState = ActorState.Idle;
                        FindShelter();
                        break;
                    }

                    if (actorState == ActorState.Follow)
                    {
                        followTimer += elapsed;
                        if (followTimer >= followCallTime)
                            actorState = ActorState.Following;
                    }
                    if (actorState != ActorState.Follow)
                        actorState = InCave ? ActorState.CaveFollow : ActorState.Following;

                    // A lowered basket in sight draws followers to it; otherwise they keep a
                    // few steps behind the player.
                    Helicopter helicopter = LoweredBasket();
                    Vector2 basketCentre = Vector2.Zero;
                    if (helicopter != null)
                        basketCentre = new Vector2(helicopter.basketRect.Center.X, helicopter.basketRect.Center.Y);

                    if (helicopter != null && Vector2.Distance(actorPos, basketCentre) < seeDistance)
                        MoveToward(basketCentre, maxActorSpeed * frameStep, 0f);
                    else
                        MoveToward(Player.PlayerPos, maxActorSpeed * frameStep, circleCenter * 6f);
                    KeepApart();
                    break;
            }
        }

        void StartFollowing()
        {
            seekingShelter = false;
            followTimer = 0f;
            // In the cave the actor follows at once, so it goes through the entrance with the
            // player.
            actorState = InCave ? ActorState.CaveFollow : ActorState.Follow;
            followSnd.Play(1f, MathHelper.Clamp(audioPitch, -1f, 1f), 0f);
        }

        /// <summary>
        /// Walks toward target at speed, stopping stopDistance short of it.
        /// </summary>
        void MoveToward(Vector2 target, float speed, float stopDistance)
        {
            Vector2 toTarget = target - actorPos;
            float distance = toTarget.Length();
            if (distance <= stopDistance || distance < 0.001f)
                return;

            float step = Math.Min(speed, distance - stopDistance);
            if (step <= 0f)
                return;

            toTarget /= distance;
            actorPos += toTarget * step;
            KeepOnMap();
            actorDegrees = MathHelper.ToDegrees((float)Math.Atan2(-toTarget.Y, toTarget.X));
            moving = true;
        }

        /// <summary>
        /// Keeps the actor inside the world once Terrain has given it its size.
        /// </summary>
        void KeepOnMap()
        {
            if (Terrain.TotalMapWidth > 0 && Terrain.TotalMapHeight > 0)
            {
                actorPos.X = MathHelper.Clamp(actorPos.X, 0f, Terrain.TotalMapWidth);
                actorPos.Y = MathHelper.Clamp(actorPos.Y, 0f, Terrain.TotalMapHeight);
            }
        }

        /// <summary>
        /// Followers step away from each other so they do not stand on one spot.
        /// </summary>
        void KeepApart()
        {
            foreach (Actor other in actorManager.actorList)
            {
                if (other == this || other.InCave != InCave || !other.drawActor)
                    continue;

                Vector2 apart = actorPos - other.actorPos;
                float distance = apart.Length();
                float minDistance = circleCenter * 2f;
                if (distance < minDistance)
                {
                    if (distance < 0.001f)
                        apart = new Vector2(1f, 0f);
                    else
                        apart /= distance;
                    actorPos += apart * (minDistance - distance) * 0.5f;
                }
            }
        }

        /// <summary>
        /// The nearest bear on this actor's map, or null.
        /// </summary>
        Enemy NearestEnemy()
        {
            Enemy nearest = null;
            float nearestDistance = float.MaxValue;
            foreach (Enemy enemy in actorManager.enemyList)
            {
                if (enemy.inCave != InCave || enemy.RemoveDeadEnemy)
                    continue;

                float distance = Vector2.Distance(actorPos, enemy.enemyPos);
                if (distance < nearestDistance)
                {
                    nearest = enemy;
                    nearestDistance = distance;
                }
            }
            return nearest;
        }

        /// <summary>
        /// True under a tree canopy that stops the rain, or in the cabin; the cave is all cover.
        /// </summary>
        bool UnderShelter()
        {
            if (InCave)
                return false;

            if (ActorCollisionRect.Intersects(FrontOfPlayer.cabinCollisionRect))
                return true;

            if (FrontOfPlayer.Trees != null)
            {
                for (int i = 0; i < FrontOfPlayer.Trees.Length; i++)
                {
                    if (FrontOfPlayer.Trees[i].TreeCollision &&
                        FrontOfPlayer.Trees[i].CanopyCollisionRect.Contains(new Point((int)actorPos.X, (int)actorPos.Y)))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the nearest canopy within seeDistance to walk to, if there is one.
        /// </summary>
        void FindShelter()
        {
            seekingShelter = false;
            if (InCave || FrontOfPlayer.Trees == null)
                return;

            float nearestDistance = seeDistance;
            for (int i = 0; i < FrontOfPlayer.Trees.Length; i++)
            {
                if (!FrontOfPlayer.Trees[i].TreeCollision)
                    continue;

                Rectangle canopy = FrontOfPlayer.Trees[i].CanopyCollisionRect;
                Vector2 centre = new Vector2(canopy.Center.X, canopy.Center.Y);
                float distance = Vector2.Distance(actorPos, centre);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    shelterPos = centre;
                    seekingShelter = true;
                }
            }
        }

        #endregion

        #region Death and Rescue

        void Die()
        {
            actorState = ActorState.Death;
            ActorHealth = 0f;
            removeDeadActor = true;
            StaticGameVariables.NumOfActorsKilled++;
            StaticGameVariables.NumOfActorsKilledTotal++;
        }

        /// <summary>
        /// The helicopter whose basket lifts people out, found among the game's components.
        /// </summary>
        Helicopter FindHelicopter()
        {
            foreach (IGameComponent component in game.Components)
            {
                Helicopter helicopter = component as Helicopter;
                if (helicopter != null)
                    return helicopter;
            }
            return null;
        }

        /// <summary>
        /// The helicopter when its basket is lowered at the pickup zone (the zone's flares burn
        /// while it is down), else null. The final mission's rescue belongs to MissionManager,
        /// which waits for the player's choice; a child left at the basket is not rescued after.
        /// </summary>
        Helicopter LoweredBasket()
        {
            if (InCave || !Terrain.PickUpZoneFlaresOn ||
                StaticGameStates.missionState == StaticGameStates.MissionState.FinalMission ||
                StaticGameStates.missionState == StaticGameStates.MissionState.EndGame)
                return null;

            Helicopter helicopter = FindHelicopter();
            if (helicopter == null || helicopter.basketRect.IsEmpty)
                return null;

            return helicopter;
        }

        bool ReachedBasket()
        {
            Helicopter helicopter = LoweredBasket();
            return helicopter != null && ActorCollisionRect.Intersects(helicopter.basketRect);
        }

        void Rescue()
        {
            Helicopter helicopter = FindHelicopter();
            basketRect = helicopter.basketRect;

            actorState = ActorState.Rescue;
            rescueThisActor = true;
            drawActor = true;
            evadeEnemy = null;
            actorPos = new Vector2(basketRect.Center.X, basketRect.Center.Y);

            StaticGameVariables.NumOfRescuesPerMission++;
            StaticGameVariables.NumOfRescuesTotal++;
            StaticGameVariables.RescueCelebrate = true;

            Player.PlayerHealth = MathHelper.Clamp(Player.PlayerHealth + rescueAmount, 1f, Player.PlayerMaxHealth);
        }

        /// <summary>
        /// Held at the basket's centre while it rises, then taken out of the list.
        /// </summary>
        void UpdateRescue(float elapsed)
        {
            Helicopter helicopter = FindHelicopter();
            if (helicopter != null && !helicopter.basketRect.IsEmpty)
                basketRect = helicopter.basketRect;
            actorPos = new Vector2(basketRect.Center.X, basketRect.Center.Y);

            rescueTimer += elapsed;
            if (rescueTimer >= rescueLiftTime)
                removeRescuedActor = true;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The body box: circleCenter either side of actorPos, three times that up and down for a
        /// grown-up and less for a child.
        /// </summary>
        void UpdateCollisionRect()
        {
            int halfWidth = (int)circleCenter;
            int height = (int)(circleCenter * 6f * scale / 20f);
            ActorCollisionRect = new Rectangle((int)actorPos.X - halfWidth, (int)actorPos.Y - height / 2,
                halfWidth * 2, height);
        }

        /// <summary>
        /// The bar shortens with health and turns from green to red.
        /// </summary>
        void UpdateHealthBar()
        {
            float health = MathHelper.Clamp(ActorHealth / actorMaxHealth, 0f, 1f);
            healthBarSourceRect = new Rectangle(0, 0, (int)(healthBarWidth * health), healthBarHeight);
            red = (byte)(255 * (1f - health));
            green = (byte)(255 * health);
            blue = 0;
            alpha = 255;
        }

        #endregion
    }
}
