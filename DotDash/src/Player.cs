/*
 * Represents one gamepad-driven dot. Each frame, Update reads the pad, stretches or restores the
 * dot's shape from the triggers, and times the return from a colour back to white. It also steps
 * and expires the kill-combo multiplier, ends any speed boost, and reports score and combo totals
 * to AwardsScreen. MovePlayer returns this frame's movement offset, and PlayerColour plus
 * ChangeColour pick the matching animation. InitPlayerList must run before any Player is built,
 * because the constructor adds itself to the shared static list. The timers are fields advanced by
 * UtilitiesClass.DelayTimer and zeroed when their phase ends or restarts.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DORDEVEX;

//Player class holds all information about the player like dimention on the screen & functionality like colours controls expanding & shrinking
namespace DotDash
{
    class Player : Sprite
    {
        #region Cue's
        const string ELEMENT_EFFECT = "ElementWEffect";
        const string FADING_EFFECT = "FadingEffect";
        #endregion

        #region consts
        /// <summary>
        /// Base speed per second of elapsed time as used by MovePlayer; a boost adds ADDED_BOOST,
        /// giving 500.
        /// </summary>
        const float START_SPEED = 400;
        const string WHITE1 = "WHITE";
        const string WHITE2 = "WHITE2";
        const string WHITE3 = "WHITE3";
        const string RED = "RED";
        const string GREEN = "GREEN";
        const string BLUE = "BLUE";
        const string YELLOW = "YELLOW";
        /// <summary>
        /// Each animation takes one 48-pixel row of Textures.DotTexture with FRAMES frames across;
        /// AddAnimations picks the row by multiplying FRAME_HEIGHT.
        /// </summary>
        const int FRAME_WIDTH = 48;
        const int FRAME_HEIGHT = 48;
        const int FRAMES = 3;
        const float FRAME_LENGTH = 0.02f;
        const int SCORE_AMOUNT = 1;
        const float SCORE_DELAY = 0.01f;
        /// <summary>
        /// Seconds a non-white colour lasts before the return to white; Charge subtracts the
        /// change-back timer from the same 5, and FADING_DELAY marks the warning sound one second
        /// earlier.
        /// </summary>
        const float CHANGE_DELAY = 5;
        const float MULTIPLIER_END = 3;
        const float SPEED_BOOST_DURATION = 5;
        const int ADDED_BOOST = 100;
        const float FADING_DELAY = 4.0f;
        #endregion

        #region member data

        private Game game;
        public Game Game
        {
            get { return game; }
            set { game = value; }
        }

        #region List

        /// <summary>
        /// Shared by every Player and null until InitPlayerList runs, so constructing a Player
        /// before that throws when the constructor calls Add.
        /// </summary>
        private static List<Player> playerList;  // list of player objects

        public static List<Player> PlayerList
        {
            get { return playerList; }
        }

        #endregion
        private PlayerIndex m_PlayerIndex;
        private GamePadState m_Current, m_Previous;
        private bool m_IsHit;
        /// <summary>
        /// Current drawn and collision size, stretched by the triggers and eased back to Width and
        /// Height when they are released.
        /// </summary>
        private int m_ExpandableWidth, m_ExpandableHeight;
        private bool m_Moving;
        private GameColour m_PlayerColour;
        private int m_PlayerScore;
        private float m_ScoreTimerNow;
        private float m_ChangeBackTimeNow;
        /// <summary>
        /// Score multiplier, starting at 1; it grows by one each time m_KillCount reaches 3 and
        /// drops back to 1 when the combo timer expires.
        /// </summary>
        private int m_Multipler;
        private float m_MultiplierTimeNow;

        /// <summary>
        /// m_KillCount is cleared each time it reaches 3, while m_KillCount2 is cleared only when
        /// the combo times out, so it holds the combo total shown in the combo text and sent to
        /// AwardsScreen.
        /// </summary>
        private int m_KillCount = 0;
        private int m_KillCount2 = 0;

        /// <summary>
        /// m_ExtraSpeed is fixed at start speed plus ADDED_BOOST; m_SpeedTimeNow measures how long
        /// the current boost has run.
        /// </summary>
        private float m_CurrentSpeed, m_ExtraSpeed, m_StartSpeed, m_SpeedTimeNow;
        private float m_Charge;

        #region properties

        public float SpeedTimeNow
        {
            get { return m_SpeedTimeNow; }
            set { m_SpeedTimeNow = value; }
        }


        public float CurrentSpeed
        {
            get { return m_CurrentSpeed; }
        }

        public int Multiplier
        {
            get { return m_Multipler; }
            set { m_Multipler = value; }
        }

        /// <summary>
        /// Time left before the colour returns to white: with 1.5 s on the change-back timer this
        /// gives 3.5.
        /// </summary>
        public float Charge
        {
            get { return 5 - m_ChangeBackTimeNow; }
        }

        public int KillCount
        {
            get { return m_KillCount; }
            set { m_KillCount = value; }
        }

        public int KillCount2
        {
            get { return m_KillCount2; }
            set { m_KillCount2 = value; }
        }

        public float MultiplierTimeNow
        {
            get { return m_MultiplierTimeNow; }
            set { m_MultiplierTimeNow = value; }
        }

        #region Boolean

        public bool IsMoving
        {
            get { return m_Moving; }
            set { m_Moving = value; }
        }

        #endregion

        #region Floats

        public float ChangeBackTimer
        {
            get { return m_ChangeBackTimeNow; }
            set { m_ChangeBackTimeNow = value; }
        }
       
        #endregion

        #region Int

        public int PlayerScore
        {
            get { return m_PlayerScore; }
            set { m_PlayerScore = value; }
        }


        #endregion

        #region Boolean

        public bool IsHit
        {
            get { return m_IsHit; }
            set { m_IsHit = value; }
        }


        #endregion

        #region GameColour
        public GameColour PlayerColour
        {
            get { return m_PlayerColour; }
            set { m_PlayerColour = value; }
        }
        #endregion

        #region Width & Height

        public int ExpandableWidth
        {
            get { return m_ExpandableWidth; }
        }

        #endregion
        /// <summary>
        /// Built on each read from the position and the stretched size, so collisions follow the
        /// trigger shape; the setter stores into spriteCollisionBox, which this getter does not
        /// read.
        /// </summary>
        public override Rectangle CollisionBox
        {
            get
            {
                return new Rectangle((int)PositionX, (int)PositionY, m_ExpandableWidth, m_ExpandableHeight);
            }
            set
            {
                spriteCollisionBox = value;
            }
        }

        #endregion

        #region constructor
        public Player(Vector2 pStartPos,PlayerIndex pPlayerIndex)
            : base(Textures.DotTexture, pStartPos)
        {
            // Animations are registered first so that CurrentAnimation is WHITE1 from the start.
            this.AddAnimations();

            this.m_PlayerIndex = pPlayerIndex;

            this.m_CurrentSpeed = m_StartSpeed = START_SPEED;

            // 400 + 100 = 500, the speed BoostSpeed switches to.
            this.m_ExtraSpeed = m_StartSpeed + ADDED_BOOST;

            spriteLayer = 0.5f;

            // The stretchable size starts equal to the sprite's frame size.
            m_ExpandableHeight = spriteHeight;
            m_ExpandableWidth = spriteWidth;

            m_PlayerColour = GameColour.WHITE;
            m_Multipler = 1;
            m_KillCount = m_KillCount2 = 0;

            m_Charge = 0;

            Player.PlayerList.Add(this);
        }
        #endregion

        #region update & Drawing


        public override void Update(GameTime gameTime)
        {
            // The white idle dot only animates while moving; any other animation, including the
            // white return sequence, keeps playing when still. Moving() reads m_Current before it
            // is refreshed below, so it sees the previous frame's pad, which is all zeros on the
            // first frame.
            if(Moving() || CurrentAnimation != WHITE1  )
            base.Update(gameTime);

            m_Current = GamePad.GetState(m_PlayerIndex);

            // Expansion needs exactly one trigger and the reset needs none, so they never both
            // act; with both triggers held the shape stays as it is.
            ExpandWidth();
            ExpandHeight();
            ResetWidthAndHeight();

            m_Previous = m_Current;
            ChangeBack(gameTime);

            // Colour and change-back timer return to white only here, once the animation is WHITE1
            // again; ChangeBack's switch to WHITE2 alone leaves the colour as it was.
            if (this.CurrentAnimation == WHITE1)
            {
                m_PlayerColour = GameColour.WHITE;

                m_ChangeBackTimeNow = 0;
            }

            // IncreaseMultiplier runs first, so if the combo timer expires this same frame, any
            // step just taken is undone by ResetMultiplier.
            IncreaseMultiplier();
            ResetMultiplier(gameTime);

            ResetSpeed(gameTime);

            // The award checks receive the running score and combo total on every frame.
            AwardsScreen.AllIAboutTheBenjamins(m_PlayerScore);
            AwardsScreen.GoldDigga(m_PlayerScore);
            AwardsScreen.ComboMaster(m_KillCount2);
            AwardsScreen.CombosRUs(m_KillCount2);
        }

        public override void Draw(SpriteBatch pSpriteBatch)
        {

            base.Draw(pSpriteBatch);

        }

        public void DrawHud(SpriteBatch pSpriteBatch, SpriteFont font)
        {


        }

        #endregion

        #region Methods

        #region Animation

        // Add animations to the sprite

        private void AddAnimations()
        {
            // Rows 0 to 4 of the texture hold the white, red, blue, yellow and green loops.
            this.AddAnimation(WHITE1, 0, 0, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH);

            this.AddAnimation(RED, 0, FRAME_HEIGHT, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH);

            this.AddAnimation(BLUE, 0, FRAME_HEIGHT * 2, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH);

            this.AddAnimation(YELLOW, 0, FRAME_HEIGHT * 3, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH);

            this.AddAnimation(GREEN, 0, FRAME_HEIGHT * 4, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH);

            //animating white sprite to create shiny effect

            this.AddAnimation(WHITE2, 0, FRAME_HEIGHT * 6, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH, WHITE3);
            // WHITE2 uses row 6 and WHITE3 row 5; each passes one more animation name, WHITE3 and
            // WHITE1 in turn, the sequence ChangeBack starts and Update waits on to reach WHITE1.
            this.AddAnimation(WHITE3, 0, FRAME_HEIGHT * 5, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH, WHITE1);
            this.CurrentAnimation = WHITE1;

        }

        #endregion
        #region Update

        // will expand the width of the player when Right Trigger is pressed

        private void ExpandWidth()
        {

            // The right trigger alone stretches the dot 2 pixels wider and 2 shorter per frame, up
            // to one and a half times Width. With Width and spriteHeight both 48, the target is
            // 72, reached after 12 frames; later frames pin the shape at 72 by 24.
            if (m_Current.Triggers.Right > 0 && m_Current.Triggers.Left == 0)
            {

                if (m_ExpandableWidth != Width + (Width / 2))
                {
                    m_ExpandableWidth += 2;
                    m_ExpandableHeight -= 2;
                }
                else
                {
                    m_ExpandableWidth = Width + (Width / 2);
                    m_ExpandableHeight = spriteHeight / 2;
                }


            }
        }

        // will expand the height of the player when the Left Trigger is pressed

        private void ExpandHeight()
        {
            // Mirror of ExpandWidth for the left trigger alone: 2 taller and 2 narrower each frame
            // until Height plus half, then pinned there with the width at half of spriteWidth.
            if (m_Current.Triggers.Left > 0 && m_Current.Triggers.Right == 0)
            {
                if (m_ExpandableHeight != Height + (Height / 2))
                {
                    m_ExpandableHeight += 2;
                    m_ExpandableWidth -= 2;
                }
                else
                {
                    m_ExpandableHeight = Height + (Height / 2);
                    m_ExpandableWidth = spriteWidth / 2;
                }

            }
        }

        // resetting height and width when triggers are not pressed

        private void ResetWidthAndHeight()
        {

            // With neither trigger held, each side moves 2 pixels per frame toward Width and
            // Height and is clamped so an odd gap cannot overshoot: a height of 25 against 24 goes
            // to 23 and is then set to 24.
            if (m_ExpandableHeight != this.Height)
            {

                if (m_Current.Triggers.Left == 0 && m_Current.Triggers.Right == 0)
                {
                    if (m_ExpandableHeight > this.Height)
                    {
                        m_ExpandableHeight -= 2;

                        if (m_ExpandableHeight < Height)
                            m_ExpandableHeight = Height;
                    }
                    else if (m_ExpandableHeight < Height)
                    {
                        m_ExpandableHeight += 2;
                        if (m_ExpandableHeight > Height)
                            m_ExpandableHeight = Height;

                    }
                }

            }


            if (m_ExpandableWidth != this.Width)
                if (m_Current.Triggers.Left == 0 && m_Current.Triggers.Right == 0)
                {
                    if (m_ExpandableWidth > this.Width)
                    {
                        m_ExpandableWidth -= 2;

                        if (m_ExpandableWidth < Width)
                        {
                            m_ExpandableWidth = Width;
                        }
                    }
                    else if (m_ExpandableWidth < Width)
                    {
                        m_ExpandableWidth += 2;

                        if (m_ExpandableWidth > Width)
                            m_ExpandableWidth = Width;

                    }

                }

        }






        // go back to white colour

        private void ChangeBack(GameTime gameTime)
        {



            // if colour is not white decrease timer until enough time has passed

            if (m_PlayerColour != GameColour.WHITE)
            {
                // When the CHANGE_DELAY timer completes, the white return animation starts, with a
                // rumble and a sound; the WHITE2 check stops this from repeating on later frames
                // while that animation plays.
                if (UtilitiesClass.DelayTimer(gameTime, ref m_ChangeBackTimeNow, CHANGE_DELAY, true))
                {
                    if ( CurrentAnimation != WHITE2)
                    {
                        CurrentAnimation = WHITE2;
                        DotDashGame.gameRumble.AddRumble(CollisionManager.playerIndex, 0.2f, 0.2f, 0.2f);

                        // Play back to white sound effect
                        Cue backToWhiteSoundEffect = Audio.ZC2SoundBank.GetCue(ELEMENT_EFFECT);
                        backToWhiteSoundEffect.Play();
                        m_ChangeBackTimeNow = 0;
                    }
                  
                }
                else if (m_ChangeBackTimeNow > FADING_DELAY && m_ChangeBackTimeNow - gameTime.ElapsedGameTime.TotalSeconds <= FADING_DELAY)
                {
               
                    // Play a sound effect once, in the frame the player is about to turn white
                    Cue fadingSoundEffect = Audio.ZC2SoundBank.GetCue(FADING_EFFECT);
                    // If the timer grows by each frame's elapsed time, then with a 0.016 s frame a
                    // timer of 4.01 passes both tests (4.01 > 4 and 3.994 <= 4), while the next
                    // frame's 4.026 fails the second.
                    fadingSoundEffect.Play();
                }

            }

        }


        /// <summary>
        /// While a combo is running, MULTIPLIER_END seconds on m_MultiplierTimeNow end it. The
        /// floating combo text appears only if the multiplier rose above 1; then the multiplier and
        /// both kill counts return to their start values.
        /// </summary>
        private void ResetMultiplier(GameTime gameTime)
        {
            if (m_KillCount2 > 0)
            {
               
                    if (UtilitiesClass.DelayTimer(gameTime, ref m_MultiplierTimeNow, MULTIPLIER_END, true))
                    {
                        if (Multiplier > 1)
                        {
                            new FloatScroreAfterDeath(this.Position, m_KillCount2 + " Hit Combo", spriteHeight);
                        }
                       
                        m_Multipler = 1;
                        m_KillCount = 0;
                        m_KillCount2 = 0;
                    }
             
            }
        }


        /// <summary>
        /// Sets m_Moving from the left stick or the MarathonHuntScreen flag as well as returning
        /// it, so IsMoving reflects the last Update.
        /// </summary>
        private bool Moving()
        {
            if (m_Current.ThumbSticks.Left.X != 0 || m_Current.ThumbSticks.Left.Y != 0 || MarathonHuntScreen.IsMoving == true)
            {
                return m_Moving = true;
            }
            return m_Moving = false;
        }


        private void IncreaseMultiplier()
        {
           
           
                // Only an exact 3 steps the multiplier: with kills added one at a time, 7 kills
                // give steps at the third and sixth, leaving multiplier 3 and KillCount 1.
                if (m_KillCount == 3)
                {
                    m_Multipler += 1;
                    m_KillCount = 0;
 
                    new FloatScroreAfterDeath(this.Position + this.spriteCenter, "Multiplier x" + m_Multipler, spriteHeight);

                    // The award call is repeated on every step once the multiplier is 10 or more.
                    if (m_Multipler >= 10)
                    {
                        AwardsScreen.AllIDoIsMultiply();
                    }
                }
            
        }

        #endregion
        #endregion

        /// <summary>
        /// Must be called before the first Player is constructed; calling it again replaces the
        /// list, dropping every registered player from it.
        /// </summary>
        public static void InitPlayerList()
        {
            playerList = new List<Player>();
        }




        // Updates the player location on screen
        public Vector2 MovePlayer(float elapsed)
        {
            // Y is flipped because stick up is positive while screen Y grows downward: stick (0.5,
            // 1) at speed 400 over 0.016 s gives (3.2, -6.4). The pad state is the one read in the
            // latest Update.
            Vector2 Multiply = new Vector2(1, -1);
            Vector2 Speed = m_Current.ThumbSticks.Left * Multiply * m_CurrentSpeed * elapsed;
            return Speed;
        }



        private void ResetSpeed(GameTime gameTime)
        {

            // Runs only while boosted; after SPEED_BOOST_DURATION seconds the base speed is
            // restored.
            if (m_CurrentSpeed != m_StartSpeed)
            {
                if (UtilitiesClass.DelayTimer(gameTime, ref m_SpeedTimeNow, SPEED_BOOST_DURATION, true))
                {
                    m_CurrentSpeed = m_StartSpeed;
                }
            }
        }


        public void ChangeColour()
        {
            // An animation is assigned only when it differs from the current one, so repeated
            // calls with the same colour leave the playing animation alone.
            switch (m_PlayerColour)
            {
                case GameColour.WHITE:
                    {

                        if (CurrentAnimation != WHITE1)
                        {
                            this.CurrentAnimation = WHITE1;
                        }
                        break;
                    }
                case GameColour.RED:
                    {
                        if (CurrentAnimation != RED)
                        {
                            CurrentAnimation = RED;
                        }

                        break;
                    }
                case GameColour.BLUE:
                    {
                        if (CurrentAnimation != BLUE)
                        {
                            CurrentAnimation = BLUE;
                        }
                        break;
                    }
                case GameColour.YELLOW:
                    {
                        if (CurrentAnimation != YELLOW)
                        {

                            this.CurrentAnimation = YELLOW;
                        }
                        break;


                    }
                case GameColour.GREEN:
                    {
                        if (CurrentAnimation != GREEN)
                        {

                            CurrentAnimation = GREEN;

                        }
                        break;

                    }

            }

        }



        public void BoostSpeed()
        {

            // Zeroing the timer makes each boost restart the full five-second window; speed does
            // not stack.
            m_CurrentSpeed = m_ExtraSpeed;
            m_SpeedTimeNow = 0;
        }
    }





}
#endregion
