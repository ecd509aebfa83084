/*
 * Plays a sprite-sheet animation by stepping a column index along one row of a texture on a timer.
 * Load must run first, since it sets the texture, frame count, frame size and seconds per frame
 * that UpdateFrame and DrawFrame read. DrawFrame cuts the current column's rectangle out of the
 * sheet.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion
namespace AcidRain
{
    public class AcidRainDropAnime
    {
        public int Framecount;
        public Texture2D myTexture;
        public float TimePerFrame;
        float TotalElapsed;
        public int NumberOfAnimes;

        int frameX;
        int frameY;
        public int frameWidth;
        public int frameHeight;
        public float Yspeed;
        public int FrameCountDown;
        public Vector2 Position;

        public AcidRainDropAnime()
        {
            Position = Vector2.Zero;

            NumberOfAnimes = 0;
        }


        //----------------------------------------------------------------------


        public void Load(ContentManager content, String asset, int frameCount,
                         int framesPerSec, int frameWidth, int frameHeight)
        {
            Framecount = frameCount;
            FrameCountDown = frameCount;
            myTexture = content.Load<Texture2D>(asset);
            TimePerFrame = 1f / framesPerSec;
            frameX = 0;
            TotalElapsed = 0;
            this.frameWidth = frameWidth;
            this.frameHeight = frameHeight;
        }

        /// <summary>
        /// Elapsed time builds up until it passes TimePerFrame; at most one frame advances per
        /// call, and any surplus stays in TotalElapsed for later calls.
        /// </summary>
        public void UpdateFrame(float elapsed)
        {
            TotalElapsed += elapsed;

            if (TotalElapsed > TimePerFrame)
            {

                // Framecount must be nonzero for the modulo below; with 4 frames the index runs 0,
                // 1, 2, 3, 0.
                frameX++;
                // wrap Frame Counter
                frameX %= Framecount;

                // Subtracting rather than zeroing keeps the leftover time, so frame timing does
                // not drift.
                TotalElapsed -= TimePerFrame;
            }

        }

        public void DrawFrame(SpriteBatch batch, Vector2 screenPos)
        {
            DrawFrame(batch, frameX, screenPos);
        }

        public void DrawFrame(SpriteBatch batch, int frame, Vector2 screenPos)
        {

            // The source x is the column times the frame width: with 64-pixel frames, column 3
            // starts at x = 192.
            Rectangle sourceRectangle =
                          new Rectangle(frameWidth * frameX, frameHeight * frameY,
                                       frameWidth, frameHeight);


            batch.Draw(myTexture, screenPos, sourceRectangle, Color.White);


        }
    }
}
