#region File Description
//-----------------------------------------------------------------------------
// TreasuresScreen.cs
// 
//-----------------------------------------------------------------------------
#endregion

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
#endregion

namespace AcidRain
{
    // The treasures screen shows the collected coins above the treasure chest
    // and draws blanks with labels for the coins that are still missing.
    class TreasuresScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Private content manager for this screen, created in LoadContent and unloaded in
        /// UnloadContent, so the backdrop, the blank and the coin textures are all freed together
        /// when the screen unloads.
        /// </summary>
        ContentManager content;
        /// <summary>
        /// Taken from the game's service container in LoadContent and used for the coin flip and
        /// select sounds in HandleInput.
        /// </summary>
        AudioManager audioManager;

        /// <summary>
        /// Drawn as a 100 by 100 square, tinted gold and faded with coinAlpha, centred behind the
        /// coin that is currently chosen.
        /// </summary>
        Texture2D coinBackdrop;
        SpriteFont font;

        // New Treasure Chest Experiment
        List<Vector2> coinPosList = new List<Vector2>();
        /// <summary>
        /// Parallel to coinPosList: LoadContent adds one position and one texture per collected
        /// coin in the same step, so the same index picks a coin's texture and its place.
        /// </summary>
        List<Texture2D> coinTexList = new List<Texture2D>();

        // New Treasure Chest Experiment
        int coinChoice;
        /// <summary>
        /// Label for the A button; its measured centre sets textOrigin and textPosition.
        /// </summary>
        string ButtonString;
        /// <summary>
        /// Set once select is pressed and not cleared here, so Draw shows the pressed A button icon
        /// from then on.
        /// </summary>
        bool IsButtonAPressed;
        /// <summary>
        /// Hint shown only while two or more coins are collected and the player has not yet moved
        /// left or right.
        /// </summary>
        string moveString;
        Vector2 moveStringPos;
        /// <summary>
        /// Centre of moveString, half its measured size, so the hint can be drawn centred and
        /// scaled about its middle.
        /// </summary>
        Vector2 moveOrigin;
        Vector2 leftThumbPos;
        /// <summary>
        /// Bottom centre of the thumbstick texture, so the stick image stands on leftThumbPos and
        /// grows upward when it pulses.
        /// </summary>
        Vector2 leftThumbOrigin;
        /// <summary>
        /// Set by the first left or right input; from then on Draw hides the hint and runs the icon
        /// particles instead.
        /// </summary>
        public bool IsLeftThumbStickPressed;
        /// <summary>
        /// Guards RunIconParticles so the burst starts on one frame only, not on every frame after
        /// the first move.
        /// </summary>
        bool iconParticlesOnce = true;

        /// <summary>
        /// Shared sprite batch owned by the screen manager; Draw calls Begin and End on it each
        /// frame.
        /// </summary>
        SpriteBatch spriteBatch;

        Vector2 textOrigin;
        Vector2 textPosition;
        Vector2 titlePosition;
        Vector2 titleOrigin1;
        Vector2 titleOrigin2;
        Color color;
        /// <summary>
        /// Turned on by Update once the chest animation reaches its open stage; nothing here turns
        /// it off, so the blow up keeps drawing after that.
        /// </summary>
        bool drawCoinBlowUp;
        Rectangle titleSafeArea;

        /// <summary>
        /// True while the chest sequence runs; Update clears it once when the chest has faded out,
        /// so the return to the main menu happens only once.
        /// </summary>
        bool treasureChestOn = true;
        string treasureText1;
        string treasureText2;
        Texture2D coinBlank;

