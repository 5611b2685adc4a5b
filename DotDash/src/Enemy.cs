/*
 * Defines the coloured cube enemies that fly across the play area from off-screen. InitEnemies
 * must run first: it creates the shared list that each new Enemy adds itself to, and it sets the
 * shared speed window and target count. Each enemy picks a random size, side, position, speed and
 * colour on Reset and moves straight in one direction every Update. Once it passes the outer
 * bounds it calls Reset on itself, so instances are recycled rather than removed. IncreaseSpeed
 * and IncreaseMaxEnemy raise the shared difficulty values over time.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DotDash
{
    /// <summary>
    /// Dot Dash Enemy Class
    /// </summary>
    public class Enemy : Sprite
    {
        #region Class Variables
        #region Constants
        /// <summary>
        /// Width of the speed window: enemies draw a speed between the minimum and the minimum plus
        /// 50.
        /// </summary>
        private const int MARGIN = 50;
        public const int MAX_ENEMY = 60;
        /// <summary>
        /// Target count that InitEnemies restores; IncreaseMaxEnemy raises it toward MAX_ENEMY.
        /// </summary>
        public const int START_ENEMY = 15;
        #endregion

        #region Enumeration
        #region Animation Constants
        private const string RED = "RED";
        private const string GREEN = "GREEN";
        private const string BLUE = "BLUE";
        private const string YELLOW = "YELLOW";
        #endregion

        #region Frame
        /// <summary>
        /// Each animation row on the cube texture holds 8 frames of 64x64 pixels at 0.05 seconds
        /// each, so one loop lasts 0.4 seconds.
        /// </summary>
        private const int FRAME_WIDTH = 64;
        private const int FRAME_HEIGHT = 64;
        private const int FRAMES = 8;
        private const float FRAME_LENGTH = 0.05f;
        #endregion

        #region Direction Enumeration
        /// <summary>
        /// Enemy direction enumeration
        /// </summary>
        public enum EnemyDirection
        {
            LEFT,
            RIGHT,
            UP,
            DOWN
        }
        #endregion
        #endregion

        #region Static Variables
        #region Enemy Variables
        /// <summary>
        /// The list, speed window and count are static, so every instance reads the same values and
        /// InitEnemies resets them for all enemies at once.
        /// </summary>
        private static List<Enemy> m_EnemyList;
        private static float m_MinimumSpeed;
        /// <summary>
        /// Recomputed from the minimum on every enemy Update, so it lags behind IncreaseSpeed until
        /// some enemy updates.
        /// </summary>
        private static float m_MaximumSpeed;
        private static int m_EnemyCount;
        #endregion
        #endregion

        #region Non-Static Variables
        #region Enemy Variables
        private float m_EnemySpeed;
        private int m_EnemySpawnSide;
        private EnemyDirection m_EnemyDirection;
        /// <summary>
        /// Starts as WHITE, the enum default; SetColour relies on that to force the first pick.
        /// </summary>
        private GameColour m_EnemyColour;
        #endregion
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// The list of enemies
        /// </summary>
        public static List<Enemy> EnemyList
        {
            get
            { return m_EnemyList; }
        }

        /// <summary>
        /// The enemy count
        /// </summary>
        public static int EnemyCount
        {
            get
            { return m_EnemyCount; }
            // The class stores this count but never creates or removes enemies to match it.
            set
            { m_EnemyCount = value; }
        }

        /// <summary>
        /// The enemy colour
        /// </summary>
        public GameColour EnemyColour
        {
            get
            { return m_EnemyColour; }
        }
        #endregion

        #region Methods
        #region Constructor
        /// <summary>
        /// Initializes an instance of the enemy class.
        /// </summary>
        public Enemy()
            : base(Textures.CubeTexture, Vector2.Zero)
        {
            // Animations must exist before Reset, because SetColour switches CurrentAnimation by
            // name.
            AddAnimations();
            spriteLayer = 0.49f;
            Reset();

            // Throws a NullReferenceException if InitEnemies has not yet created the list.
            EnemyList.Add(this);
        }
        #endregion

        #region Overriden Sprite Methods
        /// <summary>
        /// Updates the enemies
        /// </summary>
        /// <param name="gameTime">The current time</param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            SetMaxSpeed();
            MoveEnemy(elapsed);
            // Kill runs after the move, so an enemy that crosses a bound this frame is respawned
            // within the same Update.
            Kill();
        }

        /// <summary>
        /// Draws the enemy
        /// </summary>
        /// <param name="pSpriteBatch">The spritebatch the enemies are drawn on</param>
        public override void Draw(SpriteBatch pSpriteBatch)
        {
            base.Draw(pSpriteBatch);
        }
        #endregion

        #region General Methods
        /// <summary>
        /// Adds all the animations
        /// </summary>
        private void AddAnimations()
        {
            // White and RED both use the top row; GREEN, BLUE and YELLOW use the next three rows
            // at y = 64, 128 and 192.
            AddAnimation("White", 0, 0, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH);
            AddAnimation(RED, 0, 0, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH);
            AddAnimation(GREEN, 0, FRAME_HEIGHT, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH);
            AddAnimation(BLUE, 0, FRAME_HEIGHT * 2, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH);
            AddAnimation(YELLOW, 0, FRAME_HEIGHT * 3, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH);
            CurrentAnimation = "White";
        }

        /// <summary>
        /// Sets the maximum speed of the enemies
        /// </summary>
        private void SetMaxSpeed()
        {
            // Example: after InitEnemies with a game speed of 200 and then IncreaseSpeed(10), the
            // minimum is 210 and this sets the maximum to 260.
            m_MaximumSpeed = m_MinimumSpeed + MARGIN;
        }

        /// <summary>
        /// Handles the movement of the enemies
        /// </summary>
        /// <param name="elapsed">Elapsed seconds</param>
        private void MoveEnemy(float elapsed)
        {
            switch (m_EnemyDirection)
            {
                case EnemyDirection.RIGHT:
                    // Distance per frame is speed times elapsed seconds times the camera speed
                    // factor; at speed 200 and 1/60 second that is about 3.33 units before the
                    // factor is applied.
                    spritePosition.X += (m_EnemySpeed * elapsed) * Camera2d.MatrixSpeed;
                    break;
                case EnemyDirection.LEFT:
                    spritePosition.X -= (m_EnemySpeed * elapsed) * Camera2d.MatrixSpeed;
                    break;
                case EnemyDirection.DOWN:
                    spritePosition.Y += (m_EnemySpeed * elapsed) * Camera2d.MatrixSpeed;
                    break;
                case EnemyDirection.UP:
                    spritePosition.Y -= (m_EnemySpeed * elapsed) * Camera2d.MatrixSpeed;
                    break;
            }
        }

        /// <summary>
        /// Sets the enemies spawn location
        /// </summary>
        /// <param name="spawnSide">The spawn side</param>
        private void setSpawnLocation(int spawnSide)
        {   //switch off the spawn side
            float tempPositionX = 0; 
            float tempPositionY = 0;
            // Each side places the enemy outside the 1280x720 screen with a random coordinate
            // along that edge and points it across the screen. All four start points lie inside
            // the bounds Kill checks, so a fresh spawn is not reset at once.
            switch (spawnSide)
            {   //off the left
                case 1: tempPositionX = -200;
                    tempPositionY = UtilitiesClass.RandomBetween(-140, 855);
                    spritePosition = new Vector2(tempPositionX, tempPositionY);
                    m_EnemyDirection = EnemyDirection.RIGHT;
                    break;
                //off the right
                case 2: tempPositionX = 1500;
                    tempPositionY = UtilitiesClass.RandomBetween(-140, 855);
                    spritePosition = new Vector2(tempPositionX, tempPositionY);
                    m_EnemyDirection = EnemyDirection.LEFT;
                    break;
                //from the top
                case 3: tempPositionY = -600;
                    tempPositionX = UtilitiesClass.RandomBetween(142, 1138);
                    spritePosition = new Vector2(tempPositionX, tempPositionY);
                    m_EnemyDirection = EnemyDirection.DOWN;
                    break;
                //from the bottom
                case 4: tempPositionY = 1400;
                    tempPositionX = UtilitiesClass.RandomBetween(142, 1138);
                    spritePosition = new Vector2(tempPositionX, tempPositionY);
                    m_EnemyDirection = EnemyDirection.UP;
                    break;
                // Any other value leaves the position and direction as they were.
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the enemies spawn
        /// </summary>
        private void setSpawn()
        {
            m_EnemySpawnSide = UtilitiesClass.RandomBetween(1, 4);
            setSpawnLocation(m_EnemySpawnSide);
        }

        /// <summary>
        ///  Sets the enemies random size from 0.6 to 1.0
        /// </summary>
        private void SetSize()
        {
            spriteScale = UtilitiesClass.RandomBetween(0.6f, 1.0f);
        }

        /// <summary>
        /// Sets the enemies speed
        /// </summary>
        private void SetSpeed()
        {
            // Reads the current shared window, so an enemy keeps the speed it drew until its next
            // Reset, even if the window rises in the meantime.
            m_EnemySpeed = UtilitiesClass.RandomBetween(m_MinimumSpeed, m_MaximumSpeed);
        }

        /// <summary>
        /// Resets the enemy
        /// </summary>
        public void Reset()
        {
            // Size, side and speed are redrawn on every reset; the colour may stay the same, as
            // SetColour explains.
            SetSize();
            setSpawn();
            SetSpeed();
            SetColour();
        }

        /// <summary>
        /// Set the Enemies colour
        /// </summary>
        private void SetColour()
        {
            // The loop repeats only while the colour is still WHITE, which is the case only on the
            // first call. A draw that matches the current animation, or that falls outside cases 1
            // to 4, changes nothing. On later resets the loop therefore ends after one pass, and
            // the enemy keeps its old colour in that case.
            do
            {
                switch (UtilitiesClass.RandomBetween(0, 4))
                {
                    case 1:
                        if (CurrentAnimation != RED)
                        {
                            CurrentAnimation = RED;
                            m_EnemyColour = GameColour.RED;
                        }
                        break;
                    case 2:
                        if (CurrentAnimation != GREEN)
                        {
                            CurrentAnimation = GREEN;
                            m_EnemyColour = GameColour.GREEN;
                        }
                        break;
                    case 3:
                        if (CurrentAnimation != BLUE)
                        {
                            CurrentAnimation = BLUE;
                            m_EnemyColour = GameColour.BLUE;
                        }
                        break;
                    case 4:
                        if (CurrentAnimation != YELLOW)
                        {
                            CurrentAnimation = YELLOW;
                            m_EnemyColour = GameColour.YELLOW;
                        }
                        break;
                    default:
                        break;
                }
            } while (m_EnemyColour == GameColour.WHITE);
        }

        /// <summary>
        /// Resets the enemy when he moves out of the play area
        /// </summary>
        public void Kill()
        {
            // The bounds lie well beyond the spawn points, with X from -800 to 1950 and Y from
            // -800 to 1600; an enemy spawned at x = -200 and moving right is reset once x exceeds
            // 1950.
            if (spritePosition.X > 1950f)
            {
                Reset();
            } 
            else if (spritePosition.X < -800f)
            {
                Reset();
            }
            else if (spritePosition.Y > 1600f)
            {
                Reset();
            }
            else if (spritePosition.Y < -800f)
            {
                Reset();
            }
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Initializes the enemies
        /// </summary>
        public static void InitEnemies()
        {
            m_EnemyList = new List<Enemy>();

            // This must run before any enemy is made, because the constructor's Reset reads this
            // speed window.
            m_MinimumSpeed = Globals.GameSpeed;
            m_MaximumSpeed = Globals.GameSpeed + MARGIN;

            m_EnemyCount = START_ENEMY;
        }

        /// <summary>
        /// Increase the speed of the enemies over time
        /// </summary>
        /// <param name="increaseAmount">The amount to increase by</param>
        public static void IncreaseSpeed(int increaseAmount)
        {
            // Only the minimum changes here; the maximum follows on the next enemy Update through
            // SetMaxSpeed.
            m_MinimumSpeed += increaseAmount;
        }

        /// <summary>
        /// Increases the max enemy if the enemy is less than the maximum
        /// </summary>
        public static void IncreaseMaxEnemy()
        {
            // Modes other than the three listed leave the count unchanged. Zones and Marathon Hunt
            // go 15, 18 and so on up to exactly 60 in fifteen steps.
            if (m_EnemyCount < MAX_ENEMY)
            {
                switch (Globals.Mode)
                {
                    case (Globals.GameMode.ZONES):
                        m_EnemyCount += 3;
                        break;
                    case (Globals.GameMode.MARATHON_HUNT):
                        m_EnemyCount += 3;
                        break;
                    case (Globals.GameMode.IN_TIME):
                        m_EnemyCount += 2;
                        break;
                }
                // In Time's steps of 2 from 15 would pass the 60 enemies the screens make.
                m_EnemyCount = System.Math.Min(m_EnemyCount, MAX_ENEMY);
            }
        }
        #endregion
        #endregion
    }
}
