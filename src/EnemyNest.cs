/*
 * Drives an enemy nest that wakes when the player comes near, plays its animation to the end,
 * explodes once and then releases its enemies into caveEnemyList one at a time. The constructor
 * pulls the sprite batch, content and audio services from the game and calls LoadContent, which
 * picks the animation by nest type and builds the collision rectangle. Each UpdateEnemyNest call
 * walks the states (inactive, animating, spawning, empty), and DrawEnemyNest draws a shadow, the
 * nest and, for spiders, a web on top. Both spawners share one delay timer and one enemy count.
 */
#region Using Statements

using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace AcidRain
{
    public class EnemyNest
    {

        Game game;
        SpriteBatch spriteBatch;
        ContentManager content;
   
        AudioManager audioManager;

        Texture2D caveObjectsSheet;
        ActorManager actorManager;
        float makeEnemyDelay;


        public AnimatedTexture enemyNestAnime;

        public Rectangle enemyNestCollisionRect;
        bool enemyNestActive;
        public bool playEnemyNestExplodeSND = true;

        bool enemyNestEmpty;
        public Vector2 enemyNestPos;

        int numOfEnemies;
        public string enemyNestType;

        /// <summary>
        /// Filled by MakeRoaches and MakeSpiders; nothing in this class removes entries.
        /// </summary>
        public List<EnemyNestEnemy> caveEnemyList = new List<EnemyNestEnemy>();


        #region Initialization

        /// Enemy Nest Constructor
        public EnemyNest(Game game, string enemyNestType, Vector2 enemyNestPos, int numOfEnemies,
            ActorManager actorManager)
        {

            this.game = game;
            this.enemyNestType = enemyNestType;
            this.enemyNestPos = enemyNestPos;

            this.numOfEnemies = numOfEnemies;
            this.actorManager = actorManager;

            // The services must be registered before a nest is built, because LoadContent uses
            // content at once.
            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
            content = (ContentManager)game.Services.GetService(typeof(ContentManager));
            audioManager = (AudioManager)game.Services.GetService(typeof(AudioManager));
            LoadContent();
        }

        /// <summary>
        /// Load textures and sprites
        /// </summary>
        public void LoadContent()
        {

            float rotation = 0.0f;
            float scale = 1.0f;
            // Each origin is half the frame size later passed to Load: 256×204 gives 128,102 and
            // 128×84 gives 64,42.
            Vector2 nestOrigin = new Vector2(128, 102);
            Vector2 spiderNestOrigin = new Vector2(64, 42);


            caveObjectsSheet = content.Load<Texture2D>("Background/Cave/CaveObjectsSheet");

            // enemyNestType must be "RoachNest" or "SpiderNest"; any other value leaves
            // enemyNestAnime null, and building the rectangle below then throws.
            switch (enemyNestType)
            {
                case "RoachNest":
                    enemyNestAnime = new AnimatedTexture(nestOrigin, rotation, scale);
                    enemyNestAnime.Load(content, "Background/Cave/RoachNest", 24, 20, 256, 204);
                    break;

                case "SpiderNest":
                    enemyNestAnime = new AnimatedTexture(spiderNestOrigin, rotation, scale);
                    enemyNestAnime.Load(content, "Background/Cave/SpiderNest", 24, 20, 128, 84);
                    break;
            }
            // With 256×204 frames the rectangle spans from X − 128 + 15 across 221 pixels,
            // starting 40 below Y, and is 34 high; with 128×84 frames it starts at X − 49 and is
            // 93 by 14.
            enemyNestCollisionRect = new Rectangle((int)enemyNestPos.X - (enemyNestAnime.frameWidth / 2) + 15,
                                                (int)enemyNestPos.Y + 40,
                                                enemyNestAnime.frameWidth - 35,
                                                enemyNestAnime.frameHeight / 6);
                                              
        }

        #endregion

        #region Update and Draw

        public void UpdateEnemyNest(GameTime gameTime)
        {
            // Elapsed is in seconds, the unit MakeRoaches and MakeSpiders add to their delay.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            float enemyNestToPlayerDist = Vector2.Distance(Player.PlayerPos, enemyNestPos);

            // This is a latch: nothing in this class sets enemyNestActive back to false, so the
            // nest keeps running after the player moves away.
            if (enemyNestToPlayerDist < 300)
            {
                enemyNestActive = true;
            }


            if (enemyNestActive && !enemyNestEmpty)
            {
                // 24 is the frame count both nest types pass to Load, so the two numbers must
                // change together.
                if (enemyNestAnime.FrameCountDown == 24)
                {
                    audioManager.PlaySound("BugsIncoming");
                }
                enemyNestAnime.UpdateFrame(elapsed);
                // Once the countdown reaches 1 or less, every later update enters this block. It
                // pauses the animation, calls PlayExplosionSnd, whose flag limits the explosion to
                // the first call, and then tries to spawn.
                if (enemyNestAnime.FrameCountDown <= 1)
                {
                    enemyNestAnime.Pause();
                    PlayExplosionSnd();
                    

                    // The spawners decrement numOfEnemies, so this branch runs until the count
                    // reaches 0. The next update marks the nest empty, which stops the outer
                    // block. A count of 0 or less empties the nest right after the explosion.
                    if (numOfEnemies > 0)
                    {
                        switch (enemyNestType)
                        {
                            case "RoachNest":
                                MakeRoaches(elapsed, enemyNestPos, enemyNestPos);

                                break;

                            case "SpiderNest":
                                MakeSpiders(elapsed, enemyNestPos, enemyNestPos);

                                break;
                        }
                      
                    }

                    else { enemyNestEmpty = true; }
                    
                }
            }
        }

        public void DrawEnemyNest(GameTime gameTime)
        {
            // The shadow is drawn first, offset by (+10, −10) in translucent black, so the nest
            // drawn next covers it.
            enemyNestAnime.DrawFrame(spriteBatch,
                                  new Vector2(enemyNestPos.X + 10, enemyNestPos.Y - 10),
                                  new Color(0, 0, 0, 80), 0.0f, 1.0f, SpriteEffects.None,
                                  0.0f);
            
            enemyNestAnime.DrawFrame(spriteBatch, enemyNestPos,
                                     Color.White, 0.0f, 1.0f, SpriteEffects.None,
                                     0.0f);
           
                                     // Web drawn on top of the spider nest
            if (enemyNestType == "SpiderNest")
            {
                // The web is drawn after the nest so it sits on top. It uses a fixed region of the
                // cave objects sheet and origin (220, 165), placed at the nest position.
                spriteBatch.Draw(caveObjectsSheet, enemyNestPos, 
                                 new Rectangle(681, 397, 343, 294),
                                 Color.White, 
                                 0.0f,
                                 new Vector2(220, 165), 1.0f,
                                 SpriteEffects.None, 0.0f);
            }
        }

      

        private void PlayExplosionSnd()
        {
            // The flag is cleared after the first explosion, and nothing in this class sets it
            // back.
            if (playEnemyNestExplodeSND)
            {
                switch (enemyNestType)
                {
                    case "RoachNest":

                        audioManager.PlaySound("EnemyNestExplode");
                        actorManager.UpdateRoachNestExplosion(enemyNestPos);
                        playEnemyNestExplodeSND = false;
                        break;

                    case "SpiderNest":

                        audioManager.PlaySound("EnemyNestExplode");
                        actorManager.UpdateSpiderNestExplosion(enemyNestPos);
                        playEnemyNestExplodeSND = false;
                        break;
                }
            }
        }

        #endregion

        #region Enemy Logic

        public void MakeRoaches(float elapsed, Vector2 startPos, Vector2 wanderFocusPoint)
        {

            // makeEnemyDelay is shared with MakeSpiders and holds the seconds since the last
            // spawn.
            makeEnemyDelay += elapsed;

            float wanderDiameter = 400.0f;
            float walkVelocity = 60.0f;
            float headingAdjust = 15.0f;
            string animeName = "Cockroach";
            // These walk settings are rolled again on every call, including calls that spawn
            // nothing; only the values rolled on a spawning call reach the enemy.
            float timeToWalk = Engine.RandomBetween(2, 7);
            float delayAtWalkStop = Engine.RandomBetween(0.1f, 0.5f);
            float delayAfterHurt = Engine.RandomBetween(400f, 2000f);

            // The threshold is rolled again on every call, so spawn gaps vary. For example, after
            // 0.2 s builds up, a roll below 0.2 spawns and a roll above waits. At most one enemy
            // spawns per call, and the reset below drops any excess time.
            if (makeEnemyDelay > Engine.RandomBetween(0.1f, 0.5f))
            {

                // The nest position is passed as both the start point and the wander focus, so
                // each roach wanders around its nest.
                caveEnemyList.Add(new EnemyNestEnemy(game, actorManager, animeName, startPos, wanderFocusPoint,
                                                  wanderDiameter, timeToWalk, delayAtWalkStop, delayAfterHurt,
                                                  walkVelocity, headingAdjust));
                numOfEnemies--;
                makeEnemyDelay = 0;

            }
        }

        public void MakeSpiders(float elapsed, Vector2 startPos, Vector2 wanderFocusPoint)
        {

            // This works the same as MakeRoaches with the "Spider" animation, and it shares the
            // same delay timer and enemy count.
            makeEnemyDelay += elapsed;

            float wanderDiameter = 400.0f;
            float walkVelocity = 60.0f;
            float headingAdjust = 15.0f;
            string animeName = "Spider";
            float timeToWalk = Engine.RandomBetween(2, 7);
            float delayAtWalkStop = Engine.RandomBetween(0.1f, 0.5f);
            float delayAfterHurt = Engine.RandomBetween(400f, 2000f);

            if (makeEnemyDelay > Engine.RandomBetween(0.1f, 0.5f))
            {

                caveEnemyList.Add(new EnemyNestEnemy(game, actorManager, animeName, startPos, wanderFocusPoint,
                                                  wanderDiameter, timeToWalk, delayAtWalkStop, delayAfterHurt,
                                                  walkVelocity, headingAdjust));
                numOfEnemies--;
                makeEnemyDelay = 0;

            }
        }

        #endregion

        #region Reset
        private void EnemyNestReset()
        {
            enemyNestAnime.Reset();
            enemyNestAnime.Play();


        }
        #endregion
    }
}
