/*
 * Manages a power-up orb sprite that alternates between hidden and visible periods. Each Reset
 * hides the orb, moves it to a random point at least 200 units from every player and enemy, and
 * rolls a colour from the current game mode; only some rolls make it visible. Update advances the
 * sprite, lets Hide reset the orb when DelayTimer fires, and then has CheckDelay set the next
 * delay to 10 if the orb is visible or 3 if it is hidden. Every orb adds itself to a static list,
 * so InitOrbList must run before any Orb is built, or the Add call throws on a null list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace DotDash
{
    /// <summary>
    /// Powerup Orb
    /// </summary>
    class Orb : Sprite
    {
        #region Animations

        /// <summary>
        /// Animation keys registered in AddAnimations and compared in GetColour.
        /// </summary>
        private const string RED = "RED";
        private const string GREEN = "GREEN";
        private const string BLUE = "BLUE";
        private const string YELLOW = "YELLOW";
        private const string WHITE = "WHITE";
        private const string BLACK = "BLACK";

        /// <summary>
        /// Each colour is one 32×32 row of 30 frames on the orb texture, at 0.1 per frame.
        /// </summary>
        private const int FRAME_WIDTH = 32;
        private const int FRAME_HEIGHT = 32;
        private const int FRAMES = 30;
        private const float FRAME_LENGTH = 0.1f; 

        #endregion

        #region Constant fields

        /// <summary>
        /// Delays used by CheckDelay: MAX while the orb is visible, MIN while it is hidden.
        /// </summary>
        private const int MAX = 10;
        private const int MIN = 3;
        /// <summary>
        /// Rectangle that GetNewLocation picks random spawn points from.
        /// </summary>
        public const int LEFT = 142;
        public const int RIGHT = 1138;
        public const int TOP = -140;
        public const int BOTTOM = 855;

        #endregion

        #region Fields

        /// <summary>
        /// Shared by all orbs; filled by the constructor and replaced by InitOrbList.
        /// </summary>
        private static List<Orb> m_OrbList;
        private bool m_IsAvailable;
        private float m_AvailableTimeNow;

        private GameColour m_OrbColour;
        /// <summary>
        /// Rewritten on every Update by CheckDelay. Until the first CheckDelay it is 0, which is
        /// the value the first Hide call receives.
        /// </summary>
        private float AVAILABLE_DELAY;

        public static List<Orb> OrbList
        {
            get { return m_OrbList; }
        }

        public GameColour OrbColour
        {
            get { return m_OrbColour; }
        }

        public bool IsAvalaible
        {
            get{ return m_IsAvailable; }
        }

        #endregion

        #region Initialisation

        /// <summary>
        /// Animations must be added before Reset, because GetColour reads and sets CurrentAnimation
        /// by key. Reset also needs Player.PlayerList and Enemy.EnemyList to exist already.
        /// </summary>
        public Orb() : base(Textures.OrbTexture, Vector2.Zero)
        {
            AddAnimations();
            Reset();

            spriteLayer = 0.48f;

            m_OrbList.Add(this);
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Hide runs before CheckDelay, so each timer check uses the delay set in the previous
        /// Update.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            Hide(gameTime);
            CheckDelay();
        }

        /// <summary>
        /// While hidden, the orb is neither drawn nor advanced visibly, though Update still runs.
        /// </summary>
        public override void Draw(SpriteBatch pSpriteBatch)
        {
            if( m_IsAvailable )
            {
                base.Draw(pSpriteBatch);
            }           
        }

        #region Helper Methods

        /// <summary>
        /// Sheet rows from top to bottom are green, red, white, yellow, black and blue, each a
        /// multiple of FRAME_HEIGHT down.
        /// </summary>
        private void AddAnimations()
        {
            AddAnimation(GREEN, 0, 0, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH);
            AddAnimation(RED, 0, FRAME_HEIGHT, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH);
            AddAnimation(WHITE, 0, 2 * FRAME_HEIGHT, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH);
            AddAnimation(YELLOW, 0, 3 * FRAME_HEIGHT, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH);
            AddAnimation(BLACK, 0, 4 * FRAME_HEIGHT, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH);
            AddAnimation(BLUE, 0, 5 * FRAME_HEIGHT, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH);

            // Starting on WHITE means that a white roll in the first Reset fails the "!= WHITE"
            // check and leaves the orb hidden.
            CurrentAnimation = WHITE;
        }

        private void GetNewLocation()
        {
            bool isTooClose = true;

            // Keeps drawing new random points until one is at least 200 units from every player
            // and every enemy; there is no limit on attempts.
            while (isTooClose)
            {
                int x = UtilitiesClass.RandomBetween(LEFT, RIGHT);
                int y = UtilitiesClass.RandomBetween(TOP, BOTTOM);

                spritePosition = new Vector2(x, y);
                isTooClose = false;

                foreach (Player player in Player.PlayerList)
                {
                    if (Vector2.Distance(player.Position, spritePosition) < 200)
                    {
                        isTooClose = true;
                        break;
                    }
                }

                // A point already rejected by a player skips the enemy check and is redrawn at
                // once.
                if (isTooClose)
                {
                    continue;
                }

                foreach (Enemy enemy in Enemy.EnemyList)
                {
                    if (Vector2.Distance(enemy.Position, spritePosition) < 200)
                    {
                        isTooClose = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only the rolls listed in each mode make the orb visible; any other roll leaves it hidden
        /// until the next Reset. A roll that repeats the current animation also leaves it hidden,
        /// so the same colour never appears twice in a row. In any mode not handled here, the orb
        /// never becomes visible.
        /// </summary>
        private void GetColour()
        {
            int num = 0;

            // If 'Zone of colour' play type get orb mapped to local player colour.
            if (Globals.Mode == Globals.GameMode.MARATHON_HUNT)
            {
                // Rolls 1–4 give red, green, blue and yellow, and 5 leads to a second roll for
                // white or black.
                num = UtilitiesClass.RandomBetween(0, 15);
                // 'num' - determines frequency of appearance.
                switch (num)
                {
                    // Red - local player to score
                    case 1:
                        if (CurrentAnimation != RED)
                        {
                            CurrentAnimation = RED;
                            m_OrbColour = GameColour.RED;
                            m_IsAvailable = true;
                        }
                        break;

                    // Green - local player to score
                    case 2:
                        if (CurrentAnimation != GREEN)
                        {
                            CurrentAnimation = GREEN;
                            m_OrbColour = GameColour.GREEN;
                            m_IsAvailable = true;
                        }
                        break;

                    // Blue - local player to score
                    case 3:
                        if (CurrentAnimation != BLUE)
                        {
                            CurrentAnimation = BLUE;
                            m_OrbColour = GameColour.BLUE;
                            m_IsAvailable = true;
                        }
                        break;

                    // Yellow - local player to score
                    case 4:
                        if (CurrentAnimation != YELLOW)
                        {
                            CurrentAnimation = YELLOW;
                            m_OrbColour = GameColour.YELLOW;
                            m_IsAvailable = true;
                        }
                        break;

                    // Black/White orb - local player to score
                    case 5:
                        // In this second roll, 1 gives white and 3 gives black; every other value
                        // leaves the orb hidden.
                        int rand = UtilitiesClass.RandomBetween(0, 5);

                        switch (rand)
                        {
                            case 1:
                                if (CurrentAnimation != WHITE)
                                {
                                    CurrentAnimation = WHITE;
                                    m_OrbColour = GameColour.WHITE;
                                    m_IsAvailable = true;
                                }
                                break;

                            case 2:
                                // Do nothing.
                                break;

                            case 3:
                                if (CurrentAnimation != BLACK)
                                {
                                    CurrentAnimation = BLACK;
                                    m_OrbColour = GameColour.BLACK;
                                    m_IsAvailable = true;
                                }
                                break;
                        }

                        break;
                }
            }
            // If 'In Time' play type.
            else if (Globals.Mode == Globals.GameMode.IN_TIME)
            {
                // In this mode only white (roll 1) or black (roll 3) can appear.
                num = UtilitiesClass.RandomBetween(0, 6);

                switch (num)
                {
                    case 1:
                        if (CurrentAnimation != WHITE)
                        {
                            CurrentAnimation = WHITE;
                            m_OrbColour = GameColour.WHITE;
                            m_IsAvailable = true;
                        }
                        break;

                    case 2:
                        break;

                    case 3:
                        if (CurrentAnimation != BLACK)
                        {
                            CurrentAnimation = BLACK;
                            m_OrbColour = GameColour.BLACK;
                            m_IsAvailable = true;
                        }
                        break;
                }
            }
            else if (Globals.Mode == Globals.GameMode.ZONES)
            {
                // Same white/black mapping as IN_TIME, drawn from the wider range 0..10.
                num = UtilitiesClass.RandomBetween(0, 10);

                switch (num)
                {
                    case 1:
                        if (CurrentAnimation != WHITE)
                        {
                            CurrentAnimation = WHITE;
                            m_OrbColour = GameColour.WHITE;
                            m_IsAvailable = true;
                        }
                        break;

                    case 2:
                        break;

                    case 3:
                        if (CurrentAnimation != BLACK)
                        {
                            CurrentAnimation = BLACK;
                            m_OrbColour = GameColour.BLACK;
                            m_IsAvailable = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Chooses the length of the next period from whether the orb is showing.
        /// </summary>
        private void CheckDelay()
        {
            if (m_IsAvailable)
            {
                AVAILABLE_DELAY = MAX;
            }
            else
            {
                AVAILABLE_DELAY = MIN;
            }
        }

        /// <summary>
        /// When the timer fires the orb resets whether it was visible or hidden, so a visible orb
        /// disappears after its period ends.
        /// </summary>
        private void Hide(GameTime gameTime)
        {
            if (UtilitiesClass.DelayTimer(gameTime, ref m_AvailableTimeNow, AVAILABLE_DELAY, true))
            {
                Reset();
            }
        }
        #endregion

        #endregion

        #region Reset

        /// <summary>
        /// Replaces the list, so orbs created earlier are no longer in OrbList.
        /// </summary>
        public static void InitOrbList()
        {
            m_OrbList = new List<Orb>();
        }

        /// <summary>
        /// The orb is hidden first, so only GetColour can make it visible; it is also placed before
        /// the colour is rolled, so a visible orb already has its new position.
        /// </summary>
        public void Reset()
        {
            m_IsAvailable = false;
            GetNewLocation();
            GetColour();
        }

        #endregion
    }
}
