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
    /// The rescue helicopter (draw order 25, hidden until the first phone call ends). It seeks what
    /// seekState names, answers thrown flares, drops the survival kit and lifts people out in its
    /// basket at the pickup zone. GameplayScreen resets its statics at load; MissionManager drives
    /// them.
    /// </summary>
    public class Helicopter : DrawableGameComponent
    {
        #region Types

        /// <summary>
        /// WanderAroundEntity: flying to and around what seekState names. CaughtEntity: over it.
        /// Rescue: hovering with the basket lowered at the pickup zone.
        /// </summary>
        public enum HelicopterState
        {
            WanderAroundEntity,
            CaughtEntity,
            Rescue,
        }

        /// <summary>
        /// How the helicopter keeps over what it has caught. MissionManager sets None with every
        /// new seekState, and the next catch picks Hover (a place) or Circle (a person).
        /// </summary>
        public enum CaughtPattern
        {
            None,
            Hover,
            Circle,
        }

        public enum SeekState
        {
            SeekPlayer,
            SeekActor,
            SeekCave,
            SeekFlyAway,
            SeekFinalRescue,
        }

        /// <summary>
        /// Launch: the helicopter holds a kit. Drop: the kit falls. Landed: it lies in the valley
        /// until a hurt player walks over it. HealthUp: PlayerHealthUpCine plays.
        /// </summary>
        public enum SurvivalKitState
        {
            Launch,
            Drop,
            Landed,
            HealthUp,
        }

        #endregion

        #region Fields

        // Static so that GameplayScreen can reset them at load and MissionManager can set them.
        public static HelicopterState helicopterState;
        public static CaughtPattern caughtPattern;
        public static SeekState seekState;
        public static SurvivalKitState survivalKitState;
        public static bool heliSndFadeOut;

        SpriteBatch spriteBatch;
        ContentManager content;
        AudioManager audioManager;
        Player player;
        ActorManager actorManager;
        GameMessage gameMessage;

        /// <summary>
        /// (int)PlayerIndex of the controlling player; GameplayScreen keeps it in step.
        /// </summary>
        public int playerIndex;

        /// <summary>
        /// The rotor sound, looping while the helicopter is enabled; GameplayScreen pauses it
        /// when it is not null.
        /// </summary>
        public SoundEffectInstance heliSoundInstance;
        SoundEffect heliSound;
        float heliSndVolume = 1f;
        // Beyond this distance from the player the rotor is not heard.
        float heliHearingDistance = 3000f;

        /// <summary>
        /// Plays when the survival kit heals the player; GameplayScreen removes it and its smoke
        /// from Game.Components at unload.
        /// </summary>
        public Cinematics PlayerHealthUpCine;
        AnimatedTexture playerHealthUpTexture;

        /// <summary>
        /// The basket people are lifted out in, in world units: empty while the basket is up and
        /// while it is being let down, so people reach it only once it is down at the pickup zone
        /// (Actor tests it), and kept while it is wound up again with whoever is in it.
        /// </summary>
        public Rectangle basketRect;
        Vector2 basketPos;
        // 0 while the basket is up, 1 once it is down.
        float basketDrop;
        const int basketSize = 120;

        // How closely the helicopter tracks while wandering; MissionManager sets high or medium.
        // While it answers a flare it tracks at heliFlareTracking and then goes back to the
        // Reset value.
        public float heliWanderTrackingValue;
        public float heliWanderTrackingValueReset;
        float heliFlareTracking = 1f;

        // Speeds and distances. These starting values are the ones MissionManager restores after
        // the final mission's escape (BeginFinalMissionRescue) raises them. Within
        // heliChaseDistance of its target the helicopter flies straight at it; farther off it
        // wanders toward it.
        public float heliSpeedMax = 6f;
        public float heliChaseDistance = 350f;
        public float maxSpotSpeed = 7f;
        public float spotChaseDistance = 500f;

        // Radians per frame the helicopter can turn.
        float heliTurnSpeed = 0.2f;
        // It catches what it seeks within heliCaughtDistance and lets go beyond that plus the
        // hysteresis, so it does not flicker between the two states at the edge.
        float heliCaughtDistance = 60f;
        float heliCaughtHysteresis = 100f;
        // Over a person it circles slowly, circleRadius from the centre.
        float circleRadius = 40f;
        float circleAngle;

        /// <summary>
        /// The point on the ground under the helicopter: the spotlight, the basket and the catch
        /// distances are measured from here. The body is drawn above it.
        /// </summary>
        Vector2 heliPos;
        float heliOrientation;
        Vector2 wanderDirection;
        Vector2 bodyOffset = new Vector2(0, -160);
        Vector2 shadowOffset = new Vector2(60, 40);
        float rotorRotation;

        Vector2 spotPos;

        // SeekFlyAway takes the helicopter off the top left of the map.
        Vector2 flyAwayPos = new Vector2(-1500, -1500);

        // The thrown flare: it has landed once its position has stopped changing for
        // flareLandedFrames frames (at the top of a throw straight up it holds for a frame or two).
        bool answeringFlare;
        Vector2 lastFlarePos;
        int flareStillFrames;
        const int flareLandedFrames = 5;
        float flareHoverTimer;
        // An answered flare holds the helicopter this long.
        float flareHoverTime = 4f;

        // A pickup lasts while the player is within pickUpWaitDistance of the basket and then
        // pickUpTime seconds more, counted again from each rescue.
        bool pickUpTimed;
        float pickUpTimer;
        float pickUpTime = 20f;
        float pickUpWaitDistance = 600f;
        int rescuesSeen;

        // The survival kit.
        Vector2 kitPos;
        Vector2 kitDropFrom;
        Vector2 kitDropTo;
        float kitDropTimer;
        float kitDropTime = 1f;
        const int kitSize = 60;

        Texture2D heliTexture;
        Texture2D rotorTexture;
        Texture2D spotTexture;
        Texture2D basketTexture;
        Texture2D kitTexture;
        Texture2D blankTexture;

        // The sizes the sprites are drawn at in world units, whatever the size of their art.
        const float heliSize = 280f;
        const float rotorSize = 320f;
        const float spotSize = 260f;

        #endregion

        #region Initialization

        public Helicopter(Game game, Player player, ActorManager actorManager, int playerIndex)
            : base(game)
        {
            this.player = player;
            this.actorManager = actorManager;
            this.playerIndex = playerIndex;

            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
            content = (ContentManager)game.Services.GetService(typeof(ContentManager));
            audioManager = (AudioManager)game.Services.GetService(typeof(AudioManager));

            // The helicopter flies in from the south-east of the tent.
            heliPos = GameplayScreen.PlayerStartPos + new Vector2(2000, 1200);
            heliOrientation = MathHelper.Pi;
            spotPos = heliPos;
            basketPos = heliPos;
            wanderDirection = new Vector2(-1, 0);
            Terrain.PickUpZoneFlaresOn = false;

            // Like the player's DeathCinematic it exists, hidden, before the helicopter is added
            // to the components, so GameplayScreen can always remove it and its smoke.
            PlayerHealthUpCine = new Cinematics(game);
            PlayerHealthUpCine.DrawOrder = 30;
            game.Components.Add(PlayerHealthUpCine);
            PlayerHealthUpCine.Enabled = PlayerHealthUpCine.Visible = false;

            // The rotor sound is stopped and let go when the helicopter leaves the game, before
            // the screen unloads the sound it plays.
            game.Components.ComponentRemoved += ComponentRemoved;
        }

        protected override void LoadContent()
        {
            heliTexture = content.Load<Texture2D>("Helicopter/Helicopter");
            rotorTexture = content.Load<Texture2D>("Helicopter/HeliRotor");
            spotTexture = content.Load<Texture2D>("Helicopter/SpotLight");
            basketTexture = content.Load<Texture2D>("Helicopter/Basket");
            kitTexture = content.Load<Texture2D>("Helicopter/SurvivalKit");
            blankTexture = content.Load<Texture2D>("MenuGraphics/blank");

            heliSound = content.Load<SoundEffect>("Audio/Helicopter");
            heliSoundInstance = heliSound.CreateInstance();
            heliSoundInstance.IsLooped = true;

            playerHealthUpTexture = new AnimatedTexture(new Vector2(128, 128), 0.0f, 1.0f);
            playerHealthUpTexture.Load(content, "Cinematics/PlayerHealthUp", 40, 20, 256, 256);
            // One scene, no chest, looping, closing itself after about 4 seconds.
            PlayerHealthUpCine.PlayCinematic1(1, false, true, false, playerHealthUpTexture, playerIndex, true);
            playerHealthUpTexture.Play();

            // The message box for SurvivalKitAlready is GameplayScreen's gameMessage, the first
            // GameMessage it adds (before saveGameMessage and missionDisplay).
            foreach (IGameComponent component in Game.Components)
            {
                if (component is GameMessage)
                {
                    gameMessage = (GameMessage)component;
                    break;
                }
            }

            base.LoadContent();
        }

        #endregion

        #region Update

        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            flareStillFrames = player.FlareFirePos == lastFlarePos ? flareStillFrames + 1 : 0;
            lastFlarePos = player.FlareFirePos;

            bool chase;
            Vector2 target = FindTarget(out chase);

            if (helicopterState == HelicopterState.Rescue)
                UpdateRescue(elapsed);
            else
                UpdateFlight(target, chase, elapsed);

            UpdateSpotLight(target);
            UpdateBasket();
            UpdateSurvivalKit(elapsed);
            UpdateSound();

            rotorRotation += 0.5f;

            base.Update(gameTime);
        }

        /// <summary>
        /// What the helicopter flies to: a thrown flare first, then the pickup zone for the final
        /// rescue or with the player on it, then what seekState names. chase is set where it
        /// flies straight there whatever the distance.
        /// </summary>
        private Vector2 FindTarget(out bool chase)
        {
            chase = false;

            if (StaticGameVariables.BringHeliToThrownFlare)
            {
                if (!answeringFlare)
                {
                    answeringFlare = true;
                    heliWanderTrackingValue = heliFlareTracking;
                }
                return player.FlareFirePos;
            }

            if (answeringFlare)
            {
                answeringFlare = false;
                heliWanderTrackingValue = heliWanderTrackingValueReset;
            }

            if (seekState == SeekState.SeekFinalRescue || PlayerAtPickUpZone())
            {
                chase = true;
                return new Vector2(Terrain.PickUpZoneRect.Center.X, Terrain.PickUpZoneRect.Center.Y);
            }

            switch (seekState)
            {
                case SeekState.SeekActor:
                    // The first of the mission's people still out on the map; with everyone in
                    // the cave, its entrance; with no one left, the player.
                    bool anyInCave = false;
                    foreach (Actor actor in actorManager.actorList)
                    {
                        if (actor.actorState == Actor.ActorState.Death || actor.actorState == Actor.ActorState.Rescue)
                            continue;
                        if (actor.InCave)
                            anyInCave = true;
                        else
                            return actor.actorPos;
                    }
                    if (anyInCave)
                        return Terrain.caveOutsidePos;
                    return Player.PlayerPos;
                case SeekState.SeekCave:
                    return Terrain.caveOutsidePos;
                case SeekState.SeekFlyAway:
                    return flyAwayPos;
                default:
                    return Player.PlayerPos;
            }
        }

        private void UpdateFlight(Vector2 target, bool chase, float elapsed)
        {
            float distance = Vector2.Distance(heliPos, target);

            if (helicopterState == HelicopterState.CaughtEntity)
            {
                if (distance > heliCaughtDistance + heliCaughtHysteresis)
                {
                    helicopterState = HelicopterState.WanderAroundEntity;
                    caughtPattern = CaughtPattern.None;
                }
                else
                {
                    KeepOver(target);
                    Caught(target, elapsed);
                    return;
                }
            }

            if (distance < heliCaughtDistance)
            {
                helicopterState = HelicopterState.CaughtEntity;
                flareHoverTimer = 0f;
                return;
            }

            if (chase || distance < heliChaseDistance)
            {
                // Straight at it, slowing as it comes near.
                heliOrientation = TurnToFace(heliPos, target, heliOrientation, heliTurnSpeed);
                Move(Math.Min(heliSpeedMax, distance * 0.05f + 1f));
            }
            else
            {
                // The heading drifts at random and is pulled toward the target as strongly as
                // the tracking value says.
                wanderDirection.X += MathHelper.Lerp(-.25f, .25f, (float)Engine.Random.NextDouble());
                wanderDirection.Y += MathHelper.Lerp(-.25f, .25f, (float)Engine.Random.NextDouble());
                if (wanderDirection != Vector2.Zero)
                    wanderDirection.Normalize();

                heliOrientation = TurnToFace(heliPos, heliPos + wanderDirection, heliOrientation, .1f * heliTurnSpeed);
                heliOrientation = TurnToFace(heliPos, target, heliOrientation, heliWanderTrackingValue * heliTurnSpeed);
                Move(heliSpeedMax);
            }
        }

        private void Move(float speed)
        {
            heliPos += new Vector2((float)Math.Cos(heliOrientation), (float)Math.Sin(heliOrientation)) * speed;
        }

        /// <summary>
        /// Keeps over the target in the caught pattern, picking one on the first frame.
        /// </summary>
        private void KeepOver(Vector2 target)
        {
            if (caughtPattern == CaughtPattern.None)
            {
                bool overPlace = StaticGameVariables.BringHeliToThrownFlare ||
                    seekState == SeekState.SeekCave || seekState == SeekState.SeekFlyAway;
                caughtPattern = overPlace ? CaughtPattern.Hover : CaughtPattern.Circle;
            }

            Vector2 hoverPoint = target;
            if (caughtPattern == CaughtPattern.Circle)
            {
                circleAngle += 0.01f;
                hoverPoint += new Vector2((float)Math.Cos(circleAngle), (float)Math.Sin(circleAngle)) * circleRadius;
            }

            heliOrientation = TurnToFace(heliPos, hoverPoint, heliOrientation, 0.02f);
            heliPos = Vector2.Lerp(heliPos, hoverPoint, 0.05f);
        }

        /// <summary>
        /// What the helicopter does once over a landed flare, the pickup zone or the final pickup.
        /// </summary>
        private void Caught(Vector2 target, float elapsed)
        {
            if (!StaticGameVariables.BringHeliToThrownFlare)
            {
                if (seekState == SeekState.SeekFinalRescue || PlayerAtPickUpZone())
                    StartPickUp(seekState != SeekState.SeekFinalRescue);
                return;
            }

            if (flareStillFrames < flareLandedFrames)
                return;

            // The flare calls for help: a hurt player gets the kit.
            if (flareHoverTimer == 0f && Player.PlayerHealth < Player.PlayerMaxHealth)
            {
                if (survivalKitState == SurvivalKitState.Launch)
                    DropSurvivalKit(target);
                else if (survivalKitState == SurvivalKitState.Landed && gameMessage != null)
                    gameMessage.GameMessageStart(GameMessage.MessageChoice.SurvivalKitAlready, true, 6f);
            }

            flareHoverTimer += elapsed;
            if (flareHoverTimer >= flareHoverTime)
            {
                StaticGameVariables.BringHeliToThrownFlare = false;
                flareHoverTimer = 0f;
                helicopterState = HelicopterState.WanderAroundEntity;
                caughtPattern = CaughtPattern.None;
            }
        }

        #endregion

        #region Pickup Zone

        /// <summary>
        /// The player is on the pickup zone, on the main map, during a mission before the final
        /// one (whose pickup is SeekFinalRescue).
        /// </summary>
        private static bool PlayerAtPickUpZone()
        {
            return StaticGameStates.mapState == StaticGameStates.MapState.MainMap &&
                StaticGameStates.missionState > StaticGameStates.MissionState.StartUp &&
                StaticGameStates.missionState < StaticGameStates.MissionState.FinalMission &&
                Terrain.PickUpZoneRect.Contains((int)Player.PlayerPos.X, (int)Player.PlayerPos.Y);
        }

        /// <summary>
        /// Lowers the basket at the centre of the pickup zone and lights its flares. A timed
        /// pickup answers the player at the zone; the final mission's is not timed and lasts
        /// while seekState stays SeekFinalRescue.
        /// </summary>
        private void StartPickUp(bool timed)
        {
            helicopterState = HelicopterState.Rescue;
            caughtPattern = CaughtPattern.Hover;
            pickUpTimed = timed;
            pickUpTimer = 0f;
            rescuesSeen = StaticGameVariables.NumOfRescuesPerMission;
            basketPos = new Vector2(Terrain.PickUpZoneRect.Center.X, Terrain.PickUpZoneRect.Center.Y);
            Terrain.PickUpZoneFlaresOn = true;
        }

        private void UpdateRescue(float elapsed)
        {
            heliPos = Vector2.Lerp(heliPos, basketPos, 0.05f);
            Terrain.PickUpZoneFlaresOn = true;

            if (!pickUpTimed)
            {
                if (seekState != SeekState.SeekFinalRescue)
                    EndPickUp();
                return;
            }

            pickUpTimer += elapsed;

            if (StaticGameVariables.NumOfRescuesPerMission != rescuesSeen)
            {
                rescuesSeen = StaticGameVariables.NumOfRescuesPerMission;
                pickUpTimer = 0f;
            }

            // The people follow the player, so the basket waits while he is at the zone.
            if (StaticGameStates.mapState == StaticGameStates.MapState.MainMap &&
                Vector2.Distance(Player.PlayerPos, basketPos) < pickUpWaitDistance)
                pickUpTimer = 0f;

            if (pickUpTimer >= pickUpTime)
                EndPickUp();
        }

        private void EndPickUp()
        {
            helicopterState = HelicopterState.WanderAroundEntity;
            caughtPattern = CaughtPattern.None;
            Terrain.PickUpZoneFlaresOn = false;
        }

        /// <summary>
        /// The basket hangs under the helicopter and is let down while it rescues.
        /// </summary>
        private void UpdateBasket()
        {
            bool basketThere;
            if (helicopterState == HelicopterState.Rescue)
            {
                basketDrop = MathHelper.Clamp(basketDrop + 0.01f, 0f, 1f);
                basketThere = basketDrop >= 1f;
            }
            else
            {
                basketDrop = MathHelper.Clamp(basketDrop - 0.01f, 0f, 1f);
                basketPos = heliPos;
                basketThere = basketDrop > 0f;
            }

            if (basketThere)
                basketRect = new Rectangle((int)basketPos.X - basketSize / 2, (int)basketPos.Y - basketSize / 2, basketSize, basketSize);
            else
                basketRect = Rectangle.Empty;
        }

        #endregion

        #region Spotlight, Survival Kit and Sound

        /// <summary>
        /// The spotlight chases the target at maxSpotSpeed while it is within spotChaseDistance
        /// of the helicopter, and otherwise comes back under it.
        /// </summary>
        private void UpdateSpotLight(Vector2 target)
        {
            Vector2 spotTarget = Vector2.Distance(heliPos, target) < spotChaseDistance ? target : heliPos;
            if (helicopterState == HelicopterState.Rescue)
                spotTarget = basketPos;

            Vector2 toSpot = spotTarget - spotPos;
            float distance = toSpot.Length();
            if (distance > maxSpotSpeed)
                spotPos += toSpot / distance * maxSpotSpeed;
            else
                spotPos = spotTarget;
        }

        private void DropSurvivalKit(Vector2 flarePos)
        {
            survivalKitState = SurvivalKitState.Drop;
            kitDropFrom = heliPos;
            kitDropTo = flarePos + new Vector2(Engine.RandomBetween(-60f, 60f), Engine.RandomBetween(40f, 80f));
            kitPos = kitDropFrom;
            kitDropTimer = 0f;

            if (StaticGameVariables.HeliToCavePostSurviveKit)
            {
                caughtPattern = CaughtPattern.None;
                seekState = SeekState.SeekCave;
            }
        }

        private void UpdateSurvivalKit(float elapsed)
        {
            switch (survivalKitState)
            {
                case SurvivalKitState.Drop:
                    kitDropTimer += elapsed;
                    kitPos = Vector2.Lerp(kitDropFrom, kitDropTo, MathHelper.Clamp(kitDropTimer / kitDropTime, 0f, 1f));
                    if (kitDropTimer >= kitDropTime)
                        survivalKitState = SurvivalKitState.Landed;
                    break;
                case SurvivalKitState.Landed:
                    // It waits in the valley until a hurt player picks it up on the main map.
                    Rectangle kitRect = new Rectangle((int)kitPos.X - kitSize / 2, (int)kitPos.Y - kitSize / 2, kitSize, kitSize);
                    if (StaticGameStates.mapState == StaticGameStates.MapState.MainMap &&
                        Player.PlayerHealth < Player.PlayerMaxHealth &&
                        Player.PlayerCollisionRect.Intersects(kitRect))
                    {
                        Player.PlayerHealth = Player.PlayerMaxHealth;
                        StaticGameVariables.PlayerHealthReset = true;
                        audioManager.PlaySound("OpenTreasureSound");
                        PlayerHealthUpCine.Enabled = PlayerHealthUpCine.Visible = true;
                        PlayerHealthUpCine.gameScreenSmoke.Enabled = PlayerHealthUpCine.gameScreenSmoke.Visible = true;
                        survivalKitState = SurvivalKitState.HealthUp;
                    }
                    break;
                case SurvivalKitState.HealthUp:
                    if (PlayerHealthUpCine.cineMaticState == Cinematics.CimematicState.Stop)
                    {
                        PlayerHealthUpCine.cineMaticState = Cinematics.CimematicState.Play;
                        PlayerHealthUpCine.Enabled = PlayerHealthUpCine.Visible = false;
                        PlayerHealthUpCine.gameScreenSmoke.Enabled = PlayerHealthUpCine.gameScreenSmoke.Visible = false;
                        survivalKitState = SurvivalKitState.Launch;
                    }
                    break;
            }
        }

        /// <summary>
        /// The rotor is louder the nearer the helicopter is to the player and fades out while
        /// heliSndFadeOut is set (the celebrations and the ending).
        /// </summary>
        private void UpdateSound()
        {
            if (heliSoundInstance == null)
                return;

            if (heliSndFadeOut)
                heliSndVolume = MathHelper.Clamp(heliSndVolume - 0.01f, 0f, 1f);
            else
                heliSndVolume = MathHelper.Clamp(heliSndVolume + 0.01f, 0f, 1f);

            float distance = Vector2.Distance(heliPos, Player.PlayerPos);
            heliSoundInstance.Volume = heliSndVolume * MathHelper.Clamp(1f - distance / heliHearingDistance, 0f, 1f);
            heliSoundInstance.Pan = MathHelper.Clamp((heliPos.X - Player.PlayerPos.X) / heliHearingDistance, -1f, 1f);

            // GameplayScreen pauses it on pause and in the cave; it comes back with the helicopter.
            if (heliSoundInstance.State == SoundState.Paused)
                heliSoundInstance.Resume();
            else if (heliSoundInstance.State == SoundState.Stopped)
                heliSoundInstance.Play();
        }

        protected override void OnEnabledChanged(object sender, EventArgs args)
        {
            // Stopped (pause, the cave, the credits), the rotor is paused; it comes back in Update.
            if (!Enabled && heliSoundInstance != null && heliSoundInstance.State == SoundState.Playing)
                heliSoundInstance.Pause();

            base.OnEnabledChanged(sender, args);
        }

        private void ComponentRemoved(object sender, GameComponentCollectionEventArgs e)
        {
            if (e.GameComponent != this)
                return;

            Game.Components.ComponentRemoved -= ComponentRemoved;
            if (heliSoundInstance != null)
            {
                heliSoundInstance.Stop();
                heliSoundInstance.Dispose();
                heliSoundInstance = null;
            }
        }

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            // The spotlight lights the ground under everything else the helicopter draws.
            spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.None, ScreenManager.Camera.Transform);
            DrawCentred(spotTexture, spotPos, spotSize, 0f, new Color(255, 255, 200) * 0.5f);
            spriteBatch.End();

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, ScreenManager.Camera.Transform);

            if (survivalKitState == SurvivalKitState.Drop || survivalKitState == SurvivalKitState.Landed)
            {
                // The falling kit is drawn larger, nearer the camera.
                float kitScale = survivalKitState == SurvivalKitState.Drop ? 2f - MathHelper.Clamp(kitDropTimer / kitDropTime, 0f, 1f) : 1f;
                DrawCentred(kitTexture, kitPos, kitSize * kitScale, 0f, Color.White);
            }

            Vector2 bodyPos = heliPos + bodyOffset;

            if (basketDrop > 0f)
            {
                // The rope runs from the body down to the basket.
                Vector2 rope = basketPos - bodyPos;
                spriteBatch.Draw(blankTexture, bodyPos, null, Color.DarkGray * basketDrop,
                    (float)Math.Atan2(rope.Y, rope.X), Vector2.Zero, new Vector2(rope.Length(), 3f), SpriteEffects.None, 0f);
                DrawCentred(basketTexture, basketPos, basketSize, 0f, Color.White * basketDrop);
            }

            DrawCentred(heliTexture, heliPos + shadowOffset, heliSize, heliOrientation, Color.Black * 0.35f);
            DrawCentred(heliTexture, bodyPos, heliSize, heliOrientation, Color.White);
            DrawCentred(rotorTexture, bodyPos, rotorSize, rotorRotation, Color.White * 0.6f);

            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Draws a texture centred on a world position, size world units wide.
        /// </summary>
        private void DrawCentred(Texture2D texture, Vector2 position, float size, float rotation, Color color)
        {
            spriteBatch.Draw(texture, position, null, color, rotation,
                new Vector2(texture.Width / 2f, texture.Height / 2f), size / texture.Width, SpriteEffects.None, 0f);
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Turns currentAngle toward faceThis by at most turnSpeed radians.
        /// </summary>
        private static float TurnToFace(Vector2 position, Vector2 faceThis, float currentAngle, float turnSpeed)
        {
            float desiredAngle = (float)Math.Atan2(faceThis.Y - position.Y, faceThis.X - position.X);
            float difference = MathHelper.WrapAngle(desiredAngle - currentAngle);
            difference = MathHelper.Clamp(difference, -turnSpeed, turnSpeed);
            return MathHelper.WrapAngle(currentAngle + difference);
        }

        #endregion
    }
}
