using System;
using Microsoft.Xna.Framework;

namespace AcidRain
{
    /// <summary>
    /// The main menu, always added above a BackgroundScreen: Play, Mission Select,
    /// Treasures and Exit. On opening it puts back what the other screens switch off:
    /// the menu's smoke, clouds and cinematics, the rescue still shots, the
    /// ScreenManager's draw order beneath the game's components, and the menu theme.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        #region Fields

        AudioManager audioManager;

        /// <summary>
        /// The animated menu cinematics, shown one at a time in turn.
        /// </summary>
        MenuCinematics[] menuCinematics;
        int currentCinematic;
        float cinematicTimer;

        /// <summary>
        /// Seconds each animated cinematic is shown before the next one takes its place.
        /// </summary>
        const float cinematicShowTime = 8.0f;

        /// <summary>
        /// The ScreenManager's own draw order, beneath the treasure chest (30); the
        /// treasures screen, the pause menu and the credits raise it.
        /// </summary>
        const int screenManagerDrawOrder = 4;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public MainMenuScreen()
            : base("Acid Rain", "Main Menu")
        {
            MenuEntry playMenuEntry = new MenuEntry("Play");
            MenuEntry missionSelectMenuEntry = new MenuEntry("Mission Select");
            MenuEntry treasuresMenuEntry = new MenuEntry("Treasures");
            MenuEntry exitMenuEntry = new MenuEntry("Exit");

            playMenuEntry.Selected += PlayMenuEntrySelected;
            missionSelectMenuEntry.Selected += MissionSelectMenuEntrySelected;
            treasuresMenuEntry.Selected += TreasuresMenuEntrySelected;
            exitMenuEntry.Selected += OnCancel;

            MenuEntries.Add(playMenuEntry);
            MenuEntries.Add(missionSelectMenuEntry);
            MenuEntries.Add(treasuresMenuEntry);
            MenuEntries.Add(exitMenuEntry);
        }


        /// <summary>
        /// Puts the menu's background, draw order and theme back as the menu needs them.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            audioManager = (AudioManager)ScreenManager.Game.Services.GetService(typeof(AudioManager));

            // The pause menu, the credits and the treasures screen raise it above the
            // game's components.
            ScreenManager.DrawOrder = screenManagerDrawOrder;

            // The menu effects.
            ScreenManager.fullScreenSmoke.Enabled = ScreenManager.fullScreenSmoke.Visible = true;
            ScreenManager.menuClouds.Enabled = ScreenManager.menuClouds.Visible = true;
            ScreenManager.rescueStillShots.Enabled = ScreenManager.rescueStillShots.Visible = true;

            // Each animated cinematic plays the sheets the ScreenManager loads for it,
            // one at a time, on the right of the menu.
            Vector2 cinematicPosition = new Vector2(ScreenManager.titleSafeArea.Right - 190,
                                                    ScreenManager.titleSafeArea.Center.Y + 60);

            ScreenManager.handShakeMenuCinematic.PlayCinematic(ScreenManager.handShakeAnimatedTexture1,
                                                               ScreenManager.handShakeAnimatedTexture2, cinematicPosition);
            ScreenManager.kissMenuCinematic.PlayCinematic(ScreenManager.kissAnimatedTexture1,
                                                          ScreenManager.kissAnimatedTexture2, cinematicPosition);
            ScreenManager.injuredManCinematic.PlayCinematic(ScreenManager.injuredManTexture, null, cinematicPosition);
            ScreenManager.throughDarknessCinematic.PlayCinematic(ScreenManager.throughDarknessTexture, null, cinematicPosition);
            ScreenManager.caveRunCinematic.PlayCinematic(ScreenManager.caveRunTexture, null, cinematicPosition);
            ScreenManager.trackingMenuCinematic.PlayCinematic(ScreenManager.trackingCine, null, cinematicPosition);
            ScreenManager.deathMenuCinematic.PlayCinematic(ScreenManager.playerDeathCine1,
                                                           ScreenManager.playerDeathCine2, cinematicPosition);

            menuCinematics = new MenuCinematics[]
            {
                ScreenManager.handShakeMenuCinematic,
                ScreenManager.kissMenuCinematic,
                ScreenManager.injuredManCinematic,
                ScreenManager.throughDarknessCinematic,
                ScreenManager.caveRunCinematic,
                ScreenManager.trackingMenuCinematic,
                ScreenManager.deathMenuCinematic,
            };

