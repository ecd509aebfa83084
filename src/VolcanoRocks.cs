/*
 * Simulates six rocks thrown from the top centre of Terrain.VolcanoRect, each an animated sprite
 * with a shadow. Update pulls each rock's velocity downward by a random amount, grows its scale
 * while it climbs and shrinks it once its vertical speed passes rockHitY, leaving contrail
 * particles. When the scale falls to minScaleHeight the rock explodes there: a distance-scaled
 * impact sound, particle bursts, damage and knockback to the player, and burning trees. It is then
 * relaunched in the same frame. The blast rectangle and position are fields that Update writes
 * before the sound, collision and particle methods read them.
 */
namespace AcidRain
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class VolcanoRocks : Microsoft.Xna.Framework.DrawableGameComponent
    {
        int numOfVolcanoRocks = 6;

        SpriteBatch spriteBatch;
        ContentManager content;
        Vibrator vibrator;

        SoundEffect rockImpactSound;
        float rockImpactVol;

        int volcanoRockDamage = 10;
        int playerKnockBack = 10;

        VolcanoRocksAnime[] volcanoRocks;
        /// <summary>
        /// One threshold shared by all rocks; every relaunch overwrites it, so a rock already in
        /// flight can switch between growing and shrinking when another rock resets.
        /// </summary>
        int rockHitY;

        public GenericParticleClass rockExplosion;
        public GenericParticleClass explosionSmoke;
        public GenericParticleClass explosionGround;
        public GenericParticleClass explosionGroundRocks;
        public GenericParticleClass rockContrails;
        Vector2 rockExplosionPos;
        Rectangle RockExplosionRect;
        Vector2 rockContrailPos;

        float PlayerToRockImpactDist;
        float shadowAlpha;

        /// <summary>
        /// SpriteBatch and ContentManager come from Game.Services; the rock array is only allocated
        /// here and is filled in LoadContent.
        /// </summary>
        public VolcanoRocks(Game game, Vibrator vibrator)
            : base(game)
        {
            volcanoRocks = new VolcanoRocksAnime[numOfVolcanoRocks];
            this.vibrator = vibrator;
            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
            content = (ContentManager)game.Services.GetService(typeof(ContentManager));
        }

        protected override void LoadContent()
        {
            rockImpactSound = content.Load<SoundEffect>("Audio/RockImpactFinal");

            rockExplosion = new GenericParticleClass(Game, 3, "Particle Textures/rockExplosion256",
                40.0f, 150.0f, 0, 0, 0.3f, 0.8f, 0.4f, 1, 10, 15,
                -MathHelper.PiOver4, MathHelper.PiOver4, SpriteBlendMode.Additive, true, 20,
                false, 0, 0, false, 0, 0, 0, 0);
            // Each particle system is added as its own game component, so it updates and draws
            // itself; this class only feeds it positions.
            Game.Components.Add(rockExplosion);

            explosionSmoke = new GenericParticleClass(Game, 3, "Particle Textures/rockContrail256Smokey",
                20.0f, 200.0f, -10.0f, -50.0f, 0.5f, 1, 1, 2, 5, 10,
                -MathHelper.PiOver4, MathHelper.PiOver4, SpriteBlendMode.AlphaBlend, true, 10,
                true, 0, 180, false, 0, 0, 0, 0);
            Game.Components.Add(explosionSmoke);

            explosionGround = new GenericParticleClass(Game, 3, "Particle Textures/groundParticle",
                400.0f, 700.0f, 0, 0, 0.5f, 1.0f, 0.1f, 1, 20, 40,
                0, 2, SpriteBlendMode.AlphaBlend, true, 10,
                true, 0, 180, true, 300, 700, 0, 0);
            Game.Components.Add(explosionGround);

            explosionGroundRocks = new GenericParticleClass(Game, 3, "Particle Textures/groundRock",
                400.0f, 700.0f, 0, 0, 0.5f, 1.0f, 0.1f, 1, 3, 6,
                -4, 4, SpriteBlendMode.AlphaBlend, true, 10,
                true, 0, 180, true, 300, 700, 0, 0);
            Game.Components.Add(explosionGroundRocks);

            rockContrails = new GenericParticleClass(Game, 20, "Particle Textures/rockContrail256Smokey",
                20.0f, 100.0f, 0, 0, 0.5f, 1, 0.5f, 1, 2, 5,
                -MathHelper.PiOver4 / 2, MathHelper.PiOver4 / 2, SpriteBlendMode.AlphaBlend, true, 100,
                true, 80, 100, true, 10, 50, 0, 0);
            Game.Components.Add(rockContrails);

            float rotation = 0.0f;
            float scale = 1.0f;
            Vector2 origin = new Vector2(32f, 32f);

            for (int i = 0; i < volcanoRocks.Length; i++)
            {
                volcanoRocks[i] = new VolcanoRocksAnime(origin, rotation, scale);
                // Each rock picks one of three sprite sheets here; ResetVolcanoRocks keeps it, so
                // a rock's look is fixed after loading.
                switch (Engine.Random.Next(3))
                {
                    case 0:
                        volcanoRocks[i].Load(content, "Animated Objects/Rock1Sheet64", 30, 40, 64, 64);
                        break;
                    case 1:
                        volcanoRocks[i].Load(content, "Animated Objects/Rock2Sheet64", 30, 40, 64, 64);
                        break;
                    case 2:
                        volcanoRocks[i].Load(content, "Animated Objects/Rock3Sheet64", 30, 40, 64, 64);
                        break;
                }

                volcanoRocks[i].Position = new Vector2(Terrain.VolcanoRect.Center.X, Terrain.VolcanoRect.Top);
                volcanoRocks[i].shadowAlterX = 0;
                volcanoRocks[i].shadowAlterY = 0;
                volcanoRocks[i].minScaleHeight = 0.4f;
                volcanoRocks[i].ShadowScale = 1.0f;
                volcanoRocks[i].stepScale = 0.025f;
                volcanoRocks[i].shadowStepScale = 0.1f;

                // Random.Next excludes the upper bound, so the threshold is a whole number from -7
                // to 5.
                rockHitY = Engine.Random.Next(-7, 6);

                volcanoRocks[i].Angle = Engine.RandomBetween(-1.57f, 1.57f);          //Set rotation
                volcanoRocks[i].Power = Engine.Random.Next(10, 17);

                Vector2 v = new Vector2(0, -1);
                Matrix m = Matrix.CreateRotationZ(volcanoRocks[i].Angle);

                // Rotating (0, -1) by the angle gives a unit vector from straight left (-1.57)
                // through up (0) to straight right (1.57), and Power 10 to 16 scales it to a
                // per-frame velocity; angle 0 with power 12 gives (0, -12).
                volcanoRocks[i].Direction = Vector2.Transform(v, m);
                volcanoRocks[i].Direction *= volcanoRocks[i].Power;
            }

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            for (int i = 0; i < volcanoRocks.Length; i++)
            {
                Vector2 dir = new Vector2(0, 1);

                
                // Gravity adds between 1/19 and 1/5 downward each frame, drawn anew every frame
                // and not scaled by elapsed time.
                volcanoRocks[i].Direction += (dir / Engine.Random.Next(5, 20));

                
                volcanoRocks[i].Position += volcanoRocks[i].Direction;

                // Vertical speed above rockHitY counts as falling: the rock shrinks and its shadow
                // closes in. With angle 1.5 and power 10 the start speed is about -0.71, already
                // above a threshold of -7, so the rock shrinks from 1.0 to 0.4 in about 24 frames.
                if (volcanoRocks[i].Direction.Y > rockHitY)
                {
                    volcanoRocks[i].Scale -= volcanoRocks[i].stepScale;

                    volcanoRocks[i].ShadowScale -= volcanoRocks[i].shadowStepScale / 1.5f;
                    // The clamp keeps the shadow at least as large as the rock while it shrinks.
                    volcanoRocks[i].ShadowScale = MathHelper.Clamp(volcanoRocks[i].ShadowScale, volcanoRocks[i].Scale, 10.0f);


                    volcanoRocks[i].shadowAlterX -= 1.5f;
                    volcanoRocks[i].shadowAlterY -= 3.5f;
                    // The offsets stop at 0, so the shadow settles under the rock instead of
                    // passing it up and to the left.
                    volcanoRocks[i].shadowAlterX = MathHelper.Clamp(volcanoRocks[i].shadowAlterX, 0.0f, 5000f);
                    volcanoRocks[i].shadowAlterY = MathHelper.Clamp(volcanoRocks[i].shadowAlterY, 0.0f, 5000f);
                }
                else
                {
                    // While climbing, the shadow grows four times as fast as the rock and slides 2
                    // right and 4 down per frame.
                    volcanoRocks[i].Scale += volcanoRocks[i].stepScale;

                    volcanoRocks[i].ShadowScale += volcanoRocks[i].shadowStepScale;


                    volcanoRocks[i].shadowAlterX += 2.0f;
                    volcanoRocks[i].shadowAlterY += 4.0f;
                }


                //Rock Contrails
                rockContrailPos = new Vector2(volcanoRocks[i].Position.X, volcanoRocks[i].Position.Y);

                UpdateRockContrail(rockContrailPos);

                // This is the same test ResetVolcanoRocks uses, so explosion and relaunch happen
                // in one frame, and the blast code below must read Position before that reset.
                if (volcanoRocks[i].Scale <= volcanoRocks[i].minScaleHeight)
                {
                    //Explosion
                    RockExplosionRect = new Rectangle((int)volcanoRocks[i].Position.X - 128, (int)volcanoRocks[i].Position.Y - 128, 256, 256);
                    rockExplosionPos = new Vector2(volcanoRocks[i].Position.X, volcanoRocks[i].Position.Y);
                    
                    // The blast area is a 256 by 256 box centred on the rock; sound plays only if
                    // it overlaps the world rectangle, while particles, damage and tree checks run
                    // regardless.
                    if (RockExplosionRect.Intersects(GameplayScreen.WorldRectangle))
                    {
                        AlterRockImpactSound();
                        rockImpactSound.Play(rockImpactVol, 0, 0);
                    }

                    UpdateRockExplosions(rockExplosionPos);

                    RockandPlayerCollisions(i);
                    RockandTreeCollisions();
                }


                volcanoRocks[i].Rotation += -0.03f;

                volcanoRocks[i].UpdateFrame(dt);

                ResetVolcanoRocks(i);
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Relaunches a landed rock from the volcano top with scale and shadow at 1.0, offsets at
        /// 0, new angle and power, and a new shared rockHitY; minScaleHeight and the sprite sheet
        /// are kept.
        /// </summary>
        private void ResetVolcanoRocks(int i)
        {
            if (volcanoRocks[i].Scale <= volcanoRocks[i].minScaleHeight)
            {
                volcanoRocks[i].Position = new Vector2(Terrain.VolcanoRect.Center.X, Terrain.VolcanoRect.Top);
                volcanoRocks[i].shadowAlterX = 0;
                volcanoRocks[i].shadowAlterY = 0;
                volcanoRocks[i].Scale = 1.0f;
                volcanoRocks[i].ShadowScale = 1.0f;

                volcanoRocks[i].stepScale = 0.025f;
                volcanoRocks[i].shadowStepScale = 0.1f;

                rockHitY = Engine.Random.Next(-7, 6);

                volcanoRocks[i].Angle = Engine.RandomBetween(-1.57f, 1.57f);          //Set rotation
                volcanoRocks[i].Power = Engine.Random.Next(10, 17);

                Vector2 v = new Vector2(0, -1);
                Matrix m = Matrix.CreateRotationZ(volcanoRocks[i].Angle);

                volcanoRocks[i].Direction = Vector2.Transform(v, m);
                volcanoRocks[i].Direction *= volcanoRocks[i].Power;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, ScreenManager.Camera.Transform);

            for (int i = 0; i < volcanoRocks.Length; i++)
            {
                //Shadow
                volcanoRocks[i].ShadowPos.X = volcanoRocks[i].Position.X + volcanoRocks[i].shadowAlterX;
                volcanoRocks[i].ShadowPos.Y = volcanoRocks[i].Position.Y + volcanoRocks[i].shadowAlterY;
                // Shadow opacity falls as the shadow grows: ShadowScale 1 gives about 0.42, 2.4
                // gives 0.3, and 4.8 or more is held at 0.1.
                shadowAlpha = (0.5f - (volcanoRocks[i].ShadowScale / 12f));
                shadowAlpha = MathHelper.Clamp(shadowAlpha, 0.1f, 1.0f);

                // The shadow is drawn first with a black tint, so the rock drawn next in the same
                // deferred batch lands on top of it.
                volcanoRocks[i].DrawFrame(spriteBatch, volcanoRocks[i].ShadowPos,
                    new Color(0f, 0f, 0f, shadowAlpha),
                    0f, volcanoRocks[i].ShadowScale,
                    SpriteEffects.None, 0f);

                volcanoRocks[i].DrawFrame(spriteBatch, volcanoRocks[i].Position, Color.White,
                    0f, volcanoRocks[i].Scale,
                    SpriteEffects.None, 0f);
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Called only on impact with the exploding rock's index; RockExplosionRect must already
        /// hold that rock's blast box.
        /// </summary>
        public void RockandPlayerCollisions(int i)
        {
            if (RockExplosionRect.Intersects(Player.PlayerCollisionRect))
            {
                // Each overlapping impact costs 10 health, so two rocks landing on the player in
                // one frame apply it twice.
                vibrator.RumblePad(800, 1f, 1f);
                Player.PlayerHealth -= volcanoRockDamage;
                StaticGameVariables.PlayerAttacked = true;

                // Knockback is 10 units away from the rock on each axis separately: a rock at
                // (100, 200) moves a player at (150, 180) to (160, 170), and an equal coordinate
                // gives no push on that axis.
                if (volcanoRocks[i].Position.X > Player.PlayerPos.X)
                {
                    Player.PlayerPos.X -= playerKnockBack;
                }
                if (volcanoRocks[i].Position.X < Player.PlayerPos.X)
                {
                    Player.PlayerPos.X += playerKnockBack;
                }
                if (volcanoRocks[i].Position.Y > Player.PlayerPos.Y)
                {
                    Player.PlayerPos.Y -= playerKnockBack;
                }
                if (volcanoRocks[i].Position.Y < Player.PlayerPos.Y)
                {
                    Player.PlayerPos.Y += playerKnockBack;
                }
            }
        }

        /// <summary>
        /// Sets burning on every tree whose canopy overlaps the current blast box; trees already
        /// burning are left alone.
        /// </summary>
        public void RockandTreeCollisions()
        {
            for (int i = 0; i < FrontOfPlayer.Trees.Length; i++)
            {
                if (RockExplosionRect.Intersects(FrontOfPlayer.Trees[i].CanopyCollisionRect))
                {
                    if (!FrontOfPlayer.Trees[i].TreeIsBurning)
                    {
                        FrontOfPlayer.Trees[i].TreeIsBurning = true;
                    }
                }
            }
        }

        

        private void AlterRockImpactSound()
        {
            PlayerToRockImpactDist = Vector2.Distance(rockExplosionPos, Player.PlayerPos);
            // Volume falls linearly with distance: 250 units gives 0.75, and 1000 or more is
            // silent after the clamp.
            rockImpactVol = 1.0f - (PlayerToRockImpactDist / 1000f);
            rockImpactVol = MathHelper.Clamp(rockImpactVol, 0.0f, 1.0f);
        }

        private void UpdateRockContrail(Vector2 ContrailPos)
        {
            rockContrails.AddParticles(ContrailPos);
        }

        /// <summary>
        /// Impact burst: three systems emit through AddParticles and the ground rocks through
        /// AddFactor3DParticles, all at the blast point.
        /// </summary>
        public void UpdateRockExplosions(Vector2 explosionPos)
        {
            rockExplosion.AddParticles(explosionPos);
            explosionSmoke.AddParticles(explosionPos);
            explosionGround.AddParticles(explosionPos);
            explosionGroundRocks.AddFactor3DParticles(explosionPos, 2);
        }
    }
}
