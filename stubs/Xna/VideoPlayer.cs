// Stand-in for XNA's Media.VideoPlayer: MonoGame DesktopGL has no video playback (its constructor
// throws). The game creates one and never plays a video, so this stand-in has no members.
namespace Microsoft.Xna.Framework.Media
{
    public sealed class VideoPlayer
    {
    }
}
