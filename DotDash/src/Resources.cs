/*
 * Text shared by the screens.
 */
namespace DotDash
{
    static class Resources
    {
        /// <summary>
        /// The line MessageBoxScreen adds under its message.
        /// </summary>
        public const string MessageBoxUsage = "\nA button, Enter = ok\nB button, Esc = cancel";
    }
}
