/*
 * Shows a cutscene overlay near the right edge of the title-safe area. It draws one or two
 * animated clips with a drop shadow, a Continue cloud and an A-button icon, and can also drive the
 * shared treasure chest. PlayCinematic1 must hand over the clip first, because Update and Draw use
 * cinematic1 without a null check. Update moves screenState from ScreenOn (fade and zoom in) to
 * ScreenRun, then to ScreenOff (fade and zoom out) on A, Space or the timer. At the end of the
 * fade, CinematicsReset rewinds the clips and returns to ScreenOn.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace AcidRain
{
    /// <summary>
    /// Runs as its own game component, so the framework drives Update and Draw each frame. Which
    /// phase the overlay is in is decided by screenState, not by Enabled or Visible.
    /// </summary>
    public class Cinematics : Microsoft.Xna.Framework.DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        ContentManager content;
        /// <summary>
        /// Taken from the game's services in the constructor and used only for the select sound
        /// when Continue is pressed.
        /// </summary>
        AudioManager audioManager;

        // Information about the player
        private int playerIndex;

        // Text
        Rectangle screenBounds;
        Rectangle titleSafeArea;
        SpriteFont labelFont;
        Texture2D dialogBoxTexture;
        string ButtonAString;
        /// <summary>
        /// Set when Continue closes the box, by a press or by the timer, and cleared only by
        /// CinematicsReset. Draw reads it to swap in the pressed button icon.
        /// </summary>
        public bool IsButtonAPressed;

        // Gamepad State
        GamePadState prevState;
        KeyboardState prevKeyState;

        // Timer for PressAtoContinue
        float timer = 0;
        /// <summary>
        /// Set only through PlayCinematic1; when true, Update closes the overlay on its own once
        /// timer passes 4 seconds.
        /// </summary>
        bool closeOnTimer;

        // Smoke Puffs
        public GenericParticleClass gameScreenSmoke;

        // Cinematic Sequence
        private int numOfCinematics;
        /// <summary>
        /// Belongs to the caller and arrives through PlayCinematic1. It must be non-null before the
        /// first Update or Draw, since both use it unconditionally.
        /// </summary>
        AnimatedTexture cinematic1;
        /// <summary>
        /// Used only when numOfCinematics is 2. In that case it must be supplied through
        /// PlayCinematic2 before CinematicsPlay or CinematicsReset reaches it.
        /// </summary>
        AnimatedTexture cinematic2;
        /// <summary>
        /// Public flag. Update clears it once the chest has fully faded, and it decides whether
        /// Continue fades the chest first or closes the box straight away.
        /// </summary>
        public bool playChestAnime;

        private bool loopAnime1;
        private bool loopAnime2;

        // Chest Treasure
        private string treasureCoinType;

        private Vector2 cineScreenPosition;
        /// <summary>
        /// Scale and alpha start at zero and always move together in 0.1 steps, so the actor grows
        /// as it fades in and shrinks as it fades out.
        /// </summary>
        private float cineActorScale;
        private float cineActorAlpha;

        // CineMactic mState
        public CimematicState cineMaticState;
        /// <summary>
        /// Recomputed every frame by CinematicsPlay and read by Draw to choose which clip to show.
        /// </summary>
        private CineMaticSequence Sequence;

        /// <summary>
        /// While true and playChestAnime is set, Update re-enables the chest every frame. Continue
        /// sets it false to start the chest fade-out, and Update sets it back to true once the
        /// chest is gone.
        /// </summary>
        public bool chestOn = true;

        // Cinematic Screen
        public ScreenState screenState;

        // CineMatic CinematicState
        public enum CimematicState
        {
            Play,
            Stop
        }
        // Screen State
        public enum ScreenState
        {
            /// <summary>
            /// ScreenOn is the default value of screenState, so a new component starts fading in on
            /// its very first Update.
            /// </summary>
            ScreenOn,
            ScreenOff,
            ScreenRun,
        }
        
        
        enum CineMaticSequence
        {
            Sequence1,
            Sequence2,
        }
        
        
        /// <summary>
        /// The three services must be registered before this constructor runs; GetService returns
        /// null for a missing service, and the fields would stay null.
        /// </summary>
        public Cinematics(Game game)
            : base(game)
        {
            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
            content = (ContentManager)game.Services.GetService(typeof(ContentManager));
            audioManager = (AudioManager)game.Services.GetService(typeof(AudioManager));
        }


        public override void Initialize()
        {
            base.Initialize();
        }


        protected override void LoadContent()
        {
            screenBounds = new Rectangle(0, 0, Game.GraphicsDevice.Viewport.Width,
                                              Game.GraphicsDevice.Viewport.Height);
            
            titleSafeArea = this.GraphicsDevice.Viewport.TitleSafeArea;
            labelFont = content.Load<SpriteFont>("Fonts/DayRoman36");

            ButtonAString = "Continue";

            dialogBoxTexture = content.Load<Texture2D>("Fonts/DialogCloud");

            // The anchor sits 128 pixels left of the safe area's right edge and 240 below its top.
            // For example, with Right 1216 and Top 36 it is (1088, 276), and Draw offsets every
            // element from this point.
            cineScreenPosition = new Vector2(((titleSafeArea.Right -128)), titleSafeArea.Top + 240);

            // The particle component is built once here and shared for the life of this overlay.
            gameScreenSmoke = new GenericParticleClass(Game, 20, 

                "Particle Textures/MenuSmoke",     // Smoke Puff Location            
                                                    // Structure of Smoke
                0,    // L - Random life of the particles
                0,   // R - Random movement within 150 degree left
                0, // R - Random movement within 150 degree right
                0, // U - Random movement with 300 degree up
                              
                                                    // Position Settings                          
                0.5f,                               // Initial Fade In
                3f,                                 // Fade In Rate  
                .5f,                                // Bottom Height to Fade Out
                2.5f,                                 // Top Height to Fade Out

                                                    // Color Settings
                2,
                5,
                (float)(-Math.PI * 0.25),                 // min angle   
                (float)(Math.PI * 0.25),                  // max angle          
                SpriteBlendMode.AlphaBlend,       // Sprite Effect
                false,                             // Is there more than 1 image in the pic file
                24,                                 // Number of Frames in the pic file
                true,                              // Scroller texture
                0,                                 // min delay for many image: amount of delay before flickering images
                180,                               // max delay for many image: set images to flicker within an area
                false,
            
                0.0f,
                0.0f,
                0.0f,
                0.0f

                );

            // Registering the smoke with Game.Components lets the framework drive it. It starts
            // disabled and hidden, so it neither updates nor draws until Enabled and Visible are
            // set true, even though Update feeds it particles every frame.
            Game.Components.Add(gameScreenSmoke);
            gameScreenSmoke.InWorld = false;
            gameScreenSmoke.Enabled = gameScreenSmoke.Visible = false;
            
            base.LoadContent();
        }



        /// <summary>
        /// Only stores the options. It does not rewind cinematic1 or touch screenState, so the clip
        /// plays from whatever frame it already holds; CinematicsReset is what rewinds clips after
        /// a close.
        /// </summary>
        public void PlayCinematic1(int numOfCinematics, bool playChestAnime, bool loopAnime1, bool loopAnime2, 
                                                AnimatedTexture cinematic1, int playerIndex, bool closeOnTimer)
        {
            this.numOfCinematics = numOfCinematics;
            this.playChestAnime = playChestAnime;
            this.loopAnime1 = loopAnime1;
            this.loopAnime2 = loopAnime2;
            this.cinematic1 = cinematic1;
            this.playerIndex = playerIndex;
            this.closeOnTimer = closeOnTimer;
        }


        /// <summary>
        /// Stores the second clip; it only matters when PlayCinematic1 was given numOfCinematics
        /// equal to 2.
        /// </summary>
        public void PlayCinematic2(AnimatedTexture cinematic2)
        {
            this.cinematic2 = cinematic2;
        }


        public void TreasureCoinType(string TreasureCoinType)
        {
            this.treasureCoinType = TreasureCoinType;
        }
                
        public override void Update(GameTime gameTime)
        {
            // Frame time in seconds drives the clip frames and the auto-close timer.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
                             
            // Cinematic Box comes up
            if (screenState == ScreenState.ScreenOn)
            {
                ScreenUp();
                // Starting from zero, ScreenUp adds 0.1 per frame, so the box reaches full alpha
                // after about ten frames and then stays in ScreenRun until Continue.
                if (cineActorAlpha >= 1.0f) screenState = ScreenState.ScreenRun;
            }
            
                    
            // Playing Chest Animation it is outside the CinematicsPlay Method
            if (playChestAnime == true)
            {
                // Treasure Chest appears
                if (chestOn == true)
                {
                    // Reasserted every frame rather than once, so the chest stays shown for as
                    // long as chestOn holds.
                    ScreenManager.treasureChest.Enabled = ScreenManager.treasureChest.Visible = true;
                }
                else
                {
                    // Treasure Fade Out;
                    ScreenManager.TreasureChestFadeOut = true;
                    // The chest's own alpha decides when its fade is finished. Only then does the
                    // box start closing, so chest and box fade one after the other, not together.
                    if (ScreenManager.treasureChest.alphaAnime <= 0.0f)
                    {
                        screenState = ScreenState.ScreenOff;
                        playChestAnime = false;
                        // Restoring chestOn and clearing the fade flag leaves the chest ready for
                        // the next time the chest option is used.
                        chestOn = true;
                        ScreenManager.treasureChest.Enabled = ScreenManager.treasureChest.Visible = false;
                        ScreenManager.TreasureChestFadeOut = false;
                    }
                }
            }  

            
            // Playing Cinematics
            CinematicsPlay(elapsed);
            // Smoke Puff
            UpdateScreenSmoke(cineScreenPosition);

            
            // Cinematic Box goes down
            if (screenState == ScreenState.ScreenOff)
            {
                // Runs every frame while in ScreenOff; alpha drops by 0.1 per frame, so from full
                // it reaches zero in about ten frames.
                ScreenDown();
                // Reset the Cinematics back to it original values
                if (cineActorAlpha <= 0.0f)
                {
                    // The reset sets screenState back to ScreenOn, so while this component keeps
                    // updating, the box begins fading in again on the next frame.
                    CinematicsReset(); 
                    cineMaticState = CimematicState.Stop;
                }
            }

            
            // Set Timer, if closeOnTimer is true
            timer += elapsed;
            // With closeOnTimer set, the overlay closes itself about 4 seconds after the last reset,
            // as if Continue had been pressed: with a chest shown, the chest fades first. The
            // timer keeps running either way and is cleared only by CinematicsReset.
            if (closeOnTimer)
            {                
                if (timer >= 4.0f)
                {
                    if (playChestAnime == true)
                    {
                        chestOn = false;
                        // Once past 4 seconds this runs every frame, holding the chest fade in
                        // progress until Update's chest block finishes it.
                        ScreenManager.treasureChest.treasureAnimState = TreasureChest.TreasureAnimState.none;
                    }
                    else
                    {
                        // Repeats every frame after 4 seconds until the fade-out reset clears
                        // timer, so screenState stays at ScreenOff for the whole fade.
                        IsButtonAPressed = true;
                        screenState = ScreenState.ScreenOff;
                    }
                }
            }


            /////////////////////////  KEYBOARD AND GAMEPAD     ///////////////////

            GamePadState currentState = GamePad.GetState((PlayerIndex)playerIndex);
            // playerIndex defaults to zero, which casts to PlayerIndex.One until PlayCinematic1
            // sets it.
            KeyboardState currentKeyState = Keyboard.GetState();

            // Continue on A or Space
            if ((currentState.Buttons.A == ButtonState.Pressed &&
                prevState.Buttons.A == ButtonState.Released) ||
                (currentKeyState.IsKeyDown(Keys.Space) && prevKeyState.IsKeyUp(Keys.Space)))
            {
                // Space is edge-checked like the A button, so holding it counts as one press.
                audioManager.PlaySound("SelectA");

                // With a chest shown, the first Continue only fades the chest. The box closes
                // later, when Update sees the chest alpha reach zero.
                if (playChestAnime == true)
                {
                    chestOn = false; 
                    ScreenManager.treasureChest.treasureAnimState = TreasureChest.TreasureAnimState.none;
                }
                else
                {
                    // Without a chest, Continue closes the box directly and switches the icon to
                    // its pressed texture.
                    IsButtonAPressed = true;
                    screenState = ScreenState.ScreenOff;
                }
            }

            // Saving the pad and keyboard states makes the next frame see only a fresh press of A
            // or Space as a new press.
            prevState = currentState;
            prevKeyState = currentKeyState;
            /////////////////////////////////////////////////////////////////////////////////


            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Uses its own Begin and End pair on the shared SpriteBatch, so it must not run inside
            // another Begin on that batch.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            switch (Sequence)
            {
                case CineMaticSequence.Sequence1:
                    // Shadow pass: the same frame is drawn 15 pixels right and 20 up in black at
                    // alpha 30 of 255, under the actor.
                    cinematic1.DrawFrame(this.spriteBatch,
                        new Vector2(cineScreenPosition.X + 15, cineScreenPosition.Y - 20),
                        new Color(0, 0, 0, 30), 0.0f,
                                   cineActorScale, SpriteEffects.None, 0.0f);
                    // The actor's alpha follows cineActorAlpha, but the shadow's alpha is fixed at
                    // 30, so the shadow keeps its strength while the actor fades.
                    cinematic1.DrawFrame(this.spriteBatch, cineScreenPosition, 
                        new Color(1.0f, 1.0f, 1.0f, cineActorAlpha), 0.0f,
                                   cineActorScale, SpriteEffects.None, 0.0f);
                break;

                case CineMaticSequence.Sequence2:
                    cinematic2.DrawFrame(this.spriteBatch, 
                        new Vector2(cineScreenPosition.X + 15, cineScreenPosition.Y - 20),
                        new Color(0, 0, 0, 30), 0.0f,
                                   cineActorScale, SpriteEffects.None, 0.0f);
                    cinematic2.DrawFrame(this.spriteBatch, cineScreenPosition, 
                        new Color(1.0f, 1.0f, 1.0f, cineActorAlpha), 0.0f,
                                   cineActorScale, SpriteEffects.None, 0.0f);
                break;                
            }

            // Draw Dialog Box
            spriteBatch.Draw(dialogBoxTexture, new Rectangle((int)cineScreenPosition.X - 55, (int)cineScreenPosition.Y +175, 145, 45),
                                                new Color(255, 255, 255, 150)); 
            // Draw Text
            spriteBatch.DrawString(labelFont, ButtonAString,
                               new Vector2((cineScreenPosition.X - 20), (cineScreenPosition.Y + 180)),
                               Color.Black, 0, new Vector2(0, 0), .5f, SpriteEffects.None, 0f);

            // The Continue cloud, label and button are drawn in every state, including during fade
            // in and out; only the button texture changes.
            if (IsButtonAPressed)
            spriteBatch.Draw(ScreenManager.ButtonAPressed, 
                               new Vector2((cineScreenPosition.X - 50), (cineScreenPosition.Y + 180)),
                               null, Color.White, 0, new Vector2(0, 0), .5f, SpriteEffects.None, 0f);
            else
            spriteBatch.Draw(ScreenManager.ButtonA,
                               new Vector2((cineScreenPosition.X - 50), (cineScreenPosition.Y + 180)),
                               null, Color.White, 0, new Vector2(0, 0), .5f, SpriteEffects.None, 0f);

            spriteBatch.End();

            base.Draw(gameTime);
        }



        /// <summary>
        /// Each value is clamped before the step, so after the step it can sit up to 0.1 below
        /// zero. Update's &lt;= 0 test still ends the fade, and the next ScreenUp clamps it back to
        /// zero.
        /// </summary>
        private void ScreenDown()
        {
            // fade the effect
            cineActorAlpha = MathHelper.Clamp(cineActorAlpha, 0.0f, 1.0f);
            cineActorAlpha -= 0.1f;
            // zoom out effect
            cineActorScale = MathHelper.Clamp(cineActorScale, 0.0f, 1.0f);
            cineActorScale -= 0.1f;
        }

        /// <summary>
        /// Like ScreenDown, the clamp applies before the step, so alpha can briefly exceed 1.0 by
        /// one step; that is why Update tests &gt;= 1.0.
        /// </summary>
        private void ScreenUp()
        {                                         
            // fade the effect
            cineActorAlpha = MathHelper.Clamp(cineActorAlpha, 0.0f, 1.0f);
            cineActorAlpha += 0.1f;
            // zoom in effect
            cineActorScale = MathHelper.Clamp(cineActorScale, 0.0f, 1.0f);
            cineActorScale += 0.1f;
        }

        private void CinematicsReset()
        {
            // Returning to ScreenOn together with zero alpha and scale makes the next frame start
            // a fresh fade-in.
            screenState = ScreenState.ScreenOn;
            Sequence = CineMaticSequence.Sequence1;
            IsButtonAPressed = false;
            
            cinematic1.Reset();
            cinematic1.Play();
            
            // cinematic2 is touched only in the two-clip case, so it may stay null when a single
            // clip is used.
            if (numOfCinematics == 2)
            {
                cinematic2.Reset();
                cinematic2.Play();
            }          

            cineActorAlpha = 0;
            cineActorScale = 0;
            // Clearing timer here is what stops the auto-close branch from firing again during the
            // next run.
            timer = 0;
        }


        /// <summary>
        /// Advances cinematic1 every frame and falls back to Sequence1. Once cinematic1 reports a
        /// FrameCountDown of 1 or less, it either keeps it playing or pauses it. In the two-clip
        /// case it then hands the display and frame updates to cinematic2.
        /// </summary>
        private void CinematicsPlay(float elapsed)
        {
            cinematic1.UpdateFrame(elapsed);
            Sequence = CineMaticSequence.Sequence1;

            // For clip 1 to reach this point and let clip 2 advance, its FrameCountDown must come
            // down to 1 or less.
            if (cinematic1.FrameCountDown <= 1)
            {
                if (loopAnime1)
                    cinematic1.Play();
                else
                    cinematic1.Pause();

                
                
                // Sequence is set to Sequence2 only on frames where this condition holds, so Draw
                // shows clip 2 only while clip 1 sits at its end.
                if (numOfCinematics == 2)
                {
                    Sequence = CineMaticSequence.Sequence2;
                    cinematic2.UpdateFrame(elapsed);
                    if (cinematic2.FrameCountDown <= 1)
                    {
                        if (loopAnime2)
                            cinematic2.Play();
                        else
                            cinematic2.Pause();
                    }
                }
                
                        
            }
        }

        /// <summary>
        /// Emits particles at the given point every call. The shared smoke component only shows
        /// them when it is enabled and visible.
        /// </summary>
        public void UpdateScreenSmoke(Vector2 smokePos)
        {
            gameScreenSmoke.AddParticles(smokePos);
        }
    }
}
