// Stand-in for Microsoft.Xna.Framework.Net (Xbox networking, not served by any registry): the game
// imports the namespace but uses none of its types, so only the namespace is declared.
namespace Microsoft.Xna.Framework.Net
{
}
