/*
 * Floating score text that rises from a point, lingers, then expires, with every live entry held
 * in one shared static list. InitFloatScoreLIst must run before any constructor, because each new
 * instance adds itself to that list. Callers then Update and Draw the entries each frame and call
 * CleanUp to drop the dead ones. Each entry climbs 5 pixels per update until it has risen 20
 * times, then waits on UtilitiesClass.DelayTimer for DELAY before marking itself dead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace DotDash
{
    public class FloatScroreAfterDeath
    {
        #region Static Information
        private const int MAX_HEIGHT = 20;
        private const float DELAY = 1.0f;
        public static List<FloatScroreAfterDeath> m_FloatScoreLIst;
        #endregion
        #region Local Variable
        //Vector2
        protected Vector2 m_StartingPosition;
        protected Vector2 m_CurrentPosition;

        //Image
        protected string m_Score;

        //Status
        protected bool m_IsAlive;
        protected float m_Alphabit;
        protected float m_Scale;
        protected float m_Layer;
        protected float m_HeightCount;

        //Time
        protected float m_FloatTimeNow;


        #endregion

        public static List<FloatScroreAfterDeath> FloatScoreList
        {
            get
            {
                return m_FloatScoreLIst;
            }
        }

        #region Constructor
        public FloatScroreAfterDeath(Vector2 pStartPosition, string pScore, int pHeight)
        {
            //INIT refences

            m_StartingPosition = m_CurrentPosition = new Vector2(pStartPosition.X, pStartPosition.Y - pHeight / 2);
            m_Score = pScore;
            m_IsAlive = true;
            m_Scale = 0.9f;
            m_Layer = 0.8f;
            m_HeightCount = 0.0f;
            m_Alphabit = 1.0f;
            // The list is null until InitFloatScoreLIst assigns it, so constructing an entry
            // before then fails here.
            m_FloatScoreLIst.Add(this);
        }

        #endregion
        #region Update & Draw

        public void Update(GameTime pGameTime)
        {
            if (m_IsAlive)
            {
                FloatScoreAbove(pGameTime);
            }
        }

        public void Draw(SpriteBatch pSpriteBatch, SpriteFont pSpriteFont)
        {
            if (m_IsAlive)
            {
                // Half the scaled text size, subtracted from the position so the string is centred
                // on it.
                Vector2 stringWidth = pSpriteFont.MeasureString(this.m_Score) / 2 * m_Scale;
                Color color = Color.Gold;
                // Text containing Multiplier or Combo is drawn red; any other score is gold.
                if (m_Score.Contains("Multiplier") || m_Score.Contains("Combo"))
                    color = Color.Red;

                Vector2 pos = new Vector2((Int32)m_CurrentPosition.X, (Int32)m_CurrentPosition.Y);
                // A black copy is drawn, then the coloured copy one pixel right and down, giving a
                // shadow; both use m_Alphabit for alpha.
                pSpriteBatch.DrawString(pSpriteFont, m_Score, pos - stringWidth, 
                    new Color(new Vector4(Color.Black.ToVector3(), m_Alphabit)), 0,
                    Vector2.Zero, m_Scale, SpriteEffects.None, m_Layer - 0.1f);
                pSpriteBatch.DrawString(pSpriteFont, m_Score, pos - stringWidth + Vector2.One, 
                    new Color(new Vector4(color.ToVector3(), m_Alphabit)), 0,
                    Vector2.Zero, m_Scale, SpriteEffects.None, m_Layer - 0.05f);

            }

        }

        //begin Float Score (Rising) after death
        public void FloatScoreAbove(GameTime pGameTime)
        {

            if (m_IsAlive)
            {
                // 20 steps of 5 pixels move the text 100 pixels up before the delay begins.
                if (m_HeightCount < MAX_HEIGHT)
                {
                    m_CurrentPosition.Y -= 5;
                    ++m_HeightCount;
                }

                else
                {
                    // m_FloatTimeNow is passed by reference so the timer can accumulate across
                    // frames.
                    if (UtilitiesClass.DelayTimer(pGameTime, ref m_FloatTimeNow, DELAY, true))
                    {
                        //Every Parts is done
                        m_IsAlive = false;
                        m_HeightCount = 0.0f;
                    }
                }
            }

        }


        #endregion
        #region Initialize & CleanUp
        public static void InitFloatScoreLIst()
        {
            m_FloatScoreLIst = new List<FloatScroreAfterDeath>();
        }

        public static void CleanUp()
        {
            // Walks backward so that removing an entry does not shift the indexes still to be
            // visited.
            for (int i = m_FloatScoreLIst.Count - 1; i >= 0; --i)
            {
                if (!m_FloatScoreLIst[i].m_IsAlive)
                {
                    m_FloatScoreLIst.Remove(m_FloatScoreLIst[i]);
                }
            }

        }

        #endregion
    }
}
