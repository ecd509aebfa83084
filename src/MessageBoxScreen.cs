using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AcidRain
{
    /// <summary>
    /// A popup message with select and cancel prompts. Select raises Accepted,
    /// cancel raises Cancelled, and either closes the box. Internal, as
    /// PlayerIndexEventArgs is. ScreenManager.RemoveScreen knows it by its type
    /// name: over gameplay, its removal resumes play.
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        #region Fields

        string message;
        string selectString = "Select";
        string cancelString = "Cancel";

        /// <summary>
        /// The message is drawn at this size of the menu font.
        /// </summary>
        const float textScale = 0.6f;

        /// <summary>
        /// The side of the square the button icons are drawn into.
        /// </summary>
        const int iconSize = 36;

        Texture2D backgroundTexture;
        AudioManager audioManager;

        #endregion

        #region Events

        /// <summary>
        /// Raised when the player accepts the message.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;

        /// <summary>
        /// Raised when the player cancels the message.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion

        #region Initialization

        /// <summary>
        /// A popup, so the screens beneath it stay drawn, darkened, and do not fade off.
        /// </summary>
        public MessageBoxScreen(string message)
        {
            this.message = message;

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }


        /// <summary>
        /// The box is drawn on the message cloud the in-game messages use; the game's
        /// own ContentManager holds it, since the ContentManager service exists only
        /// during play.
        /// </summary>
        public override void LoadContent()
        {
            backgroundTexture = ScreenManager.Game.Content.Load<Texture2D>("Fonts/MessageCloud");
            audioManager = (AudioManager)ScreenManager.Game.Services.GetService(typeof(AudioManager));
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Select accepts and cancel cancels, for the controlling player (any player
        /// when the box has none); either closes the box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                audioManager.PlaySound("SelectA");

                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                audioManager.PlaySound("SelectB");

                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
        }

        #endregion

        #region Draw

        /// <summary>
        /// Darkens the screens beneath, then draws the box with the message centred
        /// on the screen and the two prompts under it.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.MenuFont;

            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Vector2 viewportSize = new Vector2(ScreenManager.screenBounds.Width, ScreenManager.screenBounds.Height);
            Vector2 textSize = font.MeasureString(message) * textScale;
            Vector2 textPosition = (viewportSize - textSize) / 2;
            textPosition.Y -= iconSize;

            // The prompts sit under the message: the select icon and word, a gap, then
            // the cancel icon and word, all centred together.
            float selectWidth = font.MeasureString(selectString).X * textScale;
            float cancelWidth = font.MeasureString(cancelString).X * textScale;
            const int gap = 12;
            float promptsWidth = iconSize + gap + selectWidth + gap * 4 + iconSize + gap + cancelWidth;
            float promptsY = textPosition.Y + textSize.Y + 24;
            float promptsX = (viewportSize.X - promptsWidth) / 2;

            // The box holds the message and the prompts with a margin all round.
            const int hPad = 32;
            const int vPad = 24;
            float boxWidth = Math.Max(textSize.X, promptsWidth);
            Rectangle backgroundRectangle = new Rectangle((int)((viewportSize.X - boxWidth) / 2) - hPad,
                                                          (int)textPosition.Y - vPad,
                                                          (int)boxWidth + hPad * 2,
                                                          (int)(promptsY + iconSize - textPosition.Y) + vPad * 2);

            Color white = new Color(255, 255, 255, TransitionAlpha);
            Color textColor = new Color(ScreenManager.Color.R, ScreenManager.Color.G, ScreenManager.Color.B, TransitionAlpha);

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            spriteBatch.Draw(backgroundTexture, backgroundRectangle, white);

            spriteBatch.DrawString(font, message, textPosition, textColor, 0,
                                   Vector2.Zero, textScale, SpriteEffects.None, 0);

            float textY = promptsY + (iconSize - font.LineSpacing * textScale) / 2;

            spriteBatch.Draw(ScreenManager.ButtonA, new Rectangle((int)promptsX, (int)promptsY, iconSize, iconSize), white);
            promptsX += iconSize + gap;
            spriteBatch.DrawString(font, selectString, new Vector2(promptsX, textY), textColor, 0,
                                   Vector2.Zero, textScale, SpriteEffects.None, 0);
            promptsX += selectWidth + gap * 4;

            spriteBatch.Draw(ScreenManager.ButtonB, new Rectangle((int)promptsX, (int)promptsY, iconSize, iconSize), white);
            promptsX += iconSize + gap;
            spriteBatch.DrawString(font, cancelString, new Vector2(promptsX, textY), textColor, 0,
                                   Vector2.Zero, textScale, SpriteEffects.None, 0);

            spriteBatch.End();
        }

        #endregion
    }
}
