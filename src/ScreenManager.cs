using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;


namespace AcidRain
{
    /// <summary>
    /// The screen manager is a component which manages one or more GameScreen
    /// instances. It maintains a stack of screens, calls their Update and Draw
    /// methods at the appropriate times, and automatically routes input to the
    /// topmost active screen.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        #region properties

        Color color = new Color(235, 1, 1);

        float TitleThemeVol = 1.0f;

        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();
        InputState input = new InputState();
        SpriteBatch spriteBatch;
        AudioManager audioManager;
        public static Camera Camera;
        ContentManager content;
        public Rectangle screenBounds;
        public Rectangle titleSafeArea;
        SpriteFont menuFont;
        SpriteFont titleFont;
        SpriteFont logoFont;
        Texture2D blankTexture;

        public Texture2D PermaFrostLogo;

        bool isInitialized;
        bool traceEnabled;

        public static Texture2D ButtonAPressed;
        public static Texture2D ButtonA;
        public static Texture2D ButtonBPressed;
        public static Texture2D ButtonB;
        public static Texture2D LeftTrigger;
        public static Texture2D LeftTriggerPressed;
        public static Texture2D LeftThumbStick;
        public static Texture2D RightTrigger;
        public static Texture2D RightTriggerPressed;
        public Cue TitleThemeCue;
        public bool TitleThemeFadeOut;
        public bool TitleThemeFadeIn;
        public static TreasureChest treasureChest;

        public static bool TreasureChestFadeOut = false;

        public MenuCinematics deathMenuCinematic;
        public MenuCinematics trackingMenuCinematic;
        public MenuCinematics kissMenuCinematic;
        public MenuCinematics handShakeMenuCinematic;
        public MenuCinematics injuredManCinematic;
        public MenuCinematics throughDarknessCinematic;
        public MenuCinematics caveRunCinematic;
        public MenuCinematics rescueStillShots;
        public MenuClouds menuClouds;

        public AnimatedTexture playerDeathCine1;
        public AnimatedTexture playerDeathCine2;
        public AnimatedTexture kissAnimatedTexture1;
        public AnimatedTexture kissAnimatedTexture2;
        public AnimatedTexture ChildReturnTexture;
        public AnimatedTexture handShakeAnimatedTexture1;
        public AnimatedTexture handShakeAnimatedTexture2;
        public AnimatedTexture injuredManTexture;
        public AnimatedTexture throughDarknessTexture;
        public AnimatedTexture caveRunTexture;
        public AnimatedTexture trackingCine;
        public AnimatedTexture playerClimbStart;
        public AnimatedTexture playerClimbLoop;

        Texture2D rescueShot2;
        Texture2D rescueChildShot2;
        Texture2D rescueChildCarryShot2;
        Texture2D caveShot2;

        public GenericParticleClass fullScreenSmoke;
        Vector2 smokePos;

        public GenericParticleClass iconRemoveParticles;
        float iconParticlesCounter, iconParticlesEnabledCounter;
        Vector2 iconParticlesPos;



