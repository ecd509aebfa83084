namespace AcidRain
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// A particle emitter: fire, smoke, sparks, gore and dust. Each AddParticles call starts one
    /// effect, a burst of particles at a point; the particles fly off, turn, grow and fade as the
    /// constructor's settings say, and go back to the pool when their life ends. The pool holds
    /// howManyEffects effects of the largest burst, so an emitter fed every frame never grows:
    /// a burst that finds the pool empty is cut short.
    /// </summary>
    public class GenericParticleClass : Microsoft.Xna.Framework.DrawableGameComponent
    {
        #region Fields

        /// <summary>
        /// True for an emitter fed world positions (rain bursts, flares, explosions): it draws
        /// through the camera's transform. False for one fed screen positions (HUD, menus, cinematics).
        /// </summary>
        public bool InWorld = true;

        static Random random = new Random();

        SpriteBatch spriteBatch;
        bool ownSpriteBatch;
        Texture2D texture;
        Vector2 textureOrigin;
        string textureFilename;

        /// <summary>
        /// One particle of the pool.
        /// </summary>
        class Particle
        {
            public bool Active;
            public Vector2 Position;
            public Vector2 Velocity;
            public float Speed;
            /// <summary>
            /// How far it has flown, in pixels.
            /// </summary>
            public float Distance;
            public float Rotation;
            public float Spin;
            public float Scale;
            public float Lifetime;
            public float Age;
            /// <summary>
            /// Percent it grows over its life, and per 100 pixels it flies.
            /// </summary>
            public float FadeGrowth;
            public float MoveGrowth;
            /// <summary>
            /// How many times its size it reaches halfway through its life, as if flying up
            /// towards the viewer and falling back; 1 keeps it flat.
            /// </summary>
            public float Factor3D;
        }
        Particle[] particles;
        Queue<Particle> freeParticles;

        // Launch speed in pixels per second.
        float minSpeed, maxSpeed;
        // Starting rotation in radians.
        float minRotation, maxRotation;
        // Starting size, times the texture.
        float minScale, maxScale;
        // Life in seconds.
        float minLifetime, maxLifetime;
        // Particles per effect.
        int minNumParticles, maxNumParticles;
        // Turning speed in radians per second.
        float minSpin, maxSpin;
        SpriteBlendMode blendMode;

        /// <summary>
        /// With fadesToNothing a particle starts opaque and fades out over its life, the faster
        /// the lower fadeValue is (100 fades evenly); without it a particle fades in and out again.
        /// </summary>
        bool fadesToNothing;
        int fadeValue;

        /// <summary>
        /// With directional the particles fly off between minAngle and maxAngle, in degrees
        /// counter-clockwise from the right (90 is up the screen); without it, any way round.
        /// </summary>
        bool directional;
        int minAngle, maxAngle;

        /// <summary>
        /// With grows a particle grows by minFadeGrowth to maxFadeGrowth percent over its life,
        /// and by minMoveGrowth to maxMoveGrowth percent for every 100 pixels it flies; negative
        /// values shrink it.
        /// </summary>
        bool grows;
        float minFadeGrowth, maxFadeGrowth;
        float minMoveGrowth, maxMoveGrowth;

        #endregion

        #region Initialization

        public GenericParticleClass(Game game, int howManyEffects, string textureFilename,
            float minSpeed, float maxSpeed,
            float minRotation, float maxRotation,
            float minScale, float maxScale,
            float minLifetime, float maxLifetime,
            int minNumParticles, int maxNumParticles,
            float minSpin, float maxSpin,
            SpriteBlendMode blendMode,
            bool fadesToNothing, int fadeValue,
            bool directional, int minAngle, int maxAngle,
            bool grows, float minFadeGrowth, float maxFadeGrowth,
            float minMoveGrowth, float maxMoveGrowth)
            : base(game)
        {
            this.textureFilename = textureFilename;
            this.minSpeed = minSpeed;
            this.maxSpeed = maxSpeed;
            this.minRotation = minRotation;
            this.maxRotation = maxRotation;
            this.minScale = minScale;
            this.maxScale = maxScale;
            this.minLifetime = minLifetime;
            this.maxLifetime = maxLifetime;
            this.minNumParticles = minNumParticles;
            this.maxNumParticles = maxNumParticles;
            this.minSpin = minSpin;
            this.maxSpin = maxSpin;
            this.blendMode = blendMode;
            this.fadesToNothing = fadesToNothing;
            this.fadeValue = fadeValue;
            this.directional = directional;
            this.minAngle = minAngle;
            this.maxAngle = maxAngle;
            this.grows = grows;
            this.minFadeGrowth = minFadeGrowth;
            this.maxFadeGrowth = maxFadeGrowth;
            this.minMoveGrowth = minMoveGrowth;
            this.maxMoveGrowth = maxMoveGrowth;

            // Above the world and the HUD (draw order 19), below the helicopter (25) and the
            // cinematics (30); callers that need another layer set their own.
            DrawOrder = 20;

            particles = new Particle[Math.Max(0, howManyEffects * maxNumParticles)];
            freeParticles = new Queue<Particle>(particles.Length);
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i] = new Particle();
                freeParticles.Enqueue(particles[i]);
            }
        }

        protected override void LoadContent()
        {
            texture = Game.Content.Load<Texture2D>(textureFilename);
            textureOrigin = new Vector2(texture.Width / 2f, texture.Height / 2f);

            spriteBatch = (SpriteBatch)Game.Services.GetService(typeof(SpriteBatch));
            if (spriteBatch == null)
            {
                spriteBatch = new SpriteBatch(GraphicsDevice);
                ownSpriteBatch = true;
            }

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            if (ownSpriteBatch)
            {
                spriteBatch.Dispose();
                spriteBatch = null;
                ownSpriteBatch = false;
            }

            base.UnloadContent();
        }

        #endregion

        #region Adding Particles

        /// <summary>
        /// Starts one effect at where.
        /// </summary>
        public void AddParticles(Vector2 where)
        {
            AddEffect(where, Vector2.Zero, 1f);
        }

        /// <summary>
        /// Starts one effect at where whose particles swell to factor times their size halfway
        /// through their life and shrink back, as if thrown up towards the viewer.
        /// </summary>
        public void AddFactor3DParticles(Vector2 where, int factor)
        {
            AddEffect(where, Vector2.Zero, factor);
        }

        /// <summary>
        /// Starts one effect at where whose particles all fly along direction.
        /// </summary>
        public void AddParticlesDirection(Vector2 where, Vector2 direction)
        {
            if (direction != Vector2.Zero)
            {
                direction.Normalize();
            }
            AddEffect(where, direction, 1f);
        }

        /// <summary>
        /// A zero direction lets each particle pick its own.
        /// </summary>
        void AddEffect(Vector2 where, Vector2 direction, float factor3D)
        {
            // The upper bound of Next is exclusive.
            int numParticles = random.Next(minNumParticles, Math.Max(minNumParticles, maxNumParticles) + 1);

            for (int i = 0; i < numParticles && freeParticles.Count > 0; i++)
            {
                Particle p = freeParticles.Dequeue();
                InitializeParticle(p, where, direction, factor3D);
            }
        }

        void InitializeParticle(Particle p, Vector2 where, Vector2 direction, float factor3D)
        {
            if (direction == Vector2.Zero)
            {
                float angle;
                if (directional)
                {
                    angle = MathHelper.ToRadians(RandomBetween(minAngle, maxAngle));
                }
                else
                {
                    angle = RandomBetween(0, MathHelper.TwoPi);
                }
                // Screen Y points down, so an angle of 90 degrees goes up the screen.
                direction = new Vector2((float)Math.Cos(angle), -(float)Math.Sin(angle));
            }

            p.Active = true;
            p.Position = where;
            p.Speed = RandomBetween(minSpeed, maxSpeed);
            p.Velocity = direction * p.Speed;
            p.Distance = 0f;
            p.Rotation = RandomBetween(minRotation, maxRotation);
            p.Spin = RandomBetween(minSpin, maxSpin);
            p.Scale = RandomBetween(minScale, maxScale);
            p.Lifetime = RandomBetween(minLifetime, maxLifetime);
            p.Age = 0f;
            p.FadeGrowth = grows ? RandomBetween(minFadeGrowth, maxFadeGrowth) : 0f;
            p.MoveGrowth = grows ? RandomBetween(minMoveGrowth, maxMoveGrowth) : 0f;
            p.Factor3D = factor3D;
        }

        static float RandomBetween(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            for (int i = 0; i < particles.Length; i++)
            {
                Particle p = particles[i];
                if (!p.Active)
                    continue;

                p.Age += dt;
                if (p.Age >= p.Lifetime)
                {
                    p.Active = false;
                    freeParticles.Enqueue(p);
                    continue;
                }

                p.Position += p.Velocity * dt;
                p.Distance += p.Speed * dt;
                p.Rotation += p.Spin * dt;
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (freeParticles.Count < particles.Length)
            {
                if (InWorld)
                {
                    spriteBatch.Begin(blendMode, SpriteSortMode.Deferred, SaveStateMode.None, ScreenManager.Camera.Transform);
                }
                else
                {
                    spriteBatch.Begin(blendMode, SpriteSortMode.Deferred, SaveStateMode.None);
                }

                for (int i = 0; i < particles.Length; i++)
                {
                    Particle p = particles[i];
                    if (!p.Active)
                        continue;

                    // How far through its life the particle is, 0 to 1.
                    float t = p.Lifetime > 0f ? MathHelper.Clamp(p.Age / p.Lifetime, 0f, 1f) : 1f;

                    float alpha;
                    if (fadesToNothing)
                    {
                        alpha = (float)Math.Pow(1f - t, 100.0 / Math.Max(1, fadeValue));
                    }
                    else
                    {
                        // 0 when new, 1 halfway, 0 at the end.
                        alpha = 4f * t * (1f - t);
                    }

                    float scale = p.Scale;
                    if (grows)
                    {
                        scale *= Math.Max(0f, 1f + p.FadeGrowth / 100f * t + p.MoveGrowth / 100f * p.Distance / 100f);
                    }
                    scale *= 1f + (p.Factor3D - 1f) * (float)Math.Sin(MathHelper.Pi * t);

                    spriteBatch.Draw(texture, p.Position, null, new Color(1f, 1f, 1f, alpha),
                                     p.Rotation, textureOrigin, scale, SpriteEffects.None, 0f);
                }

                spriteBatch.End();
            }

            base.Draw(gameTime);
        }

        #endregion
    }
}
