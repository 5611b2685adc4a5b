// Stand-in for Microsoft.Xna.Framework.GamerServices.GamerServicesComponent, which on the Xbox
// pumps the LIVE services each frame. There are no services here, so it does nothing.
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The game component that keeps the gamer services running (nothing to run here).
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
