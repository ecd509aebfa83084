/*
 * Draws the screen-space HUD as a drawable game component. It shows corner panels, a health jar
 * whose milk drains with the player's health, a flare counter, a rescue ankh and counter, and one
 * small ankh and health bar per entry in the actor manager's list. Update reads shared state from
 * StaticGameVariables and Player: it syncs counters, picks the milk tint, pulses sprites and feeds
 * particle emitters. Draw queues every sprite in one deferred batch, flags dead companions, plays
 * the help sound and advances the screen-fade transitions. LoadContent must run before Update or
 * Draw, because it loads the font and sheets and builds the emitters and layout.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace AcidRain
{
    /// <summary>
    /// Owns four particle emitters that it adds to Game.Components, so they update and draw as
    /// separate components and are not drawn by this class.
    /// </summary>
    public class HUD : DrawableGameComponent
    {
        #region Fields
        

        /// <summary>
        /// Its actorList sets the order, and so the vertical slot, of each companion row drawn in
        /// Draw.
        /// </summary>
        ActorManager actorManager;

        /// <summary>
        /// Taken from the game services, so the service must be registered before this component is
        /// constructed.
        /// </summary>
        SpriteBatch spriteBatch;
        AudioManager audioManager;

        ContentManager content;
        
        Texture2D mapObjectsSheet;
        
        public bool MapToCaveTransitionOn;
        public bool CaveToMapTransitionOn;
        
        SpriteFont font;
        
        /// <summary>
        /// Read once in LoadContent; every HUD position is derived from it, so a later viewport
        /// change does not move the HUD.
        /// </summary>
        Rectangle titleSafeArea;

        Texture2D blankTexture;

        /// <summary>
        /// Static, so one sheet is shared by every HUD instance; it stays null until the first
        /// LoadContent.
        /// </summary>
        public static Texture2D HUDSheet;

        int rescues;
        /// <summary>
        /// Cached text for Rescues; it stays null until the value first changes, which is why Draw
        /// falls back to an empty string.
        /// </summary>
        string rescueString;

        /// <summary>
        /// The setter rebuilds the string only when the value differs. Setting 0 on a fresh
        /// instance changes nothing and leaves rescueString null.
        /// </summary>
        public int Rescues
        {
            get { return rescues; }
            set 
            {
                if (value != rescues)
                {
                    rescues = value;
                    rescueString = rescues.ToString();
                }
            }
        }
        int flares;
        string flareString;

        /// <summary>
        /// Same caching as Rescues. If NumOfFlares is 0 from the start, flareString is never built
        /// and the counter draws as empty text.
        /// </summary>
        public int Flares
        {
            get { return flares; }
            set 
            {
                if (value != flares)
                {
                    flares = value;
                    flareString = flares.ToString();
                }
            }
        }

        /// <summary>
        /// Overlay alphas for the two fades. Each starts opaque at 255 and drops by 3 per Draw,
        /// reaching exactly 0 after 85 frames.
        /// </summary>
        byte caveAlpha = 255;
        byte mapAlpha = 255;

        /// <summary>
        /// Shared by the jar's shadow, milk and outline so they pulse together.
        /// </summary>
        float vaseScale = 1;

        float oldPlayerHealth;
        float playerHealthReset;

        byte milkColorR = 255;
        byte milkColorG = 255;
        byte milkColorB = 255;

        Vector2 flarePos;
        Vector2 flareRescueBallPos;
        Vector2 flareStringOrigin;

        Rectangle healthVaseRect;
        Rectangle healthMilkSourceRect;
        Vector2 healthMilkPos;
        Vector2 healthMilkOrigin;
        Vector2 healthVasePos;
        /// <summary>
        /// Pixels of milk per health point, fixed at load: the 108-pixel milk column divided by the
        /// player's health at that moment.
        /// </summary>
        float milkPerHealth;
        float newMilkHeight;
        /// <summary>
        /// Current drawn milk height in pixels. It moves by at most one pixel per Update, which
        /// animates the drain.
        /// </summary>
        int oldMilkHeight;
        int oldMilkHeightReset;

        float ankhScale = 1;
        Vector2 ankhPos;
        Vector2 ankhOrigin;
        Vector2 actorAnkhPosStart;
        Vector2 actorAnkPosFinal;
        Vector2 rescueStringOrigin;

        /// <summary>
        /// Starts at 0, which makes the rescue ball invisible, unless rescues already exist at
        /// load.
        /// </summary>
        float rescueBallScale;
        Vector2 rescueBallPos;
        Vector2 rescueBallOrigin;

        public GenericParticleClass flareFire;
        public GenericParticleClass milkSmoke;
        public GenericParticleClass actorAnkhDeath;
        public GenericParticleClass actorDeath;
        /// <summary>
        /// Seconds left for the death particle bursts; Draw sets it and Update counts it down.
        /// </summary>
        float actorDeathParticleTimer;
        Vector2 actorDeathAnkhPos;
        Vector2 actorDeathPos;

        /// <summary>
        /// Shared by all companions, so at most one help cry is heard per interval however many
        /// companions are evading.
        /// </summary>
        float helpSoundTimer;
        #endregion

        #region Initialization
        /// <summary>
        /// Services that are missing come back as null from GetService, and the cast passes null
        /// through, so a missing service only fails on first use.
        /// </summary>
        public HUD(Game game, ActorManager actorManager)
            : base(game)
        {
            this.actorManager = actorManager;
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
            font = content.Load<SpriteFont>("Fonts/DayRoman36");
            titleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;
            blankTexture = content.Load<Texture2D>("MenuGraphics/blank");
            mapObjectsSheet = content.Load<Texture2D>(@"Background/Map/MapObjectsSheet");
            // The emitter is not drawn by this class; adding it to Game.Components lets the game
            // update and draw it alongside the HUD.
            flareFire = new GenericParticleClass(Game, 5, "Particle Textures/Fire", 100, 200, 0, 0, 0.1f, 0.2f, 0.05f, 0.3f, 2, 5, 0, 2, SpriteBlendMode.Additive, false, 200, true, 0, 180, true, 300, 700, 0, 0);

            Game.Components.Add(flareFire);
            milkSmoke = new GenericParticleClass(Game, 5, "Particle Textures/MilkSmoke", 0, 80, 0, 0, 0.1f, 1, 0.1f, 1, 2, 5, 0, 2, SpriteBlendMode.Additive, false, 200, true, 67, 157, true, 0, 100, 0, 0);
            Game.Components.Add(milkSmoke);
            actorAnkhDeath = new GenericParticleClass(Game, 10, "Particle Textures/MilkSmoke", 100, 300, 0, 0, 0.3f, 2, 0.05f, 0.2f, 50, 100, -2, 2, SpriteBlendMode.Additive, false, 200, true, 0, 180, true, -10, 100, -10, 300);
            Game.Components.Add(actorAnkhDeath);
            // These three emit at HUD coordinates in screen space. actorDeath is left out of this
            // line and keeps whatever InWorld it is constructed with.
            flareFire.InWorld = milkSmoke.InWorld = actorAnkhDeath.InWorld = false;
            actorDeath = new GenericParticleClass(Game, 10, "Particle Textures/MilkSmoke", 100, 300, 0, 0, 0.3f, 2, 0.05f, 0.2f, 50, 100, -2, 2, SpriteBlendMode.Additive, true, 200, true, 0, 180, true, -10, 100, -10, 300);
            Game.Components.Add(actorDeath);

            ankhOrigin = new Vector2(128, 58);
            // Right-aligned in the title-safe area. The centre sits the origin's width in from the
            // right edge, so the 256-wide ankh ends at that edge.
            ankhPos = new Vector2(titleSafeArea.Right - ankhOrigin.X, titleSafeArea.Top + ankhOrigin.Y + 45);
            // First companion row; each later row is 70 pixels lower (see Draw).
            actorAnkhPosStart = new Vector2(titleSafeArea.Right - ankhOrigin.X, titleSafeArea.Top + ankhOrigin.Y + 200);

            HUDSheet = content.Load<Texture2D>(@"HUD/HUDSheet");
            healthVasePos = new Vector2((float)(titleSafeArea.Left + 85), (float)(titleSafeArea.Top + 120));
            healthVaseRect = new Rectangle((int)healthVasePos.X, (int)healthVasePos.Y, 80, 140);
            healthMilkPos = new Vector2(healthVasePos.X, healthVasePos.Y + 10);
            healthMilkOrigin = new Vector2(40, 54);
            
            // Full milk region of the sheet. ChangeMilkLevel shrinks only its height, keeping the
            // same top-left corner.
            healthMilkSourceRect = new Rectangle(835, 0, 80, 108);
            
            // Worked example: if health is 100 at load, this gives 1.08 px per point, so 50 health
            // targets a 54-pixel milk column.
            milkPerHealth = 108f / Player.PlayerHealth;
            oldMilkHeight = 108;
            // The reset copies here and on the next lines are what ChangeMilkLevel restores when
            // PlayerHealthReset is raised.
            oldMilkHeightReset = oldMilkHeight;
            oldPlayerHealth = Player.PlayerHealth;
            playerHealthReset = Player.PlayerHealth;
            milkColorR = 255;
            milkColorG = 255;
            milkColorB = 255;
            flarePos = new Vector2(titleSafeArea.Left + 180, titleSafeArea.Top + 65);
            
            flareRescueBallPos = new Vector2(flarePos.X - 5, flarePos.Y + 90);
            Flares = StaticGameVariables.NumOfFlares;
            // 76 pixels below the ankh centre, so the ball sits over the ankh's lower part.
            rescueBallPos = new Vector2(ankhPos.X, ankhPos.Y + 116 - 40);
            
            rescueBallOrigin = new Vector2(30, 30);
            // With no rescues yet, the ball stays at scale 0 and the text empty until RescueBallUp
            // grows it during a celebration.
            if (StaticGameVariables.NumOfRescuesTotal > 0)
            {
                rescueBallScale = 1;
                Rescues = StaticGameVariables.NumOfRescuesTotal;
            }
            
            
            base.LoadContent();
        }
        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            helpSoundTimer += elapsedTime;
            
            // Synced every frame, but the setter rebuilds the text only on a change.
            Flares = StaticGameVariables.NumOfFlares;

            UpdateFlarefire(new Vector2(flarePos.X - 5, flarePos.Y));
            UpdateMilkSmoke(new Vector2(healthVasePos.X, healthVasePos.Y - 70));
            // Runs before the tint checks below, so a PlayerHealthReset restores white first. The
            // checks then recolour the jar in the same frame if health is still low.
            ChangeMilkLevel();
            #region Player HealthBar
            // Tints are only ever set darker here. Nothing restores white when health rises back
            // above 50; only PlayerHealthReset does. vaseScale is likewise left at its last pulsed
            // value once health climbs past 20.
            if (Player.PlayerHealth < 20)
            {
                milkColorR = 140;
                milkColorG = 0;
                milkColorB = 0;
                vaseScale = 1;
                double seconds = gameTime.TotalGameTime.TotalSeconds;
                // Sine plus one runs from 0 to 2, so the scale swings between 1.0 and 1.1 about
                // once a second (6 rad/s).
                float pulse = (float)Math.Sin(seconds * 6) + 1;
                vaseScale += pulse * 0.05f;
            }
            else if (Player.PlayerHealth < 30)
            {
                milkColorR = 175;
                milkColorG = 45;
                milkColorB = 45;
            }
            else if (Player.PlayerHealth < 40)
            {
                milkColorR = 210;
                milkColorG = 105;
                milkColorB = 105;
            }
            else if (Player.PlayerHealth < 50)
            {
                milkColorR = 237;
                milkColorG = 175;
                milkColorB = 175;
            }
            #endregion

            #region Ankh and Rescue Balls 

            // While the flag stays set, the ball grows 0.01 per frame and the ankh pulses; Rescues
            // is synced only here, so the counter text changes only during a celebration.
            if (StaticGameVariables.RescueCelebrate)
            {
                RescueBallUp();
                ankhScale = 1;

                double seconds = gameTime.TotalGameTime.TotalSeconds;
                float pulse = (float)Math.Sin(seconds * 6) + 1;
                ankhScale += pulse * 0.05f;
                Rescues = StaticGameVariables.NumOfRescuesTotal;
            }
            else
            {
                ankhScale = 1;
            }
            // The timer is set to 1 when a dead companion is found in Draw. Both death effects
            // emit every frame until it runs down to zero.
            if (actorDeathParticleTimer > 0)
            {
                actorDeathParticleTimer -= elapsedTime;
                UpdateActorAnkhDeath(actorDeathAnkhPos);
                UpdateActorDeath(actorDeathPos);
            }
            #endregion

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // One deferred alpha-blended batch: sprites are layered in call order, so each shadow
            // must be queued before the sprite it sits under.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);


            // Two corner panels at 70% opacity, left and right, each 256 by 220 and flush with the
            // title-safe corners.
            spriteBatch.Draw(HUDSheet, new Vector2(titleSafeArea.Left, titleSafeArea.Top), new Rectangle(0, 0, 256, 220), new Color(1, 1, 1, 0.7f), 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(HUDSheet, new Vector2(titleSafeArea.Right - 256, titleSafeArea.Top), new Rectangle(257, 0, 256, 220), new Color(1, 1, 1, 0.7f), 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);

            spriteBatch.Draw(HUDSheet, new Vector2(titleSafeArea.Left +  62, titleSafeArea.Top - 4), new Rectangle(0, 227, 150, 67), new Color(1f, 1f, 1f, 1f), 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(HUDSheet, new Vector2(titleSafeArea.Right - 204, titleSafeArea.Top - 4), new Rectangle(155, 227, 160, 67), new Color(1f, 1f, 1f, 1f), 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            #region Health Jar

            // Each jar element is drawn twice: a 40% black copy offset by (10, 10) as a shadow,
            // then the real sprite.
            spriteBatch.Draw(HUDSheet, new Vector2(healthVasePos.X + 10, healthVasePos.Y + 10), new Rectangle(756, 0, 80, 140), new Color(0, 0, 0, 0.4f), 0, new Vector2(40, 70), vaseScale, SpriteEffects.None, 0);
            // Rotated by about half a turn around a fixed origin, which flips the milk. Because
            // the source rectangle loses rows from its bottom, the flipped image keeps its lower
            // edge in place while its top edge drops as health falls.
            spriteBatch.Draw(HUDSheet, healthMilkPos, healthMilkSourceRect, new Color(milkColorR, milkColorG, milkColorB), -3.14f, healthMilkOrigin, vaseScale, SpriteEffects.None, 0);
            spriteBatch.Draw(HUDSheet, healthVasePos, new Rectangle(756, 0, 80, 140), Color.White, 0, new Vector2(40, 70), vaseScale, SpriteEffects.None, 0);
            #endregion

            #region Flares
            spriteBatch.Draw(mapObjectsSheet, new Vector2(flarePos.X + 10, flarePos.Y + 10), new Rectangle(1644, 939, 64, 12), new Color(0, 0, 0, 0.4f), 1.55f, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(mapObjectsSheet, flarePos, new Rectangle(1644, 939, 64, 12), Color.White, 1.55f, new Vector2(0, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(HUDSheet, new Vector2(flareRescueBallPos.X + 10, flareRescueBallPos.Y + 10), new Rectangle(914, 0, 60, 60), new Color(0, 0, 0, 0.4f), 0, rescueBallOrigin, 1, SpriteEffects.None, 0f);
            spriteBatch.Draw(HUDSheet, flareRescueBallPos, new Rectangle(914, 0, 60, 60), Color.White, 0, rescueBallOrigin, 1, SpriteEffects.None, 0);
            // Centring the text on the ball means halving its measured size each frame, since the
            // string's width changes with the digit count.
            flareStringOrigin = font.MeasureString(flareString ?? "") / 2;
            spriteBatch.DrawString(font, flareString ?? "", new Vector2(flareRescueBallPos.X, flareRescueBallPos.Y - 5), Color.Black,0, flareStringOrigin, 0.7f, SpriteEffects.None, 0);
            #endregion

            #region Ankh

            spriteBatch.Draw(HUDSheet, new Vector2(ankhPos.X + 10, ankhPos.Y + 10), new Rectangle(1024, 0, 256, 116), new Color(0, 0, 0, 0.4f), 0, ankhOrigin, ankhScale + 0.1f, SpriteEffects.None, 0f);
            spriteBatch.Draw(HUDSheet, ankhPos, new Rectangle(1024, 0, 256, 116), Color.White, 0, ankhOrigin, ankhScale, SpriteEffects.None, 0f);
            
            int i = 0;
            // i numbers the rows, placing the nth companion's ankh n × 70 pixels below
            // actorAnkhPosStart.
            foreach (Actor actor in actorManager.actorList)
            {
                #region Actor ankh

                // Below 7 health the companion's ankh pulses between 1.0 and 1.1. Above that,
                // ankhScale is not touched here and keeps whatever value it already has.
                if (actor.ActorHealth < 7)
                {
                    actor.ankhScale = 1;

                    double seconds = gameTime.TotalGameTime.TotalSeconds;
                    float pulse = (float)Math.Sin(seconds * 6) + 1;
                    actor.ankhScale += pulse * 0.05f;
                }


                actorAnkPosFinal = new Vector2(actorAnkhPosStart.X, actorAnkhPosStart.Y + i * 70);

                // Restarts the one-second burst at this row and at the actor's own position. If
                // several actors are flagged in one frame, the last one in the list wins.
                if (actor.removeDeadActor)
                {
                    actorDeathParticleTimer = 1;
                    actorDeathAnkhPos = actorAnkPosFinal;
                    actorDeathPos = actor.actorPos;
                }

                if (actor.actorState == Actor.ActorState.Evade)
                {
                    // A fresh random threshold between 1 and 6 is drawn on every check, so cries
                    // come at uneven intervals; the shared timer restarts after each cry.
                    if (helpSoundTimer >= Engine.RandomBetween(1, 6))
                    {
                        audioManager.PlaySound("Help");
                        helpSoundTimer = 0;
                    }
                    actor.bloodSplotchScale = 0.5f;

                    // While evading, the blood splotch pulses between 0.5 and 0.7.
                    double seconds = gameTime.TotalGameTime.TotalSeconds;
                    float pulse = (float)Math.Sin(seconds * 6) + 1;
                    actor.bloodSplotchScale += pulse * 0.1f;
                    actor.actorInDistress = true;
                    if (actor.bloodSplotchScale < 0.5f)
                    {
                        actor.bloodSplotchScale += 0.005f;
                        actor.bloodSplotchScale = MathHelper.Clamp(actor.bloodSplotchScale, 0, 0.5f);
                    }
                }
                else
                {
                    // After evading stops, the splotch shrinks by 0.005 per frame, with the first
                    // step clamping it to 0.5. It takes 100 more frames to reach 0, and only then
                    // does actorInDistress clear and the splotch stop drawing.
                    if (actor.bloodSplotchScale > 0f)
                    {
                        actor.bloodSplotchScale -= 0.005f;
                        actor.bloodSplotchScale = MathHelper.Clamp(actor.bloodSplotchScale, 0, 0.5f);
                    }
                    if (actor.bloodSplotchScale <= 0)
                    {
                        actor.actorInDistress = false;
                    }
                }
                if (actor.actorInDistress)
                {
                    spriteBatch.Draw(HUDSheet, new Vector2(actorAnkPosFinal.X + 15, actorAnkPosFinal.Y), new Rectangle(534, 0, 208, 145), Color.White, 0, ankhOrigin, actor.bloodSplotchScale, SpriteEffects.None, 0f);
                }
                // Companion ankhs reuse the big ankh region at half a step smaller, so a normal
                // scale of 1 draws them at 0.5.
                spriteBatch.Draw(HUDSheet, new Vector2(actorAnkPosFinal.X + 10, actorAnkPosFinal.Y + 10), new Rectangle(1024, 0, 256, 116), new Color(0, 0, 0, 0.4f), 0, ankhOrigin, actor.ankhScale + 0.1f - 0.5f, SpriteEffects.None, 0f);
                spriteBatch.Draw(HUDSheet, actorAnkPosFinal, new Rectangle(1024, 0, 256, 116), Color.White, 0, ankhOrigin, actor.ankhScale - 0.5f, SpriteEffects.None, 0f);

                #endregion

                #region Actor Health Bars

                // Centred on the row's x using the actor's own bar texture width, and placed 29
                // pixels (half the ankh origin's y) below the row centre; the tint comes from the
                // actor's colour fields.
                spriteBatch.Draw(actor.healthBarTex, new Vector2(actorAnkhPosStart.X - (actor.healthBarTex.Width/2), actorAnkhPosStart.Y + i * 70 + (ankhOrigin.Y/2)), actor.healthBarSourceRect, new Color(actor.red, actor.green, actor.blue, actor.alpha));

                #endregion
                i++;
            }
            #endregion

            #region RescueBalls
            spriteBatch.Draw(HUDSheet, new Vector2(rescueBallPos.X + 10, rescueBallPos.Y + 10), new Rectangle(914, 0, 60, 60), new Color(0, 0, 0, 0.4f), 0, rescueBallOrigin, rescueBallScale + 0.1f, SpriteEffects.None, 0f);
            spriteBatch.Draw(HUDSheet, rescueBallPos, new Rectangle(914, 0, 60, 60), Color.White, 0, rescueBallOrigin, rescueBallScale, SpriteEffects.None, 0f);
            rescueStringOrigin = font.MeasureString(rescueString ?? "") / 2;
            // The text scales with the ball but 0.3 smaller, so at full size it draws at 0.7 like
            // the flare counter.
            spriteBatch.DrawString(font, rescueString ?? "", new Vector2(rescueBallPos.X, rescueBallPos.Y - 5), Color.Black, 0, rescueStringOrigin, rescueBallScale - 0.3f, SpriteEffects.None, 0);
            #endregion

            // A full-screen black overlay that starts opaque and fades out. It is queued before
            // the alpha is lowered; since the batch is deferred, this frame uses the pre-decrement
            // value.
            if (MapToCaveTransitionOn)
            {
                spriteBatch.Draw(blankTexture, new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), new Color((byte)0, (byte)0, (byte)0, caveAlpha));
                MapToCaveTransition();
            }
            spriteBatch.End();

            if (CaveToMapTransitionOn)
            {
                // A separate additive batch, so the white overlay brightens everything already
                // drawn instead of covering it, fading out as mapAlpha falls.
                spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.None);
                spriteBatch.Draw(blankTexture, new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), new Color((byte)255, (byte)255, (byte)255, mapAlpha));
                spriteBatch.End();
                CaveToMapTransition();
            }
            base.Draw(gameTime);
        }
        #endregion

        #region Methods

        void RescueBallUp()
        {
            // From 0, the ball reaches full size after 100 Update calls; the clamp holds it at 1
            // while the celebration goes on.
            rescueBallScale += 0.01f;
            rescueBallScale = MathHelper.Clamp(rescueBallScale, 0, 1);
        }

        /// <summary>
        /// Only damage lowers the milk: at most one pixel per frame toward Health × milkPerHealth. When
        /// the target is reached, oldPlayerHealth catches up to the current health. Healing does
        /// not raise the level; only PlayerHealthReset refills the jar.
        /// </summary>
        void ChangeMilkLevel()
        {
            int milkStep = 1;
            
            // Runs only while health is below the last settled value. Once the milk reaches the
            // target, oldPlayerHealth catches up, and this block stays idle until the next hit.
            if (Player.PlayerHealth < oldPlayerHealth)
            {
                newMilkHeight = Player.PlayerHealth * milkPerHealth;
                if (oldMilkHeight > newMilkHeight)
                {
                    oldMilkHeight -= milkStep;
                    healthMilkSourceRect = new Rectangle(835, 0, 80, oldMilkHeight);
                }
                else
                {
                    oldPlayerHealth = Player.PlayerHealth;
                }
                
            }
            // Puts the milk, its position, tint and pulse back to their load-time values. The flag
            // is cleared here, so each reset request is handled once.
            if (StaticGameVariables.PlayerHealthReset)
            {
                healthMilkPos = new Vector2(healthVasePos.X, healthVasePos.Y + 10);
                healthMilkSourceRect = new Rectangle(835, 0, 80, 108);
                oldPlayerHealth = playerHealthReset;
                oldMilkHeight = oldMilkHeightReset;
                StaticGameVariables.PlayerHealthReset = false;
                milkColorR = 255;
                milkColorG = 255;
                milkColorB = 255;
                vaseScale = 1;
            }
        }


        /// <summary>
        /// Called from Draw, so the fade lasts 85 drawn frames rather than a fixed time. At 0 it
        /// turns itself off and re-arms at 255 for the next use.
        /// </summary>
        void MapToCaveTransition()
        {
            if (caveAlpha != 0)
            {
                caveAlpha -= 3;
                caveAlpha = (byte)MathHelper.Clamp(caveAlpha, 0, 255);
            }
            else
            {
                MapToCaveTransitionOn = false;
                caveAlpha = 255;
            }
        }

        /// <summary>
        /// Same frame-counted fade as MapToCaveTransition, using its own alpha and flag.
        /// </summary>
        void CaveToMapTransition()
        {
            if (mapAlpha != 0)
            {
                mapAlpha -= 3;
                mapAlpha = (byte)MathHelper.Clamp(mapAlpha, 0, 255);
            }
            else
            {
                CaveToMapTransitionOn = false;
                mapAlpha = 255;
            }
        }

        /// <summary>
        /// Called every Update, so the flare emits continuously just left of the flare icon.
        /// </summary>
        void UpdateFlarefire(Vector2 flareFirePos)
        {
            flareFire.AddParticles(flareFirePos);
        }

        void UpdateMilkSmoke(Vector2 milkSmokePos)
        {
            milkSmoke.AddParticles(milkSmokePos);
        }

        /// <summary>
        /// Called every Update while actorDeathParticleTimer is positive, so the burst lasts about
        /// one second per death.
        /// </summary>
        void UpdateActorAnkhDeath(Vector2 actorAnkhPos)
        {
            actorAnkhDeath.AddFactor3DParticles(actorAnkhPos, 3);
        }

        void UpdateActorDeath(Vector2 actorDeathPos)
        {
            actorDeath.AddFactor3DParticles(actorDeathPos, 3);
        }

        #endregion
    }

}
