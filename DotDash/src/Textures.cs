/*
 * Holds the sprite sheets of the game objects, and the award pop-up image, in static fields so
 * that every object of a kind shares one texture. The gameplay screens call LoadAllTextures from
 * their LoadContent with their own ContentManager, before they create any Player, Enemy, Orb or
 * Zone, and before AwardsScreen.DrawAcheivement draws the pop-up.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace DotDash
{
    public static class Textures
    {
        #region Textures

        /// <summary>
        /// The player's dot: one row of frames for each colour and for the white shine.
        /// </summary>
        public static Texture2D DotTexture;

        /// <summary>
        /// The enemy cube: one row of frames for each colour.
        /// </summary>
        public static Texture2D CubeTexture;

        /// <summary>
        /// The orb: one row of frames for each colour.
        /// </summary>
        public static Texture2D OrbTexture;

        /// <summary>
        /// The zone's frames.
        /// </summary>
        public static Texture2D ZoneTexture;

        /// <summary>
        /// The award pop-up shown during play, the same image AwardsScreen loads.
        /// </summary>
        public static Texture2D AwardImage;

        #endregion

        #region Loading

        /// <summary>
        /// Loads every texture above through pContent. The textures belong to pContent, so they
        /// go when it is unloaded and must be loaded again by the next screen that needs them.
        /// </summary>
        public static void LoadAllTextures(ContentManager pContent)
        {
            DotTexture = pContent.Load<Texture2D>("Sprites/Objects/Dot");
            CubeTexture = pContent.Load<Texture2D>("Sprites/Objects/Cube");
            OrbTexture = pContent.Load<Texture2D>("Sprites/Objects/Orb");
            ZoneTexture = pContent.Load<Texture2D>("Sprites/Objects/Zone");
            AwardImage = pContent.Load<Texture2D>("Sprites/Award");
        }

        #endregion
    }
}
