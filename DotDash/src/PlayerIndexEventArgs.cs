/*
 * Carries the controller that raised an event, fixed at construction and exposed read-only through
 * PlayerIndex.
 */
using System;
using Microsoft.Xna.Framework;

namespace DotDash
{
    public class PlayerIndexEventArgs : EventArgs
    {
        PlayerIndex playerIndex;

        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
    }
}
