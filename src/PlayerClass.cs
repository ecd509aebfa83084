/*
 * Drives the player's camera framing, map-edge clamping, cave light-beam collision and sound,
 * flare throwing and the resets of several animation groups. The camera methods centre the view on
 * PlayerPos and then clamp it to the terrain. The player clamps keep PlayerPos inside the map,
 * with a deeper inset in caves. A throw starts in the keyboard or direction handlers, which set
 * flareAngle, flareHitY, flareScale and flareDirection. CheckFlareState then moves flareState from
 * Start through Flying and Extinguish to Stop on each call. The reset methods put animationState
 * back to a base state and call Play on every directional animation in a set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input.Touch;

namespace AcidRain
{
    public partial class Player: Microsoft.Xna.Framework.DrawableGameComponent
    {
          
        #region Variables

        // Declare enum
        public enum AnimationState { Walking, Running, RescueChildRunning, RescueChildWalking, RescueManWalking, 
            RescueIdle, IdleLoop, Death, Sleep, Binoculars, BinocularsReverse, CellPhone, CellPhoneReverse, RunThrowFlare, StandThrowFlare }


        /// <summary>
        /// A smaller set of animation states for caves; the attacked resets set it together with
        /// animationState.
        /// </summary>
        public enum CaveAnimationState { Walking, Running, RescueChildRunning, RescueChildWalking, RescueManWalking, 
            RescueIdle, Stand, Death }

        // Declare enum
        public enum RescueState { CarryChild, DroppedChild, CarryAdult, DroppedAdult, Rescue }
        
        // Declare enum
        private enum IdleLoopState { Stand, ArmsCross, TapFoot, Beckon }

        /// <summary>
        /// Static, so the value is shared by every Player instance and by any code that reads
        /// Player.PlayerHealth.
        /// </summary>
        public static float PlayerHealth = 100f;
        public static float PlayerMaxHealth = 100f;

        // Enum declared
        private enum FlareState { Start, Flying, GroundBurn, Extinguish, Stop }

        // Light beam variables
        public static float lightBeamScale = 0f;
        /// <summary>
        /// The beam collision code uses this angle in radians: at 0 the beam points along +Y, and
        /// its direction is (sin(-angle), cos(-angle)).
        /// </summary>
        public static float lightBeamOrientation = 0f;

        /// <summary>
        /// Starts true; no method here reads or changes it.
        /// </summary>
        public static bool caveFlareOn = true;

        /// <summary>
        /// This flag starts and stops the looping burn sound in LightBeamCaveEnemyCollision; that
        /// method only ever sets it to false.
        /// </summary>
        public static bool LightBeamBugCollide = false;

        #endregion

        #region Camera/Screen methods

        /// <summary>
        /// Centres the camera on the player by subtracting half the screen, converted to world
        /// units by dividing by the camera scale. For example, with a width of 800, a scale of 2
        /// and a player X of 1000, the camera X becomes 1000 - 200 = 800. CameraScreenBoundry
        /// should run afterwards so the centred view cannot leave the map.
        /// </summary>
        private void CameraPlayerAttach()
        {
            ScreenManager.Camera.Position.X = PlayerPos.X - (screenBounds.Width / 2 / ScreenManager.Camera.scale);
            ScreenManager.Camera.Position.Y = PlayerPos.Y - (screenBounds.Height / 2 / ScreenManager.Camera.scale);
        }
        /// <summary>
        /// Clamps the camera's left, right and bottom edges to the terrain in world units; the top
        /// is not clamped here. A map width of 4000 with a screen width of 800 at scale 1 caps
        /// camera X at 3200.
        /// </summary>
        private void CameraScreenBoundry()
        {
            if (ScreenManager.Camera.Position.X < screenBounds.Left / ScreenManager.Camera.scale)
            {
                ScreenManager.Camera.Position.X = screenBounds.Left / ScreenManager.Camera.scale;
            }
            if (ScreenManager.Camera.Position.X > Terrain.TotalMapWidth - screenBounds.Width / ScreenManager.Camera.scale)
            {
                ScreenManager.Camera.Position.X = Terrain.TotalMapWidth - screenBounds.Width / ScreenManager.Camera.scale;
            }
            if (ScreenManager.Camera.Position.Y > Terrain.TotalMapHeight - screenBounds.Height / ScreenManager.Camera.scale)
            {
                ScreenManager.Camera.Position.Y = Terrain.TotalMapHeight - screenBounds.Height / ScreenManager.Camera.scale;
            }
        }
        /// <summary>
        /// Same as CameraScreenBoundry but also clamps the top, so in caves the camera is held
        /// inside all four edges of the terrain.
        /// </summary>
        private void CameraCaveScreenBoundry()
        {
            if (ScreenManager.Camera.Position.X < screenBounds.Left / ScreenManager.Camera.scale)
            {
                ScreenManager.Camera.Position.X = screenBounds.Left / ScreenManager.Camera.scale;
            }
            if (ScreenManager.Camera.Position.Y < screenBounds.Top / ScreenManager.Camera.scale)
            {
                ScreenManager.Camera.Position.Y = screenBounds.Top / ScreenManager.Camera.scale;
            }
            if (ScreenManager.Camera.Position.X > Terrain.TotalMapWidth - screenBounds.Width / ScreenManager.Camera.scale)
            {
                ScreenManager.Camera.Position.X = Terrain.TotalMapWidth - screenBounds.Width / ScreenManager.Camera.scale;
            }
            if (ScreenManager.Camera.Position.Y > Terrain.TotalMapHeight - screenBounds.Height / ScreenManager.Camera.scale)
            {
                ScreenManager.Camera.Position.Y = Terrain.TotalMapHeight - screenBounds.Height / ScreenManager.Camera.scale;
            }
        }
        /// <summary>
        /// Keeps the player's body inside the map using fractions of the standing frame as margins:
        /// a sixth of the frame on the left, top and right, and a quarter at the bottom.
        /// </summary>
        private void PlayerScreenBoundry()
        {
            // Player screen boundry control over
            if (PlayerPos.X - standUp.frameWidth / 6 < screenBounds.Left)
            {
                PlayerPos.X = screenBounds.Left + standUp.frameWidth / 6;
            }
            if (PlayerPos.Y - standUp.frameHeight / 6 < screenBounds.Top)
            {
                PlayerPos.Y = screenBounds.Top + standUp.frameHeight / 6;
            }
            if (PlayerPos.Y + standUp.frameHeight / 4 > Terrain.TotalMapHeight)
            {
                PlayerPos.Y = Terrain.TotalMapHeight - standUp.frameHeight / 4;
            }
            if (PlayerPos.X + standUp.frameWidth / 6 > Terrain.TotalMapWidth)
            {
                PlayerPos.X = Terrain.TotalMapWidth - standUp.frameWidth / 6;
            }
        }
        /// <summary>
        /// Cave version of the player clamp, with extra fixed insets: 800 from the top, and 850
        /// from the bottom and right edges, on top of the frame margins. The left edge has no extra
        /// inset.
        /// </summary>
        private void PlayerCaveScreenBoundry()
        {
            // Player screen boundry control over
            if (PlayerPos.X - standUp.frameWidth / 6 < screenBounds.Left)
            {
                PlayerPos.X = screenBounds.Left + standUp.frameWidth / 6;
            }
            if (PlayerPos.Y - standUp.frameHeight / 6 < screenBounds.Top + 800)
            {
                PlayerPos.Y = screenBounds.Top + standUp.frameHeight / 6 + 800;
            }
            if (PlayerPos.Y + standUp.frameHeight / 4 > Terrain.TotalMapHeight - 850)
            {
                PlayerPos.Y = Terrain.TotalMapHeight - standUp.frameHeight / 4 - 850;
            }
            if (PlayerPos.X + standUp.frameWidth / 6 > Terrain.TotalMapWidth - 850)
            {
                PlayerPos.X = Terrain.TotalMapWidth - standUp.frameWidth / 6 - 850;
            }
        }

        #endregion

        #region Light beam methods

        /// <summary>
        /// The burn loop plays only while LightBeamBugCollide is true. The cue field doubles as the
        /// "playing" marker: it is created once, then stopped, disposed and nulled when the flag
        /// clears, so the next collision builds a fresh cue.
        /// </summary>
        private void LightBeamCaveEnemyCollision()
        {
            if (LightBeamBugCollide)
            {
                if (lightBeamBurnCue == null)
                {
                    lightBeamBurnCue = audioManager.GetCue("LightBeamBurnLoop");
                    lightBeamBurnCue.Play();
                }
            }
            else if (lightBeamBurnCue != null)
            {
                lightBeamBurnCue.Stop(AudioStopOptions.Immediate);
                lightBeamBurnCue.Dispose();
                lightBeamBurnCue = null;
            }

            // A non-zero beam scale means the beam is on. lightBeamStartSnd makes the start sound
            // play once per activation; it is cleared in the else branch when the scale returns to
            // 0.
            if (lightBeamScale != 0f)
            {
                if (!lightBeamStartSnd)
                {
                    audioManager.PlaySound("LightBeamStart");
                    lightBeamStartSnd = true;
                }

                // Four spheres are placed along the beam axis at distances ray+60, ray-80, 120 and
                // 50, with radii ray/4, ray/7, ray/9 and ray/12. For example, a 400-wide texture
                // at scale 0.5 gives ray 200: centres at 260, 120, 120 and 50, with radii 50,
                // about 28.6, about 22.2 and about 16.7.
                float originalRaySize = lightBeam.Width * lightBeamScale;
                Vector2 sphere1Centre = new Vector2(lightBeamPos.X + ((originalRaySize + 60f) * (float)Math.Sin(-lightBeamOrientation)),
                                            lightBeamPos.Y + ((originalRaySize + 60f) * (float)Math.Cos(-lightBeamOrientation)));

                Vector2 sphere2Centre = new Vector2(lightBeamPos.X + ((originalRaySize - 80f) * (float)Math.Sin(-lightBeamOrientation)),
                                            lightBeamPos.Y + ((originalRaySize - 80f) * (float)Math.Cos(-lightBeamOrientation)));
                Vector2 sphere3Centre = new Vector2(lightBeamPos.X + (120f * (float)Math.Sin(-lightBeamOrientation)),
                                            lightBeamPos.Y + (120f * (float)Math.Cos(-lightBeamOrientation)));

                Vector2 sphere4Centre = new Vector2(lightBeamPos.X + (50f * (float)Math.Sin(-lightBeamOrientation)),
                                            lightBeamPos.Y + (50f * (float)Math.Cos(-lightBeamOrientation)));
                // The Z component is 0 so the 3D BoundingSphere tests act as 2D circle tests
                // against the enemy spheres.
                lightBeamCollisionSphere1 = new BoundingSphere(new Vector3(sphere1Centre, 0f), originalRaySize / 4f);
                lightBeamCollisionSphere2 = new BoundingSphere(new Vector3(sphere2Centre, 0f), originalRaySize / 7f);
                lightBeamCollisionSphere3 = new BoundingSphere(new Vector3(sphere3Centre, 0f), originalRaySize / 9f);
                lightBeamCollisionSphere4 = new BoundingSphere(new Vector3(sphere4Centre, 0f), originalRaySize / 12f);
                
                // Every enemy in every nest is checked. The flag is cleared as soon as any enemy's
                // sphere misses any one of the four beam spheres, so the flag survives only if
                // every enemy overlaps all four.
                foreach (EnemyNest enemyNest in actorManager.enemyNestList)
                {
                    for (int i = 0; i < enemyNest.caveEnemyList.Count; i++)
                    {
                        EnemyNestEnemy enemyNestEnemy = enemyNest.caveEnemyList[i];

                        if (!lightBeamCollisionSphere1.Intersects(enemyNestEnemy.CaveEnemyCollisionSphere) ||
                            !lightBeamCollisionSphere2.Intersects(enemyNestEnemy.CaveEnemyCollisionSphere) ||
                            !lightBeamCollisionSphere3.Intersects(enemyNestEnemy.CaveEnemyCollisionSphere) ||
                            !lightBeamCollisionSphere4.Intersects(enemyNestEnemy.CaveEnemyCollisionSphere))
                        {
                            LightBeamBugCollide = false;
                        }
                    }
                }
            }
            else
            {
                // Beam off: the start-sound latch is re-armed and the collision flag dropped,
                // which stops the burn cue on the next call.
                lightBeamStartSnd = false;
                LightBeamBugCollide = false;
            }
        }

        #endregion

        #region Methods reset various animations

        /// <summary>
        /// The exact Vector2 equality means the player sleeps only while still on the start
        /// position. Once moved, each call raises playerAlpha by 0.2 and signals the title theme
        /// fade-out; the clamp is applied before the addition.
        /// </summary>
        private void TentMapStartUp()
        {
            if (PlayerPos == startPlayerPos)
            {
                animationState = AnimationState.Sleep;
            }
            else
            {
                
                if (playerAlpha != 1f)
                {
                    playerAlpha = MathHelper.Clamp(playerAlpha, 0f, 1f);
                    playerAlpha += 0.2f;
                    TitleThemeFadeOutStartUp = true;
                }
            }
        }

        /// <summary>
        /// Returns to idle and standing, then calls Play on each of the seven directional
        /// attacked-stand animations so the next attack can run them again.
        /// </summary>
        private void AttackedStandReset()
        {
            animationState = AnimationState.IdleLoop;
            caveAnimationState = CaveAnimationState.Stand;

            attackedUp.Play();
            attackedUpRight.Play();
            attackedRight.Play();
            attackedDownRight.Play();
            attackedDown.Play();
            attackedDownLeft.Play();
            attackedUpLeft.Play();
        }

        /// <summary>
        /// Running counterpart of AttackedStandReset; it sets both the surface and cave states to
        /// Running.
        /// </summary>
        private void AttackedRunReset()
        {
            animationState = AnimationState.Running;
            caveAnimationState = CaveAnimationState.Running;

            attackedRunUp.Play();
            attackedRunUpRight.Play();
            attackedRunRight.Play();
            attackedRunDownRight.Play();
            attackedRunDown.Play();
            attackedRunDownLeft.Play();
            attackedRunUpLeft.Play();
        }

        /// <summary>
        /// Walking counterpart; it sets both state enums to Walking and replays the seven
        /// attacked-walk animations.
        /// </summary>
        private void AttackedWalkReset()
        {
            animationState = AnimationState.Walking;
            caveAnimationState = CaveAnimationState.Walking;

            attackedWalkUp.Play();
            attackedWalkUpRight.Play();
            attackedWalkRight.Play();
            attackedWalkDownRight.Play();
            attackedWalkDown.Play();
            attackedWalkDownLeft.Play();
            attackedWalkUpLeft.Play();
        }

        /// <summary>
        /// Calls Reset then Play on each of the seven forward and seven reverse binocular
        /// animations, so both halves of the binocular sequence are ready for the next use after
        /// returning to IdleLoop.
        /// </summary>
        private void BinocularsReset()
        {
            animationState = AnimationState.IdleLoop;
            
            binocLookUp.Reset();
            binocLookUp.Play();
            binocLookUpRight.Reset();
            binocLookUpRight.Play();
            binocLookRight.Reset();
            binocLookRight.Play();
            binocLookDownRight.Reset();
            binocLookDownRight.Play();
            binocLookDown.Reset();
            binocLookDown.Play();
            binocLookDownLeft.Reset();
            binocLookDownLeft.Play();
            binocLookUpLeft.Reset();
            binocLookUpLeft.Play();

            binocLookReverseUp.Reset();
            binocLookReverseUp.Play();
            binocLookReverseUpRight.Reset();
            binocLookReverseUpRight.Play();
            binocLookReverseRight.Reset();
            binocLookReverseRight.Play();
            binocLookReverseDownRight.Reset();
            binocLookReverseDownRight.Play();
            binocLookReverseDown.Reset();
            binocLookReverseDown.Play();
            binocLookReverseDownLeft.Reset();
            binocLookReverseDownLeft.Play();
            binocLookReverseUpLeft.Reset();
            binocLookReverseUpLeft.Play();
        }
        /// <summary>
        /// Public switch to the reverse binocular sequence.
        /// </summary>
        public void BinocReverseStateSet()
        {
            animationState = AnimationState.BinocularsReverse;
        }

        /// <summary>
        /// Same pattern as BinocularsReset for the fourteen phone animations, forward and reverse.
        /// </summary>
        private void CellPhoneReset()
        {
            animationState = AnimationState.IdleLoop;
            
            cellPhoneUp.Reset();
            cellPhoneUp.Play();
            cellPhoneUpRight.Reset();
            cellPhoneUpRight.Play();
            cellPhoneRight.Reset();
            cellPhoneRight.Play();
            cellPhoneDownRight.Reset();
            cellPhoneDownRight.Play();
            cellPhoneDown.Reset();
            cellPhoneDown.Play();
            cellPhoneDownLeft.Reset();
            cellPhoneDownLeft.Play();
            cellPhoneUpLeft.Reset();
            cellPhoneUpLeft.Play();

            cellPhoneReverseUp.Reset();
            cellPhoneReverseUp.Play();
            cellPhoneReverseUpRight.Reset();
            cellPhoneReverseUpRight.Play();
            cellPhoneReverseRight.Reset();
            cellPhoneReverseRight.Play();
            cellPhoneReverseDownRight.Reset();
            cellPhoneReverseDownRight.Play();
            cellPhoneReverseDown.Reset();
            cellPhoneReverseDown.Play();
            cellPhoneReverseDownLeft.Reset();
            cellPhoneReverseDownLeft.Play();
            cellPhoneReverseUpLeft.Reset();
            cellPhoneReverseUpLeft.Play();
        }
        /// <summary>
        /// Public switch to the reverse phone sequence.
        /// </summary>
        public void CellPhoneReverseStateSet()
        {
            animationState = AnimationState.CellPhoneReverse;
        }

        /// <summary>
        /// Setting flareState back to Start lets the next CheckFlareState call spend a flare again;
        /// without it, a finished throw would stay in Stop.
        /// </summary>
        private void StandThrowFlareReset()
        {
            animationState = AnimationState.IdleLoop;
            ThrowFlare = false; 
            flareState = FlareState.Start;
            standFlareUp.Play();
            standFlareUpRight.Play();
            standFlareRight.Play();
            standFlareDownRight.Play();
            standFlareDown.Play();
            standFlareDownLeft.Play();
            standFlareUpLeft.Play();

        }

        /// <summary>
        /// Unlike the standing reset, this one leaves flareState alone and instead zeroes
        /// flareRunThrowStartTimer.
        /// </summary>
        private void RunThrowFlareReset()
        {
            animationState = AnimationState.IdleLoop;

            ThrowFlare = false;
            flareRunThrowStartTimer = 0;
            runFlareUp.Play();
            runFlareUpRight.Play();
            runFlareRight.Play();
            runFlareDownRight.Play();
            runFlareDown.Play();
            runFlareDownLeft.Play();
            runFlareUpLeft.Play();
        }

        /// <summary>
        /// Each call drops the cap by 1, held between slowedSpeed and maxPlayerSpeedReset. For
        /// example, with a reset of 5 and slowedSpeed 2: 5, 4, 3, 2, 2. A cap already below
        /// slowedSpeed is raised to it.
        /// </summary>
        private void PlayerSlowDown(float slowedSpeed)
        {
            maxPlayerSpeed -=1f;
            maxPlayerSpeed = MathHelper.Clamp(maxPlayerSpeed, slowedSpeed,maxPlayerSpeedReset);
        }

        /// <summary>
        /// Each call raises the cap by 0.4 up to maxPlayerSpeedReset. From 2 to a reset of 5 this
        /// takes eight calls, with the last value of 5.2 clamped to 5.
        /// </summary>
        private void PlayerSpeedUp()
        {
            maxPlayerSpeed += 0.4f;
            maxPlayerSpeed = MathHelper.Clamp(maxPlayerSpeed, 0f, maxPlayerSpeedReset);
        }
        
        #endregion

        #region Flare Methods

        /// <summary>
        /// The four key checks are not exclusive, so with several keys held the later one wins, in
        /// the order Right over Left over Down over Up. If no key is held, the direction below is
        /// still rebuilt from the current flareAngle.
        /// </summary>
        private void FlareMoveThrowKeyboardControls()
        {
            // Player keyboard movement with run flare throwing
          if (keyboard.IsKeyDown(Keys.Up))
          {
              ThrowFlare = true;

              animationState = AnimationState.RunThrowFlare;

              flareAngle = MathHelper.ToRadians(0f);
              flareHitY = -3;
              flareScale = 0.5f;
          }
          if (keyboard.IsKeyDown(Keys.Down))
          {

              ThrowFlare = true;

              animationState = AnimationState.RunThrowFlare;

              flareAngle = MathHelper.ToRadians(180f);
              flareHitY = 6;
              flareScale = 1.0f;
          }
          if (keyboard.IsKeyDown(Keys.Left))
          {

              ThrowFlare = true;

              animationState = AnimationState.RunThrowFlare;

              // 315 degrees aims up-left; with 45 for Right and 0 for Up, the flare never starts
              // straight sideways.
              flareAngle = MathHelper.ToRadians(315);
              flareHitY = 1;
              flareScale = 0.5f;            
          }
          if (keyboard.IsKeyDown(Keys.Right))
          {

              ThrowFlare = true;

              animationState = AnimationState.RunThrowFlare;

              flareAngle = MathHelper.ToRadians(45f);
              flareHitY = 1;
              flareScale = 0.5f;
          }

            // Rotating (0,-1) by the angle gives (sin a, -cos a), so up is -Y on screen. For
            // example, 45 degrees gives (0.707, -0.707), times 6 is about (4.24, -4.24); 180
            // degrees gives roughly (0, 6), a downward throw.
            flarePower = 6f;
            Vector2 P = new Vector2(0f, -1f);
            Matrix FlareMatrix = Matrix.CreateRotationZ(flareAngle);
            flareDirection = Vector2.Transform(P, FlareMatrix);
            flareDirection *= flarePower;

        }

        /// <summary>
        /// Same as the running handler but with StandThrowFlare. It also records
        /// targetDirectionDegrees using the convention in TargetDirectionCalc: 90 is up, -90 down,
        /// 180 left and 0 right.
        /// </summary>
        private void FlareIdleThrowKeyboardControls()
        {

            //Player keyboard movement
            if (keyboard.IsKeyDown(Keys.Up))
            {
                targetDirectionDegrees = 90f;

                ThrowFlare = true;

                animationState = AnimationState.StandThrowFlare;

                flareAngle = MathHelper.ToRadians(0f);
                flareHitY = -3;
                flareScale = 0.5f;
            }
            if (keyboard.IsKeyDown(Keys.Down))
            {
                targetDirectionDegrees = -90f;

                ThrowFlare = true;

                animationState = AnimationState.StandThrowFlare;

                flareAngle = MathHelper.ToRadians(180f);
                flareHitY = 6;
                flareScale = 1.0f;
            }
            if (keyboard.IsKeyDown(Keys.Left))
            {
                targetDirectionDegrees = 180f;

                ThrowFlare = true;

                animationState = AnimationState.StandThrowFlare;

                flareAngle = MathHelper.ToRadians(315);
                flareHitY = 1;
                flareScale = 0.5f;
            }
            if (keyboard.IsKeyDown(Keys.Right))
            {
                targetDirectionDegrees = 0f;

                ThrowFlare = true;

                animationState = AnimationState.StandThrowFlare;

                flareAngle = MathHelper.ToRadians(45f);
                flareHitY = 1;
                flareScale = 0.5f;
            }

            flarePower = 6f;
            Vector2 P = new Vector2(0f, -1f);
            Matrix FlareMatrix = Matrix.CreateRotationZ(flareAngle);
            flareDirection = Vector2.Transform(P, FlareMatrix);
            flareDirection *= flarePower;
        }

        // Select if player can throw flare based on flare ammo count
        private void CheckFlareState()
        {
            // The checks below are separate ifs, not else-if, so a successful Start moves to
            // Flying and runs the first ThrowFlareUpdate in the same call.
            if (flareState == FlareState.Start)
            {
                if (StaticGameVariables.NumOfFlares > 0)
                {
                    audioManager.PlaySound("ThrowFlare");
                    audioManager.PlaySound("FlareThrow");
                    // A flare is spent only on the Start transition. flarePos is a fresh Vector2
                    // taken from the player at that moment, so the flare does not follow later
                    // player movement.
                    StaticGameVariables.NumOfFlares--;
                    //to get around effects of reference 
                    flarePos = new Vector2(PlayerPos.X, PlayerPos.Y);
                    //make the throwing flare alpha visibile on screen
                    flareState = FlareState.Flying;
                    flareAlpha = 1.0f;
                }
                else
                {
                    // With zero flares the throw goes straight to Stop and shows the out-of-flares
                    // message, with 2f as its last argument.
                    audioManager.PlaySound("ThrowFlareOut");
                    flareState = FlareState.Stop;
                    gameMessage.GameMessageStart(GameMessage.MessageChoice.NoMoreFlares, true, 2f);
                }
            }

            // Once flare is thrown, manipulate path of flare until it finally is extinguished
            if (flareState == FlareState.Flying)
            {
                ThrowFlareUpdate();
                StaticGameVariables.BringHeliToThrownFlare = true;
            }
            // GroundBurn has no branch here, so this method leaves it unchanged. In Extinguish,
            // alpha falls 0.01 per call, about 100 calls from 1.0, before Stop.
            if (flareState == FlareState.Extinguish)
            {
                FlareFadeOut();
                if (flareAlpha <= 0f)
                {
                    flareState = FlareState.Stop;
                }
            }
        }

        // Update player thrown flares
        private void ThrowFlareUpdate()
        {
            // Gravity adds 0.1 to Y each call, bending the path downward. Scale grows while the
            // flare rises past flareHitY and shrinks after, faking height. For an Up throw, Y
            // starts at -6 against a hitY of -3, so it grows for about 30 calls. For a Down throw,
            // Y starts at 6 against a hitY of 6 and shrinks from the first call.
            Vector2 G = new Vector2(0f, 1f);
            flareDirection += G / 10;
            flarePos += flareDirection;

            // The Atan2 arguments follow the same (sin, -cos) convention, so the sprite angle
            // tracks the current velocity.
            flareAngle = (float)Math.Atan2(flareDirection.X, -flareDirection.Y);
            if (flareDirection.Y > flareHitY)
            {
                flareScale -= flareStepScale;
            }
            else
            {
                flareScale += flareStepScale;
            }

            flareRotation += 0.06f;
            FlareFirePos = new Vector2(flarePos.X, flarePos.Y);

            // Reaching the minimum scale counts as hitting the ground and ends the flight.
            if (flareScale <= flareMinScaleHeight)
            {
                flareState = FlareState.GroundBurn;
            }
        }

        // Calculate players throw flare target direction
        private void TargetDirectionCalc()
        {
            // Maps the facing angle into four throws. Values exactly on a boundary (45, -45, 135,
            // -135) fall to the final else and throw up-left. For example, 90 degrees selects the
            // upward throw with hitY -3.
            targetDirectionDegrees = playerDegrees;

            if (playerDegrees > -45f && playerDegrees < 45f)
            {
                flareAngle = MathHelper.ToRadians(45f);
                flareHitY = 1;
                flareScale = 0.5f;
            }
            else if (playerDegrees > 45f && playerDegrees < 135f)
            {
                flareAngle = MathHelper.ToRadians(0f);
                flareHitY = -3;
                flareScale = 0.5f;
            }
            else if (playerDegrees > -135f && playerDegrees < -45f)
            {
                flareAngle = MathHelper.ToRadians(180f);
                flareHitY = 6;
                flareScale = 1.0f;
            }
            else
            {
                flareAngle = MathHelper.ToRadians(315f);
                flareHitY = 1;
                flareScale = 0.5f;
            } 

            flarePower = 6f;
            Vector2 P = new Vector2(0f, -1f);
            Matrix FlareMatrix = Matrix.CreateRotationZ(flareAngle);
            flareDirection = Vector2.Transform(P, FlareMatrix);
            flareDirection *= flarePower;
        }

        // Dim thrown flare whe reached end of its journey on ground
        private void FlareFadeOut()
        {
            // The clamp stops alpha going below 0, so the Extinguish check can end on exactly 0.
            flareAlpha -= 0.01f;
            flareAlpha = MathHelper.Clamp(flareAlpha, 0f, 1f);
        }

        // Update flarefire position
        private void UpdateFlarefire(Vector2 throwFlareFirePos)
        {
            // Each call adds another burst at the given position, so it must be called every frame
            // the fire should show.
            FlareFire.AddParticles(throwFlareFirePos);
        }

        // Update flare smoke 
        private void UpdateFlareSmoke(Vector2 throwFlareFirePos)
        {
            // Like UpdateFlarefire, each call adds more smoke particles at the given position.
            FlareSmoke.AddParticles(throwFlareFirePos);
        }

        #endregion

    }
}
