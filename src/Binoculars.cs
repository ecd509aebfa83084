/*
 * Overlays a binocular view on the game: a 1280x720 region of the HUD sheet slides and rotates in
 * from the right, and while the view is up it moves the shared camera. Update drives a three-state
 * cycle. SweepIn runs each update until the texture reaches x = 0, which switches to On. While On,
 * the camera follows BinocularView and both are kept inside the map. SweepOut slides the texture
 * back out and then calls BinocReset, which clears GameplayScreen.BinocularsOn, restores camera
 * scale and returns to SweepIn. A random timer draws black eyelid bars as a blink, and Draw shows
 * control hints near the end of the sweep.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace AcidRain
{
    public class Binoculars : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        ContentManager content;
        Rectangle screenBounds;
        Rectangle titleSafeArea;
        Player player;
        SpriteFont font;

        string closeString;
        string zoomString;
        string moveString;

        /// <summary>
        /// Half of each label's measured size, used as the draw origin so a label is centred on the
        /// point passed to DrawString.
        /// </summary>
        Vector2 zoomOrigin;
        Vector2 moveOrigin;
        Vector2 closeOrigin;
        Vector2 buttonBPos;
        Vector2 leftTriggerPos;
        Vector2 rightTriggerPos;
        Vector2 leftThumbPos;
        /// <summary>
        /// Bottom-centre origins, so each button icon sits on top of whatever Y it is drawn at (the
        /// safe-area bottom).
        /// </summary>
        Vector2 buttonBOrigin;
        Vector2 leftTriggerOrigin;
        Vector2 rightTriggerOrigin;
        Vector2 leftThumbOrigin;

        /// <summary>
        /// Public flags that only choose pressed or unpressed icons in Draw; Update overwrites
        /// IsButtonBPressed during both sweeps.
        /// </summary>
        public bool IsButtonBPressed;
        public bool IsRightTriggerPressed;
        public bool IsLeftTriggerPressed;
        public bool IsLeftThumbStickPressed;

        /// <summary>
        /// Recomputed every Draw: pulsate = sin(6t) + 1 lies in [0, 2], so the scale lies in [1.0,
        /// 1.2]; at t = 0 it is 1.1.
        /// </summary>
        float thumbStickScale;
        double time;
        float pulsate;

        /// <summary>
        /// The field starts at its default value, SweepIn, so the first Update already begins
        /// sliding the view in; this class never sets SweepOut itself.
        /// </summary>
        public BinocState binocState;
        public enum BinocState
        {
            SweepIn,
            SweepOut,
            On
        };

        Texture2D blankTexture;
        /// <summary>
        /// Eyelid bars are drawn with this alpha; nothing shown here changes it from fully opaque.
        /// </summary>
        byte alpha = 255;

        /// <summary>
        /// Top-left of the binocular texture in screen pixels; it starts one screen width to the
        /// right, off screen.
        /// </summary>
        Vector2 binocTexturePos;
        /// <summary>
        /// World-space point that CameraBinocsAttach centres the camera on while On.
        /// </summary>
        public Vector2 BinocularView;
        float binocRotation;
        /// <summary>
        /// Tilt of the texture in degrees, stepped by 1.7 per sweep update; it also gates the hints
        /// in Draw (below 3).
        /// </summary>
        float degrees;
        public float maxBinocSpeed = 40f;

        #region Blink

        Vector2 origin;
        /// <summary>
        /// The top lid grows downward from y = 0; the bottom lid always starts at y = 620, so 100
        /// pixels reaches the 720 bottom edge.
        /// </summary>
        int eyeLidTopHeight;
        int eyeLidBottomHeight;
        /// <summary>
        /// Seconds since the last blink; compared with blinkInterval, a whole number of seconds
        /// from 2 to 9 because Next's upper bound is exclusive.
        /// </summary>
        float blinkTimer;
        int blinkInterval;
        public bool blink;

        #endregion

        /// <summary>
        /// Sets up game and content services and binoculars object
        /// </summary>
        /// <param name="game">Instance of the main game</param>
        /// <param name="player">Instance of the player</param>
        public Binoculars(Game game, Player player)
            : base(game)
        {
            this.player = player;
            // Both services must be registered on the game before this constructor runs, or the
            // casts yield nothing usable.
            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
            content = (ContentManager)game.Services.GetService(typeof(ContentManager));
        }

        /// <summary>
        /// Initialize content agnostic functions and variables
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Load the assets and content for the class
        /// </summary>
        protected override void LoadContent()
        {            
            screenBounds = new Rectangle(0, 0,
                                  GraphicsDevice.Viewport.Width,
                                  GraphicsDevice.Viewport.Height);

            titleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;

            font = content.Load<SpriteFont>("Fonts/DayRoman36");

            closeString = "Close";
            zoomString = "Zoom";
            moveString = "Move";

            closeOrigin = font.MeasureString(closeString) / 2;
            zoomOrigin = font.MeasureString(zoomString) / 2;
            moveOrigin = font.MeasureString(moveString) / 2;

            buttonBOrigin = new Vector2(ScreenManager.ButtonB.Width / 2, ScreenManager.ButtonB.Height);
            leftTriggerOrigin = new Vector2(ScreenManager.LeftTrigger.Width / 2, ScreenManager.LeftTrigger.Height );
            rightTriggerOrigin = new Vector2(ScreenManager.RightTrigger.Width / 2, ScreenManager.RightTrigger.Height);
            leftThumbOrigin = new Vector2(ScreenManager.LeftThumbStick.Width / 2, ScreenManager.LeftThumbStick.Height);

            // Right edge of the safe area, moved left by the icon width, its half width and 10
            // pixels; Draw moves it further left by half the Close label's width.
            buttonBPos = new Vector2(titleSafeArea.Right - ScreenManager.ButtonB.Width - buttonBOrigin.X - 10, titleSafeArea.Bottom);
            // The triggers sit 90 pixels either side of the safe-area centre, framing the Zoom
            // label drawn at screen centre.
            leftTriggerPos = new Vector2(titleSafeArea.X + (titleSafeArea.Width / 2) - 90, titleSafeArea.Bottom);
            rightTriggerPos = new Vector2(titleSafeArea.X + (titleSafeArea.Width / 2) + 90, titleSafeArea.Bottom);
            leftThumbPos = new Vector2(titleSafeArea.Left + ScreenManager.LeftThumbStick.Width / 2, titleSafeArea.Bottom);

            blankTexture = content.Load<Texture2D>("MenuGraphics/blank");

            binocTexturePos = new Vector2(1280, 0);            
            // Starting tilt is 35 degrees, with the lids at their resting sizes; the same values
            // are restored by BinocReset.
            origin = new Vector2(1280, 360);
            degrees = 35;
            eyeLidTopHeight = 20;
            eyeLidBottomHeight = 100;
            blinkInterval = Engine.Random.Next(2, 10);

            // Starts the view on the player; SweepIn also snaps it back to the player on every
            // update.
            BinocularView = Player.PlayerPos;

            base.LoadContent();
        }

        /// <summary>
        /// Call the states for the binoculars
        /// Update the specific state
        /// </summary>
        /// <param name="gameTime">Reference to a snameshot of timing values</param>
        public override void Update(GameTime gameTime)
        {
            #region Blink Interval
            float elapsed = (float)(gameTime.ElapsedGameTime.TotalSeconds);

            blinkTimer += elapsed;

            // Once the timer passes the interval, BlinkEye runs every update until the top lid
            // reaches 620. Starting from 20 at 60 per update, that takes 10 updates, and then the
            // timer and interval are reset.
            if (blinkTimer >= blinkInterval)
            {
                blink = true;
                BlinkEye();
            }
            #endregion

            //SweepIn
            if (binocState == BinocState.SweepIn)
            {
                BinocularView = Player.PlayerPos;
                IsButtonBPressed = false;
                BinocSweepIn();
            }

            //SweepOut
            if (binocState == BinocState.SweepOut)
            {
                // While leaving, the Close button shows as pressed and the lids are drawn;
                // SweepOutBlink sets them to cover the full 720-pixel height.
                IsButtonBPressed = true;
                blink = true;
                BinocSweepOut();
            }

            //On
            if (binocState == BinocState.On)
            {

                // Order matters: the camera is placed from BinocularView and clamped before the
                // view itself is clamped, so a view clamp reaches the camera on the next update.
                CameraBinocsAttach();
                CameraScreenBoundryForBinocs();
                BinocScreenBoundry();
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Draw the binoculars 
        /// </summary>
        /// <param name="gameTime">Reference to a snameshot of timing values</param>
        public override void Draw(GameTime gameTime)
        {
            // One Begin/End pair per frame. The eyelids are drawn before the binocular texture, so
            // the texture overlaps them.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            thumbStickScale = 1.0f;
            time = gameTime.TotalGameTime.TotalSeconds;
            pulsate = (float)Math.Sin(time * 6) + 1;
            thumbStickScale += pulsate * 0.1f;

            //Draw Blink
            if (blink)
            {
                spriteBatch.Draw(blankTexture, new Rectangle(0, 0, screenBounds.Width, eyeLidTopHeight),
                                    new Color(0, 0, 0, +alpha));
                spriteBatch.Draw(blankTexture, new Rectangle(0, 620, screenBounds.Width, eyeLidBottomHeight),
                    new Color(0, 0, 0, +alpha));
            }

            // Rotation is about the texture's top-left corner (origin 0,0), so a positive tilt
            // swings the frame down from that corner.
            spriteBatch.Draw(HUD.HUDSheet, binocTexturePos, new Rectangle(0, 304, 1280, 720), Color.White, binocRotation, new Vector2(0, 0), 1, SpriteEffects.None, 0);

            // Sweeping in from 35 at 1.7 per step, degrees drops below 3 after 19 steps (2.7). The
            // texture reaches x = 0 only after 22 steps (1280 / 60 rounded up), so the hints
            // appear just before the state becomes On.
            if (degrees < 3)
            {
                //Control Hints

                spriteBatch.DrawString(font, moveString, new Vector2(titleSafeArea.Left + moveOrigin.X + ScreenManager.LeftThumbStick.Width, titleSafeArea.Bottom - (moveOrigin.Y / 2) - 4), Color.White, 0, moveOrigin, 1, SpriteEffects.None, 0);

                // Only the thumbstick icon pulses when its flag is set; the other buttons swap to
                // a pressed texture instead.
                if (IsLeftThumbStickPressed)
                    spriteBatch.Draw(ScreenManager.LeftThumbStick, leftThumbPos, null, Color.White, 0, leftThumbOrigin, thumbStickScale, SpriteEffects.None, 0);
                else
                    spriteBatch.Draw(ScreenManager.LeftThumbStick, leftThumbPos, null, Color.White, 0, leftThumbOrigin, 1, SpriteEffects.None, 0);                

                spriteBatch.DrawString(font, closeString, new Vector2(titleSafeArea.Right - closeOrigin.X, titleSafeArea.Bottom - closeOrigin.Y / 2 - 4), Color.White, 0, closeOrigin, 1, SpriteEffects.None, 0);

                // Shifted left by half the Close label width so the icon sits beside the label
                // instead of under it.
                if (IsButtonBPressed)
                    spriteBatch.Draw(ScreenManager.ButtonBPressed, new Vector2(buttonBPos.X - closeOrigin.X, buttonBPos.Y), null, Color.White, 0, buttonBOrigin, 1, SpriteEffects.None, 0);
                else
                    spriteBatch.Draw(ScreenManager.ButtonB, new Vector2(buttonBPos.X - closeOrigin.X, buttonBPos.Y), null, Color.White, 0, buttonBOrigin, 1, SpriteEffects.None, 0);
                
                spriteBatch.DrawString(font, zoomString, new Vector2(screenBounds.Width / 2, titleSafeArea.Bottom - (zoomOrigin.Y / 2) - 4), Color.White, 0, zoomOrigin, 1, SpriteEffects.None, 0);

                if (IsRightTriggerPressed)
                    spriteBatch.Draw(ScreenManager.RightTriggerPressed, rightTriggerPos, null, Color.White, 0, rightTriggerOrigin, 1, SpriteEffects.None, 0);
                else
                    spriteBatch.Draw(ScreenManager.RightTrigger, rightTriggerPos, null, Color.White, 0, rightTriggerOrigin, 1, SpriteEffects.None, 0);

                if (IsLeftTriggerPressed)
                    spriteBatch.Draw(ScreenManager.LeftTriggerPressed, leftTriggerPos, null, Color.White, 0, leftTriggerOrigin, 1, SpriteEffects.None, 0);
                else
                    spriteBatch.Draw(ScreenManager.LeftTrigger, leftTriggerPos, null, Color.White, 0, leftTriggerOrigin, 1, SpriteEffects.None, 0);
                
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        #region Binoc functions

        /// <summary>
        /// Sweep the binoculars into the screen from the right to the left
        /// </summary>
        private void BinocSweepIn()
        {
            // Each update moves the texture 60 left and 40 up, clamped to the screen. A texture
            // left at y = 720 by a sweep-out reaches y = 0 after 18 steps. The rotation is clamped
            // to [0, 1] radians, so it stops at 0 once degrees goes negative.
            degrees -= 1.7f;
            binocTexturePos.X -= 60;
            binocTexturePos.X = MathHelper.Clamp(binocTexturePos.X, 0, 1280);
            binocTexturePos.Y -= 40;
            binocTexturePos.Y = MathHelper.Clamp(binocTexturePos.Y, 0, 720);
            binocRotation = MathHelper.ToRadians(degrees);
            binocRotation = MathHelper.Clamp(binocRotation, 0f, 1f);

            // Entry to On depends only on the horizontal position, not on degrees or Y.
            if (binocTexturePos.X <= 0)
                binocState = BinocState.On;
        }

        /// <summary>
        /// Sweep the binoculars out the screen from the left to the right
        /// </summary>
        private void BinocSweepOut()
        {
            // Mirror of BinocSweepIn: 60 right and 40 down per update. After 22 steps X is clamped
            // at 1280 and Y at 720, which are the positions the next sweep-in starts from.
            degrees += 1.7f;
            binocTexturePos.X += 60;
            binocTexturePos.X = MathHelper.Clamp(binocTexturePos.X, 0, 1280);

            binocTexturePos.Y += 40;
            binocTexturePos.Y = MathHelper.Clamp(binocTexturePos.Y, 0, 720);
            binocRotation = MathHelper.ToRadians(degrees);
            binocRotation = MathHelper.Clamp(binocRotation, 0f, 1f);

            // The lids are forced to full cover on every sweep-out update, before the exit check.
            SweepOutBlink();
            if (binocTexturePos.X >= 1280)
                BinocReset();
        }

        /// <summary>
        /// Resets the values for the binoculars
        /// </summary>
        private void BinocReset()
        {
            // The texture position is not reset here because the sweep-out has already left it off
            // screen. Restoring camera scale to 1 undoes any zoom used while the view was up.
            binocState = BinocState.SweepIn;
            GameplayScreen.BinocularsOn = false;
            ScreenManager.Camera.scale = 1;
            degrees = 35;
            eyeLidTopHeight = 20;
            eyeLidBottomHeight = 100;
            blink = false;
        }
        #endregion

        /// <summary>
        /// Function which blinks the players eye 
        /// </summary>
        private void BlinkEye()
        {
            // Only the top lid animates: it grows 60 pixels per call and is clamped to 620, where
            // it meets the fixed bottom lid.
            eyeLidTopHeight += 60;
            eyeLidTopHeight = (int)MathHelper.Clamp((float)eyeLidTopHeight, 0, 620);
            eyeLidBottomHeight = 100;

            // A full close ends the blink and picks a new random interval of 2 to 9 seconds.
            if(eyeLidTopHeight >= 620)
            {
                blink = false;
                blinkTimer = 0;
                eyeLidTopHeight = 20;
                blinkInterval = Engine.Random.Next(2, 10);
            }
        }

        /// <summary>
        /// Ensures the eyelids come back with the perspective changes
        /// </summary>
        private void SweepOutBlink()
        {
            // 620 plus the bottom lid's 100 pixels starting at y = 620 covers the whole 720-pixel
            // screen height.
            eyeLidTopHeight = 620;
            eyeLidBottomHeight = 100;
        }

        #region Cam Binoc backup

        private void CameraBinocsAttach()
        {
            // Centres a player-sized box at BinocularView in a view that shows screen size / scale
            // world units. Example: with scale 1 and a width of 1280, X = view.X + width/2 - 640;
            // at scale 2 the last term becomes 320.
            ScreenManager.Camera.Position.X = BinocularView.X + Player.PlayerRect.Width / ScreenManager.Camera.scale / 2 - screenBounds.Width / ScreenManager.Camera.scale / 2;
            ScreenManager.Camera.Position.Y = BinocularView.Y + Player.PlayerRect.Height / ScreenManager.Camera.scale / 2 - screenBounds.Height / ScreenManager.Camera.scale / 2;
        }

        private void CameraScreenBoundryForBinocs()
        {
            // The camera may go 160/scale past the left edge and 1100/scale above the top. Its
            // right and bottom limits are the map size less the screen size (minus 155 and 110
            // pixels), divided by scale. Example: at scale 1 with a width of 1280, the largest X
            // is TotalMapWidth - 1125.
            if (ScreenManager.Camera.Position.X < (screenBounds.Left - 160) / ScreenManager.Camera.scale)
            {
                ScreenManager.Camera.Position.X = (screenBounds.Left - 160) / ScreenManager.Camera.scale;
            }

            if (ScreenManager.Camera.Position.Y < screenBounds.Top - 1100f / ScreenManager.Camera.scale)
            {
                ScreenManager.Camera.Position.Y = screenBounds.Top - 1100f / ScreenManager.Camera.scale;
            }               

            if (ScreenManager.Camera.Position.X > Terrain.TotalMapWidth - (screenBounds.Width - 155) / ScreenManager.Camera.scale)
            {
                ScreenManager.Camera.Position.X = Terrain.TotalMapWidth - (screenBounds.Width - 155) / ScreenManager.Camera.scale;
            }

            if (ScreenManager.Camera.Position.Y > Terrain.TotalMapHeight - (screenBounds.Height - 110) / ScreenManager.Camera.scale)
            {
                ScreenManager.Camera.Position.Y = Terrain.TotalMapHeight - (screenBounds.Height - 110) / ScreenManager.Camera.scale;
            }
        }

        private void BinocScreenBoundry()
        {
            // Keeps the view point at x ≥ 0 and far enough from the right and bottom map edges
            // that a player-sized box at that point stays inside the map.
            if (BinocularView.X < screenBounds.Left)
            {
                BinocularView.X = screenBounds.Left;
            }                

            if (BinocularView.Y > Terrain.TotalMapHeight - Player.PlayerRect.Height)
            {
                BinocularView.Y = Terrain.TotalMapHeight - Player.PlayerRect.Height;
            }                

            if (BinocularView.X > Terrain.TotalMapWidth - Player.PlayerRect.Width)
            {
                BinocularView.X = Terrain.TotalMapWidth - Player.PlayerRect.Width;
            }                
        }
        #endregion
    }
}
