#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace AcidRain
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class AcidRain : Microsoft.Xna.Framework.DrawableGameComponent
    {
        #region Content Declartions
        SpriteBatch spriteBatch;
        ContentManager content;
        #endregion

        #region Class References
        Vibrator vibrator;
        ActorManager actorManager;
        AudioManager audioManager;
        #endregion

        #region Variable Declarations
        public AcidRainDropAnime[] acidRain;

        float acidRainDamage = 1.0f;
        int numofRainDrops;
        int startNumDrops = 10;
        int MaxRainDrops;

        const int NoRainPosition = 800;


        public Rectangle animatedAcidRainRect;

        public GenericParticleClass acidRainBurst;
        public GenericParticleClass acidRainBurstSmoke;
        public Vector2 rainBurstPos;
        float acidSplashVol;
        #endregion

        #region Initialization
        

        public AcidRain(Game game, Vibrator vibrator, ActorManager actorManager)
            : base(game)
        {
            this.actorManager = actorManager;
            this.vibrator = vibrator;

            // Get services
            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
            content = (ContentManager)game.Services.GetService(typeof(ContentManager));

            audioManager = (AudioManager)game.Services.GetService(typeof(AudioManager));   
        }

        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>
        public override void Initialize()
        {
            // Always call base.Initialize
            base.Initialize();
        }
        #endregion
        
        #region Content Loading
        protected override void LoadContent()
        {
            // Additive green burst particles spawned at each rain hit. They are registered as game
            // components so they update and draw on their own.
            acidRainBurst = new GenericParticleClass(Game, 6, "Particle Textures/AcidRainBurst", 100, 700, 0, 0, .5f, 1, 0.1f, 1f, 10, 20, 0, 2f, SpriteBlendMode.Additive, true, 20, true, 0, 180, true, 300, 700, 0, 0);

            Game.Components.Add(acidRainBurst);

            // Smoke that drifts upward (negative Y velocity) within a ±45° spread, drawn with
            // alpha blending.
            acidRainBurstSmoke = new GenericParticleClass(Game, 4, "Particle Textures/acidBurstGreenSmoke128", 20, 200, -10, -50, .5f, 1, 0.5f, 2f, 10, 20, -MathHelper.Pi / 4, MathHelper.Pi / 4, SpriteBlendMode.AlphaBlend, true, 20, true, 0, 180, false, 0,0, 0, 0); ;

            Game.Components.Add(acidRainBurstSmoke);

            


            MaxRainDrops = 165;
            acidRain = new AcidRainDropAnime[MaxRainDrops];

            

            for (int i = 0; i < MaxRainDrops; i++)
            {
                acidRain[i] = new AcidRainDropAnime();
                
                // All drops share the same animated sprite and the same frame settings.
                acidRain[i].Load(content, "Animated Objects/RainDrop4", 4, 10, 20, 40);

                

                // Set rain drop down hill to be NoRainPosition
                if (Player.PlayerPos.X <NoRainPosition)
                {
                    // While the player is left of NoRainPosition, drops only spawn from
                    // NoRainPosition to the right edge of the world. This keeps the area near the
                    // player free of rain.
                    acidRain[i].Position.X = Engine.Random.Next(NoRainPosition, GameplayScreen.WorldRectangle.Right);
                }
                else
                {
                    acidRain[i].Position.X = Engine.Random.Next(GameplayScreen.WorldRectangle.Left, GameplayScreen.WorldRectangle.Right);
                }
                // Drops start up to 200 pixels above the top of the world, minus their own texture
                // height. This staggers when they arrive. Fall speed is 5 to 9 pixels per frame.
                acidRain[i].Position.Y = GameplayScreen.WorldRectangle.Top - Engine.Random.Next(200) - acidRain[i].myTexture.Height;
                acidRain[i].Yspeed = 5 + Engine.Random.Next(5);
            }
            base.LoadContent();
        }
        #endregion
        #region Update and Draw
        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Let's update numberofDrops if player is zoomed far away
            if (ScreenManager.Camera.scale < 1)
            {
                if ((100 - (ScreenManager.Camera.scale) * 100) > startNumDrops)
                {
                    // Drop count grows as the camera zooms out: scale 0.5 gives (100 - 50) * 2 =
                    // 100 drops. Scale 0.95 gives 5, which is not above startNumDrops, so the
                    // previous count is kept.
                    numofRainDrops = Math.Min((int)(100-(ScreenManager.Camera.scale * 100)) * 2, MaxRainDrops);
                }
            }
            else
            {
                numofRainDrops = startNumDrops;
            }


            // Only the first numofRainDrops slots are updated and drawn. The array holds
            // MaxRainDrops (165), and the count is held to that below a scale of about 0.175.
            for (int i = 0; i < numofRainDrops; i++)
            {
                acidRain[i].UpdateFrame(elapsed);

                // The drop's hit box is rebuilt from its current position before the collision
                // checks. Every check below tests against this shared rectangle.
                animatedAcidRainRect = new Rectangle((int)acidRain[i].Position.X, (int)acidRain[i].Position.Y, acidRain[i].frameWidth, acidRain[i].frameHeight);

                // Check Collisions between acid rain and tree canopies
                RainandTreeCollisions(i);

                // Check Collisions between player and acidRain
                RainandPlayerCollisions(i);

                // Check Collisions bewteen actors and acid rain
                RainAndActorsCollisions(i);

                // Check Collisions between rain and cabin rec and tent in camping state
                RainAndCabinCollisions(i);

                // The tent rectangle only matters on the exploration map, so the tent is not
                // checked anywhere else.
                if (StaticGameStates.mapState == StaticGameStates.MapState.MainMap)    // Tent only exists when in exploration area
                {
                    RaindAndTentCollision(i);   // Check Collisions between tent and acidRain
                }

                // Let rain fall down and reset it
                acidRain[i].Position.Y += acidRain[i].Yspeed;

                // Keeps the shared rectangle in line with the drop after it falls.
                animatedAcidRainRect.X = (int)acidRain[i].Position.X;
                animatedAcidRainRect.Y = (int)acidRain[i].Position.Y;

                // Reset acid raindrop if it falls off the map
                if (acidRain[i].Position.Y >= GameplayScreen.WorldRectangle.Bottom)
                {
                 
                    ResetAcidRain(i);

                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Sends a drop back above the world using the same spawn rule as LoadContent. Unlike
        /// LoadContent, the Y offset does not subtract the texture height. The shared hit box goes
        /// with it, so the checks after a hit no longer see the drop where it hit.
        /// </summary>
        public void ResetAcidRain(int i)
        {

            if (Player.PlayerPos.X <NoRainPosition)
            {
                acidRain[i].Position.X = Engine.Random.Next(NoRainPosition, GameplayScreen.WorldRectangle.Right);
            }
            else
            {
                acidRain[i].Position.X = Engine.Random.Next(GameplayScreen.WorldRectangle.Left, GameplayScreen.WorldRectangle.Right);
            }
            acidRain[i].Position.Y = GameplayScreen.WorldRectangle.Top - Engine.Random.Next(200);
            acidRain[i].Yspeed = 5 + Engine.Random.Next(5);
            animatedAcidRainRect.X = (int)acidRain[i].Position.X;
            animatedAcidRainRect.Y = (int)acidRain[i].Position.Y;
        }

        /// <summary>
        /// Allows the game component to draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Draw(GameTime gameTime)
        {
            // Drawn through the camera transform, so drop positions stay in world coordinates.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, ScreenManager.Camera.Transform);

            for (int i = 0; i < numofRainDrops; i++)
            {
                acidRain[i].DrawFrame(spriteBatch, acidRain[i].Position);
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }
        #endregion
        #region Collisions
        /// <summary>
        /// Only trees whose TreeCollision flag is set can stop rain. A drop that hits a canopy
        /// bursts and respawns without a sound.
        /// </summary>
        public void RainandTreeCollisions(int i)
        {
            // Tree and acid rain collision
            for (int j = 0; j < FrontOfPlayer.Trees.Length; j++)
            {
                if (FrontOfPlayer.Trees[j].TreeCollision)
                {
                    if (animatedAcidRainRect.Intersects(FrontOfPlayer.Trees[j].CanopyCollisionRect))
                    {

                        rainBurstPos = new Vector2(acidRain[i].Position.X, acidRain[i].Position.Y);
                        UpdateAcidBurstParticles(rainBurstPos);
                        ResetAcidRain(i);
                    }
                }
            }
        }

        public void RainandPlayerCollisions(int i)
        {
            // Player and acid rain collision
            if (animatedAcidRainRect.Intersects(Player.PlayerCollisionRect))
            {
                // Each hit costs a fixed acidRainDamage (1.0) of health and marks the player as
                // attacked. It also rumbles the pad and plays the splash sound.
                Player.PlayerHealth -= acidRainDamage;
                // The burst is placed at the top centre of the player rather than at the drop, so
                // it shows on the player's head.
                rainBurstPos = new Vector2(Player.PlayerCollisionRect.Center.X, Player.PlayerCollisionRect.Top);
                UpdateAcidBurstParticles(rainBurstPos);

                vibrator.RumblePad(300, 1, 1);

                StaticGameVariables.PlayerAttacked = true;

                PlayAcidRainSplashSound();
                ResetAcidRain(i);
            }
        }

        public void RainAndActorsCollisions(int i)
        {
            // Actors and acid rain
            for (int j = 0; j < actorManager.actorList.Count; j++)
            {
                // The loop goes on after ResetAcidRain, but the hit box has gone up with the drop,
                // so the drop hurts only the first actor it hits.
                if (actorManager.actorList[j].ActorCollisionRect.Intersects(animatedAcidRainRect))
                {
                    actorManager.actorList[j].ActorHealth -= acidRainDamage;

                    rainBurstPos = new Vector2(acidRain[i].Position.X, acidRain[i].Position.Y);
                    UpdateAcidBurstParticles(rainBurstPos);

                    // The splash only plays for actors whose box overlaps the world rectangle.
                    if (actorManager.actorList[j].ActorCollisionRect.Intersects(GameplayScreen.WorldRectangle))
                    {
                        PlayAcidRainSplashSound();
                    }
                    ResetAcidRain(i);
                }
            }
        }

        public void RaindAndTentCollision(int i)
        {
            // Rain and tent Collision

            if (animatedAcidRainRect.Intersects(Terrain.tentInsideRect))
            {
                rainBurstPos = new Vector2(acidRain[i].Position.X, acidRain[i].Position.Y);
                UpdateAcidBurstParticles(rainBurstPos);

                PlayAcidRainSplashSound();
                ResetAcidRain(i);
            }
        }

        public void RainAndCabinCollisions(int i)
        {
            // Rain and Cabin Collision
            if (animatedAcidRainRect.Intersects(FrontOfPlayer.cabinCollisionRect))
            {
                rainBurstPos = new Vector2(acidRain[i].Position.X, acidRain[i].Position.Y);
                UpdateAcidBurstParticles(rainBurstPos);

                PlayAcidRainSplashSound();

                ResetAcidRain(i);
            }
        }


        #endregion

        #region Sound
        void PlayAcidRainSplashSound()
        {
            // Splash volume follows the camera scale, clamped to 0..1. Zooming out makes hits
            // quieter, and a scale of 1 or more plays at full volume.
            acidSplashVol = MathHelper.Clamp(ScreenManager.Camera.scale, 0f, 1f);
            audioManager.PlaySound("AcidRainSplash");  // Play sound
            audioManager.AcidRainVolume(acidSplashVol);
        }
        #endregion

        #region Particles

        /// <summary>
        /// Both emitters share the same spawn point, so every hit makes a burst and a smoke puff
        /// together.
        /// </summary>
        public void UpdateAcidBurstParticles(Vector2 acidBurstPos)
        {
            acidRainBurst.AddParticles(acidBurstPos);
            acidRainBurstSmoke.AddParticles(acidBurstPos);
        }

        #endregion
    }

    #region SaveDevicePromptEventArgs
    /// <summary>
    /// Event data for a save-device prompt. ShowDeviceSelector can only be set from inside this
    /// assembly.
    /// </summary>
    public sealed class SaveDevicePromptEventArgs : EventArgs
    {
        #region Properties

        public bool ShowDeviceSelector { get; internal set; }

        #endregion
    }
    #endregion
}
