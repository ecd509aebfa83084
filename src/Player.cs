/*
 * Loads and builds everything the player component draws and hears when XNA calls LoadContent. It
 * requests two cues from audioManager, loads a font, a map sheet and the flashlight beam texture,
 * sets starting flare values, and creates two flare particle effects that it hands to
 * Game.Components. Most of the method creates AnimatedTexture sets keyed by facing, one set per
 * pose, each built with a shared origin, rotation and playerScale and then loaded from a content
 * path. The scale and speed reset copies are taken before any texture is built. At the end the two
 * death cinematics held by screenManager are passed to DeathCinematic and started, and the base
 * LoadContent runs last.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace AcidRain
{
    public partial class Player : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Loads graphics from the content manager.
        /// </summary>
        protected override void LoadContent()
        {
            //-----------------------
            // Sounds
            //-----------------------
            lightBeamBurnCue = audioManager.GetCue("LightBeamBurnLoop");
            lightBeamBurnCue = null;

            FlareBurnCue = audioManager.GetCue("FlareBurn");
            FlareBurnCue = null;

            // Load the game content.
            font = content.Load<SpriteFont>("Fonts/DayRoman36");
            // screenBounds is anchored at 0,0 and takes the viewport's width and height at the
            // moment content loads. A 1280 by 720 viewport gives Rectangle(0, 0, 1280, 720).
            // Nothing in this method recomputes it, so this assignment does not follow a later
            // change of viewport size.
            screenBounds = new Rectangle(0, 0, Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height);

            // ContentManager.Load caches assets by name. Any other load of this sheet through the
            // same manager returns this same Texture2D instead of reading the file again.
            mapObjectsSheet = content.Load<Texture2D>("Background/Map/MapObjectsSheet");
            //-----------------------

            playerScaleReset = playerScale;
            // Save the maximum player speed, so we can reset it once they stop running.
            maxPlayerSpeedReset = maxPlayerSpeed;

            //-----------------------
            // Create the particle effects we will use
            FlareFire = new GenericParticleClass(Game, 5,
                "Particle Textures/Fire", 100, 200, // min, max particle life
                0, 0,	// min, max rotation
                .1f, .2f,	// min, max size
                .05f, .3f,// min, max speed
                2, 5,	// min, max particle count
                0, 2, // min, max spawn time
                SpriteBlendMode.Additive,
                true, 9, 												// faderate per frame
                true, 0, 180,								// fade when new - delay, fade rate - frame rate
                true, 300, 700, 0, 0);	// Directional - dirmin, max, target min, max

            // Add the particle effect to the components collection
            Game.Components.Add(FlareFire);

            // The smoke is built in the same way as FlareFire but tuned differently. It uses
            // AlphaBlend, so particles layer by alpha and can darken what lies behind them, while
            // Additive fire only brightens where it overlaps. Its size range of .5 to 2 is much
            // larger than the fire's .1 to .2, and its fade-when-new delay is 80 instead of 0.
            // Once it is added to Game.Components, the game's own loop updates it each frame,
            // separately from Player.
            FlareSmoke = new GenericParticleClass(Game, 5,
                "Particle Textures/smoke", 90, 200,
                0, 0,
                .5f, 2,
                .1f, .5f,
                2, 6,
                -.78f, .78f,		// Angle
                SpriteBlendMode.AlphaBlend,
                true, 100,									// faderate per frame
                true, 80, 100,						// fade when new - delay, fade rate
                true, 0, 0, 10, 50);
            // Add the particle effect to the components collection
            Game.Components.Add(FlareSmoke);
            //-----------------------

            // load the players flashlight variables
            flashLightPos = new Vector2(PlayerPos.X, PlayerPos.Y);
            // flashLightPos and flarePos are new Vector2 copies of PlayerPos. Vector2 is a value
            // type, so both start wherever the player stands when content loads and do not follow
            // later moves of PlayerPos by themselves. PlayerPos therefore needs its starting value
            // before LoadContent runs.
            lightBeam = content.Load<Texture2D>("Background/Cave/CaveLightBeam");
            lightBeamOrigin = new Vector2(156, 0);

            // load the flare stick variables
            flarePos = new Vector2(PlayerPos.X, PlayerPos.Y);
            // These assignments reset the flare state every time this method runs. In plain
            // numbers, flareScale .5 sits .1 above flareMinScaleHeight .4. At flareStepScale .015
            // per step, 6 steps reach .41 and a 7th step would pass below .4.
            flareRotation = 0f;
            flareMinScaleHeight = .4f;
            flareStepScale = .015f;
            flareScale = .5f;
            flareHitY = 1;

            // One rotation, shared by every AnimatedTexture below; changing it here turns all
            // player animations at once.
            float rotation = 0;
            // Each origin is half of a pair of Load numbers used below. Origin 90,90 is half of
            // the 180,180 passed by every directional set and idle extra that uses it. caveOrigin
            // 70,72 is half of the cave sets' 140,144. deathOrigin 70,117 is half of playerDeath's
            // 140,234.
            Vector2 Origin = new Vector2(90, 90);
            Vector2 deathOrigin = new Vector2(70, 117);
            Vector2 caveOrigin = new Vector2(70, 72);
            
            //-----------------------

            //-------------
            // Load in the animated sprites for Running
            playerUpRun = new AnimatedTexture(Origin, rotation, playerScale);
            // Every texture receives playerScale as it stands at this point, which is the same
            // starting value that playerScaleReset copied above. The value is handed over at
            // construction, so assigning playerScale later does not change these constructor
            // arguments.
            playerUpRightRun = new AnimatedTexture(Origin, rotation, playerScale);
            playerRightRun = new AnimatedTexture(Origin, rotation, playerScale);
            playerDownRightRun = new AnimatedTexture(Origin, rotation, playerScale);
            playerDownRun = new AnimatedTexture(Origin, rotation, playerScale);
            playerDownLeftRun = new AnimatedTexture(Origin, rotation, playerScale);
            playerUpLeftRun = new AnimatedTexture(Origin, rotation, playerScale);

            // Every directional set in this method has seven entries: Up, UpRight, Right,
            // DownRight, Down, DownLeft and UpLeft, with none for plain Left. Within a set all
            // seven Load calls repeat the same four numbers and differ only in asset path. Each
            // field must be constructed before its Load call, because Load is invoked on that
            // instance and a null field would throw.
            playerUpRun.Load(content, "Player Textures/Run/PlayerUpRun", 30, 30, 180, 180);
            playerUpRightRun.Load(content, "Player Textures/Run/PlayerUpRightRun", 30, 30, 180, 180);
            playerRightRun.Load(content, "Player Textures/Run/PlayerRightRun", 30, 30, 180, 180);
            playerDownRightRun.Load(content, "Player Textures/Run/PlayerDownRightRun", 30, 30, 180, 180);
            playerDownRun.Load(content, "Player Textures/Run/PlayerDownRun", 30, 30, 180, 180);
            playerDownLeftRun.Load(content, "Player Textures/Run/PlayerDownLeftRun", 30, 30, 180, 180);
            playerUpLeftRun.Load(content, "Player Textures/Run/PlayerUpLeftRun", 30, 30, 180, 180);
            #region Child RUN
            // The rescue-child running set matches the player running set direction for direction.
            // It uses the same Origin, rotation, scale and 30, 30, 180, 180 numbers; only the
            // RescueRun asset folder and file names differ.
            rescueChildUpRun = new AnimatedTexture(Origin, rotation, playerScale);
            rescueChildUpRightRun = new AnimatedTexture(Origin, rotation, playerScale);
            rescueChildRightRun = new AnimatedTexture(Origin, rotation, playerScale);
            rescueChildDownRightRun = new AnimatedTexture(Origin, rotation, playerScale);
            rescueChildDownRun = new AnimatedTexture(Origin, rotation, playerScale);
            rescueChildDownLeftRun = new AnimatedTexture(Origin, rotation, playerScale);
            rescueChildUpLeftRun = new AnimatedTexture(Origin, rotation, playerScale);

            // Paths in this folder drop the Player prefix used by the player's own run assets. The
            // field names map to short file names such as Up and DownLeft.
            rescueChildUpRun.Load(content, "Player Textures/RescueRun/Up", 30, 30, 180, 180);
            rescueChildUpRightRun.Load(content, "Player Textures/RescueRun/UpRight", 30, 30, 180, 180);
            rescueChildRightRun.Load(content, "Player Textures/RescueRun/Right", 30, 30, 180, 180);
            rescueChildDownRightRun.Load(content, "Player Textures/RescueRun/DownRight", 30, 30, 180, 180);
            rescueChildDownRun.Load(content, "Player Textures/RescueRun/Down", 30, 30, 180, 180);
            rescueChildDownLeftRun.Load(content, "Player Textures/RescueRun/DownLeft", 30, 30, 180, 180);
            rescueChildUpLeftRun.Load(content, "Player Textures/RescueRun/UpLeft", 30, 30, 180, 180);
            #endregion

            // Load in the animated sprites for the RESCUE childs walking
            #region CHILD WALK
            rescueChildUpWalk = new AnimatedTexture(Origin, rotation, playerScale);
            rescueChildUpRightWalk = new AnimatedTexture(Origin, rotation, playerScale);
            rescueChildRightWalk = new AnimatedTexture(Origin, rotation, playerScale);
            rescueChildDownRightWalk = new AnimatedTexture(Origin, rotation, playerScale);
            rescueChildDownWalk = new AnimatedTexture(Origin, rotation, playerScale);
            rescueChildDownLeftWalk = new AnimatedTexture(Origin, rotation, playerScale);
            rescueChildUpLeftWalk = new AnimatedTexture(Origin, rotation, playerScale);

            // Child walking loads with exactly the same numbers as child running. Only the
            // RescueWalk folder tells the two sets apart, so the field names are the sole guard
            // against mixing them up.
            rescueChildUpWalk.Load(content, "Player Textures/RescueWalk/Up", 30, 30, 180, 180);
            rescueChildUpRightWalk.Load(content, "Player Textures/RescueWalk/UpRight", 30, 30, 180, 180);
            rescueChildRightWalk.Load(content, "Player Textures/RescueWalk/Right", 30, 30, 180, 180);
            rescueChildDownRightWalk.Load(content, "Player Textures/RescueWalk/DownRight", 30, 30, 180, 180);
            rescueChildDownWalk.Load(content, "Player Textures/RescueWalk/Down", 30, 30, 180, 180);
            rescueChildDownLeftWalk.Load(content, "Player Textures/RescueWalk/DownLeft", 30, 30, 180, 180);
            rescueChildUpLeftWalk.Load(content, "Player Textures/RescueWalk/UpLeft", 30, 30, 180, 180);
            #endregion

            // load in the animated sprites for the RESCUE standing childs
            #region child STAND
            rescueChildStandDownLeft = new AnimatedTexture(Origin, rotation, playerScale);
            // The constructor order here differs from the Load order below. That is harmless as
            // long as every field is constructed before any of its Load calls runs.
            rescueChildStandUpLeft = new AnimatedTexture(Origin, rotation, playerScale);
            rescueChildStandUp = new AnimatedTexture(Origin, rotation, playerScale);
            rescueChildStandDownRight = new AnimatedTexture(Origin, rotation, playerScale);
            rescueChildStandDown = new AnimatedTexture(Origin, rotation, playerScale);
            rescueChildStandUpRight = new AnimatedTexture(Origin, rotation, playerScale);
            rescueChildStandRight = new AnimatedTexture(Origin, rotation, playerScale);

            // Standing sets pass 1, 1 where the moving sets pass 30, 30. The standing child,
            // standing rescue man, standing player and cave standing sets all follow that split.
            rescueChildStandUp.Load(content, "Player Textures/RescueIdle/Up", 1, 1, 180, 180);
            rescueChildStandUpRight.Load(content, "Player Textures/RescueIdle/UpRight", 1, 1, 180, 180);
            rescueChildStandRight.Load(content, "Player Textures/RescueIdle/Right", 1, 1, 180, 180);
            rescueChildStandDownRight.Load(content, "Player Textures/RescueIdle/DownRight", 1, 1, 180, 180);
            rescueChildStandDown.Load(content, "Player Textures/RescueIdle/Down", 1, 1, 180, 180);
            rescueChildStandDownLeft.Load(content, "Player Textures/RescueIdle/DownLeft", 1, 1, 180, 180);
            rescueChildStandUpLeft.Load(content, "Player Textures/RescueIdle/UpLeft", 1, 1, 180, 180);
            #endregion

            // RESCUE MAN

            // Load in the animated sprites for the RESCUE man walking
            #region MAN WALK
            rescueManUpWalk = new AnimatedTexture(Origin, rotation, playerScale);
            // The rescue-man walking set follows the child walking layout: seven facings, Origin,
            // and 30, 30, 180, 180. It reads from its own RescueManWalk folder.
            rescueManUpRightWalk = new AnimatedTexture(Origin, rotation, playerScale);
            rescueManRightWalk = new AnimatedTexture(Origin, rotation, playerScale);
            rescueManDownRightWalk = new AnimatedTexture(Origin, rotation, playerScale);
            rescueManDownWalk = new AnimatedTexture(Origin, rotation, playerScale);
            rescueManDownLeftWalk = new AnimatedTexture(Origin, rotation, playerScale);
            rescueManUpLeftWalk = new AnimatedTexture(Origin, rotation, playerScale);

            rescueManUpWalk.Load(content, "Player Textures/RescueManWalk/Up", 30, 30, 180, 180);
            rescueManUpRightWalk.Load(content, "Player Textures/RescueManWalk/UpRight", 30, 30, 180, 180);
            rescueManRightWalk.Load(content, "Player Textures/RescueManWalk/Right", 30, 30, 180, 180);
            rescueManDownRightWalk.Load(content, "Player Textures/RescueManWalk/DownRight", 30, 30, 180, 180);
            rescueManDownWalk.Load(content, "Player Textures/RescueManWalk/Down", 30, 30, 180, 180);
            rescueManDownLeftWalk.Load(content, "Player Textures/RescueManWalk/DownLeft", 30, 30, 180, 180);
            rescueManUpLeftWalk.Load(content, "Player Textures/RescueManWalk/UpLeft", 30, 30, 180, 180);
            #endregion

            // load in the animated sprites for the RESCUE standing man
            #region MAN STAND
            rescueManStandDownLeft = new AnimatedTexture(Origin, rotation, playerScale);
            rescueManStandUpLeft = new AnimatedTexture(Origin, rotation, playerScale);
            rescueManStandUp = new AnimatedTexture(Origin, rotation, playerScale);
            rescueManStandDownRight = new AnimatedTexture(Origin, rotation, playerScale);
            rescueManStandDown = new AnimatedTexture(Origin, rotation, playerScale);
            rescueManStandUpRight = new AnimatedTexture(Origin, rotation, playerScale);
            rescueManStandRight = new AnimatedTexture(Origin, rotation, playerScale);

            // The rescue man's idle frames come from RescueManIdle with the same 1, 1 split as the
            // other standing sets. A standing and a walking texture therefore exist for each of
            // the seven facings.
            rescueManStandUp.Load(content, "Player Textures/RescueManIdle/Up", 1, 1, 180, 180);
            rescueManStandUpRight.Load(content, "Player Textures/RescueManIdle/UpRight", 1, 1, 180, 180);
            rescueManStandRight.Load(content, "Player Textures/RescueManIdle/Right", 1, 1, 180, 180);
            rescueManStandDownRight.Load(content, "Player Textures/RescueManIdle/DownRight", 1, 1, 180, 180);
            rescueManStandDown.Load(content, "Player Textures/RescueManIdle/Down", 1, 1, 180, 180);
            rescueManStandDownLeft.Load(content, "Player Textures/RescueManIdle/DownLeft", 1, 1, 180, 180);
            rescueManStandUpLeft.Load(content, "Player Textures/RescueManIdle/UpLeft", 1, 1, 180, 180);
            #endregion

            // NON-CAVE

            // Load in the animated sprites for the players walking
            #region WALK
            playerUpWalk = new AnimatedTexture(Origin, rotation, playerScale);
            // The player's normal walking set uses the same numbers as the running set above. Only
            // the Walk asset folder separates the two.
            playerUpRightWalk = new AnimatedTexture(Origin, rotation, playerScale);
            playerRightWalk = new AnimatedTexture(Origin, rotation, playerScale);
            playerDownRightWalk = new AnimatedTexture(Origin, rotation, playerScale);
            playerDownWalk = new AnimatedTexture(Origin, rotation, playerScale);
            playerDownLeftWalk = new AnimatedTexture(Origin, rotation, playerScale);
            playerUpLeftWalk = new AnimatedTexture(Origin, rotation, playerScale);

            playerUpWalk.Load(content, "Player Textures/Walk/PlayerUpWalk", 30, 30, 180, 180);
            playerUpRightWalk.Load(content, "Player Textures/Walk/PlayerUpRightWalk", 30, 30, 180, 180);
            playerRightWalk.Load(content, "Player Textures/Walk/PlayerRightWalk", 30, 30, 180, 180);
            playerDownRightWalk.Load(content, "Player Textures/Walk/PlayerDownRightWalk", 30, 30, 180, 180);
            playerDownWalk.Load(content, "Player Textures/Walk/PlayerDownWalk", 30, 30, 180, 180);
            playerDownLeftWalk.Load(content, "Player Textures/Walk/PlayerDownLeftWalk", 30, 30, 180, 180);
            playerUpLeftWalk.Load(content, "Player Textures/Walk/PlayerUpLeftWalk", 30, 30, 180, 180);
            #endregion

            // Load in the animated sprites for the player standing
            #region STAND
            standDownLeft = new AnimatedTexture(Origin, rotation, playerScale);
            standUpLeft = new AnimatedTexture(Origin, rotation, playerScale);
            standUp = new AnimatedTexture(Origin, rotation, playerScale);
            standDownRight = new AnimatedTexture(Origin, rotation, playerScale);
            standDown = new AnimatedTexture(Origin, rotation, playerScale);
            standUpRight = new AnimatedTexture(Origin, rotation, playerScale);
            standRight = new AnimatedTexture(Origin, rotation, playerScale);

            // The standing player's assets share the Player Textures/Idle folder with the three
            // non-directional idle animations loaded next. Their file names here are just the
            // facing, for example Idle/Up.
            standUp.Load(content, "Player Textures/Idle/Up", 1, 1, 180, 180);
            standUpRight.Load(content, "Player Textures/Idle/UpRight", 1, 1, 180, 180);
            standRight.Load(content, "Player Textures/Idle/Right", 1, 1, 180, 180);
            standDownRight.Load(content, "Player Textures/Idle/DownRight", 1, 1, 180, 180);
            standDown.Load(content, "Player Textures/Idle/Down", 1, 1, 180, 180);
            standDownLeft.Load(content, "Player Textures/Idle/DownLeft", 1, 1, 180, 180);
            standUpLeft.Load(content, "Player Textures/Idle/UpLeft", 1, 1, 180, 180);
            #endregion

            #region PLAYER HANDS AND FEET ETC
            // Unlike the seven-way sets, these three are single textures with no facing. Each
            // passes its own pair of leading numbers: 15, 14 for ArmsCross, 10, 20 for TapFoot and
            // 64, 30 for the Beckon animation.
            playerIdleArmsCross = new AnimatedTexture(Origin, rotation, playerScale);
            playerIdleTapFoot = new AnimatedTexture(Origin, rotation, playerScale);
            playerIdleBeckon = new AnimatedTexture(Origin, rotation, playerScale);

            playerIdleArmsCross.Load(content, "Player Textures/Idle/ArmsCross", 15, 14, 180 ,180);
            playerIdleTapFoot.Load(content, "Player Textures/Idle/TapFoot", 10, 20, 180, 180);
            playerIdleBeckon.Load(content, "Player Textures/Idle/PlayerIdleBeckon", 64, 30, 180, 180);
            #endregion

            // Load in the animated sprites for the player being attacked by monster
            #region PLAYER ATTACKED
            attackedUp = new AnimatedTexture(Origin, rotation, playerScale);
            // The attacked-while-standing set passes 11, 15, a pair no other set uses.
            attackedUpRight = new AnimatedTexture(Origin, rotation, playerScale);
            attackedRight = new AnimatedTexture(Origin, rotation, playerScale);
            attackedDownRight = new AnimatedTexture(Origin, rotation, playerScale);
            attackedDown = new AnimatedTexture(Origin, rotation, playerScale);
            attackedDownLeft = new AnimatedTexture(Origin, rotation, playerScale);
            attackedUpLeft = new AnimatedTexture(Origin, rotation, playerScale);

            // The field names drop the word Stand found in the asset names. attackedUp loads
            // Attacked/StandUp, while the run and walk variants below load Attacked/RunUp and
            // Attacked/WalkUp from the same folder.
            attackedUp.Load(content, "Player Textures/Attacked/StandUp", 11, 15, 180, 180);
            attackedUpRight.Load(content, "Player Textures/Attacked/StandUpRight", 11, 15, 180, 180);
            attackedRight.Load(content, "Player Textures/Attacked/StandRight", 11, 15, 180, 180);
            attackedDownRight.Load(content, "Player Textures/Attacked/StandDownRight", 11, 15, 180, 180);
            attackedDown.Load(content, "Player Textures/Attacked/StandDown", 11, 15, 180, 180);
            attackedDownLeft.Load(content, "Player Textures/Attacked/StandDownLeft", 11, 15, 180, 180);
            attackedUpLeft.Load(content, "Player Textures/Attacked/StandUpLeft", 11, 15, 180, 180);
            #endregion

            // Load in the animated sprites for the player being attacked by monster
            #region PLAYER ATTACKED RUN
            attackedRunUp = new AnimatedTexture(Origin, rotation, playerScale);
            attackedRunUpRight = new AnimatedTexture(Origin, rotation, playerScale);
            attackedRunRight = new AnimatedTexture(Origin, rotation, playerScale);
            attackedRunDownRight = new AnimatedTexture(Origin, rotation, playerScale);
            attackedRunDown = new AnimatedTexture(Origin, rotation, playerScale);
            attackedRunDownLeft = new AnimatedTexture(Origin, rotation, playerScale);
            attackedRunUpLeft = new AnimatedTexture(Origin, rotation, playerScale);

            // The attacked-running assets use the same 30, 30, 180, 180 numbers as normal running.
            // Only the Attacked folder and the Run prefix distinguish them.
            attackedRunUp.Load(content, "Player Textures/Attacked/RunUp", 30, 30, 180, 180);
            attackedRunUpRight.Load(content, "Player Textures/Attacked/RunUpRight", 30, 30, 180, 180);
            attackedRunRight.Load(content, "Player Textures/Attacked/RunRight", 30, 30, 180, 180);
            attackedRunDownRight.Load(content, "Player Textures/Attacked/RunDownRight", 30, 30, 180, 180);
            attackedRunDown.Load(content, "Player Textures/Attacked/RunDown", 30, 30, 180, 180);
            attackedRunDownLeft.Load(content, "Player Textures/Attacked/RunDownLeft", 30, 30, 180, 180);
            attackedRunUpLeft.Load(content, "Player Textures/Attacked/RunUpLeft", 30, 30, 180, 180);
            #endregion

            // Load in the animated sprites for the player being attacked by monster
            #region PLAYER ATTACKED WALK
            attackedWalkUp = new AnimatedTexture(Origin, rotation, playerScale);
            attackedWalkUpRight = new AnimatedTexture(Origin, rotation, playerScale);
            attackedWalkRight = new AnimatedTexture(Origin, rotation, playerScale);
            attackedWalkDownRight = new AnimatedTexture(Origin, rotation, playerScale);
            attackedWalkDown = new AnimatedTexture(Origin, rotation, playerScale);
            attackedWalkDownLeft = new AnimatedTexture(Origin, rotation, playerScale);
            attackedWalkUpLeft = new AnimatedTexture(Origin, rotation, playerScale);

            // The attacked-walking set repeats the attacked-running numbers, so the Walk prefix in
            // each path is what separates the two attacked movement sets.
            attackedWalkUp.Load(content, "Player Textures/Attacked/WalkUp", 30, 30, 180, 180);
            attackedWalkUpRight.Load(content, "Player Textures/Attacked/WalkUpRight", 30, 30, 180, 180);
            attackedWalkRight.Load(content, "Player Textures/Attacked/WalkRight", 30, 30, 180, 180);
            attackedWalkDownRight.Load(content, "Player Textures/Attacked/WalkDownRight", 30, 30, 180, 180);
            attackedWalkDown.Load(content, "Player Textures/Attacked/WalkDown", 30, 30, 180, 180);
            attackedWalkDownLeft.Load(content, "Player Textures/Attacked/WalkDownLeft", 30, 30, 180, 180);
            attackedWalkUpLeft.Load(content, "Player Textures/Attacked/WalkUpLeft", 30, 30, 180, 180);
            #endregion

            // Load in the animated sprites for the player throwing a flare while running
            #region RUN THROW
            runFlareDownLeft = new AnimatedTexture(Origin, rotation, playerScale);
            runFlareUpLeft = new AnimatedTexture(Origin, rotation, playerScale);
            runFlareUp = new AnimatedTexture(Origin, rotation, playerScale);
            runFlareDownRight = new AnimatedTexture(Origin, rotation, playerScale);
            runFlareDown = new AnimatedTexture(Origin, rotation, playerScale);
            runFlareUpRight = new AnimatedTexture(Origin, rotation, playerScale);
            runFlareRight = new AnimatedTexture(Origin, rotation, playerScale);

            // The flare-throw-while-running set keeps the leading 30 of the run sets but passes 50
            // as its second number.
            runFlareUp.Load(content, "Player Textures/RunThrowFlare/FlareUp", 30, 50, 180, 180);
            runFlareUpRight.Load(content, "Player Textures/RunThrowFlare/FlareUpRight", 30, 50, 180, 180);
            runFlareRight.Load(content, "Player Textures/RunThrowFlare/FlareRight", 30, 50, 180, 180);
            runFlareDownRight.Load(content, "Player Textures/RunThrowFlare/FlareDownRight", 30, 50, 180, 180);
            runFlareDown.Load(content, "Player Textures/RunThrowFlare/FlareDown", 30, 50, 180, 180);
            runFlareDownLeft.Load(content, "Player Textures/RunThrowFlare/FlareDownLeft", 30, 50, 180, 180);
            runFlareUpLeft.Load(content, "Player Textures/RunThrowFlare/FlareUpLeft", 30, 50, 180, 180);
            #endregion

            // Load in the animated sprites for the player throwing a flare standing still
            #region STAND THROW
            standFlareDownLeft = new AnimatedTexture(Origin, rotation, playerScale);
            standFlareUpLeft = new AnimatedTexture(Origin, rotation, playerScale);
            standFlareUp = new AnimatedTexture(Origin, rotation, playerScale);
            standFlareDownRight = new AnimatedTexture(Origin, rotation, playerScale);
            standFlareDown = new AnimatedTexture(Origin, rotation, playerScale);
            standFlareUpRight = new AnimatedTexture(Origin, rotation, playerScale);
            standFlareRight = new AnimatedTexture(Origin, rotation, playerScale);

            // The standing flare throw passes 16, 30, which differs from the running throw's 30,
            // 50. Each of the two throw sets has its own folder.
            standFlareUp.Load(content, "Player Textures/StandThrowFlare/FlareUp", 16, 30, 180, 180);
            standFlareUpRight.Load(content, "Player Textures/StandThrowFlare/FlareUpRight", 16, 30, 180, 180);
            standFlareRight.Load(content, "Player Textures/StandThrowFlare/FlareRight", 16, 30, 180, 180);
            standFlareDownRight.Load(content, "Player Textures/StandThrowFlare/FlareDownRight", 16, 30, 180, 180);
            standFlareDown.Load(content, "Player Textures/StandThrowFlare/FlareDown", 16, 30, 180, 180);
            standFlareDownLeft.Load(content, "Player Textures/StandThrowFlare/FlareDownLeft", 16, 30, 180, 180);
            standFlareUpLeft.Load(content, "Player Textures/StandThrowFlare/FlareUpLeft", 16, 30, 180, 180);
            #endregion

            // CAVE
            #region CAVE RUN
            caveRunFlareUp = new AnimatedTexture(caveOrigin, rotation, playerScale);
            // The cave movement and standing sets are the only directional sets built on
            // caveOrigin instead of Origin. Their Load calls pass 140, 144 instead of 180, 180,
            // matching that origin at half size.
            caveRunFlareUpRight = new AnimatedTexture(caveOrigin, rotation, playerScale);
            caveRunFlareRight = new AnimatedTexture(caveOrigin, rotation, playerScale);
            caveRunFlareDownRight = new AnimatedTexture(caveOrigin, rotation, playerScale);
            caveRunFlareDown = new AnimatedTexture(caveOrigin, rotation, playerScale);
            caveRunFlareDownLeft = new AnimatedTexture(caveOrigin, rotation, playerScale);
            caveRunFlareUpLeft = new AnimatedTexture(caveOrigin, rotation, playerScale);

            caveRunFlareUp.Load(content, "Player Textures/CaveRun/Up", 30, 30, 140, 144);
            caveRunFlareUpRight.Load(content, "Player Textures/CaveRun/UpRight", 30, 30, 140, 144);
            caveRunFlareRight.Load(content, "Player Textures/CaveRun/Right", 30, 30, 140, 144);
            caveRunFlareDownRight.Load(content, "Player Textures/CaveRun/DownRight", 30, 30, 140, 144);
            caveRunFlareDown.Load(content, "Player Textures/CaveRun/Down", 30, 30, 140, 144);
            caveRunFlareDownLeft.Load(content, "Player Textures/CaveRun/DownLeft", 30, 30, 140, 144);
            caveRunFlareUpLeft.Load(content, "Player Textures/CaveRun/UpLeft", 30, 30, 140, 144);
            #endregion

            // Load in the animated sprites for the players walking
            #region CAVE WALK
            caveWalkFlareUp = new AnimatedTexture(caveOrigin, rotation, playerScale);
            caveWalkFlareUpRight = new AnimatedTexture(caveOrigin, rotation, playerScale);
            caveWalkFlareRight = new AnimatedTexture(caveOrigin, rotation, playerScale);
            caveWalkFlareDownRight = new AnimatedTexture(caveOrigin, rotation, playerScale);
            caveWalkFlareDown = new AnimatedTexture(caveOrigin, rotation, playerScale);
            caveWalkFlareDownLeft = new AnimatedTexture(caveOrigin, rotation, playerScale);
            caveWalkFlareUpLeft = new AnimatedTexture(caveOrigin, rotation, playerScale);

            // The cave walking set uses the same numbers as cave running, 30, 30, 140, 144. Only
            // the CaveWalk folder separates them.
            caveWalkFlareUp.Load(content, "Player Textures/CaveWalk/Up", 30, 30, 140, 144);
            caveWalkFlareUpRight.Load(content, "Player Textures/CaveWalk/UpRight", 30, 30, 140, 144);
            caveWalkFlareRight.Load(content, "Player Textures/CaveWalk/Right", 30, 30, 140, 144);
            caveWalkFlareDownRight.Load(content, "Player Textures/CaveWalk/DownRight", 30, 30, 140, 144);
            caveWalkFlareDown.Load(content, "Player Textures/CaveWalk/Down", 30, 30, 140, 144);
            caveWalkFlareDownLeft.Load(content, "Player Textures/CaveWalk/DownLeft", 30, 30, 140, 144);
            caveWalkFlareUpLeft.Load(content, "Player Textures/CaveWalk/UpLeft", 30, 30, 140, 144);
            #endregion

            // Load in the animated sprites for the player standing
            #region CAVE STAND
            caveStandDownLeft = new AnimatedTexture(caveOrigin, rotation, playerScale);
            caveStandUpLeft = new AnimatedTexture(caveOrigin, rotation, playerScale);
            caveStandUp = new AnimatedTexture(caveOrigin, rotation, playerScale);
            caveStandRight = new AnimatedTexture(caveOrigin, rotation, playerScale);
            caveStandDown = new AnimatedTexture(caveOrigin, rotation, playerScale);
            caveStandUpRight = new AnimatedTexture(caveOrigin, rotation, playerScale);
            caveStandDownRight = new AnimatedTexture(caveOrigin, rotation, playerScale);

            // Cave standing follows the one-to-one split of the other standing sets, passing 1, 1,
            // but keeps the cave sets' 140, 144.
            caveStandUp.Load(content, "Player Textures/CaveStand/Up", 1, 1, 140, 144);
            caveStandUpRight.Load(content, "Player Textures/CaveStand/UpRight", 1, 1, 140, 144);
            caveStandRight.Load(content, "Player Textures/CaveStand/Right", 1, 1, 140, 144);
            caveStandDownRight.Load(content, "Player Textures/CaveStand/DownRight", 1, 1, 140, 144);
            caveStandDown.Load(content, "Player Textures/CaveStand/Down", 1, 1, 140, 144);
            caveStandDownLeft.Load(content, "Player Textures/CaveStand/DownLeft", 1, 1, 140, 144);
            caveStandUpLeft.Load(content, "Player Textures/CaveStand/UpLeft", 1, 1, 140, 144);
            #endregion

            // Flashlight (BINOCS) looking around in Cave
            // FORWARDS
            #region BINOCS FORWARDS
            binocLookDownLeft = new AnimatedTexture(Origin, rotation, playerScale);
            // Although the comment above places them in the cave, the binocular sets use Origin
            // and 180, 180 like the outdoor sets, not caveOrigin and 140, 144.
            binocLookUpLeft = new AnimatedTexture(Origin, rotation, playerScale);
            binocLookUp = new AnimatedTexture(Origin, rotation, playerScale);
            binocLookDownRight = new AnimatedTexture(Origin, rotation, playerScale);
            binocLookDown = new AnimatedTexture(Origin, rotation, playerScale);
            binocLookUpRight = new AnimatedTexture(Origin, rotation, playerScale);
            binocLookRight = new AnimatedTexture(Origin, rotation, playerScale);

            binocLookUp.Load(content, "Player Textures/BinocLook/Up", 9, 20, 180, 180);
            binocLookUpRight.Load(content, "Player Textures/BinocLook/UpRight", 9, 20, 180, 180);
            binocLookRight.Load(content, "Player Textures/BinocLook/Right", 9, 20, 180, 180);
            binocLookDownRight.Load(content, "Player Textures/BinocLook/DownRight", 9, 20, 180, 180);
            binocLookDown.Load(content, "Player Textures/BinocLook/Down", 9, 20, 180, 180);
            binocLookDownLeft.Load(content, "Player Textures/BinocLook/DownLeft", 9, 20, 180, 180);
            binocLookUpLeft.Load(content, "Player Textures/BinocLook/UpLeft", 9, 20, 180, 180);
            #endregion

            // Flashlight (BINOCS) looking around in Cave
            // REVERSE
            #region BINOCS REVERSE
            binocLookReverseDownLeft = new AnimatedTexture(Origin, rotation, playerScale);
            binocLookReverseUpLeft = new AnimatedTexture(Origin, rotation, playerScale);
            binocLookReverseUp = new AnimatedTexture(Origin, rotation, playerScale);
            binocLookReverseDownRight = new AnimatedTexture(Origin, rotation, playerScale);
            binocLookReverseDown = new AnimatedTexture(Origin, rotation, playerScale);
            binocLookReverseUpRight = new AnimatedTexture(Origin, rotation, playerScale);
            binocLookReverseRight = new AnimatedTexture(Origin, rotation, playerScale);

            // The reverse look is loaded as a separate asset per facing, named with a Reverse
            // suffix in the same BinocLook folder. It uses the same 9, 20, 180, 180 numbers as the
            // forward set.
            binocLookReverseUp.Load(content, "Player Textures/BinocLook/UpReverse", 9, 20, 180, 180);
            binocLookReverseUpRight.Load(content, "Player Textures/BinocLook/UpRightReverse", 9, 20, 180, 180);
            binocLookReverseRight.Load(content, "Player Textures/BinocLook/RightReverse", 9, 20, 180, 180);
            binocLookReverseDownRight.Load(content, "Player Textures/BinocLook/DownRightReverse", 9, 20, 180, 180);
            binocLookReverseDown.Load(content, "Player Textures/BinocLook/DownReverse", 9, 20, 180, 180);
            binocLookReverseDownLeft.Load(content, "Player Textures/BinocLook/DownLeftReverse", 9, 20, 180, 180);
            binocLookReverseUpLeft.Load(content, "Player Textures/BinocLook/UpLeftReverse", 9, 20, 180, 180);
            #endregion

            // CellPhone showing line - TUTORIAL
            // FORWARDS
            #region CELL FORWARDS
            cellPhoneDownLeft = new AnimatedTexture(Origin, rotation, playerScale);
            cellPhoneUpLeft = new AnimatedTexture(Origin, rotation, playerScale);
            cellPhoneUp = new AnimatedTexture(Origin, rotation, playerScale);
            cellPhoneDownRight = new AnimatedTexture(Origin, rotation, playerScale);
            cellPhoneDown = new AnimatedTexture(Origin, rotation, playerScale);
            cellPhoneUpRight = new AnimatedTexture(Origin, rotation, playerScale);
            cellPhoneRight = new AnimatedTexture(Origin, rotation, playerScale);

            // The phone sets use the same 9, 20, 180, 180 numbers as the binocular sets. They
            // differ from them only by the CellPhone folder.
            cellPhoneUp.Load(content, "Player Textures/CellPhone/Up", 9, 20, 180, 180);
            cellPhoneUpRight.Load(content, "Player Textures/CellPhone/UpRight", 9, 20, 180, 180);
            cellPhoneRight.Load(content, "Player Textures/CellPhone/Right", 9, 20, 180, 180);
            cellPhoneDownRight.Load(content, "Player Textures/CellPhone/DownRight", 9, 20, 180, 180);
            cellPhoneDown.Load(content, "Player Textures/CellPhone/Down", 9, 20, 180, 180);
            cellPhoneDownLeft.Load(content, "Player Textures/CellPhone/DownLeft", 9, 20, 180, 180);
            cellPhoneUpLeft.Load(content, "Player Textures/CellPhone/UpLeft", 9, 20, 180, 180);
            #endregion

            // CellPhone showing line - TUTORIAL
            // REVERSE
            #region CELL REVERSE
            cellPhoneReverseDownLeft = new AnimatedTexture(Origin, rotation, playerScale);
            cellPhoneReverseUpLeft = new AnimatedTexture(Origin, rotation, playerScale);
            cellPhoneReverseUp = new AnimatedTexture(Origin, rotation, playerScale);
            cellPhoneReverseDownRight = new AnimatedTexture(Origin, rotation, playerScale);
            cellPhoneReverseDown = new AnimatedTexture(Origin, rotation, playerScale);
            cellPhoneReverseUpRight = new AnimatedTexture(Origin, rotation, playerScale);
            cellPhoneReverseRight = new AnimatedTexture(Origin, rotation, playerScale);

            // As with the binocular pair, the reverse phone frames are separate UpReverse-style
            // assets rather than a second use of the forward ones.
            cellPhoneReverseUp.Load(content, "Player Textures/CellPhone/UpReverse", 9, 20, 180, 180);
            cellPhoneReverseUpRight.Load(content, "Player Textures/CellPhone/UpRightReverse", 9, 20, 180, 180);
            cellPhoneReverseRight.Load(content, "Player Textures/CellPhone/RightReverse", 9, 20, 180, 180);
            cellPhoneReverseDownRight.Load(content, "Player Textures/CellPhone/DownRightReverse", 9, 20, 180, 180);
            cellPhoneReverseDown.Load(content, "Player Textures/CellPhone/DownReverse", 9, 20, 180, 180);
            cellPhoneReverseDownLeft.Load(content, "Player Textures/CellPhone/DownLeftReverse", 9, 20, 180, 180);
            cellPhoneReverseUpLeft.Load(content, "Player Textures/CellPhone/UpLeftReverse", 9, 20, 180, 180);
            #endregion

            //-----------------
            // Players Death
            playerDeath = new AnimatedTexture(deathOrigin, rotation, playerScale);
            //-----------------
            // Players Sleep for Intro Scene
            playerSleep = new AnimatedTexture(Origin, rotation, playerScale);

            // playerDeath is the only texture built on deathOrigin, and the only one that passes
            // 140, 234. Its 90, 24 leading pair is also unique to it.
            playerDeath.Load(content, "Player Textures/Death/PlayerNewDeath", 90, 24, 140, 234);
            // playerSleep is a single texture with no facing. It passes 1, 1 like the standing
            // sets, with its own 88, 140 pair, and is built on the shared Origin.
            playerSleep.Load(content, "Player Textures/Sleeping/PlayerSleep", 1, 1, 88, 140);

            //-----------------
            DeathCinematic.PlayCinematic1(2, false, false, false, screenManager.playerDeathCine1, playerIndex, false);
            // PlayCinematic1 receives the first cinematic together with playerIndex and several
            // flag arguments, while PlayCinematic2 receives only the second cinematic. Both calls
            // hand the objects held by screenManager to DeathCinematic.
            DeathCinematic.PlayCinematic2(screenManager.playerDeathCine2);

            // The Play calls come after both DeathCinematic calls, so each cinematic has already
            // been passed along before it is started. Both are started here, at load time.
            screenManager.playerDeathCine1.Play();
            screenManager.playerDeathCine2.Play();

            // XNA's DrawableGameComponent.LoadContent base does no loading of its own. Calling it
            // last means every field above is already assigned when it runs.
            base.LoadContent();
            //-----------------
        }
    }
}
