/*
 * Shows one message box at a time. It is either a mission text with an optional coin image near
 * the top of the title-safe area, or one of many canned game messages near its bottom. A caller
 * picks the text with MissionDisplayStart or GameMessageStart, which set the text, offsets and
 * timing, enter MessageUp and raise GameplayScreen.GameMessageOn. Every frame, Update lays the
 * text out and moves the state from MessageUp through On to MessageDown, fading alphas in and then
 * out. It ends at Off, where it lowers the flag and disables the component. Draw renders the box,
 * shadowed text, countdown and button hints from that shared state.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace AcidRain
{
    /// <summary>
    /// A drawable component whose fields hold the layout and fade state shared by Update and Draw.
    /// LoadContent must run before the first Update, because Update measures the text with
    /// messageFont.
    /// </summary>
    public class GameMessage : Microsoft.Xna.Framework.DrawableGameComponent
    {
        #region Fields
        SpriteBatch spriteBatch;
        ContentManager content;
        ScreenManager screenManager;

        /// <summary>
        /// Captured once in LoadContent. titleSafeArea is the anchor for every text and countdown
        /// position, so a later viewport change is not picked up.
        /// </summary>
        Rectangle screenBounds, titleSafeArea;

        /// <summary>
        /// Padding in pixels added around the measured text to build backgroundRectangle: 64 on the
        /// left and right, 48 on the top and bottom.
        /// </summary>
        const int hPad = 64;
        const int vPad = 48;

        /// <summary>
        /// Label drawn beside the button icon whenever the message is untimed.
        /// </summary>
        string ButtonAString;

        /// <summary>
        /// Chooses the pressed or unpressed icon in Draw. Nothing in this class sets it to true,
        /// and MessageUp clears it on every fade-in step.
        /// </summary>
        public bool IsButtonPressed;

        /// <summary>
        /// When true, Update counts messageTimer up to messageDisplayTime (in seconds) and then
        /// starts the fade-out. When false, the message stays On until messageScreen is changed
        /// from outside, and Draw adds the Continue label and a button icon.
        /// </summary>
        bool timedMessage;
        float messageTimer, messageDisplayTime;
        /// <summary>
        /// Seconds shown as the FinalMissionRescue countdown. It is set from messageDisplayTime at
        /// start and reduced by elapsed time in Update.
        /// </summary>
        float finalMissionCounter;

        /// <summary>
        /// Selects the layout: missionDisplay sits near the top of the title-safe area with an
        /// optional coin, and GameMessage sits near its bottom.
        /// </summary>
        enum MessageType
        {
            missionDisplay,
            GameMessage
        }

        /// <summary>
        /// Fade state machine. MessageUp fades in until the back alpha reaches
        /// messageBackAlphaFinal, On holds, MessageDown fades out, and Off means the message has
        /// finished and the component has been disabled.
        /// </summary>
        public enum MessageScreen
        {
            MessageUp,
            MessageDown,
            On,
            Off
        }
        /// <summary>
        /// Public field. Setting it to MessageDown from outside starts the fade-out, which is the
        /// only way an untimed message leaves the On state, because Update moves only timed
        /// messages down.
        /// </summary>
        public MessageScreen messageScreen;

        /// <summary>
        /// Each value has its own branch in GameMessageStart that sets the text and offsets. A
        /// value added without a branch would show whatever text the previous message left in
        /// message.
        /// </summary>
        public enum MessageChoice
        {
            FatherAndSonReward,
            InjuredChildReward,
            MotherAndScoutsReward,
            GroupSaveReward,
            MultipleInjuriesReward,
            CaveThroughDarknessReward,
            FinalMissionAchievedMessage,
            FinalMissionDeniedMessage,
            FinalMissionRunForit,
            FinalMissionKilledTheChild,
            FinalMissionRescue,
            CaveEntranceTip,
            EveryOneKilledMap,
            EveryOneKilledCave,
            EveryoneRescued,
            MissionIncomplete,
            OpeningText,
            NoMoreFlares,
            GameSaved,
            GameLoaded,
            GameSaveDisabled,
            FollowChopper,
            ToPickUpzone,
            SurvivalKitAlready,
            TutorialOpening,
            TutorialOpening1,
            TutorialTryZoomOut,
            TutorialTryZoomIn,
            TutorialPressA,
            RainTip
        }
        /// <summary>
        /// Still read by Update and Draw after start, for the OpeningText camera fade-out, the
        /// rescue countdown and the trigger icons.
        /// </summary>
        public MessageChoice messageChoice = MessageChoice.OpeningText;

        MessageType messageType = MessageType.GameMessage;

        /// <summary>
        /// Starts empty, so the layout in Update measures a zero-size text before any message is
        /// started.
        /// </summary>
        string message = "";

        Texture2D coinStill;
        /// <summary>
        /// Extra box width in pixels for the coin image: 45 with a coin and 0 without. Draw sets it
        /// after drawing the box, so each frame's box uses the value from the previous Draw.
        /// </summary>
        int coinOffset;
        /// <summary>
        /// Pixel shift applied to the computed text position. For example, GameSaved uses X = 500
        /// to push the box right, and OpeningText uses Y = -300 to lift it.
        /// </summary>
        int messageOffsetX, messageOffsetY;

        Texture2D messageBoxTexture;
        SpriteFont messageFont;
        SpriteFont labelFont;

        /// <summary>
        /// Four alphas in the 0..1 range, driven by MessageUp and MessageDown. Only
        /// messageBackAlpha decides when a fade ends; the other three just step alongside it.
        /// </summary>
        float messageBackAlpha;
        float messageBackAlphaShadow;
        float messageTextAlpha;
        float messageTextAlphaShadow;
        /// <summary>
        /// Target back alpha for the fade-in. MessageUp switches to On once messageBackAlpha
        /// reaches it.
        /// </summary>
        float messageBackAlphaFinal = 0.8f;

        /// <summary>
        /// Recomputed every Update from message and the offsets, then read by Draw, so Draw shows
        /// the layout of the most recent Update.
        /// </summary>
        Vector2 textSize;
        Vector2 textOrigin;
        Vector2 textPosition;
        Rectangle backgroundRectangle;
        #endregion

        #region Initialization
        /// <summary>
        /// SpriteBatch and ContentManager come from game.Services and must be registered there
        /// before this component is built. Otherwise the fields stay null, and LoadContent or Draw
        /// throw when they use them.
        /// </summary>
        public GameMessage(Game game, ScreenManager screenManager)
            : base(game)
        {
            this.screenManager = screenManager;
            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
            content = (ContentManager)game.Services.GetService(typeof(ContentManager));
            
        }
        public override void Initialize()
        {
            base.Initialize();
        }
        protected override void LoadContent()
        {
            #region Screen Bounds
            screenBounds = new Rectangle(0, 0, this .GraphicsDevice.Viewport.Width, this .GraphicsDevice.Viewport.Height);
            titleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;
            #endregion

            #region Textures
            // The same cloud texture backs both layouts and their drop shadows.
            messageBoxTexture = content.Load<Texture2D>("Fonts/MessageCloud");
            #endregion

            #region Fonts
            // messageFont measures and draws all message text and the countdown; labelFont only
            // draws the button label, at half scale.
            messageFont = content.Load<SpriteFont>("Fonts/Parma28");
            labelFont = content.Load<SpriteFont>("Fonts/DayRoman36");
            #endregion

            #region Text Labels    
            ButtonAString = "Continue";
            #endregion

            base.LoadContent();
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Starts a mission-layout message: stores the text, timing and coin image (null draws no
        /// coin), clears the offsets and enters MessageUp. It resets neither the alphas nor
        /// messageTimer, which only MessageReset zeroes. It also does not enable the component, so
        /// after an earlier message turned Enabled and Visible off, the caller has to turn them
        /// back on for Update and Draw to run.
        /// </summary>
        public void MissionDisplayStart(string mission, bool timedMessage, float messageDisplayTime, Texture2D coinStill)
        {
            this.message = mission;
            this.timedMessage = timedMessage;
            this.messageDisplayTime = messageDisplayTime;
            this.coinStill = coinStill;
            messageOffsetX = 0;
            messageOffsetY = 0;
            messageType = MessageType.missionDisplay;
            messageScreen = MessageScreen.MessageUp;
            // In this class the flag is lowered only when a fade-out reaches Off.
            GameplayScreen.GameMessageOn = true;
        }
        /// <summary>
        /// Starts a canned message. The if chain sets message and its offsets for the chosen value,
        /// and then the state enters MessageUp. The ifs are independent, but the values are
        /// distinct, so at most one branch runs. messageDisplayTime is in seconds, because Update
        /// adds elapsed seconds to messageTimer.
        /// </summary>
        public void GameMessageStart(MessageChoice messageChoice, bool timedMessage, float messageDisplayTime)
        {
            this.messageChoice = messageChoice;
            this.timedMessage = timedMessage;
            this.messageDisplayTime = messageDisplayTime;
                      
              if (this.messageChoice == MessageChoice.OpeningText)          
            {
                message = "Seeking refuge from the hustle and bustle of daily life,\n" +
                "on a solitary vacation somewhere in the mountains,\n" +
                "you are asleep in your tent as the sun rises, a new day dawning.\n" +
                "But on this day nature has other plans.\n" +
                "You will be tested and challenged.\nBecoming a hero....well....that's up to you.";
                messageOffsetX = 0;
                // Negative Y lifts the text 300 pixels above the bottom anchor used by the
                // GameMessage layout.
                messageOffsetY = -300;
            }
              if (this.messageChoice == MessageChoice.FollowChopper)
            {
                message = "Follow the chopper.\nFind the survivors.";
                messageOffsetX = 0;
                messageOffsetY = 0;
            }
             if (this.messageChoice == MessageChoice.ToPickUpzone)
            {
                message = "Lead the survivors\nto the pickup zone.\nRescue them all to\ncomplete the mission.";
                messageOffsetX = 0;
                messageOffsetY = 0;
            }
            if (this.messageChoice == MessageChoice.EveryOneKilledMap)
            {
                // Picks one of five hint texts. Each case from 0 to 4 sets message, so any value
                // outside those cases would keep the old text.
                int hint = Engine.Random.Next(5);
                switch (hint)
                {
                    case 0:
                        message = "Everyone is dead!\nMaybe if I slow down a little...";
                        break;
                    case 1:
                        message = "They're all dead!\nI should Zoom out for a better\n" +
                           "view of my surroundings, figure\n" +
                           "out where the trees are and then\n" +
                           "zoom back in and use them for cover.";
                        break;
                    case 2:
                        message = "I've killed everyone!\nI should remember that the\n" +
                           "rain is heavier when I zoom out\n" +
                           "and lighter when I zoom in.";
                        break;
                    case 3:
                        message = "If I need aid, I can throw\na flare by pressing Y.";
                        break;
                    case 4:
                        message = "I can't believe they're all dead!\nI should Zoom out for a better\n" +
                       "view of my surroundings, figure\n" +
                       "out where the trees are and then\n" +
                       "zoom back in and use them for cover.";
                        break;
                }
                messageOffsetX = 0;
                messageOffsetY = 0;
            }

            if (this.messageChoice == MessageChoice.EveryOneKilledCave)
            {
                // Same pattern with three hints, cases 0 to 2.
                int hint = Engine.Random.Next(3);
                switch (hint)
                {
                    case 0:
                        message = "Everyone is dead!\nI should get out\nof here...Now!";
                        break;
                    case 1:
                        message = "They're all dead!\nIt's time to leave this dark\n" +
                           "wet place.  And next time,\n" +
                           "I'll Zoom out for a better\n" +
                           "view of my surroundings.";
                        break;
                    case 2:
                        message = "Everyone is dead!\nI have a flashlight.\n" +
                           "Maybe I should use it.\n" +
                           "But now It's time to go.";
                        break;
                }
                messageOffsetX = 0;
                messageOffsetY = 0;
            }

            if (this.messageChoice == MessageChoice.NoMoreFlares)
            {
                message = "Argh..I'm out of flares.";
                messageOffsetX = 0;
                messageOffsetY = 0;               
            }
            if (this.messageChoice == MessageChoice.GameSaved)
            {
                message = "Game Saved";
                // Shifts the box 500 pixels right of the safe-area center; the save and load
                // notices below use the same kind of sideways shift.
                messageOffsetX = 500;
                messageOffsetY = 0;
            }
             if (this.messageChoice == MessageChoice.GameLoaded)
            {
                message = "Game Loaded";
                messageOffsetX = 500;
                messageOffsetY = 0;
            }

             if (this.messageChoice == MessageChoice.GameSaveDisabled)
             {
                 message = "Auto Save Disabled";
                 messageOffsetX = 400;
                 messageOffsetY = 0;
             }

             if (this.messageChoice == MessageChoice.EveryoneRescued)
             {
               message = "Congratulations!\nYou rescued everyone in the party\nand completed this mission.";
               messageOffsetX = 0;
               messageOffsetY = 0;

             }

             if (this.messageChoice == MessageChoice.MissionIncomplete)
             {
                 message = "Mission Incomplete";
                 messageOffsetX = 0;
                 messageOffsetY = 0;

             }

            if (this.messageChoice == MessageChoice.FatherAndSonReward)
            {
                message = "Congratulations!\nFor rescuing everyone in the party,\nyou have earned the Father Son Bond\nReward and received a flare!";
                messageOffsetX = 0;
                messageOffsetY = 0;
            }

            if (this.messageChoice == MessageChoice.InjuredChildReward)
            {
                message = "Congratulations!\nFor rescuing everyone in the party\nincluding an injured child,\nyou have earned the Minor\nSacrifice Reward and received a flare!";
                messageOffsetX = 0;
                messageOffsetY = 0;
            }

            if (this.messageChoice == MessageChoice.MotherAndScoutsReward)
            {
                message = "Congratulations!\nFor rescuing everyone in the party,\nyou have earned the Eternal Gratitude\nReward...and her deep appreciation :)\nOh yeah....and you received a flare.";
                // Shifts the box 300 pixels left of center.
                messageOffsetX = -300;
                messageOffsetY = 0;
            }

            if (this.messageChoice == MessageChoice.GroupSaveReward)
            {
                message = "Congratulations!\nFor rescuing everyone in the party,\nyou have earned the Needs of the Many\nReward and received a flare!";
                messageOffsetX = 0;
                messageOffsetY = 0;
            }

            if (this.messageChoice == MessageChoice.CaveThroughDarknessReward)
            {
                message = "Congratulations!\nFor rescuing everyone in the party,\nyou have earned the Through the\nDarkness Reward and received a flare!";
                messageOffsetX = -300;
                messageOffsetY = 0;
            }

            if (this.messageChoice == MessageChoice.MultipleInjuriesReward)
            {
                message = "Congratulations!\nFor rescuing everyone in the party\nincluding the injured, you have\nearned the Order of the Cross\nReward and received a flare!";
                messageOffsetX = 0;
                messageOffsetY = 0;
            }

            if (this.messageChoice == MessageChoice.FinalMissionAchievedMessage)
            {
                message = "Congratulations!\nFor collecting all of the meritorious\ncoins and rescuing 20 people, you will\nbegin the final mission.";
                messageOffsetX = 0;
                messageOffsetY = 0;
            }

            if (this.messageChoice == MessageChoice.FinalMissionDeniedMessage)
            {
                message = "To play the final mission,\nyou must collect all 6\nmeritorious coins and rescue\n20 people.\nYou can now replay uncompleted\nmissions.";
                messageOffsetX = 0;
                messageOffsetY = 0;
            }

            if (this.messageChoice == MessageChoice.FinalMissionRunForit)
            {
                message = "Run for it!!\nRun for the Helicopter!!";
                messageOffsetX = 0;
                messageOffsetY = 0;
            }
            if (this.messageChoice == MessageChoice.FinalMissionKilledTheChild)
            {
                message = "I can't believe I let the child\ndie. Let's try that again";
                messageOffsetX = 0;
                messageOffsetY = 0;
            }
            if (this.messageChoice == MessageChoice.FinalMissionRescue)
            {
                message = "The rescue basket is unstable\nand there's no way to climb\nup while carrying the child.\n\nSave the child or save yourself!";
                messageOffsetX = 0;
                messageOffsetY = 0;
                // The countdown starts at the display time and falls at the same rate that
                // messageTimer rises. With a timed 10-second message, it reaches 0 just as the
                // fade-out begins; Draw truncates it, so 4.7 shows as 4.
                finalMissionCounter = messageDisplayTime;
            }
            if (this.messageChoice == MessageChoice.CaveEntranceTip)
            {
                message = "I can use my flashlight\nby moving the right thumbstick.\nI can probably use this to fend\noff and kill anything unsavory\nin this deep dark cave.";
                messageOffsetX = 0;
                messageOffsetY = 0;
            }
            if (this.messageChoice == MessageChoice.SurvivalKitAlready)
            {
                message = "You already have a survival\nkit in the valley.\nUse your binoculars to find it.";
                messageOffsetX = 0;
                messageOffsetY = 0;
            }
            if (this.messageChoice == MessageChoice.TutorialOpening)
            {
                message = "           30 SECOND TUTORIAL\n" +
                "      Acid Rain offers unique gameplay,\n" + 
                "13 progressively challenging missions for only $1\n" + 
                "\n" +
                "      Use the Zoom Camera to Zoom Out.\n" +
                "This gives you a strategic advantage allowing\n" +
                "you to see placement of trees and enemies.";
                messageOffsetX = 0;
                messageOffsetY = 0;
            }
            if (this.messageChoice == MessageChoice.TutorialOpening1)
            {
                message = "However, zooming out increases the amount\n" +
                "of Acid Rain making movement very difficult.\n" +
                "Pressing A resets zoom to the ideal level of\n" +
                "rain for movement.\n" +
                "\nZoom out, plan your move, press A, move and\n" +
                "dodge. You are allowed to play at any zoom level.";
                messageOffsetX = 0;
                messageOffsetY = 0;
            }
            if (this.messageChoice == MessageChoice.TutorialTryZoomOut)
            {
                message = "               Try it now.\n" + 
                "    Press Left Trigger to Zoom out.\n" + 
                "\n" +
                "Note how the rain increases and you\n" +
                "have cloud cover obscuring your view.";
                messageOffsetX = 0;
                messageOffsetY = 0;
            }
            if (this.messageChoice == MessageChoice.TutorialTryZoomIn)
            {
                message = "Press Right Trigger to Zoom in.\n" + 
                  "    Don't Zoom too far in.";
                messageOffsetX = 0;
                messageOffsetY = 0;
            }
            if (this.messageChoice == MessageChoice.TutorialPressA)
            {
                message = "Press A to Reset Zoom\n" +
                  "to the ideal Zoom level.";
                messageOffsetX = 0;
                messageOffsetY = 0;
            }
            if (this.messageChoice == MessageChoice.RainTip)
            {
                message = "               One final Tip\n" + 
                "The rain is pure 2D meaning it travels\n" +
                "from the top of the screen to the bottom,\n" +
                "never hitting the ground.  Trees provide cover.\n" +
                "\nA mission is complete when you save everyone.\n" +
                "Incomplete missions are recycled and replayed.\n" +
                "Collect all 6 rewards and save 20 people\n" +
                "to qualify for the last heroic mission."; 
                messageOffsetX = 0;
                messageOffsetY = 0;
            }
             // Set after the chain, so every choice uses the bottom layout and starts fading in.
             messageType = MessageType.GameMessage;
             messageScreen = MessageScreen.MessageUp;
             GameplayScreen.GameMessageOn = true;
        }
        #endregion
        #region Update
        /// <summary>
        /// Each frame, this measures the text, builds textPosition and backgroundRectangle,
        /// advances the timer for timed messages and then runs one fade step. The MessageDown
        /// branch runs before the MessageUp check, so a timer that expires this frame starts fading
        /// out in the same frame.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            float time = (float)gameTime.ElapsedGameTime.TotalSeconds;
            #region Test For Text Position
            textSize = messageFont.MeasureString(message);
            textOrigin = messageFont.MeasureString(message) / 2;
            if (messageType == MessageType.missionDisplay)
            {
                // Mission layout: centered horizontally, with the top of the text half a text
                // height below the safe area's top edge.
                textPosition = new Vector2(titleSafeArea.Center.X - textSize.X / 2 + messageOffsetX, titleSafeArea.Top + textSize.Y / 2 + messageOffsetY);
            }
            else
            {
            // Game layout: centered horizontally, with the bottom of the text 50 pixels above the
            // safe area's bottom. Example: a 400x100 text, safe center X of 640 and bottom of 684
            // give position (440, 534) before offsets.
            textPosition = new Vector2(titleSafeArea.Center.X - textSize.X / 2 + messageOffsetX, titleSafeArea.Bottom - (textSize.Y + 50) + messageOffsetY);
            }
            // The box is the text padded by hPad and vPad. For the 400x100 text at (440, 534), it
            // is (376, 486, 528, 196).
            backgroundRectangle = new Rectangle(
                (int)textPosition.X - hPad,
                (int)textPosition.Y - vPad,
                (int)textSize.X + hPad * 2,
                (int)textSize.Y + vPad * 2);


              #endregion
            if (timedMessage)
            {
                // The rescue countdown only runs while the message is timed.
                if (messageChoice == MessageChoice.FinalMissionRescue)
                {
                    finalMissionCounter -= time;
                }
                #region messageTimer
                messageTimer += time;
                // Once messageTimer passes messageDisplayTime, the state is forced to MessageDown,
                // even during fade-in. MessageReset zeroes the timer when the fade ends.
                if (messageTimer >= messageDisplayTime)
                {
                    messageScreen = MessageScreen.MessageDown;
                }
                #endregion
            }
            // MessageDown to Clear Screen
            if (messageScreen == MessageScreen.MessageDown)
            {
                // The opening text fades out with a camera zoom instead of the normal fade. The
                // camera is pinned so the player start sits at the screen center, and the fade
                // ends only when the scale reaches 1.
                if (messageChoice == MessageChoice.OpeningText)
                {
                    ScreenManager.Camera.Position.X = GameplayScreen.PlayerStartPos.X - GraphicsDevice.Viewport.Width / 2;
                    ScreenManager.Camera.Position.Y = GameplayScreen.PlayerStartPos.Y - GraphicsDevice.Viewport.Height / 2;

                    // Scale grows by 0.005 per frame, so starting from 0.5 it takes 100 frames.
                    // Meanwhile the alphas drop by 0.02 per frame (0.1 for the shadows), each
                    // clamped to 0..1 before its step.
                    if (ScreenManager.Camera.scale < 1f)
                    {
                        ScreenManager.Camera.scale += 0.005f;
                        messageBackAlpha = MathHelper.Clamp(messageBackAlpha, 0, 1);
                        messageBackAlpha -= 0.02f;
                        messageBackAlphaShadow = MathHelper.Clamp(messageBackAlphaShadow, 0, 1);
                        messageBackAlphaShadow -= 0.1f;
                        messageTextAlpha = MathHelper.Clamp(messageTextAlpha, 0, 1);
                        messageTextAlpha -= 0.02f;
                        messageTextAlphaShadow = MathHelper.Clamp(messageTextAlphaShadow, 0, 1);
                        messageTextAlphaShadow -= 0.1f;
                    }
                    else
                    {
                        // Same ending as MessageDown: the state goes Off, alphas and timer are
                        // zeroed, the flag is lowered, and the component is disabled so Update and
                        // Draw stop being called.
                        messageScreen = MessageScreen.Off;
                        MessageReset();
                        GameplayScreen.GameMessageOn = false;
                        Enabled = Visible = false;
                    }
                }
                else
                {
                MessageDown();
                }
            }
            // Fade-in step; MessageUp switches to On when it finishes.
            if (messageScreen == MessageScreen.MessageUp)
            {
                MessageUp();
            }
            base.Update(gameTime);
        }
        #endregion
        #region Draw
        /// <summary>
        /// Draws everything in one alpha-blended batch from the state left by Update. Both layouts
        /// draw a black shadow box offset 20 pixels, then the box, then the text twice: black one
        /// pixel down and right, then red on top.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            if (messageType == MessageType.missionDisplay)
            {
                spriteBatch.Draw(
                messageBoxTexture,
                new Rectangle(            //drop shadow
                    backgroundRectangle.X + 20,
                    backgroundRectangle.Y + 20,
                    backgroundRectangle.Width,
                    backgroundRectangle.Height),
                new Color(0, 0, 0, messageBackAlphaShadow));
            // The mission box is offset like its shadow, made 35 pixels narrower plus coinOffset,
            // and made 40 pixels shorter, leaving room for the coin at the right.
            spriteBatch.Draw(
                messageBoxTexture,
                new Rectangle(
                    backgroundRectangle.X + 20,
                    backgroundRectangle.Y + 20,
                    backgroundRectangle.Width - 35 + coinOffset,
                    backgroundRectangle.Height - 40),
                new Color(1, 1, 1, messageBackAlpha));

                //text
                spriteBatch.DrawString(messageFont, message, new Vector2(textPosition.X + 1, textPosition.Y + 1), new Color(0, 0, 0, messageTextAlpha));
                spriteBatch.DrawString(messageFont, message, textPosition, new Color(.92f, 0, 0, messageTextAlpha));

            // The coin is drawn at 0.3 scale around its center, 30 pixels in from the box's right
            // edge. A black copy offset 5 pixels, with 0.7 less alpha, serves as its shadow.
            if (coinStill != null)
            {
                coinOffset = 45;
                spriteBatch.Draw(coinStill, new Vector2(backgroundRectangle.X + 5 + backgroundRectangle.Width - 30, backgroundRectangle.Center.Y + 5), null, new Color(0, 0, 0, messageBackAlpha - .7f), 0, new Vector2(coinStill.Width / 2, coinStill.Height / 2), .3f, SpriteEffects.None, 0f);
                spriteBatch.Draw(coinStill, new Vector2(backgroundRectangle.X + backgroundRectangle.Width - 30, backgroundRectangle.Center.Y), null, new Color(1, 1, 1, messageBackAlpha), 0, new Vector2(coinStill.Width / 2, coinStill.Height / 2), .3f, SpriteEffects.None, 0f);
            }
            else
            {
                coinOffset = 0;
            }

            }

            else
            {  
                spriteBatch.Draw(
                messageBoxTexture,
                new Rectangle(            //drop shadow
                    backgroundRectangle.X + 20,
                    backgroundRectangle.Y + 20,
                    backgroundRectangle.Width,
                    backgroundRectangle.Height),
                new Color(0, 0, 0, messageBackAlphaShadow));
            spriteBatch.Draw(
                messageBoxTexture,
                new Rectangle(
                    backgroundRectangle.X,
                    backgroundRectangle.Y,
                    backgroundRectangle.Width,
                    backgroundRectangle.Height),
                new Color(1, 1, 1, messageBackAlpha));

            spriteBatch.DrawString(messageFont, message,
                new Vector2(textPosition.X + 1, textPosition.Y + 1),
                new Color(0, 0, 0, messageTextAlpha));

            spriteBatch.DrawString(messageFont, message,
                new Vector2(textPosition.X, textPosition.Y),
                new Color(.92f, 0, 0, messageTextAlpha));
            
            // Countdown drawn at twice the size near the safe-area center, truncated to whole
            // seconds.
            if (messageChoice == MessageChoice.FinalMissionRescue)
            {
                spriteBatch.DrawString(messageFont, ((int)finalMissionCounter).ToString(),
                new Vector2(titleSafeArea.Center.X - 20 + 1, titleSafeArea.Center.Y - 40 + 1),
                new Color(0, 0, 0, messageTextAlpha), 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);

                spriteBatch.DrawString(messageFont, ((int)finalMissionCounter).ToString(),
                    new Vector2(titleSafeArea.Center.X - 20, titleSafeArea.Center.Y - 40),
                    new Color(.92f, 0, 0, messageTextAlpha), 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
            }
            }

            // Untimed messages wait for outside input, so they show the Continue label and a
            // button icon, both faded along with the box alpha.
            if (!timedMessage)
            {
                #region Text Labels
                spriteBatch.DrawString(labelFont, ButtonAString,
                    new Vector2(textPosition.X + backgroundRectangle.Width / 3, textPosition.Y + backgroundRectangle.Height - ScreenManager.ButtonA.Height - 42),
                    new Color(0, 0, 0, messageBackAlpha), 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 0);
                #endregion
                #region Buttons
                // The tutorial zoom steps show the left or right trigger icon instead of A, and
                // IsButtonPressed picks the pressed image. All icons are placed using ButtonA's
                // height and drawn at 0.6 scale.
                if (messageChoice == MessageChoice.TutorialTryZoomOut)
                {
                    if (IsButtonPressed)
                    {
                        spriteBatch.Draw(ScreenManager.LeftTriggerPressed, new Vector2(textPosition.X + backgroundRectangle.Width/3 - 35, textPosition.Y + backgroundRectangle.Height - ScreenManager.ButtonA.Height - 45),
                    null, new Color(255, 255, 255, messageBackAlpha), 0, new Vector2(0, 0), .6f, SpriteEffects.None, 0);  
                    }
                    else
                    {
                        spriteBatch.Draw(ScreenManager.LeftTrigger, new Vector2(textPosition.X + backgroundRectangle.Width/3 - 35, textPosition.Y + backgroundRectangle.Height - ScreenManager.ButtonA.Height - 45),
                    null, new Color(255, 255, 255, messageBackAlpha), 0, new Vector2(0, 0), .6f, SpriteEffects.None, 0);                        
                    }                    
                }
                else if (messageChoice == MessageChoice.TutorialTryZoomIn)
                {
                    if (IsButtonPressed)
                    {
                        spriteBatch.Draw(ScreenManager.RightTriggerPressed, new Vector2(textPosition.X + backgroundRectangle.Width/3 - 35, textPosition.Y + backgroundRectangle.Height - ScreenManager.ButtonA.Height - 45),
                    null, new Color(255, 255, 255, messageBackAlpha), 0, new Vector2(0, 0), .6f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        spriteBatch.Draw(ScreenManager.RightTrigger, new Vector2(textPosition.X + backgroundRectangle.Width/3 - 35, textPosition.Y + backgroundRectangle.Height - ScreenManager.ButtonA.Height - 45),
                    null, new Color(255, 255, 255, messageBackAlpha), 0, new Vector2(0, 0), .6f, SpriteEffects.None, 0);
                    }
                }
                else if (IsButtonPressed)
                {
                    spriteBatch.Draw(ScreenManager.ButtonAPressed, new Vector2(textPosition.X + backgroundRectangle.Width/3 - 35, textPosition.Y + backgroundRectangle.Height - ScreenManager.ButtonA.Height - 45),
                    null, new Color(255, 255, 255, messageBackAlpha), 0, new Vector2(0, 0), .6f, SpriteEffects.None, 0);
                }
                else
                {
                    spriteBatch.Draw(ScreenManager.ButtonA, new Vector2(textPosition.X + backgroundRectangle.Width / 3 - 35, textPosition.Y + backgroundRectangle.Height - ScreenManager.ButtonA.Height - 45),
                   null, new Color(255, 255, 255, messageBackAlpha), 0, new Vector2(0, 0), .6f, SpriteEffects.None, 0);
                }
                #endregion
            }

            spriteBatch.End();
            base.Draw(gameTime);
        }
        #endregion
        #region Fade Message Logic
        /// <summary>
        /// Public fade-out step, one call per frame. While messageBackAlpha is above 0, it lowers
        /// the box and text alphas by 0.05 and the shadows by 0.3. From about 0.84, that takes 17
        /// steps (0.84 - 17 * 0.05 is about -0.01). The next call turns the message Off, zeroes the
        /// fade values through MessageReset, lowers GameplayScreen.GameMessageOn and disables the
        /// component.
        /// </summary>
        public void MessageDown()
        {
            if (messageBackAlpha > 0)
            {
                messageBackAlpha = MathHelper.Clamp(messageBackAlpha, 0, 1);
                messageBackAlpha -= .05f;
                messageBackAlphaShadow = MathHelper.Clamp(messageBackAlphaShadow, 0, 1);
                messageBackAlphaShadow -= .3f;
                messageTextAlpha = MathHelper.Clamp(messageTextAlpha, 0, 1);
                messageTextAlpha -= .05f;
                messageTextAlphaShadow = MathHelper.Clamp(messageTextAlphaShadow, 0, 1);
                messageTextAlphaShadow -= .3f;
            }
            else
            {
                messageScreen = MessageScreen.Off;
                MessageReset();
                GameplayScreen.GameMessageOn = false;
                Enabled = Visible = false;
            }
        }

        /// <summary>
        /// Fade-in step. While messageBackAlpha is below messageBackAlphaFinal, it adds 0.07 to the
        /// box and its shadow, and 0.2 and 0.15 to the text alphas, each clamped first (shadows to
        /// 0..0.4). From 0, the box alpha reaches about 0.84 after 12 steps, and the next call
        /// switches to On. IsButtonPressed is cleared on every call.
        /// </summary>
        private void MessageUp()
        {
            IsButtonPressed = false;
            if (messageBackAlpha < messageBackAlphaFinal)
            {
                messageBackAlpha = MathHelper.Clamp(messageBackAlpha, 0, 1);
                messageBackAlpha += .07f;
                messageBackAlphaShadow = MathHelper.Clamp(messageBackAlphaShadow, 0, .4f);
                messageBackAlphaShadow += .07f;
                messageTextAlpha = MathHelper.Clamp(messageTextAlpha, 0, 1);
                messageTextAlpha += .2f;
                messageTextAlphaShadow = MathHelper.Clamp(messageTextAlphaShadow, 0, .4f);
                messageTextAlphaShadow += .15f;
            }
            else
            {
            messageScreen = MessageScreen.On;
            }
        }

        /// <summary>
        /// Zeroes the four alphas and messageTimer, so the next message fades in from transparent
        /// and times from zero. It is called whenever a fade-out reaches Off. finalMissionCounter
        /// and the offsets are left as they are.
        /// </summary>
        public void MessageReset()
        {
            messageBackAlpha = 0f;
            messageBackAlphaShadow = 0f;
            messageTextAlpha = 0f;
            messageTextAlphaShadow = 0f;
            messageTimer = 0f;
        }
        #endregion
    }
}
