using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace AcidRain
{
    /// <summary>
    /// The end credits GameplayScreen adds when the story ends. For endGameCreditsDelay
    /// seconds the ending goes on beneath; then the screen fades to the clear colour,
    /// the final mission counts as complete, the credits' own treasure (UltimateReward)
    /// is unlocked and the progress is saved, and the credits for the "Happy" or "Sad"
    /// ending roll up. When they are done, or on a select or cancel press, the loading
    /// screen takes the game back to the main menu.
    /// </summary>
    class EndCreditsScreen : GameScreen
    {
        #region Fields

        float endGameCreditsDelay;
        string endGameType;

        float timer;
        bool creditsRolling;
        bool leaving;

        /// <summary>
        /// How far the credits have rolled up, in pixels, and how fast.
        /// </summary>
        float scroll;
        const float scrollSpeed = 60f;

        /// <summary>
        /// The veil over the game beneath, 0 to 1, rising over a second once the credits start.
        /// </summary>
        float veil;

        List<string> lines = new List<string>();

        /// <summary>
        /// The lines are drawn at this size of the menu font.
        /// </summary>
        const float textScale = 0.7f;

        #endregion

        #region Initialization

        /// <summary>
        /// A popup, so the ending stays drawn beneath it until the credits cover it.
        /// </summary>
        public EndCreditsScreen(float endGameCreditsDelay, string endGameType)
        {
            this.endGameCreditsDelay = endGameCreditsDelay;
            this.endGameType = endGameType;

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
        }

        #endregion

        #region Update

        /// <summary>
        /// Waits out the delay, starts the credits, and rolls them until the last line
        /// has left the top of the screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            timer += elapsed;

            if (!creditsRolling)
            {
                if (timer >= endGameCreditsDelay)
                    StartCredits();

                return;
            }

            veil = Math.Min(1f, veil + elapsed);
            scroll += scrollSpeed * elapsed;

            float creditsHeight = lines.Count * ScreenManager.MenuFont.LineSpacing * textScale;

            if (scroll > ScreenManager.screenBounds.Height + creditsHeight)
                ReturnToMainMenu();
        }


        /// <summary>
        /// Once the credits roll, select or cancel skips them.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            if (creditsRolling &&
                (input.IsMenuSelect(ControllingPlayer, out playerIndex) ||
                 input.IsMenuCancel(ControllingPlayer, out playerIndex)))
            {
                ReturnToMainMenu();
            }
        }


        /// <summary>
        /// The story is over: the flags the credits stand for are set, then saved with
        /// the same trial check as the autosave after each mission, so that they outlive
        /// the session (Mission Select asks for the credits to have rolled).
        /// </summary>
        void StartCredits()
        {
            creditsRolling = true;

            StaticGameVariables.FinalMissionComplete = true;
            // End credits rolling treasure unlock.
            StaticGameVariables.UltimateReward = true;

            if (Engine.SaveDevice != null && !Guide.IsTrialMode)
                Engine.SaveDevice.Save(Engine.FileName, Engine.SaveGameSerialize);

            lines.Clear();
            lines.Add("Acid Rain");
            lines.Add("");
            lines.Add(endGameType == "Happy" ? "The child is safe." : "The child was left behind.");
        }


        /// <summary>
        /// Back to the main menu over its background, once.
        /// </summary>
        void ReturnToMainMenu()
        {
            if (leaving)
                return;

            leaving = true;

            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
        }

        #endregion

        #region Draw

        /// <summary>
        /// Nothing during the delay; then the veil over the game and the rolling lines,
        /// centred, rising from the bottom of the screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (!creditsRolling)
                return;

            ScreenManager.FadeBackBufferToBlack((int)(veil * TransitionAlpha));

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.MenuFont;
            Rectangle screenBounds = ScreenManager.screenBounds;

            Color titleColor = new Color(ScreenManager.Color.R, ScreenManager.Color.G, ScreenManager.Color.B, TransitionAlpha);
            Color color = new Color(255, 255, 255, TransitionAlpha);

            Vector2 position = new Vector2(screenBounds.Center.X, screenBounds.Bottom - scroll);

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            for (int i = 0; i < lines.Count; i++)
            {
                Vector2 origin = font.MeasureString(lines[i]) / 2;

                spriteBatch.DrawString(font, lines[i], position, (i == 0) ? titleColor : color, 0,
                                       origin, (i == 0) ? 1.0f : textScale, SpriteEffects.None, 0);

                position.Y += font.LineSpacing * textScale;
            }

            spriteBatch.End();
        }

        #endregion
    }
}
