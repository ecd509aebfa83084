#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace AcidRain
{
    /// <summary>
    /// The third part of Player: its fields, constructor, Update and Draw. Player.cs holds
    /// LoadContent and PlayerClass.cs the enums, the statics it shares with them and the helper
    /// methods. GameplayScreen creates the player after it has registered the ContentManager
    /// service, and adding it to Game.Components runs LoadContent at once.
    /// </summary>
    public partial class Player : Microsoft.Xna.Framework.DrawableGameComponent
    {
        #region Fields

        // Position, size and look, shared with the rest of the game.
        public static Vector2 PlayerPos;
        public static Rectangle PlayerRect;
        public static Rectangle PlayerCollisionRect;
        public static Rectangle PlayerRockCollisionRect;
        public static float playerScale;
        public static float playerAlpha;

        /// <summary>
        /// (int)PlayerIndex of the controlling player; GameplayScreen keeps it in step.
        /// </summary>
        public int playerIndex;

        public AnimationState animationState;
        public RescueState rescueState;
        private CaveAnimationState caveAnimationState;

        /// <summary>
        /// Set once the player wakes in the tent; GameplayScreen then fades out the title theme.
        /// </summary>
        public bool TitleThemeFadeOutStartUp;

        /// <summary>
        /// Plays ScreenManager's death sheets; LoadContent sets it up.
        /// </summary>
        public Cinematics DeathCinematic;

        private Vector2 startPlayerPos;
        private float playerScaleReset;
        private float maxPlayerSpeed;
        private float maxPlayerSpeedReset;
        private float playerDegrees;
        private float targetDirectionDegrees;
        private KeyboardState keyboard;

        // References and content
        private ContentManager content;
        private AudioManager audioManager;
        private ScreenManager screenManager;
        private GameMessage gameMessage;
        private ActorManager actorManager;
        private SpriteFont font;
        private Texture2D mapObjectsSheet;
        private Rectangle screenBounds;

        // Sounds
        public Cue FlareBurnCue;
        public Cue lightBeamBurnCue;
        private bool lightBeamStartSnd;

        // Thrown flare
        public GenericParticleClass FlareFire;
        public GenericParticleClass FlareSmoke;
        private bool ThrowFlare;
        private FlareState flareState;
        private Vector2 flarePos;
        private Vector2 flareDirection;
        // Where the thrown flare flies or burns: the helicopter comes to it.
        public Vector2 FlareFirePos;
        private float flareAngle;
        private float flarePower;
        private float flareScale;
        private float flareStepScale;
        private float flareMinScaleHeight;
        private float flareRotation;
        private float flareAlpha;
        private int flareHitY;
        private float flareRunThrowStartTimer;

        // Flashlight beam in the cave
        private Texture2D lightBeam;
        private Vector2 lightBeamOrigin;
        private Vector2 lightBeamPos;
        private Vector2 flashLightPos;
        private BoundingSphere lightBeamCollisionSphere1;
        private BoundingSphere lightBeamCollisionSphere2;
        private BoundingSphere lightBeamCollisionSphere3;
        private BoundingSphere lightBeamCollisionSphere4;

        // Input, read from the devices each frame; the last frame's states tell a press from a hold.
        private GamePadState gamePad;
        private KeyboardState previousKeyboard;
        private GamePadState previousGamePad;
        private Vibrator vibrator;
        private SpriteBatch spriteBatch;

        // Movement this frame; the facing (playerDegrees) stays when the player stops.
        private bool isMoving;
        private bool isRunning;

        // Standing still: the stand pose, now and then one of the idle animations.
        private IdleLoopState idleLoopState;
        private float idleTimer;

        // The attacked animation shown over the movement while StaticGameVariables.PlayerAttacked.
        private bool attackedShown;

        // The last frame's GameplayScreen.BinocularsOn and CellPhoneOn, to see them change.
        private bool binocularsWereOn;
        private bool cellPhoneWasOn;

        // The thrown flare burning on the ground and its own burning sound.
        private float flareBurnTimer;
        private Cue thrownFlareCue;

        // Set once the death animation has ended and the death cinematic shows.
        private bool deathCinematicOn;

        // Each set holds the seven facings in the order Up, UpRight, Right, DownRight, Down,
        // DownLeft, UpLeft; Initialize fills them once LoadContent has made the animations.
        private AnimatedTexture[] runSet, walkSet, standSet;
        private AnimatedTexture[] rescueChildRunSet, rescueChildWalkSet, rescueChildStandSet;
        private AnimatedTexture[] rescueManWalkSet, rescueManStandSet;
        private AnimatedTexture[] attackedStandSet, attackedRunSet, attackedWalkSet;
        private AnimatedTexture[] runFlareSet, standFlareSet;
        private AnimatedTexture[] caveRunSet, caveWalkSet, caveStandSet;
        private AnimatedTexture[] binocSet, binocReverseSet, cellPhoneSet, cellPhoneReverseSet;
        // The animations without facings, one to a set.
        private AnimatedTexture[] sleepSet, deathSet, armsCrossSet, tapFootSet, beckonSet;

        /// <summary>
        /// The keyboard key and pad button that put down the person the player carries; no other
        /// part of the game reads them.
        /// </summary>
        private const Keys DropKey = Keys.E;
        private const Buttons DropButton = Buttons.Y;

        /// <summary>
        /// The pad button that throws a flare the way the player faces (the keyboard throws with
        /// the arrow keys).
        /// </summary>
        private const Buttons ThrowFlareButton = Buttons.X;

        /// <summary>
        /// The key held to run; on the pad a full push of the left stick runs.
        /// </summary>
        private const Keys RunKey = Keys.LeftShift;

        // Speeds per frame: walking, and carrying an adult, who is too heavy to run with.
        private const float WalkSpeed = 3f;
        private const float CarryAdultSpeed = 2f;

        // Stick pushes: below the dead zone the stick rests; at the full push the player runs.
        private const float StickDeadZone = 0.2f;
        private const float StickRunPush = 0.9f;

        // Seconds standing before an idle animation, into a running throw before the flare
        // leaves the hand, and of a thrown flare burning on the ground.
        private const float IdleLoopDelay = 5f;
        private const float FlareRunThrowDelay = 0.3f;
        private const float FlareBurnTime = 10f;

        // The largest flashlight beam, grown by this much a frame while the right stick is pushed.
        private const float LightBeamMaxScale = 1f;
        private const float LightBeamGrowth = 0.1f;

        /// <summary>
        /// The flare stick's place on the map objects sheet.
        /// </summary>
        private static readonly Rectangle FlareSourceRect = new Rectangle(0, 0, 16, 48);

        #endregion

        #region Animations

        // Seven facings each (Up, UpRight, Right, DownRight, Down, DownLeft, UpLeft), created and
        // loaded in Player.cs LoadContent.
        // Player Textures/Run
        private AnimatedTexture playerUpRun;
        private AnimatedTexture playerUpRightRun;
        private AnimatedTexture playerRightRun;
        private AnimatedTexture playerDownRightRun;
        private AnimatedTexture playerDownRun;
        private AnimatedTexture playerDownLeftRun;
        private AnimatedTexture playerUpLeftRun;

        // Player Textures/Walk
        private AnimatedTexture playerUpWalk;
        private AnimatedTexture playerUpRightWalk;
        private AnimatedTexture playerRightWalk;
        private AnimatedTexture playerDownRightWalk;
        private AnimatedTexture playerDownWalk;
        private AnimatedTexture playerDownLeftWalk;
        private AnimatedTexture playerUpLeftWalk;

        // Player Textures/Idle
        private AnimatedTexture standUp;
        private AnimatedTexture standUpRight;
        private AnimatedTexture standRight;
        private AnimatedTexture standDownRight;
        private AnimatedTexture standDown;
        private AnimatedTexture standDownLeft;
        private AnimatedTexture standUpLeft;

        // Player Textures/RescueRun
        private AnimatedTexture rescueChildUpRun;
        private AnimatedTexture rescueChildUpRightRun;
        private AnimatedTexture rescueChildRightRun;
        private AnimatedTexture rescueChildDownRightRun;
        private AnimatedTexture rescueChildDownRun;
        private AnimatedTexture rescueChildDownLeftRun;
        private AnimatedTexture rescueChildUpLeftRun;

        // Player Textures/RescueWalk
        private AnimatedTexture rescueChildUpWalk;
        private AnimatedTexture rescueChildUpRightWalk;
        private AnimatedTexture rescueChildRightWalk;
        private AnimatedTexture rescueChildDownRightWalk;
        private AnimatedTexture rescueChildDownWalk;
        private AnimatedTexture rescueChildDownLeftWalk;
        private AnimatedTexture rescueChildUpLeftWalk;

        // Player Textures/RescueIdle
        private AnimatedTexture rescueChildStandUp;
        private AnimatedTexture rescueChildStandUpRight;
        private AnimatedTexture rescueChildStandRight;
        private AnimatedTexture rescueChildStandDownRight;
        private AnimatedTexture rescueChildStandDown;
        private AnimatedTexture rescueChildStandDownLeft;
        private AnimatedTexture rescueChildStandUpLeft;

        // Player Textures/RescueManWalk
        private AnimatedTexture rescueManUpWalk;
        private AnimatedTexture rescueManUpRightWalk;
        private AnimatedTexture rescueManRightWalk;
        private AnimatedTexture rescueManDownRightWalk;
        private AnimatedTexture rescueManDownWalk;
        private AnimatedTexture rescueManDownLeftWalk;
        private AnimatedTexture rescueManUpLeftWalk;

        // Player Textures/RescueManIdle
        private AnimatedTexture rescueManStandUp;
        private AnimatedTexture rescueManStandUpRight;
        private AnimatedTexture rescueManStandRight;
        private AnimatedTexture rescueManStandDownRight;
        private AnimatedTexture rescueManStandDown;
        private AnimatedTexture rescueManStandDownLeft;
        private AnimatedTexture rescueManStandUpLeft;

        // Player Textures/Attacked/Stand*
        private AnimatedTexture attackedUp;
        private AnimatedTexture attackedUpRight;
        private AnimatedTexture attackedRight;
        private AnimatedTexture attackedDownRight;
        private AnimatedTexture attackedDown;
        private AnimatedTexture attackedDownLeft;
        private AnimatedTexture attackedUpLeft;

        // Player Textures/Attacked/Run*
        private AnimatedTexture attackedRunUp;
        private AnimatedTexture attackedRunUpRight;
        private AnimatedTexture attackedRunRight;
        private AnimatedTexture attackedRunDownRight;
        private AnimatedTexture attackedRunDown;
        private AnimatedTexture attackedRunDownLeft;
        private AnimatedTexture attackedRunUpLeft;

        // Player Textures/Attacked/Walk*
        private AnimatedTexture attackedWalkUp;
        private AnimatedTexture attackedWalkUpRight;
        private AnimatedTexture attackedWalkRight;
        private AnimatedTexture attackedWalkDownRight;
        private AnimatedTexture attackedWalkDown;
        private AnimatedTexture attackedWalkDownLeft;
        private AnimatedTexture attackedWalkUpLeft;

        // Player Textures/RunThrowFlare
        private AnimatedTexture runFlareUp;
        private AnimatedTexture runFlareUpRight;
        private AnimatedTexture runFlareRight;
        private AnimatedTexture runFlareDownRight;
        private AnimatedTexture runFlareDown;
        private AnimatedTexture runFlareDownLeft;
        private AnimatedTexture runFlareUpLeft;

        // Player Textures/StandThrowFlare
        private AnimatedTexture standFlareUp;
        private AnimatedTexture standFlareUpRight;
        private AnimatedTexture standFlareRight;
        private AnimatedTexture standFlareDownRight;
        private AnimatedTexture standFlareDown;
        private AnimatedTexture standFlareDownLeft;
        private AnimatedTexture standFlareUpLeft;

        // Player Textures/CaveRun
        private AnimatedTexture caveRunFlareUp;
        private AnimatedTexture caveRunFlareUpRight;
        private AnimatedTexture caveRunFlareRight;
        private AnimatedTexture caveRunFlareDownRight;
        private AnimatedTexture caveRunFlareDown;
        private AnimatedTexture caveRunFlareDownLeft;
        private AnimatedTexture caveRunFlareUpLeft;

        // Player Textures/CaveWalk
        private AnimatedTexture caveWalkFlareUp;
        private AnimatedTexture caveWalkFlareUpRight;
        private AnimatedTexture caveWalkFlareRight;
        private AnimatedTexture caveWalkFlareDownRight;
        private AnimatedTexture caveWalkFlareDown;
        private AnimatedTexture caveWalkFlareDownLeft;
        private AnimatedTexture caveWalkFlareUpLeft;

        // Player Textures/CaveStand
        private AnimatedTexture caveStandUp;
        private AnimatedTexture caveStandUpRight;
        private AnimatedTexture caveStandRight;
        private AnimatedTexture caveStandDownRight;
        private AnimatedTexture caveStandDown;
        private AnimatedTexture caveStandDownLeft;
        private AnimatedTexture caveStandUpLeft;

        // Player Textures/BinocLook
        private AnimatedTexture binocLookUp;
        private AnimatedTexture binocLookUpRight;
        private AnimatedTexture binocLookRight;
        private AnimatedTexture binocLookDownRight;
        private AnimatedTexture binocLookDown;
        private AnimatedTexture binocLookDownLeft;
        private AnimatedTexture binocLookUpLeft;

        // Player Textures/BinocLook/*Reverse
        private AnimatedTexture binocLookReverseUp;
        private AnimatedTexture binocLookReverseUpRight;
        private AnimatedTexture binocLookReverseRight;
        private AnimatedTexture binocLookReverseDownRight;
        private AnimatedTexture binocLookReverseDown;
        private AnimatedTexture binocLookReverseDownLeft;
        private AnimatedTexture binocLookReverseUpLeft;

        // Player Textures/CellPhone
        private AnimatedTexture cellPhoneUp;
        private AnimatedTexture cellPhoneUpRight;
        private AnimatedTexture cellPhoneRight;
        private AnimatedTexture cellPhoneDownRight;
        private AnimatedTexture cellPhoneDown;
        private AnimatedTexture cellPhoneDownLeft;
        private AnimatedTexture cellPhoneUpLeft;

        // Player Textures/CellPhone/*Reverse
        private AnimatedTexture cellPhoneReverseUp;
        private AnimatedTexture cellPhoneReverseUpRight;
        private AnimatedTexture cellPhoneReverseRight;
        private AnimatedTexture cellPhoneReverseDownRight;
        private AnimatedTexture cellPhoneReverseDown;
        private AnimatedTexture cellPhoneReverseDownLeft;
        private AnimatedTexture cellPhoneReverseUpLeft;

        // Player Textures/Idle loops, Death and Sleeping
        private AnimatedTexture playerIdleArmsCross;
        private AnimatedTexture playerIdleTapFoot;
        private AnimatedTexture playerIdleBeckon;
        private AnimatedTexture playerDeath;
        private AnimatedTexture playerSleep;

        #endregion

        #region Initialization

        public Player(Game game, GameplayScreen gameplayScreen, ScreenManager screenManager, GameMessage gameMessage,
            ActorManager actorManager, Vibrator vibrator, int playerIndex)
            : base(game)
        {
            this.screenManager = screenManager;
            this.gameMessage = gameMessage;
            this.actorManager = actorManager;
            this.vibrator = vibrator;
            this.playerIndex = playerIndex;

            content = (ContentManager)game.Services.GetService(typeof(ContentManager));
            audioManager = (AudioManager)game.Services.GetService(typeof(AudioManager));
            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));

            // A new game starts asleep in the tent at GameplayScreen's start position, unseen
            // until TentMapStartUp fades the player in, and carrying no one (Rescue is the state
            // a drop or a rescue returns to).
            PlayerPos = GameplayScreen.PlayerStartPos;
            startPlayerPos = PlayerPos;
            playerAlpha = 0f;
            animationState = AnimationState.Sleep;
            caveAnimationState = CaveAnimationState.Stand;
            rescueState = RescueState.Rescue;
            // Facing down the screen, as the player lies in the tent.
            playerDegrees = -90f;

            // The statics shared with the rest of the game outlive a game: a new one starts at
            // full health, with the flashlight off and the hand flare lit.
            PlayerHealth = PlayerMaxHealth;
            lightBeamScale = 0f;
            lightBeamOrientation = 0f;
            caveFlareOn = true;
            LightBeamBugCollide = false;

            // Frames are drawn at their own size (180 by 180). GameplayScreen.CheckGameState puts
            // the tent exit PlayerRect.Height - 130 above the tent's bottom edge, which is inside
            // the tent for a frame-sized PlayerRect and outside it at half scale.
            playerScale = 1.0f;
            // The running speed, the same as the helicopter's usual top speed.
            maxPlayerSpeed = 6f;

            // LoadContent sets this cinematic up with ScreenManager's death sheets, so it exists
            // before the player is added to the components. Like MissionManager's cinematics it
            // waits hidden until it is played.
            DeathCinematic = new Cinematics(game);
            DeathCinematic.DrawOrder = 30;
            game.Components.Add(DeathCinematic);
            DeathCinematic.Enabled = DeathCinematic.Visible = false;

            // GameplayScreen removes the player when it unloads; a thrown flare still burning then
            // stops its sound.
            game.Components.ComponentRemoved += ComponentRemoved;
        }

        /// <summary>
        /// Runs LoadContent (Player.cs), then gathers the seven facings of each animation.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            runSet = new AnimatedTexture[] { playerUpRun, playerUpRightRun, playerRightRun, playerDownRightRun, playerDownRun, playerDownLeftRun, playerUpLeftRun };
            walkSet = new AnimatedTexture[] { playerUpWalk, playerUpRightWalk, playerRightWalk, playerDownRightWalk, playerDownWalk, playerDownLeftWalk, playerUpLeftWalk };
            standSet = new AnimatedTexture[] { standUp, standUpRight, standRight, standDownRight, standDown, standDownLeft, standUpLeft };
            rescueChildRunSet = new AnimatedTexture[] { rescueChildUpRun, rescueChildUpRightRun, rescueChildRightRun, rescueChildDownRightRun, rescueChildDownRun, rescueChildDownLeftRun, rescueChildUpLeftRun };
            rescueChildWalkSet = new AnimatedTexture[] { rescueChildUpWalk, rescueChildUpRightWalk, rescueChildRightWalk, rescueChildDownRightWalk, rescueChildDownWalk, rescueChildDownLeftWalk, rescueChildUpLeftWalk };
            rescueChildStandSet = new AnimatedTexture[] { rescueChildStandUp, rescueChildStandUpRight, rescueChildStandRight, rescueChildStandDownRight, rescueChildStandDown, rescueChildStandDownLeft, rescueChildStandUpLeft };
            rescueManWalkSet = new AnimatedTexture[] { rescueManUpWalk, rescueManUpRightWalk, rescueManRightWalk, rescueManDownRightWalk, rescueManDownWalk, rescueManDownLeftWalk, rescueManUpLeftWalk };
            rescueManStandSet = new AnimatedTexture[] { rescueManStandUp, rescueManStandUpRight, rescueManStandRight, rescueManStandDownRight, rescueManStandDown, rescueManStandDownLeft, rescueManStandUpLeft };
            attackedStandSet = new AnimatedTexture[] { attackedUp, attackedUpRight, attackedRight, attackedDownRight, attackedDown, attackedDownLeft, attackedUpLeft };
            attackedRunSet = new AnimatedTexture[] { attackedRunUp, attackedRunUpRight, attackedRunRight, attackedRunDownRight, attackedRunDown, attackedRunDownLeft, attackedRunUpLeft };
            attackedWalkSet = new AnimatedTexture[] { attackedWalkUp, attackedWalkUpRight, attackedWalkRight, attackedWalkDownRight, attackedWalkDown, attackedWalkDownLeft, attackedWalkUpLeft };
            runFlareSet = new AnimatedTexture[] { runFlareUp, runFlareUpRight, runFlareRight, runFlareDownRight, runFlareDown, runFlareDownLeft, runFlareUpLeft };
            standFlareSet = new AnimatedTexture[] { standFlareUp, standFlareUpRight, standFlareRight, standFlareDownRight, standFlareDown, standFlareDownLeft, standFlareUpLeft };
            caveRunSet = new AnimatedTexture[] { caveRunFlareUp, caveRunFlareUpRight, caveRunFlareRight, caveRunFlareDownRight, caveRunFlareDown, caveRunFlareDownLeft, caveRunFlareUpLeft };
            caveWalkSet = new AnimatedTexture[] { caveWalkFlareUp, caveWalkFlareUpRight, caveWalkFlareRight, caveWalkFlareDownRight, caveWalkFlareDown, caveWalkFlareDownLeft, caveWalkFlareUpLeft };
            caveStandSet = new AnimatedTexture[] { caveStandUp, caveStandUpRight, caveStandRight, caveStandDownRight, caveStandDown, caveStandDownLeft, caveStandUpLeft };
            binocSet = new AnimatedTexture[] { binocLookUp, binocLookUpRight, binocLookRight, binocLookDownRight, binocLookDown, binocLookDownLeft, binocLookUpLeft };
            binocReverseSet = new AnimatedTexture[] { binocLookReverseUp, binocLookReverseUpRight, binocLookReverseRight, binocLookReverseDownRight, binocLookReverseDown, binocLookReverseDownLeft, binocLookReverseUpLeft };
            cellPhoneSet = new AnimatedTexture[] { cellPhoneUp, cellPhoneUpRight, cellPhoneRight, cellPhoneDownRight, cellPhoneDown, cellPhoneDownLeft, cellPhoneUpLeft };
            cellPhoneReverseSet = new AnimatedTexture[] { cellPhoneReverseUp, cellPhoneReverseUpRight, cellPhoneReverseRight, cellPhoneReverseDownRight, cellPhoneReverseDown, cellPhoneReverseDownLeft, cellPhoneReverseUpLeft };
            sleepSet = new AnimatedTexture[] { playerSleep };
            deathSet = new AnimatedTexture[] { playerDeath };
            armsCrossSet = new AnimatedTexture[] { playerIdleArmsCross };
            tapFootSet = new AnimatedTexture[] { playerIdleTapFoot };
            beckonSet = new AnimatedTexture[] { playerIdleBeckon };

            UpdateRectangles();
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            bool inCave = StaticGameStates.mapState == StaticGameStates.MapState.CaveMap;

            keyboard = Keyboard.GetState();
            gamePad = GamePad.GetState((PlayerIndex)playerIndex);

            if (animationState != AnimationState.Death && PlayerHealth <= 0f)
            {
                StartDeath();
            }

            // A thrown flare flies and burns on by itself; a new one is thrown below.
            UpdateThrownFlare(elapsed, inCave);

            if (animationState == AnimationState.Death)
            {
                UpdateDeath();
            }
            else
            {
                RumbleWhenAttacked();
                UpdateHeldItems();
                UpdateMovement();
                UpdateDrop();
                if (StaticGameStates.mapState == StaticGameStates.MapState.MainMap)
                {
                    UpdateFlareThrow(elapsed);
                }
                UpdateAttacked();

                if (StaticGameStates.mapState == StaticGameStates.MapState.TentMap)
                {
                    TentMapStartUp();
                }
            }

            UpdateCaveFlare(inCave);
            UpdateLightBeam(inCave);
            LightBeamCaveEnemyCollision();

            if (inCave)
            {
                PlayerCaveScreenBoundry();
            }
            else
            {
                PlayerScreenBoundry();
            }
            UpdateRectangles();

            // While the binoculars are up they hold the camera themselves.
            if (!GameplayScreen.BinocularsOn)
            {
                CameraPlayerAttach();
                if (inCave)
                {
                    CameraCaveScreenBoundry();
                }
                else
                {
                    CameraScreenBoundry();
                }
            }

            Animate(elapsed, inCave);

            previousKeyboard = keyboard;
            previousGamePad = gamePad;

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            bool inCave = StaticGameStates.mapState == StaticGameStates.MapState.CaveMap;

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred,
                SaveStateMode.None, ScreenManager.Camera.Transform);

            // The thrown flare turns along its arc and shrinks to the ground; it belongs to the
            // open map.
            if (!inCave && FlareThrown())
            {
                spriteBatch.Draw(mapObjectsSheet, flarePos, FlareSourceRect, new Color(1f, 1f, 1f, flareAlpha),
                    flareAngle + flareRotation, new Vector2(FlareSourceRect.Width / 2f, FlareSourceRect.Height / 2f),
                    flareScale, SpriteEffects.None, 0f);
            }

            AnimatedTexture[] set = CurrentSet(inCave);
            SpriteEffects effects;
            int facing = Facing(set, out effects);
            // Asleep the player lies there to be seen; awake he fades in (TentMapStartUp).
            float alpha = animationState == AnimationState.Sleep ? 1f : MathHelper.Clamp(playerAlpha, 0f, 1f);
            set[facing].DrawFrame(spriteBatch, PlayerPos, new Color(1f, 1f, 1f, alpha), 0f, playerScale, effects, 0f);

            spriteBatch.End();

            // The flashlight's beam lights what it falls on.
            if (inCave && lightBeamScale > 0f)
            {
                spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred,
                    SaveStateMode.None, ScreenManager.Camera.Transform);
                spriteBatch.Draw(lightBeam, lightBeamPos, null, Color.White, lightBeamOrientation,
                    lightBeamOrigin, lightBeamScale, SpriteEffects.None, 0f);
                spriteBatch.End();
            }

            base.Draw(gameTime);
        }

        /// <summary>
        /// The thrown flare's sound pauses and resumes with the game (GameplayScreen pauses the
        /// game by disabling its components).
        /// </summary>
        protected override void OnEnabledChanged(object sender, EventArgs args)
        {
            if (thrownFlareCue != null)
            {
                if (Enabled && thrownFlareCue.IsPaused)
                {
                    thrownFlareCue.Resume();
                }
                else if (!Enabled && thrownFlareCue.IsPlaying)
                {
                    thrownFlareCue.Pause();
                }
            }
            base.OnEnabledChanged(sender, args);
        }

        private void ComponentRemoved(object sender, GameComponentCollectionEventArgs e)
        {
            if (e.GameComponent == this)
            {
                StopThrownFlareCue();
                Game.Components.ComponentRemoved -= ComponentRemoved;
            }
        }

        #endregion

        #region Movement

        /// <summary>
        /// The left stick, or W/A/S/D on the keyboard, moves the player; a full push of the stick
        /// or RunKey runs. Standing, the facing stays where the last move left it.
        /// </summary>
        private void UpdateMovement()
        {
            bool run = false;
            Vector2 direction = HoldsStill() ? Vector2.Zero : ReadMovement(out run);

            isMoving = direction != Vector2.Zero;
            // An adult is carried at a walk.
            isRunning = isMoving && run && rescueState != RescueState.CarryAdult;

            if (isRunning)
            {
                PlayerSpeedUp();
            }
            else if (rescueState == RescueState.CarryAdult)
            {
                PlayerSlowDown(CarryAdultSpeed);
            }
            else
            {
                PlayerSlowDown(WalkSpeed);
            }

            if (isMoving)
            {
                PlayerPos += direction * maxPlayerSpeed;
                // 0 faces right, 90 up the screen, -90 down, 180 left.
                playerDegrees = MathHelper.ToDegrees((float)Math.Atan2(-direction.Y, direction.X));
                idleLoopState = IdleLoopState.Stand;
                idleTimer = 0f;
            }

            // The throws and the held binoculars and phone keep their animations until they end.
            if (HoldsStill() || animationState == AnimationState.RunThrowFlare)
            {
                return;
            }

            switch (rescueState)
            {
                case RescueState.CarryChild:
                    animationState = !isMoving ? AnimationState.RescueIdle :
                        isRunning ? AnimationState.RescueChildRunning : AnimationState.RescueChildWalking;
                    caveAnimationState = !isMoving ? CaveAnimationState.RescueIdle :
                        isRunning ? CaveAnimationState.RescueChildRunning : CaveAnimationState.RescueChildWalking;
                    break;
                case RescueState.CarryAdult:
                    animationState = isMoving ? AnimationState.RescueManWalking : AnimationState.RescueIdle;
                    caveAnimationState = isMoving ? CaveAnimationState.RescueManWalking : CaveAnimationState.RescueIdle;
                    break;
                default:
                    animationState = !isMoving ? AnimationState.IdleLoop :
                        isRunning ? AnimationState.Running : AnimationState.Walking;
                    caveAnimationState = !isMoving ? CaveAnimationState.Stand :
                        isRunning ? CaveAnimationState.Running : CaveAnimationState.Walking;
                    break;
            }
        }

        /// <summary>
        /// A unit direction in screen terms (down is +Y), or zero; the stick wins over the keys.
        /// </summary>
        private Vector2 ReadMovement(out bool run)
        {
            Vector2 stick = gamePad.ThumbSticks.Left;
            if (stick.Length() > StickDeadZone)
            {
                run = stick.Length() >= StickRunPush;
                stick.Y = -stick.Y;
                stick.Normalize();
                return stick;
            }

            Vector2 direction = Vector2.Zero;
            if (keyboard.IsKeyDown(Keys.W))
                direction.Y -= 1f;
            if (keyboard.IsKeyDown(Keys.S))
                direction.Y += 1f;
            if (keyboard.IsKeyDown(Keys.A))
                direction.X -= 1f;
            if (keyboard.IsKeyDown(Keys.D))
                direction.X += 1f;

            run = keyboard.IsKeyDown(RunKey);
            if (direction != Vector2.Zero)
            {
                direction.Normalize();
            }
            return direction;
        }

        /// <summary>
        /// True while the player stands still for the binoculars, the phone or a standing throw.
        /// </summary>
        private bool HoldsStill()
        {
            return GameplayScreen.BinocularsOn || GameplayScreen.CellPhoneOn ||
                animationState == AnimationState.Binoculars || animationState == AnimationState.BinocularsReverse ||
                animationState == AnimationState.CellPhone || animationState == AnimationState.CellPhoneReverse ||
                animationState == AnimationState.StandThrowFlare;
        }

        private bool Carrying()
        {
            return rescueState == RescueState.CarryChild || rescueState == RescueState.CarryAdult;
        }

        /// <summary>
        /// The sprite's rectangle and the two collision rectangles follow PlayerPos. The body is
        /// 30 wide from the head 45 above the position to the feet 45 below it (the shape of a
        /// carried adult's); the rock rectangle is the feet, which may pass in front of a rock.
        /// </summary>
        private void UpdateRectangles()
        {
            int width = (int)(standUp.frameWidth * playerScale);
            int height = (int)(standUp.frameHeight * playerScale);
            PlayerRect = new Rectangle((int)PlayerPos.X - width / 2, (int)PlayerPos.Y - height / 2, width, height);
            PlayerCollisionRect = new Rectangle((int)PlayerPos.X - 15, (int)PlayerPos.Y - 45, 30, 90);
            PlayerRockCollisionRect = new Rectangle((int)PlayerPos.X - 15, (int)PlayerPos.Y + 25, 30, 20);
        }

        #endregion

        #region Held items, carrying, attacks and death

        /// <summary>
        /// GameplayScreen turns the binoculars on and Dialog the phone; the player raises them
        /// then, and lowers them on BinocReverseStateSet/CellPhoneReverseStateSet or when they
        /// are turned off.
        /// </summary>
        private void UpdateHeldItems()
        {
            bool binocularsOn = GameplayScreen.BinocularsOn;
            bool cellPhoneOn = GameplayScreen.CellPhoneOn;

            if (binocularsOn && !binocularsWereOn)
            {
                Raise(AnimationState.Binoculars);
            }
            else if (!binocularsOn && binocularsWereOn && animationState == AnimationState.Binoculars)
            {
                BinocReverseStateSet();
            }

            if (cellPhoneOn && !cellPhoneWasOn)
            {
                Raise(AnimationState.CellPhone);
            }
            else if (!cellPhoneOn && cellPhoneWasOn && animationState == AnimationState.CellPhone)
            {
                CellPhoneReverseStateSet();
            }

            binocularsWereOn = binocularsOn;
            cellPhoneWasOn = cellPhoneOn;
        }

        private void Raise(AnimationState held)
        {
            // A throw not yet let go is given up; a flare already flying flies on.
            ThrowFlare = false;
            flareRunThrowStartTimer = 0f;
            animationState = held;
        }

        /// <summary>
        /// DropKey or DropButton puts down the person carried; MissionManager places them beside
        /// the player and sets rescueState back to Rescue.
        /// </summary>
        private void UpdateDrop()
        {
            bool dropPressed = (keyboard.IsKeyDown(DropKey) && previousKeyboard.IsKeyUp(DropKey)) ||
                (gamePad.IsButtonDown(DropButton) && previousGamePad.IsButtonUp(DropButton));

            if (dropPressed)
            {
                Drop();
            }
        }

        private void Drop()
        {
            if (rescueState == RescueState.CarryChild)
            {
                rescueState = RescueState.DroppedChild;
            }
            else if (rescueState == RescueState.CarryAdult)
            {
                rescueState = RescueState.DroppedAdult;
            }
        }

        /// <summary>
        /// Rain, rocks and creatures set StaticGameVariables.PlayerAttacked; with nothing in his
        /// hands the player shows the attacked animation of his movement, then the matching reset
        /// clears the flag (Animate).
        /// </summary>
        private void UpdateAttacked()
        {
            if (!StaticGameVariables.PlayerAttacked)
            {
                attackedShown = false;
                return;
            }

            bool free = !Carrying() && (animationState == AnimationState.IdleLoop ||
                animationState == AnimationState.Walking || animationState == AnimationState.Running);
            if (!free)
            {
                // Carrying, throwing or holding something the hurt shows in the health jar only.
                StaticGameVariables.PlayerAttacked = false;
                attackedShown = false;
                return;
            }

            if (!attackedShown)
            {
                attackedShown = true;
                Restart(attackedStandSet);
                Restart(attackedRunSet);
                Restart(attackedWalkSet);
                idleLoopState = IdleLoopState.Stand;
                idleTimer = 0f;
            }
        }

        private void RumbleWhenAttacked()
        {
            if (StaticGameVariables.PlayerAttackedVibratorEnemy)
            {
                vibrator.RumblePad(500, 1f, 1f);
                StaticGameVariables.PlayerAttackedVibratorEnemy = false;
            }
            if (StaticGameVariables.PlayerAttackedVibratorNestEnemy)
            {
                vibrator.RumblePad(300, 0.5f, 0.5f);
                StaticGameVariables.PlayerAttackedVibratorNestEnemy = false;
            }
        }

        /// <summary>
        /// Health gone: the person carried falls (MissionManager throws them further for a dead
        /// player), the death animation plays and then the death cinematic.
        /// </summary>
        private void StartDeath()
        {
            Drop();
            animationState = AnimationState.Death;
            caveAnimationState = CaveAnimationState.Death;
            isMoving = isRunning = false;
            ThrowFlare = false;
            StaticGameVariables.PlayerAttacked = false;
            attackedShown = false;
            deathCinematicOn = false;
            playerDeath.Reset();
            playerDeath.Play();
        }

        /// <summary>
        /// Once the death cinematic's Continue has closed it, the player gets up where he fell
        /// with full health, and the HUD refills its jar (StaticGameVariables.PlayerHealthReset).
        /// </summary>
        private void UpdateDeath()
        {
            // The rain goes on falling on the dead player; the HUD's jar stays empty, not below.
            if (PlayerHealth < 0f)
            {
                PlayerHealth = 0f;
            }

            if (deathCinematicOn && DeathCinematic.cineMaticState == Cinematics.CimematicState.Stop)
            {
                DeathCinematic.cineMaticState = Cinematics.CimematicState.Play;
                DeathCinematic.Enabled = DeathCinematic.Visible = false;
                DeathCinematic.gameScreenSmoke.Enabled = DeathCinematic.gameScreenSmoke.Visible = false;
                deathCinematicOn = false;

                PlayerHealth = PlayerMaxHealth;
                StaticGameVariables.PlayerHealthReset = true;
                animationState = AnimationState.IdleLoop;
                caveAnimationState = CaveAnimationState.Stand;
                idleLoopState = IdleLoopState.Stand;
                idleTimer = 0f;
            }
        }

        private void ShowDeathCinematic()
        {
            playerDeath.Pause();
            deathCinematicOn = true;
            DeathCinematic.Enabled = DeathCinematic.Visible = true;
            DeathCinematic.gameScreenSmoke.Enabled = DeathCinematic.gameScreenSmoke.Visible = true;
        }

        #endregion

        #region Flares and the flashlight

        /// <summary>
        /// On the open map, with empty hands and the last flare out: the arrow keys throw
        /// (FlareMoveThrowKeyboardControls while moving, FlareIdleThrowKeyboardControls standing),
        /// or ThrowFlareButton throws the way the player faces (TargetDirectionCalc). A running
        /// throw lets the flare go FlareRunThrowDelay into the throw, a standing one at its end.
        /// </summary>
        private void UpdateFlareThrow(float elapsed)
        {
            if (!ThrowFlare && !FlareThrown() && !Carrying() && !HoldsStill())
            {
                if (isMoving)
                {
                    FlareMoveThrowKeyboardControls();
                }
                else
                {
                    FlareIdleThrowKeyboardControls();
                }

                if (!ThrowFlare && gamePad.IsButtonDown(ThrowFlareButton) && previousGamePad.IsButtonUp(ThrowFlareButton))
                {
                    TargetDirectionCalc();
                    ThrowFlare = true;
                    animationState = isMoving ? AnimationState.RunThrowFlare : AnimationState.StandThrowFlare;
                }

                if (ThrowFlare)
                {
                    flareState = FlareState.Start;
                    flareRunThrowStartTimer = 0f;
                    flareBurnTimer = 0f;
                    attackedShown = false;
                    StaticGameVariables.PlayerAttacked = false;
                    if (animationState == AnimationState.StandThrowFlare)
                    {
                        // The player turns to throw.
                        playerDegrees = targetDirectionDegrees;
                        Restart(standFlareSet);
                    }
                    else
                    {
                        Restart(runFlareSet);
                    }
                }
            }

            if (ThrowFlare && flareState == FlareState.Start && animationState == AnimationState.RunThrowFlare)
            {
                flareRunThrowStartTimer += elapsed;
                if (flareRunThrowStartTimer >= FlareRunThrowDelay)
                {
                    CheckFlareState();
                }
            }
        }

        /// <summary>
        /// True from the throw until the flare has burnt out.
        /// </summary>
        private bool FlareThrown()
        {
            return flareState == FlareState.Flying || flareState == FlareState.GroundBurn ||
                flareState == FlareState.Extinguish;
        }

        /// <summary>
        /// Flying, the flare keeps on its arc (CheckFlareState); on the ground it burns
        /// FlareBurnTime seconds with its fire, smoke and sound, then goes out and fades. Going
        /// into the cave puts it out.
        /// </summary>
        private void UpdateThrownFlare(float elapsed, bool inCave)
        {
            if (!FlareThrown())
            {
                return;
            }

            if (inCave)
            {
                flareState = FlareState.Stop;
                flareAlpha = 0f;
                StopThrownFlareCue();
                return;
            }

            CheckFlareState();

            if (flareState == FlareState.Flying || flareState == FlareState.GroundBurn)
            {
                if (thrownFlareCue == null)
                {
                    thrownFlareCue = audioManager.GetCue("FlareBurn");
                    thrownFlareCue.Play();
                }
                UpdateFlarefire(FlareFirePos);
                UpdateFlareSmoke(FlareFirePos);
            }

            if (flareState == FlareState.GroundBurn)
            {
                flareBurnTimer += elapsed;
                if (flareBurnTimer >= FlareBurnTime)
                {
                    flareState = FlareState.Extinguish;
                    StopThrownFlareCue();
                }
            }
            else if (flareState == FlareState.Extinguish)
            {
                UpdateFlareSmoke(FlareFirePos);
            }
        }

        private void StopThrownFlareCue()
        {
            if (thrownFlareCue != null)
            {
                thrownFlareCue.Stop(AudioStopOptions.Immediate);
                thrownFlareCue.Dispose();
                thrownFlareCue = null;
            }
        }

        /// <summary>
        /// The flare in the player's hand burns while his hands are free of a person; in the cave
        /// its FlareBurnCue follows it (GameplayScreen starts it on entry, MissionManager stops it
        /// while someone is carried and restarts it on the drop).
        /// </summary>
        private void UpdateCaveFlare(bool inCave)
        {
            caveFlareOn = !Carrying() && animationState != AnimationState.Death;

            if (!inCave)
            {
                return;
            }

            if (caveFlareOn && FlareBurnCue == null)
            {
                FlareBurnCue = audioManager.GetCue("FlareBurn");
                FlareBurnCue.Play();
            }
            else if (!caveFlareOn && FlareBurnCue != null)
            {
                FlareBurnCue.Stop(AudioStopOptions.Immediate);
                FlareBurnCue.Dispose();
                FlareBurnCue = null;
            }
        }

        /// <summary>
        /// In the cave the right stick (or the arrow keys, which throw flares only on the open
        /// map) points the flashlight: the beam grows from the player to LightBeamMaxScale and
        /// goes out when let go. Orientation 0 points down the screen, as the beam sprite hangs
        /// from its origin.
        /// </summary>
        private void UpdateLightBeam(bool inCave)
        {
            Vector2 aim = gamePad.ThumbSticks.Right;
            if (aim.Length() <= StickDeadZone)
            {
                aim = Vector2.Zero;
                if (keyboard.IsKeyDown(Keys.Up))
                    aim.Y += 1f;
                if (keyboard.IsKeyDown(Keys.Down))
                    aim.Y -= 1f;
                if (keyboard.IsKeyDown(Keys.Left))
                    aim.X -= 1f;
                if (keyboard.IsKeyDown(Keys.Right))
                    aim.X += 1f;
            }

            flashLightPos = PlayerPos;
            lightBeamPos = flashLightPos;

            if (inCave && animationState != AnimationState.Death && aim.Length() > StickDeadZone)
            {
                // The stick's up is the screen's -Y; the beam's direction is (-sin, cos) of its
                // orientation.
                lightBeamOrientation = (float)Math.Atan2(-aim.X, -aim.Y);
                lightBeamScale = MathHelper.Clamp(lightBeamScale + LightBeamGrowth, 0f, LightBeamMaxScale);
            }
            else
            {
                lightBeamScale = 0f;
            }
        }

        #endregion

        #region Animation

        /// <summary>
        /// Moves the shown animation on and ends the ones that play once: the held items hold
        /// their last frame until lowered, the lowering, throws and attacks reset, the death
        /// brings the cinematic, and an idle animation goes back to the stand.
        /// </summary>
        private void Animate(float elapsed, bool inCave)
        {
            if (animationState == AnimationState.IdleLoop && !attackedShown && !inCave)
            {
                if (idleLoopState == IdleLoopState.Stand)
                {
                    idleTimer += elapsed;
                    if (idleTimer >= IdleLoopDelay)
                    {
                        idleLoopState = (IdleLoopState)Engine.Random.Next(1, 4);
                        Restart(IdleSet());
                    }
                }
            }

            AnimatedTexture[] set = CurrentSet(inCave);
            foreach (AnimatedTexture animation in set)
            {
                animation.UpdateFrame(elapsed);
            }

            if (set[0].FrameCountDown > 1)
            {
                return;
            }

            if (set == binocSet || set == cellPhoneSet)
            {
                foreach (AnimatedTexture animation in set)
                {
                    animation.Pause();
                }
            }
            else if (set == binocReverseSet)
            {
                BinocularsReset();
            }
            else if (set == cellPhoneReverseSet)
            {
                CellPhoneReset();
            }
            else if (set == standFlareSet)
            {
                StandThrowFlareReset();
                CheckFlareState();
            }
            else if (set == runFlareSet)
            {
                RunThrowFlareReset();
            }
            else if (set == attackedRunSet || set == attackedWalkSet || set == attackedStandSet)
            {
                if (set == attackedRunSet)
                {
                    AttackedRunReset();
                }
                else if (set == attackedWalkSet)
                {
                    AttackedWalkReset();
                }
                else
                {
                    AttackedStandReset();
                }
                StaticGameVariables.PlayerAttacked = false;
                attackedShown = false;
            }
            else if (set == deathSet)
            {
                if (!deathCinematicOn)
                {
                    ShowDeathCinematic();
                }
            }
            else if (animationState == AnimationState.IdleLoop && idleLoopState != IdleLoopState.Stand)
            {
                idleLoopState = IdleLoopState.Stand;
                idleTimer = 0f;
            }
        }

        /// <summary>
        /// The animation set of the current state: the cave's own sets underground, the
        /// attacked ones over plain movement.
        /// </summary>
        private AnimatedTexture[] CurrentSet(bool inCave)
        {
            switch (animationState)
            {
                case AnimationState.Death:
                    return deathSet;
                case AnimationState.Sleep:
                    return sleepSet;
                case AnimationState.Binoculars:
                    return binocSet;
                case AnimationState.BinocularsReverse:
                    return binocReverseSet;
                case AnimationState.CellPhone:
                    return cellPhoneSet;
                case AnimationState.CellPhoneReverse:
                    return cellPhoneReverseSet;
                case AnimationState.StandThrowFlare:
                    return standFlareSet;
                case AnimationState.RunThrowFlare:
                    return runFlareSet;
            }

            if (attackedShown)
            {
                if (animationState == AnimationState.Running)
                    return attackedRunSet;
                if (animationState == AnimationState.Walking)
                    return attackedWalkSet;
                return attackedStandSet;
            }

            if (inCave)
            {
                switch (caveAnimationState)
                {
                    case CaveAnimationState.Running:
                        return caveRunSet;
                    case CaveAnimationState.Walking:
                        return caveWalkSet;
                    case CaveAnimationState.RescueChildRunning:
                        return rescueChildRunSet;
                    case CaveAnimationState.RescueChildWalking:
                        return rescueChildWalkSet;
                    case CaveAnimationState.RescueManWalking:
                        return rescueManWalkSet;
                    case CaveAnimationState.RescueIdle:
                        return rescueState == RescueState.CarryAdult ? rescueManStandSet : rescueChildStandSet;
                    default:
                        return caveStandSet;
                }
            }

            switch (animationState)
            {
                case AnimationState.Running:
                    return runSet;
                case AnimationState.Walking:
                    return walkSet;
                case AnimationState.RescueChildRunning:
                    return rescueChildRunSet;
                case AnimationState.RescueChildWalking:
                    return rescueChildWalkSet;
                case AnimationState.RescueManWalking:
                    return rescueManWalkSet;
                case AnimationState.RescueIdle:
                    return rescueState == RescueState.CarryAdult ? rescueManStandSet : rescueChildStandSet;
                default:
                    return IdleSet();
            }
        }

        private AnimatedTexture[] IdleSet()
        {
            switch (idleLoopState)
            {
                case IdleLoopState.ArmsCross:
                    return armsCrossSet;
                case IdleLoopState.TapFoot:
                    return tapFootSet;
                case IdleLoopState.Beckon:
                    return beckonSet;
                default:
                    return standSet;
            }
        }

        /// <summary>
        /// The index of the facing in a seven-facing set; facing left draws the right-facing
        /// frames mirrored. A single animation faces the viewer.
        /// </summary>
        private int Facing(AnimatedTexture[] set, out SpriteEffects effects)
        {
            effects = SpriteEffects.None;
            if (set.Length == 1)
                return 0;

            float degrees = playerDegrees;
            if (degrees >= 157.5f || degrees < -157.5f)
            {
                effects = SpriteEffects.FlipHorizontally;
                return 2;
            }
            if (degrees >= 112.5f)
                return 6;
            if (degrees >= 67.5f)
                return 0;
            if (degrees >= 22.5f)
                return 1;
            if (degrees >= -22.5f)
                return 2;
            if (degrees >= -67.5f)
                return 3;
            if (degrees >= -112.5f)
                return 4;
            return 5;
        }

        private static void Restart(AnimatedTexture[] set)
        {
            foreach (AnimatedTexture animation in set)
            {
                animation.Reset();
                animation.Play();
            }
        }

        #endregion
    }
}
