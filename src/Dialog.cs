/*
 * Shows phone-call conversations as a fading speech cloud with red text and A/B button prompts. A
 * caller starts a conversation with DialogBaseHeli, which plays a dial or ring sound, sets the
 * line count and script state, and begins the fade-in. Each Update first advances the fade:
 * DialogUp raises the opacity until On, and DialogDown lowers it, then moves dialogCounter to the
 * next line or closes the conversation. Update then runs the script method chosen by commState,
 * which sets the text and cloud offset for the current line. Draw sizes and places the cloud
 * around the measured text, and public flags let the gameplay screen see button presses and
 * finished conversations.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
#endregion

namespace AcidRain
{
    public class Dialog : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        ContentManager content;
        AudioManager audioManager;

        /// <summary>
        /// Told to reverse its cellphone state when a conversation closes in DialogDown.
        /// </summary>
        Player player;
       
        /// <summary>
        /// screenBounds is filled in LoadContent and is the only screen size Draw uses for
        /// centering.
        /// </summary>
        Rectangle screenBounds;
        Rectangle titleSafeArea;
        
        /// <summary>
        /// Text of the current line. It starts empty so Draw can measure it before any script runs,
        /// and it keeps the last line after a conversation closes.
        /// </summary>
        String dialog = "";

        //display buttons A/B to continue/skip dialog
        string ButtonAString;
        string ButtonBString;

        /// <summary>
        /// Labels for the Decision choice. Draw shows these instead of Continue and Skip when
        /// dialogSequence is Decision.
        /// </summary>
        string ButtonAStringChild;
        string ButtonBStringYourself;

        //moved so can be used in gameplayscreen
        public bool IsButtonAPressed;
        /// <summary>
        /// DialogUp clears both press flags on every frame of its fade-in. During drawing they only
        /// swap an icon to its pressed texture. IsButtonBPressed also counts when the fade-out
        /// finishes: there it makes DialogDown end the whole conversation instead of moving to the
        /// next line.
        /// </summary>
        public bool IsButtonBPressed;

        public bool StartCommOver;
        public bool Mission1DialogOver;

        /// <summary>
        /// Set by DialogBaseHeli, which uses it to choose between the dial and the ring sound.
        /// </summary>
        bool outGoing;
        
        /// <summary>
        /// numOfDialogs is the line count of the running conversation, and dialogCounter is the
        /// zero-based index of the line on screen. DialogDown advances the counter and closes the
        /// conversation once the counter reaches the count.
        /// </summary>
        int numOfDialogs;
        int dialogCounter;

        //starting positions for the dialogs, cloud/text
        int heliBaseOffsetX = -300;
        /// <summary>
        /// Draw adds these offsets to the free space before halving it, so the cloud moves by half
        /// their value. The -300 puts the base's cloud 150 pixels left of center, 600 puts the
        /// player's 300 pixels right, and -250 raises both by 125.
        /// </summary>
        int heliBaseOffsetY = -250;
        int playerOffsetX = 600;
        int playerOffsetY = -250;

        /// <summary>
        /// Offset of the current line, copied from one of the pairs above by the script methods.
        /// </summary>
        int dialogOffsetX;
        int dialogOffsetY;

        Texture2D dialogBoxTexture;
        SpriteFont dialogFont;
        SpriteFont labelFont;

        /// <summary>
        /// Opacity of the cloud and text. DialogUp adds 0.07 a frame and DialogDown subtracts 0.07,
        /// each after clamping to 0..1, so the value can stop slightly past either end, such as
        /// 1.05 after 15 steps up.
        /// </summary>
        float dialogAlpha;
        /// <summary>
        /// Opacity of the cloud's black drop shadow. On the way up it is clamped to 0..0.4 before
        /// each +0.07, so it settles at 0.47. On the way down it falls by 0.1 a frame.
        /// </summary>
        float dialogAlphaShadow;

        /// <summary>
        /// dialogScreen drives the fade steps in Update, commState selects the script method, and
        /// dialogSequence is the requested conversation, which Draw checks for the Decision layout.
        /// </summary>
        public DialogScreen dialogScreen;
        public CommsState commState;
        public DialogSequence dialogSequence;

        /// <summary>
        /// DialogUp fades in, On holds, DialogDown fades out and advances, and Off means closed.
        /// Update has no step for On, so the cloud holds until dialogScreen is set to DialogDown,
        /// which nothing in this class does.
        /// </summary>
        public enum DialogScreen
        {
            DialogUp,
            DialogDown,
            On,
            Off
        }
        /// <summary>
        /// Runs parallel to DialogSequence but in a different order. SpreadOut, MultipleInjuries
        /// and CaveDeepEchoes are 10, 11 and 12 here, while DialogSequence has CaveDeepEchoes,
        /// Spreadout and MultipleInjuries at those positions. DialogBaseHeli therefore maps the two
        /// by name, and a numeric cast between them would pick the wrong script.
        /// </summary>
        public enum CommsState
        {
            StartUpComm,
            HeliPlayerDialog1,
            PlayerToHeliRndCommm,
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
            Decision
        }

        /// <summary>
        /// The values a caller passes to DialogBaseHeli. Adding one needs a matching CommsState
        /// value, a branch in DialogBaseHeli, a case in Update's switch and a script method.
        /// </summary>
        public enum DialogSequence
        {
            //helicopter and player comms
            StartUpComm,
            HeliPlayerDialog1,
            PlayerToHeliRndCommm,

            //game missions
            FatherAndSon,

            CaveEntrance,
            InjuredChild,
            CaveDeeperStill,

            MotherAndScouts,
            InjuredMan,
            GroupSave,

            CaveDeepEchoes,
            Spreadout,
            MultipleInjuries,
            SingleMan,

            CaveThroughDarkness,
            FinalMission,

            Decision
        }
        
        /// <summary>
        /// Reads SpriteBatch, ContentManager and AudioManager from game.Services, so those must be
        /// registered before this component is built. The player is kept so closing a call can
        /// change its phone state.
        /// </summary>
        public Dialog(Game game, Player player): base(game)
        {
            this.player = player;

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
            // Uses the full viewport rather than the title-safe area, so Draw centers the cloud on
            // the whole screen. The size is taken once here and not recomputed.
            screenBounds = new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height);
            titleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;

            // The cloud is a single texture stretched to each line's size in Draw.
            dialogBoxTexture = content.Load<Texture2D>("Fonts/DialogCloud");
            dialogFont = content.Load<SpriteFont>("Fonts/Parma28");
            // dialogFont measures and draws the spoken text. labelFont draws the button labels,
            // scaled down in Draw.
            labelFont = content.Load<SpriteFont>("Fonts/DayRoman36");

            ButtonAString = "Continue";
            ButtonBString = "Skip";
            ButtonAStringChild = "Save the child";
            ButtonBStringYourself = "Save yourself";

            base.LoadContent();
        }

        //don't start the dialog over again - created for skip button
        public void DialogBaseHeli(DialogSequence dialogSequence, bool outGoing)
        {
            // Starts a conversation: the direction picks the sound, then the branch matching
            // dialogSequence sets the line count and commState. dialogCounter is not zeroed here;
            // it is zero only because DialogReset ran when the previous conversation closed. A
            // call made while one is still running therefore continues from the current index.
            this.dialogSequence = dialogSequence;
            this.outGoing = outGoing;

            // outGoing true plays the dialing sound and false plays the ringing.
            if (outGoing)
            {
                audioManager.PlaySound("CellPhoneDialFinal");
            }
            else
            {
                audioManager.PlaySound("CellphoneRing");
            }
            
            // Each branch sets only the line count and commState; the text lives in the method
            // Update calls for that state. Every DialogSequence value has a branch. The startup
            // call has 9 lines, counters 0 to 8.
            if (dialogSequence == DialogSequence.StartUpComm)
            {
                numOfDialogs = 9;
                
                commState = CommsState.StartUpComm;
            }
            
            if (dialogSequence == DialogSequence.PlayerToHeliRndCommm)
            {
                numOfDialogs = 1;

                commState = CommsState.PlayerToHeliRndCommm;
            }

            // Seven lines. This clears StartCommOver, which the startup call's last line set.
            if (dialogSequence == DialogSequence.HeliPlayerDialog1)
            {
                numOfDialogs = 7;

                commState = CommsState.HeliPlayerDialog1;
                StartCommOver = false;
            }

            //can be used for any gameplay/heli/player dialog
            if (dialogSequence == DialogSequence.FatherAndSon)
            {
                numOfDialogs = 1;

                commState = CommsState.FatherAndSon;
            }

            if(dialogSequence == DialogSequence.CaveEntrance)
            {
                numOfDialogs = 1;

                commState = CommsState.CaveEntrance;
            }

            if(dialogSequence == DialogSequence.InjuredChild)
            {
                numOfDialogs = 1;

                commState = CommsState.InjuredChild;
            }

            if (dialogSequence == DialogSequence.CaveDeeperStill)
            {
                numOfDialogs = 1;

                commState = CommsState.CaveDeeperStill;
            }

            if (dialogSequence == DialogSequence.MotherAndScouts)
            {
                numOfDialogs = 1;

                commState = CommsState.MotherAndScouts;
            }

            if (dialogSequence == DialogSequence.InjuredMan)
            {
                numOfDialogs = 1;

                commState = CommsState.InjuredMan;
            }

            if (dialogSequence == DialogSequence.GroupSave)
            {
                numOfDialogs = 1;

                commState = CommsState.GroupSave;
            }
            
           // Spreadout maps to the differently spelled CommsState.SpreadOut.
           if (dialogSequence == DialogSequence.Spreadout)
            {
                numOfDialogs = 1;

                commState = CommsState.SpreadOut;
            }

            if (dialogSequence == DialogSequence.MultipleInjuries)
            {
                numOfDialogs = 1;

                commState = CommsState.MultipleInjuries;
            }

            if(dialogSequence == DialogSequence.CaveDeepEchoes)
            {
                numOfDialogs = 1;

                commState = CommsState.CaveDeepEchoes;
            }

            if (dialogSequence == DialogSequence.SingleMan)
            {
                numOfDialogs = 1;

                commState = CommsState.SingleMan;
            }

            if (dialogSequence == DialogSequence.CaveThroughDarkness)
            {
                numOfDialogs = 1;

                commState = CommsState.CaveThroughDarkness;
            }

            if (dialogSequence == DialogSequence.FinalMission)
            {
                numOfDialogs = 1;

                commState = CommsState.FinalMission;
            }
            // A single line whose text is blank. Draw replaces the Continue and Skip prompts with
            // the two choice labels for it.
            if (dialogSequence == DialogSequence.Decision)
            {
                numOfDialogs = 1;

                commState = CommsState.Decision;
            }

            // The fade-in starts on the next Update. The static flags tell the gameplay screen
            // that a call and a dialog are showing.
            dialogScreen = DialogScreen.DialogUp;
            GameplayScreen.DialogOn = true;
            GameplayScreen.CellPhoneOn = true;
            
        }
         
        //moved dialog from gameplay to here to cut down on temp code in gameplay
        public override void Update(GameTime gameTime)
        {
            // The fade steps come before the script switch. When DialogDown moves the counter on,
            // the new line's text is set in the same frame while the cloud is still fully faded.
            // The two checks are separate ifs, so when DialogDown hands over to DialogUp, the
            // fade-in also takes its first step in that frame.
            if (dialogScreen == DialogScreen.DialogDown)
                DialogDown();
            if (dialogScreen == DialogScreen.DialogUp)
                DialogUp();

            // Runs every frame and rewrites dialog and the offsets from dialogCounter. The script
            // methods keep no state of their own.
            switch (commState)
            {
                case CommsState.StartUpComm:
                    StartUpComm1Dialog();
                    break;
                case CommsState.HeliPlayerDialog1:
                    HeliPlayerDialog1();
                    break;
                case CommsState.PlayerToHeliRndCommm:
                    RandomHeliComm();
                    break;
                case CommsState.FatherAndSon:
                    FatherAndSonMissionDialog();
                    break;
                case CommsState.CaveEntrance:
                    CaveEntranceDialog();
                    break;
                case CommsState.InjuredChild:
                    InjuredChildDialog();
                    break;
                case CommsState.CaveDeeperStill:
                    CaveDeeperStillDialog();
                    break;
                case CommsState.MotherAndScouts:
                    MotherAndScoutsDialog();
                    break;
                case CommsState.InjuredMan:
                    InjuredManDialog();
                    break;
                case CommsState.GroupSave:
                    GroupSaveDialog();
                    break;
                case CommsState.SpreadOut:
                    SpreadOutDialog();
                    break;
                case CommsState.MultipleInjuries:
                    MultipleInjuriesDialog();
                    break;
                case CommsState.CaveDeepEchoes:
                    CaveDeepEchoesDialog();
                    break;
                case CommsState.SingleMan:
                    SingleManDialog();
                    break;
                case CommsState.CaveThroughDarkness:
                    ThroughDarknessDialog();
                    break;
                case CommsState.FinalMission:
                    FinalMissionDialog();
                    break;
                case CommsState.Decision:
                    DecisionDialog();
                    break;

            }
            
            base.Update(gameTime);
        }
        
        public override void Draw(GameTime gameTime)
        {
            // The free width and height around the text, plus the line's offset, are halved to get
            // the text's top-left corner. With a 1280x720 viewport, 400x100 text and the base's
            // offsets (-300, -250), this gives ((1280-400-300)/2, (720-100-250)/2) = (290, 185).
            Vector2 viewportSize = new Vector2(screenBounds.Width, screenBounds.Height);

            Vector2 textSize = dialogFont.MeasureString(dialog);

            Vector2 boxOrigin = new Vector2(viewportSize.X - textSize.X + dialogOffsetX, viewportSize.Y - textSize.Y + dialogOffsetY) / 2;
            // The cloud reaches 64 pixels left of and 48 above the text and is 128 wider and 96
            // taller, so the text sits centered inside that margin. In the example above it
            // becomes (226, 137, 528, 196).
            Rectangle boxBounds = new Rectangle(
                (int)boxOrigin.X - 64,
                (int)boxOrigin.Y - 48,
                (int)textSize.X + 128,
                (int)textSize.Y + 96);

            // Deferred sorting draws in call order, so the shadow, cloud, text shadow, text and
            // prompts layer in the order written below.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            // The drop shadow is the cloud texture tinted black, shifted 20 pixels right and down,
            // at the shadow's own opacity.
            spriteBatch.Draw(dialogBoxTexture, 
                new Rectangle(boxBounds.X + 20, boxBounds.Y + 20, boxBounds.Width, boxBounds.Height),
                new Color(0f, 0f, 0f, dialogAlphaShadow));

            // The cloud itself is drawn in white at the main opacity, so it fades together with
            // the text.
            spriteBatch.Draw(dialogBoxTexture, boxBounds, new Color(1f, 1f, 1f, dialogAlpha));

            // The text is drawn twice: a black copy one pixel down and right, then the red (0.92,
            // 0, 0) copy on top, which gives a thin shadow edge. Only the alpha changes during
            // fades.
            spriteBatch.DrawString(dialogFont, dialog,
                new Vector2(boxOrigin.X + 1, boxOrigin.Y + 1),
                new Color(0f, 0f, 0f, dialogAlpha));

            spriteBatch.DrawString(dialogFont, dialog, boxOrigin, 
                new Color(0.92f, 0f, 0f, dialogAlpha));
            
            //show A/B to save child / save player dialogs
            if (dialogSequence == Dialog.DialogSequence.Decision)
            {
                // In the Decision layout, the labels sit 5 pixels above the cloud's vertical
                // center at 80% size. The A icon is 120 and the B icon 410 pixels right of the
                // text origin, and each icon shows its pressed texture while its flag is set.
                spriteBatch.DrawString(labelFont, ButtonAStringChild, 
                    new Vector2(boxOrigin.X + 40, boxBounds.Center.Y - 5),
                    new Color(0, 0, 0, dialogAlpha), 0, new Vector2(0, 0), 0.8f,
                    SpriteEffects.None, 0f);
                if (IsButtonAPressed)
                    spriteBatch.Draw(ScreenManager.ButtonAPressed,
                        new Vector2(boxOrigin.X + 120, boxBounds.Center.Y - 50f),
                        null, new Color(255, 255, 255, dialogAlpha), 0f, new Vector2(0, 0), 1,
                        SpriteEffects.None, 0f);
                else
                {
                    spriteBatch.Draw(ScreenManager.ButtonA,
                        new Vector2(boxOrigin.X + 120, boxBounds.Center.Y - 50f),
                        null, new Color(255, 255, 255, dialogAlpha), 0f, new Vector2(0, 0), 1,
                        SpriteEffects.None, 0f);
                }
                spriteBatch.DrawString(labelFont, ButtonBStringYourself, 
                    new Vector2(boxOrigin.X + 330, boxBounds.Center.Y - 5),
                    new Color(0, 0, 0, dialogAlpha), 0, new Vector2(0, 0), 0.8f,
                    SpriteEffects.None, 0f);
                if (IsButtonBPressed)
                    spriteBatch.Draw(ScreenManager.ButtonBPressed,
                        new Vector2(boxOrigin.X + 410, boxBounds.Center.Y - 50f),
                        null, new Color(255, 255, 255, dialogAlpha), 0f, new Vector2(0, 0), 1,
                        SpriteEffects.None, 0f);
                else
                {
                    spriteBatch.Draw(ScreenManager.ButtonB,
                        new Vector2(boxOrigin.X + 410, boxBounds.Center.Y - 50f),
                        null, new Color(255, 255, 255, dialogAlpha), 0f, new Vector2(0, 0), 1,
                        SpriteEffects.None, 0f);
                }
            }
            //show A/B continue skip for normal dialogs
            else
            {
                //shows A/B button during the dialog
                spriteBatch.DrawString(labelFont, ButtonAString,
                    new Vector2(boxOrigin.X + 40, boxOrigin.Y + boxBounds.Height - ScreenManager.ButtonA.Width - 42),
                    new Color(0f, 0f, 0f, dialogAlpha),
                    0f,
                    new Vector2(0, 0),
                    0.5f,
                    SpriteEffects.None,
                    0);

                // The prompt row sits near the cloud's bottom, at boxOrigin.Y plus the cloud
                // height minus the A icon's width. The B prompt uses the same width, so both line
                // up. Icons are 3 pixels higher than the labels, about 35 pixels to their left,
                // and scaled to 0.6 against the labels' 0.5.
                if (IsButtonAPressed)
                    spriteBatch.Draw(ScreenManager.ButtonAPressed,
                        new Vector2(boxOrigin.X + 4, boxOrigin.Y + boxBounds.Height - ScreenManager.ButtonA.Width - 45),
                        null,
                        new Color(255, 255, 255, dialogAlpha),
                        0,
                        new Vector2(0, 0),
                        0.6f,
                        SpriteEffects.None,
                        0);
                else
                    spriteBatch.Draw(ScreenManager.ButtonA,
                        new Vector2(boxOrigin.X + 4, boxOrigin.Y + boxBounds.Height - ScreenManager.ButtonA.Width - 45),
                        null,
                        new Color(255, 255, 255, dialogAlpha),
                        0,
                        new Vector2(0, 0),
                        0.6f,
                        SpriteEffects.None,
                        0);
                // The Skip label is 190 pixels right of Continue, with its icon 34 pixels before
                // it.
                spriteBatch.DrawString(labelFont, ButtonBString,
                    new Vector2(boxOrigin.X + 230, boxOrigin.Y + boxBounds.Height - ScreenManager.ButtonA.Width - 42),
                    new Color(0f, 0f, 0f, dialogAlpha),
                    0f,
                    new Vector2(0, 0),
                    0.5f,
                    SpriteEffects.None,
                    0);

                if (IsButtonBPressed)
                    spriteBatch.Draw(ScreenManager.ButtonBPressed,
                        new Vector2(boxOrigin.X + 196, boxOrigin.Y + boxBounds.Height - ScreenManager.ButtonA.Width - 45),
                        null,
                        new Color(255, 255, 255, dialogAlpha),
                        0,
                        new Vector2(0, 0),
                        0.6f,
                        SpriteEffects.None,
                        0);
                else
                    spriteBatch.Draw(ScreenManager.ButtonB,
                        new Vector2(boxOrigin.X + 196, boxOrigin.Y + boxBounds.Height - ScreenManager.ButtonA.Width - 45),
                        null,
                        new Color(255, 255, 255, dialogAlpha),
                        0,
                        new Vector2(0, 0),
                        0.6f,
                        SpriteEffects.None,
                        0);
            }

            spriteBatch.End();
            
            base.Draw(gameTime);
        }

        private void DialogDown()
        {
            // Fades out until alpha is zero or below. Each step clamps first, so from 1.05 the
            // first step gives 0.93, and 15 steps later alpha is just under zero, which moves
            // control to the else branch.
            if (dialogAlpha > 0)
            {
                dialogAlpha = MathHelper.Clamp(dialogAlpha, 0f, 1f);
                dialogAlpha -= 0.07f;
                // The shadow falls faster and reaches zero from 0.47 within 5 frames. It then sits
                // slightly negative until DialogReset zeroes it.
                dialogAlphaShadow = MathHelper.Clamp(dialogAlphaShadow, 0f, 1f);
                dialogAlphaShadow -= 0.1f;
            }
            else
            {
                // The Skip button has been pressed.  Force out.
                if (IsButtonBPressed)
                    dialogCounter = numOfDialogs;

                // With Skip pressed, the counter was just set to numOfDialogs, so this increment
                // carries it past the count and the check below closes the conversation. Otherwise
                // it moves to the next line: in the 9-line startup call, counter 3 becomes 4 and
                // the fade-in restarts.
                dialogCounter++;
                if (dialogCounter >= numOfDialogs)
                {
                    // Closing order: mark Off, have the player reverse its phone state, zero the
                    // fade and counters, clear the gameplay screen's flags, then disable and hide
                    // this component so Update and Draw stop being called.
                    dialogScreen = DialogScreen.Off;

                    player.CellPhoneReverseStateSet();

                    // Zeroing both counts here makes the script methods' guard false for the rest
                    // of this Update, so dialog keeps the last line rather than being reassigned.
                    DialogReset();

                    GameplayScreen.CellPhoneOn = false;
                    GameplayScreen.DialogOn = false;
                    Enabled = Visible = false;
                }
                else
                    dialogScreen = DialogScreen.DialogUp;
            }
        }
        private void DialogUp()
        {
            // The press flags are cleared on every fade-in frame, so a press shown on one line
            // does not carry into the next. B only counts as Skip if it is set after the line has
            // faded in.
            IsButtonAPressed = false;
            IsButtonBPressed = false;
            
            // From 0, alpha reaches 0.98 after 14 steps and 1.05 after 15. The next frame finds it
            // not below 1 and switches to On, so a fade-in takes 16 frames.
            if (dialogAlpha < 1)
            {
                dialogAlpha = MathHelper.Clamp(dialogAlpha, 0f, 1f);
                dialogAlpha += 0.07f;
                // The clamp to 0.4 happens before the add, so the shadow never exceeds 0.47 and
                // stays lighter than the cloud.
                dialogAlphaShadow = MathHelper.Clamp(dialogAlphaShadow, 0f, .4f);
                dialogAlphaShadow += 0.07f;
            }
            else
                dialogScreen = DialogScreen.On;
        }

        /// <summary>
        /// Puts the fade and both counters back to zero. dialog, commState and the offsets keep
        /// their values.
        /// </summary>
        public void DialogReset()
        {
            dialogAlpha = 0;
            dialogAlphaShadow = 0;

            dialogCounter = 0;
            numOfDialogs = 0;
        }


        /// <summary>
        /// A nine-line startup call that alternates the cloud between the base's and the player's
        /// positions. Only the branch matching dialogCounter applies each frame.
        /// </summary>
        private void StartUpComm1Dialog()
        {
            // This guard, repeated in each script method, skips assignment when the counter is at
            // or past the count. That includes the state after DialogReset has zeroed both.
            if (dialogCounter < numOfDialogs)
            {
                //helicopter base
                if (dialogCounter == 0)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "Ranger Station 8.\nThis ... Jim.";
                }

                //player
                if (dialogCounter == 1)
                {
                    dialogOffsetX = playerOffsetX;
                    dialogOffsetY = playerOffsetY;
                    dialog = "Jim, has something happened?\nI woke up to booming sounds!\nIt felt like an earthquake!";
                }

                if (dialogCounter == 2)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "Sir,\nWhere ... you calling from?";
                }

                if (dialogCounter == 3)
                {
                    dialogOffsetX = playerOffsetX;
                    dialogOffsetY = playerOffsetY;
                    dialog = "Somewhere off of Peak 7.\nI'm calling from my cellphone.\nGetting a lot of interference.\nAnd not much charge left.";
                }

                if (dialogCounter == 4)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "You're in trouble!\nWe've .... an eruption.  The whole\nvalley ... ordered to evacuate.\nMt. Crane has blown her top!";
                }

                if (dialogCounter == 5)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "Hang on Sir, keep your phone on.\nWe're tri-angulating ...\nposition now.";
                }

                if (dialogCounter == 6)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "You need ... stay indoors!\n... volcano is spewing poisonous\ngas ... the atmosphere,\nmixing with the rain. It's like acid.";
                }

                if (dialogCounter == 7)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "That's it!  We have your position.\nWe're sending ... rescue helicopter!\nJust stay ... you are.";
                }

                if (dialogCounter == 8)
                {
                    dialogOffsetX = playerOffsetX;
                    dialogOffsetY = playerOffsetY;
                    dialog = "Ok.  I'm hangin up.";

                    // Set while the last line is shown, not when the call closes. It stays true
                    // until HeliPlayerDialog1 starts.
                    StartCommOver = true;
                }

            }

        }

        /// <summary>
        /// Seven lines, mostly from the base's position, with the player's cloud at counters 2 and
        /// 5.
        /// </summary>
        private void HeliPlayerDialog1()
        {
            if (dialogCounter < numOfDialogs)
            {
                if (dialogCounter == 0)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "It's a good thing you called in!\nWe have campers trapped all\nthroughout the valley!\nI can't fly low enough to pick them\nup because of the volcano.";

                }
                if (dialogCounter == 1)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "We set up a pick up zone south\nof your location on the west\nside of the mountains where the\nrain has thinned out. If you can\nmake it there, I can pick you up.";

                }
                if (dialogCounter == 2)
                {
                    dialogOffsetX = playerOffsetX;
                    dialogOffsetY = playerOffsetY;
                    dialog = "People are trapped in the valley \nwith no way to get out?";
                }
                if (dialogCounter == 3)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "That's right.\nEither they didn't hear the\nevacuation notice or they were\nsimply too close to Mt. Crane\nwhen she erupted.";
                }
                if (dialogCounter == 4)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "You need to get out now!\nHead to the pick up zone.";
                }
                if (dialogCounter == 5)
                {
                    dialogOffsetX = playerOffsetX;
                    dialogOffsetY = playerOffsetY;
                    dialog = "Hold on....I can see your pick up\nzone with my binoculars.\nMaybe I can help.  I think the\ntrees might provide cover from\nthe rain. I can guide people\nto the pickup zone, using the trees\nfor protection.";

                }
                if (dialogCounter == 6)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "OK...OK\nI'll try to help you until my fuel\nruns out.  I'll search for people\nand you guide them to the pick up zone.\nIf you get into trouble, drop a flare.";

                    // Set when counter 6 is scripted; nothing in this class clears it.
                    Mission1DialogOver = true;
                }
            }

        }

        /// <summary>
        /// A one-line reply shown at the base's offsets.
        /// </summary>
        private void RandomHeliComm()
        {
            if (dialogCounter < numOfDialogs)
            {
                if (dialogCounter == 0)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "Just hold on.\nDon't waste your cell charge.";
                }
            }
        }

        /// <summary>
        /// From here through FinalMissionDialog, each script has one line (numOfDialogs 1) shown at
        /// the base's offsets. Each of these conversations is a single fade-in, hold and fade-out.
        /// </summary>
        private void FatherAndSonMissionDialog()
        {
            if (dialogCounter < numOfDialogs)
            {
                if (dialogCounter == 0)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "I spotted some survivors!\nFollow me and remember,\ntake cover in the trees and\nuse your binoculars if you lose me.";
                }

            }

        }

        private void CaveEntranceDialog()
        {
            if (dialogCounter < numOfDialogs)
            {
                if (dialogCounter == 0)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "We spotted an SOS at a cave.\nThere may be people trapped\ninside!  Follow me!";
                }

            }

        }

        private void InjuredChildDialog()
        {
            if (dialogCounter < numOfDialogs)
            {
                if (dialogCounter == 0)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "I'm almost out of fuel.\nWe found two kids and one of\nthem appears injured.";
                }
            }
        }

        void CaveDeeperStillDialog()
        {
            if (dialogCounter < numOfDialogs)
            {
                if (dialogCounter == 0)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "There's more people in the Cave!\nWe don't know how many.\nI'm heading back to base to refuel.\nYou know where the cave is.";
                }
            }
        }

        void MotherAndScoutsDialog()
        {
            if (dialogCounter < numOfDialogs)
            {
                if (dialogCounter == 0)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "We got word of 3 more missing!\nA mother and her 2 kids.\nI'll start searching.  Use your\nbinoculars to help search.";
                }
            }
        }

        void InjuredManDialog()
        {
            if (dialogCounter < numOfDialogs)
            {
                if (dialogCounter == 0)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "We found another and\nfrom the air, it looks like\nhe's injured.";
                }
            }
        }

        void GroupSaveDialog()
        {
            if (dialogCounter < numOfDialogs)
            {
                if (dialogCounter == 0)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "There's an entire family trapped\nin their cabin!\nThe cabin is up north.\nI need to refuel.";
                }
            }
        }

        private void CaveDeepEchoesDialog()
        {
            if (dialogCounter < numOfDialogs)
            {
                if (dialogCounter == 0)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "That last group you rescued\nfrom the cave say that\nthere are more people deeper\nin...across some kind of\nunderground river.\nFollow me!";
                }
                
            }
        }

        void SpreadOutDialog()
        {
            if (dialogCounter < numOfDialogs)
            {
                if (dialogCounter == 0)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "There are people spread\nall throughout the valley!\nRescue all 5 of them.  I'll\nhelp as much as I can";
                }
            }
        }

        void MultipleInjuriesDialog()
        {
            if (dialogCounter < numOfDialogs)
            {
                if (dialogCounter == 0)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "I found a group in a\ndesperate situation.\nThey have multiple injured!";
                }
            }
        }

        void SingleManDialog()
        {
            if (dialogCounter < numOfDialogs)
            {
                if (dialogCounter == 0)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "We found a man on his own.\nI'm off to refuel.";
                }
            }
        }

        void ThroughDarknessDialog()
        {
            if (dialogCounter < numOfDialogs)
            {
                if (dialogCounter == 0)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "There are still more people\nin the cave.  This should be\nthe last group.";
                }
            }
        }

        void FinalMissionDialog()
        {
            if (dialogCounter < numOfDialogs)
            {
                if (dialogCounter == 0)
                {
                    dialogOffsetX = heliBaseOffsetX;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "That's it!  That's everyone!\nNo Wait!  What's that?!\nA woman says she is missing her child.\nIn the confusion, you must have left\nsomeone on your last trip to the cave.";
                }
            }
        }

        /// <summary>
        /// The Decision line is two rows of spaces, so MeasureString sizes the cloud to that blank
        /// text and the choice labels sit inside it. Adding 300 to the base's X offset gives 0,
        /// which centers the cloud horizontally, while Y keeps the base's -250 raise.
        /// </summary>
        private void DecisionDialog()
        {
            if (dialogCounter < numOfDialogs)
            {
                if (dialogCounter == 0)
                {
                    dialogOffsetX = heliBaseOffsetX + 300;
                    dialogOffsetY = heliBaseOffsetY;
                    dialog = "                                              \n                                              ";
                }
            }
        }
    }
}
