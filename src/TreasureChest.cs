/*
 * Plays a treasure-chest reward screen: a gift box fades in and opens in two animation stages,
 * then shows a 3×2 grid of coin images for treasures already recorded in StaticGameVariables. When
 * treasureAnimState names one coin, that coin spins, slows down, flies up under gravity and then
 * homes onto its grid slot. Each frame Update picks the opening or closing path from
 * ScreenManager.TreasureChestFadeOut, fades menu music and box alpha in the matching direction,
 * and drives the selected treasureCoin plus a looping spin sound whose pitch falls once the coin
 * is fully visible. Draw renders box, still coins and active coin in one deferred batch, in that
 * order. Closing fades everything out and calls TreasureChestReset, which rewinds every animation,
 * flag and coin so the next opening starts fresh.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Audio;

namespace AcidRain
{
    /// <summary>
    /// Draws through the SpriteBatch service it shares with other components and adds its own
    /// particle component to Game.Components, so the services must exist before construction and
    /// LoadContent must run before Update.
    /// </summary>
    public class TreasureChest : DrawableGameComponent
    {
        #region Content Declarations

        /// <summary>
        /// Created in LoadContent with root "Content"; TreasureChestReset also uses it to reload
        /// the coin spin sound.
        /// </summary>
        ContentManager content;
        SpriteBatch spriteBatch;
        AudioManager audioManager;

        /// <summary>
        /// Scale applied only to the closing animation; ScreenDown shrinks it and
        /// TreasureChestReset restores 1.
        /// </summary>
        private float boxScale = 1f;

        /// <summary>
        /// Captured once in LoadContent: spin and grid coin positions are laid out from the
        /// title-safe area, the box from the full viewport.
        /// </summary>
        Rectangle titleSafeArea;
        Rectangle screenBounds;

        AnimatedTexture boxOpen1;
        public AnimatedTexture boxOpen2;
        public AnimatedTexture boxClose;

        /// <summary>
        /// Starts at PauseStart so OpenBox holds the first opening stage until the box has fully
        /// faded in; TreasureChestReset does not change it.
        /// </summary>
        public AnimeState animeState = AnimeState.PauseStart;
        Vector2 boxPos;

        /// <summary>
        /// Box opacity, raised by ScreenUp while opening and lowered by ScreenDown after closing;
        /// reaching 0 or below is what ends a close and triggers the reset.
        /// </summary>
        public float alphaAnime;
        /// <summary>
        /// Opacity of the black drop shadow behind the box, kept near 0–0.3 by the clamps in
        /// ScreenUp and ScreenDown.
        /// </summary>
        float alphaShadow;
        /// <summary>
        /// Chooses which of the three box animations Draw renders; OpenBox and CloseBox set it
        /// every frame, and its default is BoxOpen1.
        /// </summary>
        AnimeSequence animeSequence;

        /// <summary>
        /// Registered as its own game component, so it updates and draws itself; this class only
        /// feeds it particle positions.
        /// </summary>
        public GenericParticleClass PixieDust;
        /// <summary>
        /// Seconds since the current opening began; pixie dust starts only after 1.8 s, and
        /// TreasureChestReset sets it back to zero.
        /// </summary>
        float pixieDustTimer;

        AnimatedTexture handShakeSpin;
        AnimatedTexture heartSpin;
        AnimatedTexture medicalSpin;
        AnimatedTexture injuredChildSpin;
        AnimatedTexture throughDarknessSpin;
        AnimatedTexture groupCoinSpin;

        Vector2 handShakeSpinPos;
        Vector2 heartSpinPos;
        Vector2 medicalSpinPos;
        Vector2 injuredChildSpinPos;
        Vector2 throughDarknessSpinPos;
        Vector2 groupCoinSpinPos;
        
        Texture2D handShakeFinal;
        Texture2D handShakeSide;
        Texture2D heartFinal;
        Texture2D heartSide;
        Texture2D medicalFinal;
        Texture2D medicalSide;
        Texture2D injuredChildFinal;
        Texture2D injuredChildSide;
        Texture2D throughDarknessFinal;
        Texture2D throughDarknessSide;
        Texture2D groupCoinFinal;
        Texture2D groupCoinSide;

        Vector2 handShakeFinalPos;
        Vector2 heartFinalPos;
        Vector2 medicalFinalPos;
        Vector2 injuredChildFinalPos;
        Vector2 throughDarknessFinalPos;
        Vector2 groupCoinFinalPos;

        /// <summary>
        /// Scale of the grid coin images, the same 0.5 as treasureCoin.coinFinalScale, so a coin
        /// that lands matches its still copy.
        /// </summary>
        float stillScale = 0.5f;
        /// <summary>
        /// Set by TreasureStillCheck once the box is fully open, cleared by CloseCoins when it
        /// closes.
        /// </summary>
        bool handShakeStillDraw;
        bool heartStillDraw;
        bool medicalStillDraw;
        bool injuredChildStillDraw;
        bool throughDarknessStillDraw;
        bool groupCoinStillDraw;

        treasureCoin handShake;
        treasureCoin heart;
        treasureCoin medical;
        treasureCoin injuredChild;
        treasureCoin throughDarkness;
        treasureCoin groupCoin;

        /// <summary>
        /// Which coin is animating, set from outside this class; none animates nothing, and only
        /// one coin can be selected at a time.
        /// </summary>
        public enum TreasureAnimState { handShakeCoin, heartCoin, medicalCoin, injuredChildCoin, throughDarknessCoin, groupCoin, none };
        public TreasureAnimState treasureAnimState = TreasureAnimState.none;

        SoundEffect coinSpinSnd;
        /// <summary>
        /// Looping spin sound shared by all coins; Update disposes it once a spin has slowed down,
        /// and TreasureChestReset builds a new one when it finds it disposed.
        /// </summary>
        public SoundEffectInstance coinSpinSndInstance;

        /// <summary>
        /// Makes the open sound play once per opening; cleared after playing and set again by
        /// TreasureChestReset.
        /// </summary>
        bool playOpenTreasureSnd = true;

        #endregion


        /// <summary>
        /// Both services are read here, so they must already be registered with Game.Services; if
        /// one is missing the cast leaves the field null and later draws or sound calls fail.
        /// </summary>
        public TreasureChest(Game game)
             : base(game)
        {
            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
            audioManager = (AudioManager)game.Services.GetService(typeof(AudioManager));

        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // The null check stops a second ContentManager being created if LoadContent runs
            // again.
            if (content == null)
            {
                content = new ContentManager(Game.Services, "Content");
            }

            titleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;
            screenBounds = new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height);

            // One instance is made up front and set to loop, so PlayCoinSpinSnd can keep it
            // sounding for as long as a coin spins.
            coinSpinSnd = content.Load<SoundEffect>("Audio/CoinSpin");
            coinSpinSndInstance = coinSpinSnd.CreateInstance();
            coinSpinSndInstance.IsLooped = true;

            PixieDust = new GenericParticleClass(Game, 40, "Particle Textures/PixieDust", 50f, 200f, 0f, 0f,
                2f, 7f, .1f, .3f,
                10, 20,
                -1f, 1.0f, SpriteBlendMode.Additive,
                false,  //blendToBlack
                4,
                true,   //rotate 
                0, 360, 
                true, 10f, 30f,
                0f, 0f);

            // DrawOrder 31 decides where the particles layer relative to other drawable
            // components.
            PixieDust.DrawOrder = 31;

            Game.Components.Add(PixieDust);
            PixieDust.InWorld = false;



            Vector2 open1Origin = new Vector2(144, 137);
            // The box sits 50 px right of and 100 px above the viewport centre; Draw offsets its
            // shadow by (+25, −5) from here.
            boxPos = new Vector2(screenBounds.Center.X + 50, screenBounds.Center.Y - 100);
            float angle = 0f;
            float scale = 1f;


            Vector2 open2Origin = new Vector2(256, 182);
            Vector2 closeOrigin = new Vector2(256, 123);
            boxOpen1 = new AnimatedTexture(open1Origin, angle, scale);
            boxOpen2 = new AnimatedTexture(open2Origin, angle, scale);
            boxClose = new AnimatedTexture(closeOrigin, angle, scale);
            boxOpen1.Load(content, "Treasures/HeroGiftBoxOpen1", 45, 30, 288, 275);
            boxOpen2.Load(content, "Treasures/HeroGiftBoxOpen2", 5, 20, 516, 368);
            boxClose.Load(content, "Treasures/HeroGiftBoxClose", 7, 10, 516, 424);


            // All six spin animations share one origin and the same load settings; only the
            // texture differs.
            Vector2 spinOrigin = new Vector2(50, 50);
            handShakeSpin = new AnimatedTexture(spinOrigin, angle, scale);
            handShakeSpin.Load(content, "Treasures/HandShakeSpin", 8, 60, 100, 100);
            // Spin start points sit 200 px below the title-safe centre in three columns (left +
            // 200, centre, right − 200); hand shake and injured child share the left one, heart
            // and through darkness the middle, medical and group the right.
            handShakeSpinPos = new Vector2(titleSafeArea.Left + 200, titleSafeArea.Center.Y + 200);

            heartSpin = new AnimatedTexture(spinOrigin, angle, scale);
            heartSpin.Load(content, "Treasures/heartSpin", 8, 60, 100, 100);
            heartSpinPos = new Vector2(titleSafeArea.Center.X, titleSafeArea.Center.Y + 200);

            medicalSpin = new AnimatedTexture(spinOrigin, angle, scale);
            medicalSpin.Load(content, "Treasures/medicalSpin", 8, 60, 100, 100);
            medicalSpinPos = new Vector2(titleSafeArea.Right - 200, titleSafeArea.Center.Y + 200);

            injuredChildSpin = new AnimatedTexture(spinOrigin, angle, scale);
            injuredChildSpin.Load(content, "Treasures/injuredChildSpin", 8, 60, 100, 100);
            injuredChildSpinPos = new Vector2(titleSafeArea.Left + 200, titleSafeArea.Center.Y + 200);

            throughDarknessSpin = new AnimatedTexture(spinOrigin, angle, scale);
            throughDarknessSpin.Load(content, "Treasures/ThroughDarknessSpin", 8, 60, 100, 100);
            throughDarknessSpinPos = new Vector2(titleSafeArea.Center.X, titleSafeArea.Center.Y + 200);

            groupCoinSpin = new AnimatedTexture(spinOrigin, angle, scale);
            groupCoinSpin.Load(content, "Treasures/GroupCoinSpin", 8, 60, 100, 100);
            groupCoinSpinPos = new Vector2(titleSafeArea.Right - 200, titleSafeArea.Center.Y + 200);


            handShakeFinal = content.Load<Texture2D>("Treasures/HandShakeFinal");
            handShakeSide = content.Load<Texture2D>("Treasures/HandShakeSide");
            heartFinal = content.Load<Texture2D>("Treasures/HeartFinal");
            heartSide = content.Load<Texture2D>("Treasures/HeartSide");
            medicalFinal = content.Load<Texture2D>("Treasures/MedicalFinal");
            medicalSide = content.Load<Texture2D>("Treasures/medicalSide");
            injuredChildFinal = content.Load<Texture2D>("Treasures/InjuredChildFinal");
            injuredChildSide = content.Load<Texture2D>("Treasures/injuredChildSide");
            throughDarknessFinal = content.Load<Texture2D>("Treasures/ThroughDarknessFinal");
            throughDarknessSide = content.Load<Texture2D>("Treasures/ThroughDarknessSide");
            groupCoinFinal = content.Load<Texture2D>("Treasures/GroupFinal");
            groupCoinSide = content.Load<Texture2D>("Treasures/GroupCoinSide");


            // Grid slots form 3 columns 100 px apart (centre −110, −10, +90) and 2 rows 100 px
            // apart (centre −78, +22), giving each coin its own landing spot.
            handShakeFinalPos = new Vector2(titleSafeArea.Center.X - 110, titleSafeArea.Center.Y - 78);
            heartFinalPos = new Vector2(titleSafeArea.Center.X - 10, titleSafeArea.Center.Y - 78);
            medicalFinalPos = new Vector2(titleSafeArea.Center.X + 90, titleSafeArea.Center.Y - 78);
            injuredChildFinalPos = new Vector2(titleSafeArea.Center.X - 110, titleSafeArea.Center.Y + 22);
            throughDarknessFinalPos = new Vector2(titleSafeArea.Center.X - 10, titleSafeArea.Center.Y + 22);
            groupCoinFinalPos = new Vector2(titleSafeArea.Center.X + 90, titleSafeArea.Center.Y + 22);


            // Each coin gets its spin animation, start point, textures and slot; the type string
            // selects its launch physics and the StaticGameVariables flag it sets.
            handShake = new treasureCoin(Game, spriteBatch, "HandShake", handShakeSpin, handShakeSpinPos, handShakeFinal, handShakeSide, handShakeFinalPos);
            heart = new treasureCoin(Game, spriteBatch, "Heart", heartSpin, heartSpinPos, heartFinal, heartSide, heartFinalPos);
            medical = new treasureCoin(Game, spriteBatch, "Medical", medicalSpin, medicalSpinPos, medicalFinal, medicalSide, medicalFinalPos);
            injuredChild = new treasureCoin(Game, spriteBatch, "InjuredChild", injuredChildSpin, injuredChildSpinPos, injuredChildFinal, injuredChildSide, injuredChildFinalPos);
            throughDarkness = new treasureCoin(Game, spriteBatch, "ThroughDarkness", throughDarknessSpin, throughDarknessSpinPos, throughDarknessFinal, throughDarknessSide, throughDarknessFinalPos);
            groupCoin = new treasureCoin(Game, spriteBatch, "GroupCoin", groupCoinSpin, groupCoinSpinPos, groupCoinFinal, groupCoinSide, groupCoinFinalPos);


            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // Frame time in seconds, used by the box animations; coin fades and movement below
            // step per frame instead.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            pixieDustTimer += elapsed;

            // TreasureChestFadeOut alone switches between the closing and opening paths, and one
            // of them runs on every update.
            if (ScreenManager.TreasureChestFadeOut)
            {
                CloseBox(elapsed);
                MenuMusicFadeIn();
            }
            else
            {
                // Runs on the first opening frame after each reset: the open sound plays and sound
                // volume returns to full after the previous close faded it along with alphaAnime.
                if (playOpenTreasureSnd)
                {
                    audioManager.PlaySound("OpenTreasureSound");
                    audioManager.Volume(1f);
                    playOpenTreasureSnd = false;
                }

                // ScreenUp runs before OpenBox so the frame in which alphaAnime reaches 1 also
                // releases the held first stage.
                ScreenUp();
                OpenBox(elapsed);
                MenuMusicFadeOut();

                // After 1.8 s, particles are added every frame at a point 50 px left of and 50 px
                // below the box position.
                if (pixieDustTimer > 1.8f)
                {
                    PixieDustParticles(new Vector2(boxPos.X - 50, boxPos.Y + 50));
                }
            }



            // The selected coin updates and the spin sound is kept going; once the coin is fully
            // faded in, pitch drops 0.004 per frame until it passes −0.9, about 225 frames from a
            // pitch of 0, roughly the 221 frames the spin animation needs to slow to its flip
            // point.
            switch (treasureAnimState)
            {
                case TreasureAnimState.handShakeCoin:
                    handShake.UpdateTreasureCoin(gameTime);

                    PlayCoinSpinSnd();

                    if (handShake.coinSpinAlpha >= 1f)
                    {
                        if (coinSpinSndInstance.Pitch >= -0.9f)
                        {
                            coinSpinSndInstance.Pitch -= 0.004f;
                        }
                        else
                        {
                            // Disposing ends the sound for the rest of this opening:
                            // PlayCoinSpinSnd skips a disposed instance and TreasureChestReset
                            // replaces it.
                            if (coinSpinSndInstance.IsDisposed == false)
                            {
                                coinSpinSndInstance.Stop();
                                coinSpinSndInstance.Dispose();
                            }

                        }

                    }

                    break;
                // The remaining cases repeat the hand shake sequence for their own coin.
                case TreasureAnimState.heartCoin:
                    heart.UpdateTreasureCoin(gameTime);

                    PlayCoinSpinSnd();

                    if (heart.coinSpinAlpha >= 1f)
                    {
                        if (coinSpinSndInstance.Pitch >= -0.9f)
                        {
                            coinSpinSndInstance.Pitch -= 0.004f;
                        }
                        else
                        {
                            if (coinSpinSndInstance.IsDisposed == false)
                            {
                                coinSpinSndInstance.Stop();
                                coinSpinSndInstance.Dispose();
                            }

                        }

                    }

                    break;
                case TreasureAnimState.medicalCoin:
                    medical.UpdateTreasureCoin(gameTime);

                    PlayCoinSpinSnd();

                    if (medical.coinSpinAlpha >= 1f)
                    {
                        if (coinSpinSndInstance.Pitch >= -0.9f)
                        {
                            coinSpinSndInstance.Pitch -= 0.004f;
                        }
                        else
                        {
                            if (coinSpinSndInstance.IsDisposed == false)
                            {
                                coinSpinSndInstance.Stop();
                                coinSpinSndInstance.Dispose();
                            }

                        }

                    }

                    break;
                case TreasureAnimState.injuredChildCoin:
                    injuredChild.UpdateTreasureCoin(gameTime);

                    PlayCoinSpinSnd();

                    if (injuredChild.coinSpinAlpha >= 1f)
                    {
                        if (coinSpinSndInstance.Pitch >= -0.9f)
                        {
                            coinSpinSndInstance.Pitch -= 0.004f;
                        }
                        else
                        {
                            if (coinSpinSndInstance.IsDisposed == false)
                            {
                                coinSpinSndInstance.Stop();
                                coinSpinSndInstance.Dispose();
                            }

                        }

                    }

                    break;
                case TreasureAnimState.throughDarknessCoin:
                    throughDarkness.UpdateTreasureCoin(gameTime);

                    PlayCoinSpinSnd();

                    if (throughDarkness.coinSpinAlpha >= 1f)
                    {
                        if (coinSpinSndInstance.Pitch >= -0.9f)
                        {
                            coinSpinSndInstance.Pitch -= 0.004f;
                        }
                        else
                        {
                            if (coinSpinSndInstance.IsDisposed == false)
                            {
                                coinSpinSndInstance.Stop();
                                coinSpinSndInstance.Dispose();
                            }

                        }

                    }

                    break;
                case TreasureAnimState.groupCoin:
                    groupCoin.UpdateTreasureCoin(gameTime);

                    PlayCoinSpinSnd();

                    if (groupCoin.coinSpinAlpha >= 1f)
                    {
                        if (coinSpinSndInstance.Pitch >= -0.9f)
                        {
                            coinSpinSndInstance.Pitch -= 0.004f;
                        }
                        else
                        {
                            if (coinSpinSndInstance.IsDisposed == false)
                            {
                                coinSpinSndInstance.Stop();
                                coinSpinSndInstance.Dispose();
                            }

                        }

                    }

                    break;
                // With no coin selected the spin sound is neither started nor changed.
                case TreasureAnimState.none:
                    break;
            }


            base.Update(gameTime);
        }

        /// <summary>
        /// One deferred batch draws in call order, so the box lies beneath the still coins, which
        /// lie beneath the animating coin.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);


            // Each box stage is drawn twice: a black copy offset by (+25, −5) at alphaShadow as a
            // shadow, then the box itself in white at alphaAnime; only the closing stage uses
            // boxScale.
            switch (animeSequence)
            {
                case AnimeSequence.BoxOpen1:
                    boxOpen1.DrawFrame(spriteBatch, new Vector2(boxPos.X + 25, boxPos.Y - 5), new Color(0, 0, 0, alphaShadow), 0f, 1f, SpriteEffects.None, 0f);
                    boxOpen1.DrawFrame(spriteBatch, boxPos, new Color(1, 1, 1, alphaAnime), 0f, 1f, SpriteEffects.None, 0f);
                    break;
                case AnimeSequence.BoxOpen2:
                    boxOpen2.DrawFrame(spriteBatch, new Vector2(boxPos.X + 25, boxPos.Y - 5), new Color(0, 0, 0, alphaShadow), 0f, 1f, SpriteEffects.None, 0f);
                    boxOpen2.DrawFrame(spriteBatch, boxPos, new Color(1, 1, 1, alphaAnime), 0f, 1f, SpriteEffects.None, 0f);
                    break;
                case AnimeSequence.BoxClose:
                    boxClose.DrawFrame(spriteBatch, new Vector2(boxPos.X + 25, boxPos.Y - 5), new Color(0, 0, 0, alphaShadow), 0f, boxScale, SpriteEffects.None, 0f);
                    boxClose.DrawFrame(spriteBatch, boxPos, new Color(1, 1, 1, alphaAnime), 0f, boxScale, SpriteEffects.None, 0f);
                    break;
            }

            //Draw still coins
            if (handShakeStillDraw == true)
            {
                // The still copy of the coin now animating is skipped, so its moving version drawn
                // below is not doubled at its slot.
                if (treasureAnimState != TreasureAnimState.handShakeCoin)
                {
                    spriteBatch.Draw(handShakeFinal, handShakeFinalPos, null, Color.White, 0f,
                    new Vector2((float)handShakeFinal.Width / 2, (float)handShakeFinal.Height / 2), stillScale,
                    SpriteEffects.None, 0);
                }
            }

            if (heartStillDraw == true)
            {
                if (treasureAnimState != TreasureAnimState.heartCoin)
                {
                    spriteBatch.Draw(heartFinal, heartFinalPos, null, Color.White, 0f,
                    new Vector2((float)heartFinal.Width / 2, (float)heartFinal.Height / 2), stillScale,
                    SpriteEffects.None, 0);
                }
            }

            if (medicalStillDraw == true)
            {
                if (treasureAnimState != TreasureAnimState.medicalCoin)
                {
                    spriteBatch.Draw(medicalFinal, medicalFinalPos, null, Color.White, 0f,
                    new Vector2((float)medicalFinal.Width / 2, (float)medicalFinal.Height / 2), stillScale,
                    SpriteEffects.None, 0);
                }
            }

            if (injuredChildStillDraw == true)
            {
                if (treasureAnimState != TreasureAnimState.injuredChildCoin)
                {
                    spriteBatch.Draw(injuredChildFinal, injuredChildFinalPos, null, Color.White, 0f,
                    new Vector2((float)injuredChildFinal.Width / 2, (float)injuredChildFinal.Height / 2), stillScale,
                    SpriteEffects.None, 0);
                }
            }

            if (throughDarknessStillDraw == true)
            {
                if (treasureAnimState != TreasureAnimState.throughDarknessCoin)
                {
                    spriteBatch.Draw(throughDarknessFinal, throughDarknessFinalPos, null, Color.White, 0f,
                    new Vector2((float)throughDarknessFinal.Width / 2, (float)throughDarknessFinal.Height / 2), stillScale,
                    SpriteEffects.None, 0);
                }
            }


            if (groupCoinStillDraw == true)
            {
                if (treasureAnimState != TreasureAnimState.groupCoin)
                {
                    spriteBatch.Draw(groupCoinFinal, groupCoinFinalPos, null, Color.White, 0f,
                    new Vector2((float)groupCoinFinal.Width / 2, (float)groupCoinFinal.Height / 2), stillScale,
                    SpriteEffects.None, 0);
                }
            }





            //Draw Coins//
            switch (treasureAnimState)
            {
                // Only the selected coin is drawn here; which of its spin, flip or landed images
                // appear depends on that coin's own flags.
                case TreasureAnimState.handShakeCoin:
                    handShake.DrawTreasureCoin(gameTime);

                    break;
                case TreasureAnimState.heartCoin:
                    heart.DrawTreasureCoin(gameTime);

                    break;
                case TreasureAnimState.medicalCoin:
                    medical.DrawTreasureCoin(gameTime);

                    break;
                case TreasureAnimState.injuredChildCoin:
                    injuredChild.DrawTreasureCoin(gameTime);

                    break;
                case TreasureAnimState.throughDarknessCoin:
                    throughDarkness.DrawTreasureCoin(gameTime);

                    break;
                case TreasureAnimState.groupCoin:
                    groupCoin.DrawTreasureCoin(gameTime);

                    break;
                case TreasureAnimState.none:

                    break;
            }


            spriteBatch.End();
            base.Draw(gameTime);
        }

        #region Methods

        /// <summary>
        /// Called each frame after the closing animation ends. Each value is clamped before it is
        /// stepped, so it can end just outside its range: alphaAnime 0.02 becomes −0.02, which lets
        /// CloseBox's alphaAnime &lt;= 0 test fire. From 1 the box fades out in about 25 frames,
        /// while boxScale reaches 0 after about 20.
        /// </summary>
        private void ScreenDown()
        {
            alphaAnime = MathHelper.Clamp(alphaAnime, 0f, 1f);
            alphaAnime -= 0.04f;

            alphaShadow = MathHelper.Clamp(alphaShadow, 0f, 0.3f);
            alphaShadow -= 0.1f;

            boxScale = MathHelper.Clamp(boxScale, 0f, 1f);
            boxScale -= 0.05f;


        }

        /// <summary>
        /// Called each opening frame: alphaAnime climbs 0.03 per frame and reaches 1 on about the
        /// 34th frame, while alphaShadow creeps up 0.001 per frame and needs about 300 frames to
        /// reach 0.3. As in ScreenDown, clamping comes before the step, so values can sit one step
        /// above their cap.
        /// </summary>
        private void ScreenUp()
        {
            alphaAnime = MathHelper.Clamp(alphaAnime, 0f, 1f);
            alphaAnime += 0.03f;

            alphaShadow = MathHelper.Clamp(alphaShadow, 0f, 0.3f);
            alphaShadow += 0.001f;
        }

        /// <summary>
        /// Starts at 6, above the 0–1 range, so the first fade-out step clamps it to 1 (6 − 0.1 =
        /// 5.9 → 1); it then falls 0.1 per frame and reaches 0 about ten frames later.
        /// TreasureChestReset leaves it alone, so later openings fade from wherever the last close
        /// left it.
        /// </summary>
        float menuMusicVolume = 6.0f;

        /// <summary>
        /// Called every opening frame; once the volume is at 0 the music is no longer touched.
        /// </summary>
        private void MenuMusicFadeOut()
        {
            if (menuMusicVolume > 0f)
            {
                menuMusicVolume -= 0.1f;

                menuMusicVolume = MathHelper.Clamp(menuMusicVolume, 0f, 1f);
                audioManager.musicVolume(menuMusicVolume);
            }

        }

        /// <summary>
        /// Called every closing frame, raising the music 0.1 per frame toward 1; CloseBox also
        /// forces it to 1 when the close completes.
        /// </summary>
        private void MenuMusicFadeIn()
        {
            if (menuMusicVolume < 1f)
            {
                menuMusicVolume += 0.1f;

                menuMusicVolume = MathHelper.Clamp(menuMusicVolume, 0f, 1f);
                audioManager.musicVolume(menuMusicVolume);
            }

        }

        /// <summary>
        /// Plays the closing animation with the grid coins hidden. Once the animation ends it holds
        /// the last frame, fades the box through ScreenDown while sound volume follows alphaAnime,
        /// then restores music and resets everything when alphaAnime reaches 0 or below.
        /// </summary>
        private void CloseBox(float elapsed)
        {
            animeSequence = AnimeSequence.BoxClose;
            boxClose.UpdateFrame(elapsed);

            CloseCoins();

            // FrameCountDown at 1 or less counts as the end of the closing animation, the same
            // test OpenBox uses for its stages.
            if (boxClose.FrameCountDown <= 1)
            {
                boxClose.Pause();

                ScreenDown();

                // Sound volume follows the fade, e.g. alphaAnime 0.5 gives volume 0.5; at 0 or
                // below the reset branch takes over instead.
                if (alphaAnime > 0f)
                {
                    audioManager.Volume(alphaAnime);
                }

                if (alphaAnime <= 0f)
                {
                    audioManager.musicVolume(1f);

                    // If TreasureChestFadeOut stays set, later frames replay the closing animation
                    // at zero alpha and reset again each time it finishes.
                    TreasureChestReset();
                }

            }
        }

        /// <summary>
        /// Drives the two opening stages. The first stage advances, held at its start until the
        /// fade-in completes; when it is down to its last frame it is paused and the second stage
        /// plays; when that also finishes it is paused and the grid coins are enabled. Both checks
        /// run every frame, so finished stages stay on their final frames for the rest of the
        /// opening.
        /// </summary>
        private void OpenBox(float elapsed)
        {
            boxOpen1.UpdateFrame(elapsed);

            animeSequence = AnimeSequence.BoxOpen1;

            // Pause is applied every frame while PauseStart lasts; when alphaAnime reaches 1 the
            // animation plays and the state switches to Play.
            if (animeState == AnimeState.PauseStart)
            {
                boxOpen1.Pause();

                if (alphaAnime >= 1f)
                {
                    boxOpen1.Play();
                    animeState = AnimeState.Play;
                }
            }

            if (boxOpen1.FrameCountDown <= 1)
            {
                boxOpen1.Pause();
                animeSequence = AnimeSequence.BoxOpen2;
                boxOpen2.UpdateFrame(elapsed);

                if (boxOpen2.FrameCountDown <= 1)
                {
                    boxOpen2.Pause();

                    // Called every frame once the box is fully open, so a treasure flag set by a
                    // coin during this opening reaches the grid in the same opening.
                    TreasureStillCheck();
                }
            }
        }

        /// <summary>
        /// Public, and also called by CloseBox at the end of each close. Restores the box
        /// animations, fades, timers and sounds, then every spin animation and every coin's
        /// physics, position, flags and frame timing.
        /// </summary>
        public void TreasureChestReset()
        {
            boxOpen1.Reset();
            boxOpen1.Play();
            boxOpen2.Reset();
            boxOpen2.Play();
            boxClose.Reset();
            boxClose.Play();
            alphaAnime = 0f;
            alphaShadow = 0f;
            boxScale = 1f;
            playOpenTreasureSnd = true;
            pixieDustTimer = 0f;

            // Only a live instance is touched here; a disposed one is replaced at the end of this
            // method.
            if (coinSpinSndInstance.IsDisposed == false)
            {
                coinSpinSndInstance.Pitch = 0f;

                if (coinSpinSndInstance.State == SoundState.Playing)
                {
                    coinSpinSndInstance.Stop();
                }
            }

            handShakeSpin.Reset();
            heartSpin.Reset();
            medicalSpin.Reset();
            injuredChildSpin.Reset();
            throughDarknessSpin.Reset();
            groupCoinSpin.Reset();
            
            handShakeSpin.Play();
            heartSpin.Play();
            medicalSpin.Play();
            injuredChildSpin.Play();
            throughDarknessSpin.Play();
            groupCoinSpin.Play();

            // Re-running each coin's physics restores the launch velocity and scale 1 that the
            // previous flight used up.
            handShake.HandShakeCoinPhysics();
            heart.HeartCoinPhysics();
            medical.MedicalCoinPhysics();
            injuredChild.InjuredChildCoinPhysics();
            throughDarkness.ThroughDarknessCoinPhysics();
            groupCoin.GroupCoinPhysics();

            // Coins flew away from their spin points, so each is put back. TimePerFrame returns to
            // 0.016666668 s (1/60) because CoinAnimation treats TimePerFrame ≥ 0.083 as the cue to
            // leave the spin phase, and a coin left slowed would skip straight to its flight.
            handShake.coinSpinPos = handShakeSpinPos;
            handShake.coinFinalPos = handShakeFinalPos;
            handShake.coinFlipSndOn = true;
            handShake.coinSpinAlpha = 0f;
            handShake.drawSpinAnim = true;
            handShake.drawCoinFlip = false;
            handShake.drawCoinFinal = false;
            handShake.coinFinalScale = 0.5f;
            handShake.coinSpin.TimePerFrame = 0.016666668f;
            handShake.coinSpin.Reset();
            handShake.coinSpin.Play();

            heart.coinSpinPos = heartSpinPos;
            heart.coinFlipSndOn = true;
            heart.coinSpinAlpha = 0f;
            heart.drawSpinAnim = true;
            heart.drawCoinFlip = false;
            heart.drawCoinFinal = false;
            heart.coinFinalScale = 0.5f;
            heart.coinSpin.TimePerFrame = 0.016666668f;
            heart.coinSpin.Reset();
            heart.coinSpin.Play();

            medical.coinSpinPos = medicalSpinPos;
            medical.coinFlipSndOn = true;
            medical.coinSpinAlpha = 0f;
            medical.drawSpinAnim = true;
            medical.drawCoinFlip = false;
            medical.drawCoinFinal = false;
            medical.coinFinalScale = 0.5f;
            medical.coinSpin.TimePerFrame = 0.016666668f;
            medical.coinSpin.Reset();
            medical.coinSpin.Play();

            injuredChild.coinSpinPos = injuredChildSpinPos;
            injuredChild.coinFlipSndOn = true;
            injuredChild.coinSpinAlpha = 0f;
            injuredChild.drawSpinAnim = true;
            injuredChild.drawCoinFlip = false;
            injuredChild.drawCoinFinal = false;
            injuredChild.coinFinalScale = 0.5f;
            injuredChild.coinSpin.TimePerFrame = 0.016666668f;
            injuredChild.coinSpin.Reset();
            injuredChild.coinSpin.Play();

            throughDarkness.coinSpinPos = throughDarknessSpinPos;
            throughDarkness.coinFlipSndOn = true;
            throughDarkness.coinSpinAlpha = 0f;
            throughDarkness.drawSpinAnim = true;
            throughDarkness.drawCoinFlip = false;
            throughDarkness.drawCoinFinal = false;
            throughDarkness.coinFinalScale = 0.5f;
            throughDarkness.coinSpin.TimePerFrame = 0.016666668f;
            throughDarkness.coinSpin.Reset();
            throughDarkness.coinSpin.Play();

            groupCoin.coinSpinPos = groupCoinSpinPos;
            groupCoin.coinFlipSndOn = true;
            groupCoin.coinSpinAlpha = 0f;
            groupCoin.drawSpinAnim = true;
            groupCoin.drawCoinFlip = false;
            groupCoin.drawCoinFinal = false;
            groupCoin.coinFinalScale = 0.5f;
            groupCoin.coinSpin.TimePerFrame = 0.016666668f;
            groupCoin.coinSpin.Reset();
            groupCoin.coinSpin.Play();

            // Update disposes the spin sound after a coin's spin ends, so a fresh looping instance
            // at normal pitch is built for the next opening.
            if (coinSpinSndInstance.IsDisposed == true)
            {
                coinSpinSnd = content.Load<SoundEffect>("Audio/CoinSpin");
                coinSpinSndInstance = coinSpinSnd.CreateInstance();
                coinSpinSndInstance.IsLooped = true;
                coinSpinSndInstance.Pitch = 0f;
            }
        }

        /// <summary>
        /// Called every frame a coin is selected: it does nothing once the instance is disposed,
        /// starts it if it is stopped, and otherwise resumes it.
        /// </summary>
        private void PlayCoinSpinSnd()
        {
            if (coinSpinSndInstance.IsDisposed == false)
            {
                if (coinSpinSndInstance.State == SoundState.Stopped)
                {
                    coinSpinSndInstance.Play();
                }
                else
                {
                    coinSpinSndInstance.Resume();
                }
            }
        }

        /// <summary>
        /// Only turns flags on, reading the treasure flags in StaticGameVariables; CloseCoins is
        /// the only place that turns them off.
        /// </summary>
        private void TreasureStillCheck()
        {
            if (StaticGameVariables.TreasureHandShake == true)
            {
                handShakeStillDraw = true;
            }

            if (StaticGameVariables.TreasureHeart == true)
            {
                heartStillDraw = true;
            }

            if (StaticGameVariables.TreasureMedical == true)
            {
                medicalStillDraw = true;
            }

            if (StaticGameVariables.TreasureInjuredChild == true)
            {
                injuredChildStillDraw = true;
            }

            if (StaticGameVariables.TreasureThroughDarkness == true)
            {
                throughDarknessStillDraw = true;
            }

            if (StaticGameVariables.TreasureGroupSave == true)
            {
                groupCoinStillDraw = true;
            }

           
        }

        /// <summary>
        /// Hides the whole grid while the box closes; TreasureStillCheck turns on the recorded
        /// coins again after the next full opening.
        /// </summary>
        private void CloseCoins()
        {
            handShakeStillDraw = false;
            heartStillDraw = false;
            medicalStillDraw = false;
            injuredChildStillDraw = false;
            throughDarknessStillDraw = false;
            groupCoinStillDraw = false;         
        }

        /// <summary>
        /// Passes the point to the particle component's AddParticles; Update calls this every frame
        /// after the 1.8 s delay.
        /// </summary>
        public void PixieDustParticles(Vector2 pixieDustPos)
        {
            PixieDust.AddParticles(pixieDustPos);
        }


        #endregion

        #region Anime

        /// <summary>
        /// PauseStart while the first opening stage waits for the fade-in, Play once it has been
        /// released.
        /// </summary>
        public enum AnimeState
        {
            Play,
            PauseStart,

        }

        /// <summary>
        /// Private selector read by Draw; BoxOpen1 is the default value.
        /// </summary>
        enum AnimeSequence
        {
            BoxOpen1,
            BoxOpen2,
            BoxClose,
        }
        #endregion



        #region treasureCoin Class

        /// <summary>
        /// One treasure's reward animation: a spin that fades in and slows, then a flight under
        /// gravity that grows while rising and shrinks while falling, then a straight run to its
        /// grid slot. The phase is held in drawSpinAnim, drawCoinFlip and drawCoinFinal, which
        /// DrawTreasureCoin reads to pick the images.
        /// </summary>
        public class treasureCoin
        {
            private SpriteBatch spriteBatch;
            AudioManager audioManager;

            /// <summary>
            /// Opacity of the spinning and flipping coin, raised 0.005 per frame to 1 over 200
            /// frames; the chest watches it reach 1 to start lowering the spin sound's pitch.
            /// </summary>
            public float coinSpinAlpha;
            
            public AnimatedTexture coinSpin;

            /// <summary>
            /// Selects both the launch physics in the constructor and the StaticGameVariables flag
            /// in SetTreasureStatics; an unlisted string gets neither.
            /// </summary>
            private string coinType;

            public Vector2 coinSpinPos;
            public Vector2 coinFinalPos;

            /// <summary>
            /// Phase flags read by DrawTreasureCoin; CoinAnimation switches from spin to flip, and
            /// CoinMove from flip to final.
            /// </summary>
            public bool drawSpinAnim = true;
            public bool drawCoinFlip;
            public bool drawCoinFinal;

            /// <summary>
            /// Lets the flip sound play only on the first frame of a flight; the chest sets it true
            /// again on reset.
            /// </summary>
            public bool coinFlipSndOn = true;

            /// <summary>
            /// Per-frame velocity in pixels during the flight, set by the physics methods and bent
            /// downward by gravity in CoinMove.
            /// </summary>
            Vector2 coinDirection;
            float coinAngle;
            float coinPower;
            Vector2 Up;
            Matrix rotMatrix;

            float coinRotation;
            /// <summary>
            /// Draw scale of the spin and flip images; the flight runs while it is above 0.99, and
            /// the run to the slot starts once it drops to 0.99 or below.
            /// </summary>
            float coinScale;
            float coinScaleStepUp;
            float coinScaleStepDown;
            float coinRotationRate;
            /// <summary>
            /// Divisor for a one-pixel gravity step: a factor of 6 adds 1/6 px per frame of
            /// downward speed on every frame.
            /// </summary>
            float coinGravityFactor;

            Vector2 coinStartPos;

            /// <summary>
            /// Both are full-size texture bounds centred on their positions; coinFinalRect is fixed
            /// at construction, while coinFlipRect is rebuilt after every update and is what
            /// CoinMove tests for arrival.
            /// </summary>
            Rectangle coinFlipRect;
            Rectangle coinFinalRect;

            Texture2D coinFinal;
            Texture2D coinSide;

            /// <summary>
            /// Scale of the landed image, set back to 0.5 by the chest on reset.
            /// </summary>
            public float coinFinalScale = 0.5f;

            /// <summary>
            /// Keeps the textures and positions it is given, builds the slot rectangle from the
            /// final texture's size, and runs the physics method for its type so the first flight
            /// has a launch velocity.
            /// </summary>
            public treasureCoin(Game game, SpriteBatch spriteBatch, string coinType, AnimatedTexture coinSpin, Vector2 coinSpinPos,
                Texture2D coinFinal, Texture2D coinSide, Vector2 coinFinalPos)
            {
                this.spriteBatch = spriteBatch;
                this.coinType = coinType;
                this.coinSpin = coinSpin;
                this.coinSpinPos = coinSpinPos;

                this.coinFinal = coinFinal;
                this.coinSide = coinSide;
                this.coinFinalPos = coinFinalPos;

                audioManager = (AudioManager)game.Services.GetService(typeof(AudioManager));

                // Example: a 100×100 final texture at (590, 282) gives a rectangle starting at
                // (540, 232), 100 wide and 100 tall.
                coinFinalRect = new Rectangle((int)coinFinalPos.X - coinFinal.Width / 2, (int)coinFinalPos.Y - coinFinal.Height / 2, coinFinal.Width, coinFinal.Height);

                switch (coinType)
                {
                    case "HandShake":
                        HandShakeCoinPhysics();
                        break;
                    case "Heart":
                        HeartCoinPhysics();
                        break;
                    case "Medical":
                        MedicalCoinPhysics();
                        break;
                    case "InjuredChild":
                        InjuredChildCoinPhysics();
                        break;
                    case "ThroughDarkness":
                        ThroughDarknessCoinPhysics();
                        break;
                    case "GroupCoin":
                        GroupCoinPhysics();
                        break;
                    // An unknown type leaves scale and velocity at zero, so CoinMove skips the
                    // flight and heads straight for the slot.
                    default:
                        break;
                }

            }

            /// <summary>
            /// CoinAnimation uses the rectangle built at the end of the previous update, so arrival
            /// is noticed one frame after the coin first overlaps its slot.
            /// </summary>
            public void UpdateTreasureCoin(GameTime gameTime)
            {
                float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;


                CoinAnimation(coinSpin, elapsed);
                // Runs every frame this coin is updated, so its StaticGameVariables flag is set
                // from the first frame it animates.
                SetTreasureStatics();


                coinFlipRect = new Rectangle((int)coinSpinPos.X - coinSide.Width / 2, (int)coinSpinPos.Y - coinSide.Height / 2, coinSide.Width, coinSide.Height);
            }

            /// <summary>
            /// The spin and flip images each get a black shadow at coinSpinAlpha − 0.6, which tops
            /// out at 0.4 when the coin is opaque; the spin shadow is offset (+15, −5), while the
            /// flip shadow shares the coin's spot and rotation. The landed image has no shadow and
            /// uses coinFinalScale.
            /// </summary>
            public void DrawTreasureCoin(GameTime gameTime)
            {
                if (drawSpinAnim == true)
                {
                    coinSpin.DrawFrame(spriteBatch, new Vector2(coinSpinPos.X + 15, coinSpinPos.Y - 5), new Color(0, 0, 0, coinSpinAlpha - .6f), 0f, coinScale, SpriteEffects.None, 0f);
                    coinSpin.DrawFrame(spriteBatch, coinSpinPos, new Color(1, 1, 1, coinSpinAlpha), 0f, coinScale, SpriteEffects.None, 0f);
                }

                if (drawCoinFlip == true)
                {
                    spriteBatch.Draw(coinSide, coinSpinPos, null, new Color(0, 0, 0, coinSpinAlpha - .6f), coinRotation,
                    new Vector2((float)coinSide.Width / 2, (float)coinSide.Height / 2), coinScale,
                    SpriteEffects.None, 0);
                    spriteBatch.Draw(coinSide, coinSpinPos, null, new Color(1, 1, 1, coinSpinAlpha), coinRotation,
                    new Vector2((float)coinSide.Width / 2, (float)coinSide.Height / 2), coinScale,
                    SpriteEffects.None, 0);

                }

                if (drawCoinFinal == true)
                {
                    spriteBatch.Draw(coinFinal, coinFinalPos, null, Color.White, 0f,
                    new Vector2((float)coinFinal.Width / 2, (float)coinFinal.Height / 2), coinFinalScale,
                    SpriteEffects.None, 0);
                }

            }

            /// <summary>
            /// Only sets flags and never clears them, so repeated calls change nothing further.
            /// </summary>
            private void SetTreasureStatics()
            {
                switch (coinType)
                {
                    case "HandShake":
                        StaticGameVariables.TreasureHandShake = true;
                        break;
                    case "Heart":
                        StaticGameVariables.TreasureHeart = true;
                        break;
                    case "Medical":
                        StaticGameVariables.TreasureMedical = true;
                        break;
                    case "InjuredChild":
                        StaticGameVariables.TreasureInjuredChild = true;
                        break;
                    case "ThroughDarkness":
                        StaticGameVariables.TreasureThroughDarkness = true;
                        break;
                    case "GroupCoin":
                        StaticGameVariables.TreasureGroupSave = true;
                        break;
                    default:
                        break;
                }
            }

            /// <summary>
            /// Spin phase while TimePerFrame is under 0.083 s: advance the frames, fade in, and
            /// once fully opaque lengthen each frame by 0.0003 s. Starting from 1/60 s that takes
            /// about 221 frames after the 200-frame fade-in. Past that point the spin is paused,
            /// the flip image takes over and CoinMove moves the coin every frame.
            /// </summary>
            private void CoinAnimation(AnimatedTexture genericAnimation, float elapsed)
            {
                if (genericAnimation.TimePerFrame >= .083)
                {
                    // This branch runs on every frame of the flight, so the flag limits the flip
                    // sound to the first one.
                    if (coinFlipSndOn == true)
                    {
                        audioManager.PlaySound("Coinflip");
                        coinFlipSndOn = false;
                    }
                    

                    genericAnimation.Pause();
                    drawSpinAnim = false;
                    drawCoinFlip = true;
                    CoinMove();
                }
                else
                {
                    genericAnimation.UpdateFrame(elapsed);
                    coinAnimeFadeIn();

                    if (coinSpinAlpha >= 1f)
                    {
                        // Slowing starts only after the fade-in completes, the same moment the
                        // chest starts lowering the spin sound's pitch.
                        genericAnimation.TimePerFrame += .0003f;
                    }
                }
            }

            /// <summary>
            /// coinScale chooses between two movements. Above 0.99 the coin flies: gravity adds
            /// 1/coinGravityFactor to its vertical speed, it turns by coinRotationRate per frame,
            /// and it grows 0.04 per frame while rising and shrinks by coinScaleStepDown while
            /// falling. At 0.99 or less it heads for its slot at 10 px per frame.
            /// </summary>
            private void CoinMove()
            {
                if (coinScale <= .99f)
                {
                    // GoHere gives the heading: for a slot 300 px right and 400 px up it yields
                    // the direction (0.6, −0.8), a step of (6, −8).
                    float angle = GoHere(coinSpinPos, coinFinalPos);

                    Vector2 velocity = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));

                    coinSpinPos += velocity * 10;

                    // On overlap the landed image replaces the flip image; movement toward the
                    // slot still continues on later frames.
                    if (coinFlipRect.Intersects(coinFinalRect))
                    {
                        drawCoinFlip = false;
                        drawCoinFinal = true;
                    }
                }
                else
                {
                    // Trace for the hand shake coin: launched at (2.43, −13.79) with +1/6 gravity
                    // per frame, it rises for about 83 frames and grows to about 4.3, then falls
                    // while shrinking 0.06 per frame and drops to 0.99 some 55 frames later.
                    Vector2 gravity = new Vector2(0, 1);
                    coinDirection += gravity / coinGravityFactor;
                    coinSpinPos += coinDirection;
                    coinRotation -= coinRotationRate;

                    if (coinDirection.Y > 0)
                    {
                        coinScale -= coinScaleStepDown;
                    }
                    else
                    {
                        coinScale += coinScaleStepUp;
                    }
                }

            }

            /// <summary>
            /// Fades by frame count, not by time: 0.005 per frame reaches 1 after 200 frames and is
            /// clamped there.
            /// </summary>
            private void coinAnimeFadeIn()
            {
                coinSpinAlpha += .005f;
                coinSpinAlpha = MathHelper.Clamp(coinSpinAlpha, 0f, 1f);
            }

            /// <summary>
            /// Launch velocity is straight up rotated by coinAngle and scaled by coinPower; 10°
            /// gives (sin 10°, −cos 10°) × 14 ≈ (2.43, −13.79), up and slightly right.
            /// </summary>
            public void HandShakeCoinPhysics()
            {
                coinStartPos = coinSpinPos;

                coinScale = 1;
                coinScaleStepUp = .04f;
                coinScaleStepDown = .06f;
                coinRotationRate = .2f;
                coinGravityFactor = 6;

                coinAngle = MathHelper.ToRadians(10);
                coinPower = 14;

                Up = new Vector2(0, -1);
                rotMatrix = Matrix.CreateRotationZ(coinAngle);
                coinDirection = Vector2.Transform(Up, rotMatrix);
                coinDirection *= coinPower;
            }

            /// <summary>
            /// 360° is no net rotation, so this coin launches straight up at 15 px per frame, with
            /// gravity of 1/5 px per frame per frame.
            /// </summary>
            public void HeartCoinPhysics()
            {
                coinStartPos = coinSpinPos;

                coinScale = 1;
                coinScaleStepUp = .04f;
                coinScaleStepDown = .06f;
                coinRotationRate = .2f;
                coinGravityFactor = 5;

                coinAngle = MathHelper.ToRadians(360);
                coinPower = 15;
                Up = new Vector2(0, -1);
                rotMatrix = Matrix.CreateRotationZ(coinAngle);
                coinDirection = Vector2.Transform(Up, rotMatrix);
                coinDirection *= coinPower;
            }

            /// <summary>
            /// 350° tilts the launch left: (sin 350°, −cos 350°) × 14 ≈ (−2.43, −13.79).
            /// </summary>
            public void MedicalCoinPhysics()
            {
                coinStartPos = coinSpinPos;

                coinScale = 1;
                coinScaleStepUp = .04f;
                coinScaleStepDown = .06f;
                coinRotationRate = .2f;
                coinGravityFactor = 6;

                coinAngle = MathHelper.ToRadians(350);
                coinPower = 14;
                Up = new Vector2(0, -1);
                rotMatrix = Matrix.CreateRotationZ(coinAngle);
                coinDirection = Vector2.Transform(Up, rotMatrix);
                coinDirection *= coinPower;
            }

            /// <summary>
            /// 9° launches up and slightly right at ≈ (2.19, −13.83), and this coin shrinks more
            /// slowly while falling, 0.05 per frame.
            /// </summary>
            public void InjuredChildCoinPhysics()
            {
                coinStartPos = coinSpinPos;

                coinScale = 1;
                coinScaleStepUp = .04f;
                coinScaleStepDown = .05f;
                coinRotationRate = .2f;
                coinGravityFactor = 6;

                coinAngle = MathHelper.ToRadians(9);
                coinPower = 14;
                Up = new Vector2(0, -1);
                rotMatrix = Matrix.CreateRotationZ(coinAngle);
                coinDirection = Vector2.Transform(Up, rotMatrix);
                coinDirection *= coinPower;
            }

            /// <summary>
            /// Straight up at 14 px per frame with the largest gravity step among these six
            /// methods, 1/4 px per frame per frame, so it peaks after about 56 frames.
            /// </summary>
            public void ThroughDarknessCoinPhysics()
            {
                coinStartPos = coinSpinPos;

                coinScale = 1;
                coinScaleStepUp = .04f;
                coinScaleStepDown = .06f;
                coinRotationRate = .2f;
                coinGravityFactor = 4;

                coinAngle = MathHelper.ToRadians(360);
                coinPower = 14;

                Up = new Vector2(0, -1);
                rotMatrix = Matrix.CreateRotationZ(coinAngle);
                coinDirection = Vector2.Transform(Up, rotMatrix);
                coinDirection *= coinPower;
            }

            /// <summary>
            /// 351° tilts the launch left at ≈ (−2.19, −13.83), with the slower 0.05 shrink while
            /// falling.
            /// </summary>
            public void GroupCoinPhysics()
            {
                coinStartPos = coinSpinPos;

                coinScale = 1;
                coinScaleStepUp = .04f;
                coinScaleStepDown = .05f;
                coinRotationRate = .2f;
                coinGravityFactor = 6;

                coinAngle = MathHelper.ToRadians(351);
                coinPower = 14;

                Up = new Vector2(0, -1);
                rotMatrix = Matrix.CreateRotationZ(coinAngle);
                coinDirection = Vector2.Transform(Up, rotMatrix);
                coinDirection *= coinPower;
            }

            /// <summary>
            /// Angle in radians from startPos to endPos, with y growing downward as on screen;
            /// Atan2 covers every quadrant, and equal points give 0.
            /// </summary>
            private float GoHere(Vector2 startPos, Vector2 endPos)
            {
                float x = endPos.X - startPos.X;
                float y = endPos.Y - startPos.Y;

                return (float)Math.Atan2(y, x);

            }



        }



        #endregion
    }



}
