using System;

namespace DotDash
{
#if WINDOWS || XBOX
    static class Program
    {
        static void Main()
        {
            try
            {
                using (DotDashGame game = new DotDashGame())
                {
                    game.Run();
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                Environment.ExitCode = 1;
            }
        }
    }
#endif
}
