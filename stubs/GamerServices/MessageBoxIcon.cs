// Stand-in for Microsoft.Xna.Framework.GamerServices.MessageBoxIcon: the icon of a guide
// message box (here only named in the console line).
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The icon shown in a guide message box.
    /// </summary>
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert
    }
}
