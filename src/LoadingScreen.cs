using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AcidRain
{
    /// <summary>
    /// Moves from one set of screens to another. Load makes every current screen
    /// exit and puts this screen on top; once the others have faded off, been
    /// removed and unloaded, it leaves and adds the new screens for the
    /// controlling player. Waiting matters: a new GameplayScreen registers the
    /// ContentManager service, which the old one removes only in its UnloadContent.
    /// A slow load shows a loading message first.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        #region Fields

        bool loadingIsSlow;
        bool otherScreensAreGone;

        GameScreen[] screensToLoad;

        const string loadingMessage = "Loading...";

        #endregion

        #region Initialization

        /// <summary>
        /// Private: loading screens are made through the static Load method.
        /// </summary>
        private LoadingScreen(bool loadingIsSlow, GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }


        /// <summary>
        /// Activates the loading screen: every screen now on the stack exits, and the
        /// screens to load come in for controllingPlayer once they are gone.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                PlayerIndex? controllingPlayer,
                                params GameScreen[] screensToLoad)
        {
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            LoadingScreen loadingScreen = new LoadingScreen(loadingIsSlow, screensToLoad);

            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Once the other screens are gone, removes itself and adds the new screens.
        /// The menus' background effects go with the screens that left; the main menu
        /// puts them back when it opens.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // A quick load need not wait for the message to be drawn.
            if (!loadingIsSlow && OnlyScreenLeft())
                otherScreensAreGone = true;

            if (otherScreensAreGone)
            {
                ScreenManager.RemoveScreen(this);

                MainMenuScreen.MenuEffectsOff(ScreenManager);

                foreach (GameScreen screen in screensToLoad)
                {
                    if (screen != null)
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                }

                // A long load would otherwise count as one long frame.
                ScreenManager.Game.ResetElapsedTime();
            }
        }


        /// <summary>
        /// Draws the loading message for a slow load. The load itself waits until the
        /// frame in which this screen is drawn alone, so the message shows first.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (OnlyScreenLeft())
                otherScreensAreGone = true;

            if (loadingIsSlow)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.MenuFont;
                Rectangle titleSafeArea = ScreenManager.titleSafeArea;

                Vector2 textOrigin = font.MeasureString(loadingMessage) / 2;
                Vector2 textPosition = new Vector2(titleSafeArea.Center.X, titleSafeArea.Bottom - textOrigin.Y / 2 - 4);

                Color color = new Color(ScreenManager.Color.R, ScreenManager.Color.G, ScreenManager.Color.B, TransitionAlpha);

                spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
                spriteBatch.DrawString(font, loadingMessage, textPosition, color, 0,
                                       textOrigin, 1.0f, SpriteEffects.None, 0);
                spriteBatch.End();
            }
        }


        /// <summary>
        /// True once this screen is on and every other screen has been removed.
        /// </summary>
        bool OnlyScreenLeft()
        {
            return ScreenState == ScreenState.Active && ScreenManager.GetScreens().Length == 1;
        }

        #endregion
    }
}
