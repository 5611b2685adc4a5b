/*
 * The game's clock, registered as a service by DotDashGame and reached by the screens through
 * ScreenManager.TimerSystem. Update takes each frame's time; TimeStep is the length of the last
 * frame in seconds. ResetElapsedTime is called after a screen has loaded its content, so that the
 * time spent loading does not come through as one long frame.
 */
using Microsoft.Xna.Framework;

namespace DotDash
{
    public class TimerSystem
    {
        Game game;
        double timeStep;

        public TimerSystem(Game game)
        {
            this.game = game;
        }

        /// <summary>
        /// Seconds of the last frame.
        /// </summary>
        public double TimeStep
        {
            get { return timeStep; }
        }

        public void Update(GameTime gameTime)
        {
            timeStep = gameTime.ElapsedGameTime.TotalSeconds;
        }

        public void ResetElapsedTime()
        {
            timeStep = 0;
            game.ResetElapsedTime();
        }
    }
}
