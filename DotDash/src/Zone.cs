/*
 * Keeps a timed target area. Each Zone picks a random scale between 0.6 and 1 and a random
 * position that fits inside the LEFT, RIGHT, TOP and BOTTOM bounds. It re-rolls both every
 * TIME_OUT seconds through Kill, which Update calls each frame. InitZones must run before
 * construction, since the constructor adds itself to the shared static list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DORDEVEX;

//Zone class defines all information about the game object zone & its funcionality
namespace DotDash
{


    public class Zone : Sprite
    {
        #region Consts

        public const int MAX_Zone = 1; // maximum number of zones allowed in the game
        const string WHITE = "White";
        const int FRAME_WIDTH = 128;
        const int FRAME_HEIGHT = 128;
        const int FRAMES = 8;
        const float FRAME_LENGTH = 0.05f;
        /// <summary>
        /// Bounds the whole zone must fit inside, checked in setSpawnLocation; TOP is negative, so
        /// a zone may sit partly above y = 0.
        /// </summary>
        public const int LEFT = 142;
        public const int RIGHT = 1138;
        public const int TOP = -140;
        public const int BOTTOM = 855;
        const float TIME_OUT = 5;
        #endregion
        #region member data
        private static List<Zone> m_ZoneList;  // list zone objects
        private static int m_ZoneCount; // keeps track of number of zones
        private float resetTimeNow;
        #endregion

        #region properties

        public static List<Zone> ZoneList
        {
            get { return m_ZoneList; }
        }

        public static int ZoneCount
        {
            get { return m_ZoneCount; }
            set { m_ZoneCount = value; }
        }

        #endregion

        #region Constructor



        public Zone()
            : base(Textures.ZoneTexture, Vector2.Zero)
        {

            this.AddAnimations();

            this.spriteLayer = 0.18f;

            // Reset gives the zone its first size and position, replacing the Vector2.Zero passed
            // to the base.
            this.Reset();
            Zone.ZoneList.Add(this);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            Kill(gameTime);

        }

        public override void Draw(SpriteBatch pSpriteBatch)
        {
            base.Draw(pSpriteBatch);

        }

        #endregion


        private void AddAnimations()
        {
            this.AddAnimation(WHITE, 0, 0, FRAME_WIDTH, FRAME_HEIGHT, FRAMES, FRAME_LENGTH);
            this.CurrentAnimation = WHITE;
        }


        // Randomly a position of the zone everytime it resets
        private void setSpawnLocation()
        {
            int spawnCornerX;
            int spawnCornerY;
            Vector2 spawnPositon;
            // Re-rolls until the right and bottom edges, found from spriteWidth and spriteHeight,
            // stay inside the bounds: a 128-wide zone at X 1100 reaches 1228, past 1138, and is
            // rejected.
            do
            {
                spawnCornerX = UtilitiesClass.RandomBetween(LEFT, RIGHT);
                spawnCornerY = UtilitiesClass.RandomBetween(TOP, BOTTOM);
                spawnPositon = new Vector2(spawnCornerX, spawnCornerY);
                this.spritePosition = spawnPositon;

            } while (this.spritePosition.X + this.spriteWidth > RIGHT || this.spritePosition.X < LEFT || this.spritePosition.Y + this.spriteHeight > BOTTOM || this.spritePosition.Y < TOP) ;
        }



        private void setSpawn()
        {
            setSpawnLocation();
        }

        

        private void SetSize()
        {
            spriteScale = UtilitiesClass.RandomBetween(0.6f, 1f);
        }



        // Reset every time zone gets killed or time out
        public void Reset()
        {
            // Zeroing the timer first gives the new placement the full TIME_OUT before the next
            // move.
            resetTimeNow = 0;
            this.SetSize();

            setSpawn();

        }

        // kill if 5 seconds are up
        public void Kill(GameTime gameTime)
        {
            // A time-out runs the same Reset, so an expired zone jumps to a new spot with a new
            // size.
            if (UtilitiesClass.DelayTimer(gameTime, ref resetTimeNow, TIME_OUT, true))
            {
                Reset();
            }
        }



        public static void InitZones()
        {
            m_ZoneList = new List<Zone>();

            // Set the number of zones in the game to 1
            m_ZoneCount = 1;

        }



    }
}
