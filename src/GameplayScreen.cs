/*
 * Runs the main play screen, in which the player moves between a tent, the main map and a cave.
 * LoadContent resets the shared static game state, then builds the world, UI and effect objects,
 * links them to each other and registers them as XNA game components with fixed draw orders.
 * UnloadContent and CleanupGameComponents take them back out. Each active Update re-centres the
 * visible world rectangle on the player or the binocular view, runs the CheckGameState map state
 * machine, and removes dead or rescued actors. HandleInput handles pausing, resuming, and
 * confirming dialogs and messages, and stores the keyboard and gamepad snapshots that the zoom and
 * binocular steering read. Static flags such as BinocularsOn, DialogOn and GameMessageOn are the
 * shared switches through which other components and this screen coordinate.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
#endregion

namespace AcidRain
{
    /// <summary>
    /// A gameplay screen hosted by the screen manager that does not draw the world itself. Its
    /// world, UI and effect objects are registered in Game.Components, so the Game updates and
    /// draws them. The screen sets them up, tears them down, routes input and switches them between
    /// the tent, main map and cave.
    /// </summary>
    public class GameplayScreen : GameScreen
    {
        #region Initialization

        #region Class Variables

        /// <summary>
        /// The spawn point that the StartUp tent sequence compares against: CheckGameState calls
        /// OpenTent once Player.PlayerPos differs from this value. LoadContent writes the same
        /// value back because static fields keep their values after a screen instance is gone.
        /// </summary>
        public static Vector2 PlayerStartPos = new Vector2(890, 830);
        /// <summary>
        /// The player, any cave followers and any carried injured actor are placed here on entering
        /// the cave. The expression evaluates to (480, 2050).
        /// </summary>
        public static Vector2 PlayerCaveStartPos = new Vector2(480, 8610 - 6560);
        /// <summary>
        /// The player and accompanying actors are placed here on leaving the cave back to the main
        /// map. The expression evaluates to (8880, 3590).
        /// </summary>
        public static Vector2 PlayerCaveExitPos = new Vector2(9240 - 360, 7190 - 3600);

        /// <summary>
        /// A screen-local content manager rooted at "Content". It is created on the first
        /// LoadContent, published as a game service for the components, and unloaded in
        /// UnloadContent.
        /// </summary>
        ContentManager content;

        /// <summary>
        /// The visible area of the world in world units, rebuilt each active frame by
        /// MakeWorldRectangle. Its size is the screen size divided by the camera scale, so a
        /// smaller scale (zooming out) makes it wider.
        /// </summary>
        public static Rectangle WorldRectangle;

        /// <summary>
        /// Keyboard and gamepad snapshots for the controlling player, captured in HandleInput and
        /// read by SetWorldScale and BinocularControl from the Update path.
        /// </summary>
        KeyboardState keyboardState;
        GamePadState gamePadState;
        AudioManager audioManager;
        /// <summary>
        /// The controller slot, fixed in LoadContent from ControllingPlayer. It indexes the
        /// InputState arrays and addresses gamepad vibration.
        /// </summary>
        int playerIndexInt;
        private PlayerIndex playerIndex;
        /// <summary>
        /// The InputState most recently handed to HandleInput. CheckGameState queries it for the
        /// binocular toggle press.
        /// </summary>
        InputState input;
        /// <summary>
        /// Static switches shared with other components. BinocularsOn opens the binocular view,
        /// DialogOn and GameMessageOn make HandleInput show the dialog or message and route confirm
        /// keys to it, and ExitTent arms the tent exit rectangle. The two PauseResume flags ask
        /// HandleInput to re-enable the components that a pause switched off.
        /// </summary>
        public static bool BinocularsOn = false;
        public static bool CellPhoneOn = false;
        public static bool DialogOn = false;
        public static bool GameMessageOn = false;
        public static bool ExitTent = false;
        public static bool ComponentsMainMapPauseResume = false;
        public static bool ComponentsCaveMapPauseResume = false;

        /// <summary>
        /// Edge detectors for the tent props. Each stays true while the player remains inside the
        /// cell or binocular rectangle, so UseCellPhone and UseBinoculars react only on the frame
        /// of entry.
        /// </summary>
        bool isCellColliding = false;
        bool isBinocColliding = false;

        Vibrator vibrator;
        Terrain terrain;
        FrontOfPlayer frontOfPlayer;
        Player player;
        ActorManager actorManager;
        AcidRain acidRain;
        VolcanoRocks volcanoRocks;
        HUD HUD;
        TheHand theHand;
        Clouds clouds;
        Helicopter helicopter;
        Binoculars binoculars;
        Dialog dialog;
        GameMessage gameMessage;
        GameMessage saveGameMessage;
        GameMessage missionDisplay;
        MissionManager missionManager;
        /// <summary>
        /// The draw order given to the actor manager at load. A value of 7 places actors after the
        /// terrain (5) and before the player (8).
        /// </summary>
        public static int ActorManagerDrawOrderReset = 7;

        /// <summary>
        /// The looping cave ambience, null outside the cave. CheckGameState starts it when it is
        /// null, and CaveAudioOffAndMapTransitionEffect stops, disposes and nulls it, so the next
        /// cave visit starts a fresh cue.
        /// </summary>
        Cue caveScaryCue = null;

        public AnimatedTexture enemyNestAnime;

        #endregion

        /// <summary>
        /// Constructor always sets transition times.
        /// </summary>
        public GameplayScreen()
        {

            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Loads graphics content for this screen.
        /// </summary>
        public override void LoadContent()
        {
            // The content manager is created only when missing, so reloading the same instance
            // reuses it.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }


            // AudioManager is taken from the game services; this screen never creates one.
            audioManager = (AudioManager)ScreenManager.Game.Services.GetService(typeof(AudioManager));

            #region Class Variables

            // Static fields keep their values from any earlier session, so every flag read by
            // other components is put back to its starting value before any component is built.
            PlayerStartPos = new Vector2(890, 830);
            BinocularsOn = false;
            CellPhoneOn = false;
            DialogOn = false;
            GameMessageOn = false;
            ComponentsMainMapPauseResume = false;
            ComponentsCaveMapPauseResume = false;

            // The mission counters and one-shot event flags in StaticGameVariables are reset for
            // the same reason.
            StaticGameVariables.NumOfRescuesPerMission = 0;
            StaticGameVariables.NumOfActorsKilled = 0;
            StaticGameVariables.RescueCelebrate = false;
            StaticGameVariables.BringHeliToThrownFlare = false;
            StaticGameVariables.HeliToCavePostSurviveKit = false;

            StaticGameVariables.CaveCollisionOn = false;
            StaticGameVariables.PlayerHealthReset = false;
            StaticGameVariables.PlayerAttacked = false;
            StaticGameVariables.TreesReset = false;

            // A new game starts in the Prelude mission state inside the tent, zoomed far out at
            // scale 0.2. CheckGameState ignores zoom and binocular input while the mission state
            // is Prelude.
            StaticGameStates.missionState = StaticGameStates.MissionState.Prelude;
            StaticGameStates.mapState = StaticGameStates.MapState.TentMap;
            ScreenManager.Camera.scale = .2f;
            ScreenManager.Camera.Position = new Vector2(0, 0);
            // Dropping any stored cue makes CheckGameState start the cave ambience again on the
            // first cave entry.
            caveScaryCue = null;
            #endregion

            // This is published before any component is constructed, and UnloadContent removes it
            // again. The AddService and RemoveService calls must stay paired because the services
            // container holds one provider per type.
            ScreenManager.Game.Services.AddService(typeof(ContentManager), content);

            // ControllingPlayer must have a value here; reading Value on an empty Nullable throws
            // InvalidOperationException.
            playerIndexInt = (int)ControllingPlayer.Value;
            // This single vibrator instance is handed to the player, the volcano rocks and the
            // acid rain.
            vibrator = new Vibrator(ScreenManager.Game, playerIndexInt);
            ScreenManager.Game.Components.Add(vibrator);

            #region Game Messages
            // The three GameMessage components share draw order 400 so they draw above the world
            // and the HUD. They start disabled and hidden, and all three are handed to the mission
            // manager.
            gameMessage = new GameMessage(ScreenManager.Game, ScreenManager);
            gameMessage.DrawOrder = 400;
            ScreenManager.Game.Components.Add(gameMessage);
            gameMessage.Enabled = gameMessage.Visible = false;

            saveGameMessage = new GameMessage(ScreenManager.Game, ScreenManager);
            saveGameMessage.DrawOrder = 400;
            ScreenManager.Game.Components.Add(saveGameMessage);
            saveGameMessage.Enabled = saveGameMessage.Visible = false;

            missionDisplay = new GameMessage(ScreenManager.Game, ScreenManager);
            missionDisplay.DrawOrder = 400;
            ScreenManager.Game.Components.Add(missionDisplay);
            missionDisplay.Enabled = missionDisplay.Visible = false;
            #endregion

            #region Create Screen w/ Background
            // Components are built in dependency order. The actor manager and player come first
            // because the dialog, terrain, helicopter, binoculars, HUD, hand and mission manager
            // take them as constructor arguments. XNA draws lower DrawOrder values first, giving
            // terrain 5, actors 7, player 8, front objects 10, mission manager 11, rocks 12, rain
            // 14, clouds 16, HUD 19, hand 20, helicopter 25, binoculars 300 and dialogs 400.
            actorManager = new ActorManager(ScreenManager.Game);
            actorManager.DrawOrder = ActorManagerDrawOrderReset;
            ScreenManager.Game.Components.Add(actorManager);

            // The player receives this screen, the main game message and the shared vibrator. Its
            // draw order of 8 is the default that the collision methods restore every frame.
            player = new Player(ScreenManager.Game, this, ScreenManager, gameMessage,
                actorManager, this.vibrator, playerIndexInt);
            player.DrawOrder = 8;
            ScreenManager.Game.Components.Add(player);

            // The first view rectangle is centred on the player, offset by half the player
            // rectangle converted through the camera and player scales. At the starting scale of
            // 0.2 the view is five times the screen size in each direction. MakeWorldRectangle
            // replaces it on the first active update.
            WorldRectangle = new Rectangle(
                (int)(Player.PlayerPos.X + Player.PlayerRect.Width / ScreenManager.Camera.scale / Player.playerScale / 2 - ScreenManager.screenBounds.Width / ScreenManager.Camera.scale / 2),
                (int)(Player.PlayerPos.Y + Player.PlayerRect.Height / ScreenManager.Camera.scale / Player.playerScale / 2 - ScreenManager.screenBounds.Height / ScreenManager.Camera.scale / 2),
                (int)(ScreenManager.screenBounds.Width / ScreenManager.Camera.scale),
                (int)(ScreenManager.screenBounds.Height / ScreenManager.Camera.scale));

            dialog = new Dialog(ScreenManager.Game, player);
            dialog.DrawOrder = 400;
            ScreenManager.Game.Components.Add(dialog);
            dialog.Enabled = dialog.Visible = false;

            terrain = new Terrain(ScreenManager.Game, player);
            terrain.DrawOrder = 5;
            ScreenManager.Game.Components.Add(terrain);

            frontOfPlayer = new FrontOfPlayer(ScreenManager.Game);
            frontOfPlayer.DrawOrder = 10;
            ScreenManager.Game.Components.Add(frontOfPlayer);



            volcanoRocks = new VolcanoRocks(ScreenManager.Game, vibrator);
            volcanoRocks.DrawOrder = 12;
            ScreenManager.Game.Components.Add(volcanoRocks);

            clouds = new Clouds(ScreenManager.Game);
            clouds.DrawOrder = 16;
            ScreenManager.Game.Components.Add(clouds);

            //AcidRain
            acidRain = new AcidRain(ScreenManager.Game, vibrator, actorManager);
            acidRain.DrawOrder = 14;
            ScreenManager.Game.Components.Add(acidRain);

            // The helicopter stays disabled and hidden until the opening dialog enables it in
            // HandleInput. Its static survival kit state is reset here because static state
            // persists between sessions.
            helicopter = new Helicopter(ScreenManager.Game, player, actorManager, playerIndexInt);
            helicopter.DrawOrder = 25;
            ScreenManager.Game.Components.Add(helicopter);
            helicopter.Enabled = helicopter.Visible = false;
            Helicopter.survivalKitState = Helicopter.SurvivalKitState.Launch;


            //UI between Main Background and Windowed Moving Background
            binoculars = new Binoculars(ScreenManager.Game, player);
            // The binoculars draw at 300, above every world layer but below the dialogs at 400,
            // and stay hidden until BinocularsOn is set.
            binoculars.DrawOrder = 300;
            ScreenManager.Game.Components.Add(binoculars);
            binoculars.Enabled = binoculars.Visible = false;

            HUD = new HUD(ScreenManager.Game, actorManager);
            HUD.DrawOrder = 19;
            ScreenManager.Game.Components.Add(HUD);

            //UI
            theHand = new TheHand(ScreenManager.Game, helicopter, actorManager, 1.0f);
            theHand.DrawOrder = 20;
            ScreenManager.Game.Components.Add(theHand);
            theHand.Enabled = theHand.Visible = false;
            #endregion

            #region Mission Manager
            // The mission manager is built last because it takes this screen and nearly every
            // other component as arguments. It starts enabled and visible.
            missionManager = new MissionManager(ScreenManager.Game, this, player, dialog, gameMessage, saveGameMessage, missionDisplay, actorManager, theHand, helicopter, acidRain, ScreenManager, playerIndexInt);
            missionManager.DrawOrder = 11;
            ScreenManager.Game.Components.Add(missionManager);
            missionManager.Enabled = missionManager.Visible = true;
            #endregion

           

            #region Create Actors
            // Each actor type is made once and both lists are cleared straight after, so the
            // session starts with no entries in actorList or enemyList.
            actorManager.MakeBoyScout(new Vector2(800, 800), false);
            actorManager.MakeGirlScout(new Vector2(500, 500), false);
            actorManager.MakeGreyHairMan(new Vector2(500, 500), false);
            actorManager.MakeGroupDaughter(new Vector2(500, 500), false);
            actorManager.MakeGroupFather(new Vector2(500, 500), false);
            actorManager.MakeGroupMother(new Vector2(500, 500), false);
            actorManager.MakeGroupSon(new Vector2(500, 500), false);
            actorManager.MakeHatMan(new Vector2(500, 500), false);
            actorManager.MakeInjuredChild(new Vector2(800, 800), false);
            actorManager.MakeInjuredMan(new Vector2(500, 500), false);
            actorManager.MakeRedHead(new Vector2(500, 500), false);
            actorManager.MakeRoamingBear(new Vector2(500, 500), 2.0f, 0.1f, new Vector2(500f, 500), false, 0, 400, 1.0f, 2);
            actorManager.MakeSon(new Vector2(500, 500), false);

            actorManager.actorList.Clear();

            //Enemy Manager
            actorManager.enemyList.Clear();

            //Need to reset Index Incrementing Variables:
            Helicopter.helicopterState = Helicopter.HelicopterState.WanderAroundEntity;
            // The helicopter's static state machine fields start from the same values on every
            // session.
            Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
            Helicopter.seekState = Helicopter.SeekState.SeekPlayer;
            #endregion

            // This forces a full collection after the load, as the cave transitions in
            // CheckGameState also do.
            GC.Collect();

            // ResetElapsedTime makes the XNA game loop ignore the time spent in this load, so the
            // first gameplay update does not receive one very large ElapsedGameTime.
            ScreenManager.Game.ResetElapsedTime();
        }

        #endregion

        #region Handle Input
        /// <summary>
        /// Game logic for the screen, run after the base transition update.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // IsActive is false while another screen, such as the pause menu or the end credits,
            // has focus, so no map switching, view update or actor cleanup runs then.
            if (IsActive)
            {
                // The view is rebuilt before the state machine runs, so a position change made by
                // CheckGameState shows in the view on the next frame.
                MakeWorldRectangle();
                CheckGameState(elapsed);

                //houseKeeping to remove dead and rescued characters
                for (int i = 0; i < actorManager.actorList.Count; i++)
                {
                    if (actorManager.actorList[i].removeDeadActor || actorManager.actorList[i].removeRescuedActor)
                    {
                        // RemoveAt(i--) steps the index back so the element that slides into slot
                        // i is checked as well. For example, with flagged actors at 2 and 3,
                        // removing 2 moves the other down to 2 and the loop tests index 2 again.
                        actorManager.actorList.RemoveAt(i--);
                    }
                }
            }
        }

        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // This is stored for CheckGameState, which queries it for the binocular toggle.
            this.input = input;           

            // Every call pushes the controlling player's slot to the components that read
            // controllers themselves.
            vibrator.playerIndex = (int)ControllingPlayer.Value;
            player.playerIndex = (int)ControllingPlayer.Value;
            helicopter.playerIndex = (int)ControllingPlayer.Value;
            missionManager.playerIndex = (int)ControllingPlayer.Value;

            // These snapshots are the ones SetWorldScale and BinocularControl read.
            keyboardState = input.CurrentKeyboardStates[playerIndexInt];
            gamePadState = input.CurrentGamePadStates[playerIndexInt];

            // A pad that was connected earlier but reports disconnected now counts as a pause
            // request, like the pause button. A pad that was never connected does not.
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                input.GamePadWasConnected[playerIndexInt];

            // The game pauses either if the user presses the pause button or disconnects the controller
            if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
            {
                // Registered components are updated and drawn by the Game, not by this screen, so
                // covering the screen does not stop them; pausing therefore turns their Enabled
                // off. The tent uses the main map set. Visible is left alone, so frozen components
                // keep drawing.
                if (StaticGameStates.mapState == StaticGameStates.MapState.MainMap || StaticGameStates.mapState == StaticGameStates.MapState.TentMap)
                {
                    PauseGameComponentsOnOffMainMap(false);
                }

                if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap)
                {
                    PauseGameComponentsOnOffCaveMap(false);
                }

                // stop vibration effect if paused
                GamePad.SetVibration((PlayerIndex)playerIndexInt, 0.0f, 0.0f);
                // stop riverSoundCue if paused
                if (terrain.riverSoundCue != null)
                    terrain.riverSoundCue.Pause();
                // stop chase theme if paused
                actorManager.FadeOutChasingPlayerTheme = true;
                // stop bear sounds if paused.
                foreach (Enemy enemy in actorManager.enemyList)
                {
                    // Only bear sounds that are currently playing get paused.
                    if (enemy.bearChaseSndInstance.State == SoundState.Playing)
                    {
                        enemy.bearChaseSndInstance.Pause();
                    }
                }
                // The helicopter sound and flare cue may be null. Both are paused rather than
                // stopped, so they keep their place.
                if (helicopter.heliSoundInstance != null)
                    helicopter.heliSoundInstance.Pause();
                if (player.FlareBurnCue != null)
                    player.FlareBurnCue.Pause();

                // Raising the screen manager's draw order to 600 lifts it above the dialog layer
                // at 400, so the pause menu draws on top of the frozen game.
                ScreenManager.DrawOrder = 600;
                ScreenManager.AddScreen(new PauseMenuScreen(), ControllingPlayer);
            }
            else
            {
                // Resuming is driven by the static PauseResume flags rather than by a key. On any
                // frame without a pause request, a raised flag re-enables its component set once
                // and is then cleared.
                if (ComponentsMainMapPauseResume)
                {
                    PauseGameComponentsOnOffMainMap(true);
                    ComponentsMainMapPauseResume = false;
                    actorManager.FadeOutChasingPlayerTheme = false;
                    if (terrain.riverSoundCue != null)
                        if (terrain.riverSoundCue.IsPaused == true)
                            terrain.riverSoundCue.Resume();
                }
                // The cave resume also continues the flare loop, which the main map resume does
                // not touch.
                if (ComponentsCaveMapPauseResume)
                {
                    PauseGameComponentsOnOffCaveMap(true);
                    ComponentsCaveMapPauseResume = false;
                    if (terrain.riverSoundCue != null)
                        if (terrain.riverSoundCue.IsPaused == true)
                            terrain.riverSoundCue.Resume();
                    if (player.FlareBurnCue != null)
                        if (player.FlareBurnCue.IsPaused == true)
                            player.FlareBurnCue.Resume();
                }
            }

            
            // While DialogOn is set, the dialog is forced visible and enabled every frame. Space
            // or A accepts, Tab or B declines, and both push the dialog down.
            if (DialogOn == true)
            {
                dialog.Enabled = dialog.Visible = true;
                
                if (input.IsNewKeyPress(Keys.Space, ControllingPlayer, out playerIndex)
                    || input.IsNewButtonPress(Buttons.A,
                                              ControllingPlayer,
                                              out playerIndex))
                {
                    audioManager.PlaySound("SelectA");

                    // Accepting at the end of the start-up comm reveals the helicopter and raises
                    // HeliPlayerDialog1. CheckGameState consumes that flag once the helicopter
                    // reaches CaughtEntity and then starts the next dialog.
                    if (dialog.StartCommOver == true)
                    {
                        helicopter.Enabled = helicopter.Visible = true;
                        StaticGameVariables.HeliPlayerDialog1 = true;
                    }
                    // Finishing the first mission dialog sets ExitTent, which makes CheckGameState
                    // place the tent exit rectangle.
                    if (dialog.Mission1DialogOver == true)
                    {
                        ExitTent = true;
                    }
                    // At the Decision step, accepting sets the happy ending flag and declining,
                    // below, sets the sad one; the mission manager holds both flags.
                    if (dialog.dialogSequence == Dialog.DialogSequence.Decision)
                    {
                        missionManager.endGameHappy = true;
                    }

                    dialog.IsButtonAPressed = true;
                    dialog.dialogScreen = Dialog.DialogScreen.DialogDown;
                }
                if (input.IsNewKeyPress(Keys.Tab, ControllingPlayer, out playerIndex)
                             || input.IsNewButtonPress(Buttons.B,
                                                       ControllingPlayer,
                                                       out playerIndex))
                {
                    audioManager.PlaySound("SelectB");

                    dialog.IsButtonBPressed = true;
                    dialog.dialogScreen = Dialog.DialogScreen.DialogDown;

                    // Declining follows the same route but tests commState instead of the dialog's
                    // over flags. Skipping the start-up comm still reveals the helicopter, and
                    // skipping HeliPlayerDialog1 still opens the tent exit.
                    if (dialog.commState == Dialog.CommsState.StartUpComm)
                    {
                        helicopter.Enabled = helicopter.Visible = true;
                        StaticGameVariables.HeliPlayerDialog1 = true;
                    }
                    if (dialog.commState == Dialog.CommsState.HeliPlayerDialog1)
                    {
                        ExitTent = true;
                    }
                    if (dialog.dialogSequence == Dialog.DialogSequence.Decision)
                    {
                        missionManager.endGameSad = true;
                    }

                }
            }

            // A game message is dismissed by the input it asks for. The zoom-out tutorial needs Z
            // or the left trigger and the zoom-in tutorial needs C or the right trigger, the same
            // inputs SetWorldScale zooms with. Any other message takes Space or A.
            if (GameMessageOn == true)
            {
                gameMessage.Enabled = gameMessage.Visible = true;

                if (gameMessage.messageChoice == GameMessage.MessageChoice.TutorialTryZoomOut)
                {
                    if (input.IsNewKeyPress(Keys.Z, ControllingPlayer, out playerIndex)
                            || input.IsNewButtonPress(Buttons.LeftTrigger,
                                                      ControllingPlayer,
                                                      out playerIndex))
                    {
                        audioManager.PlaySound("SelectA");
                        gameMessage.IsButtonPressed = true;
                        gameMessage.messageScreen = GameMessage.MessageScreen.MessageDown;
                    }
                }
                else if (gameMessage.messageChoice == GameMessage.MessageChoice.TutorialTryZoomIn)
                {
                    if (input.IsNewKeyPress(Keys.C, ControllingPlayer, out playerIndex)
                            || input.IsNewButtonPress(Buttons.RightTrigger,
                                                      ControllingPlayer,
                                                      out playerIndex))
                    {
                        audioManager.PlaySound("SelectA");
                        gameMessage.IsButtonPressed = true;
                        gameMessage.messageScreen = GameMessage.MessageScreen.MessageDown;
                    }
                }
                else
                {
                    if (input.IsNewKeyPress(Keys.Space, ControllingPlayer, out playerIndex)
                                    || input.IsNewButtonPress(Buttons.A,
                                                              ControllingPlayer,
                                                              out playerIndex))
                    {
                        audioManager.PlaySound("SelectA");
                        gameMessage.IsButtonPressed = true;
                        gameMessage.messageScreen = GameMessage.MessageScreen.MessageDown;
                    }
                }
            }
        }

        #region Game Pause

        /// <summary>
        /// Starts or stops only the player's updates while the rest of the world keeps running.
        /// </summary>
        public void PauseGameComponentsOnOffTutorial(bool enabled)
        {
            player.Enabled = enabled;
        }

        /// <summary>
        /// Turns Update on or off for the ten surface components while leaving Visible unchanged,
        /// so they keep drawing. It is called with false for pause and end credits and with true on
        /// resume.
        /// </summary>
        public void PauseGameComponentsOnOffMainMap(bool enabled)
        {
            vibrator.Enabled = enabled;
            terrain.Enabled = enabled;
            frontOfPlayer.Enabled = enabled;
            player.Enabled = enabled;
            actorManager.Enabled = enabled;
            volcanoRocks.Enabled = enabled;
            HUD.Enabled = enabled;
            clouds.Enabled = enabled;
            acidRain.Enabled = enabled;
            helicopter.Enabled = enabled;
        }

        /// <summary>
        /// The cave version of the pause toggle covers seven components, including gameMessage. It
        /// leaves out the helicopter, clouds, rain and rocks, which ComponentsCaveVSMainMap already
        /// switched off on cave entry.
        /// </summary>
        private void PauseGameComponentsOnOffCaveMap(bool enabled)
        {
            actorManager.Enabled = enabled;
            vibrator.Enabled = enabled;
            terrain.Enabled = enabled;
            frontOfPlayer.Enabled = enabled;
            HUD.Enabled = enabled;
            gameMessage.Enabled = enabled;
            player.Enabled = enabled;
        }

        /// <summary>
        /// Silences the rumble, the river, any playing bear sounds and the flare, freezes the
        /// surface components, and flags EndCreditsRolled. It then pushes the credits screen above
        /// the game, passing both arguments straight to EndCreditsScreen.
        /// </summary>
        public void EndCredits(float endGameCreditsDelay, string endGameType)
        {
            // stop vibration effect
            GamePad.SetVibration((PlayerIndex)playerIndexInt, 0.0f, 0.0f);
            // stop riverSoundCue
            if (terrain.riverSoundCue != null)
                terrain.riverSoundCue.Pause();
            // stop bear sounds
            foreach (Enemy enemy in actorManager.enemyList)
            {
                if (enemy.bearChaseSndInstance.State == SoundState.Playing)
                {
                    enemy.bearChaseSndInstance.Pause();
                }
            }
            if (player.FlareBurnCue != null)
                player.FlareBurnCue.Pause();

            // The main map set is frozen whichever map the player is on.
            PauseGameComponentsOnOffMainMap(false);
            StaticGameVariables.EndCreditsRolled = true;
            ScreenManager.DrawOrder = 600;
            ScreenManager.AddScreen(new EndCreditsScreen(endGameCreditsDelay, endGameType), ControllingPlayer);
        }
        #endregion

        #region Binoculars

        /// <summary>
        /// Moves the binocular view point each frame while the binoculars are on. With a connected
        /// pad, the left stick drives it past a 0.2 dead zone. Otherwise the arrow keys or WASD
        /// move it 40 world units per frame per held key, and opposite keys cancel out.
        /// </summary>
        private void BinocularControl()
        {
            if (gamePadState.IsConnected)
            {
                Vector2 _leftThumbStick = gamePadState.ThumbSticks.Left;
                // Speed scales with stick deflection and is then multiplied by the stick component
                // again, so movement grows with the square of deflection. With the stick held
                // halfway straight right, X moves by 0.5 × maxBinocSpeed × 0.5, a quarter of the
                // full speed.
                Vector2 _leftThumbStickSpeed = new Vector2(_leftThumbStick.Length() * binoculars.maxBinocSpeed, _leftThumbStick.Length() * binoculars.maxBinocSpeed);

                if (_leftThumbStick.Length() > 0.2f)
                {
                    // Stick Y is positive upward while world Y grows downward, hence the factor of
                    // -1 on the Y step.
                    binoculars.IsLeftThumbStickPressed = true;

                    //add thumb stick velocities
                    binoculars.BinocularView += new Vector2(_leftThumbStickSpeed.X * gamePadState.ThumbSticks.Left.X,
                                                _leftThumbStickSpeed.Y * gamePadState.ThumbSticks.Left.Y * -1);

                }
                else
                {
                    binoculars.IsLeftThumbStickPressed = false;
                }
            }
            else//arrowkeys movement romaing left up right down
            {
                // The flag is cleared first and set again by any held key, so it reports whether
                // any direction moved this frame.
                binoculars.IsLeftThumbStickPressed = false;

                if (keyboardState.IsKeyDown(Keys.Up) || keyboardState.IsKeyDown(Keys.W))
                {
                    binoculars.IsLeftThumbStickPressed = true;
                    binoculars.BinocularView.Y -= 40;
                }

                if (keyboardState.IsKeyDown(Keys.Down) || keyboardState.IsKeyDown(Keys.S))
                {
                    binoculars.IsLeftThumbStickPressed = true;
                    binoculars.BinocularView.Y += 40;
                }

                if (keyboardState.IsKeyDown(Keys.Left) || keyboardState.IsKeyDown(Keys.A))
                {
                    binoculars.IsLeftThumbStickPressed = true;
                    binoculars.BinocularView.X -= 40;
                }

                if (keyboardState.IsKeyDown(Keys.Right) || keyboardState.IsKeyDown(Keys.D))
                {
                    binoculars.IsLeftThumbStickPressed = true;
                    binoculars.BinocularView.X += 40;
                }
            }
        }
        #endregion region


        #endregion

        #region Draw
        /// <summary>
        /// Draw only refreshes the camera transform; the world itself is drawn by the registered
        /// game components in DrawOrder.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.Camera.TransformMatrix(gameTime);
        }
        #endregion

        #region Check Screen Change
        /// <summary>
        /// A per-frame state machine over mapState. It is followed by work shared by every map: the
        /// binocular view, zoom, the binocular toggle button, and the tent opening and fading
        /// animation.
        /// </summary>
        private void CheckGameState(float elapsed)
        {
            //Set the tile behavior one state at a time
            switch (StaticGameStates.mapState)
            {
                case StaticGameStates.MapState.TentMap:

                    // On the first tent frame with the player's start-up flag set, the title theme
                    // begins fading out. The flag is then cleared so this happens only once.
                    if (ScreenManager.TitleThemeCue.IsPlaying)
                    {
                        if (player.TitleThemeFadeOutStartUp == true)
                        {
                            ScreenManager.TitleThemeFadeOut = true;
                            player.TitleThemeFadeOutStartUp = false;
                        }                        
                    }

                    // Each tent frame keeps the player inside the tent, fades the open-tent image
                    // in, and triggers the binocular and cell phone props by touch.
                    PlayerTentMapBoundry();
                    TentFadeIn();
                    UseBinoculars();
                    UseCellPhone();
                                        

                    // OpenTent is called here only while tentClosedAlpha is at least 1, so the
                    // tent branch takes a single 0.01 step. Further steps come from the StartUp
                    // check after the switch and from TentFadeOut once off the tent map.
                    if (terrain.tentClosedAlpha >= 1)
                    {
                        OpenTent();
                    }

                    //trigger opening comms dialog choice by triggering helicopterState in tent
                    if (StaticGameVariables.HeliPlayerDialog1 == true &&
                        Helicopter.helicopterState == Helicopter.HelicopterState.CaughtEntity)
                    {
                        // The flag is cleared first, so the dialog starts only on the first frame
                        // both conditions hold.
                        StaticGameVariables.HeliPlayerDialog1 = false;
                        dialog.DialogBaseHeli(Dialog.DialogSequence.HeliPlayerDialog1, false);// start heli to launch survival Kit
                    }

                    // Until ExitTent is set, the exit rectangle is empty (0,0,0,0) and intersects
                    // nothing, so the player cannot leave. Once set, it is a 250×10 strip at the
                    // tent's inside left edge, raised from the bottom by the player's height minus
                    // 130.
                    if (ExitTent)
                    {
                        terrain.tentExitCollisionRect = new Rectangle(Terrain.tentInsideRect.Left, Terrain.tentInsideRect.Bottom - (Player.PlayerRect.Height - 130), 250, 10);
                    }
                    else
                    {
                        terrain.tentExitCollisionRect = new Rectangle(0, 0, 0, 0);
                    }

                    //go from main tent map to outside main map
                    if (Player.PlayerCollisionRect.Intersects(terrain.tentExitCollisionRect))
                    {
                        // Leaving the tent switches to the main map and asks for the trees to be
                        // reset.
                        StaticGameStates.mapState = StaticGameStates.MapState.MainMap;
                        StaticGameVariables.TreesReset = true;

                        // The first mission is chosen only in the StartUp mission state. Each
                        // mission select choice maps onto the mission state of the same name,
                        // EndGame leaves the state at StartUp, and without a selection the game
                        // begins with FatherAndSon.
                        if (StaticGameStates.missionState == StaticGameStates.MissionState.StartUp)
                        {
                            if (MissionSelectScreen.SelectMissionOption == true)
                            {
                                switch (MissionSelectScreen.selectMissionEnum)
                                {
                                    case MissionSelectScreen.SelectMissionEnum.EndGame:
                                        break;
                                    case MissionSelectScreen.SelectMissionEnum.FatherAndSon:
                                        StaticGameStates.missionState = StaticGameStates.MissionState.FatherAndSon;
                                        break;
                                    case MissionSelectScreen.SelectMissionEnum.CaveEntrance:
                                        StaticGameStates.missionState = StaticGameStates.MissionState.CaveEntrance;
                                        break;
                                    case MissionSelectScreen.SelectMissionEnum.InjuredChild:
                                        StaticGameStates.missionState = StaticGameStates.MissionState.InjuredChild;
                                        break;
                                    case MissionSelectScreen.SelectMissionEnum.CaveDeeperStill:
                                        StaticGameStates.missionState = StaticGameStates.MissionState.CaveDeeperStill;
                                        break;
                                    case MissionSelectScreen.SelectMissionEnum.MotherAndScouts:
                                        StaticGameStates.missionState = StaticGameStates.MissionState.MotherAndScouts;
                                        break;
                                    case MissionSelectScreen.SelectMissionEnum.InjuredMan:
                                        StaticGameStates.missionState = StaticGameStates.MissionState.InjuredMan;
                                        break;
                                    case MissionSelectScreen.SelectMissionEnum.GroupSave:
                                        StaticGameStates.missionState = StaticGameStates.MissionState.GroupSave;
                                        break;
                                    case MissionSelectScreen.SelectMissionEnum.SpreadOut:
                                        StaticGameStates.missionState = StaticGameStates.MissionState.SpreadOut;
                                        break;
                                    case MissionSelectScreen.SelectMissionEnum.MultipleInjuries:
                                        StaticGameStates.missionState = StaticGameStates.MissionState.MultipleInjuries;
                                        break;
                                    case MissionSelectScreen.SelectMissionEnum.CaveDeepEchoes:
                                        StaticGameStates.missionState = StaticGameStates.MissionState.CaveDeepEchoes;
                                        break;
                                    case MissionSelectScreen.SelectMissionEnum.SingleMan:
                                        StaticGameStates.missionState = StaticGameStates.MissionState.SingleMan;
                                        break;
                                    case MissionSelectScreen.SelectMissionEnum.CaveThroughDarkness:
                                        StaticGameStates.missionState = StaticGameStates.MissionState.CaveThroughDarkness;
                                        break;
                                    case MissionSelectScreen.SelectMissionEnum.FinalMission:
                                        StaticGameStates.missionState = StaticGameStates.MissionState.FinalMission;
                                        break;
                                }
                            }
                            else
                            {
                                StaticGameStates.missionState = StaticGameStates.MissionState.FatherAndSon;
                            }

                            // When a save file exists, the helicopter appears at once and a
                            // GameLoaded message is shown.
                            if(Engine.SaveDevice != null && Engine.SaveDevice.FileExists(Engine.FileName))
                            {
                                helicopter.Enabled = helicopter.Visible = true;
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.GameLoaded, true, 5);                                
                            }
                        }
                    }

                    break;
                case StaticGameStates.MapState.MainMap:

                    //go from main map to main tent map
                    if (Player.PlayerCollisionRect.Intersects(terrain.tentEnterCollisionRect))
                    {
                        // The mapState change takes effect in next frame's switch; this frame
                        // still runs the cave entrance check and the collisions below.
                        StaticGameStates.mapState = StaticGameStates.MapState.TentMap;
                    }

                    //This is the transition from Main map to the Cave Map.
                    if (StaticGameVariables.CaveCollisionOn == true)
                    {
                        // The cave entrance works only while CaveCollisionOn is true; LoadContent
                        // clears it.
                        if (Player.PlayerCollisionRect.Intersects(terrain.caveOutsideRect))
                        {
                            //reposition all playerfollower actors based on player rules
                            foreach (Actor actor in actorManager.actorList)
                            {
                                // Actors in CaveFollow, plus the injured child or man the player
                                // is carrying, move with the player to the cave start and are
                                // marked InCave. An actor matching more than one rule is simply
                                // set to the same place twice.
                                if (actor.actorState == Actor.ActorState.CaveFollow)
                                {
                                    actor.actorPos = PlayerCaveStartPos;
                                    actor.InCave = true;
                                }
                                if (actor.actorType == "InjuredChild" && player.rescueState == Player.RescueState.CarryChild)
                                {
                                    actor.actorPos = PlayerCaveStartPos;
                                    actor.InCave = true;
                                }
                                if (actor.actorType == "InjuredMan" && player.rescueState == Player.RescueState.CarryAdult)
                                {
                                    actor.actorPos = PlayerCaveStartPos;
                                    actor.InCave = true;
                                }
                            }

                            

                            // The camera goes to scale 1, the player is placed, the HUD transition
                            // starts, surface components are switched off and cave effects on. The
                            // chase theme fades, the flare loop starts if none exists, the flare
                            // sound plays, and the helicopter sound is paused.
                            ScreenManager.Camera.scale = 1;
                            Player.PlayerPos = PlayerCaveStartPos;
                            HUD.MapToCaveTransitionOn = true;

                            StaticGameStates.mapState = StaticGameStates.MapState.CaveMap;
                            ComponentsCaveVSMainMap(false);
                            ComponentsSpecificToCave(true);
                            actorManager.FadeOutChasingPlayerTheme = true;
                            // An existing flare cue is left as it is.
                            // CaveAudioOffAndMapTransitionEffect disposes and nulls it on exit, so
                            // the next entry creates a new one.
                            if (player.FlareBurnCue == null)
                            {
                                player.FlareBurnCue = audioManager.GetCue("FlareBurn");
                                player.FlareBurnCue.Play();
                            }
                            audioManager.PlaySound("FlareLight");

                            if (helicopter.heliSoundInstance != null)
                                helicopter.heliSoundInstance.Pause();

                            GC.Collect();
                        }

                    }

                    // Tree and rock collisions run on every main map frame, including the frame on
                    // which the player entered the cave.
                    PlayerCollisionsDrawOrder();

                    break;
                case StaticGameStates.MapState.CaveMap:

                    // The ambience cue is created and played only when none exists, so a single
                    // cue plays for the whole cave visit.
                    if (caveScaryCue == null)
                    {
                        caveScaryCue = audioManager.GetCue("CaveScary");
                        caveScaryCue.Play();
                    }

                    // Cave frames resolve collisions against cave objects and enemy nests.
                    PlayerCaveCollisionsDrawOrder();

                    //Remove Cave Components and events
                    if (Player.PlayerCollisionRect.Intersects(Terrain.caveInsideRect))
                    {
                        // Leaving reverses the entry. The camera returns to scale 1, the cave
                        // loops stop and the HUD transition starts, followers and carried actors
                        // move to PlayerCaveExitPos with InCave cleared, the player is placed, the
                        // map returns to the main map with a tree reset, and both component sets
                        // swap back.
                        ScreenManager.Camera.scale = 1;

                        CaveAudioOffAndMapTransitionEffect();                        

                        //reposition all playerfollower actors based on player rules, customed for exit cave.
                        foreach (Actor actor in actorManager.actorList)
                        {
                            if (actor.actorState == Actor.ActorState.CaveFollow)
                            {
                                actor.actorPos = PlayerCaveExitPos;
                                actor.InCave = false;
                            }
                            if (actor.actorType == "InjuredChild" && player.rescueState == Player.RescueState.CarryChild)
                            {
                                actor.actorPos = PlayerCaveExitPos;
                                actor.InCave = false;
                            }
                            if (actor.actorType == "InjuredMan" && player.rescueState == Player.RescueState.CarryAdult)
                            {
                                actor.actorPos = PlayerCaveExitPos;
                                actor.InCave = false;
                            }
                        }

                        Player.PlayerPos = PlayerCaveExitPos;
                        StaticGameStates.mapState = StaticGameStates.MapState.MainMap;
                        StaticGameVariables.TreesReset = true;

                        ComponentsCaveVSMainMap(true);
                        ComponentsSpecificToCave(false);

                        GC.Collect();
                    }
                    break;
            }//end switch

            // BinocularsOn is mirrored into the component's Enabled and Visible every frame, and
            // the view is steered only while it is on.
            if (BinocularsOn == true)
            {
                binoculars.Enabled = binoculars.Visible = true;
                BinocularControl();
            }
            else
            {
                binoculars.Enabled = binoculars.Visible = false;
            }

            // Zoom and the binocular button are ignored during dialogs and in the Prelude mission
            // state.
            if (DialogOn == false
                && StaticGameStates.missionState != StaticGameStates.MissionState.Prelude)
            {
                SetWorldScale();

                // A sleeping player cannot use the binoculars.
                if (player.animationState != Player.AnimationState.Sleep)
                {
                    if (input.IsNewKeyPress(Keys.B, ControllingPlayer, out playerIndex)
                        || input.IsNewButtonPress(Buttons.B,
                                                  ControllingPlayer,
                                                  out playerIndex))
                    {
                        // Pressing B while the binoculars are showing reverses the player's
                        // binocular state and starts the sweep-out; BinocularsOn is not cleared
                        // here. With the binoculars hidden, B opens them anywhere except the cave.
                        if (binoculars.Visible == true)
                        {
                            player.BinocReverseStateSet();                            
                            binoculars.binocState = Binoculars.BinocState.SweepOut;
                        }
                        else
                        {
                            //cave binoculars disabled
                            if(StaticGameStates.mapState != StaticGameStates.MapState.CaveMap)
                                BinocularsOn = true;                            
                        }
                    }

                }                
            }

            //Opening Title Screen Sequence, no open tent Start Game button clicked.
            if (StaticGameStates.missionState == StaticGameStates.MissionState.StartUp && Player.PlayerPos != PlayerStartPos)
            {
                // During StartUp, once the player has moved off PlayerStartPos, this lowers
                // tentClosedAlpha by 0.01 per frame.
                OpenTent();
            }
            //reverse of Tent fade In
            if (StaticGameStates.mapState != StaticGameStates.MapState.TentMap)
            {
                // Off the tent map, both tent alphas fall by 0.01 per frame.
                TentFadeOut();
            }

        }//end method
        #endregion


        #region Unload Content

        /// <summary>
        /// Unloads graphics content for this screen.
        /// </summary>
        public override void UnloadContent()
        {
            // Service removal pairs with the AddService call in LoadContent.
            ScreenManager.Game.Services.RemoveService(typeof(ContentManager));

            // The river loop is stopped immediately and disposed here, instead of the pause used
            // by the pause menu and credits.
            if( terrain.riverSoundCue != null)
            {
                terrain.riverSoundCue.Stop(AudioStopOptions.Immediate);
                terrain.riverSoundCue.Dispose();
                terrain.riverSoundCue = null;
            }
            // So are the cave's ambience, flare and light beam loops, when the game is left in the
            // cave.
            CaveAudioOffAndMapTransitionEffect();

            // Components are removed from Game.Components before the lists are cleared and the
            // content manager unloads its assets.
            CleanupGameComponents();

            actorManager.actorList.Clear();
            actorManager.enemyList.Clear();
            // The actor manager removes the cave enemies, nests and their sounds before its nest
            // list is cleared.
            actorManager.RemoveAllCaveEnemiesNestsAndSounds();
            actorManager.enemyNestList.Clear();
            // Unloading the content manager releases every asset loaded through it.
            content.Unload();
            base.UnloadContent();
        }
        /// <summary>
        /// Removes each top-level component, and every effect or cinematic component reached
        /// through them, from Game.Components so none updates or draws after the screen closes. The
        /// treasure chest, reached through ScreenManager, is not removed; it is only disabled,
        /// hidden and reset to its idle animation state. The mission manager is also disabled after
        /// its removal.
        /// </summary>
        private void CleanupGameComponents()
        {
            ScreenManager.Game.Components.Remove(vibrator);
            ScreenManager.Game.Components.Remove(player);
            ScreenManager.Game.Components.Remove(player.DeathCinematic);
            ScreenManager.Game.Components.Remove(player.DeathCinematic.gameScreenSmoke);
            ScreenManager.Game.Components.Remove(player.FlareFire);            
            ScreenManager.Game.Components.Remove(player.FlareSmoke);
            ScreenManager.Game.Components.Remove(dialog);
            ScreenManager.Game.Components.Remove(terrain);
            ScreenManager.Game.Components.Remove(terrain.waterSplash);
            ScreenManager.Game.Components.Remove(terrain.flareFire1);
            ScreenManager.Game.Components.Remove(terrain.flareFire2);
            ScreenManager.Game.Components.Remove(terrain.flareFire3);
            ScreenManager.Game.Components.Remove(terrain.flareFire4);
            ScreenManager.Game.Components.Remove(terrain.flareSmoke1);
            ScreenManager.Game.Components.Remove(terrain.flareSmoke2);
            ScreenManager.Game.Components.Remove(terrain.flareSmoke3);
            ScreenManager.Game.Components.Remove(terrain.flareSmoke4);
            ScreenManager.Game.Components.Remove(frontOfPlayer);
            ScreenManager.Game.Components.Remove(frontOfPlayer.burnTreeParticles);
            ScreenManager.Game.Components.Remove(frontOfPlayer.volcanoSmoke);
            ScreenManager.Game.Components.Remove(frontOfPlayer.smokeParticles);
            ScreenManager.Game.Components.Remove(volcanoRocks);
            ScreenManager.Game.Components.Remove(volcanoRocks.explosionGround);
            ScreenManager.Game.Components.Remove(volcanoRocks.explosionGroundRocks);
            ScreenManager.Game.Components.Remove(volcanoRocks.explosionSmoke);
            ScreenManager.Game.Components.Remove(volcanoRocks.rockContrails);
            ScreenManager.Game.Components.Remove(volcanoRocks.rockExplosion);
            ScreenManager.Game.Components.Remove(clouds);
            ScreenManager.Game.Components.Remove(HUD);
            ScreenManager.Game.Components.Remove(HUD.flareFire);
            ScreenManager.Game.Components.Remove(HUD.milkSmoke);
            ScreenManager.Game.Components.Remove(HUD.actorAnkhDeath);
            ScreenManager.Game.Components.Remove(HUD.actorDeath);
            ScreenManager.Game.Components.Remove(gameMessage);
            ScreenManager.Game.Components.Remove(saveGameMessage);
            ScreenManager.Game.Components.Remove(missionDisplay);
            ScreenManager.Game.Components.Remove(actorManager);
            ScreenManager.Game.Components.Remove(acidRain);
            ScreenManager.Game.Components.Remove(acidRain.acidRainBurstSmoke);
            ScreenManager.Game.Components.Remove(acidRain.acidRainBurst);
            ScreenManager.Game.Components.Remove(helicopter);
            ScreenManager.Game.Components.Remove(helicopter.PlayerHealthUpCine);
            ScreenManager.Game.Components.Remove(helicopter.PlayerHealthUpCine.gameScreenSmoke);
            ScreenManager.Game.Components.Remove(binoculars);
            ScreenManager.Game.Components.Remove(missionManager);
            ScreenManager.Game.Components.Remove(missionManager.ankhParticles);
            ScreenManager.Game.Components.Remove(theHand);
            ScreenManager.Game.Components.Remove(actorManager.lightBlast);
            ScreenManager.Game.Components.Remove(actorManager.roachExplode);
            ScreenManager.Game.Components.Remove(actorManager.roachGoreSpray);
            ScreenManager.Game.Components.Remove(actorManager.spiderExplode);
            ScreenManager.Game.Components.Remove(actorManager.spiderGoreSpray);
            ScreenManager.Game.Components.Remove(actorManager.roachNestRocks);
            ScreenManager.Game.Components.Remove(actorManager.roachNestGround);
            ScreenManager.Game.Components.Remove(actorManager.spiderNestEggPart);
            ScreenManager.Game.Components.Remove(actorManager.spiderNestEggSpray);
            ScreenManager.treasureChest.Enabled =ScreenManager.treasureChest.Visible = false;
            ScreenManager.treasureChest.treasureAnimState = TreasureChest.TreasureAnimState.none;
            ScreenManager.Game.Components.Remove(missionManager.fatherAndSonCinematic);
            ScreenManager.Game.Components.Remove(missionManager.fatherAndSonCinematic.gameScreenSmoke);
            ScreenManager.Game.Components.Remove(missionManager.injuredChildCinematic);
            ScreenManager.Game.Components.Remove(missionManager.injuredChildCinematic.gameScreenSmoke);
            ScreenManager.Game.Components.Remove(missionManager.kissCinematic);
            ScreenManager.Game.Components.Remove(missionManager.kissCinematic.gameScreenSmoke);
            ScreenManager.Game.Components.Remove(missionManager.multipleInjuriesCinematic);
            ScreenManager.Game.Components.Remove(missionManager.multipleInjuriesCinematic.gameScreenSmoke);
            ScreenManager.Game.Components.Remove(missionManager.throughDarknessCinematic);
            ScreenManager.Game.Components.Remove(missionManager.throughDarknessCinematic.gameScreenSmoke);
            ScreenManager.Game.Components.Remove(missionManager.groupSaveCinematic);
            ScreenManager.Game.Components.Remove(missionManager.groupSaveCinematic.gameScreenSmoke);
            missionManager.Enabled = missionManager.Visible = false;
        }

        /// <summary>
        /// Switches the surface-only components and their particle children on (true, when leaving
        /// the cave) or off (false, when entering it). It sets both Enabled and Visible, so they
        /// neither update nor draw while underground.
        /// </summary>
        public void ComponentsCaveVSMainMap(bool enabled)
        {
            helicopter.Enabled = helicopter.Visible = enabled;
            clouds.Enabled = clouds.Visible = enabled;
            dialog.Enabled = dialog.Visible = enabled;
            binoculars.Enabled = binoculars.Visible = enabled;

            acidRain.Enabled = acidRain.Visible = enabled;
            acidRain.acidRainBurst.Enabled = acidRain.acidRainBurst.Visible = enabled;
            acidRain.acidRainBurstSmoke.Enabled = acidRain.acidRainBurstSmoke.Visible = enabled;

            volcanoRocks.Enabled = volcanoRocks.Visible = enabled;
            volcanoRocks.explosionGround.Enabled = volcanoRocks.explosionGround.Visible = enabled;
            volcanoRocks.explosionGroundRocks.Enabled = volcanoRocks.explosionGroundRocks.Visible = enabled;
            volcanoRocks.explosionSmoke.Enabled = volcanoRocks.explosionSmoke.Visible = enabled;
            volcanoRocks.rockContrails.Enabled = volcanoRocks.rockContrails.Visible = enabled;
            volcanoRocks.rockExplosion.Enabled = volcanoRocks.rockExplosion.Visible = enabled;

            terrain.waterSplash.Enabled = terrain.waterSplash.Visible = enabled;
            terrain.flareFire1.Enabled = terrain.flareFire1.Visible = enabled;
            terrain.flareFire2.Enabled = terrain.flareFire2.Visible = enabled;
            terrain.flareFire3.Enabled = terrain.flareFire3.Visible = enabled;
            terrain.flareFire4.Enabled = terrain.flareFire4.Visible = enabled;
            terrain.flareSmoke1.Enabled = terrain.flareSmoke1.Visible = enabled;
            terrain.flareSmoke2.Enabled = terrain.flareSmoke2.Visible = enabled;
            terrain.flareSmoke3.Enabled = terrain.flareSmoke3.Visible = enabled;
            terrain.flareSmoke4.Enabled = terrain.flareSmoke4.Visible = enabled;

            frontOfPlayer.burnTreeParticles.Enabled = frontOfPlayer.burnTreeParticles.Visible = enabled;
            frontOfPlayer.volcanoSmoke.Enabled = frontOfPlayer.volcanoSmoke.Visible = enabled;
            frontOfPlayer.smokeParticles.Enabled = frontOfPlayer.smokeParticles.Visible = enabled;
        }

        /// <summary>
        /// The cave-only counterpart: the light blast, the roach and spider explosion and gore
        /// effects, and the nest particles. CheckGameState calls it with the opposite value to
        /// ComponentsCaveVSMainMap each time.
        /// </summary>
        public void ComponentsSpecificToCave(bool enabled)
        {
            actorManager.lightBlast.Enabled = actorManager.lightBlast.Visible = enabled;
            actorManager.roachExplode.Enabled = actorManager.roachExplode.Visible = enabled;
            actorManager.roachGoreSpray.Enabled = actorManager.roachGoreSpray.Visible = enabled;
            actorManager.spiderExplode.Enabled = actorManager.spiderExplode.Visible = enabled;
            actorManager.spiderGoreSpray.Enabled = actorManager.spiderGoreSpray.Visible = enabled;
            actorManager.roachNestRocks.Enabled = actorManager.roachNestRocks.Visible = enabled;
            actorManager.roachNestGround.Enabled = actorManager.roachNestGround.Visible = enabled;
            actorManager.spiderNestEggPart.Enabled = actorManager.spiderNestEggPart.Visible = enabled;
            actorManager.spiderNestEggSpray.Enabled = actorManager.spiderNestEggSpray.Visible = enabled;
        }

        /// <summary>
        /// Stops the cave's looping audio and starts the HUD cave-to-map transition. The ambience,
        /// light beam and flare cues are stopped at once, disposed and set to null, so later null
        /// checks create fresh cues; nest bug sounds and bear chase sounds are only paused. It also
        /// clears FadeOutChasingPlayerTheme, which cave entry set, and UnloadContent calls it too.
        /// </summary>
        public void CaveAudioOffAndMapTransitionEffect()
        {
            HUD.CaveToMapTransitionOn = true;
            actorManager.FadeOutChasingPlayerTheme = false;

            if (caveScaryCue != null)
            {
                caveScaryCue.Stop(AudioStopOptions.Immediate);
                caveScaryCue.Dispose();
                caveScaryCue = null;
            }

            if (player.lightBeamBurnCue != null)
            {
                player.lightBeamBurnCue.Stop(AudioStopOptions.Immediate);
                player.lightBeamBurnCue.Dispose();
                player.lightBeamBurnCue = null;
            }

            if (player.FlareBurnCue != null)
            {
                player.FlareBurnCue.Stop(AudioStopOptions.Immediate);
                player.FlareBurnCue.Dispose();
                player.FlareBurnCue = null;
            }

            //nest and enemy sounds
            foreach (EnemyNest enemyNest in actorManager.enemyNestList)
            {
                foreach (EnemyNestEnemy enemyNestEnemy in enemyNest.caveEnemyList)
                {
                    if (enemyNestEnemy.bugWanderSndInstance.IsDisposed == false)
                    {
                        enemyNestEnemy.bugMovementSndInstance.Pause();
                    }
                    if (enemyNestEnemy.bugWanderSndInstance.IsDisposed == false)
                    {
                        enemyNestEnemy.bugWanderSndInstance.Pause();
                    }

                }
            }
            foreach (Enemy enemy in actorManager.enemyList)
            {
                if (enemy.bearChaseSndInstance.IsDisposed == false)
                {
                    enemy.bearChaseSndInstance.Pause();
                }
                if (enemy.bearChaseSndInstance.IsDisposed == false)
                {
                    enemy.bearChaseSndInstance.Pause();
                }
            }
        }
        #endregion

        #region Camera/ Window Begin World Drawing
        /// <summary>
        /// Centres the view on the binocular point while the binoculars are on, otherwise on the
        /// player, then clamps it to the map. Width and height are the screen size over the camera
        /// scale. For example, a 1280×720 screen at scale 0.5 gives a 2560×1440 view, and a player
        /// at X 1000 gives a left edge of 1000 − 1280 = −280, which the first clamp raises.
        /// </summary>
        public void MakeWorldRectangle()
        {
            if (BinocularsOn == true)
            {
                WorldRectangle = new Rectangle(
                (int)(binoculars.BinocularView.X - ScreenManager.screenBounds.Width / ScreenManager.Camera.scale / 2),
                (int)(binoculars.BinocularView.Y - ScreenManager.screenBounds.Height / ScreenManager.Camera.scale / 2),
                (int)(ScreenManager.screenBounds.Width / ScreenManager.Camera.scale),
                (int)(ScreenManager.screenBounds.Height / ScreenManager.Camera.scale));
            }
            else
            {
                WorldRectangle = new Rectangle(
                    (int)(Player.PlayerPos.X - ScreenManager.screenBounds.Width / ScreenManager.Camera.scale / 2),
                    (int)(Player.PlayerPos.Y - ScreenManager.screenBounds.Height / ScreenManager.Camera.scale / 2),
                    (int)(ScreenManager.screenBounds.Width / ScreenManager.Camera.scale),
                    (int)(ScreenManager.screenBounds.Height / ScreenManager.Camera.scale));
            }


            // The clamps keep the view on the map. The left and top edges stay at or above
            // screenBounds.Left / scale, and the right and bottom edges stay within
            // Terrain.TotalMapWidth and TotalMapHeight. If the view is larger than the map, the
            // later clamps run last and set the origin.
            if (WorldRectangle.X < ScreenManager.screenBounds.Left / ScreenManager.Camera.scale)
            {
                WorldRectangle.X = (int)(ScreenManager.screenBounds.Left / ScreenManager.Camera.scale);
            }

            if (WorldRectangle.Y < ScreenManager.screenBounds.Left / ScreenManager.Camera.scale)
            {
                WorldRectangle.Y = (int)(ScreenManager.screenBounds.Left / ScreenManager.Camera.scale);
            }

            if (WorldRectangle.X > Terrain.TotalMapWidth - ScreenManager.screenBounds.Width / ScreenManager.Camera.scale)
            {
                WorldRectangle.X = (int)(Terrain.TotalMapWidth - ScreenManager.screenBounds.Width / ScreenManager.Camera.scale);
            }

            if (WorldRectangle.Y > Terrain.TotalMapHeight - ScreenManager.screenBounds.Height / ScreenManager.Camera.scale)
            {
                WorldRectangle.Y = (int)(Terrain.TotalMapHeight - ScreenManager.screenBounds.Height / ScreenManager.Camera.scale);
            }
        }

        /// <summary>
        /// Zooms while input is held, stepping 0.01 per frame regardless of elapsed time. C or the
        /// right trigger past 0.2 raises the scale while it is below Camera.MaxWorldScale; Z or the
        /// left trigger lowers it while it is above MinWorldScale. The test comes before the step,
        /// so the scale can pass a limit by up to 0.01. The trigger flags are also reported to the
        /// binoculars.
        /// </summary>
        public void SetWorldScale()
        {
            if (keyboardState.IsKeyDown(Keys.C) || gamePadState.Triggers.Right >= 0.2f)
            {
                binoculars.IsRightTriggerPressed = true;
                if (ScreenManager.Camera.scale < ScreenManager.Camera.MaxWorldScale)
                {
                    ScreenManager.Camera.scale += .01f;
                }
            }
            else
            {
                binoculars.IsRightTriggerPressed = false;
            }

            if (keyboardState.IsKeyDown(Keys.Z) || gamePadState.Triggers.Left >= 0.2f)
            {
                binoculars.IsLeftTriggerPressed = true;
                if (ScreenManager.Camera.scale > ScreenManager.Camera.MinWorldScale)
                {
                    ScreenManager.Camera.scale -= .01f;
                }
            }
            else
            {
                binoculars.IsLeftTriggerPressed = false;
            }

            if (keyboardState.IsKeyDown(Keys.X) || gamePadState.Buttons.A == ButtonState.Pressed)
            {
                // The reset runs last, so X or A wins over zoom inputs held on the same frame.
                ScreenManager.Camera.scale = 1.0f;
            }
        }
        #endregion

        /// <summary>
        /// Depth sorting and collision against the main map's front objects. The player defaults to
        /// draw order 8, under the front objects at 10. If an overlapping object's base is above
        /// the player's feet, the player is drawn at 11, in front, and only the smaller rock
        /// rectangle is pushed out. Otherwise the player stays behind and the full collision
        /// rectangle is pushed out by the minimum translation distance.
        /// </summary>
        private void PlayerCollisionsDrawOrder()
        {
            //default Player.DrawOrder = 8
            player.DrawOrder = 8;
            // Objects are handled in index order, skipping any with a zero-width source rectangle,
            // and each overlap may rewrite player.DrawOrder. With two overlaps, the later object's
            // choice stands.
            for (int i = 0; i < frontOfPlayer.numFrontObjects; i++)
            {
                if (frontOfPlayer.frontObjects[i].SourceRect.Width != 0)
                {
                    if (Player.PlayerCollisionRect.Intersects(frontOfPlayer.frontObjects[i].CollisionRect))
                    {
                        //character is in front of tree do not allow collision because should be seen passing in an out of the tree
                        if (Player.PlayerCollisionRect.Bottom > frontOfPlayer.frontObjects[i].CollisionRect.Bottom)
                        {
                            player.DrawOrder = 11;
                            //do collision just for rocks, because the player feet can go in front of the rock, and in front of the player
                            if (Player.PlayerRockCollisionRect.Intersects(frontOfPlayer.frontObjects[i].CollisionRect))
                            {
                                Vector2 resolveDistance = CalcualteMinimumTranslationDistance(Player.PlayerRockCollisionRect, frontOfPlayer.frontObjects[i].CollisionRect);
                                Player.PlayerPos += resolveDistance;
                            }
                        }
                        else
                        {
                            //character is behind, or partially in front of tree do collision behind trunk collision on
                            player.DrawOrder = 8;
                            Vector2 resolveDistance = CalcualteMinimumTranslationDistance(Player.PlayerCollisionRect, frontOfPlayer.frontObjects[i].CollisionRect);
                            Player.PlayerPos += resolveDistance;
                        }
                    }
                }
            }//end for
        }

        /// <summary>
        /// The cave version of the same sorting and push-out. It runs over the cave objects without
        /// a zero-width skip, then over every enemy nest's collision rectangle.
        /// </summary>
        private void PlayerCaveCollisionsDrawOrder()
        {
            //default Player.DrawOrder = 8
            player.DrawOrder = 8;
            for (int i = 0; i < frontOfPlayer.numCaveObjects; i++)
            {
                if (Player.PlayerCollisionRect.Intersects(frontOfPlayer.caveObjects[i].CollisionRect))
                {
                    //character is in front of tree do not allow collision because should be seen passing in an out of the tree
                    if (Player.PlayerCollisionRect.Bottom > frontOfPlayer.caveObjects[i].CollisionRect.Bottom)
                    {
                        player.DrawOrder = 11;
                        //do collision just for rocks, because the player feet can go in front of the rock, and in front of the player
                        if (Player.PlayerRockCollisionRect.Intersects(frontOfPlayer.caveObjects[i].CollisionRect))
                        {
                            Vector2 resolveDistance = CalcualteMinimumTranslationDistance(Player.PlayerRockCollisionRect, frontOfPlayer.caveObjects[i].CollisionRect);
                            Player.PlayerPos += resolveDistance;
                        }
                    }
                    else
                    {
                        //character is behind, or partially in front of tree do collision behind trunk collision on
                        player.DrawOrder = 8;
                        Vector2 resolveDistance = CalcualteMinimumTranslationDistance(Player.PlayerCollisionRect, frontOfPlayer.caveObjects[i].CollisionRect);
                        Player.PlayerPos += resolveDistance;
                    }
                }
            }//end for

            // Nests are tested after the cave objects, so an overlapping nest decides the final
            // draw order.
            foreach (EnemyNest enemyNest in actorManager.enemyNestList)
            {
                if (Player.PlayerCollisionRect.Intersects(enemyNest.enemyNestCollisionRect))
                {
                    //character is in front of tree do not allow collision because should be seen passing in an out of the tree
                    if (Player.PlayerCollisionRect.Bottom > enemyNest.enemyNestCollisionRect.Bottom)
                    {
                        player.DrawOrder = 11;
                        //do collision just for rocks, because the player feet can go in front of the rock, and in front of the player
                        if (Player.PlayerRockCollisionRect.Intersects(enemyNest.enemyNestCollisionRect))
                        {
                            Vector2 resolveDistance = CalcualteMinimumTranslationDistance(Player.PlayerRockCollisionRect, enemyNest.enemyNestCollisionRect);
                            Player.PlayerPos += resolveDistance;
                        }
                    }
                    else
                    {
                        //character is behind, or partially in front of tree do collision behind trunk collision on
                        player.DrawOrder = 8;
                        Vector2 resolveDistance = CalcualteMinimumTranslationDistance(Player.PlayerCollisionRect, enemyNest.enemyNestCollisionRect);
                        Player.PlayerPos += resolveDistance;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the player inside the tent interior with margins of 45 on each side, 70 at the top
        /// and 90 at the bottom. For example, with the interior's left edge at 100, a player at X
        /// 120 fails 120 − 45 &lt; 100 and is set to X 145.
        /// </summary>
        private void PlayerTentMapBoundry()
        {
            if (Player.PlayerPos.X - 45 < Terrain.tentInsideRect.Left)
            {
                Player.PlayerPos.X = Terrain.tentInsideRect.Left + 45;
            }

            if (Player.PlayerPos.Y - 70 < Terrain.tentInsideRect.Top)
            {
                Player.PlayerPos.Y = Terrain.tentInsideRect.Top + 70;
            }

            if (Player.PlayerPos.Y + 90 > Terrain.tentInsideRect.Bottom)
            {
                Player.PlayerPos.Y = Terrain.tentInsideRect.Bottom - 90;
            }

            if (Player.PlayerPos.X + 45 > Terrain.tentInsideRect.Right)
            {
                Player.PlayerPos.X = Terrain.tentInsideRect.Right - 45;
            }
        }

        /// <summary>
        /// Opens the binoculars on the frame the player first touches the binocular prop. Standing
        /// on it does not reopen them after they close; the player must step off and back on.
        /// </summary>
        private void UseBinoculars()
        {
            //trigger binoculars                 
            if (Player.PlayerCollisionRect.Intersects(terrain.binocsCollisionRect))
            {
                if (isBinocColliding == false)
                {
                    BinocularsOn = true;
                    isBinocColliding = true;
                }
            }
            else
            {
                isBinocColliding = false;
            }
        }

        /// <summary>
        /// Starts a helicopter comm when the player steps onto the cell phone, with
        /// numOfCellRectCollisions choosing the dialog. At 0 the start-up comm plays and the
        /// counter becomes 1. At 1 a random comm plays and the decrement then increment leaves the
        /// counter at 1, so each later touch repeats the random comm.
        /// </summary>
        private void UseCellPhone()
        {
            if (Player.PlayerCollisionRect.Intersects(terrain.cellCollisionRect))
            {
                if (isCellColliding == false)
                {
                    if (StaticGameVariables.numOfCellRectCollisions == 0)
                    {
                        dialog.DialogBaseHeli(Dialog.DialogSequence.StartUpComm, true);
                        isCellColliding = true;
                    }

                    if (StaticGameVariables.numOfCellRectCollisions == 1)
                    {
                        dialog.DialogBaseHeli(Dialog.DialogSequence.PlayerToHeliRndCommm, true);
                        isCellColliding = true;
                        StaticGameVariables.numOfCellRectCollisions--;
                    }
                    StaticGameVariables.numOfCellRectCollisions++;
                }
            }
            else
            {
                isCellColliding = false;
            }
        }

        #region Utilities

        /// <summary>
        /// Raises tentOpenAlpha by 0.01 per call until it equals 1, clamping the value into 0 to 1
        /// before each step.
        /// </summary>
        private void TentFadeIn()
        {
            if (terrain.tentOpenAlpha != 1)
            {
                terrain.tentOpenAlpha = MathHelper.Clamp(terrain.tentOpenAlpha, 0f, 1f);
                terrain.tentOpenAlpha += .01f;
            }
        }
        /// <summary>
        /// Lowers both tent alphas by 0.01 per call while tentOpenAlpha is not 0, clamping each
        /// into 0 to 1 before the step.
        /// </summary>
        private void TentFadeOut()
        {
            if (terrain.tentOpenAlpha != 0)
            {
                terrain.tentClosedAlpha = MathHelper.Clamp(terrain.tentClosedAlpha, 0f, 1f);
                terrain.tentOpenAlpha = MathHelper.Clamp(terrain.tentOpenAlpha, 0f, 1f);
                terrain.tentClosedAlpha -= .01f;
                terrain.tentOpenAlpha -= .01f;
            }
        }
        /// <summary>
        /// Takes one 0.01 step of the closed tent image fading out, skipped once tentClosedAlpha is
        /// exactly 0.
        /// </summary>
        private void OpenTent()
        {
            if (terrain.tentClosedAlpha != 0)
            {
                terrain.tentClosedAlpha = MathHelper.Clamp(terrain.tentClosedAlpha, 0f, 1f);
                terrain.tentClosedAlpha -= .01f;
            }
        }

        /// <summary>
        /// Returns the shortest push along one axis that separates Rect1 from Rect2. The candidates
        /// are how far Rect1 must move left, right, up or down; strict comparisons keep the earlier
        /// one on ties, so X beats Y. For Rect1 (0,0,10,10) and Rect2 (8,2,10,10) the distances are
        /// 2, 18, 8 and 12, giving (−2,0), which puts Rect1's right edge on Rect2's left edge.
        /// Callers here test Intersects first.
        /// </summary>
        public static Vector2 CalcualteMinimumTranslationDistance(Rectangle Rect1, Rectangle Rect2)
        {
            // MTD value to be created and returned
            Vector2 MTD = Vector2.Zero;

            // left, right, top, bottom
            float minDistanceLeft = 0.0f;
            float minDistanceRight = 0.0f;
            float minDistanceTop = 0.0f;
            float minDistanceBottom = 0.0f;

            float minDistance;

            int axis;
            int sign;

            // X-axis
            minDistanceLeft = Rect1.Right - Rect2.Left;
            minDistance = minDistanceLeft;
            axis = 0;
            // A sign of −1 moves Rect1 toward negative X (left) and +1 toward positive X. On the Y
            // axis below, −1 is up and +1 is down.
            sign = -1;

            minDistanceRight = Rect2.Right - Rect1.Left;
            if (minDistanceRight < minDistance)
            {
                minDistance = minDistanceRight;
                axis = 0;
                sign = 1;
            }

            // Y-axis
            minDistanceTop = Rect1.Bottom - Rect2.Top;
            if (minDistanceTop < minDistance)
            {
                minDistance = minDistanceTop;
                axis = 1;
                sign = -1;
            }

            minDistanceBottom = Rect2.Bottom - Rect1.Top;
            if (minDistanceBottom < minDistance)
            {
                minDistance = minDistanceBottom;
                axis = 1;
                sign = 1;
            }

            // Only one component of the result is ever non-zero.
            if (axis == 1)	// Y-axis
            {
                MTD.Y = sign * minDistance;
            }
            else//X-axis
            {
                MTD.X = sign * minDistance;
            }

            return MTD;
        }
        #endregion
    }//end class
}//end namespace
