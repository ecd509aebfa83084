using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace AcidRain
{
    /// <summary>
    /// Holds the view offset, rotation and zoom used to build the world-to-screen matrix.
    /// </summary>
    public class Camera
    {
        public float scale { get; set; }
        public float rotation { get; set; }

        public Vector2 Origin { get; set; }
        public Vector2 Position = new Vector2(0f, 0f);
        public float MinWorldScale { get; set; }
        public float MaxWorldScale { get; set; }


        public Matrix Transform = Matrix.Identity;

        /// <summary>
        /// Set up the camera with initial values
        /// </summary>
        /// <param name="game">instance of game to set up multi-platform view properties</param>
        public Camera(Game game)
        {
            MinWorldScale = 0.5f;
            MaxWorldScale = 1.5f;
            scale = 1f;

            Origin = Vector2.Zero;
        }

        /// <summary>
        /// Set up the camera's transformation matrix
        /// </summary>
        /// <returns>Translation, rotation and scale matrix</returns>
        public Matrix TransformMatrix(GameTime gameTime)
        {
            //camera transform
            Transform = Matrix.CreateTranslation(new Vector3(-Position, 0.0f)) *
                                         Matrix.CreateRotationZ(rotation) *
                                         Matrix.CreateTranslation(Origin.X, Origin.Y, 0) *
                                         Matrix.CreateScale(new Vector3(scale, scale, 0));

            // Steps apply right to left on a point: shift by -Position, rotate about the new
            // origin, offset by Origin, then scale. Scale applies last, so one unit of Position
            // moves the view by scale pixels. Z scale is 0, which flattens depth.
            return Transform;
        }
    }
}