        /// <summary>
        /// A default SpriteBatch shared by all the screens. This saves
        /// each screen having to bother creating their own local instance.
        /// </summary>
        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }


        /// <summary>
        /// A default font shared by all the screens. This saves
        /// each screen having to bother loading their own local copy.
        /// </summary>
        public SpriteFont MenuFont
        {
            get { return menuFont; }
        }

        public SpriteFont TitleFont
        {
            get { return titleFont; }
        }

        public SpriteFont LogoFont
        {
            get { return logoFont; }
        }


        public Color Color
        {
            get { return color; }
        }


        public bool TraceEnabled
        {
            get { return traceEnabled; }
            set { traceEnabled = value; }
        }


        #endregion
        #region constructor


        public ScreenManager(Game game)
            : base(game)
        {
            // Camera is static, so each new ScreenManager replaces the instance that every user of
            // ScreenManager.Camera sees.
            Camera = new Camera(Game);
            // Game components draw in ascending DrawOrder. The smoke (1), clouds and cinematics
            // (2) draw beneath the screens drawn here (4), and the treasure chest (30) draws above
            // them.
            DrawOrder = 4;
        }


        #endregion
        #region initialization


        public override void Initialize()
        {
            base.Initialize();

            // base.Initialize of a DrawableGameComponent calls LoadContent, which loads every
            // screen added so far, and this flag is set only afterwards. Screens added later load
            // in AddScreen, so each screen loads once either way.
            isInitialized = true;
        }


        protected override void LoadContent()
        {
            // Load content belonging to the screen manager.
            content = Game.Content;

            spriteBatch = new SpriteBatch(GraphicsDevice);
            screenBounds = new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height);
            titleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;

            // GameServiceContainer refuses a second service of the same type, so this method must
            // run only once per game.
            Game.Services.AddService(typeof(SpriteBatch), spriteBatch);

            // Create and Add the AudioManager.
            this.audioManager = new AudioManager(Game, content);
            Game.Components.Add(audioManager);
            Game.Services.AddService(typeof(AudioManager), audioManager);

            // Load the icons used for controller images.
            ButtonA = content.Load<Texture2D>("ControlImages/ButtonA");
            ButtonAPressed = content.Load<Texture2D>("ControlImages/ButtonAPressed");
            ButtonB = content.Load<Texture2D>("ControlImages/ButtonB");
            ButtonBPressed = content.Load<Texture2D>("ControlImages/ButtonBPressed");
            LeftTrigger = content.Load<Texture2D>("ControlImages/LeftTrigger");
            RightTrigger = content.Load<Texture2D>("ControlImages/RightTrigger");
            LeftTriggerPressed = content.Load<Texture2D>("ControlImages/LeftTriggerPressed");
            RightTriggerPressed = content.Load<Texture2D>("ControlImages/RightTriggerPressed");
            LeftThumbStick = content.Load<Texture2D>("ControlImages/LeftThumbStick");

            iconRemoveParticles = new GenericParticleClass(Game, 10, "Particle Textures/MilkSmoke",
                100, 300, 0, 0, 0.3f, 2.0f, .05f, .2f, 50, 100,
                -2, 2f, SpriteBlendMode.Additive, false, 200, true, 0, 360, true, -10, 100, -10, 300);
            // Each effect and cinematic below is registered as a game component but left disabled
            // and hidden, so none of them updates or draws until something enables it.
            Game.Components.Add(iconRemoveParticles);
            iconRemoveParticles.InWorld = false;
            iconRemoveParticles.Enabled = iconRemoveParticles.Visible = false;


            // Load the background track.
            TitleThemeCue = audioManager.GetCue("MenuThemeDouble");

            // Load the menu effects for various screens.
            fullScreenSmoke = new GenericParticleClass(Game, 20, "Particle Textures/MenuSmoke",
                40, 50, 0, 0, 1, 3, 3, 7, 1, 1,
                -0.3f, 0.3f, SpriteBlendMode.AlphaBlend, false, 1, true, 0, 180, false, 0, 0, 0, 0);
            Game.Components.Add(fullScreenSmoke);
            fullScreenSmoke.InWorld = false;
            // Make sure it draws before everything else.
            fullScreenSmoke.DrawOrder = 1;
            fullScreenSmoke.Enabled = fullScreenSmoke.Visible = false;

            menuClouds = new MenuClouds(Game);
            menuClouds.DrawOrder = 2;
            Game.Components.Add(menuClouds);
            menuClouds.Enabled = menuClouds.Visible = false;

            treasureChest = new TreasureChest(Game);
            treasureChest.DrawOrder = 30;
            // Switched on in a screen's LoadContent, the chest updates before the screens from
            // the next frame, so the treasures screen reads its alpha once it has begun to rise.
            treasureChest.UpdateOrder = -1;
            Game.Components.Add(treasureChest);
            treasureChest.Enabled = treasureChest.Visible = false;

            deathMenuCinematic = new MenuCinematics(Game);
            deathMenuCinematic.DrawOrder = 2;
            Game.Components.Add(deathMenuCinematic);
            deathMenuCinematic.Enabled = deathMenuCinematic.Visible = false;

            playerDeathCine1 = new AnimatedTexture(new Vector2(64*2, 64*2), 0.0f, 1.0f);
            playerDeathCine2 = new AnimatedTexture(new Vector2(64*2, 64*2), 0.0f, 1.0f);
            playerDeathCine1.Load(content, "Cinematics/PlayerNewDeathCine1", 64, 24, 256, 256);
            playerDeathCine2.Load(content, "Cinematics/PlayerNewDeathCine2", 26, 24, 256, 256);



            kissMenuCinematic = new MenuCinematics(Game);
            kissMenuCinematic.DrawOrder = 2;
            Game.Components.Add(kissMenuCinematic);
            kissMenuCinematic.Enabled = kissMenuCinematic.Visible = false;

            kissAnimatedTexture1 = new AnimatedTexture(new Vector2(128, 128 + 8), 0.0f, 1.0f);
            kissAnimatedTexture1.Load(content, "Cinematics/TheKiss", 56, 20, 256, 272);
            kissAnimatedTexture2 = new AnimatedTexture(new Vector2(128, 128 + 8), 0.0f, 1.0f);
            kissAnimatedTexture2.Load(content, "Cinematics/TheKissLoop", 21, 15, 256, 272);

            // Load the cinematic for when the player finds an injured man
            injuredManCinematic = new MenuCinematics(Game);
            injuredManCinematic.DrawOrder = 2;
            Game.Components.Add(injuredManCinematic);
            injuredManCinematic.Enabled = injuredManCinematic.Visible = false;
            injuredManTexture = new AnimatedTexture(new Vector2(128, 128), 0.0f, 1.0f);
            injuredManTexture.Load(content, "Cinematics/InjuredManCinematics", 64, 24, 256, 256);

            throughDarknessCinematic = new MenuCinematics(Game);
            throughDarknessCinematic.DrawOrder = 2;
            Game.Components.Add(throughDarknessCinematic);
            throughDarknessCinematic.Enabled = throughDarknessCinematic.Visible = false;
            throughDarknessTexture = new AnimatedTexture(new Vector2(146, 104), 0.0f, 1.0f);
            throughDarknessTexture.Load(content, "Cinematics/ThroughDarkness", 45, 15, 292, 208);

            caveRunCinematic = new MenuCinematics(Game);
            caveRunCinematic.DrawOrder = 2;
            Game.Components.Add(caveRunCinematic);
            caveRunCinematic.Enabled = caveRunCinematic.Visible = false;
            caveRunTexture = new AnimatedTexture(new Vector2(126, 122), 0.0f, 1.0f);
            caveRunTexture.Load(content, "Cinematics/CaveRunAnime", 49, 20, 292, 244);

            handShakeMenuCinematic = new MenuCinematics(Game);
            handShakeMenuCinematic.DrawOrder = 2;
            Game.Components.Add(handShakeMenuCinematic);
            handShakeMenuCinematic.Enabled = handShakeMenuCinematic.Visible = false;
            handShakeAnimatedTexture1 = new AnimatedTexture(new Vector2(128, 128 - 32), 0.0f, 1.0f);
            handShakeAnimatedTexture1.Load(content, "Cinematics/HandShake", 64, 20, 256, 192);
            handShakeAnimatedTexture2 = new AnimatedTexture(new Vector2(128, 128 - 32), 0.0f, 1.0f);
            handShakeAnimatedTexture2.Load(content, "Cinematics/HandShakeZoom", 30, 26, 256, 192);
            ChildReturnTexture = new AnimatedTexture(new Vector2(128, 128 + 58), 0.0f, 1.0f);
            ChildReturnTexture.Load(content, "Cinematics/ChildHandOff", 40, 24, 256, 372);

            trackingMenuCinematic = new MenuCinematics(Game);
            trackingMenuCinematic.DrawOrder = 2;
            Game.Components.Add(trackingMenuCinematic);
            trackingMenuCinematic.Enabled = trackingMenuCinematic.Visible = false;
            trackingCine = new AnimatedTexture(new Vector2(51.5f, 135), 0.0f, 1.0f);
            trackingCine.Load(content, "Cinematics/PlayerTrackingCine", 80, 14, 103, 269);

            playerClimbStart = new AnimatedTexture(new Vector2(75, 90), 0f, 1f);
            playerClimbStart.Load(content, "MenuGraphics/PlayerClimbStart", 56, 20, 150, 180);
            playerClimbLoop = new AnimatedTexture(new Vector2(75, 90), 0f, 1f);
            playerClimbLoop.Load(content, "MenuGraphics/PlayerClimbLoop", 16, 20, 150, 180);


            rescueStillShots = new MenuCinematics(Game);
            rescueStillShots.DrawOrder = 2;
            Game.Components.Add(rescueStillShots);
            rescueStillShots.Enabled = rescueStillShots.Visible = false;
            rescueShot2 = content.Load<Texture2D>("Cinematics/RescueScene2");
            rescueChildShot2 = content.Load<Texture2D>("Cinematics/rescueChildShot2");
            rescueChildCarryShot2 = content.Load<Texture2D>("Cinematics/rescueChildCarryShot2");
            caveShot2 = content.Load<Texture2D>("Cinematics/CaveShot2");
            rescueStillShots.PlayStillShots(rescueShot2, rescueChildShot2, rescueChildCarryShot2, caveShot2);


            // Load fonts and textures used by menu screens.
            PermaFrostLogo = content.Load<Texture2D>(@"MenuGraphics/PermaFrostLogo3D");
            menuFont = content.Load<SpriteFont>("Fonts/DayRoman36");
            titleFont = content.Load<SpriteFont>("Fonts/Quasart26");
            logoFont = content.Load<SpriteFont>("Fonts/Parma28");
            blankTexture = content.Load<Texture2D>("MenuGraphics/blank");
            

            // Loading all screens
            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }
        }


        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens)
            {
                // Only screens still on the stack are unloaded here; RemoveScreen has already
                // unloaded the others.
                screen.UnloadContent();
            }
        }


        #endregion
        #region update and draw


        public override void Update(GameTime gameTime)
        {
            // RunIconParticles sets both counters to 1. Particles are added while
            // iconParticlesCounter is above zero. At 0.05 per update that is about 20 updates, and
            // over them iconParticlesEnabledCounter drops by 0.01 each, about 0.2 in all. The
            // emitter is switched off only once iconParticlesEnabledCounter reaches zero.
            if (iconParticlesCounter > 0)
            {
                iconRemoveParticles.Enabled = iconRemoveParticles.Visible = true;
                iconParticlesCounter -= 0.05f;
                UpdateIconRemove(iconParticlesPos);
                iconParticlesEnabledCounter -= 0.01f;
            }

            if (iconParticlesEnabledCounter <= 0)
            {
                iconRemoveParticles.Enabled = iconRemoveParticles.Visible = false;
                   
            }

        
          
            // Read the keyboard and gamepad.
            input.Update();

            // Make sure the music is fading out when going through the screens before the game starts.
            if (TitleThemeFadeOut)
                FadeOutTitleTheme();

            // Fade in the menu theme at the beginning of the game.
            if (TitleThemeFadeIn)
                FadeInTitleTheme();

            // Make a copy of the master screen list, to avoid confusion if
            // the process of updating one screen adds or removes others.
            screensToUpdate.Clear();

            foreach (GameScreen screen in screens)
                screensToUpdate.Add(screen);

            // When the game window is inactive this starts true, so no screen receives HandleInput
            // that frame, though every screen is still updated.
            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            // Loop as long as there are screens waiting to be updated.
            while (screensToUpdate.Count > 0)
            {
                // Pop the topmost screen off the waiting list.
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                // Update the screen.
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                // Only screens transitioning on or active take input or cover others. A screen
                // that is transitioning off or hidden is passed over, so the screen beneath it can
                // still get focus.
                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    // If this is the first active screen we came across,
                    // give it a chance to handle input.
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);

                        otherScreenHasFocus = true;
                    }

                    // If this is an active non-popup, inform any subsequent
                    // screens that they are covered by it.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        /// <summary>
        /// Fades the title theme out and stops it once it is silent.
        /// </summary>
        public void FadeOutTitleTheme()
        {
            
            // The volume drops 0.01 per update, so going from 1.0 to 0 takes about 100 updates,
            // roughly 1.7 seconds at 60 updates per second. The clamp turns float drift below zero
            // into exactly 0, so the next update reaches the stop branch.
            if (TitleThemeVol > 0)
            {
                TitleThemeVol -= 0.01f;
                TitleThemeVol = MathHelper.Clamp(TitleThemeVol, 0.0f, 1.0f);
                audioManager.musicVolume(TitleThemeVol);
               
            }
            else
            {

                TitleThemeFadeOut = false;
                // From here the cue is stopped and disposed, so TitleThemeCue must hold a new cue
                // before the theme is played or faded out again.
                TitleThemeCue.Stop(AudioStopOptions.Immediate);
                TitleThemeCue.Dispose(); // we need to dispose so that it doesn't stay in the RAM. It's no longer needed at this point.
            }

        }

        private void FadeInTitleTheme()
        {
            // This mirrors the fade-out at +0.01 per update. While both flags are set and the
            // volume is above zero, the two steps cancel each frame and the volume holds.
            if (TitleThemeVol < 1)
            {
                TitleThemeVol += 0.01f;
                TitleThemeVol = MathHelper.Clamp(TitleThemeVol, 0.0f, 1.0f);
                audioManager.musicVolume(TitleThemeVol);

            }
            else
            {

                TitleThemeFadeIn = false;
            }


        }


        /// <summary>
        /// Tells each screen to draw itself.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens)
            {
                // Screens are drawn from the bottom of the stack up, so the topmost draws last and
                // appears in front. Hidden screens are skipped but stay in the list.
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
            }
            // This is called on every Draw, so one smoke burst is added at a new random point each
            // frame.
            RunSmokeEffect();

        }

        /// <summary>
        /// A new call restarts the burst even while one is running. The position is read on every
        /// update, so the rest of the emission moves to the new point.
        /// </summary>
        public void RunIconParticles(Vector2 iconParticlesPos)
        {
            this.iconParticlesPos = iconParticlesPos;
            iconParticlesCounter = 1f;
            iconParticlesEnabledCounter = 1f;
        }

        public void RunSmokeEffect()
        {
            smokePos = new Vector2(Engine.Random.Next(GraphicsDevice.Viewport.Width),
                Engine.Random.Next(GraphicsDevice.Viewport.Height));
            UpdateScreenSmoke(smokePos);
        }

        public void UpdateScreenSmoke(Vector2 smokePos)
        {
            fullScreenSmoke.AddParticles(smokePos);
        }

        private void UpdateIconRemove(Vector2 iconRemovePos)
        {
            iconRemoveParticles.AddFactor3DParticles(iconRemovePos, 3);
        }

        #endregion
        #region public methods


        /// <summary>
        /// Adds a new screen to the screen manager.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            // If we have a graphics device, tell the screen to load content.
            if (isInitialized)
            {
                screen.LoadContent();
            }
            screens.Add(screen);
        }


        /// <summary>
        /// Removes a screen from the screen manager. You should normally
        /// use GameScreen.ExitScreen instead of calling this directly, so
        /// the screen can gradually transition off rather than just being
        /// instantly removed.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            // If we have a graphics device, tell the screen to unload content.
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            // This is a quick and dirty way to latch into the controller vibration manager.
            // When it comes from a pause menu, or a message box, which both are considered pause menus (they can't vibrate).
            // the vibration will start back up from when it was last stopped.
            if (screen.GetType().Name == "PauseMenuScreen" || screen.GetType().Name == "MessageBoxScreen")
            {
                switch (StaticGameStates.mapState)
                {
                    case StaticGameStates.MapState.TentMap:
                    case StaticGameStates.MapState.MainMap:

                       GameplayScreen.ComponentsMainMapPauseResume = true;

                        break;

                    case StaticGameStates.MapState.CaveMap:

                        GameplayScreen.ComponentsCaveMapPauseResume = true;

                        break;
                }
            }

            screens.Remove(screen);
            // Removing it from the pending list as well means a screen closed by another screen
            // during Update is not updated later in the same frame.
            screensToUpdate.Remove(screen);


        }


        /// <summary>
        /// Expose an array holding all the screens. We return a copy rather
        /// than the real master list, because screens should only ever be added
        /// or removed using the AddScreen and RemoveScreen methods.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            // ToArray copies the list, so callers may iterate the result while screens are added
            // or removed.
            return screens.ToArray();
        }


        /// <summary>
        /// Helper draws a translucent fullscreen sprite, used for fading
        /// screens in and out, and for darkening the background behind popups.
        /// </summary>
        public void FadeBackBufferToBlack(int alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            // The fill is a dark blue-grey (48, 62, 82), not pure black. The alpha is cast to
            // byte, so only 0 to 255 is meaningful: 300 wraps to 44 and -1 to 255.
            spriteBatch.Draw(blankTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), new Color(48, 62, 82, +(byte)alpha));

            spriteBatch.End();
        }


        #endregion
    }
}
