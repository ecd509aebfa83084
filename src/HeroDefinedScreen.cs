/*
 * Shows a seven-line quotation, centred and drop-shadowed, with a Continue prompt and an A-button
 * icon, fading in and out over one second. A menu-select press from the controlling player raises
 * Accepted, plays the select sound, queues a background screen and the main menu, and closes this
 * screen. LoadContent measures every string once to get centring origins, and Draw reuses those
 * origins with the screen's TransitionAlpha each frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AcidRain
{
    class HeroDefinedScreen : GameScreen
    {
        ContentManager content;
        AudioManager audioManager;

        string ButtonString;
        bool IsButtonAPressed;
        SpriteBatch spriteBatch;
        SpriteFont font;
        
        Vector2 textOrigin;
        Vector2 textPosition;

        Vector2 titlePosition;
        Vector2 titleOrigin1, titleOrigin2, titleOrigin3, titleOrigin4, titleOrigin5, titleOrigin6, titleOrigin7;
        Color color;
        Rectangle titleSafeArea;

        string heroDefined1, heroDefined2, heroDefined3, heroDefined4, heroDefined5, heroDefined6, heroDefined7;

        
        /// <summary>
        /// Raised before the new screens are added, so handlers see the player index while this
        /// screen is still active.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;


        /// <summary>
        /// One second each way sets how long TransitionAlpha takes to ramp when the screen opens
        /// and closes.
        /// </summary>
        public HeroDefinedScreen()
        {
            this.TransitionOnTime = TimeSpan.FromSeconds(1.0);
            this.TransitionOffTime = TimeSpan.FromSeconds(1.0);
        }



        public override void LoadContent()
        {
            // The manager is created only if none exists yet, so reloading the screen reuses it.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // Line positions come from the viewport's safe area, while the Continue prompt uses
            // ScreenManager.titleSafeArea; the two are separate rectangles.
            titleSafeArea = ScreenManager.Game.GraphicsDevice.Viewport.TitleSafeArea;
            audioManager = (AudioManager)ScreenManager.Game.Services.GetService(typeof(AudioManager));

            ButtonString = "Continue";

            heroDefined1 = "I do not believe in fate or predestination.";
            heroDefined2 = "The Hero creates his own path.";
            heroDefined3 = "He is an ordinary man"; 
            heroDefined4 = "set upon by extraordinary circumstances.";
            heroDefined5 = "The path he chooses is often";
            heroDefined6 = "the most difficult and the most dangerous.";
            heroDefined7 = " Yusuke YoshiMoto, Essay (1823)";

            spriteBatch = ScreenManager.SpriteBatch;
            font = ScreenManager.MenuFont;

            // Half the measured size works as a centre origin, so each string is centred on its
            // position. For a 200 by 40 string the origin is (100, 20).
            textOrigin = font.MeasureString(ButtonString) / 2;
            // Lifts the prompt off the safe-area bottom by half the origin height plus 4. With an
            // origin Y of 20 it sits at Bottom - 14.
            textPosition = new Vector2(ScreenManager.titleSafeArea.Center.X, ScreenManager.titleSafeArea.Bottom - textOrigin.Y / 2 - 4);
            titlePosition = new Vector2(ScreenManager.titleSafeArea.Center.X, 0);
            titleOrigin1 = font.MeasureString(heroDefined1) / 2;
            titleOrigin2 = font.MeasureString(heroDefined2) / 2;
            titleOrigin3 = font.MeasureString(heroDefined3) / 2;
            titleOrigin4 = font.MeasureString(heroDefined4) / 2;
            titleOrigin5 = font.MeasureString(heroDefined5) / 2;
            titleOrigin6 = font.MeasureString(heroDefined6) / 2;
            titleOrigin7 = font.MeasureString(heroDefined7) / 2;
            
            // Only the RGB of this shared colour is kept; Draw replaces its alpha every frame.
            color = ScreenManager.Color;
            // Turns on the manager's full-screen smoke while this screen loads; nothing here turns
            // it off again.
            ScreenManager.fullScreenSmoke.Enabled = ScreenManager.fullScreenSmoke.Visible = true;
        }


        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // Only a select from ControllingPlayer counts, and playerIndex receives which pad
            // actually pressed.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                if (Accepted != null)
                {
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));
                }
                audioManager.PlaySound("SelectA");
                
                // The background is added before the menu so the menu sits above it in the screen
                // stack.
                ScreenManager.AddScreen(new BackgroundScreen(), null);

                ScreenManager.AddScreen(new MainMenuScreen(), null);
                // Set just before ExitScreen, so the pressed icon shows during the one-second
                // fade-out.
                IsButtonAPressed = true;
                ExitScreen();
            }
        }


        public override void UnloadContent()
        {
        }


        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Passing false for coveredByOtherScreen means the base class never treats this screen
            // as covered, whatever the caller reports.
            base.Update(gameTime, otherScreenHasFocus, false);         
        }


        public override void Draw(GameTime gameTime)
        {
            // Copying TransitionAlpha into the colour makes the text fade with the screen's
            // transition.
            color = new Color(color.R, color.G, color.B, TransitionAlpha);

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            // Each line is drawn twice: first in black one pixel right and down as a shadow, then
            // in colour on top. Lines are paired 50 or 55 pixels apart, with wider gaps between
            // pairs.
            spriteBatch.DrawString(font, heroDefined1, new Vector2(titlePosition.X + 1, titleSafeArea.Top + 101),
                                    new Color(0, 0, 0, TransitionAlpha), 0,
                                    titleOrigin1, 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, heroDefined1, new Vector2(titlePosition.X, titleSafeArea.Top + 100), color, 0,
                                    titleOrigin1, 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, heroDefined2, new Vector2(titlePosition.X + 1, titleSafeArea.Top + 151),
                                    new Color(0, 0, 0, TransitionAlpha), 0,
                                    titleOrigin2, 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, heroDefined2, new Vector2(titlePosition.X, titleSafeArea.Top + 150), color, 0,
                                    titleOrigin2, 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, heroDefined3, new Vector2(titlePosition.X + 1, titleSafeArea.Top + 231),
                                    new Color(0, 0, 0, TransitionAlpha), 0,
                                    titleOrigin3, 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, heroDefined3, new Vector2(titlePosition.X, titleSafeArea.Top + 230), color, 0,
                                    titleOrigin3, 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, heroDefined4, new Vector2(titlePosition.X + 1, titleSafeArea.Top + 281),
                                    new Color(0, 0, 0, TransitionAlpha), 0,
                                    titleOrigin4, 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, heroDefined4, new Vector2(titlePosition.X, titleSafeArea.Top + 280), color, 0,
                                    titleOrigin4, 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, heroDefined5, new Vector2(titlePosition.X + 1, titleSafeArea.Top + 371),
                                    new Color(0, 0, 0, TransitionAlpha), 0,
                                    titleOrigin5, 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, heroDefined5, new Vector2(titlePosition.X, titleSafeArea.Top + 370), color, 0,
                                    titleOrigin5, 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, heroDefined6, new Vector2(titlePosition.X + 1, titleSafeArea.Top + 426),
                                    new Color(0, 0, 0, TransitionAlpha), 0,
                                    titleOrigin6, 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, heroDefined6, new Vector2(titlePosition.X, titleSafeArea.Top + 425), color, 0,
                                    titleOrigin6, 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, heroDefined7, new Vector2(titlePosition.X + 1, titleSafeArea.Bottom - 81),
                                    new Color(0, 0, 0, TransitionAlpha), 0,
                                    titleOrigin7, 1.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, heroDefined7, new Vector2(titlePosition.X, titleSafeArea.Bottom - 80), color, 0,
                                    titleOrigin7, 1.0f, SpriteEffects.None, 0);
                
            // The prompt is drawn only in black, with no coloured pass, fading with the
            // transition.
            spriteBatch.DrawString(font, ButtonString, textPosition, new Color(0, 0, 0, TransitionAlpha), 0,
                                    textOrigin, 1.0f, SpriteEffects.None, 0);

            // Both textures use ButtonA's size for their centre origin, so the pressed icon lines
            // up only if it matches ButtonA's size. Either is drawn 130 pixels left of the
            // prompt's centre.
            if (IsButtonAPressed)
                spriteBatch.Draw(ScreenManager.ButtonAPressed,
                                    new Vector2(textPosition.X - 130, textPosition.Y - 2),
                                    null, new Color(255, 255, 255, TransitionAlpha), 0,
                                    new Vector2(ScreenManager.ButtonA.Width / 2, ScreenManager.ButtonA.Height / 2), 1.0f, SpriteEffects.None, 0);
            else
                spriteBatch.Draw(ScreenManager.ButtonA,
                                    new Vector2(textPosition.X - 130, textPosition.Y - 2),
                                    null, new Color(255, 255, 255, TransitionAlpha), 0,
                                    new Vector2(ScreenManager.ButtonA.Width / 2, ScreenManager.ButtonA.Height / 2), 1.0f, SpriteEffects.None, 0);

            spriteBatch.End();
        }       
    }
}
