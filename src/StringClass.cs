/*
 * Holds a score whose text form is rebuilt only when the value changes, plus a static helper that
 * draws a string centred horizontally across a given screen width.
 */
namespace AcidRain
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    class StringClass
    {
        int score;
        public int Score
        {
            get { return score; }
            set
            {
                if (value != score)
                {
                    score = value;
                    scoreString = score.ToString();
                }
            }
        }


        string scoreString;

        public static void DrawCentered(string myText, int ScreenWidth, int yPosition, Color drawColor, SpriteFont spriteFont, SpriteBatch spriteBatch)
        {
            Vector2 textSizeVector = spriteFont.MeasureString(myText);

            // Integer math: width 800 and text 101.6 wide give 400 - 50 = 350.
            int xPosition = ScreenWidth / 2 - (int)textSizeVector.X / 2;

            spriteBatch.DrawString(spriteFont, myText, new Vector2(xPosition, yPosition), drawColor);
        }
    }
}
