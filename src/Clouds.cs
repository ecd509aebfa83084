/*
 * Animates a layer of storm clouds that drifts across the world only while the camera scale is
 * below 1, and stages periodic lightning. Update runs two timers: after a random delay it holds
 * lightningMode on for three seconds, then plays the "Lightning" sound and picks a new delay. It
 * also moves each cloud right and respawns it beyond the left edge once it leaves the right side.
 * Draw reads lightningMode to switch between the plain and strike textures and blend modes, then
 * draws every cloud through the camera transform with opacity tied to the camera scale.
 */
namespace AcidRain
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class Clouds : Microsoft.Xna.Framework.DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        AudioManager audioManager;
        ContentManager content;

        int numOfClouds = 4;
        

        Texture2D stormCloudTex;
        Texture2D stormCloudStrikeTex;
        /// <summary>
        /// Texture Draw actually uses; it keeps its value between frames, so a lightning case that
        /// leaves it alone reuses whichever texture was picked last.
        /// </summary>
        Texture2D drawCloudsTex;

        /// <summary>
        /// Counts respawns across all clouds rather than per cloud, so the flip alternates by
        /// respawn order whichever cloud wrapped.
        /// </summary>
        int cloudFlipCount = 0;

        struct WorldClouds
        {
            public Vector2 Position;
            public Rectangle SourceRect;
            public float Xspeed;
            public SpriteEffects Flip;
            public float Scale;
        }
        WorldClouds[] worldClouds;

        public Clouds(Game game)
            : base(game)
        {
            worldClouds = new WorldClouds[numOfClouds];
            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
            audioManager = (AudioManager)game.Services.GetService(typeof(AudioManager));
            content = (ContentManager)game.Services.GetService(typeof(ContentManager));
        }

        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            stormCloudTex = content.Load<Texture2D>("Background/Clouds/StormClouds");
            stormCloudStrikeTex = content.Load<Texture2D>("Background/Clouds/StormCloudsStrike");
            drawCloudsTex = stormCloudTex;

            worldClouds[0].SourceRect = new Rectangle(0, 0, 512, 522);
            worldClouds[1].SourceRect = new Rectangle(512, 0, 512, 512);
            worldClouds[2].SourceRect = new Rectangle(0, 525, 512, 512);
            worldClouds[3].SourceRect = new Rectangle(512, 525, 512, 512);
            for (int i = 0; i < numOfClouds; i++)
            {
                worldClouds[i].Scale = Engine.RandomBetween(4.0f, 6.0f);
                // Initial clouds start between the world's Left and half its Width, and low enough
                // that a 512-tall frame at this scale still ends above the bottom; scale 5
                // reserves 2560 units.
                worldClouds[i].Position.X = Engine.RandomBetween(GameplayScreen.WorldRectangle.Left,
                    (GameplayScreen.WorldRectangle.Width / 2));
                worldClouds[i].Position.Y = Engine.RandomBetween(GameplayScreen.WorldRectangle.Top,
                    GameplayScreen.WorldRectangle.Bottom - (512 * worldClouds[i].Scale));
                // Random.Next excludes its upper bound, so speed is a whole 1 to 4 units added per
                // Update call, not scaled by elapsed time.
                worldClouds[i].Xspeed = Engine.Random.Next(1, 5);
                worldClouds[i].Flip = SpriteEffects.None;
            }

            base.LoadContent();
        }

        /// <summary>
        /// The first lightning comes 2 to 30 seconds in; later delays are drawn from 1 to 30 in
        /// Update.
        /// </summary>
        float lightningDelay = Engine.RandomBetween(2.0f, 30.0f);
        public override void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            lightningTime += dt;
            // Once the delay passes, lightningMode stays true while thunderTime counts to 3
            // seconds; on that frame both timers reset, and since every new delay is at least 1
            // second, the next frame turns lightning off.
            if (lightningTime >= lightningDelay)
            {
                lightningMode = true;
                thunderTime += dt;

                //Sound playing
                if (thunderTime >= 3.0f)
                {
                    lightningDelay = Engine.RandomBetween(1, 30);
                    lightningTime = 0.0f;
                    thunderTime = 0.0f;
                    audioManager.PlaySound("Lightning");
                }
            }
            else
            {
                // Resetting the counter makes the first Draw of every lightning episode take the
                // strike-flash branch.
                lightningMode = false;
                lightningCounter = 0;
            }


            
            // At a camera scale of 1 or more clouds hold still, and Draw skips them too.
            if (ScreenManager.Camera.scale < 1.0f)
            {
                for (int i = 0; i < numOfClouds; i++)
                {
                        worldClouds[i].Position.X += worldClouds[i].Xspeed;
                        
                        if (worldClouds[i].Position.X > GameplayScreen.WorldRectangle.Right + (512 * worldClouds[i].Scale))
                        {
                            // The new scale is divided by the camera scale (3 at camera 0.5 gives
                            // 6), and the cloud is placed one full scaled width left of the world
                            // so it drifts back in from off screen.
                            worldClouds[i].Scale = Engine.RandomBetween(2.0f, 6.0f) / ScreenManager.Camera.scale;
                            worldClouds[i].Position.X = GameplayScreen.WorldRectangle.Left - (512 * worldClouds[i].Scale);
                            worldClouds[i].Position.Y = Engine.RandomBetween(GameplayScreen.WorldRectangle.Top,
                                GameplayScreen.WorldRectangle.Bottom - (512 * worldClouds[i].Scale));
                            worldClouds[i].Xspeed = Engine.Random.Next(1, 5);
                            // With the shared counter, the first respawn gets FlipHorizontally at
                            // count 1, the second goes back to None and resets the count to 0.
                            cloudFlipCount++;
                            //Flip every other pass
                            worldClouds[i].Flip = SpriteEffects.FlipHorizontally;
                            if (cloudFlipCount == 2)
                            {
                                worldClouds[i].Flip = SpriteEffects.None;
                                cloudFlipCount = 0;
                            }
                        }
                }
            }

            base.Update(gameTime);
        }
        
        int lightningCounter;
        SpriteBlendMode blendMode;
        bool lightningMode;
        float thunderTime;
        float lightningTime;
        public override void Draw(GameTime gameTime)
        {
            if (lightningMode)
            {
                // After the first lightning frame each frame picks one of three looks at random;
                // case 1 changes only the blend mode.
                if (lightningCounter > 0)
                {
                    switch (Engine.Random.Next(3))
                    {
                        case 0:
                            blendMode = SpriteBlendMode.Additive;
                            drawCloudsTex = stormCloudStrikeTex;
                            break;

                        case 1:
                            blendMode = SpriteBlendMode.AlphaBlend;
                            break;

                        case 2:
                            blendMode = SpriteBlendMode.AlphaBlend;
                            drawCloudsTex = stormCloudTex;
                            break;

                        default:
                            break;
                    }
                }
                else
                {
                    // The first frame of an episode always flashes the strike texture additively,
                    // then raises the counter so later frames take the random branch.
                    blendMode = SpriteBlendMode.Additive;
                    drawCloudsTex = stormCloudStrikeTex;
                    lightningCounter += 1;
                }
            }
            else
            {
                blendMode = SpriteBlendMode.AlphaBlend;
                drawCloudsTex = stormCloudTex;
            }
            

            spriteBatch.Begin(blendMode, SpriteSortMode.Deferred, SaveStateMode.None, ScreenManager.Camera.Transform);
            
            if (ScreenManager.Camera.scale < 1.0f)
            {
                for (int i = 0; i < numOfClouds; i++)
                {
                    // Alpha is 1 - (camera scale - 0.25): scale 0.25 gives 1, 0.75 gives 0.5 and
                    // 0.99 about 0.26, so clouds fade as the scale nears 1.
                    spriteBatch.Draw(drawCloudsTex, worldClouds[i].Position, worldClouds[i].SourceRect,
                        new Color(1f, 1f, 1f, 1 - (ScreenManager.Camera.scale - 0.25f)), 0f, new Vector2(0f, 0f),
                        worldClouds[i].Scale, worldClouds[i].Flip, 0f);
                }
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
