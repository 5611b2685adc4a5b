/*
 * Drifts one rotating star sprite toward the middle of its bounds and moves it to the far side
 * once it leaves them. The constructor sets scale, direction and speed once. Each Update wraps,
 * moves and spins the star. Either Draw renders it centred on its position, optionally shifted by
 * a caller-supplied vector.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace DotDash
{
    class BackgroundEffect
    {
        /// <summary>
        /// Direction comes from the starting position and is set only here, so the star's heading
        /// never changes.
        /// </summary>
        public BackgroundEffect(Texture2D texture, Vector2 position, Rectangle bounds, Rectangle source)
        {
            m_Texture = texture;
            m_Position = position;
            m_Bounds = bounds;
            m_Rotation = 0;
            GetScale();
            m_Direction = GetDirection();
            GetSpeed();
            m_Colour = Color.White;
            m_Source = source;
        }

        public void Update(GameTime gameTime)
        {
            WrapAround();
            MoveStar((float)gameTime.ElapsedGameTime.TotalSeconds);
            // Spins a fixed 0.2 degrees per call, whatever the elapsed time.
            m_Rotation += MathHelper.ToRadians(.2f);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(m_Texture, m_Position, m_Source, m_Colour, m_Rotation, new Vector2(m_Source.Width * .5f, m_Source.Height * .5f), m_Scale, SpriteEffects.None, .12f);
        }


        public void Draw(SpriteBatch spriteBatch, Vector2 position)
        {
            spriteBatch.Draw(m_Texture, m_Position + position, m_Source, m_Colour, m_Rotation, new Vector2(m_Source.Width * .5f, m_Source.Height * .5f), m_Scale, SpriteEffects.None, .12f);
        }

        /// <summary>
        /// Each axis points toward the centre of the bounds, or is 0 when exactly on it. For
        /// example, bounds of 1280×720 and a position of (100, 600) give X = 1 (100 &lt; 640) and Y
        /// = −1 (600 &gt; 360), so the star heads up and to the right.
        /// </summary>
        Vector2 GetDirection()
        {
            Vector2 direction = Vector2.Zero;
            if (m_Position.X > m_Bounds.Width / 2)
            {
                direction.X = -1;
            }
            else if(m_Position.X < m_Bounds.Width / 2)
            {
                direction.X = 1;
            }
            else if(m_Position.X == m_Bounds.Width / 2)
            {
                direction.X = 0;
            }

            if (m_Position.Y < m_Bounds.Height / 2)
            {
                direction.Y = 1;
            }
            else if(m_Position.Y > m_Bounds.Height / 2)
            {
                direction.Y = -1;
            }
            else if(m_Position.Y == m_Bounds.Height / 2)
            {
                direction.Y = 0;
            }

            return direction;
        }

        void GetScale()
        {
            Random rand = UtilitiesClass.random;
            // The scale falls in the range [0.5, 1.5).
            m_Scale = (float)rand.NextDouble() + MINSCALE;
        }

        void GetSpeed()
        {
            Random rand = UtilitiesClass.random;
            // The speed is a whole number from 1 to 9 because Next excludes its upper bound. It is
            // in pixels per second, since MoveStar multiplies it by elapsed seconds.
            m_Speed = rand.Next(1, 10);
        }

        /// <summary>
        /// A position beyond the bounds is moved to the opposite side. The margin, on each side, is
        /// one texture horizontally and two textures vertically. This runs before the move, so a
        /// star can be drawn one frame past the edge.
        /// </summary>
        void WrapAround()
        {
            if (m_Position.X < (m_Bounds.X - m_Texture.Width))
            {
                m_Position.X = m_Bounds.Width + m_Texture.Width;
            }
            else if (m_Position.X > m_Bounds.Width + m_Texture.Width)
            {
                m_Position.X = m_Bounds.X - m_Texture.Width;
            }

            if (m_Position.Y < (m_Bounds.Y - m_Texture.Height * 2))
            {
                m_Position.Y = m_Bounds.Height + m_Texture.Height * 2;
            }
            else if (m_Position.Y > m_Bounds.Height + m_Texture.Height * 2)
            {
                m_Position.Y = m_Bounds.Y - m_Texture.Height * 2;
            }
        }

        void MoveStar(float elapsed)
        {
            m_Position += (m_Direction * m_Speed * elapsed);
        }

        float m_Rotation;
        Texture2D m_Texture;
        Vector2 m_Position;
        float m_Scale;
        Vector2 m_Direction;
        Rectangle m_Bounds;
        float m_Speed;
        Color m_Colour;
        Rectangle m_Source;

        float MINSCALE = .5f;
    }
}
