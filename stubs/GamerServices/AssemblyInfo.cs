// Stand-in for Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in, marketplace and guide),
// which has no counterpart in MonoGame: only the test project may see the internal members.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DotDash.Tests")]
