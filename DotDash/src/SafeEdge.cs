/*
 * Lets a player adjust the screen's safe area with a game pad. InitSafeEdge must run first,
 * storing the viewport as the default rectangle along with the four arrow textures. Update is then
 * called each frame to grow or shrink the working rectangle symmetrically, reposition the arrows
 * and publish the resulting edges in LEFT, RIGHT, TOP and BOTTOM. Other screens read those edges
 * through SAFE_EDGE_RECT, and Draw renders the arrows inside an already open sprite batch. All
 * state is static, so one adjustment is shared by the whole game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DotDash
{
    public static class SafeEdge
    {
        /// <summary>
        /// Limit in pixels on how far the rectangle's X or Y may move either way from the default.
        /// It bounds both growing and shrinking.
        /// </summary>
        const int MAX_MINUS_VALUE = 100;
        /// <summary>
        /// Speed in pixels per second, with each frame's step truncated to whole pixels. At a 1/60
        /// s step the edge moves 1 px (100/60 = 1.67), and at steps under 0.01 s it does not move
        /// at all.
        /// </summary>
        const int INCREMENT = 100;

        static GamePadState CurrentGamePadState;
        static GamePadState PreviousGamePadState;
        static KeyboardState CurrentKeyboardState;
        static KeyboardState PreviousKeyboardState;
     
        /// <summary>
        /// Working rectangle. X and Y are the left and top edges, while Width and Height act as the
        /// right and bottom coordinates, so they move opposite to X and Y and both sides expand or
        /// contract together.
        /// </summary>
        static Rectangle SafeEdgeRect = new Rectangle();
        static Rectangle DefaultSafeEdgeRect = new Rectangle();
        /// <summary>
        /// Published edges. They stay zero until the first Update, so before then SAFE_EDGE_RECT is
        /// an empty rectangle at the origin.
        /// </summary>
        public static int LEFT = 0;
        public static int RIGHT = 0;
        public static int TOP = 0;
        public static int BOTTOM = 0;
        /// <summary>
        /// Indexed left, right, top, bottom. The entries stay null until InitSafeEdge supplies the
        /// textures, and Update reads their sizes.
        /// </summary>
        static Texture2D[] SafeEdgeArrows = new Texture2D[4];
        static Vector2[] SafeEdgeBGPosition = new Vector2[4];
        public static int WIDTH = 1280;
        public static int Height = 720;
        public static Rectangle SAFE_EDGE_RECT
        {
            get
            {
                // Built from the published edges. For example, LEFT -2, RIGHT 1282, TOP 0 and
                // BOTTOM 720 give a 1284x720 rectangle at (-2, 0).
                return new Rectangle(LEFT, TOP, RIGHT - LEFT, BOTTOM - TOP);
            }
        }

        public static void Update(TimerSystem pTimerSystem, PlayerIndex pPlayerIndex)
        {
            float deltaTime = (float)pTimerSystem.TimeStep;
            CurrentKeyboardState = Keyboard.GetState();
            CurrentGamePadState = GamePad.GetState(pPlayerIndex);

            // Left takes priority over right when both are held. The bound is checked before
            // stepping, so X can pass DefaultSafeEdgeRect.X - 100 by up to one step: -99 with a 2
            // px step ends at -101.
            if (IsLeft(pPlayerIndex))
            {
                if (SafeEdgeRect.X > DefaultSafeEdgeRect.X - MAX_MINUS_VALUE)
                {
                    SafeEdgeRect.X -= (int)(INCREMENT * deltaTime);
                    SafeEdgeRect.Width += (int)(INCREMENT * deltaTime);
                }
            }
            else if (IsRight(pPlayerIndex))
            {
                if (SafeEdgeRect.X < DefaultSafeEdgeRect.X + MAX_MINUS_VALUE)
                {
                    SafeEdgeRect.X += (int)(INCREMENT * deltaTime);
                    SafeEdgeRect.Width -= (int)(INCREMENT * deltaTime);
                }
            }

            // IsDown reads d-pad up or a raised stick, moving Y up while growing Height, so the
            // area expands vertically. IsUp does the opposite and shrinks it.
            if (IsDown(pPlayerIndex))
            {
                if (SafeEdgeRect.Y > DefaultSafeEdgeRect.Y - MAX_MINUS_VALUE)
                {
                    SafeEdgeRect.Y -= (int)(INCREMENT * deltaTime);
                    SafeEdgeRect.Height += (int)(INCREMENT * deltaTime);
                }
            }
            else if (IsUp(pPlayerIndex))
            {
                if (SafeEdgeRect.Y < DefaultSafeEdgeRect.Y + MAX_MINUS_VALUE)
                {
                    SafeEdgeRect.Y += (int)(INCREMENT * deltaTime);
                    SafeEdgeRect.Height -= (int)(INCREMENT * deltaTime);
                }
            }

            PreviousGamePadState = CurrentGamePadState;
            PreviousKeyboardState = CurrentKeyboardState;

            // The arrows follow the working rectangle. The left and top arrows sit at X and Y, the
            // right and bottom ones are pulled in by their own size from Width and Height, and
            // each stays centred on the other axis of the default rectangle.
            SafeEdgeBGPosition[0] = new Vector2(SafeEdgeRect.X, DefaultSafeEdgeRect.Height / 2);
            SafeEdgeBGPosition[1] = new Vector2(SafeEdgeRect.Width - SafeEdgeArrows[1].Width, DefaultSafeEdgeRect.Height / 2);
            SafeEdgeBGPosition[2] = new Vector2(DefaultSafeEdgeRect.Width / 2, SafeEdgeRect.Y);
            SafeEdgeBGPosition[3] = new Vector2(DefaultSafeEdgeRect.Width / 2, SafeEdgeRect.Height - SafeEdgeArrows[3].Height);

            // Edges are read back from the arrow positions. RIGHT equals SafeEdgeRect.Width and
            // BOTTOM equals SafeEdgeRect.Height.
            LEFT = (int)(SafeEdgeBGPosition[0].X);
            RIGHT = (int)(SafeEdgeBGPosition[1].X + SafeEdgeArrows[1].Width);
            TOP = (int)(SafeEdgeBGPosition[2].Y);
            BOTTOM = (int)(SafeEdgeBGPosition[3].Y + SafeEdgeArrows[3].Height);
        }

        /// <summary>
        /// Draws the four arrows at their last computed positions. The caller must have begun the
        /// batch.
        /// </summary>
        public static void Draw(SpriteBatch pSpriteBatch)
        {
            for (int i = 0; i < 4; i++)
            {
                if (SafeEdgeArrows != null)
                {
                    pSpriteBatch.Draw(SafeEdgeArrows[i], SafeEdgeBGPosition[i], Color.White);
                }
            }
        }

        static void ResetSafeEdge()
        {
            SafeEdgeRect = DefaultSafeEdgeRect;
        }

        static bool IsLeft(PlayerIndex pPlayerIndex)
        {
            // The stick counts only once it passes 0.2 in a direction, so small movement near the
            // centre is ignored.
            if (CurrentGamePadState.DPad.Left == ButtonState.Pressed ||
                CurrentGamePadState.ThumbSticks.Left.X < -0.2)
            {
                return true;
            }
            return false;
        }

        static bool IsRight(PlayerIndex pPlayerIndex)
        {
            if (CurrentGamePadState.DPad.Right == ButtonState.Pressed ||
                CurrentGamePadState.ThumbSticks.Left.X > 0.2f)
            {
                return true;
            }
            return false;
        }
        static bool IsDown(PlayerIndex pPlayerIndex)
        {
            if (CurrentGamePadState.DPad.Up == ButtonState.Pressed ||
                CurrentGamePadState.ThumbSticks.Left.Y > 0.2f)
            {
                return true;
            }
            return false;
        }
        static bool IsUp( PlayerIndex pPlayerIndex)
        {
            if (CurrentGamePadState.DPad.Down == ButtonState.Pressed ||
                CurrentGamePadState.ThumbSticks.Left.Y < -0.2f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resets the working rectangle to the viewport and places the arrows on its edges. LEFT,
        /// RIGHT, TOP and BOTTOM keep their old values until the next Update.
        /// </summary>
        public static void InitSafeEdge(Viewport pViewPort, Texture2D[] pSafeEgdeArrows)
        {
            SafeEdgeArrows = pSafeEgdeArrows;
            DefaultSafeEdgeRect = new Rectangle(pViewPort.X, pViewPort.Y, pViewPort.Width, pViewPort.Height);
            SafeEdgeRect = DefaultSafeEdgeRect;

            WIDTH = pViewPort.Width;
            Height = pViewPort.Height;

            SafeEdgeBGPosition[0] = new Vector2(pViewPort.X, pViewPort.Height / 2);
            SafeEdgeBGPosition[1] = new Vector2(pViewPort.Width - SafeEdgeArrows[1].Width, pViewPort.Height / 2);
            SafeEdgeBGPosition[2] = new Vector2(pViewPort.Width / 2, pViewPort.Y);
            SafeEdgeBGPosition[3] = new Vector2(pViewPort.Width / 2, pViewPort.Height - SafeEdgeArrows[3].Height);
        }
    }
}
