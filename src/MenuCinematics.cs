using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AcidRain
{
    /// <summary>
    /// A cinematic shown behind the menus. The ScreenManager keeps one for each of its
    /// animated sheets and one for the rescue still shots. An animated one plays its
    /// first sheet once and then loops its second (or loops its only sheet); the still
    /// shots follow each other, cross-fading, in a frame on the left of the menu.
    /// Switched on (Enabled), it starts over and fades in; Stop fades it out and
    /// switches it off. It loads through its own ContentManager, since the
    /// ContentManager service exists only while a GameplayScreen is loaded.
    /// </summary>
    public class MenuCinematics : DrawableGameComponent
    {
        #region Fields

        ContentManager content;
        SpriteBatch spriteBatch;
        Texture2D blankTexture;

        // The animated cinematic: the sheet played once, then the sheet looped (or null).
        AnimatedTexture cinematic1;
        AnimatedTexture cinematic2;
        bool playingSecond;
        Vector2 cinematicPosition;

        // The still shots, each held stillShotTime seconds, the last crossFadeTime of
        // them fading into the next.
        Texture2D[] stillShots;
        int stillShot;
        float stillTimer;
        Rectangle stillShotRect;
        const float stillShotTime = 4.0f;
        const float crossFadeTime = 1.0f;
        const int frameWidth = 6;

        // Fading in when switched on, and out after Stop; alpha per second.
        float alpha;
        bool stopping;
        const float fadeSpeed = 2.0f;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor. What it shows is given by PlayStillShots or PlayCinematic.
        /// </summary>
        public MenuCinematics(Game game)
            : base(game)
        {
        }


        /// <summary>
        /// Loads the frame's fill through its own ContentManager and places the still
        /// shots' frame on the left of the screen.
        /// </summary>
        protected override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(Game.Services, "Content");

            spriteBatch = (SpriteBatch)Game.Services.GetService(typeof(SpriteBatch));
            blankTexture = content.Load<Texture2D>("MenuGraphics/blank");

            Rectangle titleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;
            stillShotRect = new Rectangle(titleSafeArea.Left + 60, titleSafeArea.Center.Y - 40, 320, 200);

            base.LoadContent();
        }


        protected override void UnloadContent()
        {
            content.Unload();
            base.UnloadContent();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the four rescue still shots, one after the other.
        /// </summary>
        public void PlayStillShots(Texture2D shot1, Texture2D shot2, Texture2D shot3, Texture2D shot4)
        {
            stillShots = new Texture2D[] { shot1, shot2, shot3, shot4 };
            cinematic1 = cinematic2 = null;
            Restart();
        }


        /// <summary>
        /// Plays cinematic1 once and then loops cinematic2, or loops cinematic1 when
        /// cinematic2 is null, centred on position.
        /// </summary>
        public void PlayCinematic(AnimatedTexture cinematic1, AnimatedTexture cinematic2, Vector2 position)
        {
            this.cinematic1 = cinematic1;
            this.cinematic2 = cinematic2;
            this.cinematicPosition = position;
            stillShots = null;
            Restart();
        }


        /// <summary>
        /// Fades the cinematic out; it switches itself off once it is gone.
        /// </summary>
        public void Stop()
        {
            if (Enabled)
                stopping = true;
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Switched on, the cinematic starts over from nothing.
        /// </summary>
        protected override void OnEnabledChanged(object sender, EventArgs args)
        {
            if (Enabled)
                Restart();

            base.OnEnabledChanged(sender, args);
        }


        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (stopping)
            {
                alpha -= fadeSpeed * elapsed;

                if (alpha <= 0)
                {
                    alpha = 0;
                    stopping = false;
                    Enabled = Visible = false;
                    return;
                }
            }
            else
                alpha = Math.Min(1.0f, alpha + fadeSpeed * elapsed);

            if (stillShots != null)
            {
                stillTimer += elapsed;

                if (stillTimer >= stillShotTime)
                {
                    stillTimer -= stillShotTime;
                    stillShot = (stillShot + 1) % stillShots.Length;
                }
            }
            else if (cinematic1 != null)
            {
                // Like the game's cinematics, the second sheet takes over once the first
                // reaches its last frame; a sheet on its own wraps round and loops.
                if (!playingSecond)
                {
                    cinematic1.UpdateFrame(elapsed);

                    if (cinematic2 != null && cinematic1.FrameCountDown <= 1)
                    {
                        playingSecond = true;
                        cinematic2.Reset();
                        cinematic2.Play();
                    }
                }
                else
                    cinematic2.UpdateFrame(elapsed);
            }

            base.Update(gameTime);
        }


        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            if (stillShots != null)
                DrawStillShots();
            else if (cinematic1 != null)
                DrawCinematic();

            spriteBatch.End();

            base.Draw(gameTime);
        }


        /// <summary>
        /// The still shown in a dark frame; in the last second of its time, the next one
        /// fades in over it.
        /// </summary>
        void DrawStillShots()
        {
            Rectangle frame = stillShotRect;
            frame.Inflate(frameWidth, frameWidth);

            spriteBatch.Draw(blankTexture, new Rectangle(frame.X + 15, frame.Y - 20, frame.Width, frame.Height),
                             new Color(0f, 0f, 0f, alpha * 0.12f));
            spriteBatch.Draw(blankTexture, frame, new Color(0f, 0f, 0f, alpha * 0.8f));

            spriteBatch.Draw(stillShots[stillShot], stillShotRect, new Color(1f, 1f, 1f, alpha));

            float crossFade = (stillTimer - (stillShotTime - crossFadeTime)) / crossFadeTime;

            if (crossFade > 0)
            {
                Texture2D nextShot = stillShots[(stillShot + 1) % stillShots.Length];
                spriteBatch.Draw(nextShot, stillShotRect, new Color(1f, 1f, 1f, alpha * crossFade));
            }
        }


        /// <summary>
        /// As the game's cinematics draw theirs: a faint black copy offset as a shadow,
        /// then the frame.
        /// </summary>
        void DrawCinematic()
        {
            AnimatedTexture cinematic = playingSecond ? cinematic2 : cinematic1;

            cinematic.DrawFrame(spriteBatch, new Vector2(cinematicPosition.X + 15, cinematicPosition.Y - 20),
                                new Color(0f, 0f, 0f, alpha * 0.12f), 0.0f, 1.0f, SpriteEffects.None, 0.0f);
            cinematic.DrawFrame(spriteBatch, cinematicPosition,
                                new Color(1f, 1f, 1f, alpha), 0.0f, 1.0f, SpriteEffects.None, 0.0f);
        }


        /// <summary>
        /// Back to the first still or the first frame, faded out.
        /// </summary>
        void Restart()
        {
            alpha = 0;
            stopping = false;

            stillShot = 0;
            stillTimer = 0;

            playingSecond = false;

            if (cinematic1 != null)
            {
                cinematic1.Reset();
                cinematic1.Play();
            }
        }

        #endregion
    }
}
