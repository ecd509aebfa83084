using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AcidRain
{
    /// <summary>
    /// Base class for screens that hold a menu of options under a title and a
    /// subtitle. Up and down move the selection (wrapping at both ends), select
    /// raises the chosen entry's Selected event for the player who pressed, and
    /// cancel calls OnCancel, which leaves the screen unless a subclass says
    /// otherwise. Internal, as PlayerIndexEventArgs in its OnCancel handler is.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        #region Fields

        List<MenuEntry> menuEntries = new List<MenuEntry>();
        int selectedEntry = 0;
        string menuTitle;
        string menuSubtitle;

        AudioManager audioManager;

        #endregion

        #region Properties

        /// <summary>
        /// The entries of the menu, in the order they are drawn. Subclasses add
        /// their entries here in their constructors.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Constructor. Menus fade on and off in half a second.
        /// </summary>
        protected MenuScreen(string menuTitle, string menuSubtitle)
        {
            this.menuTitle = menuTitle;
            this.menuSubtitle = menuSubtitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }


        /// <summary>
        /// Takes the AudioManager for the menu's scroll and select sounds.
        /// </summary>
        public override void LoadContent()
        {
            audioManager = (AudioManager)ScreenManager.Game.Services.GetService(typeof(AudioManager));
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Moves the selection, or selects or cancels, for the controlling player
        /// (any player when the menu has none).
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input.IsMenuUp(ControllingPlayer))
            {
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;

                audioManager.PlaySound("MenuScroll");
            }

            if (input.IsMenuDown(ControllingPlayer))
            {
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;

                audioManager.PlaySound("MenuScroll");
            }

            PlayerIndex playerIndex;

            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                audioManager.PlaySound("SelectA");
                OnSelectEntry(selectedEntry, playerIndex);
                // A select and a cancel in the same frame act only once.
                return;
            }

            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                audioManager.PlaySound("SelectB");
                OnCancel(playerIndex);
            }
        }


        /// <summary>
        /// Called when the player selects an entry: raises that entry's Selected event.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[entryIndex].OnSelectEntry(playerIndex);
        }


        /// <summary>
        /// Called when the player cancels the menu: the menu leaves.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }


        /// <summary>
        /// Helper overload, so OnCancel can be hooked to a menu entry's Selected event.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the title, the subtitle and the entries, centred. The menu slides
        /// in from below while fading on and drops away while fading off; the
        /// highlighted entry pulses while the menu has the focus.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.MenuFont;
            SpriteFont titleFont = ScreenManager.LogoFont;
            SpriteFont subtitleFont = ScreenManager.TitleFont;
            Rectangle titleSafeArea = ScreenManager.titleSafeArea;

            // Squaring the transition eases the slide in and out.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            float slide = (ScreenState == ScreenState.TransitionOn) ? transitionOffset * 256 : transitionOffset * 512;

            Color shadow = new Color(0, 0, 0, TransitionAlpha);

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            // The title at twice the logo font, as on the title screen, with a black
            // shadow 2 pixels right and down; it rises away as the entries drop.
            Vector2 titlePosition = new Vector2(titleSafeArea.Center.X, titleSafeArea.Top + 80 - transitionOffset * 100);
            Vector2 titleOrigin = titleFont.MeasureString(menuTitle) / 2;
            Color titleColor = new Color(ScreenManager.Color.R, ScreenManager.Color.G, ScreenManager.Color.B, TransitionAlpha);

            spriteBatch.DrawString(titleFont, menuTitle, titlePosition + new Vector2(2, 2), shadow, 0,
                                   titleOrigin, 2.0f, SpriteEffects.None, 0);
            spriteBatch.DrawString(titleFont, menuTitle, titlePosition, titleColor, 0,
                                   titleOrigin, 2.0f, SpriteEffects.None, 0);

            if (!string.IsNullOrEmpty(menuSubtitle))
            {
                Vector2 subtitlePosition = new Vector2(titlePosition.X, titlePosition.Y + 80);
                Vector2 subtitleOrigin = subtitleFont.MeasureString(menuSubtitle) / 2;

                spriteBatch.DrawString(subtitleFont, menuSubtitle, subtitlePosition, new Color(220, 220, 220, TransitionAlpha), 0,
                                       subtitleOrigin, 1.0f, SpriteEffects.None, 0);
            }

            // The entries, one below the other under the subtitle.
            Vector2 position = new Vector2(titleSafeArea.Center.X, titleSafeArea.Top + 250 + slide);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                Color color = Color.Red;
                float scale = 0.8f;

                if (IsActive && (i == selectedEntry))
                {
                    // Sin(time * 6) + 1 runs from 0 to 2: the scale swings from 0.8 to 0.9
                    // about once a second.
                    double time = gameTime.TotalGameTime.TotalSeconds;
                    float pulsate = (float)Math.Sin(time * 6) + 1;

                    color = Color.Orange;
                    scale += pulsate * 0.05f;
                }

                color = new Color(color.R, color.G, color.B, TransitionAlpha);

                Vector2 origin = font.MeasureString(menuEntries[i].Text) / 2;

                spriteBatch.DrawString(font, menuEntries[i].Text, position + new Vector2(1, 1),
                                       new Color(99, 99, 99, TransitionAlpha), 0, origin, scale, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, menuEntries[i].Text, position, color, 0,
                                       origin, scale, SpriteEffects.None, 0);

                position.Y += font.LineSpacing * 0.9f;
            }

            spriteBatch.End();
        }

        #endregion
    }
}
