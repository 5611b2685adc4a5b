/*
 * Game component that runs timed vibrations on the four game pads. AddRumble starts a pad's motors
 * at once and records how long they should run; Update counts that time down with the frame's
 * elapsed time and stops the motors when it runs out. A pad has one vibration at a time, so a
 * newer AddRumble on the same pad replaces the older one, strength and duration alike.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace DotDash
{
    public class Rumble : GameComponent
    {
        #region Fields

        private const int MAX_PADS = 4;

        /// <summary>
        /// Seconds of vibration left on each pad, indexed by PlayerIndex.
        /// </summary>
        private float[] m_TimeLeft = new float[MAX_PADS];

        /// <summary>
        /// True for each pad whose motors this component has started and not yet stopped.
        /// </summary>
        private bool[] m_IsRumbling = new bool[MAX_PADS];

        #endregion

        #region Constructor

        public Rumble(Game game)
            : base(game)
        {
        }

        #endregion

        #region Update

        /// <summary>
        /// Counts down each running vibration and stops a pad's motors when its time is up.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            for (int i = 0; i < MAX_PADS; i++)
            {
                if (m_IsRumbling[i])
                {
                    m_TimeLeft[i] -= elapsed;

                    if (m_TimeLeft[i] <= 0)
                    {
                        m_TimeLeft[i] = 0;
                        m_IsRumbling[i] = false;
                        GamePad.SetVibration((PlayerIndex)i, 0, 0);
                    }
                }
            }

            base.Update(gameTime);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets pPlayerIndex's pad vibrating, pLeft and pRight being the low and high frequency
        /// motor strengths from 0 to 1, for pSeconds seconds. Replaces any vibration still running
        /// on that pad.
        /// </summary>
        public void AddRumble(PlayerIndex pPlayerIndex, float pLeft, float pRight, float pSeconds)
        {
            int pad = (int)pPlayerIndex;

            m_TimeLeft[pad] = pSeconds;
            m_IsRumbling[pad] = true;
            GamePad.SetVibration(pPlayerIndex, pLeft, pRight);
        }

        #endregion
    }
}
