#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace AcidRain
{
    /// <summary>
    /// The ground under everything (draw order 5): the tent, the main map and the cave, with the
    /// rectangles the other parts test the player and the rain against, the river sound and the
    /// four flares of the pickup zone. GameplayScreen creates it and removes it and its particle
    /// components when the screen unloads.
    /// </summary>
    /// <remarks>
    /// The main map and the cave share one size, TotalMapWidth by TotalMapHeight. On the main map
    /// the tent stands at the player's start (890, 830) in the north-west; the meadow west of
    /// x 800, where AcidRain lets no drop fall while the player is there, holds the pickup zone
    /// south of the tent; a river runs north to south east of it, the volcano stands in the middle
    /// and the cave mouth in the east, just north of GameplayScreen.PlayerCaveExitPos. The cave's
    /// walls take 800 off its top and 850 off its right and bottom (PlayerCaveScreenBoundry); its
    /// way out is on the west wall, left of GameplayScreen.PlayerCaveStartPos.
    /// </remarks>
    public class Terrain : DrawableGameComponent
    {
        #region Fields

        SpriteBatch spriteBatch;
        ContentManager content;
        AudioManager audioManager;

        /// <summary>
        /// The size of the main map and of the cave. The cave's people stand up to x 9057 and
        /// y 4250, inside the cave bounds of 850 less; the view at the opening's scale of 0.2
        /// (6400 by 3600) fits inside.
        /// </summary>
        public static int TotalMapWidth = 10240;
        public static int TotalMapHeight = 5760;

        /// <summary>
        /// The volcano; VolcanoRocks launches its rocks from the middle of the top edge.
        /// </summary>
        public static Rectangle VolcanoRect = new Rectangle(5000, 2700, 1000, 700);

        /// <summary>
        /// The inside of the tent. It holds GameplayScreen.PlayerStartPos (890, 830) with the
        /// margins PlayerTentMapBoundry keeps (45 either side, 70 above, 90 below), and on the main
        /// map it keeps the rain off.
        /// </summary>
        public static Rectangle tentInsideRect = new Rectangle(700, 640, 400, 380);

        /// <summary>
        /// The cave's way out, on its west wall at the height of PlayerCaveStartPos (480, 2050) but
        /// clear of it, so a player just come in does not walk straight out.
        /// </summary>
        public static Rectangle caveInsideRect = new Rectangle(0, 1850, 100, 400);

        /// <summary>
        /// A spot on the main map outside the cave, south-west of its mouth: MissionManager puts
        /// the bears here (and 400 east of here) for the final mission's escape.
        /// </summary>
        public static Vector2 caveOutsidePos = new Vector2(8000, 3900);

        /// <summary>
        /// The pickup zone, south of the tent on the meadow west of the rain: the helicopter lowers
        /// its basket here, and the four flares burn at its corners.
        /// </summary>
        public static Rectangle PickUpZoneRect = new Rectangle(150, 2400, 500, 400);

        /// <summary>
        /// Set while the four flares of the pickup zone burn (ActorManager tests it).
        /// </summary>
        public static bool PickUpZoneFlaresOn;

        /// <summary>
        /// Walking into the tent's middle from the main map takes the player back into the tent;
        /// it lies above where the exit leaves the player, so a player just come out does not go
        /// straight back in.
        /// </summary>
        public Rectangle tentEnterCollisionRect = new Rectangle(840, 690, 100, 40);
        /// <summary>
        /// Empty until the dialog lets the player leave; GameplayScreen then sets it along the
        /// tent's bottom edge, from its left wall.
        /// </summary>
        public Rectangle tentExitCollisionRect;
        /// <summary>
        /// The cave mouth on the main map, north of PlayerCaveExitPos (8880, 3590) and clear of
        /// it, so a player just come out does not walk straight back in.
        /// </summary>
        public Rectangle caveOutsideRect = new Rectangle(8780, 3280, 200, 140);
        /// <summary>
        /// The binoculars and the phone, lying in the tent's top corners, away from the sleeping
        /// player: touching them raises the binoculars or makes a call.
        /// </summary>
        public Rectangle binocsCollisionRect = new Rectangle(715, 655, 70, 50);
        public Rectangle cellCollisionRect = new Rectangle(1015, 655, 70, 50);

        /// <summary>
        /// The tent is drawn open (its floor and what lies on it) or closed (its roof);
        /// GameplayScreen fades the two. The roof also covers the tent while the open tent has
        /// faded out, once the player has left it.
        /// </summary>
        public float tentOpenAlpha = 0f;
        public float tentClosedAlpha = 1f;

        /// <summary>
        /// The looping river sound; GameplayScreen pauses, resumes, stops and disposes it.
        /// </summary>
        public Cue riverSoundCue;

        // Particle components of the river and of the pickup-zone flares.
        public GenericParticleClass waterSplash;
        public GenericParticleClass flareFire1;
        public GenericParticleClass flareFire2;
        public GenericParticleClass flareFire3;
        public GenericParticleClass flareFire4;
        public GenericParticleClass flareSmoke1;
        public GenericParticleClass flareSmoke2;
        public GenericParticleClass flareSmoke3;
        public GenericParticleClass flareSmoke4;

        // The river runs the map's height between the meadow and the mountains.
        Rectangle riverRect = new Rectangle(2500, 0, 200, TotalMapHeight);
        // The meadow west of AcidRain's NoRainPosition (800), and the mountains round the volcano.
        Rectangle meadowRect = new Rectangle(0, 0, 800, TotalMapHeight);
        Rectangle mountainsRect = new Rectangle(4300, 1900, 2400, 2200);
        // The rock face round the cave mouth.
        Rectangle caveRockRect = new Rectangle(8480, 2900, 800, 520);
        // The cave's floor inside its walls, and the underground river across it.
        Rectangle caveFloorRect = new Rectangle(0, 800, TotalMapWidth - 850, TotalMapHeight - 800 - 850);
        Rectangle caveRiverRect = new Rectangle(7300, 800, 150, TotalMapHeight - 800 - 850);

        Texture2D blank;
        Texture2D mapObjectsSheet;
        // Pieces of the map-objects sheet.
        Rectangle tentRoofSource = new Rectangle(1180, 0, 400, 380);
        Rectangle tentFloorSource = new Rectangle(1180, 380, 400, 380);
        Rectangle binocsSource = new Rectangle(1580, 0, 70, 50);
        Rectangle cellSource = new Rectangle(1650, 0, 70, 50);
        Rectangle volcanoSource = new Rectangle(0, 420, 1000, 700);
        Rectangle caveMouthSource = new Rectangle(1000, 420, 600, 400);
        // The flare stick, the same piece HUD draws for the flares left.
        Rectangle flareSource = new Rectangle(1644, 939, 64, 12);

        /// <summary>
        /// How far the ground runs on past the map's edges: the camera is not held at the main
        /// map's top edge (PlayerClass.CameraScreenBoundry), so at the opening's zoom the view
        /// reaches above it.
        /// </summary>
        const int beyondMap = 4000;

        // Ground colours, drawn with the blank fill under the sheets.
        Color forestColor = new Color(40, 58, 34);
        Color grassColor = new Color(70, 92, 48);
        Color meadowColor = new Color(104, 124, 66);
        Color mountainColor = new Color(96, 84, 70);
        Color volcanoColor = new Color(58, 46, 40);
        Color craterColor = new Color(200, 70, 20);
        Color riverColor = new Color(50, 86, 120);
        Color clearingColor = new Color(132, 140, 90);
        Color caveRockColor = new Color(34, 30, 28);
        Color caveMouthColor = new Color(8, 8, 8);
        Color caveFloorColor = new Color(62, 54, 46);
        Color caveRiverColor = new Color(24, 44, 64);
        Color caveDaylightColor = new Color(170, 180, 190);

        /// <summary>
        /// Splashes per second along the part of the river in view.
        /// </summary>
        float splashesPerSecond = 20f;
        float splashTimer;

        #endregion

        #region Initialization

        public Terrain(Game game, Player player)
            : base(game)
        {
            // Everything Terrain reads of the player is static (PlayerPos), so the player itself
            // is not kept.
            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
            content = (ContentManager)game.Services.GetService(typeof(ContentManager));
            audioManager = (AudioManager)game.Services.GetService(typeof(AudioManager));

            // A new game starts with the pickup zone dark.
            PickUpZoneFlaresOn = false;
        }

        protected override void LoadContent()
        {
            blank = content.Load<Texture2D>("MenuGraphics/blank");
            mapObjectsSheet = content.Load<Texture2D>("Background/Map/MapObjectsSheet");

            // White water thrown up along the river.
            waterSplash = new GenericParticleClass(Game, 30, "Particle Textures/WaterSplash",
                20, 60, 0, 0, .3f, .6f, .3f, .8f, 2, 4, -1, 1,
                SpriteBlendMode.AlphaBlend, true, 50, true, 45, 135, false, 0, 0, 0, 0);
            waterSplash.DrawOrder = 6;
            Game.Components.Add(waterSplash);

            // The four flares of the pickup zone burn like the flare the player throws.
            flareFire1 = MakeFlareFire();
            flareFire2 = MakeFlareFire();
            flareFire3 = MakeFlareFire();
            flareFire4 = MakeFlareFire();
            flareSmoke1 = MakeFlareSmoke();
            flareSmoke2 = MakeFlareSmoke();
            flareSmoke3 = MakeFlareSmoke();
            flareSmoke4 = MakeFlareSmoke();

            base.LoadContent();
        }

        GenericParticleClass MakeFlareFire()
        {
            GenericParticleClass flareFire = new GenericParticleClass(Game, 5,
                "Particle Textures/Fire", 100, 200, 0, 0, .1f, .2f, .05f, .3f, 2, 5, 0, 2,
                SpriteBlendMode.Additive, true, 9, true, 0, 180, true, 300, 700, 0, 0);
            flareFire.DrawOrder = 6;
            Game.Components.Add(flareFire);
            return flareFire;
        }

        GenericParticleClass MakeFlareSmoke()
        {
            GenericParticleClass flareSmoke = new GenericParticleClass(Game, 5,
                "Particle Textures/smoke", 90, 200, 0, 0, .5f, 2, .1f, .5f, 2, 6, -.78f, .78f,
                SpriteBlendMode.AlphaBlend, true, 100, true, 80, 100, true, 0, 0, 10, 50);
            flareSmoke.DrawOrder = 6;
            Game.Components.Add(flareSmoke);
            return flareSmoke;
        }

        #endregion

        #region Update

        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap)
            {
                // The river is not heard in the cave; a new cue starts on the way out.
                if (riverSoundCue != null)
                {
                    riverSoundCue.Stop(AudioStopOptions.Immediate);
                    riverSoundCue.Dispose();
                    riverSoundCue = null;
                }
            }
            else
            {
                // The tent stands on the main map, so the river is heard from it too. The cue is
                // made only when missing, so it never loops twice.
                if (riverSoundCue == null)
                {
                    riverSoundCue = audioManager.GetCue("RiverLoop");
                    riverSoundCue.Play();
                }

                UpdateWaterSplash(elapsed);

                if (PickUpZoneFlaresOn)
                {
                    BurnPickUpZoneFlares();
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Throws up splashes at random points of the river within the world rectangle.
        /// </summary>
        void UpdateWaterSplash(float elapsed)
        {
            Rectangle riverInView = Rectangle.Intersect(riverRect, GameplayScreen.WorldRectangle);
            if (riverInView.Width <= 0 || riverInView.Height <= 0)
                return;

            splashTimer += elapsed * splashesPerSecond;
            while (splashTimer >= 1f)
            {
                splashTimer -= 1f;
                waterSplash.AddParticles(new Vector2(
                    Engine.RandomBetween(riverInView.Left, riverInView.Right),
                    Engine.RandomBetween(riverInView.Top, riverInView.Bottom)));
            }
        }

        /// <summary>
        /// Feeds each corner's fire and smoke every frame the flares burn.
        /// </summary>
        void BurnPickUpZoneFlares()
        {
            Vector2[] corners = PickUpZoneCorners();

            flareFire1.AddParticles(corners[0]);
            flareFire2.AddParticles(corners[1]);
            flareFire3.AddParticles(corners[2]);
            flareFire4.AddParticles(corners[3]);
            flareSmoke1.AddParticles(corners[0]);
            flareSmoke2.AddParticles(corners[1]);
            flareSmoke3.AddParticles(corners[2]);
            flareSmoke4.AddParticles(corners[3]);
        }

        static Vector2[] PickUpZoneCorners()
        {
            return new Vector2[]
            {
                new Vector2(PickUpZoneRect.Left, PickUpZoneRect.Top),
                new Vector2(PickUpZoneRect.Right, PickUpZoneRect.Top),
                new Vector2(PickUpZoneRect.Left, PickUpZoneRect.Bottom),
                new Vector2(PickUpZoneRect.Right, PickUpZoneRect.Bottom),
            };
        }

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            // World coordinates throughout, through the camera.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, ScreenManager.Camera.Transform);

            if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap)
            {
                DrawCave();
            }
            else
            {
                DrawMainMap();
                DrawTent();
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        void DrawMainMap()
        {
            Fill(BeyondMap(), forestColor);
            Fill(new Rectangle(0, 0, TotalMapWidth, TotalMapHeight), grassColor);
            Fill(meadowRect, meadowColor);
            Fill(mountainsRect, mountainColor);
            Fill(riverRect, riverColor);

            // The volcano, its crater at the middle of its top where the rocks fly from.
            Fill(VolcanoRect, volcanoColor);
            Fill(new Rectangle(VolcanoRect.Center.X - 100, VolcanoRect.Top, 200, 80), craterColor);
            spriteBatch.Draw(mapObjectsSheet, VolcanoRect, volcanoSource, Color.White);

            // The cave mouth in its rock face.
            Fill(caveRockRect, caveRockColor);
            Fill(caveOutsideRect, caveMouthColor);
            spriteBatch.Draw(mapObjectsSheet, new Rectangle(caveOutsideRect.Center.X - 300, caveRockRect.Top, 600, 400),
                caveMouthSource, Color.White);

            // The pickup zone's clearing and its four flare sticks.
            Fill(PickUpZoneRect, clearingColor);
            foreach (Vector2 corner in PickUpZoneCorners())
            {
                spriteBatch.Draw(mapObjectsSheet, corner, flareSource, Color.White, 1.55f,
                    new Vector2(32, 6), 1f, SpriteEffects.None, 0f);
            }
        }

        /// <summary>
        /// The open tent (its floor, the binoculars and the phone) fades in with tentOpenAlpha;
        /// the roof covers it while it is closed and once it has faded out.
        /// </summary>
        void DrawTent()
        {
            float openAlpha = MathHelper.Clamp(tentOpenAlpha, 0f, 1f);
            float roofAlpha = MathHelper.Clamp(Math.Max(tentClosedAlpha, 1f - openAlpha), 0f, 1f);

            Color open = new Color(1f, 1f, 1f, openAlpha);
            spriteBatch.Draw(mapObjectsSheet, tentInsideRect, tentFloorSource, open);
            spriteBatch.Draw(mapObjectsSheet, binocsCollisionRect, binocsSource, open);
            spriteBatch.Draw(mapObjectsSheet, cellCollisionRect, cellSource, open);

            spriteBatch.Draw(mapObjectsSheet, tentInsideRect, tentRoofSource, new Color(1f, 1f, 1f, roofAlpha));
        }

        void DrawCave()
        {
            Fill(BeyondMap(), caveRockColor);
            Fill(caveFloorRect, caveFloorColor);
            Fill(caveRiverRect, caveRiverColor);
            // Daylight at the way out.
            Fill(caveInsideRect, caveDaylightColor);
        }

        static Rectangle BeyondMap()
        {
            return new Rectangle(-beyondMap, -beyondMap, TotalMapWidth + 2 * beyondMap, TotalMapHeight + 2 * beyondMap);
        }

        void Fill(Rectangle rect, Color color)
        {
            spriteBatch.Draw(blank, rect, color);
        }

        #endregion
    }
}
