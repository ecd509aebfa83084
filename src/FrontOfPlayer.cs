#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace AcidRain
{
    /// <summary>
    /// What stands in front of the player (draw order 10): the trees, the cabin, the other map
    /// objects and the cave's rocks, with the volcano smoke and the smoke particles. The rain, the
    /// volcano rocks and GameplayScreen's collision code read its rectangles.
    /// </summary>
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
        }

        /// <summary>
        /// One object drawn from a sheet; an empty SourceRect marks an unused slot.
        /// </summary>
        public struct MapObject
        {
            public Rectangle SourceRect;
            public Rectangle CollisionRect;
        }

        #endregion

        #region Fields

        public static Tree[] Trees;

        /// <summary>
        /// The cabin as the rain sees it.
        /// </summary>
        public static Rectangle cabinCollisionRect;
        /// <summary>
        /// The cabin door as the player reaches it (the GroupSave mission).
        /// </summary>
        public static Rectangle cabinPlayerCollisionRect;

        public MapObject[] frontObjects;
        public int numFrontObjects;
        public MapObject[] caveObjects;
        public int numCaveObjects;

        public GenericParticleClass burnTreeParticles;
        public GenericParticleClass volcanoSmoke;
        public GenericParticleClass smokeParticles;

        #endregion

        #region Initialization

        public FrontOfPlayer(Game game)
            : base(game)
        {
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            // Does nothing yet: issue 5 "The world".
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Draws nothing yet: issue 5 "The world".
            base.Draw(gameTime);
        }

        #endregion
    }
}
