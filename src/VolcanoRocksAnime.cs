#region Using Statements
using Microsoft.Xna.Framework;
#endregion
namespace AcidRain
{
    /// <summary>
    /// One rock the volcano throws: an animated sheet (Load, UpdateFrame and DrawFrame from
    /// AnimatedTexture) with its flight and its shadow, which VolcanoRocks moves every frame.
    /// Rotation turns the drawn rock; Scale is its drawn size, growing while it rises and shrinking
    /// while it falls, and it lands when Scale reaches minScaleHeight.
    /// </summary>
    public class VolcanoRocksAnime : AnimatedTexture
    {
        #region Fields

        /// <summary>
        /// Where the rock is, in world coordinates.
        /// </summary>
        public Vector2 Position;
        /// <summary>
        /// Where its shadow is drawn: Position moved by shadowAlterX and shadowAlterY.
        /// </summary>
        public Vector2 ShadowPos;
        /// <summary>
        /// The movement per frame: the launch direction times Power, pulled down a little every
        /// frame.
        /// </summary>
        public Vector2 Direction;
        /// <summary>
        /// The launch angle in radians from straight up.
        /// </summary>
        public float Angle;
        /// <summary>
        /// The launch speed in pixels per frame.
        /// </summary>
        public float Power;

        public float ShadowScale;
        /// <summary>
        /// How much Scale and ShadowScale change per frame.
        /// </summary>
        public float stepScale;
        public float shadowStepScale;
        /// <summary>
        /// How far the shadow lies right of and below the rock.
        /// </summary>
        public float shadowAlterX;
        public float shadowAlterY;
        /// <summary>
        /// The Scale at which the falling rock hits the ground.
        /// </summary>
        public float minScaleHeight;

        #endregion

        #region Initialization

        public VolcanoRocksAnime(Vector2 origin, float rotation, float scale)
            : base(origin, rotation, scale)
        {
            Position = Vector2.Zero;
            ShadowPos = Vector2.Zero;
            Direction = Vector2.Zero;
        }

        #endregion
    }
}
