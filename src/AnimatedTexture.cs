#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion
namespace AcidRain
{
    /// <summary>
    /// A sprite sheet played frame by frame: the animations of the player, the cinematics, the
    /// enemy nests and the treasure chest. Frames lie left to right and then row by row on the
    /// sheet, each frameWidth by frameHeight pixels. The animation plays from the first frame, wraps
    /// around after the last one and stands still while paused.
    /// </summary>
    public class AnimatedTexture
    {
        #region Fields

        int Framecount;
        Texture2D myTexture;
        /// <summary>
        /// Seconds each frame is shown; Load sets it from the frames per second, and callers
        /// change it to speed the animation up or slow it down.
        /// </summary>
        public float TimePerFrame;
        float TotalElapsed;
        bool Paused;

        /// <summary>
        /// The frame shown, 0 to Framecount - 1.
        /// </summary>
        int Frame;
        /// <summary>
        /// Frames left to play including the one shown: Framecount on the first frame, 1 on the
        /// last.
        /// </summary>
        public int FrameCountDown;

        /// <summary>
        /// The frame size in pixels.
        /// </summary>
        public int frameWidth;
        public int frameHeight;

        /// <summary>
        /// The point within a frame that is drawn at the screen position, and about which the
        /// frame rotates and scales.
        /// </summary>
        Vector2 Origin;
        /// <summary>
        /// Added to the rotation DrawFrame is given, so the sprite's owner can turn it.
        /// </summary>
        public float Rotation;
        /// <summary>
        /// The scale the sprite was made with. DrawFrame draws at the scale it is given; owners
        /// that grow and shrink the sprite keep their scale here.
        /// </summary>
        public float Scale;

        #endregion

        #region Initialization

        public AnimatedTexture(Vector2 origin, float rotation, float scale)
        {
            this.Origin = origin;
            this.Rotation = rotation;
            this.Scale = scale;
        }

        public void Load(ContentManager content, String asset, int frameCount,
                         int framesPerSec, int frameWidth, int frameHeight)
        {
            Framecount = frameCount;
            FrameCountDown = frameCount;
            myTexture = content.Load<Texture2D>(asset);
            // For example, 20 fps gives 0.05 s per frame. With 0 fps this is float infinity, so
            // frames never advance.
            TimePerFrame = 1f / framesPerSec;
            Frame = 0;
            TotalElapsed = 0;
            Paused = false;
            this.frameWidth = frameWidth;
            this.frameHeight = frameHeight;
        }

        #endregion

        #region Update and Draw

        public void UpdateFrame(float elapsed)
        {
            if (Paused)
                return;

            TotalElapsed += elapsed;

            // At most one frame advances per call. Subtracting rather than zeroing carries the
            // leftover time into the next frame.
            if (TotalElapsed > TimePerFrame)
            {
                Frame++;
                // wrap Frame Counter
                Frame %= Framecount;
                FrameCountDown = Framecount - Frame;

                TotalElapsed -= TimePerFrame;
            }
        }

        public void DrawFrame(SpriteBatch batch, Vector2 screenPos, Color color, float rotation,
                              float scale, SpriteEffects effects, float depth)
        {
            // As many frames fit in a row as the sheet is wide. A sheet narrower than one frame
            // (the small placeholder) counts as one column, and the rectangle then reaches past
            // the sheet, where the sampler repeats its edge: the frame shows as a plain box of
            // the frame's size.
            int columns = Math.Max(1, myTexture.Width / frameWidth);

            Rectangle sourceRectangle = new Rectangle(frameWidth * (Frame % columns),
                                                      frameHeight * (Frame / columns),
                                                      frameWidth, frameHeight);

            batch.Draw(myTexture, screenPos, sourceRectangle, color, Rotation + rotation,
                       Origin, scale, effects, depth);
        }

        #endregion

        #region Play Controls

        /// <summary>
        /// Back to the first frame; a paused animation stays paused.
        /// </summary>
        public void Reset()
        {
            Frame = 0;
            FrameCountDown = Framecount;
            TotalElapsed = 0f;
        }

        public void Play()
        {
            Paused = false;
        }

        /// <summary>
        /// Holds the frame shown until Play.
        /// </summary>
        public void Pause()
        {
            Paused = true;
        }

        #endregion
    }
}
