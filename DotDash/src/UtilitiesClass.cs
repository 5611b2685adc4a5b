/*
 * Small helpers shared by the whole game: one Random for every random roll, random numbers
 * within a range, a countdown timer driven by the frame's elapsed time, and clamping of a value
 * or a position to limits.
 */
using System;
using Microsoft.Xna.Framework;

namespace DotDash
{
    public static class UtilitiesClass
    {
        #region Fields

        /// <summary>
        /// The game's one random number generator, shared so that rolls made in the same frame
        /// do not repeat each other.
        /// </summary>
        public static Random random = new Random();

        #endregion

        #region Random

        /// <summary>
        /// A whole number from min to max, both ends included.
        /// </summary>
        public static int RandomBetween(int min, int max)
        {
            return random.Next(min, max + 1);
        }

        /// <summary>
        /// A number from min up to max.
        /// </summary>
        public static float RandomBetween(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }

        #endregion

        #region Timer

        /// <summary>
        /// Adds the frame's elapsed seconds to timeNow and returns true once timeNow has reached
        /// delay. With reset true, timeNow then starts again from 0; with reset false it keeps
        /// growing, so every later call returns true as well.
        /// </summary>
        public static bool DelayTimer(GameTime gameTime, ref float timeNow, float delay, bool reset)
        {
            timeNow += (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (timeNow >= delay)
            {
                if (reset)
                {
                    timeNow = 0;
                }
                return true;
            }
            return false;
        }

        #endregion

        #region Bound

        /// <summary>
        /// value held within min and max.
        /// </summary>
        public static float Bound(float value, float min, float max)
        {
            return MathHelper.Clamp(value, min, max);
        }

        /// <summary>
        /// position with X held within minX and maxX, and Y within minY and maxY.
        /// </summary>
        public static Vector2 Bound(Vector2 position, float minX, float maxX, float minY, float maxY)
        {
            return new Vector2(Bound(position.X, minX, maxX), Bound(position.Y, minY, maxY));
        }

        #endregion
    }
}
