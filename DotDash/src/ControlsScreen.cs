/*
 * The controls, opened from the options screen: the in-game controls screen, whose B or Escape
 * goes back to the options screen instead.
 */
using Microsoft.Xna.Framework;

namespace DotDash
{
    class ControlsScreen : InGameControlsScreen
    {
        public override void HandleInput(InputState input)
        {
            PlayerIndex player;

            if (input.IsMenuCancel(ControllingPlayerOne, out player))
            {
                ExitScreen();
                ScreenManager.AddScreen(new OptionsScreen(), ControllingPlayerOne);
            }
        }
    }
}
