/*
 * Reads the keyboard and all four gamepads once per frame and keeps the previous frame's readings,
 * so queries can tell a new press from a held one. Update must run once per frame before any
 * query. It moves the new readings into the old slots, reads the current state, then sends the
 * vibration gathered since the last Update and clears it. Overloads without a player index use
 * MainPlayer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace AcidRain
{
    public class InputGameState
    {
        public static readonly PlayerIndex[] PlayerIndices = new PlayerIndex[]
        {
            PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four
        };

        /// <summary>
        /// The constructor is private, so this is the only instance.
        /// </summary>
        public static InputGameState Global = new InputGameState();

        public static PlayerIndex MainPlayer = PlayerIndex.One;

        /// <summary>
        /// Indexed by (int)PlayerIndex, so slots 0 to 3 are used.
        /// </summary>
        private GamePadState[] oldGamePads = new GamePadState[InputState.MaxInputs];
        private GamePadState[] newGamePads = new GamePadState[InputState.MaxInputs];
        private KeyboardState oldKeyboard;
        private KeyboardState newKeyboard;
        private float[] leftVibration = new float[InputState.MaxInputs];
        private float[] rightVibration = new float[InputState.MaxInputs];

        private InputGameState()
        {
        }

        public void Update(float dt)
        {
            oldKeyboard = newKeyboard;
            newKeyboard = Keyboard.GetState();

            foreach (PlayerIndex p in PlayerIndices)
            {
                oldGamePads[(int)p] = newGamePads[(int)p];
                newGamePads[(int)p] = GamePad.GetState(p);

                // Vibration is sent and then cleared, so a force lasts one frame unless AddForce
                // is called again every frame. Calls within a frame add up, e.g. 0.3 + 0.4 gives
                // 0.7.
                GamePad.SetVibration(p, leftVibration[(int)p], rightVibration[(int)p]);
                leftVibration[(int)p] = 0;
                rightVibration[(int)p] = 0;
            }
        }

        public void AddForce(float left, float right)
        {
            AddForce(MainPlayer, left, right);
        }
        public void AddForce(PlayerIndex p, float left, float right)
        {
            leftVibration[(int)p] += left;
            rightVibration[(int)p] += right;
        }

        public bool IsButtonHit(Buttons b)
        {
            return IsButtonHit(MainPlayer, b);
        }
        public bool IsButtonDown(Buttons b)
        {
            return IsButtonDown(MainPlayer, b);
        }

        /// <summary>
        /// True only on the frame the button changes from up to down; holding it returns false from
        /// the next Update on.
        /// </summary>
        public bool IsButtonHit(PlayerIndex p, Buttons b)
        {
            return oldGamePads[(int)p].IsButtonUp(b) &&
                newGamePads[(int)p].IsButtonDown(b);
        }
        public bool IsButtonDown(PlayerIndex p, Buttons b)
        {
            return newGamePads[(int)p].IsButtonDown(b);
        }

        public float LeftX() { return LeftX(MainPlayer); }
        public float LeftX(PlayerIndex p) { return newGamePads[(int)p].ThumbSticks.Left.X; }

        public float LeftY() { return LeftY(MainPlayer); }
        public float LeftY(PlayerIndex p) { return newGamePads[(int)p].ThumbSticks.Left.Y; }

        public float RightX() { return RightX(MainPlayer); }
        public float RightX(PlayerIndex p) { return newGamePads[(int)p].ThumbSticks.Right.X; }

        public float RightY() { return RightY(MainPlayer); }
        public float RightY(PlayerIndex p) { return newGamePads[(int)p].ThumbSticks.Right.Y; }

        public bool IsKeyHit(Keys keys)
        {
            return oldKeyboard.IsKeyUp(keys) && newKeyboard.IsKeyDown(keys);
        }
        public bool IsKeyDown(Keys keys)
        {
            return newKeyboard.IsKeyDown(keys);
        }

        /// <summary>
        /// Checks whether the main player's left stick crossed each threshold this frame; a zero
        /// threshold counts as already met. With dx 0.5 and dy 0, old X 0.3 and new X 0.6 give
        /// true, but a stick that stays at 0.6 gives false on the next frame. A negative threshold
        /// needs the stick to drop below it.
        /// </summary>
        public bool IsLeftStickHit(float dx, float dy)
        {
            bool hitX = dx == 0;
            bool hitY = dy == 0;

            if (dx > 0)
            {
                if (newGamePads[(int)MainPlayer].ThumbSticks.Left.X > dx
                    && oldGamePads[(int)MainPlayer].ThumbSticks.Left.X <= dx)
                    hitX = true;
            }
            else if (dx < 0)
            {
                if (newGamePads[(int)MainPlayer].ThumbSticks.Left.X < dx
                    && oldGamePads[(int)MainPlayer].ThumbSticks.Left.X >= dx)
                    hitX = true;
            }

            if (dy > 0)
            {
                if (newGamePads[(int)MainPlayer].ThumbSticks.Left.Y > dy
                    && oldGamePads[(int)MainPlayer].ThumbSticks.Left.Y <= dy)
                    hitY = true;
            }
            else if (dy < 0)
            {
                if (newGamePads[(int)MainPlayer].ThumbSticks.Left.Y < dy
                    && oldGamePads[(int)MainPlayer].ThumbSticks.Left.Y >= dy)
                    hitY = true;
            }

            // Both axes must pass, so two nonzero thresholds need both crossings in the same
            // frame.
            return hitX && hitY;
        }
    }
}
