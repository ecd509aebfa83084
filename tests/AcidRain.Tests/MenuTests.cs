/*
 * Drives the menus through the shared Engine as a player would: OpenMainMenu starts the game and
 * presses Enter through the title and the hero quote, then each test picks entries with Down and
 * Enter, pushes message boxes or pauses gameplay, and checks which screens remain, who controls
 * them and which menu effects, cues and components are on afterwards. Most presses go straight to
 * the screen holding the input through fixture.Press; the Treasures test instead holds Enter on
 * MonoGame's keyboard so the ScreenManager reads it itself.
 */
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AcidRain.Tests
{
    /// <summary>
    /// The menus as the program joins them: hero quote, main menu and its entries, message
    /// boxes, the pause menu over the tent, the main map and the cave.
    /// </summary>
    [Collection("Game")]
    public class MenuTests
    {
        readonly GameFixture fixture;

        /// <summary>
        /// xUnit builds a new instance for each test, so trial mode is switched on before every
        /// one.
        /// </summary>
        public MenuTests(GameFixture fixture)
        {
            this.fixture = fixture;
            Guide.IsTrialMode = true;
        }

        /// <summary>
        /// Starts the game and presses select on the title and on the hero quote, up to the
        /// main menu taking input.
        /// </summary>
        MainMenuScreen OpenMainMenu()
        {
            // Start clears any screens an earlier test left and puts a fresh title screen in
            // place.
            fixture.Start();
            // A press only reaches the screen that is transitioning on or active, so each step
            // waits for its screen to hold the input.
            fixture.RunUntil(() => fixture.InputScreen is AcidRainTitleScreen);
            fixture.Press(Keys.Enter);
            fixture.RunUntil(() => fixture.InputScreen is HeroDefinedScreen);
            fixture.Press(Keys.Enter);
            // The wait is for Active, not just TransitionOn, so the presses that follow meet a
            // menu that is fully on.
            fixture.RunUntil(() => fixture.InputScreen is MainMenuScreen && fixture.InputScreen.ScreenState == ScreenState.Active);
            return fixture.Screen<MainMenuScreen>();
        }

        /// <summary>
        /// Moves down to the entry (Play 0, Mission Select 1, Treasures 2, Exit 3) and selects it.
        /// </summary>
        void SelectEntry(int index)
        {
            // Each Press is its own frame; index 2, for example, gives Down, Down, Enter.
            for (int i = 0; i < index; i++)
                fixture.Press(Keys.Down);
            fixture.Press(Keys.Enter);
        }

        [Fact]
        public void HeroQuoteOpensMainMenuOverBackgroundAndPutsBackWhatPlaySwitchedOff()
        {
            // What play leaves behind: the theme faded out and disposed, the ScreenManager
            // raised above the components, the menu effects off.
            fixture.Start();
            ScreenManager screenManager = fixture.ScreenManager;
            MainMenuScreen.MenuEffectsOff(screenManager);
            screenManager.TitleThemeCue.Stop(AudioStopOptions.Immediate);
            screenManager.TitleThemeCue.Dispose();
            // The checks below expect the hero quote path to bring this back to 4.
            screenManager.DrawOrder = 600;

            OpenMainMenu();

            GameScreen[] screens = fixture.Screens;
            // The title and hero quote screens are gone, leaving the background under the menu.
            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) },
                         screens.Select(s => s.GetType()).ToArray());
            // No controlling player, so the menu answers to any player.
            Assert.Null(screens[1].ControllingPlayer);
            Assert.Equal(4, screenManager.DrawOrder);
            // The ScreenManager's theme cue is live and playing again after the one above was
            // disposed.
            Assert.False(screenManager.TitleThemeCue.IsDisposed);
            Assert.True(screenManager.TitleThemeCue.IsPlaying);
            Assert.True(screenManager.fullScreenSmoke.Visible);
            Assert.True(screenManager.menuClouds.Visible);
            Assert.True(screenManager.rescueStillShots.Visible);
            Assert.True(screenManager.handShakeMenuCinematic.Visible);
        }

        [Fact]
        public void PlayLoadsTheSaveAndStartsGameplayThroughLoadingScreenForThePressingPlayer()
        {
            OpenMainMenu();
            // The count is then zeroed, so the 7 seen later can only come from loading this save.
            SaveTests.WriteSave(fixture, rescues: 7);
            StaticGameVariables.NumOfRescuesTotal = 0;
            // Set beforehand to show that Play clears it.
            MissionSelectScreen.SelectMissionOption = true;

            SelectEntry(0);

            // The save is loaded on selection, before the loading screen has done its work.
            Assert.Equal(7, StaticGameVariables.NumOfRescuesTotal);
            Assert.False(MissionSelectScreen.SelectMissionOption);
            Assert.NotNull(fixture.Screen<LoadingScreen>());
            fixture.RunUntil(() => fixture.Screen<GameplayScreen>() != null);

            // Only the gameplay screen remains, and it belongs to player One, the player the press
            // is expected to resolve to.
            Assert.Single(fixture.Screens);
            Assert.Equal(PlayerIndex.One, fixture.Screens[0].ControllingPlayer);
            Assert.False(fixture.ScreenManager.fullScreenSmoke.Visible);
            Assert.False(fixture.ScreenManager.rescueStillShots.Visible);
        }

        [Fact]
        public void MissionSelectOpensOverTheMenuAndBackReturns()
        {
            MainMenuScreen mainMenu = OpenMainMenu();

            SelectEntry(1);
            fixture.RunUntil(() => fixture.InputScreen is MissionSelectScreen);
            // The still shots are hidden while mission select is open and come back with the menu.
            Assert.False(fixture.ScreenManager.rescueStillShots.Visible);

            // Back is the last entry: up from the first wraps to it.
            fixture.Press(Keys.Up);
            fixture.Press(Keys.Enter);
            fixture.RunUntil(() => fixture.Screen<MissionSelectScreen>() == null);

            // The same menu instance, not a new one, gets the input back.
            Assert.Same(mainMenu, fixture.InputScreen);
            Assert.True(fixture.ScreenManager.rescueStillShots.Visible);
        }

        [Fact]
        public void TreasuresLeavesWithTheBackgroundAndBringsBothBack()
        {
            OpenMainMenu();
            fixture.Press(Keys.Down);
            // Two presses down reach Treasures, the third entry.
            fixture.Press(Keys.Down);

            // Enter on the keyboard the ScreenManager reads, as a user presses it.
            GameFixture.Hold(Keys.Enter);
            // Enter is down for exactly one frame and then let go, so a single new press is seen.
            fixture.RunFrames(1);
            GameFixture.Hold();
            // Treasures takes the background and the menu away with it, leaving itself alone in
            // the list.
            fixture.RunUntil(() => fixture.Screens.Length == 1);

            Assert.IsType<TreasuresScreen>(fixture.Screens[0]);
            Assert.True(ScreenManager.treasureChest.Visible);

            fixture.Press(Keys.Enter);
            // The longer limit allows for leaving Treasures and for both screens to come back.
            fixture.RunUntil(() => fixture.Screen<TreasuresScreen>() == null, 1200);

            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) },
                         fixture.Screens.Select(s => s.GetType()).ToArray());
            Assert.False(ScreenManager.treasureChest.Visible);
        }

        [Fact]
        public void ExitAsksAndAcceptingClosesTheGame()
        {
            OpenMainMenu();
            bool exiting = false;
            // Cancelling the exit keeps the shared Engine running for later tests while the flag
            // records that exit was asked for.
            System.EventHandler<ExitingEventArgs> onExiting = (sender, e) => { exiting = true; e.Cancel = true; };
            fixture.Game.Exiting += onExiting;

            try
            {
                SelectEntry(3);
                fixture.RunUntil(() => fixture.InputScreen is MessageBoxScreen);
                // Two more frames show that the question alone does not close the game.
                fixture.RunFrames(2);
                Assert.False(exiting);

                fixture.Press(Keys.Enter);
                fixture.RunFrames(2);

                Assert.True(exiting);
            }
            finally
            {
                // Detached so later tests on the same Engine are not affected.
                fixture.Game.Exiting -= onExiting;
            }
        }

        [Fact]
        public void MessageBoxRaisesAcceptedOrCancelledAndCloses()
        {
            MainMenuScreen mainMenu = OpenMainMenu();
            // Nullable so that an event never raised can be told apart from PlayerIndex.One.
            PlayerIndex? accepted = null, cancelled = null;

            MessageBoxScreen box = new MessageBoxScreen("Accept me");
            box.Accepted += (sender, e) => accepted = e.PlayerIndex;
            box.Cancelled += (sender, e) => cancelled = e.PlayerIndex;
            fixture.ScreenManager.AddScreen(box, null);
            fixture.RunFrames(1);
            Assert.Same(box, fixture.InputScreen);
            // A popup: the menu beneath stays on, without the input.
            Assert.Equal(ScreenState.Active, mainMenu.ScreenState);
            Assert.False(mainMenu.IsActive);

            fixture.Press(Keys.Enter);
            fixture.RunUntil(() => fixture.Screen<MessageBoxScreen>() == null);
            Assert.Equal(PlayerIndex.One, accepted);
            Assert.Null(cancelled);

            // cancelled is still null from the first box, so only accepted needs clearing.
            accepted = null;
            box = new MessageBoxScreen("Cancel me");
            box.Accepted += (sender, e) => accepted = e.PlayerIndex;
            box.Cancelled += (sender, e) => cancelled = e.PlayerIndex;
            fixture.ScreenManager.AddScreen(box, null);
            fixture.RunFrames(1);

            // Escape cancels: Cancelled is raised and Accepted is not.
            fixture.Press(Keys.Escape);
            fixture.RunUntil(() => fixture.Screen<MessageBoxScreen>() == null);
            Assert.Null(accepted);
            Assert.Equal(PlayerIndex.One, cancelled);
            Assert.Same(mainMenu, fixture.InputScreen);
        }

        /// <summary>
        /// Pause behaves the same on the tent map, the main map and in the cave.
        /// </summary>
        [Theory]
        [InlineData(StaticGameStates.MapState.TentMap)]
        [InlineData(StaticGameStates.MapState.MainMap)]
        [InlineData(StaticGameStates.MapState.CaveMap)]
        public void PauseStopsPlayAndResumeStartsItAgain(StaticGameStates.MapState map)
        {
            GameplayScreen gameplay = fixture.StartGameplay();
            Player player = fixture.Game.Components.OfType<Player>().Single();
            // The map is set directly, without walking the player there.
            StaticGameStates.mapState = map;

            fixture.Press(Keys.Escape);

            PauseMenuScreen pause = fixture.Screen<PauseMenuScreen>();
            Assert.NotNull(pause);
            // The player is switched off on the very press that opens the pause menu.
            Assert.False(player.Enabled);
            fixture.RunUntil(() => pause.ScreenState == ScreenState.Active);
            Assert.False(gameplay.IsActive);

            // Resume is the first entry.
            fixture.Press(Keys.Enter);
            fixture.RunUntil(() => fixture.Screen<PauseMenuScreen>() == null);
            // One frame after the pause menu has gone, the player and gameplay are expected back
            // on.
            fixture.RunFrames(1);

            Assert.True(player.Enabled);
            Assert.True(gameplay.IsActive);
        }

        [Fact]
        public void PauseQuitInTheCaveAsksThenReturnsToTheMainMenuWithTheCaveSoundsStopped()
        {
            GameplayScreen gameplay = fixture.StartGameplay();
            Player player = fixture.Game.Components.OfType<Player>().Single();
            StaticGameStates.mapState = StaticGameStates.MapState.MainMap;
            // With cave collision on and the player at the cave mouth, GameplayScreen starts its
            // cave ambience within a few frames.
            StaticGameVariables.CaveCollisionOn = true;
            Rectangle caveMouth = fixture.Game.Components.OfType<Terrain>().Single().caveOutsideRect;
            Player.PlayerPos = new Vector2(caveMouth.Center.X, caveMouth.Center.Y);
            Player.playerAlpha = 1f;
            FieldInfo caveScary = typeof(GameplayScreen).GetField("caveScaryCue", BindingFlags.NonPublic | BindingFlags.Instance);
            fixture.RunUntil(() => caveScary.GetValue(gameplay) != null, 10);
            Cue ambience = (Cue)caveScary.GetValue(gameplay);
            // Both cues are held now so their disposal can be checked after the player component
            // has gone.
            Cue flare = player.FlareBurnCue;
            Assert.True(ambience.IsPlaying);

            fixture.Press(Keys.Escape);
            fixture.RunUntil(() => fixture.InputScreen is PauseMenuScreen);

            // Quit is the second entry of the pause menu, and it asks through a message box.
            fixture.Press(Keys.Down);
            fixture.Press(Keys.Enter);
            fixture.RunUntil(() => fixture.InputScreen is MessageBoxScreen);
            fixture.Press(Keys.Enter);
            fixture.RunUntil(() => fixture.InputScreen is MainMenuScreen);

            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) },
                         fixture.Screens.Select(s => s.GetType()).ToArray());
            // Quitting removes the Player component, and the cues it and the gameplay screen held
            // end up disposed.
            Assert.Empty(fixture.Game.Components.OfType<Player>());
            Assert.True(ambience.IsDisposed);
            Assert.True(flare.IsDisposed);
        }
    }
}
