using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AcidRain
{
    /// <summary>
    /// The storm clouds drifting behind the menus, the screen-space sibling of the game's
    /// Clouds: the same sheet of four clouds, each crossing the screen from left to right
    /// and coming back at a new height, with now and then a flash of lightning. It loads
    /// through its own ContentManager, since the ContentManager service exists only while
    /// a GameplayScreen is loaded.
    /// </summary>
    public class MenuClouds : DrawableGameComponent
    {
        #region Fields

        ContentManager content;
        SpriteBatch spriteBatch;

        Texture2D stormCloudTex;
        Texture2D stormCloudStrikeTex;

        /// <summary>
        /// Must match the four source rectangles set in LoadContent.
        /// </summary>
        const int numOfClouds = 4;

        struct MenuCloud
        {
            public Vector2 Position;
            public Rectangle SourceRect;
            public float Xspeed;
            public float Scale;
            public SpriteEffects Flip;
        }
        MenuCloud[] menuClouds = new MenuCloud[numOfClouds];

        /// <summary>
        /// How opaque the clouds are, so the menus stay readable over them.
        /// </summary>
        const float cloudAlpha = 0.6f;

        // Lightning: after lightningDelay seconds the strike sheet flickers in for
        // lightningLength seconds, then a new delay starts.
        float lightningTime;
        float lightningDelay;
        const float lightningLength = 0.4f;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuClouds(Game game)
            : base(game)
        {
        }


        /// <summary>
        /// Loads the cloud sheets and spreads the clouds over the screen.
        /// </summary>
        protected override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(Game.Services, "Content");

            spriteBatch = (SpriteBatch)Game.Services.GetService(typeof(SpriteBatch));
            stormCloudTex = content.Load<Texture2D>("Background/Clouds/StormClouds");
            stormCloudStrikeTex = content.Load<Texture2D>("Background/Clouds/StormCloudsStrike");

            // One quadrant of the sheet each, as the game's clouds.
            menuClouds[0].SourceRect = new Rectangle(0, 0, 512, 522);
            menuClouds[1].SourceRect = new Rectangle(512, 0, 512, 512);
            menuClouds[2].SourceRect = new Rectangle(0, 525, 512, 512);
            menuClouds[3].SourceRect = new Rectangle(512, 525, 512, 512);

            Viewport viewport = GraphicsDevice.Viewport;

            for (int i = 0; i < numOfClouds; i++)
            {
                menuClouds[i].Scale = Engine.RandomBetween(0.8f, 1.4f);
                menuClouds[i].Position.X = Engine.RandomBetween(-512 * menuClouds[i].Scale, viewport.Width);
                menuClouds[i].Position.Y = Engine.RandomBetween(-256 * menuClouds[i].Scale, viewport.Height - 256 * menuClouds[i].Scale);
                menuClouds[i].Xspeed = Engine.RandomBetween(10f, 30f);
                menuClouds[i].Flip = (i % 2 == 0) ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
            }

            lightningDelay = Engine.RandomBetween(2.0f, 15.0f);

            base.LoadContent();
        }


        protected override void UnloadContent()
        {
            content.Unload();
            base.UnloadContent();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Moves the clouds right, in pixels per second; a cloud that has left the screen
        /// comes back in from the left at a new height and speed.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            Viewport viewport = GraphicsDevice.Viewport;

            for (int i = 0; i < numOfClouds; i++)
            {
                menuClouds[i].Position.X += menuClouds[i].Xspeed * elapsed;

                if (menuClouds[i].Position.X > viewport.Width)
                {
                    menuClouds[i].Scale = Engine.RandomBetween(0.8f, 1.4f);
                    menuClouds[i].Position.X = -512 * menuClouds[i].Scale;
                    menuClouds[i].Position.Y = Engine.RandomBetween(-256 * menuClouds[i].Scale, viewport.Height - 256 * menuClouds[i].Scale);
                    menuClouds[i].Xspeed = Engine.RandomBetween(10f, 30f);
                }
            }

            lightningTime += elapsed;

            if (lightningTime >= lightningDelay + lightningLength)
            {
                lightningTime = 0;
                lightningDelay = Engine.RandomBetween(2.0f, 15.0f);
            }

            base.Update(gameTime);
        }


        /// <summary>
        /// Draws the clouds; during a lightning flash the strike sheet flickers over them,
        /// added to what lies beneath.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            Color color = new Color(1f, 1f, 1f, cloudAlpha);

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            for (int i = 0; i < numOfClouds; i++)
            {
                spriteBatch.Draw(stormCloudTex, menuClouds[i].Position, menuClouds[i].SourceRect, color, 0f,
                                 Vector2.Zero, menuClouds[i].Scale, menuClouds[i].Flip, 0f);
            }

            spriteBatch.End();

            if (lightningTime >= lightningDelay && Engine.Random.Next(2) == 0)
            {
                spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.None);

                for (int i = 0; i < numOfClouds; i++)
                {
                    spriteBatch.Draw(stormCloudStrikeTex, menuClouds[i].Position, menuClouds[i].SourceRect, color, 0f,
                                     Vector2.Zero, menuClouds[i].Scale, menuClouds[i].Flip, 0f);
                }

                spriteBatch.End();
            }

            base.Draw(gameTime);
        }

        #endregion
    }
}
