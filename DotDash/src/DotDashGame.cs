/*
 * Sets up the game host with a 1280x720 back buffer, a TimerSystem registered as a service, and
 * the rumble, screen manager, gamer services and bloom components, with the logo screen queued as
 * the first screen. Each frame the timer system is updated by hand before the components run, and
 * the screen is cleared to black before the components draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DotDash
{
    public class DotDashGame : Game
    {
        public GraphicsDeviceManager graphics;
        private ScreenManager screenManager;

        public static BloomComponent bloom;
        public static Rumble gameRumble;
        private TimerSystem timerSystem;

        public DotDashGame()
        {
            Content.RootDirectory = "Content";

            graphics = new GraphicsDeviceManager(this);

            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            //initialize the timer
            timerSystem = new TimerSystem(this);
            // The timer system is only registered as a service and is not added to Components, so
            // the framework never updates it; Update has to call it directly.
            Services.AddService(typeof(TimerSystem), timerSystem);
            //initialize the rumble
            gameRumble = new Rumble(this);
            Components.Add(gameRumble);

            //creates the screen manager and adds the logo screen component 
            screenManager = new ScreenManager(this);
            Components.Add(screenManager);

            //add the gamer service component
            Components.Add(new GamerServicesComponent(this));

            //adds the logo screen to the screen list
            screenManager.AddScreen(new DORDEVEXLogoScreen(), null);

            //add the bloom Component
            bloom = new BloomComponent(this);
            Components.Add(bloom);
        }

        protected override void Update(GameTime gameTime)
        {
            // Timers advance before base.Update runs the components, so components see this
            // frame's timer state.
            timerSystem.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
    }
}
