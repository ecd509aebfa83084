using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AcidRain
{
    /// <summary>
    /// The first screen: the title, with the menu theme starting under it. On a
    /// player's select press it opens the hero quote (HeroDefinedScreen) for that
    /// player and leaves.
    /// </summary>
    class AcidRainTitleScreen : GameScreen
    {
        #region Fields

        AudioManager audioManager;

        string TitleString;
        string ButtonString;
        bool IsButtonAPressed;
        SpriteBatch spriteBatch;
        SpriteFont font;
        SpriteFont logoFont;

        Vector2 textOrigin;
        Vector2 textPosition;

        Vector2 titleOrigin;
        Vector2 titlePosition;
        Vector2 logoOrigin;
        Vector2 logoPosition;
        Color color;

        #endregion

        #region Initialization

        /// <summary>
        /// One-second fades in and out, like the hero quote that follows it.
        /// </summary>
        public AcidRainTitleScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
        }


        /// <summary>
        /// Takes the fonts, icons and theme cue the ScreenManager has loaded and
        /// starts the theme.
        /// </summary>
        public override void LoadContent()
        {
            audioManager = (AudioManager)ScreenManager.Game.Services.GetService(typeof(AudioManager));

            spriteBatch = ScreenManager.SpriteBatch;
            font = ScreenManager.MenuFont;
            logoFont = ScreenManager.LogoFont;
            color = ScreenManager.Color;

            TitleString = "Acid Rain";
            ButtonString = "Start";

            // Every string and the logo are drawn centred on their positions.
            titleOrigin = logoFont.MeasureString(TitleString) / 2;
            titlePosition = new Vector2(ScreenManager.titleSafeArea.Center.X, ScreenManager.titleSafeArea.Center.Y);
            logoOrigin = new Vector2(ScreenManager.PermaFrostLogo.Width / 2, ScreenManager.PermaFrostLogo.Height / 2);
            logoPosition = new Vector2(ScreenManager.titleSafeArea.Center.X, ScreenManager.titleSafeArea.Top + logoOrigin.Y + 20);
            // The Start prompt sits where the hero quote puts its Continue prompt.
            textOrigin = font.MeasureString(ButtonString) / 2;
            textPosition = new Vector2(ScreenManager.titleSafeArea.Center.X, ScreenManager.titleSafeArea.Bottom - textOrigin.Y / 2 - 4);

            // The menu theme plays from the title through the menus; the ScreenManager
            // fades it in while TitleThemeFadeIn is set.
            if (!ScreenManager.TitleThemeCue.IsDisposed && !ScreenManager.TitleThemeCue.IsPlaying)
                ScreenManager.TitleThemeCue.Play();
            ScreenManager.TitleThemeFadeIn = true;
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// A select press from any player (or the controlling one, if set) opens
        /// the hero quote for the player who pressed, and this screen fades away.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                audioManager.PlaySound("SelectA");

                PromptForSaveDevice();

                ScreenManager.AddScreen(new HeroDefinedScreen(), playerIndex);
                // Setting this shows the pressed-button image while the screen fades out.
                IsButtonAPressed = true;
                ExitScreen();
            }
        }


        /// <summary>
        /// The saved progress: on the first press the shared save device is made, joins
        /// the game's components and asks for its storage device. Once the device is
        /// chosen, a save file on it is loaded, so that the menus (Treasures, Mission
        /// Select) see the progress.
        /// </summary>
        void PromptForSaveDevice()
        {
#if WINDOWS
            if (Engine.SaveDevice != null)
                return;

            SharedSaveDevice sharedSaveDevice = new SharedSaveDevice("Acid Rain");

            sharedSaveDevice.DeviceSelected += delegate(object sender, EventArgs e)
            {
                if (sharedSaveDevice.FileExists(Engine.FileName))
                    sharedSaveDevice.Load(Engine.FileName, Engine.LoadGameSerialize);
            };

            ScreenManager.Game.Components.Add(sharedSaveDevice);
            Engine.SaveDevice = sharedSaveDevice;

            sharedSaveDevice.PromptForDevice();
#endif
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the logo, the title and the Start prompt, all following the
        /// screen's fade.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            color = new Color(color.R, color.G, color.B, TransitionAlpha);
            Color shadow = new Color(0, 0, 0, TransitionAlpha);
            Color white = new Color(255, 255, 255, TransitionAlpha);

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            spriteBatch.Draw(ScreenManager.PermaFrostLogo, logoPosition, null, white, 0,
                                logoOrigin, 1.0f, SpriteEffects.None, 0);

            // The title is drawn twice at twice the font's size: a black copy 2 pixels
            // right and down for the shadow, and the coloured text over it.
            spriteBatch.DrawString(logoFont, TitleString, new Vector2(titlePosition.X + 2, titlePosition.Y + 2), shadow, 0,
                                    titleOrigin, 2.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(logoFont, TitleString, titlePosition, color, 0,
                                    titleOrigin, 2.0f, SpriteEffects.None, 0);

            spriteBatch.DrawString(font, ButtonString, textPosition, shadow, 0,
                                    textOrigin, 1.0f, SpriteEffects.None, 0);

            if (IsButtonAPressed)
                spriteBatch.Draw(ScreenManager.ButtonAPressed,
                                    new Vector2(textPosition.X - 130, textPosition.Y - 2),
                                    null, white, 0,
                                    new Vector2(ScreenManager.ButtonA.Width / 2, ScreenManager.ButtonA.Height / 2), 1.0f, SpriteEffects.None, 0);
            else
                spriteBatch.Draw(ScreenManager.ButtonA,
                                    new Vector2(textPosition.X - 130, textPosition.Y - 2),
                                    null, white, 0,
                                    new Vector2(ScreenManager.ButtonA.Width / 2, ScreenManager.ButtonA.Height / 2), 1.0f, SpriteEffects.None, 0);

            spriteBatch.End();
        }

        #endregion
    }
}
