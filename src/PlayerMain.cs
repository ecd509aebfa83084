#region Using Statements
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
        private Vector2 FlareFirePos;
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
            this.playerIndex = playerIndex;
            // The gameplay screen and the vibrator are not kept yet: issue 6 "The player" gives
            // them their use.

            content = (ContentManager)game.Services.GetService(typeof(ContentManager));
            audioManager = (AudioManager)game.Services.GetService(typeof(AudioManager));

            // A new game starts asleep in the tent at GameplayScreen's start position, unseen
            // until TentMapStartUp fades the player in, and carrying no one (Rescue is the state
            // a drop or a rescue returns to).
            PlayerPos = GameplayScreen.PlayerStartPos;
            startPlayerPos = PlayerPos;
            playerAlpha = 0f;
            animationState = AnimationState.Sleep;
            caveAnimationState = CaveAnimationState.Stand;
            rescueState = RescueState.Rescue;

            // Frames are drawn at their own size (180 by 180). GameplayScreen.cs:670 puts the tent
            // exit PlayerRect.Height - 130 above the tent's bottom edge, which is inside the tent
            // for a frame-sized PlayerRect and outside it at half scale.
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
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            // Does nothing yet: issue 6 "The player".
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Draws nothing yet: issue 6 "The player".
            base.Draw(gameTime);
        }

        #endregion
    }
}
