using System.Linq;
using DotDash;
using Xunit;

namespace DotDash.Tests
{
    public class GameStartTests
    {
        [Fact]
        public void LogoScreenComesFirst()
        {
            using (DotDashGame game = new DotDashGame())
            {
                game.RunOneFrame();
                ScreenManager manager = game.Components.OfType<ScreenManager>().Single();
                Assert.IsType<DORDEVEXLogoScreen>(manager.GetScreens().Single());
            }
        }
    }
}