            foreach (MenuCinematics cinematic in menuCinematics)
                cinematic.Enabled = cinematic.Visible = false;

            currentCinematic = 0;
            cinematicTimer = 0;
            menuCinematics[currentCinematic].Enabled = menuCinematics[currentCinematic].Visible = true;

            // The theme: the game fades it out and disposes of it, so a fresh cue is
            // needed after play. A fade-out still running is called off.
            ScreenManager.TitleThemeFadeOut = false;

            if (ScreenManager.TitleThemeCue.IsDisposed)
                ScreenManager.TitleThemeCue = audioManager.GetCue("MenuThemeDouble");

            if (!ScreenManager.TitleThemeCue.IsPlaying)
                ScreenManager.TitleThemeCue.Play();

            ScreenManager.TitleThemeFadeIn = true;
        }


        /// <summary>
        /// Switches the menu effects off; the loading screen calls it as it leaves the
        /// menus behind, so they do not run beneath the game.
        /// </summary>
        public static void MenuEffectsOff(ScreenManager screenManager)
        {
            screenManager.fullScreenSmoke.Enabled = screenManager.fullScreenSmoke.Visible = false;
            screenManager.menuClouds.Enabled = screenManager.menuClouds.Visible = false;
            screenManager.rescueStillShots.Enabled = screenManager.rescueStillShots.Visible = false;
            screenManager.deathMenuCinematic.Enabled = screenManager.deathMenuCinematic.Visible = false;
            screenManager.trackingMenuCinematic.Enabled = screenManager.trackingMenuCinematic.Visible = false;
            screenManager.kissMenuCinematic.Enabled = screenManager.kissMenuCinematic.Visible = false;
            screenManager.handShakeMenuCinematic.Enabled = screenManager.handShakeMenuCinematic.Visible = false;
            screenManager.injuredManCinematic.Enabled = screenManager.injuredManCinematic.Visible = false;
            screenManager.throughDarknessCinematic.Enabled = screenManager.throughDarknessCinematic.Visible = false;
            screenManager.caveRunCinematic.Enabled = screenManager.caveRunCinematic.Visible = false;
        }

        #endregion

        #region Update

        /// <summary>
        /// Turns the animated cinematics: every cinematicShowTime seconds the one shown
        /// fades away and the next comes in. It goes on under Mission Select.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsExiting)
                return;

            cinematicTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (cinematicTimer >= cinematicShowTime)
            {
                cinematicTimer = 0;

                menuCinematics[currentCinematic].Stop();
                currentCinematic = (currentCinematic + 1) % menuCinematics.Length;
                menuCinematics[currentCinematic].Enabled = menuCinematics[currentCinematic].Visible = true;
            }
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Play: loads the saved game when the save device holds one, then starts the
        /// game through the loading screen for the player who pressed. A new game, not
        /// a mission chosen in Mission Select.
        /// </summary>
        void PlayMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (Engine.SaveDevice != null && Engine.SaveDevice.FileExists(Engine.FileName))
                Engine.SaveDevice.Load(Engine.FileName, Engine.LoadGameSerialize);
            else
            {
                // A new game starts the tent over, as a loaded one sets these in SetLoadGameVariables.
                StaticGameVariables.numOfCellRectCollisions = 0;
                StaticGameVariables.HeliPlayerDialog1 = false;
                GameplayScreen.ExitTent = false;
            }

            MissionSelectScreen.SelectMissionOption = false;

            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new GameplayScreen());
        }


        /// <summary>
        /// Mission Select opens on top of the menu; its Back returns here.
        /// </summary>
        void MissionSelectMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new MissionSelectScreen(), e.PlayerIndex);
        }


        /// <summary>
        /// Treasures: the menu leaves with its background, and the treasures screen adds
        /// both again when it ends.
        /// </summary>
        void TreasuresMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            foreach (GameScreen screen in ScreenManager.GetScreens())
            {
                if (screen is BackgroundScreen)
                    screen.ExitScreen();
            }

            ExitScreen();

            ScreenManager.AddScreen(new TreasuresScreen(), e.PlayerIndex);
        }


        /// <summary>
        /// Exit, or cancel on the main menu, asks before the game closes.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            const string message = "Are you sure you want to exit Acid Rain?";

            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message);

            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }


        /// <summary>
        /// The player confirmed: the game closes.
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Game.Exit();
        }

        #endregion
    }
}
