/*
 * Shared static settings and constants: the selected game mode and speed, sprite sizes for the
 * hero, enemies, tiles and drops, the string keys that name each pickup type, and the percentage
 * chance of each drop.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DotDash;
namespace DotDash
{
    class Globals
    {
        #region GAME MODE
        public enum GameMode
        {
            MARATHON_HUNT, IN_TIME, ZONES
        };

        public static GameMode Mode = GameMode.MARATHON_HUNT;
        public static int GameSpeed = 100;
        #endregion
        #region ASSETS

        #region HERO

        public const int HERO_WIDTH = 96;
        public const int HERO_HEIGHT = 96;

        #endregion

        #region ENEMY
        public const int ENEMY_WIDTH = 96;
        public const int ENEMY_HEIGHT = 96;
        #endregion

        #region TILE
        public const int TILE_WIDTH = 48;
        public const int TILE_HEIGHT = 48;
        #endregion

        #region PICKUPS
        public const string PRIMARY_AMMO = "PRIMARY_AMMO ";
        public const string GRENADE_AMMO = "GRENADE_AMMO";
        public const string HEALTH = "HEALTH";
        public const string DOG_TAG = "DOG_TAG";
        public const string NO_DROP = "NO_DROP";
        public const string SPECIAL_WEAPON = "SPECIAL_WEAPON";

        /// <summary>
        /// Drops use the same 48x48 size as a tile.
        /// </summary>
        public const int DROP_WIDTH = 48, DROP_HEIGHT = 48;

        #region FREQUENCY
        //A Drop Chance of 20 = 20%
        public const float SPECIAL_WEAPON_FREQUENCY = 7.5f;
        public const float HEALTH_FREQUENCY = 10.0f;
        public const float GRENADE_FREQUENCY = 12.5f;
        public const float PRIMARY_FREQUENCY = 25.0f;
        /// <summary>
        /// The five frequencies add up to exactly 100: 7.5 + 10 + 12.5 + 25 + 45.
        /// </summary>
        public const float DOG_TAG_FREQUENCY = 45.0f;
        #endregion
        #endregion
        #endregion
    }
}