        /// <summary>
        /// Labels for the missing coins; the line breaks and leading spaces shape each label into a
        /// small centred block, and Draw measures the whole block to find its middle.
        /// </summary>
        string handShakeLabel;
        string heartLabel;
        string medicalLabel;
        string injuredChildLabel;
        string throughDarknessLabel;
        string groupCoinLabel;
        /// <summary>
        /// Scale of the blown up coin: CoinReset sets it to 0.5, CoinUp raises it toward 1 and
        /// CoinDown lowers it toward 0.
        /// </summary>
        float stillScale = 0.5f;
        /// <summary>
        /// Opacity of the blown up coin and its backdrop, from 1 down to 0 as CoinDown runs.
        /// </summary>
        float coinAlpha = 1f;
        #endregion

        #region Events

        /// <summary>
        /// Raised from HandleInput when the player presses select, before the button and fade flags
        /// are set, so handlers run first.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;

        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public TreasuresScreen()
        {
            // One second to fade the screen in and half a second to fade it out; both drive
            // TransitionAlpha, which every Draw colour uses.
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        /// <summary>
        /// Loads graphics content for this screen into its own ContentManager,
        /// builds the list of collected coins and turns on the treasure chest.
        /// </summary>
        public override void LoadContent()
        {

            // The manager is made only once, so a repeated LoadContent reuses it instead of making
            // a second one.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            // Load content belonging to the screen manager.
            titleSafeArea = ScreenManager.Game.GraphicsDevice.Viewport.TitleSafeArea;
            // The game's shared menu font is used, so it is not loaded or unloaded through this
            // screen's content manager.
            coinBackdrop = content.Load<Texture2D>("Background/Map/WorldRectangle");
            audioManager = (AudioManager)ScreenManager.Game.Services.GetService(typeof(AudioManager));
            font = ScreenManager.MenuFont;

            coinBlank = content.Load<Texture2D>("Treasures/coinBlank");
            handShakeLabel = "Father\n  Son\n Bond";
            heartLabel = " Eternal\nGratitude";
            medicalLabel = "Order\nof the\nCross";
            injuredChildLabel = " Minor\nSacrifice";
            throughDarknessLabel = "Through\nDarkness";
            groupCoinLabel = "Needs\nof the\nMany";

            ButtonString = "Continue";

            moveString = "Move Left Stick";
            // If the hint measures 200 by 40, moveOrigin is (100, 20) and moveStringPos becomes
            // (Left + 90, Bottom - 20), centring the text half its height above the bottom edge.
            moveOrigin = font.MeasureString(moveString) / 2;
            leftThumbOrigin = new Vector2(ScreenManager.LeftThumbStick.Width / 2, ScreenManager.LeftThumbStick.Height);
            // The stick's bottom centre sits half the stick's height above the centre of the hint
            // text, at the same X.
            leftThumbPos = new Vector2(titleSafeArea.Left + moveOrigin.X - 10, titleSafeArea.Bottom - (moveOrigin.Y + (leftThumbOrigin.Y / 2f)));
            moveStringPos = new Vector2(titleSafeArea.Left + moveOrigin.X - 10, titleSafeArea.Bottom - moveOrigin.Y);

            // Coin Position Stuff
            if (StaticGameVariables.TreasureHandShake)
            {
                // Each collected coin gets a fixed place in a three by two grid about the safe
                // area centre: X offsets -110, -10 and +90, Y offsets -78 and +22. The place
                // depends on the coin, not on its list index, so with only Heart and GroupSave
                // collected, index 0 is at (Center.X - 10, Center.Y - 78) and index 1 at (Center.X
                // + 90, Center.Y + 22).
                coinPosList.Add(new Vector2(titleSafeArea.Center.X - 110, titleSafeArea.Center.Y - 78));
                coinTexList.Add(content.Load<Texture2D>("Treasures/HandShakeFinal"));
            }

            if (StaticGameVariables.TreasureHeart)
            {
                
                coinPosList.Add(new Vector2(titleSafeArea.Center.X - 10, titleSafeArea.Center.Y - 78));
                coinTexList.Add(content.Load<Texture2D>("Treasures/HeartFinal"));
            }

            if (StaticGameVariables.TreasureMedical)
            {
                coinPosList.Add(new Vector2(titleSafeArea.Center.X + 90, titleSafeArea.Center.Y - 78));
                coinTexList.Add(content.Load<Texture2D>("Treasures/MedicalFinal"));
            }

            if (StaticGameVariables.TreasureInjuredChild)
            {
                coinPosList.Add(new Vector2(titleSafeArea.Center.X - 110, titleSafeArea.Center.Y + 22));
                coinTexList.Add(content.Load<Texture2D>("Treasures/InjuredChildFinal"));
            }

            if (StaticGameVariables.TreasureThroughDarkness)
            {
                coinPosList.Add(new Vector2(titleSafeArea.Center.X - 10, titleSafeArea.Center.Y + 22));
                coinTexList.Add(content.Load<Texture2D>("Treasures/ThroughDarknessFinal"));
            }

            if (StaticGameVariables.TreasureGroupSave)
            {
                coinPosList.Add(new Vector2(titleSafeArea.Center.X + 90, titleSafeArea.Center.Y + 22));
                coinTexList.Add(content.Load<Texture2D>("Treasures/GroupFinal"));
            }

            // The two instruction lines are measured later in this method, so the text must be set
            // first.
            treasureText1 = "Collect all 6 meritorious coins and";
            treasureText2 = "rescue 20 people to play the final mission.";

            // Get a reference to the single, shared SpriteBatch.
            spriteBatch = ScreenManager.SpriteBatch;

            // Measure the size of the text using the font.
            textOrigin = font.MeasureString(ButtonString) / 2;

            // Set the position of the text to be horizontally centered within
            // the screen and just above the bottom of the title safe area.
            textPosition = new Vector2(
                ScreenManager.titleSafeArea.Center.X,
                ScreenManager.titleSafeArea.Bottom - textOrigin.Y / 2 - 4);

            // Set the position near the top of the screen and center it horizontally.
            titlePosition = new Vector2(ScreenManager.titleSafeArea.Center.X, 0);

            // Measure the size of the text at the natural scale and then calculate the
            // center.
            titleOrigin1 = font.MeasureString(treasureText1) / 2;
            titleOrigin2 = font.MeasureString(treasureText2) / 2;

            // Set the text color to red.
            color = Color.Red;

            // Disable Deaths.
            ScreenManager.deathMenuCinematic.Enabled = ScreenManager.deathMenuCinematic.Visible = false;

            // Disable the tracking array.
            ScreenManager.trackingMenuCinematic.Enabled = ScreenManager.trackingMenuCinematic.Visible = false;

            // Disable the kissMenuCinematic array.
            ScreenManager.kissMenuCinematic.Enabled = ScreenManager.kissMenuCinematic.Visible = false;

            // Disable the handShakeMenuCinematic array.
            ScreenManager.handShakeMenuCinematic.Enabled = ScreenManager.handShakeMenuCinematic.Visible = false;

            // Disable the injuredManCinematic array.
            ScreenManager.injuredManCinematic.Enabled = ScreenManager.injuredManCinematic.Visible = false;

            // Disable the throughDarknessCinematic array.
            ScreenManager.throughDarknessCinematic.Enabled = ScreenManager.throughDarknessCinematic.Visible = false;

            // Disable the caveRunCinematic array.
            ScreenManager.caveRunCinematic.Enabled = ScreenManager.caveRunCinematic.Visible = false;

            // Disable the rescueStillShots array.
            ScreenManager.rescueStillShots.Enabled = ScreenManager.rescueStillShots.Visible = false;

            // The treasure chest component is switched on here; its alphaAnime and frame
            // countdowns drive the sequence in Update.
            ScreenManager.treasureChest.Enabled = ScreenManager.treasureChest.Visible = true;

        }


        /// <summary>
        /// Unload graphics content used by the screen.
        /// </summary>
        public override void UnloadContent()
        {
            // Unloads every texture loaded through this screen's own manager; the font and the
            // shared button textures belong to the screen manager.
            content.Unload();
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Responds to user input, flipping through the coins or accepting the screen.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Left wraps: from index 0 it goes to the last collected coin. CoinReset runs before
            // the wrap, so the new coin's blow up starts again at half scale and full opacity.
            if (input.IsMenuLeft(ControllingPlayer))
            {
                coinChoice--;
                IsLeftThumbStickPressed = true;
                CoinReset();
                // With one coin both directions leave coinChoice at 0. With no coins, left leaves
                // it at -1; Draw reads the lists only when coinTexList.Count is above 0.
                if (coinChoice < 0) { coinChoice = coinPosList.Count - 1; }
                audioManager.PlaySound("Coinflip");
            }            
            // Right wraps from the last index back to 0; with three coins, index 2 goes to 0.
            if (input.IsMenuRight(ControllingPlayer))
            {
                coinChoice++;
                IsLeftThumbStickPressed = true;
                CoinReset();
                if (coinChoice >= coinPosList.Count) { coinChoice = 0; }
                audioManager.PlaySound("Coinflip");
            }

            // SelectPlayer receives the index of the player who pressed select, which is passed on
            // in the event.
            PlayerIndex SelectPlayer;
            if (input.IsMenuSelect(ControllingPlayer, out SelectPlayer))
            {
                // Raise the accepted event.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(SelectPlayer));

                IsButtonAPressed = true;
                audioManager.PlaySound("SelectA");
                // Tells the screen manager to start the chest fade; Update then waits for the
                // chest's alphaAnime to reach zero before leaving the screen.
                ScreenManager.TreasureChestFadeOut = true;

            }
      }

        /// <summary>
        /// Updates the treasure chest sequence and the coin blow up.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passes false for coveredByOtherScreen, so the base update never gets the covered
            // state while this screen runs.
            base.Update(gameTime, otherScreenHasFocus, false);

            // Updating the treasure chest.
            if (treasureChestOn)
            {
                // Reset to 31 on every update while the chest sequence runs.
                ScreenManager.DrawOrder = 31;
                // After the chest has faded out, the background and main menu screens are added,
                // the chest is switched off, the fade flag is cleared and this screen starts its
                // exit.
                if (ScreenManager.treasureChest.alphaAnime <= 0f)
                {
                    ScreenManager.AddScreen(new BackgroundScreen(), null);
                    ScreenManager.AddScreen(new MainMenuScreen(), null);
                    ScreenManager.treasureChest.Enabled = ScreenManager.treasureChest.Visible = false;
                    ScreenManager.TreasureChestFadeOut = false;
                    treasureChestOn = false;
                    ExitScreen();

                }

                // The coin anim only starts once the chest's boxOpen2 countdown is down to 1 or
                // less; before that the coin keeps its current scale and opacity.
                if (ScreenManager.treasureChest.boxOpen2.FrameCountDown <= 1)
                {
                    // While boxClose's countdown is 7 or more, the coin grows; below 7 it shrinks
                    // and fades.
                    if (ScreenManager.treasureChest.boxClose.FrameCountDown < 7)
                    {
                        // At 0.04 opacity per update CoinDown needs 25 updates to reach alpha 0,
                        // but at 0.2 per update the scale reaches 0 from 1 in 5.
                        CoinDown();
                    }
                    else
                    {
                        // From 0.5, thirteen updates of 0.04 take the scale to 1.02, which the
                        // clamp turns into exactly 1.
                        CoinUp();                        
                        drawCoinBlowUp = true;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the instructions, the coins and the blanks for missing coins.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // The colour is read from ScreenManager.Color on every frame, so the red set in
            // LoadContent is replaced on the first Draw.
            color = ScreenManager.Color;

            float pulsate = 1;

            // Get the elapsed time
            double times = gameTime.TotalGameTime.TotalSeconds;

            // sin(6t) repeats about every 1.05 seconds; adding 1 keeps pulse between 0 and 2.
            float pulse = (float)Math.Sin(times * 6) + 1;

            // pulsate swings between 1.0 and 1.2, so the hint text scales from 0.8 to 1.0 and the
            // thumbstick from 1.2 to 1.4.
            pulsate = pulsate + (pulse * 0.1f);

            // Deferred sorting draws in call order, so each black copy drawn first ends up under
            // the coloured copy drawn after it.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            
            
            // Each instruction line is drawn twice: a black shadow one pixel right and one up,
            // then the coloured text, both at 0.8 scale and centred on the safe area's middle.
            spriteBatch.DrawString(font, treasureText1, new Vector2(titlePosition.X + 1f, titleSafeArea.Bottom - 151f), new Color(0, 0, 0, TransitionAlpha), 0,
               titleOrigin1, .8f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, treasureText1, new Vector2(titlePosition.X, titleSafeArea.Bottom - 150f), new Color(color.R, color.G, color.B, TransitionAlpha), 0,
                titleOrigin1, .8f, SpriteEffects.None, 0);

            spriteBatch.DrawString(font, treasureText2, new Vector2(titlePosition.X + 1f, titleSafeArea.Bottom - 101f), new Color(0, 0, 0, TransitionAlpha), 0,
                titleOrigin2, .8f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, treasureText2, new Vector2(titlePosition.X, titleSafeArea.Bottom - 100f), new Color(color.R, color.G, color.B, TransitionAlpha), 0,
                titleOrigin2, .8f, SpriteEffects.None, 0);

            // The Continue text is drawn only in black, centred on textPosition, with no coloured
            // copy over it.
            spriteBatch.DrawString(font, ButtonString, textPosition, new Color(0, 0, 0, TransitionAlpha), 0,
                textOrigin, 1f, SpriteEffects.None, 0);


            // The A icon sits 130 pixels left of the Continue text and 2 up; both the pressed and
            // the plain image are centred using ButtonA's size.
            if (IsButtonAPressed)
            {
                spriteBatch.Draw(ScreenManager.ButtonAPressed, new Vector2(textPosition.X - 130, textPosition.Y - 2), null,
                    new Color(255, 255, 255, TransitionAlpha), 0f, new Vector2(ScreenManager.ButtonA.Width / 2, ScreenManager.ButtonA.Height / 2),
                    1f, SpriteEffects.None, 0f);
            }

            else
            {
                spriteBatch.Draw(ScreenManager.ButtonA, new Vector2(textPosition.X - 130, textPosition.Y - 2), null,
                    new Color(255, 255, 255, TransitionAlpha), 0f, new Vector2(ScreenManager.ButtonA.Width / 2, ScreenManager.ButtonA.Height / 2),
                    1f, SpriteEffects.None, 0f);
            }

            // The move hint or the particle burst appears only with two or more coins, since with
            // one coin left and right keep the same coin.
            if (coinTexList.Count > 1)
            {
                if (IsLeftThumbStickPressed)
                {
                    if (iconParticlesOnce)
                    {
                        // Runs once at the thumbstick's place on the first frame after the player
                        // moves.
                        ScreenManager.RunIconParticles(leftThumbPos);
                        iconParticlesOnce = false;
                    }
                }
                else
                {
                    // Hint shadow one pixel right and two down, then the white text, both pulsing
                    // with the same scale.
                    spriteBatch.DrawString(font, moveString, new Vector2(moveStringPos.X + 1, moveStringPos.Y + 2), new Color(0, 0, 0, TransitionAlpha), 0,
                        moveOrigin, pulsate - 0.2f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(font, moveString, moveStringPos, new Color(255, 255, 255, TransitionAlpha), 0,
                        moveOrigin, pulsate - 0.2f, SpriteEffects.None, 0);

                    // Draw the thumbstick
                    spriteBatch.Draw(ScreenManager.LeftThumbStick,
                        leftThumbPos, null, new Color(255, 255, 255, TransitionAlpha), 0,
                        leftThumbOrigin, pulsate + 0.2f, SpriteEffects.None, 0);
                }
            }

            // DrawString settings for Labels
            float labelXAdjust = 0f;
            // Gold is given the screen's TransitionAlpha so the labels fade with the screen.
            Color stringColor = Color.Gold;
            stringColor = new Color(stringColor.R, stringColor.G, stringColor.B, TransitionAlpha);
            float stringScale = .5f;

            // Origin points assignments for Labels
            Vector2 handShakeLabelOrigin = font.MeasureString(handShakeLabel) / 2;
            // Each label block is measured on every frame to find its centre, so a label drawn at
            // a coin's spot is centred on it.
            Vector2 heartLabelOrigin = font.MeasureString(heartLabel) / 2;
            Vector2 medicalLabelOrigin = font.MeasureString(medicalLabel) / 2;
            Vector2 injuredChildLabelOrigin = font.MeasureString(injuredChildLabel) / 2;
            Vector2 throughDarknessLabelOrigin = font.MeasureString(throughDarknessLabel) / 2;
            Vector2 groupCoinLabelOrigin = font.MeasureString(groupCoinLabel) / 2;

            // Position points assignments for Coins and Labels
            Vector2 handShakeFinalPos = new Vector2(titleSafeArea.Left + 70, titleSafeArea.Center.Y - 150);
            // With labelXAdjust at 0, the blanks form a V: X values Left + 70, +170 and +270 on
            // the left and Right - 270, -170 and -70 on the right, with Y values Center.Y - 150, -
            // 50 and + 50 going toward the middle.
            Vector2 heartFinalPos = new Vector2((titleSafeArea.Left + 70) + 100 + labelXAdjust, titleSafeArea.Center.Y - 50);
            Vector2 medicalFinalPos = new Vector2((titleSafeArea.Left + 70) + 200 + (labelXAdjust * 2), titleSafeArea.Center.Y + 50);
            Vector2 injuredChildFinalPos = new Vector2((titleSafeArea.Right - 70) - 200 - (labelXAdjust * 2), titleSafeArea.Center.Y + 50);
            Vector2 throughDarknessFinalPos = new Vector2((titleSafeArea.Right - 70) - 100 - labelXAdjust, titleSafeArea.Center.Y - 50);
            Vector2 groupFinalPos = new Vector2(titleSafeArea.Right - 70, titleSafeArea.Center.Y - 150);
            // The blank is drawn with the point 50 pixels right and 50 down from its top left
            // corner placed on the coin's spot.
            Vector2 coinOrigin = new Vector2(50, 50);

            // Alpha dropper for UnCollected Coins Labels and Blanks
            int alphaDrop = 0;
            // The blank shadows fade in only in the last part of a transition: at TransitionAlpha
            // 255, alphaDrop is 95; at 160 or below it stays 0.
            if (TransitionAlpha > 160)
            {
                alphaDrop = TransitionAlpha - 160;
            }

            // Assignments to Draw UnCollected Coins Labels and Blanks
            if (!StaticGameVariables.TreasureHandShake)
            {
                // Each missing coin gets a blank shadow five pixels right and down, the blank
                // itself, then its label with a black shadow one pixel right and two down and gold
                // text over it.
                spriteBatch.Draw(coinBlank, new Vector2(handShakeFinalPos.X + 5f, handShakeFinalPos.Y + 5f), null,
                        new Color(0, 0, 0, alphaDrop), 0f, coinOrigin, 1f, SpriteEffects.None, 0f); // Scale 1f
                spriteBatch.Draw(coinBlank, handShakeFinalPos, null,
                            new Color(255, 255, 255, TransitionAlpha), 0f, coinOrigin, 1f, SpriteEffects.None, 0f); // Scale 1f
                spriteBatch.DrawString(font, handShakeLabel, new Vector2(handShakeFinalPos.X + 1f, handShakeFinalPos.Y + 2f),
                                        new Color(0, 0, 0, TransitionAlpha), 0, handShakeLabelOrigin, stringScale, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, handShakeLabel, handShakeFinalPos, stringColor, 0f,
                                        handShakeLabelOrigin, stringScale, SpriteEffects.None, 0);
            }

            if (!StaticGameVariables.TreasureHeart)
            {
                spriteBatch.Draw(coinBlank, new Vector2(heartFinalPos.X + 5f, heartFinalPos.Y + 5f), null,
                        new Color(0, 0, 0, alphaDrop), 0f, coinOrigin, 1f, SpriteEffects.None, 0f); // Scale 1f
                spriteBatch.Draw(coinBlank, heartFinalPos, null,
                            new Color(255, 255, 255, TransitionAlpha), 0f, coinOrigin, 1f, SpriteEffects.None, 0f); // Scale 1f
                spriteBatch.DrawString(font, heartLabel, new Vector2(heartFinalPos.X + 1f, heartFinalPos.Y + 2f),
                                        new Color(0, 0, 0, TransitionAlpha), 0, heartLabelOrigin, stringScale, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, heartLabel, heartFinalPos, stringColor, 0f,
                                        heartLabelOrigin, stringScale, SpriteEffects.None, 0);
            }
            
            if (!StaticGameVariables.TreasureMedical)
            {
                spriteBatch.Draw(coinBlank, new Vector2(medicalFinalPos.X + 5f, medicalFinalPos.Y + 5f), null,
                        new Color(0, 0, 0, alphaDrop), 0f, coinOrigin, 1f, SpriteEffects.None, 0f); // Scale 1f
                spriteBatch.Draw(coinBlank, medicalFinalPos, null,
                            new Color(255, 255, 255, TransitionAlpha), 0f, coinOrigin, 1f, SpriteEffects.None, 0f); // Scale 1f
                spriteBatch.DrawString(font, medicalLabel, new Vector2(medicalFinalPos.X + 1f, medicalFinalPos.Y + 2f),
                                        new Color(0, 0, 0, TransitionAlpha), 0, medicalLabelOrigin, stringScale, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, medicalLabel, medicalFinalPos, stringColor, 0f,
                                        medicalLabelOrigin, stringScale, SpriteEffects.None, 0);
            }

            if (!StaticGameVariables.TreasureInjuredChild)
            {
                spriteBatch.Draw(coinBlank, new Vector2(injuredChildFinalPos.X + 5f, injuredChildFinalPos.Y + 5f), null,
                        new Color(0, 0, 0, alphaDrop), 0f, coinOrigin, 1f, SpriteEffects.None, 0f); // Scale 1f
                spriteBatch.Draw(coinBlank, injuredChildFinalPos, null,
                            new Color(255, 255, 255, TransitionAlpha), 0f, coinOrigin, 1f, SpriteEffects.None, 0f); // Scale 1f
                spriteBatch.DrawString(font, injuredChildLabel, new Vector2(injuredChildFinalPos.X + 1f, injuredChildFinalPos.Y + 2f),
                                        new Color(0, 0, 0, TransitionAlpha), 0, injuredChildLabelOrigin, stringScale, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, injuredChildLabel, injuredChildFinalPos, stringColor, 0f,
                                        injuredChildLabelOrigin, stringScale, SpriteEffects.None, 0);
            }

            if (!StaticGameVariables.TreasureThroughDarkness)
            {
                spriteBatch.Draw(coinBlank, new Vector2(throughDarknessFinalPos.X + 5f, throughDarknessFinalPos.Y + 5f), null,
                        new Color(0, 0, 0, alphaDrop), 0f, coinOrigin, 1f, SpriteEffects.None, 0f); // Scale 1f
                spriteBatch.Draw(coinBlank, throughDarknessFinalPos, null,
                            new Color(255, 255, 255, TransitionAlpha), 0f, coinOrigin, 1f, SpriteEffects.None, 0f); // Scale 1f
                spriteBatch.DrawString(font, throughDarknessLabel, new Vector2(throughDarknessFinalPos.X + 1f, throughDarknessFinalPos.Y + 2f),
                                        new Color(0, 0, 0, TransitionAlpha), 0, throughDarknessLabelOrigin, stringScale, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, throughDarknessLabel, throughDarknessFinalPos, stringColor, 0f,
                                        throughDarknessLabelOrigin, stringScale, SpriteEffects.None, 0);
            }

            if (!StaticGameVariables.TreasureGroupSave)
            {
                spriteBatch.Draw(coinBlank, new Vector2(groupFinalPos.X + 5f, groupFinalPos.Y + 5f), null,
                        new Color(0, 0, 0, alphaDrop), 0f, coinOrigin, 1f, SpriteEffects.None, 0f); // Scale 1f
                spriteBatch.Draw(coinBlank, groupFinalPos, null,
                            new Color(255, 255, 255, TransitionAlpha), 0f, coinOrigin, 1f, SpriteEffects.None, 0f); // Scale 1f
                spriteBatch.DrawString(font, groupCoinLabel, new Vector2(groupFinalPos.X + 1f, groupFinalPos.Y + 2f),
                                        new Color(0, 0, 0, TransitionAlpha), 0, groupCoinLabelOrigin, stringScale, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, groupCoinLabel, groupFinalPos, stringColor, 0f,
                                        groupCoinLabelOrigin, stringScale, SpriteEffects.None, 0);
            }


            // Draws the coin blow up and large display icon.
            if (drawCoinBlowUp && coinTexList.Count > 0)
            {
                // Backdrop square centred on the chosen coin: the rectangle starts 50 pixels left
                // of and above the coin's spot and is 100 wide and high.
                spriteBatch.Draw(coinBackdrop, new Rectangle((int)coinPosList[coinChoice].X - 50, (int)coinPosList[coinChoice].Y - 50,
                    100, 100), null, new Color(0.82f, 0.73f, 0.38f, coinAlpha));

                // With origin (100, -30) the texture's top left lands at (X - 100 * scale, Y + 30
                // * scale); at scale 0.5 that is (X - 50, Y + 15), and it moves as the coin grows.
                spriteBatch.Draw(coinTexList[coinChoice], coinPosList[coinChoice], null,
                            new Color(1f, 1f, 1f, coinAlpha), 0f, new Vector2(100, -30), stillScale, SpriteEffects.None, 0f);
            }

            spriteBatch.End();
        }

        /// <summary>
        /// Scale Up these still shots.
        /// </summary>
        void CoinUp()
        {
            // Clamping makes the scale exactly 1, so this test stops the growth once the top is
            // reached.
            if (stillScale != 1f)
            {
                stillScale += 0.04f;
                stillScale = MathHelper.Clamp(stillScale, 0f, 1f);
            }
        }

        /// <summary>
        /// Fade out and scale down these still shots.
        /// </summary>
        void CoinDown()
        {
            // Opacity clamps to exactly 0, which stops further changes; the scale drops five times
            // as fast, so the coin has shrunk to nothing by the fifth call while the opacity is
            // still at 0.8.
            if (coinAlpha != 0f)
            {
                coinAlpha -= 0.04f;
                coinAlpha = MathHelper.Clamp(coinAlpha, 0f, 1f);
                stillScale -= 0.20f;
                stillScale = MathHelper.Clamp(stillScale, 0f, 1f);
            }
        }

        /// <summary>
        /// Reset the vars.
        /// </summary>
        void CoinReset()
        {
            // Called on each left or right input, so a newly chosen coin is opaque again and
            // starts its blow up at half scale.
            coinAlpha = 1f;
            stillScale = 0.5f;
        }
        #endregion
    }
}
