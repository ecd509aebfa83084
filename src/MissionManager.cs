/*
 * Runs the game's chain of rescue missions as a drawable game component that reads and writes the
 * shared static StaticGameStates and StaticGameVariables. Each Update first plays the per-rescue
 * ankh celebration, then checks whether a running mission has run out of actors, then runs the
 * case for the current missionState. A case does its one-time setup while inMissionState is
 * ChangeMission (cave missions wait for the cave map), then per-frame carry and guidance logic,
 * then an ending branch that calls MissionResetandSave and ChecksForFinalMission so the next case
 * takes over. Draw renders the celebration ankh and the cave controls prompt.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;

namespace AcidRain
{
    /// <summary>
    /// The framework calls Update and Draw once this is in the game's component list. The
    /// constructor only stores collaborators, so all content and the cinematics are built in
    /// LoadContent, and Update relies on both having run.
    /// </summary>
    public class MissionManager : Microsoft.Xna.Framework.DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        ContentManager content;

        AudioManager audioManager;
        GameplayScreen gamePlayScreen;
        Player player;
        ActorManager actorManager;
        TheHand fatherSonHand;
        Helicopter helicopter;
        AcidRain acidRain;

        /// <summary>
        /// Cast to PlayerIndex when the cave entrance mission polls the gamepad, and passed to
        /// every cinematic, so it has to be a valid PlayerIndex value from 0 to 3.
        /// </summary>
        public int playerIndex;

        Dialog dialog;
        GameMessage gameMessage;
        GameMessage saveGameMessage;
        GameMessage missionDisplay;
        ScreenManager screenManager;

        /// <summary>
        /// Captured once in LoadContent. The celebration ankh and the cave controls prompt are laid
        /// out from it, so they do not follow later viewport changes.
        /// </summary>
        Rectangle titleSafeArea;

        SpriteFont font;
        /// <summary>
        /// A wall in cave-map coordinates. Only the cave entrance mission uses it, pushing the
        /// player and every actor back out of it by the minimum translation distance each frame.
        /// </summary>
        Rectangle caveEntranceBlockade;
        /// <summary>
        /// Set when the cave entrance mission spawns its actors. It is cleared once the right stick
        /// moves past 0.2, or on any frame that mission runs off the cave map. Draw shows the
        /// pulsing prompt only while it is true.
        /// </summary>
        bool drawCaveControlsIcon = false;
        string moveString;
        Vector2 moveStringPos, moveOrigin;
        Vector2 leftThumbPos, leftThumbOrigin;
        public bool IsLeftThumbStickPressed;
        private Vector2 rightStick;

        Texture2D HUDSheet;
        
        /// <summary>
        /// Latches the player's first touch of the cabin during the group save mission, so the
        /// family is rebuilt only once. Only the group save branch that ends without a cinematic
        /// clears it.
        /// </summary>
        bool isCabinColliding = false;
        /// <summary>
        /// Makes the one-time part of EndGameHappy or EndGameSad run only on the first call.
        /// Nothing in this class clears it again.
        /// </summary>
        bool isCollidingBasket = false;

        /// <summary>
        /// Guards one-shot work inside a mission: the flare grant and reward message of each
        /// cinematic ending, and the first-frame setup in BeginFinalMissionRescue.
        /// MissionResetandSave clears it, so each mission gets its own one shot.
        /// </summary>
        bool gameMessageOn = false;
        /// <summary>
        /// finalGameMessageOn and decisionOn make StartFinalMissionMessages show the rescue message
        /// and then the decision dialog once each, even though it is called every frame the basket
        /// touches the player.
        /// </summary>
        bool finalGameMessageOn = false;
        bool decisionOn = false;
        bool endGameCreditsOn = false;
        /// <summary>
        /// Public outcome flags for the final mission. Nothing in this class sets them, so
        /// whichever one is raised picks EndGameHappy or EndGameSad. The EndGame case treats
        /// anything other than endGameHappy as the sad credits.
        /// </summary>
        public bool endGameHappy = false;
        public bool endGameSad = false;

        /// <summary>
        /// One-shot guard so UnPauseThisGame resumes the main map components once, although the
        /// end-game helpers call it every frame.
        /// </summary>
        bool unPauseGame = false;

        /// <summary>
        /// Seconds since the father-and-son hand last repeated its hint. It is reset to 0 at each
        /// hint and when an actor starts following.
        /// </summary>
        float handTimer = 0f;
        bool lastRemoveDeadActor = false;
        /// <summary>
        /// Keeps the first tutorial message from restarting every frame once the player has fully
        /// faded in.
        /// </summary>
        bool startTutorial = false;

        /// <summary>
        /// Icons handed to MissionDisplayStart for the missions that have a treasure; missions
        /// without one pass null instead.
        /// </summary>
        Texture2D handShake, injuredChild, heart, group, medical, darkness;

        /// <summary>
        /// Set in LoadContent to the centre of the 256x116 ankh cell, so the ankh grows about its
        /// middle.
        /// </summary>
        Vector2 ankhOrigin;
        Vector2 celebAnkhPos;
        /// <summary>
        /// State of one ankh animation. Scale grows from 0 to celebAnkhScaleMax while alpha fades,
        /// and the shadow grows faster and drifts 2 pixels right and down on every Draw. AnkhReset
        /// restores these starting values between rescues.
        /// </summary>
        float celebAnkhScale = 0f;
        float celebAnkhScaleMax = 10f;
        float celebAnkhAlpha = 1f;
        float celebAnkhScaleShadow = 0f;
        float celebAnkhAlphaShadow = 0.6f;
        float celebShadowOffsetX = 0f;
        float celebShadowOffsetY = 0f;

        /// <summary>
        /// Set by each mission's spawn step and compared with NumOfRescuesPerMission (everyone
        /// rescued) and NumOfActorsKilled (everyone lost). It has to equal the number of actors
        /// that step creates for either comparison to mean all of them.
        /// </summary>
        int numActorsInMission;
        /// <summary>
        /// Passed as the duration or delay argument to MissionDisplayStart and to the
        /// EveryoneRescued message. SingleMan passes 15f directly instead.
        /// </summary>
        int missionDisplayDelay = 10;
        int everyoneRescuedDelay = 10;
        /// <summary>
        /// Counts ankh animations finished in the current mission. The celebration stops when it
        /// equals NumOfRescuesPerMission. For example, if father and son reach the basket in the
        /// same frame, the count jumps from 0 to 2 and two ankhs play back to back.
        /// </summary>
        int ankhCounter = 0;
        /// <summary>
        /// Only the cave entrance stick check clears this, and nothing resets it, so the icon
        /// particle burst plays once per MissionManager.
        /// </summary>
        bool iconParticlesOnce = true;
        /// <summary>
        /// Makes the RescueInjured sound play once per pickup. It is re-armed whenever the player's
        /// rescueState returns to Rescue.
        /// </summary>
        bool playRescueInjured = true;

        /// <summary>
        /// Built in LoadContent and kept disabled and hidden until a mission's cinematic ending
        /// turns one on. That ending waits for cineMaticState to reach Stop, then sets it back to
        /// Play and hides it again, so the same object can play again later.
        /// </summary>
        public Cinematics kissCinematic;
        public Cinematics injuredChildCinematic;
        public Cinematics fatherAndSonCinematic;
        public Cinematics multipleInjuriesCinematic;
        public Cinematics throughDarknessCinematic;
        public Cinematics groupSaveCinematic;
        /// <summary>
        /// The single still image shown by groupSaveCinematic.
        /// </summary>
        AnimatedTexture groupSaveImage;
        
        // MissionManager
        public bool endMissionWithCinematic = false;
        /// <summary>
        /// With endMissionWithCinematic above, these are the mission outcome flags. The cinematic
        /// flag is raised after the last ankh once every actor is rescued, or by EndGameSad. This
        /// one is raised when a running mission's actors run out any other way. The cases read them
        /// over several frames, and MissionResetandSave clears both.
        /// </summary>
        public bool endMissionWithOutCinematic = false;

        /// <summary>
        /// Tracks where the current mission is in its life cycle, alongside
        /// StaticGameStates.missionState, which says which mission it is.
        /// </summary>
        public enum InMissionState
        {
            /// <summary>
            /// Actors are spawned. Update checks for an emptied actor list only in this state.
            /// </summary>
            On,
            /// <summary>
            /// The mission's actors ran out and it is waiting for its case to advance. This is also
            /// the starting value.
            /// </summary>
            Off,
            /// <summary>
            /// The current mission case runs its one-time setup on its next frame.
            /// MissionResetandSave sets this between missions.
            /// </summary>
            ChangeMission,
            /// <summary>
            /// Setup is done, but the actors wait until the cave map is active. Because the state
            /// is not On, an empty actor list does not end the mission in the meantime.
            /// </summary>
            CaveMission
        }

        public InMissionState inMissionState = InMissionState.Off;
        /// <summary>
        /// Public so other code can reach it. Update enables it only while an ankh is growing.
        /// </summary>
        public GenericParticleClass ankhParticles;
        float rescueCelebrateTimer = 0f;

        /// <summary>
        /// Written to both heliWanderTrackingValue and its reset value. Every mission start uses
        /// the high value, and MotherAndScouts and InjuredMan switch to the medium one once their
        /// dialog closes.
        /// </summary>
        float heliTrackingHigh = 0.3f;
        float heliTrackingMed = 0.1f;

        /// <summary>
        /// Stores the shared game objects and fetches SpriteBatch, ContentManager and AudioManager
        /// from Game.Services by type. Those services have to be registered before this runs,
        /// otherwise the casts give null fields that fail later in LoadContent and Draw.
        /// </summary>
        public MissionManager(Game game, GameplayScreen gamePlayScreen, Player player, Dialog dialog,
            GameMessage gameMessage, GameMessage saveGameMessage, GameMessage missionDisplay, ActorManager actorManager,
            TheHand theHand, Helicopter heliCopter, AcidRain acidRain, ScreenManager screenManager, int playerIndex)
            : base(game)
        {
            this.gamePlayScreen = gamePlayScreen;
            this.player = player;
            this.dialog = dialog;
            this.gameMessage = gameMessage;
            this.saveGameMessage = saveGameMessage;
            this.missionDisplay = missionDisplay;
            this.actorManager = actorManager;
            this.fatherSonHand = theHand;
            this.helicopter = heliCopter;
            this.acidRain = acidRain;
            this.screenManager = screenManager;
            this.playerIndex = playerIndex;

            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
            content = (ContentManager)game.Services.GetService(typeof(ContentManager));
            audioManager = (AudioManager)game.Services.GetService(typeof(AudioManager));
        }

        /// <summary>
        /// Starts the opening text only while the mission state is still Prelude. The Prelude case
        /// in Update advances only when this exact message choice has closed, so if a different
        /// message were showing instead it would not move on.
        /// </summary>
        public override void Initialize()
        {
            if (StaticGameStates.missionState == StaticGameStates.MissionState.Prelude)
                gameMessage.GameMessageStart(GameMessage.MessageChoice.OpeningText, false, 0f);

            base.Initialize();
        }

        /// <summary>
        /// Loads fonts and textures, lays out the celebration and the cave prompt from the
        /// title-safe area, and builds the ankh particle system and the six cinematics. Update and
        /// Draw use all of these, so this has to run before the first Update.
        /// </summary>
        protected override void LoadContent()
        {
            titleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;

            font = content.Load<SpriteFont>("Fonts/DayRoman36");

            HUDSheet = content.Load<Texture2D>(@"HUD/HUDSheet");

            // Only the cave entrance mission reads this rectangle, and only while the cave map is
            // active.
            caveEntranceBlockade = new Rectangle(3540, 1890, 20, 320);

            handShake = content.Load<Texture2D>(@"Treasures/HandShakeFinal");
            injuredChild = content.Load<Texture2D>(@"Treasures/InjuredChildFinal");
            heart = content.Load<Texture2D>(@"Treasures/HeartFinal");
            group = content.Load<Texture2D>(@"Treasures/GroupFinal");
            medical = content.Load<Texture2D>(@"Treasures/MedicalFinal");
            darkness = content.Load<Texture2D>(@"Treasures/ThroughDarknessFinal");

            // ankhOrigin (128, 58) is half of the 256x116 ankh cell that Draw reads from the HUD
            // sheet, so the ankh is centred on the middle of the title-safe area at every scale.
            celebAnkhPos = new Vector2(titleSafeArea.Center.X, titleSafeArea.Center.Y);
            ankhOrigin = new Vector2(128, 58);

            // Registered with the game so the framework updates and draws it. Update turns it on
            // only while an ankh grows, and feeds it particles at celebAnkhPos on each of those
            // frames.
            ankhParticles = new GenericParticleClass(Game, 40, "Particle Textures/PixieDust", 50f, 200f, 0f, 0f,
                                   2f, 7f, 0.1f, .3f, 10, 20, -1f, 1f, SpriteBlendMode.Additive, false, 100, true, 0, 360, true, 10, 30, 0, 0);
            Game.Components.Add(ankhParticles);
            ankhParticles.InWorld = false;

            //INITIALIZE CINEMATIC
            kissCinematic = new Cinematics(Game);
            // Each cinematic is set up the same way: draw order 30, registered as a component,
            // switched off, then primed with PlayCinematic1 (plus PlayCinematic2 for the
            // two-texture scenes) using textures owned by ScreenManager, whose playback starts
            // here. Mission endings only toggle Enabled and Visible and watch cineMaticState.
            kissCinematic.DrawOrder = 30;
            Game.Components.Add(kissCinematic);
            kissCinematic.Enabled = kissCinematic.Visible = false;
            kissCinematic.PlayCinematic1(2, true, false, true, screenManager.kissAnimatedTexture1, playerIndex, false);
            kissCinematic.PlayCinematic2(screenManager.kissAnimatedTexture2);
            screenManager.kissAnimatedTexture1.Play();
            screenManager.kissAnimatedTexture2.Play();

            // Centre of the 256x480 still: (256 / 2, 480 / 2) = (128, 240).
            Vector2 imagePos = new Vector2(256f / 2, 480f / 2);
            float imageRotation = 0;
            float imageScale = 1.0f;
            groupSaveImage = new AnimatedTexture(imagePos, imageRotation, imageScale);
            groupSaveImage.Load(content, "Cinematics/GroupSaveImage", 1, 1, 256, 480);
            groupSaveCinematic = new Cinematics(Game);
            groupSaveCinematic.DrawOrder = 30;
            Game.Components.Add(groupSaveCinematic);
            groupSaveCinematic.Enabled = groupSaveCinematic.Visible = false;
            groupSaveCinematic.PlayCinematic1(1, true, false, false, groupSaveImage, playerIndex, false);

            injuredChildCinematic = new Cinematics(Game);
            injuredChildCinematic.DrawOrder = 30;
            Game.Components.Add(injuredChildCinematic);
            injuredChildCinematic.Enabled = injuredChildCinematic.Visible = false;
            injuredChildCinematic.PlayCinematic1(1, true, true, false, screenManager.ChildReturnTexture, playerIndex, false);
            screenManager.ChildReturnTexture.Play();


            multipleInjuriesCinematic = new Cinematics(Game);
            multipleInjuriesCinematic.DrawOrder = 30;
            Game.Components.Add(multipleInjuriesCinematic);
            multipleInjuriesCinematic.Enabled = multipleInjuriesCinematic.Visible = false;
            multipleInjuriesCinematic.PlayCinematic1(1, true, true, false, screenManager.injuredManTexture, playerIndex, false);
            screenManager.injuredManTexture.Play();

            throughDarknessCinematic = new Cinematics(Game);
            throughDarknessCinematic.DrawOrder = 30;
            Game.Components.Add(throughDarknessCinematic);
            throughDarknessCinematic.Enabled = throughDarknessCinematic.Visible = false;
            throughDarknessCinematic.PlayCinematic1(1, true, true, false, screenManager.throughDarknessTexture, playerIndex, false);
            screenManager.throughDarknessTexture.Play();

            fatherAndSonCinematic = new Cinematics(Game);
            fatherAndSonCinematic.DrawOrder = 30;
            Game.Components.Add(fatherAndSonCinematic);
            fatherAndSonCinematic.Enabled = fatherAndSonCinematic.Visible = false;
            fatherAndSonCinematic.PlayCinematic1(2, true, false, true, screenManager.handShakeAnimatedTexture1, playerIndex, false);
            fatherAndSonCinematic.PlayCinematic2(screenManager.handShakeAnimatedTexture2);
            screenManager.handShakeAnimatedTexture1.Play();
            screenManager.handShakeAnimatedTexture2.Play();


            //CAVE CONTROLS ICON
            moveString = "Flashlight Right Stick";
            // Half the measured size of the prompt text, so the text is drawn centred on
            // moveStringPos at any scale.
            moveOrigin = font.MeasureString(moveString) / 2;

            // Bottom-centre origin, so leftThumbPos marks the middle of the stick image's bottom
            // edge.
            leftThumbOrigin = new Vector2(ScreenManager.LeftThumbStick.Width / 2, ScreenManager.LeftThumbStick.Height);

            // The stick sits above the text, both centred horizontally. For instance, with a text
            // half-height of 30 and a stick 64 tall, the stick's bottom edge lands at Top + 30 +
            // 32 + 10 = Top + 72, and the text centre lands at Top + 30 + 64 = Top + 94.
            leftThumbPos = new Vector2(titleSafeArea.Center.X,
                                       titleSafeArea.Top + (moveOrigin.Y + (leftThumbOrigin.Y / 2)) + 10);
            moveStringPos = new Vector2(titleSafeArea.Center.X,
                                        titleSafeArea.Top + moveOrigin.Y + (leftThumbOrigin.Y));

            base.LoadContent();
        }

        /// <summary>
        /// Runs in a fixed order each frame. The celebration runs first, so the rescue that empties
        /// the actor list is still celebrating when the end check looks at it. The end check runs
        /// next, so its flags are visible to the mission case below in the same frame.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Seconds since the last frame. The father-and-son hand timer uses it.
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            rescueCelebrateTimer += elapsedTime;

            // Set elsewhere when an actor reaches the basket, and by EndGameHappy. While it stays
            // set, one ankh animation plays per rescue counted in NumOfRescuesPerMission.
            if (StaticGameVariables.RescueCelebrate)
            {
                // Fades the helicopter sound for the length of the celebration. It is cleared when
                // the last ankh finishes.
                Helicopter.heliSndFadeOut = true;

                // Requested on every frame while the celebration flag is set.
                audioManager.PlaySound("HeroCelebrationFinal16");

                // AnkhUp adds 0.065 to the scale each frame, so an ankh takes about 10 / 0.065 ≈
                // 154 frames to reach the maximum of 10. Particles are emitted on each of those
                // frames.
                if (celebAnkhScale < celebAnkhScaleMax)
                {
                    AnkhUp();
                    ankhParticles.Enabled = ankhParticles.Visible = true;
                    UpdateRescueAnkhParticles(celebAnkhPos);
                }
                else 
                {
                    // The ankh has reached full size, so it snaps back to its starting values. The
                    // next frame either begins another ankh or, if this was the last, the
                    // celebration flag is already off.
                    AnkhReset();

                    ankhCounter++;

                    // Stops when the number of ankhs played matches the rescues counted in this
                    // mission. Rescues counted while an ankh was growing get their own ankhs
                    // before this matches.
                    if (ankhCounter == StaticGameVariables.NumOfRescuesPerMission)
                    {
                        StaticGameVariables.RescueCelebrate = false;
                        Helicopter.heliSndFadeOut = false;
                        ankhParticles.Enabled = ankhParticles.Visible = false;

                        // All of the mission's actors have been rescued. This is the only place a
                        // normal mission gets its cinematic ending, and it happens only after the
                        // final ankh has finished.
                        if (StaticGameVariables.NumOfRescuesPerMission == numActorsInMission)
                            endMissionWithCinematic = true;
                    }
                }
            }

            // A running mission ends without a cinematic when its actor list empties. The checks
            // skip frames where a celebration is still playing or the cinematic ending is already
            // chosen, so a full rescue is not also counted as a failure.
            if (inMissionState == InMissionState.On)
            {
                if (!StaticGameVariables.RescueCelebrate && actorManager.actorList.Count <= 0 && !endMissionWithCinematic)
                {
                    inMissionState = InMissionState.Off;
                    endMissionWithOutCinematic = true;

                    // Every actor died. The message depends on the map, and in the final mission
                    // losing the child sets the player's health to 0 as well.
                    if (StaticGameVariables.NumOfActorsKilled == numActorsInMission)
                    {
                        if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap)
                        {
                            if (StaticGameStates.missionState == StaticGameStates.MissionState.FinalMission)
                            {
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.FinalMissionKilledTheChild, true, 12f);
                                audioManager.PlaySound("Boo");
                                Player.PlayerHealth = 0;
                            }
                            else
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.EveryOneKilledCave, true, 12f);
                        }
                        else
                        {
                            if (StaticGameStates.missionState == StaticGameStates.MissionState.FinalMission)
                            {
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.FinalMissionKilledTheChild, true, 12f);
                                audioManager.PlaySound("Boo");
                                Player.PlayerHealth = 0;
                            }
                            else
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.EveryOneKilledMap, true, 12f);
                        }
                    }
                }
            }

            // Dispatches on the shared mission state. Each mission case follows the same pattern:
            // skip ahead if already complete, run setup on ChangeMission, then on the two ending
            // flags reset, save and move to the next mission.
            switch (StaticGameStates.missionState)
            {
                case StaticGameStates.MissionState.Prelude:
                    // Waits for the opening text from Initialize to close, then starts StartUp,
                    // spawns two roaming bears at the cave exit, and sets the helicopter to the
                    // high tracking value.
                    if (gameMessage.messageScreen == GameMessage.MessageScreen.Off &&
                        gameMessage.messageChoice == GameMessage.MessageChoice.OpeningText)
                    {
                        StaticGameStates.missionState = StaticGameStates.MissionState.StartUp;
                        GameplayScreen.GameMessageOn = false;
                        gameMessage.MessageReset();

                        actorManager.MakeRoamingBear(GameplayScreen.PlayerCaveExitPos, 2f, 0.1f,
                                                        GameplayScreen.PlayerCaveExitPos, false, -0.2f, 600, 1f, 6);
                        actorManager.MakeRoamingBear(GameplayScreen.PlayerCaveExitPos, 1.9f, 0.05f,
                                                        GameplayScreen.PlayerCaveExitPos, false, 0.2f, 350, 0.7f, 8);

                        helicopter.heliWanderTrackingValue = heliTrackingHigh;
                        helicopter.heliWanderTrackingValueReset = heliTrackingHigh;
                    }
                    break;
                case StaticGameStates.MissionState.StartUp:
                    // Plays the tutorial once. When the player has fully faded in, TutorialOpening
                    // starts, and each later message starts when GameplayScreen.GameMessageOn goes
                    // false. Once TutorialComplete is true, this case only keeps inMissionState at
                    // ChangeMission, and this switch does not itself move missionState out of
                    // StartUp.
                    if (!StaticGameVariables.TutorialComplete)
                    {
                        if(Player.playerAlpha >= 1.0f && !startTutorial)
                        {
                            gameMessage.messageChoice = GameMessage.MessageChoice.TutorialOpening;
                            gameMessage.GameMessageStart(GameMessage.MessageChoice.TutorialOpening, false, 0f);
                            startTutorial = true;
                        }

                        // The order is TutorialOpening, TutorialOpening1, TutorialTryZoomOut,
                        // TutorialTryZoomIn, TutorialPressA, RainTip. messageChoice is set by hand
                        // before each GameMessageStart so this switch sees the new step on the
                        // next frame.
                        switch (gameMessage.messageChoice)
                        {
                            case GameMessage.MessageChoice.TutorialOpening:
                                // Called on every frame that the first tutorial message is the
                                // current choice. The RainTip step later calls the same method
                                // with true.
                                gamePlayScreen.PauseGameComponentsOnOffTutorial(false);
                                if (!GameplayScreen.GameMessageOn)
                                {
                                    gameMessage.messageChoice = GameMessage.MessageChoice.TutorialOpening1;
                                    gameMessage.GameMessageStart(GameMessage.MessageChoice.TutorialOpening1, false, 0f);    
                                }
                                break;
                            case GameMessage.MessageChoice.TutorialOpening1:
                                if (!GameplayScreen.GameMessageOn)
                                {
                                    gameMessage.messageChoice = GameMessage.MessageChoice.TutorialTryZoomOut;
                                    gameMessage.GameMessageStart(GameMessage.MessageChoice.TutorialTryZoomOut, false, 0f);    
                                }
                                break;
                            case GameMessage.MessageChoice.TutorialTryZoomOut:
                                if (!GameplayScreen.GameMessageOn)
                                {
                                    gameMessage.messageChoice = GameMessage.MessageChoice.TutorialTryZoomIn;
                                    gameMessage.GameMessageStart(GameMessage.MessageChoice.TutorialTryZoomIn, false, 0f);    
                                }
                                break;
                            case GameMessage.MessageChoice.TutorialTryZoomIn:
                                if (!GameplayScreen.GameMessageOn)
                                {
                                    gameMessage.messageChoice = GameMessage.MessageChoice.TutorialPressA;
                                    gameMessage.GameMessageStart(GameMessage.MessageChoice.TutorialPressA, false, 0f);      
                                }
                                break;
                            case GameMessage.MessageChoice.TutorialPressA:
                                if (!GameplayScreen.GameMessageOn)
                                {
                                    gameMessage.messageChoice = GameMessage.MessageChoice.RainTip;
                                    gameMessage.GameMessageStart(GameMessage.MessageChoice.RainTip, false, 0f);      
                                }
                                break;
                            case GameMessage.MessageChoice.RainTip:
                                if (!GameplayScreen.GameMessageOn)
                                {
                                    gamePlayScreen.PauseGameComponentsOnOffTutorial(true);
                                    StaticGameVariables.TutorialComplete = true;
                                }
                                break;
                        }
                    }
                    else
                        inMissionState = InMissionState.ChangeMission;
                    break;
                case StaticGameStates.MissionState.FatherAndSon:
                    // First mission of the cycle. A hand points the player to the father and son,
                    // then to the pick-up zone, and rescuing both plays the handshake cinematic.
                    if (StaticGameVariables.FatherAndSonComplete)
                        StaticGameStates.missionState = StaticGameStates.MissionState.CaveEntrance;
                    else
                    {
                        // One-time setup: opening dialog, mission banner, two actors, cave
                        // collision off, the treasure chest coin set to the handshake, and the
                        // hand switched on pointing at the actors.
                        if (inMissionState == InMissionState.ChangeMission)
                        {
                            helicopter.heliWanderTrackingValue = heliTrackingHigh;
                            helicopter.heliWanderTrackingValueReset = heliTrackingHigh;
                            dialog.DialogBaseHeli(Dialog.DialogSequence.FatherAndSon, false);
                            missionDisplay.Enabled = missionDisplay.Visible = true;
                            missionDisplay.MissionDisplayStart("Father And Son", true, missionDisplayDelay, handShake);

                            actorManager.MakeHatMan(new Vector2(2000f, 4550f), false);
                            actorManager.MakeSon(new Vector2(2000f, 4540f), false);
                            numActorsInMission = 2;

                            StaticGameVariables.HeliToCavePostSurviveKit = false;
                            StaticGameVariables.CaveCollisionOn = false;

                            ScreenManager.treasureChest.treasureAnimState = TreasureChest.TreasureAnimState.handShakeCoin;

                            fatherSonHand.Enabled = fatherSonHand.Visible = true;
                            fatherSonHand.handState = TheHand.HandState.PointToActor;

                            inMissionState = InMissionState.On;
                        }

                        // Once the dialog has closed, the helicopter clears its caught pattern and
                        // seeks actors. This repeats every frame the dialog stays down.
                        if (dialog.dialogScreen == Dialog.DialogScreen.DialogDown)
                        {
                            Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                            Helicopter.seekState = Helicopter.SeekState.SeekActor;
                        }


                        // The hand's guidance steps: point at the actors until one follows, point
                        // at the pick-up zone until one is flagged for rescue, then disable the
                        // hand component once it has faded.
                        switch (fatherSonHand.handState)
                        {
                            case TheHand.HandState.PointToActor:
                                handTimer += elapsedTime;

                                // If no actor has followed for more than 10 seconds, the hand
                                // shows again with a 3-second FollowChopper hint, and the timer
                                // restarts.
                                if (handTimer > 10f)
                                {
                                    fatherSonHand.HandIsOn = true;
                                    gameMessage.GameMessageStart(GameMessage.MessageChoice.FollowChopper, true, 3f);
                                    handTimer = 0f;
                                }

                                // The first actor found following switches the hand to the pick-up
                                // zone and starts an 8-second hint. The loop does not stop there,
                                // so each following actor repeats the same assignments in that
                                // frame.
                                foreach (Actor actor in actorManager.actorList)
                                {
                                    if (actor.actorState == Actor.ActorState.Follow)
                                    {
                                        handTimer = 0;
                                        fatherSonHand.HandIsOn = true;
                                        fatherSonHand.handState = TheHand.HandState.PointToPickUpZone;
                                        gameMessage.GameMessageStart(GameMessage.MessageChoice.ToPickUpzone, true, 8f);
                                    }
                                }

                                break;
                            case TheHand.HandState.PointToPickUpZone:
                                handTimer += elapsedTime;

                                // Repeats the pick-up hint every 12 seconds until an actor is
                                // flagged for rescue.
                                if (handTimer > 12f)
                                {
                                    gameMessage.GameMessageStart(GameMessage.MessageChoice.ToPickUpzone, true, 8f);
                                    handTimer = 0f;
                                }

                                foreach (Actor actor in actorManager.actorList)
                                {
                                    if (actor.rescueThisActor == true)
                                    {
                                        fatherSonHand.HandIsOn = false;
                                        fatherSonHand.handState = TheHand.HandState.Off;
                                    }
                                }

                            	break;
                            case TheHand.HandState.Off:
                                // The hand component is disabled only once its fade has dropped to
                                // 0.01 or below, so it fades out instead of vanishing.
                                if (fatherSonHand.handTrans <= 0.01f)
                                    fatherSonHand.Enabled = fatherSonHand.Visible = false;
                                break;
                        }

                        // Cinematic ending. The scene and its smoke overlay stay on each frame
                        // until the cinematic reports Stop. Meanwhile gameMessageOn makes sure the
                        // flare is granted and the reward message starts only once.
                        if (endMissionWithCinematic)
                        {
                            fatherAndSonCinematic.Enabled = fatherAndSonCinematic.Visible = true;
                            fatherAndSonCinematic.gameScreenSmoke.Enabled = fatherAndSonCinematic.gameScreenSmoke.Visible = true;

                            if (gameMessageOn == false)
                            {
                                StaticGameVariables.NumOfFlares++;
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.FatherAndSonReward, true, 10f);
                                gameMessageOn = true;
                            }

                            Helicopter.heliSndFadeOut = true;

                            // The cinematic has finished. It is reset to Play and hidden so it can
                            // run again, and the mission is marked complete before
                            // MissionResetandSave, so the save already records the completion.
                            if (fatherAndSonCinematic.cineMaticState == Cinematics.CimematicState.Stop)
                            {
                                fatherAndSonCinematic.cineMaticState = Cinematics.CimematicState.Play;
                                fatherAndSonCinematic.Enabled = fatherAndSonCinematic.Visible = false;
                                fatherAndSonCinematic.gameScreenSmoke.Enabled = fatherAndSonCinematic.gameScreenSmoke.Visible = false;

                                StaticGameStates.missionState = StaticGameStates.MissionState.CaveEntrance;
                                Helicopter.heliSndFadeOut = false;
                                StaticGameVariables.FatherAndSonComplete = true;
                                MissionResetandSave();
                                ChecksForFinalMission();
                            }
                        }

                        // The mission ended without everyone rescued. MissionIncomplete is shown
                        // only for a mixed outcome, because a total loss already got its own
                        // message in the end check above. Here the reset and save run before
                        // missionState moves on.
                        if (endMissionWithOutCinematic)
                        {
                            if (StaticGameVariables.NumOfActorsKilled != numActorsInMission)
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.MissionIncomplete, true, 10f);

                            fatherSonHand.HandIsOn = false;
                            fatherSonHand.handState = TheHand.HandState.Off;

                            MissionResetandSave();
                            StaticGameStates.missionState = StaticGameStates.MissionState.CaveEntrance;
                            ChecksForFinalMission();
                        }
                    }
                    break;
                // Cave mission. Setup sends the helicopter to the cave. Actors, roach and spider
                // nests spawn only once the cave map is active, and the mission ends once the
                // player is back on the main map.
                case StaticGameStates.MissionState.CaveEntrance:
                    if(StaticGameVariables.CaveEntranceComplete)
                        StaticGameStates.missionState = StaticGameStates.MissionState.InjuredChild;
                    else
                    {
                        if (inMissionState == InMissionState.ChangeMission)
                        {
                            helicopter.heliWanderTrackingValue = heliTrackingHigh;
                            helicopter.heliWanderTrackingValueReset = heliTrackingHigh;

                            // Clears enemies, nests and their sounds left from any earlier cave
                            // visit before this mission's own nests are placed.
                            actorManager.RemoveAllCaveEnemiesNestsAndSounds();
                            dialog.DialogBaseHeli(Dialog.DialogSequence.CaveEntrance, false);
                            missionDisplay.Enabled = missionDisplay.Visible = true;
                            missionDisplay.MissionDisplayStart("Into the Dark", true, missionDisplayDelay, null);

                            // CaveMission, not On, so the empty actor list before the cave loads
                            // does not count as the mission ending.
                            inMissionState = InMissionState.CaveMission;

                            StaticGameVariables.CaveCollisionOn = true;
                            StaticGameVariables.HeliToCavePostSurviveKit = true;
                        }

                        if (dialog.dialogScreen == Dialog.DialogScreen.DialogDown)
                        {
                            Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                            Helicopter.seekState = Helicopter.SeekState.SeekCave;
                        }

                        if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap)
                        {
                            // Runs on the first cave-map frame after setup. It shows a 15-second
                            // tip and the controls prompt, spawns the two actors with the cave
                            // flag set and the two nests, and switches to On.
                            if(inMissionState == InMissionState.CaveMission)
                            {
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.CaveEntranceTip, true, 15f);
                                drawCaveControlsIcon = true;
                                actorManager.MakeGreyHairMan(new Vector2(1080f, 2050f), true);
                                actorManager.MakeSon(new Vector2(1080f, 2050f), true);
                                numActorsInMission = 2;
                                actorManager.MakeEnemyRoachNest(new Vector2(1400f, 2050f), 10);
                                actorManager.MakeEnemySpiderNest(new Vector2(1700f, 1890f), 10);
                                inMissionState = InMissionState.On;
                                Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                                Helicopter.seekState = Helicopter.SeekState.SeekActor;
                            }

                            // Polls the right thumbstick. A tilt longer than 0.2 counts as the
                            // player having found the flashlight control.
                            GamePad.GetState(((PlayerIndex)playerIndex));
                            rightStick = GamePad.GetState(((PlayerIndex)playerIndex)).ThumbSticks.Right;

                            // Hides the prompt and plays the icon particle burst at the prompt's
                            // position. iconParticlesOnce limits the burst to one play.
                            if (rightStick.Length() > 0.2f)
                            {
                                drawCaveControlsIcon = false;
                                if(iconParticlesOnce)
                                {
                                    screenManager.RunIconParticles(leftThumbPos);
                                    iconParticlesOnce = false;
                                }
                            }

                            // Moves the player out of the blockade by the translation distance
                            // GameplayScreen computes, so the player cannot pass it while this
                            // mission runs.
                            if (Player.PlayerRockCollisionRect.Intersects(caveEntranceBlockade))
                            {
                                Vector2 depth = GameplayScreen.CalcualteMinimumTranslationDistance(Player.PlayerRockCollisionRect, caveEntranceBlockade);
                                Player.PlayerPos += depth;
                            }

                            // The same push for every actor, so followers cannot pass the blockade
                            // either.
                            foreach (Actor actor in actorManager.actorList)
                            {
                                if (actor.ActorCollisionRect.Intersects(caveEntranceBlockade))
                                {
                                    Vector2 depth = GameplayScreen.CalcualteMinimumTranslationDistance
                                        (actor.ActorCollisionRect, caveEntranceBlockade);
                                    actor.actorPos = actor.actorPos + depth;
                                }
                            }
                        }
                        else
                            drawCaveControlsIcon = false;

                        // Full rescue ends the cave missions at once with an EveryoneRescued
                        // message and no cinematic. The completion flag is set before the save.
                        if (endMissionWithCinematic)
                        {
                            StaticGameStates.missionState = StaticGameStates.MissionState.InjuredChild;
                            Helicopter.heliSndFadeOut = false;
                            gameMessage.GameMessageStart(GameMessage.MessageChoice.EveryoneRescued, true, everyoneRescuedDelay);
                            StaticGameVariables.CaveEntranceComplete = true;
                            MissionResetandSave();
                            ChecksForFinalMission();
                        }

                        // A cave mission ending without a full rescue is settled only once the
                        // player is back on the main map. Until then inMissionState stays Off and
                        // this flag stays raised.
                        if (endMissionWithOutCinematic && StaticGameStates.mapState == StaticGameStates.MapState.MainMap)
                        {
                            if (StaticGameVariables.NumOfActorsKilled != numActorsInMission)
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.MissionIncomplete, true, 10f);

                            MissionResetandSave();
                            StaticGameStates.missionState = StaticGameStates.MissionState.InjuredChild;
                            ChecksForFinalMission();
                        }
                    }
                    break;
                // Main-map mission with an injured child who has to be carried. DropAndCarryChild
                // handles pick-up and drop for each actor, and a full rescue plays the
                // child-return cinematic.
                case StaticGameStates.MissionState.InjuredChild:
                    if (StaticGameVariables.InjuredChildComplete)
                        StaticGameStates.missionState = StaticGameStates.MissionState.CaveDeeperStill;
                    else
                    {
                        if (inMissionState == InMissionState.ChangeMission)
                        {
                            helicopter.heliWanderTrackingValue = heliTrackingHigh;
                            helicopter.heliWanderTrackingValueReset = heliTrackingHigh;
                            dialog.DialogBaseHeli(Dialog.DialogSequence.InjuredChild, false);
                            missionDisplay.Enabled = missionDisplay.Visible = true;
                            missionDisplay.MissionDisplayStart("Minor Sacrifice", true, missionDisplayDelay, injuredChild);

                            actorManager.MakeInjuredChild(new Vector2(5000f, 1800f), false);
                            actorManager.MakeGroupSon(new Vector2(5000f, 1800f), false);
                            numActorsInMission = 2;

                            StaticGameVariables.HeliToCavePostSurviveKit = false;
                            StaticGameVariables.CaveCollisionOn = false;

                            ScreenManager.treasureChest.treasureAnimState = TreasureChest.TreasureAnimState.injuredChildCoin;
                            fatherAndSonCinematic.playChestAnime = true;
                            inMissionState = InMissionState.On;
                        }

                        if (dialog.dialogScreen == Dialog.DialogScreen.DialogDown)
                        {
                            Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                            Helicopter.seekState = Helicopter.SeekState.SeekActor;
                        }

                        // lastRemoveDeadActor keeps the last actor's value and is not read
                        // here.
                        foreach (Actor actor in actorManager.actorList)
                        {
                            lastRemoveDeadActor = actor.removeDeadActor;
                            // DropAndCarryChild acts only on actors of type InjuredChild, so the
                            // other actor in this mission passes through it unchanged.
                            DropAndCarryChild(actor);
                        }    

                        if (endMissionWithCinematic)
                        {
                            Helicopter.heliSndFadeOut = true;

                            injuredChildCinematic.Enabled = injuredChildCinematic.Visible = true;
                            injuredChildCinematic.gameScreenSmoke.Enabled = injuredChildCinematic.gameScreenSmoke.Visible = true;

                            if (gameMessageOn == false)
                            {
                                StaticGameVariables.NumOfFlares++;
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.InjuredChildReward, true, 10f);
                                gameMessageOn = true;
                            }

                            if (injuredChildCinematic.cineMaticState == Cinematics.CimematicState.Stop)
                            {
                                injuredChildCinematic.cineMaticState = Cinematics.CimematicState.Play;
                                injuredChildCinematic.Enabled = injuredChildCinematic.Visible = false;
                                injuredChildCinematic.gameScreenSmoke.Enabled = injuredChildCinematic.gameScreenSmoke.Visible = false;

                                StaticGameStates.missionState = StaticGameStates.MissionState.CaveDeeperStill;
                                Helicopter.heliSndFadeOut = false;
                                StaticGameVariables.InjuredChildComplete = true;
                                MissionResetandSave();
                                ChecksForFinalMission();
                            }

                        }

                        if (endMissionWithOutCinematic)
                        {
                            if (StaticGameVariables.NumOfActorsKilled != numActorsInMission)
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.MissionIncomplete, true, 10f);

                            MissionResetandSave();
                            StaticGameStates.missionState = StaticGameStates.MissionState.CaveDeeperStill;
                            ChecksForFinalMission();
                        }

                    }
                    break;
                // Second cave mission. It follows the cave entrance pattern with more nests and a
                // mother and daughter as the actors. Once the dialog closes, the helicopter
                // switches to SeekFlyAway until the cave map loads.
                case StaticGameStates.MissionState.CaveDeeperStill:
                    if (StaticGameVariables.CaveDeeperStillComplete)
                        StaticGameStates.missionState = StaticGameStates.MissionState.MotherAndScouts;
                    else
                    {
                        if (inMissionState == InMissionState.ChangeMission)
                        {
                            helicopter.heliWanderTrackingValue = heliTrackingHigh;
                            helicopter.heliWanderTrackingValueReset = heliTrackingHigh;
                            actorManager.RemoveAllCaveEnemiesNestsAndSounds();
                            dialog.DialogBaseHeli(Dialog.DialogSequence.CaveDeeperStill, false);
                            missionDisplay.Enabled = missionDisplay.Visible = true;
                            missionDisplay.MissionDisplayStart("Deeper Still", true, missionDisplayDelay, null);
                            inMissionState = InMissionState.CaveMission;

                            StaticGameVariables.CaveCollisionOn = true;
                            StaticGameVariables.HeliToCavePostSurviveKit = true;
                        }

                        if (dialog.dialogScreen == Dialog.DialogScreen.DialogDown)
                        {
                            Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                            Helicopter.seekState = Helicopter.SeekState.SeekFlyAway;
                        }

                        if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap)
                        {
                            // First cave-map frame after setup: spawns two actors, three roach
                            // nests and three spider nests, then hands the helicopter back to
                            // seeking actors.
                            if(inMissionState == InMissionState.CaveMission)
                            {
                                //ADD ACTORS
                                actorManager.MakeGroupMother(new Vector2(6220f, 4240f), true);
                                actorManager.MakeGroupDaughter(new Vector2(6230f, 4250f), true);

                                //ADD ENEMIES
                                actorManager.MakeEnemyRoachNest(new Vector2(4230f, 3550f), 10);
                                actorManager.MakeEnemyRoachNest(new Vector2(5400f, 3600f), 10);
                                actorManager.MakeEnemyRoachNest(new Vector2(4800f, 3400f), 10);

                                actorManager.MakeEnemySpiderNest(new Vector2(5200f, 4000f), 10);
                                actorManager.MakeEnemySpiderNest(new Vector2(5050f, 2950f), 10);
                                actorManager.MakeEnemySpiderNest(new Vector2(5900f, 1600f), 10);
                                numActorsInMission = 2;
                                inMissionState = InMissionState.On;
                                Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                                Helicopter.seekState = Helicopter.SeekState.SeekActor;
                            }
                        }

                        if (endMissionWithCinematic)
                        {
                            StaticGameStates.missionState = StaticGameStates.MissionState.MotherAndScouts;
                            Helicopter.heliSndFadeOut = false;
                            gameMessage.GameMessageStart(GameMessage.MessageChoice.EveryoneRescued, true, everyoneRescuedDelay);
                            StaticGameVariables.CaveDeeperStillComplete = true;
                            MissionResetandSave();
                            ChecksForFinalMission();
                        }

                        if (endMissionWithOutCinematic && StaticGameStates.mapState == StaticGameStates.MapState.MainMap)
                        {
                            if (StaticGameVariables.NumOfActorsKilled != numActorsInMission)
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.MissionIncomplete, true, 10f);

                            MissionResetandSave();
                            StaticGameStates.missionState = StaticGameStates.MissionState.MotherAndScouts;
                            ChecksForFinalMission();
                        }
                    }
                    break;
                // Main-map mission with three actors. A full rescue plays the kiss cinematic.
                case StaticGameStates.MissionState.MotherAndScouts:
                    if (StaticGameVariables.MotherAndScoutsComplete)
                        StaticGameStates.missionState = StaticGameStates.MissionState.InjuredMan;
                    else
                    {
                        if (inMissionState == InMissionState.ChangeMission)
                        {
                            helicopter.heliWanderTrackingValue = heliTrackingHigh;
                            helicopter.heliWanderTrackingValueReset = heliTrackingHigh;
                            dialog.DialogBaseHeli(Dialog.DialogSequence.MotherAndScouts, false);
                            missionDisplay.Enabled = missionDisplay.Visible = true;
                            missionDisplay.MissionDisplayStart("Eternal Gratitude", true, missionDisplayDelay, heart);

                            actorManager.MakeRedHead(new Vector2(8000f, 2500f), false);
                            actorManager.MakeBoyScout(new Vector2(8000f, 2500f), false);
                            actorManager.MakeGirlScout(new Vector2(8000f, 2500f), false);
                            numActorsInMission = 3;

                            StaticGameVariables.HeliToCavePostSurviveKit = false;
                            StaticGameVariables.CaveCollisionOn = false;

                            ScreenManager.treasureChest.treasureAnimState = TreasureChest.TreasureAnimState.heartCoin;

                            inMissionState = InMissionState.On;
                        }

                        if (dialog.dialogScreen == Dialog.DialogScreen.DialogDown)
                        {
                            Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                            Helicopter.seekState = Helicopter.SeekState.SeekActor;

                            // Unlike most missions, the helicopter drops to the medium tracking
                            // value once the dialog has closed.
                            helicopter.heliWanderTrackingValue = heliTrackingMed;
                            helicopter.heliWanderTrackingValueReset = heliTrackingMed;
                        } 

                        if (endMissionWithCinematic)
                        {
                            Helicopter.heliSndFadeOut = true;

                            kissCinematic.Enabled = kissCinematic.Visible = true;
                            kissCinematic.gameScreenSmoke.Enabled = kissCinematic.gameScreenSmoke.Visible = true;

                            if (gameMessageOn == false)
                            {
                                StaticGameVariables.NumOfFlares++;
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.MotherAndScoutsReward, true, 10f);
                                gameMessageOn = true;
                            }

                            if (kissCinematic.cineMaticState == Cinematics.CimematicState.Stop)
                            {
                                kissCinematic.cineMaticState = Cinematics.CimematicState.Play;
                                kissCinematic.Enabled = kissCinematic.Visible = false;
                                kissCinematic.gameScreenSmoke.Enabled = kissCinematic.gameScreenSmoke.Visible = false;

                                StaticGameStates.missionState = StaticGameStates.MissionState.InjuredMan;
                                Helicopter.heliSndFadeOut = false;
                                StaticGameVariables.MotherAndScoutsComplete = true;
                                MissionResetandSave();
                                ChecksForFinalMission();
                            }
                        }

                        if (endMissionWithOutCinematic)
                        {
                            if (StaticGameVariables.NumOfActorsKilled != numActorsInMission)
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.MissionIncomplete, true, 10f);

                            MissionResetandSave();
                            StaticGameStates.missionState = StaticGameStates.MissionState.InjuredMan;
                            ChecksForFinalMission();
                        }

                    }
                    break;
                // Single injured adult. DropAndCarryAdult handles pick-up and drop, and a full
                // rescue ends with a message rather than a cinematic.
                case StaticGameStates.MissionState.InjuredMan:
                    if (StaticGameVariables.InjuredManComplete)
                        StaticGameStates.missionState = StaticGameStates.MissionState.GroupSave;
                    else
                    {
                        if (inMissionState == InMissionState.ChangeMission)
                        {
                            helicopter.heliWanderTrackingValue = heliTrackingHigh;
                            helicopter.heliWanderTrackingValueReset = heliTrackingHigh;
                            dialog.DialogBaseHeli(Dialog.DialogSequence.InjuredMan, false);
                            missionDisplay.Enabled = missionDisplay.Visible = true;
                            missionDisplay.MissionDisplayStart("Injured Man", true, missionDisplayDelay, null);

                            actorManager.MakeInjuredMan(new Vector2(2000f, 4540f), false);
                            numActorsInMission = 1;

                            StaticGameVariables.HeliToCavePostSurviveKit = false;
                            StaticGameVariables.CaveCollisionOn = false;


                            inMissionState = InMissionState.On;
                        }

                        if (dialog.dialogScreen == Dialog.DialogScreen.DialogDown)
                        {
                            Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                            Helicopter.seekState = Helicopter.SeekState.SeekActor;
                            helicopter.heliWanderTrackingValue = heliTrackingMed;
                            helicopter.heliWanderTrackingValueReset = heliTrackingMed;
                        }

                        foreach (Actor actor in actorManager.actorList)
                        {
                            DropAndCarryAdult(actor);
                        }
                        
                        if (endMissionWithCinematic)
                        {
                            StaticGameStates.missionState = StaticGameStates.MissionState.GroupSave;
                            Helicopter.heliSndFadeOut = false;
                            gameMessage.GameMessageStart(GameMessage.MessageChoice.EveryoneRescued, true, everyoneRescuedDelay);
                            StaticGameVariables.InjuredManComplete = true;
                            MissionResetandSave();
                            ChecksForFinalMission();
                        }

                        if (endMissionWithOutCinematic)
                        {
                            if (StaticGameVariables.NumOfActorsKilled != numActorsInMission)
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.MissionIncomplete, true, 10f);

                            MissionResetandSave();
                            StaticGameStates.missionState = StaticGameStates.MissionState.GroupSave;
                            ChecksForFinalMission();
                        }
                    }
                    break;
                // Four family members spawn hidden near the cabin. Touching the cabin rebuilds
                // them for drawing, and a full rescue plays the group save image.
                case StaticGameStates.MissionState.GroupSave:
                    if (StaticGameVariables.GroupSaveComplete)
                        StaticGameStates.missionState = StaticGameStates.MissionState.CaveDeepEchoes;
                    else
                    {
                        if (inMissionState == InMissionState.ChangeMission)
                        {
                            helicopter.heliWanderTrackingValue = heliTrackingHigh;
                            helicopter.heliWanderTrackingValueReset = heliTrackingHigh;
                            dialog.DialogBaseHeli(Dialog.DialogSequence.GroupSave, false);
                            missionDisplay.Enabled = missionDisplay.Visible = true;
                            missionDisplay.MissionDisplayStart("Needs of the Many", true, missionDisplayDelay, group);
                            //FatherInjured     
                            actorManager.MakeGroupFather(new Vector2(7840f, 620f), false);
                            //MotherInjured   
                            actorManager.MakeGroupMother(new Vector2(7850f, 625f), false);
                            //SonInjured             
                            actorManager.MakeGroupSon(new Vector2(7860f, 625f), false);
                            //DaughterInjured 
                            actorManager.MakeGroupDaughter(new Vector2(7860f, 625f), false);

                            // Hidden until the player reaches the cabin.
                            foreach (Actor actor in actorManager.actorList)
                                actor.drawActor = false;

                            numActorsInMission = 4;

                            StaticGameVariables.HeliToCavePostSurviveKit = false;
                            StaticGameVariables.CaveCollisionOn = false;

                            ScreenManager.treasureChest.treasureAnimState = TreasureChest.TreasureAnimState.groupCoin;

                            inMissionState = InMissionState.On;
                        }

                        if (dialog.dialogScreen == Dialog.DialogScreen.DialogDown)
                        {
                            Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                            Helicopter.seekState = Helicopter.SeekState.SeekFlyAway;
                        }


                        // On the first touch of the cabin, the actor list is cleared and the four
                        // family members are created again in the same places, with the actor
                        // manager drawn at order 11. Later frames that still touch the cabin leave
                        // the order at 11.
                        if (Player.PlayerCollisionRect.Intersects(FrontOfPlayer.cabinPlayerCollisionRect))
                        {
                            if (!isCabinColliding)
                            {
                                actorManager.actorList.Clear();
                                actorManager.DrawOrder = 11;
                                //FatherInjured     
                                actorManager.MakeGroupFather(new Vector2(7840f, 620f), false);
                                //MotherInjured   
                                actorManager.MakeGroupMother(new Vector2(7850f, 625f), false);
                                //SonInjured             
                                actorManager.MakeGroupSon(new Vector2(7860f, 625f), false);
                                //DaughterInjured 
                                actorManager.MakeGroupDaughter(new Vector2(7860f, 625f), false);

                                isCabinColliding = true;
                            }
                        }
                        else
                        {
                            // Away from the cabin, the actor manager's draw order goes back to the
                            // gameplay default.
                            actorManager.DrawOrder = GameplayScreen.ActorManagerDrawOrderReset;
                        }

                        if (endMissionWithCinematic)
                        {
                            Helicopter.heliSndFadeOut = true;

                            groupSaveCinematic.Enabled = groupSaveCinematic.Visible = true;
                            groupSaveCinematic.gameScreenSmoke.Enabled = groupSaveCinematic.gameScreenSmoke.Visible = true;

                            if (gameMessageOn == false)
                            {
                                StaticGameVariables.NumOfFlares++;
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.GroupSaveReward, true, 10f);
                                gameMessageOn = true;
                            }

                            if (groupSaveCinematic.cineMaticState == Cinematics.CimematicState.Stop)
                            {
                                groupSaveCinematic.cineMaticState = Cinematics.CimematicState.Play;
                                groupSaveCinematic.Enabled = groupSaveCinematic.Visible = false;
                                groupSaveCinematic.gameScreenSmoke.Enabled = groupSaveCinematic.gameScreenSmoke.Visible = false;

                                StaticGameStates.missionState = StaticGameStates.MissionState.CaveDeepEchoes;
                                Helicopter.heliSndFadeOut = false;
                                StaticGameVariables.GroupSaveComplete = true;
                                MissionResetandSave();
                                ChecksForFinalMission();
                            }

                        }

                        if (endMissionWithOutCinematic)
                        {
                            if (StaticGameVariables.NumOfActorsKilled != numActorsInMission)
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.MissionIncomplete, true, 10f);

                            MissionResetandSave();
                            StaticGameStates.missionState = StaticGameStates.MissionState.CaveDeepEchoes;
                            // Only this ending clears the cabin latch. After a cinematic ending
                            // the latch stays set.
                            isCabinColliding = false;
                            ChecksForFinalMission();
                        }
                    }
                    break;
                // Third cave mission: three actors deep in the cave and nine nests, following the
                // same cave pattern.
                case StaticGameStates.MissionState.CaveDeepEchoes:
                    if (StaticGameVariables.CaveDeepEchoesComplete)
                        StaticGameStates.missionState = StaticGameStates.MissionState.SpreadOut;
                    else
                    {
                        if (inMissionState == InMissionState.ChangeMission)
                        {
                            helicopter.heliWanderTrackingValue = heliTrackingHigh;
                            helicopter.heliWanderTrackingValueReset = heliTrackingHigh;
                            actorManager.RemoveAllCaveEnemiesNestsAndSounds();
                            dialog.DialogBaseHeli(Dialog.DialogSequence.CaveDeepEchoes, false);
                            missionDisplay.Enabled = missionDisplay.Visible = true;
                            missionDisplay.MissionDisplayStart("Deep Echoes", true, missionDisplayDelay, null);
                            inMissionState = InMissionState.CaveMission;

                            StaticGameVariables.CaveCollisionOn = true;
                            StaticGameVariables.HeliToCavePostSurviveKit = true;
                        }

                        if (dialog.dialogScreen == Dialog.DialogScreen.DialogDown)
                        {
                            Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                            Helicopter.seekState = Helicopter.SeekState.SeekCave;
                        }

                        if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap)
                        {
                            if (inMissionState == InMissionState.CaveMission)
                            {
                                //ADD ACTORS
                                actorManager.MakeRedHead(new Vector2(8700f, 3700f), true);
                                actorManager.MakeGreyHairMan(new Vector2(8705f, 3700f), true);
                                actorManager.MakeHatMan(new Vector2(8715f, 3700f), true);

                                //ADD ENEMIES
                                actorManager.MakeEnemySpiderNest(new Vector2(2080f, 2180f), 10);
                                actorManager.MakeEnemyRoachNest(new Vector2(4690f, 2800f), 10);
                                actorManager.MakeEnemySpiderNest(new Vector2(6150f, 3340f), 10);
                                actorManager.MakeEnemyRoachNest(new Vector2(8250f, 3330f), 10);
                                actorManager.MakeEnemySpiderNest(new Vector2(8500f, 1990f), 10);
                                actorManager.MakeEnemyRoachNest(new Vector2(8700f, 4000f), 10);
                                actorManager.MakeEnemyRoachNest(new Vector2(4400f, 950f), 10);
                                actorManager.MakeEnemyRoachNest(new Vector2(9057f, 2919f), 10);
                                actorManager.MakeEnemySpiderNest(new Vector2(8064f, 1303f), 10);
                                numActorsInMission = 3;
                                inMissionState = InMissionState.On;
                                Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                                Helicopter.seekState = Helicopter.SeekState.SeekActor;
                            }
                        }

                        if (endMissionWithCinematic)
                        {
                            StaticGameStates.missionState = StaticGameStates.MissionState.SpreadOut;
                            Helicopter.heliSndFadeOut = false;
                            gameMessage.GameMessageStart(GameMessage.MessageChoice.EveryoneRescued, true, everyoneRescuedDelay);
                            StaticGameVariables.CaveDeepEchoesComplete = true;
                            MissionResetandSave();
                            ChecksForFinalMission();
                        }

                        if (endMissionWithOutCinematic && StaticGameStates.mapState == StaticGameStates.MapState.MainMap)
                        {
                            if (StaticGameVariables.NumOfActorsKilled != numActorsInMission)
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.MissionIncomplete, true, 10f);

                            MissionResetandSave();
                            StaticGameStates.missionState = StaticGameStates.MissionState.SpreadOut;
                            ChecksForFinalMission();
                        }

                    }
                    break;
                // Five actors spread across the main map with no carrying and no cinematic. A full
                // rescue ends with the EveryoneRescued message.
                case StaticGameStates.MissionState.SpreadOut:
                    if (StaticGameVariables.SpreadOutComplete)
                        StaticGameStates.missionState = StaticGameStates.MissionState.MultipleInjuries;
                    else
                    {
                        if (inMissionState == InMissionState.ChangeMission)
                        {
                            helicopter.heliWanderTrackingValue = heliTrackingHigh;
                            helicopter.heliWanderTrackingValueReset = heliTrackingHigh;
                            dialog.DialogBaseHeli(Dialog.DialogSequence.Spreadout, false);
                            missionDisplay.Enabled = missionDisplay.Visible = true;
                            missionDisplay.MissionDisplayStart("Spread Out", true, missionDisplayDelay, null);

                            actorManager.MakeGreyHairMan(new Vector2(3800f, 2400f), false);
                            actorManager.MakeGroupDaughter(new Vector2(3600f, 650f), false);
                            actorManager.MakeRedHead(new Vector2(8200f, 560f), false);
                            actorManager.MakeHatMan(new Vector2(6700f, 4100f), false);
                            actorManager.MakeGroupMother(new Vector2(4800f, 4600f), false);

                            StaticGameVariables.HeliToCavePostSurviveKit = false;
                            numActorsInMission = 5;
                            StaticGameVariables.CaveCollisionOn = false;
                            inMissionState = InMissionState.On;
                        }

                        if (dialog.dialogScreen == Dialog.DialogScreen.DialogDown)
                        {
                            Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                            Helicopter.seekState = Helicopter.SeekState.SeekActor;
                        }

                        if (endMissionWithCinematic)
                        {
                            StaticGameStates.missionState = StaticGameStates.MissionState.MultipleInjuries;
                            Helicopter.heliSndFadeOut = false;
                            gameMessage.GameMessageStart(GameMessage.MessageChoice.EveryoneRescued, true, everyoneRescuedDelay);
                            StaticGameVariables.SpreadOutComplete = true;
                            MissionResetandSave();
                            ChecksForFinalMission();
                        }

                        if (endMissionWithOutCinematic)
                        {
                            if (StaticGameVariables.NumOfActorsKilled != numActorsInMission)
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.MissionIncomplete, true, 10f);

                            MissionResetandSave();
                            StaticGameStates.missionState = StaticGameStates.MissionState.MultipleInjuries;
                            ChecksForFinalMission();

                        }
                   
                    }
                    break;
                // Four actors, two of them injured. Both carry helpers run for every actor, and
                // each acts only on its own actor type.
                case StaticGameStates.MissionState.MultipleInjuries:
                    if (StaticGameVariables.MultipleInjuriesComplete)
                        StaticGameStates.missionState = StaticGameStates.MissionState.SingleMan;
                    else
                    {
                        if (inMissionState == InMissionState.ChangeMission)
                        {
                            helicopter.heliWanderTrackingValue = heliTrackingHigh;
                            helicopter.heliWanderTrackingValueReset = heliTrackingHigh;
                            dialog.DialogBaseHeli(Dialog.DialogSequence.MultipleInjuries, false);
                            missionDisplay.Enabled = missionDisplay.Visible = true;
                            missionDisplay.MissionDisplayStart("Order of the Cross", true, missionDisplayDelay, medical);

                            actorManager.MakeInjuredMan(new Vector2(6000f, 3900f), false);
                            actorManager.MakeInjuredChild(new Vector2(6000f, 3900f), false);
                            actorManager.MakeRedHead(new Vector2(6000f, 3900f), false);
                            actorManager.MakeGroupSon(new Vector2(6000f, 3900f), false);
                            numActorsInMission = 4;

                            StaticGameVariables.HeliToCavePostSurviveKit = false;
                            StaticGameVariables.CaveCollisionOn = false;

                            ScreenManager.treasureChest.treasureAnimState = TreasureChest.TreasureAnimState.medicalCoin;

                            inMissionState = InMissionState.On;

                        }

                        if (dialog.dialogScreen == Dialog.DialogScreen.DialogDown)
                        {
                            Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                            Helicopter.seekState = Helicopter.SeekState.SeekActor;
                        }

                        // Running both helpers for each actor is safe only in the sense that each
                        // returns at once for the other type; rescueState keeps the player from
                        // carrying an adult and a child together.
                        foreach (Actor actor in actorManager.actorList)
                        {
                                DropAndCarryAdult(actor);
                                DropAndCarryChild(actor);
                        }

                        if (endMissionWithCinematic)
                        {
                            Helicopter.heliSndFadeOut = true;

                            multipleInjuriesCinematic.Enabled = multipleInjuriesCinematic.Visible = true;
                            multipleInjuriesCinematic.gameScreenSmoke.Enabled = multipleInjuriesCinematic.gameScreenSmoke.Visible = true;

                            if (gameMessageOn == false)
                            {
                                StaticGameVariables.NumOfFlares++;
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.MultipleInjuriesReward, true, 10f);
                                gameMessageOn = true;
                            }

                            if (multipleInjuriesCinematic.cineMaticState == Cinematics.CimematicState.Stop)
                            {
                                multipleInjuriesCinematic.cineMaticState = Cinematics.CimematicState.Play;
                                multipleInjuriesCinematic.Enabled = multipleInjuriesCinematic.Visible = false;
                                multipleInjuriesCinematic.gameScreenSmoke.Enabled = multipleInjuriesCinematic.gameScreenSmoke.Visible = false;

                                StaticGameStates.missionState = StaticGameStates.MissionState.SingleMan;
                                Helicopter.heliSndFadeOut = false;
                                StaticGameVariables.MultipleInjuriesComplete = true;
                                MissionResetandSave();
                                ChecksForFinalMission();

                            }

                        }

                        if (endMissionWithOutCinematic)
                        {
                            if (StaticGameVariables.NumOfActorsKilled != numActorsInMission)
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.MissionIncomplete, true, 10f);

                            MissionResetandSave();
                            StaticGameStates.missionState = StaticGameStates.MissionState.SingleMan;
                            ChecksForFinalMission();
                        }
                    }
                    break;
                // One actor on the main map. The helicopter switches to SeekFlyAway once the
                // dialog closes, and a full rescue shows EveryoneRescued for 15 seconds.
                case StaticGameStates.MissionState.SingleMan:
                    if (StaticGameVariables.SingleManComplete)
                        StaticGameStates.missionState = StaticGameStates.MissionState.CaveThroughDarkness;
                    else
                    {
                        if (inMissionState == InMissionState.ChangeMission)
                        {
                            helicopter.heliWanderTrackingValue = heliTrackingHigh;
                            helicopter.heliWanderTrackingValueReset = heliTrackingHigh;
                            dialog.DialogBaseHeli(Dialog.DialogSequence.SingleMan, false);
                            missionDisplay.Enabled = missionDisplay.Visible = true;
                            missionDisplay.MissionDisplayStart("One Lone Guy", true, missionDisplayDelay, null);

                            actorManager.MakeGreyHairMan(new Vector2(3000f, 3540f), false);
                            numActorsInMission = 1;

                            StaticGameVariables.CaveCollisionOn = false;

                            inMissionState = InMissionState.On;
                        }

                        if (dialog.dialogScreen == Dialog.DialogScreen.DialogDown)
                        {
                            Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                            Helicopter.seekState = Helicopter.SeekState.SeekFlyAway;
                        }

                        if (endMissionWithCinematic)
                        {
                            StaticGameStates.missionState = StaticGameStates.MissionState.CaveThroughDarkness;
                            Helicopter.heliSndFadeOut = false;
                            gameMessage.GameMessageStart(GameMessage.MessageChoice.EveryoneRescued, true, 15f);
                            StaticGameVariables.SingleManComplete = true;
                            MissionResetandSave();
                            ChecksForFinalMission();
                        }

                        if (endMissionWithOutCinematic)
                        {
                            if (StaticGameVariables.NumOfActorsKilled != numActorsInMission)
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.MissionIncomplete, true, 10f);
                            MissionResetandSave();
                            StaticGameStates.missionState = StaticGameStates.MissionState.CaveThroughDarkness;
                            ChecksForFinalMission();
                        }
                    }
                    break;
                // Last mission of the cycle. If it is already complete, the state wraps to
                // FatherAndSon and the final-mission check runs again.
                case StaticGameStates.MissionState.CaveThroughDarkness:
                    if (StaticGameVariables.CaveThroughDarknessComplete)
                    {
                        // Setting the state before the check means only the eligibility branch of
                        // ChecksForFinalMission can apply here.
                        StaticGameStates.missionState = StaticGameStates.MissionState.FatherAndSon;
                        ChecksForFinalMission();
                    }
                    else
                    {
                        if (inMissionState == InMissionState.ChangeMission)
                        {
                            helicopter.heliWanderTrackingValue = heliTrackingHigh;
                            helicopter.heliWanderTrackingValueReset = heliTrackingHigh;
                            actorManager.RemoveAllCaveEnemiesNestsAndSounds();
                            dialog.DialogBaseHeli(Dialog.DialogSequence.CaveThroughDarkness, false);
                            missionDisplay.Enabled = missionDisplay.Visible = true;
                            missionDisplay.MissionDisplayStart("Through Darkness", true, missionDisplayDelay, darkness);
                            inMissionState = InMissionState.CaveMission;

                            StaticGameVariables.CaveCollisionOn = true;
                            StaticGameVariables.HeliToCavePostSurviveKit = true;

                            ScreenManager.treasureChest.treasureAnimState = TreasureChest.TreasureAnimState.throughDarknessCoin;
                        }

                        if (dialog.dialogScreen == Dialog.DialogScreen.DialogDown)
                        {
                            Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                            Helicopter.seekState = Helicopter.SeekState.SeekCave;
                        }

                        if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap)
                        {
                            if (inMissionState == InMissionState.CaveMission)
                            {
                                //ADD ACTORS
                                actorManager.MakeRedHead(new Vector2(9000f, 1250f), true);
                                actorManager.MakeInjuredMan(new Vector2(9005f, 1255f), true);
                                actorManager.MakeHatMan(new Vector2(9000f, 1260f), true);

                                //ADD ENEMIES
                                actorManager.MakeEnemyRoachNest(new Vector2(6180f, 3590f), 10);
                                actorManager.MakeEnemyRoachNest(new Vector2(5900f, 1490f), 10);
                                actorManager.MakeEnemySpiderNest(new Vector2(4350f, 1530f), 10);
                                actorManager.MakeEnemyRoachNest(new Vector2(8670f, 1350f), 10);
                                actorManager.MakeEnemySpiderNest(new Vector2(8210f, 1610f), 10);
                                actorManager.MakeEnemySpiderNest(new Vector2(9000f, 850f), 10);
                                actorManager.MakeEnemyRoachNest(new Vector2(8670f, 1350f), 10);
                                // Adds a roaming bear to the cave alongside the nests for this
                                // mission.
                                actorManager.MakeRoamingBear(new Vector2(8200f, 1900f), 2f, 0.2f,
                                                        new Vector2(8200f, 3000f), true, -0.2f, 1000, 1f, 6);

                                numActorsInMission = 3;
                                inMissionState = InMissionState.On;
                                Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                                Helicopter.seekState = Helicopter.SeekState.SeekActor;
                            }
                        }
                        // Carries only the injured adult among the three cave actors.
                        foreach (Actor actor in actorManager.actorList)
                        {
                            DropAndCarryAdult(actor);
                        }

                        // The cinematic ending here does not set missionState. It sets
                        // AllMissionsPlayedOnce and leaves the move to ChecksForFinalMission:
                        // FinalMission if the player is eligible, otherwise back to FatherAndSon,
                        // because the state is still CaveThroughDarkness when it checks.
                        if (endMissionWithCinematic)
                        {
                            Helicopter.heliSndFadeOut = true;

                            throughDarknessCinematic.Visible = throughDarknessCinematic.Enabled = true;
                            throughDarknessCinematic.gameScreenSmoke.Enabled = throughDarknessCinematic.gameScreenSmoke.Visible = true;

                            if (gameMessageOn == false)
                            {
                                StaticGameVariables.NumOfFlares++;
                                gameMessage.GameMessageStart(GameMessage.MessageChoice.CaveThroughDarknessReward, true, 10f);
                                gameMessageOn = true;
                            }

                            if (throughDarknessCinematic.cineMaticState == Cinematics.CimematicState.Stop)
                            {
                                throughDarknessCinematic.cineMaticState = Cinematics.CimematicState.Play;
                                throughDarknessCinematic.Visible = throughDarknessCinematic.Enabled = false;
                                throughDarknessCinematic.gameScreenSmoke.Enabled = throughDarknessCinematic.gameScreenSmoke.Visible = false;
                                Helicopter.heliSndFadeOut = false;
                                StaticGameVariables.CaveThroughDarknessComplete = true;
                                StaticGameVariables.AllMissionsPlayedOnce = true;
                                MissionResetandSave();
                                ChecksForFinalMission();
                            }

                        }

                        // Without a full rescue, the cycle is still marked as played once, and
                        // ChecksForFinalMission moves the state the same way as in the cinematic
                        // ending.
                        if (endMissionWithOutCinematic && StaticGameStates.mapState == StaticGameStates.MapState.MainMap)
                        {
                            StaticGameVariables.AllMissionsPlayedOnce = true;
                            MissionResetandSave();
                            ChecksForFinalMission();
                        }
                    }
                    break;
                // Final mission. The player carries the injured child out of the cave to the
                // helicopter while enemies give chase, and EndGameHappy or EndGameSad decides the
                // ending. There is no completion-flag skip, so it repeats until an ending is
                // reached.
                case StaticGameStates.MissionState.FinalMission:
                    if (inMissionState == InMissionState.ChangeMission)
                    {
                        helicopter.heliWanderTrackingValue = heliTrackingHigh;
                        helicopter.heliWanderTrackingValueReset = heliTrackingHigh;
                        actorManager.RemoveAllCaveEnemiesNestsAndSounds();
                        dialog.DialogBaseHeli(Dialog.DialogSequence.FinalMission, false);
                        missionDisplay.Enabled = missionDisplay.Visible = true;
                        missionDisplay.MissionDisplayStart("Hero", true, missionDisplayDelay, null);
                        Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                        Helicopter.seekState = Helicopter.SeekState.SeekCave;
                        inMissionState = InMissionState.CaveMission;

                        StaticGameVariables.CaveCollisionOn = true;
                        StaticGameVariables.HeliToCavePostSurviveKit = true;
                    }

                    // First cave-map frame after setup: spawns the child, six nests and a bear.
                    // The helicopter keeps SeekCave here rather than seeking actors.
                    if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap)
                    {
                        if (inMissionState == InMissionState.CaveMission)
                        {
                            //ADD ACTORS
                            actorManager.MakeInjuredChild(new Vector2(8700f, 3700f), true);

                            //ADD ENEMIES
                            actorManager.MakeEnemySpiderNest(new Vector2(2080f, 2180f), 10);
                            actorManager.MakeEnemyRoachNest(new Vector2(4690f, 2800f), 10);
                            actorManager.MakeEnemySpiderNest(new Vector2(6150f, 3340f), 10);
                            actorManager.MakeEnemyRoachNest(new Vector2(8250f, 3330f), 10);
                            actorManager.MakeEnemySpiderNest(new Vector2(8500f, 4100f), 10);
                            actorManager.MakeEnemyRoachNest(new Vector2(8700f, 4000f), 10);
                            actorManager.MakeRoamingBear(new Vector2(8200f, 3980f), 2f, 2.3f,
                                                    new Vector2(8200f, 3980f), true, -0.2f, 10000, 1f, 6);

                            numActorsInMission = 1;
                            inMissionState = InMissionState.On;
                            Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                            Helicopter.seekState = Helicopter.SeekState.SeekCave;
                        }
                    }

                    foreach (Actor actor in actorManager.actorList)
                    {
                        // Child pick-up and drop, as in the other child missions.
                        DropAndCarryChild(actor);
                    }

                    // The rescue run starts once the child is carried onto the main map. It
                    // repeats every frame until the helicopter enters its Rescue state, and
                    // BeginFinalMissionRescue runs its one-time part only once.
                    if (player.rescueState == Player.RescueState.CarryChild && StaticGameStates.mapState == StaticGameStates.MapState.MainMap 
                        && Helicopter.helicopterState != Helicopter.HelicopterState.Rescue)
                    {
                        BeginFinalMissionRescue();
                    }

                    // While the helicopter is rescuing, the basket touching a player who carries
                    // the child starts the final messages. Each actor is then passed to whichever
                    // end branch its flag selects.
                    if (Helicopter.helicopterState == Helicopter.HelicopterState.Rescue)
                    {
                        if (helicopter.basketRect.Intersects(Player.PlayerCollisionRect) && 
                                player.rescueState == Player.RescueState.CarryChild)
                        {
                            StartFinalMissionMessages();
                        }

                        foreach (Actor actor in actorManager.actorList)
                        {
                            if (endGameHappy)
                                EndGameHappy(actor);

                            if (endGameSad)
                                EndGameSad(actor);
                        }
                    }

                    // Reached through EndGameSad directly, or through the ankh path after
                    // EndGameHappy's rescue is counted (one rescue equals the one actor in this
                    // mission).
                    if (endMissionWithCinematic)
                        StaticGameStates.missionState = StaticGameStates.MissionState.EndGame;

                    // The child was lost or not brought out. The mission resets in place: the
                    // helicopter gets less aggressive chase values, enemies are gathered at the
                    // cave's outside position, and the state stays FinalMission, so setup runs
                    // again on the next frame.
                    if (endMissionWithOutCinematic && StaticGameStates.mapState == StaticGameStates.MapState.MainMap)
                    {
                        MissionResetandSave();

                        helicopter.heliSpeedMax = 6f;
                        helicopter.heliChaseDistance = 350f;
                        helicopter.maxSpotSpeed = 7f;
                        helicopter.spotChaseDistance = 500f;

                        foreach (Enemy enemy in actorManager.enemyList)
                        {
                            enemy.enemyPos = new Vector2(Terrain.caveOutsidePos.X, Terrain.caveOutsidePos.Y);
                            enemy.enemyChaseDistance = 600f;
                            // The later assignment is the one that holds, so the enemies end up
                            // with a chase distance of 350.
                            enemy.enemyChaseDistance = 350f;
                            enemy.maxEnemySpeed = 2f;
                            enemy.maxEnemySpeedReset = 2f;
                            enemy.enemyTurnSpeed = 0.1f;
                        }

                        StaticGameStates.missionState = StaticGameStates.MissionState.FinalMission;
                    }
                    break;
                // Starts the credits once: 7 seconds labelled Happy when endGameHappy is set,
                // otherwise 10 seconds labelled Sad.
                case StaticGameStates.MissionState.EndGame:
                    if (endGameHappy && !endGameCreditsOn)
                    {
                        gamePlayScreen.EndCredits(7f, "Happy");
                        endGameCreditsOn = true;
                    }                   
                    else if(!endGameCreditsOn)
                    {
                        gamePlayScreen.EndCredits(10f, "Sad");
                        endGameCreditsOn = true;
                    }

                    break;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws screen-space overlays in one deferred alpha-blended batch: the celebration ankh
        /// with its shadow, and the pulsing cave controls prompt.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend,
                                          SpriteSortMode.Deferred,
                                          SaveStateMode.None);

            if (StaticGameVariables.RescueCelebrate)
            {
                // The shadow drifts 2 pixels right and down per Draw call while the ankh grows.
                // After 60 draws it sits 120 pixels off, until AnkhReset zeroes the offset.
                celebShadowOffsetX += 2;
                celebShadowOffsetY += 2;

                // Both draws use the static HUD.HUDSheet, not the HUDSheet field loaded in
                // LoadContent. The shadow is black at the fading shadow alpha and the
                // faster-growing shadow scale. The same 256x116 cell and origin keep both centred
                // together.
                spriteBatch.Draw(HUD.HUDSheet, new Vector2(celebAnkhPos.X + celebShadowOffsetX, celebAnkhPos.Y + celebShadowOffsetY),
                     new Rectangle(1024, 0, 256, 116), new Color(0, 0, 0, celebAnkhAlphaShadow), 0,
                     ankhOrigin, celebAnkhScaleShadow, SpriteEffects.None, 0);

                spriteBatch.Draw(HUD.HUDSheet, celebAnkhPos, new Rectangle(1024, 0, 256, 116),
                     new Color(1f, 1f, 1f, celebAnkhAlpha), 0,
                     ankhOrigin, celebAnkhScale, SpriteEffects.None, 0);
            }

            // Draws only while the cave entrance mission is waiting for the player to try the
            // right stick.
            if (drawCaveControlsIcon)
            {
                float pulsate = 1;
                double time = gameTime.TotalGameTime.TotalSeconds;

                // sin(time × 6) repeats about every 1.05 seconds. (sin + 1) × 0.05 ranges over 0
                // to 0.1, so pulsate swings between 1.0 and 1.1.
                float pulsateSine = (float)System.Math.Sin(time * 6);
                pulsate += (pulsateSine + 1) * 0.05f;

                // A black copy offset by (1, 2) pixels acts as a drop shadow. Both copies of the
                // text are drawn at pulsate − 0.2, so they swing between 0.8 and 0.9.
                spriteBatch.DrawString(font, moveString,
                    new Vector2(moveStringPos.X + 1, moveStringPos.Y + 2),
                    new Color(0, 0, 0, 255), 0, moveOrigin, pulsate - 0.2f,
                    SpriteEffects.None, 0);

                spriteBatch.DrawString(font, moveString,
                    moveStringPos, new Color(1f, 1f, 1f, 1f), 0, moveOrigin,
                    pulsate - 0.2f, SpriteEffects.None, 0);

                // The thumbstick image is drawn larger, at pulsate + 0.2, a scale of 1.2 to 1.3,
                // growing upward from its bottom-centre origin.
                spriteBatch.Draw(ScreenManager.LeftThumbStick, leftThumbPos, null, new Color(255, 255, 255, 255),
                    0, leftThumbOrigin, pulsate + 0.2f, SpriteEffects.None, 0);
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Marks all twelve missions complete so that each mission case skips itself. It is called
        /// when the player qualifies for the final mission.
        /// </summary>
        private void CompleteAllMissions()
        {
            StaticGameVariables.FatherAndSonComplete = true;
            StaticGameVariables.CaveEntranceComplete = true;
            StaticGameVariables.InjuredChildComplete = true;
            StaticGameVariables.CaveDeeperStillComplete = true;
            StaticGameVariables.MotherAndScoutsComplete = true;
            StaticGameVariables.InjuredManComplete = true;
            StaticGameVariables.GroupSaveComplete = true;
            StaticGameVariables.CaveDeepEchoesComplete = true;
            StaticGameVariables.SpreadOutComplete = true;
            StaticGameVariables.MultipleInjuriesComplete = true;
            StaticGameVariables.SingleManComplete = true;
            StaticGameVariables.CaveThroughDarknessComplete = true;
        }

        /// <summary>
        /// Makes the player carry the child. The actor is hidden and snapped to the player's
        /// position. The pick-up sound plays once per pick-up, and in the cave the burning flare
        /// cue is stopped and disposed so it can be recreated on drop.
        /// </summary>
        private void PlayerInjuredChildCollision(Actor actor)
        {
            player.rescueState = Player.RescueState.CarryChild;
            actor.actorPos = Player.PlayerPos;
            actor.drawActor = false;

            if (playRescueInjured)
            {
                audioManager.PlaySound("RescueInjured");
                playRescueInjured = false;
            }

            if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap && player.FlareBurnCue != null)
            {
                player.FlareBurnCue.Stop(AudioStopOptions.Immediate);
                player.FlareBurnCue.Dispose();
                player.FlareBurnCue = null;
            }
        }

        /// <summary>
        /// The adult version of the pick-up, identical except that rescueState becomes CarryAdult.
        /// </summary>
        private void PlayerInjuredAdultCollision(Actor actor)
        {
            player.rescueState = Player.RescueState.CarryAdult;
            actor.actorPos = Player.PlayerPos;
            actor.drawActor = false;

            if (playRescueInjured)
            {
                audioManager.PlaySound("RescueInjured");
                playRescueInjured = false;
            }

            if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap && player.FlareBurnCue != null)
            {
                player.FlareBurnCue.Stop(AudioStopOptions.Immediate);
                player.FlareBurnCue.Dispose();
                player.FlareBurnCue = null;
            }
        }

        /// <summary>
        /// Prepares the final run to the helicopter. Every call sets cave collision off and maximal
        /// helicopter speed and chase values. The first call also shows a 5-second message, stops
        /// the acid rain, sends the helicopter to the final rescue, and moves all enemies 400 units
        /// right of the cave's outside position to chase.
        /// </summary>
        private void BeginFinalMissionRescue()
        {
            StaticGameVariables.CaveCollisionOn = false;
            helicopter.heliSpeedMax = 8f;
            helicopter.heliChaseDistance = 10000f;
            helicopter.maxSpotSpeed = 10f;
            helicopter.spotChaseDistance = 10000f;

            if (gameMessageOn == false)
            {
                gameMessage.GameMessageStart(GameMessage.MessageChoice.FinalMissionRunForit, true, 5f);
                gameMessageOn = true;
                acidRain.Enabled = acidRain.Visible = false;
                Helicopter.caughtPattern = Helicopter.CaughtPattern.None;
                Helicopter.seekState = Helicopter.SeekState.SeekFinalRescue;

                float turnSpeedChange = 0f;
                // turnSpeedChange is 0 for the first enemy and 0.05 for every later one. The first
                // enemy turns at 0.1 and all others at 0.05.
                foreach (Enemy enemy in actorManager.enemyList)
                {
                    enemy.enemyPos = new Vector2(Terrain.caveOutsidePos.X + 400f, Terrain.caveOutsidePos.Y);
                    enemy.enemyChaseDistance = 10000f;
                    enemy.maxEnemySpeed = 2f;
                    enemy.maxEnemySpeedReset = 2f;
                    enemy.enemyTurnSpeed = 0.1f - turnSpeedChange;
                    turnSpeedChange = 0.05f;
                }
            }
        }

        /// <summary>
        /// Runs every frame the basket touches the carrying player. It fades the helicopter sound.
        /// The first call pauses the main map components, shows the 15-second rescue message and
        /// pauses each enemy's bear chase sound. Once that message has closed, the decision dialog
        /// opens once.
        /// </summary>
        private void StartFinalMissionMessages()
        {
            Helicopter.heliSndFadeOut = true;

            if (finalGameMessageOn == false)
            {
                gamePlayScreen.PauseGameComponentsOnOffMainMap(false);
                gameMessage.GameMessageStart(GameMessage.MessageChoice.FinalMissionRescue, true, 15f);
                finalGameMessageOn = true;

                foreach (Enemy enemy in actorManager.enemyList)
                    enemy.bearChaseSndInstance.Pause();
            }

            if (GameplayScreen.GameMessageOn == false && decisionOn == false)
            {
                dialog.DialogBaseHeli(Dialog.DialogSequence.Decision, false);
                decisionOn = true;
            }
        }

        /// <summary>
        /// Happy ending, called every frame for each actor while the helicopter rescues. It resumes
        /// the game once, pins the actor visibly to the basket centre, and on the first call counts
        /// a rescue, starts the ankh celebration and flags the actor for removal.
        /// </summary>
        private void EndGameHappy(Actor actor)
        {
            UnPauseThisGame();

            player.rescueState = Player.RescueState.Rescue;
            actor.actorState = Actor.ActorState.Rescue;

            //CALL RESCUE CELEBRATION
            actor.actorPos = new Vector2(helicopter.basketRect.Center.X, helicopter.basketRect.Center.Y);
            actor.drawActor = true;

            // Counting the rescue here makes NumOfRescuesPerMission equal 1, which equals this
            // mission's actor count, so the celebration then sets endMissionWithCinematic.
            if (isCollidingBasket == false)
            {
                isCollidingBasket = true;
                StaticGameVariables.NumOfRescuesTotal++;
                StaticGameVariables.NumOfRescuesPerMission++;
                StaticGameVariables.RescueCelebrate = true;
                actor.removeRescuedActor = true;
            }

            // Keeps the player's health at 20 or more during the ending.
            if (Player.PlayerHealth < 20f)
                Player.PlayerHealth = 20f;
        }

        /// <summary>
        /// Sad ending, called every frame for each actor during the helicopter rescue. The first
        /// call drops the actor within 50 units of where it was, at a random angle, and ends the
        /// mission directly.
        /// </summary>
        private void EndGameSad(Actor actor)
        {
            UnPauseThisGame();

            if (isCollidingBasket == false)
            {
                actor.actorPos.X += Engine.RandomBetween(-50f, 50f);
                actor.actorPos.Y += Engine.RandomBetween(-50f, 50f);
                actor.actorDegrees = Engine.RandomBetween(-180f, 180f);
                actor.ActorCollisionRect = new Rectangle((int)actor.actorPos.X - 15,
                              (int)actor.actorPos.Y - 45, 30, 90);
                player.rescueState = Player.RescueState.Rescue;
                actor.drawActor = true;

                isCollidingBasket = true;
                endMissionWithCinematic = true;
            }

            // Every call holds the player at the basket centre, drawn at order 26. It also clears
            // the non-cinematic flag and keeps the actor from being removed as dead, so the ending
            // cannot turn into a restart.
            Player.PlayerPos = new Vector2(helicopter.basketRect.Center.X, helicopter.basketRect.Center.Y);
            player.DrawOrder = 26;
            endMissionWithOutCinematic = false;
            actor.removeDeadActor = false;

            // Keeps the actor's health at 8 or more during the ending.
            if (actor.ActorHealth < 8f)
                actor.ActorHealth = 8f;
        }

        /// <summary>
        /// Per-frame handling of an injured child: freezing it where it cannot walk, dropping it
        /// near the player, picking it up, and pinning it to the basket once rescued. Only living
        /// actors of type InjuredChild are touched.
        /// </summary>
        private void DropAndCarryChild(Actor actor)
        {
            if (actor.actorType == "InjuredChild" && actor.actorState != Actor.ActorState.Death)
            {

                // Inside the cave, or once sheltered, the child's speed and its reset value are
                // set to 0 so it stays where it is.
                if (actor.InCave)
                {
                    actor.maxActorSpeed = 0f;
                    actor.slowedSpeed = 0f;
                    actor.maxActorSpeedReset = 0f;
                }
                else if (actor.actorState == Actor.ActorState.FoundShelter)
                {
                    actor.maxActorSpeed = 0f;
                    actor.slowedSpeed = 0f;
                    actor.maxActorSpeedReset = 0f;
                }

                // The player has just dropped the child. It is placed on a random diagonal side of
                // the player, made visible again, and given a fresh collision box. The player goes
                // back to the Rescue state, which frees them to pick up again.
                if (player.rescueState == Player.RescueState.DroppedChild)
                {
                    if (player.animationState == Player.AnimationState.Death)
                    {
                        // When the player is dying, the child lands farther away. For example,
                        // with the player at (1000, 1000), side 0 and a random value of 5, it
                        // lands at (1056, 1119); side 1 gives (944, 881).
                        int whichSide = Engine.Random.Next(2);

                        switch (whichSide)
                        {
                            case 0:
                                actor.actorPos.X = Player.PlayerPos.X + Engine.RandomBetween(0f, 10f) + 51f;
                                actor.actorPos.Y = Player.PlayerPos.Y + Engine.RandomBetween(0f, 10f) + 114f;
                                break;
                            case 1:
                                actor.actorPos.X = Player.PlayerPos.X - Engine.RandomBetween(0f, 10f) - 51f;
                                actor.actorPos.Y = Player.PlayerPos.Y - Engine.RandomBetween(0f, 10f) - 114f;
                                break;
                        }
                    }
                    else
                    {
                        // On an ordinary drop, each axis is offset by 30 to 60 units, down-right
                        // for side 0 and up-left for side 1.
                        int whichSide = Engine.Random.Next(2);

                        switch (whichSide)
                        {
                            case 0:
                                actor.actorPos.X = Player.PlayerPos.X + Engine.RandomBetween(30f, 60f);
                                actor.actorPos.Y = Player.PlayerPos.Y + Engine.RandomBetween(30f, 60f);
                                break;
                            case 1:
                                actor.actorPos.X = Player.PlayerPos.X - Engine.RandomBetween(30f, 60f);
                                actor.actorPos.Y = Player.PlayerPos.Y - Engine.RandomBetween(30f, 60f);
                                break;
                        }
                    }

                    actor.actorDegrees = Engine.RandomBetween(-180f, 180f);
                    // The collision box is 30x65 with its top-left corner 15 units up and left of
                    // the position. Pick-up tests against this box.
                    actor.ActorCollisionRect = new Rectangle((int)actor.actorPos.X - 15,
                                  (int)actor.actorPos.Y - 15, 30, 65);
                    player.rescueState = Player.RescueState.Rescue;
                    actor.drawActor = true;

                    // In the cave, the flare's burn cue is restarted if the pick-up had stopped
                    // it.
                    if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap && player.FlareBurnCue == null)
                    {
                        player.FlareBurnCue = audioManager.GetCue("FlareBurn");
                        player.FlareBurnCue.Play();
                    }
                }
                // Pick-up requires overlap, hands not full with an adult, and the child on the
                // same map layer as the player: a main-map child only on the main map, a cave
                // child only in the cave.
                if (Player.PlayerCollisionRect.Intersects(actor.ActorCollisionRect) &&
                    player.rescueState != Player.RescueState.CarryAdult)
                {
                    if (StaticGameStates.mapState == StaticGameStates.MapState.MainMap && !actor.InCave)
                    {
                        PlayerInjuredChildCollision(actor);
                    }
                    else if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap && actor.InCave)
                    {
                        PlayerInjuredChildCollision(actor);
                    }
                }
                // Re-arms the pick-up sound whenever the player is not carrying anyone.
                if (player.rescueState == Player.RescueState.Rescue)
                    playRescueInjured = true;

                // Once the child is rescued, it is kept visible at its basket's centre and the
                // player is freed.
                if (actor.actorState == Actor.ActorState.Rescue)
                {
                    player.rescueState = Player.RescueState.Rescue;
                    actor.actorPos = new Vector2(actor.basketRect.Center.X, actor.basketRect.Center.Y);
                    actor.drawActor = true;
                }
            }
        }

        /// <summary>
        /// The adult version of DropAndCarryChild, for living actors of type InjuredMan. The drop
        /// placement is the same. The adult's speed depends on whether the player is dying, and
        /// there is no cave freeze.
        /// </summary>
        private void DropAndCarryAdult(Actor actor)
        {
            if (actor.actorType == "InjuredMan" && actor.actorState != Actor.ActorState.Death)
            {
                if (player.rescueState == Player.RescueState.DroppedAdult)
                {
                    if (player.animationState == Player.AnimationState.Death)
                    {
                        int whichSide = Engine.Random.Next(2);

                        switch (whichSide)
                        {
                            case 0:
                                actor.actorPos.X = Player.PlayerPos.X + Engine.RandomBetween(0f, 10f) + 51f;
                                actor.actorPos.Y = Player.PlayerPos.Y + Engine.RandomBetween(0f, 10f) + 114f;
                                break;
                            case 1:
                                actor.actorPos.X = Player.PlayerPos.X - Engine.RandomBetween(0f, 10f) - 51f;
                                actor.actorPos.Y = Player.PlayerPos.Y - Engine.RandomBetween(0f, 10f) - 114f;
                                break;
                        }
                    }
                    else
                    {
                        int whichSide = Engine.Random.Next(2);

                        switch (whichSide)
                        {
                            case 0:
                                actor.actorPos.X = Player.PlayerPos.X + Engine.RandomBetween(30f, 60f);
                                actor.actorPos.Y = Player.PlayerPos.Y + Engine.RandomBetween(30f, 60f);
                                break;
                            case 1:
                                actor.actorPos.X = Player.PlayerPos.X - Engine.RandomBetween(30f, 60f);
                                actor.actorPos.Y = Player.PlayerPos.Y - Engine.RandomBetween(30f, 60f);
                                break;
                        }
                    }

                    actor.actorDegrees = Engine.RandomBetween(-180f, 180f);
                    // The adult's collision box is taller: 30x90, with its top-left corner 15 left
                    // and 45 up from the position.
                    actor.ActorCollisionRect = new Rectangle((int)actor.actorPos.X - 15,
                                       (int)actor.actorPos.Y - 45, 30, 90);
                    player.rescueState = Player.RescueState.Rescue;
                    actor.drawActor = true;

                    if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap && player.FlareBurnCue == null)
                    {
                        player.FlareBurnCue = audioManager.GetCue("FlareBurn");
                        player.FlareBurnCue.Play();
                    }
                }

                // The adult stands still while the player's death animation plays and moves at
                // speed 2 otherwise. Pick-up is only possible in the second case.
                if (player.animationState == Player.AnimationState.Death)
                    actor.maxActorSpeed = 0f;
                else
                {
                    actor.maxActorSpeed = 2f;

                    if (Player.PlayerCollisionRect.Intersects(actor.ActorCollisionRect) &&
                        player.rescueState != Player.RescueState.CarryChild)
                    {
                        if (StaticGameStates.mapState == StaticGameStates.MapState.MainMap && !actor.InCave)
                        {
                            PlayerInjuredAdultCollision(actor);
                        }
                        else if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap && actor.InCave)
                        {
                            PlayerInjuredAdultCollision(actor);
                        }
                    }
                }

                if (player.rescueState == Player.RescueState.Rescue)
                    playRescueInjured = true;

                if (actor.actorState == Actor.ActorState.Rescue)
                {
                    player.rescueState = Player.RescueState.Rescue;
                    actor.actorPos = new Vector2(actor.basketRect.Center.X, actor.basketRect.Center.Y);
                    actor.drawActor = true;
                }
            }
        }

        /// <summary>
        /// Clears per-mission state so the current or next case starts over with its setup step:
        /// ChangeMission, zero kill and rescue counts, no ankhs played, both ending flags off, and
        /// the one-shot message guard off. It then saves, or in trial mode shows a message saying
        /// saving is disabled.
        /// </summary>
        private void MissionResetandSave()
        {
            inMissionState = InMissionState.ChangeMission;
            StaticGameVariables.NumOfActorsKilled = 0;
            StaticGameVariables.NumOfRescuesPerMission = 0;
            ankhCounter = 0;
            endMissionWithCinematic = false;
            endMissionWithOutCinematic = false;

            gameMessageOn = false;

            //SAVE GAME HERE
            if (Engine.SaveDevice != null)
            {
                // Guide.IsTrialMode is true when the game runs as a trial. In that case nothing is
                // written and only the 6-second notice shows.
                if (Guide.IsTrialMode)
                {
                    saveGameMessage.Enabled = saveGameMessage.Visible = true;
                    saveGameMessage.GameMessageStart(GameMessage.MessageChoice.GameSaveDisabled, true, 6f);
                }
                else
                {
                    // Writes to Engine.FileName through Engine.SaveGameSerialize, then shows a
                    // 4-second confirmation on the separate save message.
                    Engine.SaveDevice.Save(Engine.FileName, Engine.SaveGameSerialize);
                    saveGameMessage.Enabled = saveGameMessage.Visible = true;
                    saveGameMessage.GameMessageStart(GameMessage.MessageChoice.GameSaved, true, 4f);  
                }
            }
        }

        /// <summary>
        /// Runs after each mission ends, once the whole cycle has been played. With all six
        /// treasures and at least 20 total rescues, it shows a 15-second message, marks every
        /// mission complete, resets and saves again, and jumps to FinalMission.
        /// </summary>
        private void ChecksForFinalMission()
        {
            if(StaticGameVariables.AllMissionsPlayedOnce)
            {
                if (StaticGameVariables.TreasureHandShake && StaticGameVariables.TreasureInjuredChild &&
                    StaticGameVariables.TreasureHeart && StaticGameVariables.TreasureGroupSave &&
                    StaticGameVariables.TreasureMedical && StaticGameVariables.TreasureThroughDarkness &&
                    StaticGameVariables.NumOfRescuesTotal >= 20)
                {
                    gameMessage.GameMessageStart(GameMessage.MessageChoice.FinalMissionAchievedMessage, true, 15f);
                    CompleteAllMissions();
                    MissionResetandSave();
                    StaticGameStates.missionState = StaticGameStates.MissionState.FinalMission;
                }
                else if (StaticGameStates.missionState == StaticGameStates.MissionState.CaveThroughDarkness)
                {
                    // Not eligible at the end of the last mission: a 20-second message explains
                    // why, and the cycle restarts at FatherAndSon.
                    gameMessage.GameMessageStart(GameMessage.MessageChoice.FinalMissionDeniedMessage, true, 20f);
                    StaticGameStates.missionState = StaticGameStates.MissionState.FatherAndSon;
                }
            }
        }

        /// <summary>
        /// One frame of ankh growth, each value clamped to its range. Alpha drops 0.005 per frame,
        /// so after the 154 growth frames it is about 0.23. The shadow alpha reaches 0 after 120
        /// frames. The shadow grows 0.08 per frame, up to 12, against the ankh's 10.
        /// </summary>
        private void AnkhUp()
        {
            celebAnkhAlpha -= 0.005f;
            celebAnkhAlpha = MathHelper.Clamp(celebAnkhAlpha, 0f, 1f);

            celebAnkhAlphaShadow -= 0.005f;
            celebAnkhAlphaShadow = MathHelper.Clamp(celebAnkhAlphaShadow, 0f, .6f);

            celebAnkhScale += 0.065f;
            celebAnkhScale = MathHelper.Clamp(celebAnkhScale, 0f, celebAnkhScaleMax);

            celebAnkhScaleShadow += 0.08f;
            celebAnkhScaleShadow = MathHelper.Clamp(celebAnkhScaleShadow, 0f, celebAnkhScaleMax + 2);
        }

        /// <summary>
        /// Restores the starting look for the next ankh: full alpha, 0.6 shadow alpha, zero scales
        /// and no shadow offset.
        /// </summary>
        private void AnkhReset()
        {
            celebAnkhAlpha = 1;
            celebAnkhAlphaShadow = .6f;
            celebAnkhScale = 0;
            celebAnkhScaleShadow = 0;
            celebShadowOffsetX = 0;
            celebShadowOffsetY = 0;
        }

        /// <summary>
        /// Resumes the main map components the first time an ending runs. The unPauseGame latch
        /// keeps later calls from repeating it.
        /// </summary>
        private void UnPauseThisGame()
        {
            if (unPauseGame == false)
            {
                gamePlayScreen.PauseGameComponentsOnOffMainMap(true);
                unPauseGame = true;
            }
        }

        /// <summary>
        /// Emits ankh particles at the given screen position. Update calls it once for each frame
        /// an ankh grows.
        /// </summary>
        public void UpdateRescueAnkhParticles(Vector2 rescueCelPos)
        {
            ankhParticles.AddParticles(rescueCelPos);
        }
    }
}
