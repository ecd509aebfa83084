#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace AcidRain
{
    /// <summary>
    /// What stands in front of the player (draw order 10): the trees, the cabin, the other map
    /// objects and the cave's rocks, with the volcano smoke and the smoke particles. The rain, the
    /// volcano rocks and GameplayScreen's collision code read its rectangles.
    /// </summary>
    /// <remarks>
    /// The trees come first in frontObjects, tree i at frontObjects[i], so each tree's trunk is
    /// collided with like any other object; the boulders follow. A volcano rock that lands on a
    /// canopy sets the tree burning: it burns for treeBurnTime seconds and then stands burnt, its
    /// canopy gone, so it no longer keeps the rain off, until StaticGameVariables.TreesReset
    /// (set by GameplayScreen on every return to the main map) makes every tree whole again.
    /// </remarks>
    public class FrontOfPlayer : DrawableGameComponent
    {
        #region Types

        /// <summary>
        /// One tree: the rain tests its canopy when TreeCollision is set, and a volcano rock that
        /// lands on the canopy sets it burning.
        /// </summary>
        public struct Tree
        {
            public bool TreeCollision;
            public bool TreeIsBurning;
            public Rectangle CanopyCollisionRect;
            /// <summary>
            /// The foot of the trunk, in world coordinates.
            /// </summary>
            public Vector2 Position;
            /// <summary>
            /// Seconds it has burnt.
            /// </summary>
            public float BurnTime;
        }

        /// <summary>
        /// One object drawn from a sheet at Position; an empty SourceRect marks an unused slot.
        /// CollisionRect is the part the player walks into: the foot of a trunk or a rock.
        /// </summary>
        public struct MapObject
        {
            public Rectangle SourceRect;
            public Rectangle CollisionRect;
            public Vector2 Position;
        }

        #endregion

        #region Fields

        SpriteBatch spriteBatch;
        ContentManager content;

        Texture2D mapObjectsSheet;
        Texture2D caveObjectsSheet;

        public static Tree[] Trees;

        /// <summary>
        /// The cabin as the rain sees it: its roof.
        /// </summary>
        public static Rectangle cabinCollisionRect = new Rectangle(7600, 380, 500, 420);
        /// <summary>
        /// The cabin's inside as the player reaches it (the GroupSave mission's family waits there,
        /// near 7850, 620).
        /// </summary>
        public static Rectangle cabinPlayerCollisionRect = new Rectangle(7650, 450, 400, 300);

        public MapObject[] frontObjects;
        public int numFrontObjects;
        public MapObject[] caveObjects;
        public int numCaveObjects;

        public GenericParticleClass burnTreeParticles;
        public GenericParticleClass volcanoSmoke;
        public GenericParticleClass smokeParticles;

        /// <summary>
        /// The feet of the main map's trees. Two stand north of the tent, their canopies over it;
        /// five ring the volcano; the rest keep clear of the tent, the pickup zone, the river, the
        /// volcano, the cabin, the cave mouth and the places the missions put people.
        /// </summary>
        static readonly Vector2[] treePositions =
        {
            new Vector2(780, 600), new Vector2(1040, 600),
            new Vector2(4700, 2500), new Vector2(6300, 2550), new Vector2(4650, 3200),
            new Vector2(6350, 3300), new Vector2(5500, 2300),
            new Vector2(1063, 5060), new Vector2(1294, 3036), new Vector2(1444, 2471),
            new Vector2(1486, 4889), new Vector2(1499, 1467), new Vector2(1833, 2711),
            new Vector2(1842, 3495), new Vector2(1988, 5264), new Vector2(3053, 5504),
            new Vector2(3674, 4566), new Vector2(3957, 5275), new Vector2(4299, 1170),
            new Vector2(4356, 3759), new Vector2(4370, 1972), new Vector2(4800, 3800),
            new Vector2(5017, 5488), new Vector2(5446, 4314), new Vector2(5605, 1735),
            new Vector2(5985, 684), new Vector2(6401, 1298), new Vector2(6768, 895),
            new Vector2(7167, 1681), new Vector2(7255, 984), new Vector2(7404, 3925),
            new Vector2(7774, 1250), new Vector2(7864, 3411), new Vector2(8437, 5250),
            new Vector2(8613, 2258), new Vector2(8904, 4555), new Vector2(9274, 1014),
            new Vector2(9479, 1980), new Vector2(9564, 1514), new Vector2(9653, 3027),
            new Vector2(9848, 975), new Vector2(9893, 3749), new Vector2(9893, 4212),
        };

        /// <summary>
        /// The feet of the boulders on the main map.
        /// </summary>
        static readonly Vector2[] boulderPositions =
        {
            new Vector2(1700, 700), new Vector2(3300, 1500), new Vector2(4200, 4200),
            new Vector2(6600, 3500), new Vector2(8250, 3600), new Vector2(9450, 3650),
        };

        /// <summary>
        /// The feet of the rocks scattered in the cave, clear of its nests and people, of its way
        /// out and of the underground river.
        /// </summary>
        static readonly Vector2[] caveRockPositions =
        {
            new Vector2(445, 4406), new Vector2(886, 3438), new Vector2(1175, 1146),
            new Vector2(1563, 3899), new Vector2(1592, 2873), new Vector2(2345, 2717),
            new Vector2(2523, 1371), new Vector2(2780, 3552), new Vector2(3250, 1385),
            new Vector2(3286, 2832), new Vector2(4361, 2291), new Vector2(4935, 1121),
            new Vector2(6487, 1477), new Vector2(6690, 2855), new Vector2(6918, 4104),
            new Vector2(7801, 2336),
        };

        // The cave's rock wall from x caveWallLeft, open only between y 1890 and 2210, where
        // MissionManager's caveEntranceBlockade closes it during the CaveEntrance mission.
        const int caveWallLeft = 3500;
        const int caveWallWidth = 300;
        const int caveGapTop = 1890;
        const int caveGapBottom = 2210;

        // Pieces of the map-objects sheet.
        Rectangle treeSource = new Rectangle(0, 0, 320, 400);
        Rectangle burntTreeSource = new Rectangle(320, 280, 80, 120);
        Rectangle boulderSource = new Rectangle(440, 0, 240, 180);
        Rectangle cabinSource = new Rectangle(680, 0, 500, 420);
        // Pieces of the cave-objects sheet.
        Rectangle[] caveRockSources =
        {
            new Rectangle(0, 0, 256, 200),
            new Rectangle(256, 0, 256, 200),
            new Rectangle(512, 0, 300, 240),
        };
        Rectangle caveWallSource = new Rectangle(812, 0, 300, 270);

        /// <summary>
        /// Seconds a tree burns before it stands burnt.
        /// </summary>
        float treeBurnTime = 10f;
        /// <summary>
        /// The roof fades to this while the player is inside the cabin, so he and the family
        /// show.
        /// </summary>
        float cabinInsideAlpha = 0.3f;
        float cabinAlpha = 1f;

        // Puffs per second from the crater and from each burning tree.
        float volcanoSmokePerSecond = 8f;
        float volcanoSmokeTimer;
        float treeSmokePerSecond = 6f;
        float treeSmokeTimer;

        #endregion

        #region Initialization

        public FrontOfPlayer(Game game)
            : base(game)
        {
            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
            content = (ContentManager)game.Services.GetService(typeof(ContentManager));

            MakeTrees();
            MakeFrontObjects();
            MakeCaveObjects();
        }

        /// <summary>
        /// Every tree starts whole: its canopy the top 260 of its 320 by 400 sprite.
        /// </summary>
        void MakeTrees()
        {
            Trees = new Tree[treePositions.Length];
            for (int i = 0; i < Trees.Length; i++)
            {
                Vector2 foot = treePositions[i];
                Trees[i].Position = foot;
                Trees[i].CanopyCollisionRect = new Rectangle((int)foot.X - 150, (int)foot.Y - 380, 300, 260);
            }
            ResetTrees();
        }

        void MakeFrontObjects()
        {
            numFrontObjects = treePositions.Length + boulderPositions.Length;
            frontObjects = new MapObject[numFrontObjects];

            for (int i = 0; i < treePositions.Length; i++)
            {
                Vector2 foot = treePositions[i];
                frontObjects[i].SourceRect = treeSource;
                frontObjects[i].Position = new Vector2(foot.X - treeSource.Width / 2, foot.Y - 380);
                frontObjects[i].CollisionRect = new Rectangle((int)foot.X - 30, (int)foot.Y - 40, 60, 40);
            }

            for (int i = 0; i < boulderPositions.Length; i++)
            {
                Vector2 foot = boulderPositions[i];
                int j = treePositions.Length + i;
                frontObjects[j].SourceRect = boulderSource;
                frontObjects[j].Position = new Vector2(foot.X - boulderSource.Width / 2, foot.Y - 150);
                frontObjects[j].CollisionRect = new Rectangle((int)foot.X - 110, (int)foot.Y - 60, 220, 60);
            }
        }

        void MakeCaveObjects()
        {
            // Four pieces of wall above the gap and ten below it.
            int wallPieces = 14;
            numCaveObjects = caveRockPositions.Length + wallPieces;
            caveObjects = new MapObject[numCaveObjects];

            for (int i = 0; i < caveRockPositions.Length; i++)
            {
                Vector2 foot = caveRockPositions[i];
                Rectangle source = caveRockSources[i % caveRockSources.Length];
                caveObjects[i].SourceRect = source;
                caveObjects[i].Position = new Vector2(foot.X - source.Width / 2, foot.Y - source.Height);
                caveObjects[i].CollisionRect = new Rectangle((int)foot.X - source.Width / 2 + 10, (int)foot.Y - 70, source.Width - 20, 70);
            }

            int n = caveRockPositions.Length;
            AddCaveWall(ref n, 800, caveGapTop, 4);
            AddCaveWall(ref n, caveGapBottom, Terrain.TotalMapHeight - 850, 10);
        }

        /// <summary>
        /// Fills the wall between top and bottom with pieces solid from top to bottom.
        /// </summary>
        void AddCaveWall(ref int n, int top, int bottom, int pieces)
        {
            for (int k = 0; k < pieces; k++)
            {
                int pieceTop = top + (bottom - top) * k / pieces;
                int pieceBottom = top + (bottom - top) * (k + 1) / pieces;
                caveObjects[n].SourceRect = caveWallSource;
                caveObjects[n].Position = new Vector2(caveWallLeft, pieceTop);
                caveObjects[n].CollisionRect = new Rectangle(caveWallLeft, pieceTop, caveWallWidth, pieceBottom - pieceTop);
                n++;
            }
        }

        protected override void LoadContent()
        {
            mapObjectsSheet = content.Load<Texture2D>("Background/Map/MapObjectsSheet");
            caveObjectsSheet = content.Load<Texture2D>("Background/Cave/CaveObjectsSheet");

            // Flames over a burning canopy.
            burnTreeParticles = new GenericParticleClass(Game, 40, "Particle Textures/Fire",
                40, 120, 0, 0, .5f, 1.5f, .3f, .8f, 2, 4, -1, 1,
                SpriteBlendMode.Additive, true, 20, true, 60, 120, true, 50, 150, 0, 0);
            burnTreeParticles.DrawOrder = 11;
            Game.Components.Add(burnTreeParticles);

            // Smoke rising from a burning tree.
            smokeParticles = new GenericParticleClass(Game, 40, "Particle Textures/smoke",
                20, 60, 0, 0, 1, 2, 1.5f, 3, 1, 2, -.5f, .5f,
                SpriteBlendMode.AlphaBlend, false, 100, true, 70, 110, true, 100, 300, 0, 0);
            smokeParticles.DrawOrder = 11;
            Game.Components.Add(smokeParticles);

            // The volcano's plume, above its rocks (12) and under the rain (14).
            volcanoSmoke = new GenericParticleClass(Game, 40, "Particle Textures/rockContrail256Smokey",
                20, 60, 0, 0, 1, 2, 3, 5, 1, 1, -.3f, .3f,
                SpriteBlendMode.AlphaBlend, false, 100, true, 70, 110, true, 100, 200, 0, 0);
            volcanoSmoke.DrawOrder = 13;
            Game.Components.Add(volcanoSmoke);

            base.LoadContent();
        }

        #endregion

        #region Update

        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (StaticGameVariables.TreesReset)
            {
                ResetTrees();
                StaticGameVariables.TreesReset = false;
            }

            if (StaticGameStates.mapState != StaticGameStates.MapState.CaveMap)
            {
                UpdateTrees(elapsed);
                UpdateVolcanoSmoke(elapsed);
                UpdateCabin();
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Every tree whole again: not burning, its canopy keeping the rain off.
        /// </summary>
        void ResetTrees()
        {
            for (int i = 0; i < Trees.Length; i++)
            {
                Trees[i].TreeCollision = true;
                Trees[i].TreeIsBurning = false;
                Trees[i].BurnTime = 0f;
            }
        }

        /// <summary>
        /// Burning trees burn on, with flames and smoke over the canopy, until they stand burnt.
        /// A rock landing on a burnt tree finds nothing left to burn.
        /// </summary>
        void UpdateTrees(float elapsed)
        {
            treeSmokeTimer += elapsed * treeSmokePerSecond;
            bool puff = treeSmokeTimer >= 1f;
            if (puff)
                treeSmokeTimer -= 1f;

            for (int i = 0; i < Trees.Length; i++)
            {
                if (!Trees[i].TreeIsBurning)
                    continue;

                if (!Trees[i].TreeCollision)
                {
                    Trees[i].TreeIsBurning = false;
                    continue;
                }

                Trees[i].BurnTime += elapsed;
                if (Trees[i].BurnTime >= treeBurnTime)
                {
                    Trees[i].TreeIsBurning = false;
                    Trees[i].TreeCollision = false;
                    continue;
                }

                Rectangle canopy = Trees[i].CanopyCollisionRect;
                burnTreeParticles.AddParticles(new Vector2(
                    Engine.RandomBetween(canopy.Left + 40, canopy.Right - 40),
                    Engine.RandomBetween(canopy.Top + 40, canopy.Bottom - 40)));
                if (puff)
                {
                    smokeParticles.AddParticles(new Vector2(canopy.Center.X, canopy.Top + 60));
                }
            }
        }

        void UpdateVolcanoSmoke(float elapsed)
        {
            volcanoSmokeTimer += elapsed * volcanoSmokePerSecond;
            while (volcanoSmokeTimer >= 1f)
            {
                volcanoSmokeTimer -= 1f;
                volcanoSmoke.AddParticles(new Vector2(
                    Terrain.VolcanoRect.Center.X + Engine.RandomBetween(-60, 60), Terrain.VolcanoRect.Top));
            }
        }

        /// <summary>
        /// The roof fades while the player is inside and comes back once he leaves.
        /// </summary>
        void UpdateCabin()
        {
            if (Player.PlayerCollisionRect.Intersects(cabinPlayerCollisionRect))
                cabinAlpha = MathHelper.Max(cabinInsideAlpha, cabinAlpha - .05f);
            else
                cabinAlpha = MathHelper.Min(1f, cabinAlpha + .05f);
        }

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, ScreenManager.Camera.Transform);

            // Only what may show in the world rectangle is drawn; the margin takes in a sprite
            // whose foot is just outside.
            Rectangle view = GameplayScreen.WorldRectangle;
            view.Inflate(600, 600);

            if (StaticGameStates.mapState == StaticGameStates.MapState.CaveMap)
            {
                for (int i = 0; i < numCaveObjects; i++)
                {
                    DrawObject(caveObjectsSheet, caveObjects[i], view);
                }
            }
            else
            {
                for (int i = 0; i < numFrontObjects; i++)
                {
                    if (i < Trees.Length && !Trees[i].TreeCollision)
                    {
                        // A burnt tree: only the trunk stands.
                        Vector2 foot = Trees[i].Position;
                        if (view.Contains((int)foot.X, (int)foot.Y))
                        {
                            spriteBatch.Draw(mapObjectsSheet, new Vector2(foot.X - burntTreeSource.Width / 2, foot.Y - burntTreeSource.Height),
                                burntTreeSource, Color.White);
                        }
                        continue;
                    }
                    DrawObject(mapObjectsSheet, frontObjects[i], view);
                }

                if (cabinCollisionRect.Intersects(view))
                {
                    spriteBatch.Draw(mapObjectsSheet, cabinCollisionRect, cabinSource, new Color(1f, 1f, 1f, cabinAlpha));
                }
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        void DrawObject(Texture2D sheet, MapObject mapObject, Rectangle view)
        {
            if (mapObject.SourceRect.Width == 0)
                return;
            if (!view.Contains((int)mapObject.Position.X, (int)mapObject.Position.Y))
                return;
            spriteBatch.Draw(sheet, mapObject.Position, mapObject.SourceRect, Color.White);
        }

        #endregion
    }
}
