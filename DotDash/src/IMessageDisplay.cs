using Microsoft.Xna.Framework;

namespace DotDash
{
    // This interface is exposed by the ScreenManager, and enables
    // components such as InputState to display framework level
    // messages without depending on a specific screen manager.
    interface IMessageDisplay : IDrawable, IUpdateable
    {
        void ShowMessage(string message, params object[] parameters);
    }
}
