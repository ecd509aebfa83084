using System;
using Microsoft.Xna.Framework;

namespace AcidRain
{
    /// <summary>
    /// The screen that sits behind the menus. The menu background itself is drawn by
    /// the ScreenManager's components beneath all screens (the smoke at draw order 1,
    /// the clouds and the cinematics at 2), so this screen draws nothing over them once
    /// it is on: it only brings them into view, veiled in the clear colour while it
    /// fades on.
    /// </summary>
    class BackgroundScreen : GameScreen
    {
        #region Initialization

        /// <summary>
        /// Half-second fades, as the menus above it.
        /// </summary>
        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// The menus above it always cover it, so it passes false for the covered flag:
        /// it stays on until it exits.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);
        }


        /// <summary>
        /// Veils the effects beneath while fading on: fully at the start, not at all once
        /// on. Fading off it draws nothing, since the screen that follows the menus (the
        /// treasures screen) may already have raised the ScreenManager above its own
        /// components.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (ScreenState == ScreenState.TransitionOn)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        #endregion
    }
}
