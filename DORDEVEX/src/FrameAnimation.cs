/*
 * Steps through one row of equally sized frames on a sprite sheet. The frames lie side by side,
 * left to right, starting at (x, y), and each one is shown for the frame length in seconds. Each
 * time the last frame gives way to the first again, PlayCount goes up by one; a Sprite that holds
 * a NextAnimation name switches to that animation as soon as PlayCount is above zero. Sprite also
 * sets CurrentFrame and PlayCount back to 0 whenever it makes this the current animation.
 */
using Microsoft.Xna.Framework;

namespace DORDEVEX
{
    public class FrameAnimation
    {
        #region Fields

        /// <summary>
        /// The first frame's area on the sprite sheet. The other frames follow it to the right.
        /// </summary>
        private Rectangle m_FirstFrame;
        private int m_FrameCount;
        private int m_CurrentFrame;
        private int m_PlayCount;
        private float m_FrameLength;
        /// <summary>
        /// Seconds the current frame has been shown.
        /// </summary>
        private float m_FrameTimer;
        private string m_NextAnimation;

        #endregion

        #region Properties

        /// <summary>
        /// The index of the frame being shown, from 0 to the number of frames minus 1.
        /// </summary>
        public int CurrentFrame
        {
            get { return m_CurrentFrame; }
            set
            {
                m_CurrentFrame = value;
                m_FrameTimer = 0;
            }
        }

        /// <summary>
        /// How many times the animation has gone from its last frame back to its first.
        /// </summary>
        public int PlayCount
        {
            get { return m_PlayCount; }
            set { m_PlayCount = value; }
        }

        /// <summary>
        /// The name of the animation to play once this one has played through, or null to loop.
        /// </summary>
        public string NextAnimation
        {
            get { return m_NextAnimation; }
        }

        /// <summary>
        /// The area of the sprite sheet holding the current frame.
        /// </summary>
        public Rectangle FrameRectangle
        {
            get
            {
                return new Rectangle(m_FirstFrame.X + m_CurrentFrame * m_FirstFrame.Width, m_FirstFrame.Y,
                                     m_FirstFrame.Width, m_FirstFrame.Height);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// An animation that loops for as long as it is the current one.
        /// </summary>
        public FrameAnimation(int pX, int pY, int pWidth, int pHeight, int pFrames, float pFrameLength)
            : this(pX, pY, pWidth, pHeight, pFrames, pFrameLength, null)
        {
        }

        /// <summary>
        /// An animation that hands over to pNextAnimation after playing through once.
        /// </summary>
        public FrameAnimation(int pX, int pY, int pWidth, int pHeight, int pFrames, float pFrameLength, string pNextAnimation)
        {
            m_FirstFrame = new Rectangle(pX, pY, pWidth, pHeight);
            m_FrameCount = pFrames;
            m_FrameLength = pFrameLength;
            m_NextAnimation = pNextAnimation;
            m_CurrentFrame = 0;
            m_PlayCount = 0;
            m_FrameTimer = 0;
        }

        #endregion

        #region Update

        /// <summary>
        /// Adds the frame's elapsed seconds and moves on one frame each time the frame length has
        /// passed, wrapping to the first frame (and counting a play) after the last.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            m_FrameTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

            while (m_FrameTimer >= m_FrameLength)
            {
                m_CurrentFrame++;

                if (m_CurrentFrame >= m_FrameCount)
                {
                    m_CurrentFrame = 0;
                    m_PlayCount++;
                }

                m_FrameTimer -= m_FrameLength;
            }
        }

        #endregion
    }
}
