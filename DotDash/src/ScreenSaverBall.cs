/*
 * Animates one tinted ball for a screen saver on a 1280x720 area. The constructor rolls a random
 * scale, position, velocity, tint and direction. Each Update moves the ball by velocity times
 * elapsed seconds, then tests the screen edges. On an edge hit it flips that velocity component
 * and rolls a new tint. Draw renders the ball at its current position, tint and scale.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DotDash
{
    class ScreenSaverBall
    {
        #region DECLARATION...
        Vector2 m_position;
        Vector2 m_Velocity;
        /// <summary>
        /// Draw and the edge test both use this scale, so the ball's on-screen size matches the
        /// bounce limits.
        /// </summary>
        float m_Scale;
        Color m_Tint;

        Texture2D m_Texture;

        List<ScreenSaverBall> m_BallList = new List<ScreenSaverBall>();

        /// <summary>
        /// Move adds the velocity when this is 0 and subtracts it when it is 1. Any other value
        /// leaves the ball still.
        /// </summary>
        int direction;
        #endregion

        public ScreenSaverBall(Texture2D pTexture)
        {
            m_Texture = pTexture;
            m_Scale = UtilitiesClass.RandomBetween(0.4f, 1.0f);
            // The position is the sprite's top-left corner, because Draw uses a zero origin.
            m_position = new Vector2(UtilitiesClass.RandomBetween(m_Texture.Width / 2, 1280 - m_Texture.Width), UtilitiesClass.RandomBetween(m_Texture.Height / 2, 720 - m_Texture.Height));
            // Each component is in pixels per second, because Move multiplies it by elapsed
            // seconds.
            m_Velocity = new Vector2(UtilitiesClass.RandomBetween(10.0f, 80.0f), UtilitiesClass.RandomBetween(10.0f, 80.0f));
            #region RandomValues
            // Each channel is at least 0.1, so a ball is never drawn pure black.
            float r = UtilitiesClass.RandomBetween(0.1f, 1.0f);
            float g = UtilitiesClass.RandomBetween(0.1f, 1.0f);
            float b = UtilitiesClass.RandomBetween(0.1f, 1.0f);
            #endregion
            m_Tint = new Color(new Vector3(r, g, b));

            direction = UtilitiesClass.RandomBetween(0, 1);

            m_BallList.Add(this);
        }

        public void Update(GameTime pGameTime)
        {
            #region Timing Variable
            // Elapsed seconds make the speed independent of frame rate. At 60 fps, a velocity of
            // 60 moves about 1 pixel per frame.
            float elapsed = (float)pGameTime.ElapsedGameTime.TotalSeconds;
            #endregion
            Move(elapsed);
            CheckCollision();
        }

        public void Draw(SpriteBatch pSpriteBatch)
        {
            // The zero origin makes m_position the top-left corner. The scale shrinks the sprite
            // toward that corner, and the layer depth is fixed at 0.5.
            pSpriteBatch.Draw(m_Texture, m_position, null, m_Tint, 0, Vector2.Zero, m_Scale, SpriteEffects.None, 0.5f);
        }

        private void Move(float pElapsed)
        {
            #region MoveDirection
            if (direction == 0)
            {
                m_position += m_Velocity * pElapsed;
            }
            else if (direction == 1)
            {
                m_position -= m_Velocity * pElapsed;
            }
            #endregion
        }

        private void CheckCollision()
        {
            #region Bounds
            // The far limits subtract the scaled size. For example, a 64-pixel-wide texture at
            // scale 0.5 reverses once X reaches 1280 - 32 = 1248. Move either adds or subtracts
            // the velocity, so flipping its sign reverses the real motion in both directions.
            if (m_position.X <= 0.0f || m_position.X >= 1280 - (m_Texture.Width * m_Scale))
            {
                m_Velocity.X *= -1.0f;
                ChangeColour();
            }
            if (m_position.Y <= 0.0f || m_position.Y >= 720 - (m_Texture.Height * m_Scale))
            {
                m_Velocity.Y *= -1.0f;
                ChangeColour();
            }
            #endregion
        }

        /// <summary>
        /// Uses the same 0.1 to 1.0 channel range as the constructor, so every bounce yields a
        /// visibly different, non-black tint.
        /// </summary>
        private void ChangeColour()
        {
            #region RandomValues
            float r = UtilitiesClass.RandomBetween(0.1f, 1.0f);
            float g = UtilitiesClass.RandomBetween(0.1f, 1.0f);
            float b = UtilitiesClass.RandomBetween(0.1f, 1.0f);
            #endregion
            m_Tint = new Color(new Vector3(r, g, b));
        }
    }
}
