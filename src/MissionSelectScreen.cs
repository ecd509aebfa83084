/*
 * Shows a vertical menu of missions plus Back. Once a mission is chosen, it reloads the saved
 * game, clears that mission's completion flag and starts a gameplay screen. The constructor builds
 * the entries and binds each one to a handler. That handler records the choice in the static
 * selectMissionEnum, then calls SelectMissionOn360, which checks trial mode, finished credits and
 * the save file before anything loads. HandleInput moves selectedEntry and fires the highlighted
 * entry, and Draw renders the title and entries centred with a pulsing highlight. LoadContent
 * hides the rescue still shots and OnCancel shows them again, so those two steps must stay paired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml.Serialization;

namespace AcidRain
{
    class MissionSelectScreen : MenuScreen
    {
        #region Fields

        ContentManager content;
        /// <summary>
        /// Fetched from the game services in LoadContent and used for the scroll and select sounds
        /// in HandleInput.
        /// </summary>
        AudioManager audioManager;
        
        /// <summary>
        /// The menu handlers only ever set the thirteen values from FatherAndSon to FinalMission,
        /// so Prelude, StartUp and EndGame are never chosen from this screen.
        /// </summary>
        public enum SelectMissionEnum
        {
            Prelude,
            StartUp,
            FatherAndSon,
            CaveEntrance,
            InjuredChild,
            CaveDeeperStill,
            MotherAndScouts,
            InjuredMan,
            GroupSave,
            SpreadOut,
            MultipleInjuries,
            CaveDeepEchoes,
            SingleMan,
            CaveThroughDarkness,
            FinalMission,
            EndGame
        };

        /// <summary>
        /// Holds the mission last picked here. Because it is static, the value outlives this screen
        /// after it exits and loads gameplay.
        /// </summary>
        public static SelectMissionEnum selectMissionEnum;
        /// <summary>
        /// SelectMissionOn360 sets this just before loading gameplay, and only OnCancel clears it.
        /// </summary>
        public static bool SelectMissionOption = false;

        #region From SplashScreenManager
        // The position of the menu text on the screen.
        /// <summary>
        /// The start position of the menu text
        /// </summary>
        private Vector2 position;

        // The text we will render.
        private string Title;
        

        // Animation timer for the "slide in" effect.
        private float transitionOffset;

        /// <summary>
        /// These drawing resources are copied from ScreenManager in LoadContent, and Draw depends
        /// on them, so Draw must not run before LoadContent.
        /// </summary>
        SpriteBatch spriteBatch;
        SpriteFont menuFont;
        SpriteFont titleFont;
        Viewport viewport;
        Vector2 viewportSize;
        /// <summary>
        /// Per-draw scratch values: Draw overwrites color, scale, time, pulsate, origin and size
        /// for the title and then for each entry, so they carry nothing between frames.
        /// </summary>
        Color color;
        float menuEntriesScale;
        double time;
        float pulsate;
        Vector2 origin;
        Vector2 size;

        /// <summary>
        /// Once LoadContent runs, this covers the whole viewport; Draw takes the title's vertical
        /// start from its Y, which is zero.
        /// </summary>
        Rectangle titleArea = new Rectangle();

        // Keep track of the selected menu entry
        int selectedEntry = 0;
        #endregion

        /// <summary>
        /// Entries in display order; selectedEntry indexes this list. The order need not match the
        /// enum, because each entry's handler names its mission directly.
        /// </summary>
        List<MenuEntry> menuEntries = new List<MenuEntry>();

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public MissionSelectScreen()
            : base("Acid Rain", " ")
        {
            // Draw centres this text above the entries; it is separate from the strings passed to
            // the base constructor.
            Title = "Select any mission";

            // Create our menu entries.
            MenuEntry fatherAndSonMenuEntry = new MenuEntry("FatherAndSon");
            // These captions are what Draw shows. The DeeperStill, DeepEchoes and ThroughDarkness
            // entries have handlers that map to the Cave-prefixed enum values.
            MenuEntry caveEntranceMenuEntry = new MenuEntry("CaveEntrance");
            MenuEntry injuredChildMenuEntry = new MenuEntry("InjuredChild");
            MenuEntry deeperStillMenuEntry = new MenuEntry("DeeperStill");
            MenuEntry motherAndScoutsMenuEntry = new MenuEntry("MotherAndScouts");
            MenuEntry injuredManMenuEntry = new MenuEntry("InjuredMan");
            MenuEntry groupSaveMenuEntry = new MenuEntry("GroupSave");
            MenuEntry deepEchoesMenuEntry = new MenuEntry("DeepEchoes");
            MenuEntry spreadOutMenuEntry = new MenuEntry("SpreadOut");
            MenuEntry multipleInjuriesMenuEntry = new MenuEntry("MultipleInjuries");
            MenuEntry singleManMenuEntry = new MenuEntry("SingleMan");
            MenuEntry throughDarknessMenuEntry = new MenuEntry("ThroughDarkness");
            MenuEntry finalMissionMenuEntry = new MenuEntry("FinalMission Hero");
            MenuEntry backMenuEntry = new MenuEntry("Back");

            /// Hook up menu event handlers
            fatherAndSonMenuEntry.Selected += FatherAndSonMenuEntrySelected;
            // Each mission entry has its own handler, so the mission is fixed by which entry
            // fires, not by its position in the list.
            caveEntranceMenuEntry.Selected += CaveEntranceMenuEntrySelected;
            injuredChildMenuEntry.Selected += InjuredChildMenuEntrySelected;
            deeperStillMenuEntry.Selected += DeeperStillMenuEntrySelected;
            motherAndScoutsMenuEntry.Selected += MotherAndScoutsMenuEntrySelected;
            injuredManMenuEntry.Selected += InjuredManMenuEntrySelected;
            groupSaveMenuEntry.Selected += GroupSaveMenuEntrySelected;
            deepEchoesMenuEntry.Selected += DeepEchoesMenuEntrySelected;
            spreadOutMenuEntry.Selected += SpreadOutMenuEntrySelected;
            multipleInjuriesMenuEntry.Selected += MultipleInjuriesMenuEntrySelected;
            singleManMenuEntry.Selected += SingleManMenuEntrySelected;
            throughDarknessMenuEntry.Selected += ThroughDarknessMenuEntrySelected;
            finalMissionMenuEntry.Selected += FinalMissionHeroMenuEntrySelected;

            // When the back entry is selected, fire the same event
            // that happens when the user presses the back button
            backMenuEntry.Selected += OnCancel;
            // The add order is the on-screen order and the range HandleInput wraps over; with Back
            // added last there are 14 entries, indexes 0 to 13.
            menuEntries.Add(fatherAndSonMenuEntry);
            menuEntries.Add(caveEntranceMenuEntry);
            menuEntries.Add(injuredChildMenuEntry);
            menuEntries.Add(deeperStillMenuEntry);
            menuEntries.Add(motherAndScoutsMenuEntry);
            menuEntries.Add(injuredManMenuEntry);
            menuEntries.Add(groupSaveMenuEntry);
            menuEntries.Add(deepEchoesMenuEntry);
            menuEntries.Add(spreadOutMenuEntry);
            menuEntries.Add(multipleInjuriesMenuEntry);
            menuEntries.Add(singleManMenuEntry);
            menuEntries.Add(throughDarknessMenuEntry);
            menuEntries.Add(finalMissionMenuEntry);
            menuEntries.Add(backMenuEntry);
        }

        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public override void LoadContent()
        {
            // The ContentManager is created only when none exists yet, so loading the screen again
            // reuses it.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            // HandleInput plays sounds through this, so an AudioManager service must already be
            // registered with the game.
            audioManager = (AudioManager)ScreenManager.Game.Services.GetService(typeof(AudioManager));

            titleArea = new Rectangle(0, 0, ScreenManager.Game.GraphicsDevice.Viewport.Width, ScreenManager.Game.GraphicsDevice.Viewport.Height);
            spriteBatch = ScreenManager.SpriteBatch;
            menuFont = ScreenManager.MenuFont;
            titleFont = ScreenManager.TitleFont;     
            // viewportSize feeds the horizontal centring of every line in Draw.
            viewport = ScreenManager.GraphicsDevice.Viewport;
            viewportSize = new Vector2(viewport.Width, viewport.Height);
            // Hides the rescue still shots while this menu is up; OnCancel turns them back on.
            ScreenManager.rescueStillShots.Enabled = ScreenManager.rescueStillShots.Visible = false;

            base.LoadContent();
        }
        #endregion

        #region Handle Input
        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input.IsMenuUp(ControllingPlayer))
            {
                // Moving up from the first entry wraps to the last: with 14 entries, 0 becomes -1
                // and is then reset to 13.
                selectedEntry--;
                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;

                audioManager.PlaySound("MenuScroll");
            }
            if (input.IsMenuDown(ControllingPlayer))
            {
                // Moving down from the last entry wraps to the first: 13 becomes 14, which is not
                // below the count of 14, so it resets to 0.
                selectedEntry++;
                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;

                audioManager.PlaySound("MenuScroll");
            }

            // Filled by the select or cancel check with the pad that pressed the button; handlers
            // pass it on to the loading screen.
            PlayerIndex playerIndex;

            if(input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                audioManager.PlaySound("SelectA");
                // The return skips the cancel check for the rest of this frame once an entry has
                // fired.
                OnSelectEntry(selectedEntry, playerIndex);
                return;
            }
            // Cancel runs the same OnCancel that the Back entry is wired to.
            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
            }
        }
        #endregion

        /// <summary>
        /// Clears the completion flag that matches selectMissionEnum. FinalMission, and the enum
        /// values without a menu entry, match no case and change nothing.
        /// </summary>
        private void MissionSelectSettings()
        {
            // The chosen mission is played even when the loaded save has it complete (MissionManager skips complete missions).
            switch (selectMissionEnum)
            {
                case SelectMissionEnum.FatherAndSon: StaticGameVariables.FatherAndSonComplete = false; break;
                case SelectMissionEnum.CaveEntrance: StaticGameVariables.CaveEntranceComplete = false; break;
                case SelectMissionEnum.InjuredChild: StaticGameVariables.InjuredChildComplete = false; break;
                case SelectMissionEnum.CaveDeeperStill: StaticGameVariables.CaveDeeperStillComplete = false; break;
                case SelectMissionEnum.MotherAndScouts: StaticGameVariables.MotherAndScoutsComplete = false; break;
                case SelectMissionEnum.InjuredMan: StaticGameVariables.InjuredManComplete = false; break;
                case SelectMissionEnum.GroupSave: StaticGameVariables.GroupSaveComplete = false; break;
                case SelectMissionEnum.SpreadOut: StaticGameVariables.SpreadOutComplete = false; break;
                case SelectMissionEnum.MultipleInjuries: StaticGameVariables.MultipleInjuriesComplete = false; break;
                case SelectMissionEnum.CaveDeepEchoes: StaticGameVariables.CaveDeepEchoesComplete = false; break;
                case SelectMissionEnum.SingleMan: StaticGameVariables.SingleManComplete = false; break;
                case SelectMissionEnum.CaveThroughDarkness: StaticGameVariables.CaveThroughDarknessComplete = false; break;
            }
        }

        void SelectMission(object sender, PlayerIndexEventArgs e)
        {
            if (Engine.SaveDevice != null)
            {
                if (Engine.SaveDevice.FileExists(Engine.FileName))
                {
                    Engine.SaveDevice.Load(Engine.FileName, Engine.LoadGameSerialize);
                    
                    if (StaticGameVariables.NumOfFlares < 5)
                    {
                        StaticGameVariables.NumOfFlares = 5;
                    }

                    MissionSelectSettings();
                    MissionSelectScreen.SelectMissionOption = true;
                    LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                                       new GameplayScreen());
                }
            }

        }

        void SelectMissionOnPC(object sender, PlayerIndexEventArgs e)
        {
            if (Engine.SaveDevice != null)
            {
                if (Engine.SaveDevice.FileExists(Engine.FileName))
                {
                    Engine.SaveDevice.Load(Engine.FileName, Engine.LoadGameSerialize);

                    if (StaticGameVariables.NumOfFlares < 5)
                    {
                        StaticGameVariables.NumOfFlares = 5;
                    }

                    MissionSelectSettings();
                    MissionSelectScreen.SelectMissionOption = true;
                    LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                                       new GameplayScreen());
                }
            }
        }

        /// <summary>
        /// Every mission entry goes through here. In trial mode it shows the unlock prompt, if the
        /// credits have not rolled it shows FinishGameMessage, and if there is no save device or no
        /// save file it shows MustHaveSavedGameMessage. Only when the credits have rolled and the
        /// save file exists does it load the save and start the mission.
        /// </summary>
        void SelectMissionOn360(SelectMissionEnum thisEnum, object sender, PlayerIndexEventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                TrialModeMessage();
                return;
            }

            // EndCreditsRolled is read from the state already in memory, before any save is loaded
            // here.
            if (StaticGameVariables.EndCreditsRolled)
            {
                if (Engine.SaveDevice != null) 
                {
                    if (Engine.SaveDevice.FileExists(Engine.FileName))
                    {
                        // The load comes first so the saved state is in StaticGameVariables before
                        // the flare floor and the completion reset are applied on top of it.
                        Engine.SaveDevice.Load(Engine.FileName, Engine.LoadGameSerialize);

                        // Raises flares to at least five: a save holding 2 starts with 5, while
                        // one holding 7 keeps 7.
                        if (StaticGameVariables.NumOfFlares < 5)
                        {
                            StaticGameVariables.NumOfFlares = 5;
                        }

                        MissionSelectSettings();
                        MissionSelectScreen.SelectMissionOption = true;
                        LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                                           new GameplayScreen());
                        return;
                    }
                    else
                    {
                        // A save device without the save file gets the same message as having no
                        // device at all.
                        MustHaveSavedGameMessage();
                        return;
                    }

                }
                else
                {
                    MustHaveSavedGameMessage();
                    return;
                }
            }
            else
            {
                // Mission select only opens after EndCreditsRolled has been set.
                FinishGameMessage();
            }
        }

        /// <summary>
        /// Event handler for when the fatherAndSonMenuEntry is selected.
        /// </summary>
        void FatherAndSonMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Each handler stores its mission in the static field before calling
            // SelectMissionOn360, because MissionSelectSettings reads selectMissionEnum rather
            // than the passed argument.
            selectMissionEnum = SelectMissionEnum.FatherAndSon;
            SelectMissionOn360(selectMissionEnum, sender, e);
        }


        /// <summary>
        /// Event handler for when the caveEntranceMenuEntry is selected.
        /// </summary>
        void CaveEntranceMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            selectMissionEnum = SelectMissionEnum.CaveEntrance;
            SelectMissionOn360(selectMissionEnum, sender, e);
        }


        /// <summary>
        /// Event handler for when the injuredChildMenuEntry is selected.
        /// </summary>
        void InjuredChildMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            selectMissionEnum = SelectMissionEnum.InjuredChild;
            SelectMissionOn360(selectMissionEnum, sender, e);
         
        }


        /// <summary>
        /// Event handler for when the deeperStillMenuEntry is selected.
        /// </summary>
        void DeeperStillMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The DeeperStill entry selects CaveDeeperStill.
            selectMissionEnum = SelectMissionEnum.CaveDeeperStill;
            SelectMissionOn360(selectMissionEnum, sender, e);
        }


        /// <summary>
        /// Event handler for when the motherAndScoutsMenuEntry is selected.
        /// </summary>
        void MotherAndScoutsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            selectMissionEnum = SelectMissionEnum.MotherAndScouts;
            SelectMissionOn360(selectMissionEnum, sender, e);
        }


        /// <summary>
        /// Event handler for when the injuredManMenuEntry is selected.
        /// </summary>
        void InjuredManMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            selectMissionEnum = SelectMissionEnum.InjuredMan;
            SelectMissionOn360(selectMissionEnum, sender, e);
        }


        /// <summary>
        /// Event handler for when the groupSaveMenuEntry is selected.
        /// </summary>
        void GroupSaveMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            selectMissionEnum = SelectMissionEnum.GroupSave;
            SelectMissionOn360(selectMissionEnum, sender, e);
        }


        /// <summary>
        /// Event handler for when the deepEchoesMenuEntry is selected.
        /// </summary>
        void DeepEchoesMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The DeepEchoes entry selects CaveDeepEchoes.
            selectMissionEnum = SelectMissionEnum.CaveDeepEchoes;
            SelectMissionOn360(selectMissionEnum, sender, e);
        }


        /// <summary>
        /// Event handler for when the spreadOutMenuEntry is selected.
        /// </summary>
        void SpreadOutMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            selectMissionEnum = SelectMissionEnum.SpreadOut;
            SelectMissionOn360(selectMissionEnum, sender, e);
        }


        /// <summary>
        /// Event handler for when the multipleInjuriesMenuEntry is selected.
        /// </summary>
        void MultipleInjuriesMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            selectMissionEnum = SelectMissionEnum.MultipleInjuries;
            SelectMissionOn360(selectMissionEnum, sender, e);
        }

        /// <summary>
        /// Event handler for when the singleManMenuEntry is selected.
        /// </summary>
        void SingleManMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            selectMissionEnum = SelectMissionEnum.SingleMan;
            SelectMissionOn360(selectMissionEnum, sender, e);
        }


        /// <summary>
        /// Event handler for when the throughDarknessMenuEntry is selected.
        /// </summary>
        void ThroughDarknessMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The ThroughDarkness entry selects CaveThroughDarkness.
            selectMissionEnum = SelectMissionEnum.CaveThroughDarkness;
            SelectMissionOn360(selectMissionEnum, sender, e);
        }


        /// <summary>
        /// Event handler for when the finalMissionMenuEntry is selected.
        /// </summary>
        void FinalMissionHeroMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            selectMissionEnum = SelectMissionEnum.FinalMission;
            SelectMissionOn360(selectMissionEnum, sender, e);
        }


        /// <summary>
        /// Fires the Selected event of the currently highlighted menu entry.
        /// </summary>
        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            // Indexes by selectedEntry rather than entryIndex; HandleInput passes that same value,
            // so the two agree. Raising the entry's Selected event reaches the handler wired in
            // the constructor.
            menuEntries[selectedEntry].OnSelectEntry(playerIndex);
        }



        /// <summary>
        /// When the user cancels the menu, show the still shots again and leave this screen.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // Clears the mission-select flag so no selection state remains, and restores the still
            // shots that LoadContent hid.
            SelectMissionOption = false;
            ScreenManager.rescueStillShots.Enabled = ScreenManager.rescueStillShots.Visible = true;
            ExitScreen();
        }

        /// <summary>
        /// Shows a message that Trial Mode is not available for mission select
        /// </summary>
        private void TrialModeMessage()
        {
            const string message = "Mission Select is not available in Trial Mode.\n" +
                                "Unlock the game for only $1 to be able to\nselect and play any mission.\n" +
                                       "Do you want to unlock the game?";

            MessageBoxScreen confirmReturnMessageBox = new MessageBoxScreen(message);

            // This is the only message box on this screen with an Accepted handler; the others
            // just inform.
            confirmReturnMessageBox.Accepted += UnlockGameEntrySelected;

            ScreenManager.AddScreen(confirmReturnMessageBox, ControllingPlayer);
        }

        private void FinishGameMessage()
        {
            // There are no handlers, so accepting or cancelling this box only closes it.
            const string message = "You need to complete the final Hero mission\nbefore you can select any mission.";


            MessageBoxScreen confirmReturnMessageBox = new MessageBoxScreen(message);

            ScreenManager.AddScreen(confirmReturnMessageBox, ControllingPlayer);
        }

        private void MustHaveSavedGameMessage()
        {
            const string message = "In order to select a mission, you must\nhave a saved game. You either need to\n" +
                                    "have a storage device selected or play\na mission with AutoSave";


            MessageBoxScreen confirmSelectMessageBox = new MessageBoxScreen(message);

            ScreenManager.AddScreen(confirmSelectMessageBox, ControllingPlayer);
        }
        /// <summary>
        /// When the trial mode returns to purchase the game, go 
        /// to the marketplace
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void UnlockGameEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Trial mode is checked again when the box is accepted; if the game is no longer in
            // trial mode, nothing happens.
            if (Guide.IsTrialMode)
            {
                // Launch the Game Marketplace for users to purchase the game
                SignedInGamer gamer = Gamer.SignedInGamers[e.PlayerIndex];
                // SignedInGamers is indexed by the pad that accepted the box. A null entry means
                // no one is signed in on that pad, which gets the same message as lacking purchase
                // rights.
                if ((gamer != null) && gamer.Privileges.AllowPurchaseContent)
                {
                    Guide.ShowMarketplace(e.PlayerIndex);
                }
                else
                {
                    // If you want Trial Mode to work correctly, your game must correctly
                    // handle this situation. Otherwise, your game will fail certification.
                    UnableToPurchaseMessage();
                } //if-else
            } //if
        }

        private void UnableToPurchaseMessage()
        {
            const string message = "Either you need to sign in to Live\n" +
                                "to purchase this game or you do not\n" +
                                       "have privileges to purchase this game.";

            MessageBoxScreen confirmReturnMessageBox = new MessageBoxScreen(message);

            ScreenManager.AddScreen(confirmReturnMessageBox, ControllingPlayer);
        }

        /// <summary>
        /// Event handler for when the user confirms exiting the game.
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Game.Exit();
        }

        void LoadGame(object sender, PlayerIndexEventArgs e)
        {
            Engine.SaveDevice.Load(Engine.FileName, Engine.LoadGameSerialize);
            
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new GameplayScreen());            
        }


        /// <summary>
        /// Draws the mission select screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // The vertical start is 40 pixels below the title area's top; the X value set here is
            // replaced when the title is centred.
            position = new Vector2((titleArea.X / 2), titleArea.Y + 40);
          
            // Squaring eases the slide. A TransitionPosition of 0.5 gives 0.25, which moves the
            // menu 64 pixels down while transitioning on and 128 while transitioning off.
            transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // Update the position of the screen based on the transition effect
            if (ScreenState == ScreenState.TransitionOn)
                position.Y += transitionOffset * 256;
            else
                position.Y += transitionOffset * 512;

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            menuEntriesScale = 1.0f;
            // An origin at half the line height centres each line vertically on its Y.
            origin = new Vector2(0, menuFont.LineSpacing / 2);
            size = menuFont.MeasureString(Title);
            // Centres the text by subtracting half its scaled width from the viewport centre. For
            // a 1280-wide viewport and 400-pixel text at scale 1, X = 640 - 200 = 440.
            position.X = viewportSize.X / 2f - size.X / 2f * menuEntriesScale;

            spriteBatch.DrawString(menuFont, Title,
                new Vector2(position.X, position.Y), Color.DarkRed,
                0, origin, menuEntriesScale, SpriteEffects.None, 0);

            // Every entry starts red at scale 0.6; only the highlighted entry on an active screen
            // turns orange and pulses.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                color = Color.Red;
                menuEntriesScale = 0.6f;

                if (IsActive && (i == selectedEntry))
                {
                    time = gameTime.TotalGameTime.TotalSeconds;
                    // sin(6t)+1 ranges from 0 to 2, so the scale swings between 0.6 and 0.7 about
                    // once a second.
                    pulsate = (float)Math.Sin(time * 6) + 1;
                    color = Color.Orange;
                    menuEntriesScale += pulsate * 0.05f;
                }
                // Alpha follows TransitionAlpha, so the entries fade with the screen's transition.
                color = new Color(color.R, color.G, color.B, TransitionAlpha);

                origin = new Vector2(0, menuFont.LineSpacing / 2);
                size = menuFont.MeasureString(menuEntries[i].Text);
                // Entry X uses the current pulsing scale, so the highlighted text stays centred as
                // it grows and shrinks.
                position.X = viewportSize.X / 2f - size.X / 2f * menuEntriesScale;
                // Draws a grey shadow one pixel right and down. Entries begin 50 pixels below the
                // title's line.
                spriteBatch.DrawString(menuFont, menuEntries[i].Text,
                    new Vector2(position.X + 1, position.Y + 1 + 50), new Color(99, 99, 99, TransitionAlpha),
                    0, origin, menuEntriesScale, SpriteEffects.None, 0);
                if (Guide.IsTrialMode)
                {
                    // In trial mode the main text is drawn at scale zero, so only the grey shadow
                    // shows.
                    menuEntriesScale = 0;
                }
                spriteBatch.DrawString(menuFont, menuEntries[i].Text,
                    new Vector2(position.X, position.Y + 50), color,
                    0, origin, menuEntriesScale, SpriteEffects.None, 0);


                // Each row steps down ten pixels less than the font's line spacing.
                position.Y += menuFont.LineSpacing-10;
            }

            spriteBatch.End();
        }


    }
}
