using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace AcidRain
{
    public class ActorManager : DrawableGameComponent
    {
        #region Fields
        // Create lists to store Actors, Enemies and Enemy Nests
        public List<Actor> actorList = new List<Actor>();        
        public List<Enemy> enemyList = new List<Enemy>();
        public List<EnemyNest> enemyNestList = new List<EnemyNest>();

        // For speeding up accessing service without requiring expensive casting from g.Services.GetService()
        SpriteBatch spriteBatch;
        AudioManager audioManager;
        ContentManager content;

        SpriteFont font;

        // Safe area size
        Rectangle titleSafeArea;

        // Chasing Player Theme
        public Cue chasingPlayerCue;
        float chasingPlayerVolAdjust;
        bool chasingPlayerThemeFadeOut;
        public bool FadeOutChasingPlayerTheme = false;

        // Rescue pickup sounds
        public bool playRescuePickUp = true;

        // The Cave Objects Spritesheet
        Texture2D caveObjectsSheet;
        Rectangle rockPile1Rect;
        Rectangle rockPile2Rect;

        // Particle Generator for Light Blast        
        public GenericParticleClass lightBlast;

        // Particle Generator for Roach and Spider Explosion
        public GenericParticleClass roachExplode;
        public GenericParticleClass roachGoreSpray;
        public GenericParticleClass spiderExplode;
        public GenericParticleClass spiderGoreSpray;

        // Particle Generator for RoachNest and SpiderNest Explosion
        public GenericParticleClass roachNestRocks;
        public GenericParticleClass roachNestGround;
        public GenericParticleClass spiderNestEggPart;
        public GenericParticleClass spiderNestEggSpray;
        #endregion

        /// <summary>
        /// The services are looked up once here, so SpriteBatch, ContentManager and AudioManager
        /// must be registered before this component is built. Each particle generator is added to
        /// Game.Components and then switched off for both update and draw, so it costs nothing
        /// until something enables it.
        /// </summary>
        public ActorManager(Game game)
            : base(game)
        { 
            // Get Spritebatch
            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));

            // Get Content Manager
            content = (ContentManager)game.Services.GetService(typeof(ContentManager));

            // Get Audio Manager
            audioManager = (AudioManager)game.Services.GetService(typeof(AudioManager));

            // ===============================================================
            // ================== Particle Generator Stuff ===================
            // ===============================================================
            // Light Particle Generator
            lightBlast = new GenericParticleClass(
                game,
                40,
                "Particle Textures/RoachLightBlast",
                100,        // Roach Nest particle speed           
                700,        // Roach Nest particle spread distance
                0.0f,       // ParticleRotationValue.MIN                        
                0.0f,       // ParticleRotationValue.MAX
                0.1f,       // ParticleScaleValue.MIN
                0.8f,       // ParticleScaleValue.MAX
                0.1f,       // ParticleTransparencyValue.MIN Fades the explosion in
                1.0f,       // ParticleTransparencyValue.MAX
                2,       // Number of times Roach Nest particle will bounce
                5,       // Max Lifetime Roach Nest Particle Seconds
                0,       // X Drift Min
                0,       // X Drift Max
                SpriteBlendMode.Additive,
                true,    // Fades to nothing
                200,     // Fade Value, lower numbers mean faster fade
                true,    // Tumbles?
                0,       // minimum angle of tumble
                180,      // Maximum Angle of Tumble
                true,   // Grow as they fade?
                100,    // grow as they fade speed
                400,     // grow as they fade max value
                0,       // grow as they fade min value
                0);      // grow as they move speed
            // A generator starts disabled and invisible after it is added. Adding particles
            // through the Update... methods below does not enable it in the code shown.
            game.Components.Add(lightBlast);
            lightBlast.Enabled = lightBlast.Visible = false;

            // Roach Explosion
            // Parameteres for nice effect
            // Particle Generator for Roach Explosion
            roachExplode = new GenericParticleClass(
                game,
                10,
                "Particle Textures/RoachParticle",
                400,        // Roach Nest particle speed           
                700,        // Roach Nest particle spread distance
                0.0f,       // ParticleRotationValue.MIN                        
                0.0f,       // ParticleRotationValue.MAX
                0.2f,       // ParticleScaleValue.MIN
                1.0f,       // ParticleScaleValue.MAX
                0.1f,       // ParticleTransparencyValue.MIN Fades the explosion in
                2.0f,       // ParticleTransparencyValue.MAX
                5,       // Number of times Roach Nest particle will bounce
                10,       // Max Lifetime Roach Nest Particle Seconds
                0,       // X Drift Min
                0,       // X Drift Max
                SpriteBlendMode.AlphaBlend,
                true,    // Fades to nothing
                200,     // Fade Value, lower numbers mean faster fade
                true,    // Tumbles?
                0,       // minimum angle of tumble
                180,      // Maximum Angle of Tumble
                true,   // Grow as they fade?
                300,    // grow as they fade speed
                700,     // grow as they fade max value
                0,       // grow as they fade min value
                0);      // grow as they move speed
            game.Components.Add(roachExplode);
            roachExplode.Enabled = roachExplode.Visible = false;

            // Parameteres for nice effect
            // Particle Generator for Roach Gore Street Spray
            roachGoreSpray = new GenericParticleClass(
                game,
                5,
                "Particle Textures/RoachGoreSpray",
                400,        // Roach Nest particle speed           
                700,        // Roach Nest particle spread distance
                0.0f,       // ParticleRotationValue.MIN                        
                0.0f,       // ParticleRotationValue.MAX
                0.2f,       // ParticleScaleValue.MIN
                1.0f,       // ParticleScaleValue.MAX
                0.05f,       // ParticleTransparencyValue.MIN Fades the explosion in
                0.8f,       // ParticleTransparencyValue.MAX
                2,       // Number of times Roach Nest particle will bounce
                3,       // Max Lifetime Roach Nest Particle Seconds
                -6,       // X Drift Min
                6,       // X Drift Max
                SpriteBlendMode.AlphaBlend,
                true,    // Fades to nothing
                200,     // Fade Value, lower numbers mean faster fade
                true,    // Tumbles?
                45,       // minimum angle of tumble in degrees                
                135,      // Maximum Angle of Tumble in degrees
                true,   // Grow as they fade?
                300,    // grow as they fade speed
                800,     // grow as they fade max value
                0,       // grow as they fade min value
                0);      // grow as they move speed
            game.Components.Add(roachGoreSpray);
            roachGoreSpray.Enabled = roachGoreSpray.Visible = false;

            spiderExplode = new GenericParticleClass(
                game,
                10,
                "Particle Textures/SpiderParticle",
                400,        // Roach Nest particle speed           
                700,        // Roach Nest particle spread distance
                0.0f,       // ParticleRotationValue.MIN                        
                0.0f,       // ParticleRotationValue.MAX
                0.2f,       // ParticleScaleValue.MIN
                1.0f,       // ParticleScaleValue.MAX
                0.1f,       // ParticleTransparencyValue.MIN Fades the explosion in
                2.0f,       // ParticleTransparencyValue.MAX
                5,       // Number of times Roach Nest particle will bounce
                10,       // Max Lifetime Roach Nest Particle Seconds
                0,       // X Drift Min
                0,       // X Drift Max
                SpriteBlendMode.AlphaBlend,
                true,    // Fades to nothing
                200,     // Fade Value, lower numbers mean faster fade
                true,    // Tumbles?
                0,       // minimum angle of tumble
                180,      // Maximum Angle of Tumble
                true,   // Grow as they fade?
                300,    // grow as they fade speed
                700,     // grow as they fade max value
                0,       // grow as they fade min value
                0);      // grow as they move speed
            game.Components.Add(spiderExplode);
            spiderExplode.Enabled = spiderExplode.Visible = false;

            // Parameteres for nice effect
            // Particle Generator for Spider Gore Street Spray
            spiderGoreSpray = new GenericParticleClass(
                game,
                5,
                "Particle Textures/SpiderGoreSpray",
                400,        // Spider Nest particle speed           
                700,        // Spider Nest particle spread distance
                0.0f,       // ParticleRotationValue.MIN                        
                0.0f,       // ParticleRotationValue.MAX
                0.2f,       // ParticleScaleValue.MIN
                1.0f,       // ParticleScaleValue.MAX
                0.05f,       // ParticleTransparencyValue.MIN Fades the explosion in
                0.8f,       // ParticleTransparencyValue.MAX
                2,       // Number of times Spider Nest particle will bounce
                3,       // Max Lifetime Spider Nest Particle Seconds
                -6,       // X Drift Min
                6,       // X Drift Max
                SpriteBlendMode.AlphaBlend,
                true,    // Fades to nothing
                200,     // Fade Value, lower numbers mean faster fade
                true,    // Tumbles?
                45,       // minimum angle of tumble in degrees                
                135,      // Maximum Angle of Tumble in degrees
                true,   // Grow as they fade?
                300,    // grow as they fade speed
                800,     // grow as they fade max value
                0,       // grow as they fade min value
                0);      // grow as they move speed
            game.Components.Add(spiderGoreSpray);
            spiderGoreSpray.Enabled = spiderGoreSpray.Visible = false;

            // Particle Generator for Roach Nest Explosion
            roachNestRocks = new GenericParticleClass(
                game,
                2,
                "Particle Textures/RoachNestRock",     
                400,        // Roach Nest particle speed           
                700,        // Roach Nest particle spread distance
                0.0f,       // ParticleRotationValue.MIN                        
                0.0f,       // ParticleRotationValue.MAX
                0.5f,       // ParticleScaleValue.MIN
                2.0f,       // ParticleScaleValue.MAX
                0.1f,       // ParticleTransparencyValue.MIN Fades the explosion in
                1.0f,       // ParticleTransparencyValue.MAX
                3,       // Number of times Roach Nest particle will bounce
                6,       // Max Lifetime Roach Nest Particle Seconds
                -6,       // X Drift Min
                6,       // X Drift Max
                SpriteBlendMode.AlphaBlend,
                true,    // Fades to nothing
                200,     // Fade Value, lower numbers mean faster fade
                true,    // Tumbles?
                0,       // minimum angle of tumble
                180,      // Maximum Angle of Tumble
                true,   // Grow as they fade?
                300,    // grow as they fade speed
                700,     // grow as they fade max value
                0,       // grow as they fade min value
                0);      // grow as they move speed
            game.Components.Add(roachNestRocks);
            roachNestRocks.Enabled = roachNestRocks.Visible = false;

            roachNestGround = new GenericParticleClass(
                game,
                2,
                "Particle Textures/groundParticle",
                400,        // Roach Nest particle speed           
                700,        // Roach Nest particle spread distance
                0.0f,       // ParticleRotationValue.MIN                        
                0.0f,       // ParticleRotationValue.MAX
                0.5f,       // ParticleScaleValue.MIN
                1.0f,       // ParticleScaleValue.MAX
                0.2f,       // ParticleTransparencyValue.MIN Fades the explosion in
                1.0f,       // ParticleTransparencyValue.MAX
                40,       // Number of times Roach Nest particle will bounce
                80,       // Max Lifetime Roach Nest Particle Seconds
                0,       // X Drift Min
                2,       // X Drift Max
                SpriteBlendMode.AlphaBlend,
                true,    // Fades to nothing
                200,     // Fade Value, lower numbers mean faster fade
                true,    // Tumbles?
                0,       // minimum angle of tumble
                180,      // Maximum Angle of Tumble
                true,   // Grow as they fade?
                300,    // grow as they fade speed
                700,     // grow as they fade max value
                0,       // grow as they fade min value
                0);      // grow as they move speed
            game.Components.Add(roachNestGround);
            roachNestGround.Enabled = roachNestGround.Visible = false;

            // Particle Generator for Spider Nest Explosion
            spiderNestEggPart = new GenericParticleClass(
                game,
                2,
                "Particle Textures/spiderNestEggPart",
                400,        // Roach Nest particle speed           
                700,        // Roach Nest particle spread distance
                0.0f,       // ParticleRotationValue.MIN                        
                0.0f,       // ParticleRotationValue.MAX
                0.5f,       // ParticleScaleValue.MIN
                2.0f,       // ParticleScaleValue.MAX
                0.1f,       // ParticleTransparencyValue.MIN Fades the explosion in
                1.0f,       // ParticleTransparencyValue.MAX
                3,       // Number of times Roach Nest particle will bounce
                6,       // Max Lifetime Roach Nest Particle Seconds
                -6,       // X Drift Min
                6,       // X Drift Max
                SpriteBlendMode.AlphaBlend,
                true,    // Fades to nothing
                200,     // Fade Value, lower numbers mean faster fade
                true,    // Tumbles?
                0,       // minimum angle of tumble
                180,      // Maximum Angle of Tumble
                true,   // Grow as they fade?
                300,    // grow as they fade speed
                700,     // grow as they fade max value
                0,       // grow as they fade min value
                0);      // grow as they move speed
            game.Components.Add(spiderNestEggPart);
            spiderNestEggPart.Enabled = spiderNestEggPart.Visible = false;

            spiderNestEggSpray = new GenericParticleClass(
                game,
                2,
                "Particle Textures/spiderNestEggSpray",
                400,        // Roach Nest particle speed           
                700,        // Roach Nest particle spread distance
                0.0f,       // ParticleRotationValue.MIN                        
                0.0f,       // ParticleRotationValue.MAX
                0.5f,       // ParticleScaleValue.MIN
                1.0f,       // ParticleScaleValue.MAX
                0.2f,       // ParticleTransparencyValue.MIN Fades the explosion in
                1.0f,       // ParticleTransparencyValue.MAX
                40,       // Number of times Roach Nest particle will bounce
                80,       // Max Lifetime Roach Nest Particle Seconds
                0,       // X Drift Min
                2,       // X Drift Max
                SpriteBlendMode.AlphaBlend,
                true,    // Fades to nothing
                200,     // Fade Value, lower numbers mean faster fade
                true,    // Tumbles?
                0,       // minimum angle of tumble
                180,      // Maximum Angle of Tumble
                true,   // Grow as they fade?
                300,    // grow as they fade speed
                700,     // grow as they fade max value
                0,       // grow as they fade min value
                0);      // grow as they move speed
            game.Components.Add(spiderNestEggSpray);
            spiderNestEggSpray.Enabled = spiderNestEggSpray.Visible = false;
        }

        public override void Initialize() 
        { 
            base.Initialize(); 
        }

        protected override void LoadContent()
        {
            // The title safe area is read from the viewport once, when content loads; later
            // viewport changes are not picked up.
            titleSafeArea = base.Game.GraphicsDevice.Viewport.TitleSafeArea;

            font = content.Load<SpriteFont>("Fonts/DayRoman36");

            // Cave object sprite sheet
            caveObjectsSheet = content.Load<Texture2D>("Background/Cave/CaveObjectsSheet");
            // Rock pile sprite used as cave entrance as starter
            rockPile2Rect = new Rectangle(625, 760, 399, 264);
            // These rectangles are pixel regions on CaveObjectsSheet and have to follow its layout
            // if the sheet changes.
            rockPile1Rect = new Rectangle(0, 517, 455, 275);

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            #region Pickup Zone
            // Are the PickUp Zone flares on?
            // If so, play the flare and rescue pickup sounds once
            if (Terrain.PickUpZoneFlaresOn)
            {
                // playRescuePickUp latches, so the flare and rescue cues sound once per flare-on
                // period. It is set true again only once the flares go off, which re-arms it for
                // the next time.
                if (playRescuePickUp)
                {
                    audioManager.PlaySound("FlareLight");
                    audioManager.PlaySound("RescuePickUp");
                    playRescuePickUp = false;
                }
            }
            else
            {
                playRescuePickUp = true;
            }
            #endregion

            // ===========================================================
            //               Update Main Map Enemy Detail
            // ===========================================================
            for (int i = 0; i < enemyList.Count; i++)
            {
                // Cave enemies are only updated while the map state is CaveMap, so they freeze in
                // place when the player is on the main map. Main map enemies update in every map
                // state.
                if (enemyList[i].inCave)
                {
                    // If game state main map then remove movement
                    if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap)
                    {
                        enemyList[i].UpdateEnemy(gameTime);
                    }
                }
                else
                {
                    enemyList[i].UpdateEnemy(gameTime);

                    if (Terrain.PickUpZoneFlaresOn)
                    {
                        // While the pickup zone flares are on, a bear chase sound that is playing
                        // gets paused every frame. Nothing here resumes it, so resuming is left to
                        // whatever else touches that instance.
                        if(enemyList[i].bearChaseSndInstance.State == SoundState.Playing)
                        {
                            enemyList[i].bearChaseSndInstance.Pause();
                        }
                    }
                }

                // Remove dead enemy after all updates
                if (enemyList[i].RemoveDeadEnemy)
                {
                    // Decrementing i after RemoveAt makes the next pass look at the element that
                    // slid into this slot; without it the enemy after each removed one would skip
                    // its update for a frame. Removal happens last so a dying enemy still gets its
                    // final update this frame.
                    enemyList.RemoveAt(i--);
                }
            }

            
            // ===========================================================
            //             Update Cave Enemy ands Enemy Nest Detail
            // ===========================================================
            if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap)
            {
                // Nests and their bugs are updated only in the cave. The foreach over
                // enemyNestList means UpdateEnemyNest and the cave bug updates must not add or
                // remove nests from this list during the loop, or the enumerator throws.
                foreach (EnemyNest enemyNest in enemyNestList)
                {
                    enemyNest.UpdateEnemyNest(gameTime);

                    // ===========================================================
                    //                      Update Cave Enemies
                    // ===========================================================
                    for (int i = 0; i < enemyNest.caveEnemyList.Count; i++)
                    {
                        enemyNest.caveEnemyList[i].UpdateEnemy(gameTime);

                        // Remove dead enemy after all updates
                        if (enemyNest.caveEnemyList[i].RemoveDeadCaveEnemy)
                        {
                            // Same index step-back as the main enemy list, so no cave bug is
                            // skipped when the one before it is removed mid-loop.
                            enemyNest.caveEnemyList.RemoveAt(i--);
                        }
                    }
                }
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // The camera transform is applied to every draw in this batch, so the positions of
            // actors, enemies and rock piles are world coordinates, not screen coordinates.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, 
                SaveStateMode.None, ScreenManager.Camera.Transform);

            #region Main Map ActorList
            // ===========================================================
            //                     Draw Main Map Actors
            // ===========================================================
            foreach (Actor actor in actorList)
            {
                // Actors are updated from Draw, not from Update, so actor movement runs at the
                // draw rate and stops whenever this component is not drawn. Cave actors only move
                // and draw in CaveMap; surface actors only in MainMap or Intro.
                if (actor.InCave)
                {
                    // If game state main map then remove movement
                    if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap)
                    {
                        actor.UpdateActor(gameTime);
                        actor.DrawActor(gameTime);
                    }
                }
                else
                {
                    // If game state main map then remove movement
                    if (StaticGameStates.mapState == StaticGameStates.MapState.MainMap ||
                        StaticGameStates.mapState == StaticGameStates.MapState.Intro)
                    {
                        actor.UpdateActor(gameTime);
                        actor.DrawActor(gameTime);

                        // Stop fade sound
                        if (!FadeOutChasingPlayerTheme)
                        {
                            // Idle or following
                            if (actor.actorState == Actor.ActorState.Following || actor.actorState == Actor.ActorState.Idle)
                            {
                                // Chasing player theme
                                chasingPlayerThemeFadeOut = false;                        
                                ChasingPlayerVolAdjust();

                                // The first time it is needed, the cue is fetched and played. When
                                // it later reports IsStopped it is disposed and nulled, so on a
                                // following frame a fresh cue is fetched and played again. That
                                // loops the theme with at most one live cue.
                                if (chasingPlayerCue == null)
                                {
                                    chasingPlayerCue = audioManager.GetCue("ChasingPlayerTheme");
                                    chasingPlayerCue.Play();
                                }
                                else
                                {
                                    if (chasingPlayerCue.IsStopped)
                                    {
                                        chasingPlayerCue.Stop(AudioStopOptions.Immediate);
                                        chasingPlayerCue.Dispose();
                                        chasingPlayerCue = null;
                                    }
                                    else
                                    {
                                        // Resume is called every frame while the theme is wanted,
                                        // so a cue paused somewhere else starts again here. Volume
                                        // is pushed through the audio manager rather than set on
                                        // the cue.
                                        chasingPlayerCue.Resume();                                
                                        audioManager.ChasingPlayerVol(chasingPlayerVolAdjust);
                                    }
                                }
                            }
                            else
                            {
                                // Any other actor state fades the theme toward zero. The volume
                                // pushed here is from before this frame's step, so it lags one
                                // step behind.
                                if (chasingPlayerCue != null)
                                {
                                    audioManager.ChasingPlayerVol(chasingPlayerVolAdjust);
                                }

                                // Fade out chasing player theme                        
                                chasingPlayerThemeFadeOut = true;
                                ChasingPlayerVolAdjust();
                            }
                        }
                        else
                        {
                            // When FadeOutChasingPlayerTheme is set from outside, the fade-in
                            // branch is skipped entirely. The volume only falls, and the cue is
                            // left alive at zero volume rather than stopped.
                            if (chasingPlayerCue != null)
                            {
                                FadeOut();
                                audioManager.ChasingPlayerVol(chasingPlayerVolAdjust);
                            }
                        }
                    }
                }
            }
            #endregion

            #region Main Map EnemyList
            // ===========================================================
            //                     Draw Main Map Enemies
            // ===========================================================
            foreach (Enemy enemy in enemyList)
            {
                // The visibility rules match the update rules in Update: cave enemies are drawn
                // only in CaveMap, and surface enemies only in MainMap or Intro.
                if (enemy.inCave)
                {
                    // If game state main map then remove movement
                    if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap)
                    {
                        enemy.DrawEnemy(gameTime);
                    }
                }
                else
                {
                    // If game state main map then remove movement
                    if (StaticGameStates.mapState == StaticGameStates.MapState.MainMap ||
                        StaticGameStates.mapState == StaticGameStates.MapState.Intro)
                    {
                        enemy.DrawEnemy(gameTime);
                    }
                }
            }
            #endregion

            #region Cave Enemy Stuff
            // ===========================================================
            //           Draw Cave Enemies, Enemy Nests and Enemies
            // ===========================================================
            if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap)
            {
                // Each nest is drawn before its own bugs, so with Deferred sorting the bugs layer
                // on top of their nest.
                foreach (EnemyNest enemyNest in enemyNestList)
                {
                    // Draw Enemy Nests
                    enemyNest.DrawEnemyNest(gameTime);

                    // Draw Enemies
                    foreach (EnemyNestEnemy enemy in enemyNest.caveEnemyList)
                    {
                        enemy.DrawEnemy(gameTime);
                    }
                }

                // Draw rock pile if when at cave entrance mission
                if (StaticGameStates.missionState == StaticGameStates.MissionState.CaveEntrance)
                {
                    // A rotation of 1.57 radians is about a quarter turn, and the origin is the
                    // top-left of the source rectangle. Both piles pivot around their given world
                    // points, with the first pile flipped vertically.
                    spriteBatch.Draw(caveObjectsSheet, new Vector2(3800, 1780), rockPile2Rect, Color.White,
                        1.57f, new Vector2(0,0),
                        1.0f, SpriteEffects.FlipVertically, 0.0f);

                    spriteBatch.Draw(caveObjectsSheet, new Vector2(3800, 2000), rockPile1Rect, Color.White,
                        1.57f, new Vector2(0, 0),
                        1.0f, SpriteEffects.None, 0.0f);
                }
            }
            #endregion

            spriteBatch.End();
            
            base.Draw(gameTime);
        }

        // ================================================================
        //                       Chasing Player Theme
        // if chasingPlayerThemeFadeOut is false then fade in otherwise fade out 
        // ================================================================
        private void ChasingPlayerVolAdjust()
        {
            // This picks the direction of the fade from chasingPlayerThemeFadeOut. Each call moves
            // the volume one 0.01 step.
            if (!chasingPlayerThemeFadeOut)
            {
                FadeIn();
            }
            else
            {
                FadeOut();
            }
        }

        // How fast to fade out
        private void FadeOut()
        {
            // The step is 0.01 per call, clamped to 0..1. Going from full volume to silent takes
            // about 100 calls, which is about 1.7 seconds at 60 calls per second. Because the
            // guard uses >=, a volume already at 0 is still stepped and then clamped back to 0.
            if (chasingPlayerVolAdjust >= 0.0f)
            {
                chasingPlayerVolAdjust -= 0.01f;
                chasingPlayerVolAdjust = MathHelper.Clamp(chasingPlayerVolAdjust, 0, 1);
            }
        }

        // How fast to fade in
        private void FadeIn()
        {
            // This mirrors FadeOut: +0.01 per call, clamped to 1, so about 100 calls take the
            // volume from silent to full.
            if (chasingPlayerVolAdjust <= 1.0f)
            {
                chasingPlayerVolAdjust += 0.01f;
                chasingPlayerVolAdjust = MathHelper.Clamp(chasingPlayerVolAdjust, 0, 1);
            }
        }

        #region Make/Spawn Actor Types

        //================================================================
        //                          Cave People
        //================================================================
        public void MakeHatMan(Vector2 startPos, bool InCave)
        {
            float scale = 20.0f;
            float actorSpeed = 6.5f;
            float audioPitch = 0.3f;
            float seeDistance = 350.0f;
            float giveUpDistance = 60.0f;
            float circleCenter = 15.0f;
            int rescueAmount = 20;
            string actorType = "HatMan";

            actorList.Add(new Actor(Game, this, actorType, startPos, InCave,
                scale, actorSpeed, audioPitch, seeDistance, giveUpDistance, circleCenter,
                rescueAmount));
        }

        public void MakeSon(Vector2 startPos, bool InCave)
        {
            float scale = 15.0f;
            float actorSpeed = 5.8f;
            float audioPitch = 0.5f;
            float seeDistance = 350.0f;
            float giveUpDistance = 60.0f;
            float circleCenter = 15.0f;
            int rescueAmount = 15;
            string actorType = "Son";

            actorList.Add(new Actor(Game, this, actorType, startPos, InCave,
                scale, actorSpeed, audioPitch, seeDistance, giveUpDistance, circleCenter,
                rescueAmount));
        }

        public void MakeRedHead(Vector2 startPos, bool InCave)
        {
            float scale = 20.0f;
            float actorSpeed = 6.0f;
            float audioPitch = 0.5f;
            float seeDistance = 350.0f;
            float giveUpDistance = 60.0f;
            float circleCenter = 15.0f;
            // This is the only type with a negative rescueAmount, so rescuing it lowers the total
            // rather than raising it.
            int rescueAmount = -20;
            string actorType = "RedHead";
            
            actorList.Add(new Actor(Game, this, actorType, startPos, InCave,
                scale, actorSpeed, audioPitch, seeDistance, giveUpDistance, circleCenter,
                rescueAmount));
        }

        public void MakeBoyScout(Vector2 startPos, bool InCave)
        {
            float scale = 15.0f;
            float actorSpeed = 5.5f;
            float audioPitch = 0.3f;
            float seeDistance = 350.0f;
            float giveUpDistance = 60.0f;
            float circleCenter = 15.0f;
            // A rescueAmount of zero means this type adds nothing when rescued.
            int rescueAmount = 0;
            string actorType = "BoyScout";

            actorList.Add(new Actor(Game, this, actorType, startPos, InCave,
                scale, actorSpeed, audioPitch, seeDistance, giveUpDistance, circleCenter,
                rescueAmount));
        }

        public void MakeGirlScout(Vector2 startPos, bool InCave)
        {
            float scale = 15.0f;
            float actorSpeed = 5.0f;
            float audioPitch = 0.4f;
            float seeDistance = 350.0f;
            float giveUpDistance = 60.0f;
            float circleCenter = 15.0f;
            int rescueAmount = 20;
            string actorType = "GirlScout";

            actorList.Add(new Actor(Game, this, actorType, startPos, InCave,
                scale, actorSpeed, audioPitch, seeDistance, giveUpDistance, circleCenter,
                rescueAmount));
        }

        //================================================================
        //                          Group People
        //================================================================
        public void MakeGroupFather(Vector2 startPos, bool InCave)
        {
            float scale = 20.0f;
            float actorSpeed = 6.5f;
            float audioPitch = 0.5f;
            float seeDistance = 350.0f;
            float giveUpDistance = 60.0f;
            float circleCenter = 15.0f;
            int rescueAmount = 40;
            string actorType = "GroupFather";

            actorList.Add(new Actor(Game, this, actorType, startPos, InCave,
                scale, actorSpeed, audioPitch, seeDistance, giveUpDistance, circleCenter,
                rescueAmount));
        }

        public void MakeGroupMother(Vector2 startPos, bool InCave)
        {
            float scale = 20.0f;
            float actorSpeed = 6.2f;
            float audioPitch = 0.4f;
            float seeDistance = 350.0f;
            float giveUpDistance = 60.0f;
            float circleCenter = 15.0f;
            int rescueAmount = 40;
            string actorType = "GroupMother";

            actorList.Add(new Actor(Game, this, actorType, startPos, InCave,
                scale, actorSpeed, audioPitch, seeDistance, giveUpDistance, circleCenter,
                rescueAmount));
        }

        public void MakeGroupSon(Vector2 startPos, bool InCave)
        {
            float scale = 15.0f;
            float actorSpeed = 5.2f;
            float audioPitch = 0.3f;
            float seeDistance = 350.0f;
            float giveUpDistance = 60.0f;
            float circleCenter = 15.0f;
            int rescueAmount = 30;
            string actorType = "GroupSon";

            actorList.Add(new Actor(Game, this, actorType, startPos, InCave,
                scale, actorSpeed, audioPitch, seeDistance, giveUpDistance, circleCenter,
                rescueAmount));
        }

        public void MakeGroupDaughter(Vector2 startPos, bool InCave)
        {
            float scale = 15.0f;
            float actorSpeed = 5.7f;
            float audioPitch = 0.5f;
            float seeDistance = 350.0f;
            float giveUpDistance = 60.0f;
            float circleCenter = 15.0f;
            int rescueAmount = 30;
            string actorType = "GroupDaughter";

            actorList.Add(new Actor(Game, this, actorType, startPos, InCave,
                scale, actorSpeed, audioPitch, seeDistance, giveUpDistance, circleCenter,
                rescueAmount));
        }

        //================================================================
        //                          Cave People
        //================================================================
        public void MakeGreyHairMan(Vector2 startPos, bool InCave)
        {
            float scale = 20.0f;
            float actorSpeed = 6.2f;
            float audioPitch = 0.5f;
            float seeDistance = 350.0f;
            float giveUpDistance = 60.0f;
            float circleCenter = 15.0f;
            int rescueAmount = 40;
            string actorType = "GreyHairMan";
            
            actorList.Add(new Actor(Game, this, actorType, startPos, InCave,
                scale, actorSpeed, audioPitch, seeDistance, giveUpDistance, circleCenter,
                rescueAmount));
        }

        public void MakeInjuredMan(Vector2 startPos, bool InCave)
        {
            float scale = 20.0f;
            // This speed is far below the 5.0 to 6.5 of the other types, so this actor follows
            // much more slowly.
            float actorSpeed = 2;
            float audioPitch = 0.5f;
            float seeDistance = 350.0f;
            float giveUpDistance = 60.0f;
            float circleCenter = 15.0f;
            int rescueAmount = 10;
            string actorType = "InjuredMan";

            actorList.Add(new Actor(Game, this, actorType, startPos, InCave,
                scale, actorSpeed, audioPitch, seeDistance, giveUpDistance, circleCenter,
                rescueAmount));
        }

        public void MakeInjuredChild(Vector2 startPos, bool InCave)
        {
            float scale = 15.0f;
            float actorSpeed = 5.0f;
            float audioPitch = 0.5f;
            float seeDistance = 350.0f;
            float giveUpDistance = 60.0f;
            float circleCenter = 15.0f;
            int rescueAmount = 10;
            string actorType = "InjuredChild";

            actorList.Add(new Actor(Game, this, actorType, startPos, InCave,
                scale, actorSpeed, audioPitch, seeDistance, giveUpDistance, circleCenter,
                rescueAmount));
        }
        #endregion

        #region Make/Spawn Enemy Types
        //================================================================
        //                          RoamingBear
        //================================================================
        public void MakeRoamingBear(Vector2 startPos, float speed, float turnSpeed, Vector2 wanderFocusPoint,
                                          bool InCave, float audioPitch, float chaseDistance, float enemyScale, int randomWanderSeed)
        {
            float wanderFocusRadius = 1000.0f;
            bool faceForward = false;
            // How soon the enemy loses sight of the Actor after Actor ducks into foliage
            float giveUpDistance = 60.0f;
            float circleCenter = 15.0f;
            string enemyName = "RoamingBear";

            // Add the enemy to the enemy list
            enemyList.Add(new Enemy(Game, content, this, enemyName, startPos, InCave, audioPitch, enemyScale,
                wanderFocusPoint, wanderFocusRadius, faceForward, speed,
                turnSpeed, chaseDistance, giveUpDistance, circleCenter, randomWanderSeed));
        }
        
        //
        // Make Enemy Nest
        //

        public void MakeEnemyRoachNest(Vector2 nestPos, int numOfRoaches)
        {
            // The nest name string picks the nest kind inside EnemyNest, so it must match the
            // names that code expects.
            enemyNestList.Add(new EnemyNest(Game, "RoachNest", nestPos, numOfRoaches, this));
        }

        public void MakeEnemySpiderNest(Vector2 nestPos, int numOfSpiders)
        {
            enemyNestList.Add(new EnemyNest(Game, "SpiderNest", nestPos, numOfSpiders, this));
        }

        /// <summary>
        /// Surface enemies that are in the cave are only flagged for removal here; Update takes
        /// them out of enemyList later. Their chase sound is stopped and disposed now. The
        /// IsDisposed check keeps a second call from stopping an instance that is already disposed.
        /// </summary>
        public void RemoveAllCaveEnemiesNestsAndSounds()
        {
            // Stop sounds for cave enemies that are not destroyed by player
            foreach (Enemy enemy in enemyList)
            {
                if (enemy.inCave)
                {
                    enemy.RemoveDeadEnemy = true;

                    // bearChaseSndInstance has to be non-null for every cave enemy, because it is
                    // dereferenced without a null check.
                    if (!enemy.bearChaseSndInstance.IsDisposed)
                    {
                        enemy.bearChaseSndInstance.Stop();
                        enemy.bearChaseSndInstance.Dispose();
                    }
                }
            }

            // Stop the sounds first for cave enemies
            foreach (EnemyNest enemyNest in enemyNestList)
            {
                // Each bug's sound instances are stopped and disposed before the lists are
                // cleared, because once cleared nothing here holds the instances any more to stop
                // them.
                foreach (EnemyNestEnemy enemy in enemyNest.caveEnemyList)
                {
                    if (!enemy.bugMovementSndInstance.IsDisposed)
                    {
                        enemy.bugMovementSndInstance.Stop();
                        enemy.bugMovementSndInstance.Dispose();
                    }
                  
                    if (!enemy.bugWanderSndInstance.IsDisposed)
                    {
                        enemy.bugWanderSndInstance.Stop();
                        enemy.bugWanderSndInstance.Dispose();
                    }
                }  

                enemyNest.caveEnemyList.Clear();
            }

            // The nest list is cleared after its bug lists, so every nest has been visited first.
            enemyNestList.Clear();
        }
        #endregion

        #region Particle Generators
        public void UpdateLightBlastParticles(Vector2 lightBlastPos)
        {
            // The heading is chosen at random within 45 degrees on either side of the player's
            // light beam orientation, which spreads the blast in a 90-degree cone.
            float particleHeading = Engine.RandomBetween(Player.lightBeamOrientation - (MathHelper.PiOver4), Player.lightBeamOrientation + (MathHelper.PiOver4));

            Vector2 particleDirection = Vector2.Zero;
            // The direction is (-sin, cos) of the heading, so heading 0 points along +Y and a
            // heading of pi/2 gives (-1, 0).
            particleDirection = new Vector2((float)(-Math.Sin(particleHeading)), (float)(Math.Cos(particleHeading)));

            lightBlast.AddParticlesDirection(lightBlastPos, particleDirection);
        }

        public void UpdateRoachExplosion(Vector2 explosionPos)
        {
            roachExplode.AddParticles(explosionPos);
        }

        public void UpdateRoachGoreSplash(Vector2 explosionPos)
        {
            roachGoreSpray.AddParticles(explosionPos);
        }

        public void UpdateSpiderExplosion(Vector2 explosionPos)
        {
            spiderExplode.AddParticles(explosionPos);
        }

        public void UpdateSpiderGoreSplash(Vector2 explosionPos)
        {
            spiderGoreSpray.AddParticles(explosionPos);
        }

        public void UpdateRoachNestExplosion(Vector2 enemyNestPos)
        {
            // Nest rocks and egg parts use the 3D-factor emitter with a factor of 2, while the
            // ground and spray layers use the plain emitter at the same point.
            roachNestRocks.AddFactor3DParticles(enemyNestPos, 2);
            roachNestGround.AddParticles(enemyNestPos);
        }

        public void UpdateSpiderNestExplosion(Vector2 enemyNestPos)
        {
            spiderNestEggPart.AddFactor3DParticles(enemyNestPos, 2);
            spiderNestEggSpray.AddParticles(enemyNestPos);
        }
        #endregion
    }
}
