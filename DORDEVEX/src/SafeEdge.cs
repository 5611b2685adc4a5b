/*
 * Lets a player shrink or widen a rectangle that starts as the viewport, one edge per axis at a
 * time, with the gamepad's D-pad or left stick, and keeps four arrow textures placed around it.
 * All state is static and shared by every caller. InitSafeEdge has to run before Update or Draw,
 * because it stores the arrows and the default rectangle, and Update reads the arrow sizes each
 * frame. The moved rectangle is read back through SAFE_EDGE_RECT.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DORDEVEX
{
	public static class SafeEdge
	{
		static Rectangle SafeEdgeRect;
		static Rectangle DefaultSafeEdgeRect;
		static Texture2D[] SafeEdgeArrows;
		static Vector2[] SafeEdgeBGPosition;
		/// <summary>
		/// Farthest distance, in pixels, that X or Y may move from its default in either direction.
		/// It is checked before each step, so the last step can overshoot it a little.
		/// </summary>
		const int MAX_MINUS_VALUE = 100;
		/// <summary>
		/// Pixels per second. The step is truncated to whole pixels: at 1/60 s a frame it is
		/// (int)1.67 = 1, and any frame shorter than 0.01 s moves nothing.
		/// </summary>
		const int INCREMENT = 100;

		
		/// <summary>
		/// The arrays are sized by SIDE.COUNT, but the arrow entries stay null until InitSafeEdge
		/// replaces the array.
		/// </summary>
		static SafeEdge()
		{
			SafeEdgeRect = new Rectangle();
			DefaultSafeEdgeRect = new Rectangle();
			SafeEdgeArrows = new Texture2D[(int)SIDE.COUNT];
			SafeEdgeBGPosition = new Vector2[(int)SIDE.COUNT];
		}

		static GamePadState CurrentGamePadState;
		static GamePadState PreviousGamePadState;
		static KeyboardState CurrentKeyboardState;
		static KeyboardState PreviousKeyboardState;

		static public Rectangle SAFE_EDGE_RECT
		{
			get
			{
				return SafeEdgeRect;
			}
		}

		static public void Update( GameTime pGameTime, PlayerIndex pPlayerIndex )
		{
			float Time = (float)pGameTime.ElapsedGameTime.TotalSeconds;

			CurrentKeyboardState = Keyboard.GetState();
			CurrentGamePadState = GamePad.GetState(pPlayerIndex);

			// Left moves X left and widens by the same amount, so the right edge X + Width stays
			// put; right does the opposite. If both are held, left wins.
			if( IsLeft( pPlayerIndex ) == true )
			{
				if( SafeEdgeRect.X > (DefaultSafeEdgeRect.X - MAX_MINUS_VALUE) )
				{
					SafeEdgeRect.X -= (int)(INCREMENT * Time);
					SafeEdgeRect.Width += (int)(INCREMENT * Time);
				}
			}
			else if( IsRight( pPlayerIndex ) == true )
			{
				if( SafeEdgeRect.X < (DefaultSafeEdgeRect.X + MAX_MINUS_VALUE) )
				{
					SafeEdgeRect.X += (int)(INCREMENT * Time);
					SafeEdgeRect.Width -= (int)(INCREMENT * Time);
				}
			}

			
			// IsDown is true for D-pad up or the stick pushed up. It moves Y up and grows Height,
			// so the bottom edge Y + Height stays fixed; IsUp reverses that.
			if( IsDown( pPlayerIndex ) == true )
			{
				if( SafeEdgeRect.Y > (DefaultSafeEdgeRect.Y - MAX_MINUS_VALUE) )
				{
					SafeEdgeRect.Y -= (int)(INCREMENT * Time);
					SafeEdgeRect.Height += (int)(INCREMENT * Time);
				}
			}
			else if( IsUp( pPlayerIndex ) == true )
			{
				if( SafeEdgeRect.Y < (DefaultSafeEdgeRect.Y + MAX_MINUS_VALUE) )
				{
					SafeEdgeRect.Y += (int)(INCREMENT * Time);
					SafeEdgeRect.Height -= (int)(INCREMENT * Time);
				}
			}

			PreviousGamePadState = CurrentGamePadState;
			PreviousKeyboardState = CurrentKeyboardState;

			// Arrow positions follow the moved rectangle, while the other coordinate stays at half
			// the default size, so each arrow slides along one axis only.
			SafeEdgeBGPosition[(int)SIDE.LEFT] = new Vector2(SafeEdgeRect.X, DefaultSafeEdgeRect.Height / 2);
			SafeEdgeBGPosition[(int)SIDE.RIGHT] = new Vector2(SafeEdgeRect.Width - SafeEdgeArrows[(int)SIDE.RIGHT].Width, DefaultSafeEdgeRect.Height / 2);
			SafeEdgeBGPosition[(int)SIDE.TOP] = new Vector2(DefaultSafeEdgeRect.Width / 2, SafeEdgeRect.Y);
			SafeEdgeBGPosition[(int)SIDE.BOTTOM] = new Vector2(DefaultSafeEdgeRect.Width / 2, SafeEdgeRect.Height - SafeEdgeArrows[(int)SIDE.BOTTOM].Height);
		}

		static public void Draw( SpriteBatch pSpriteBatch )
		{
			for (int Index = 0; Index < (int)SIDE.COUNT; ++Index)
			{
				if (SafeEdgeArrows != null)
					pSpriteBatch.Draw(SafeEdgeArrows[Index], SafeEdgeBGPosition[Index], Color.White);
			}
		}

		static void ResetSafeEdge()
		{
			SafeEdgeRect = DefaultSafeEdgeRect;
		}

		static bool IsLeft(PlayerIndex pPlayerIndex)
		{
			if ((CurrentGamePadState.DPad.Left == ButtonState.Pressed) || (CurrentGamePadState.ThumbSticks.Left.X < -0.2))
				return true;

			return false;
		}

		static bool IsRight(PlayerIndex pPlayerIndex)
		{
			if ((CurrentGamePadState.DPad.Right == ButtonState.Pressed) || (CurrentGamePadState.ThumbSticks.Left.X > 0.2f))
				return true;

			return false;
		}

		static bool IsDown(PlayerIndex pPlayerIndex)
		{
			if ((CurrentGamePadState.DPad.Up == ButtonState.Pressed) || (CurrentGamePadState.ThumbSticks.Left.Y > 0.2f))
				return true;

			return false;
		}

		static bool IsUp(PlayerIndex pPlayerIndex)
		{
			if ((CurrentGamePadState.DPad.Down == ButtonState.Pressed) || (CurrentGamePadState.ThumbSticks.Left.Y < -0.2f))
				return true;

			return false;
		}

		/// <summary>
		/// COUNT is not a side; it sizes the arrays and bounds the loop in Draw.
		/// </summary>
		public enum SIDE
		{
			LEFT,
			RIGHT,
			TOP,
			BOTTOM,

			COUNT
		}

		/// <summary>
		/// Records the viewport as both the default and the current rectangle. pSafeEgdeArrows is
		/// indexed by SIDE, and its RIGHT and BOTTOM entries must be textures, since their width
		/// and height are read here.
		/// </summary>
		static public void InitSafeEdge( Viewport pViewPort, Texture2D[] pSafeEgdeArrows )
		{
			SafeEdgeArrows = pSafeEgdeArrows;

			DefaultSafeEdgeRect = new Rectangle(pViewPort.X, pViewPort.Y, pViewPort.Width, pViewPort.Height);
			SafeEdgeRect = DefaultSafeEdgeRect;

			SafeEdgeBGPosition[(int)SIDE.LEFT] = new Vector2(pViewPort.X, pViewPort.Height / 2);
			SafeEdgeBGPosition[(int)SIDE.RIGHT] = new Vector2(pViewPort.Width - SafeEdgeArrows[(int)SIDE.RIGHT].Width, pViewPort.Height / 2);
			SafeEdgeBGPosition[(int)SIDE.TOP] = new Vector2(pViewPort.Width / 2, pViewPort.Y);
			SafeEdgeBGPosition[(int)SIDE.BOTTOM] = new Vector2(pViewPort.Width / 2, pViewPort.Height - SafeEdgeArrows[(int)SIDE.BOTTOM].Height);
		}
	}
}
