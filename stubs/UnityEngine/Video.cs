// Stand-in for Unity's VideoPlayer: no decoder; it keeps the url it is given, and renders no
// texture.
namespace UnityEngine.Video
{
    public partial class VideoPlayer : Behaviour
    {
        public string url;
        public Texture texture { get; private set; }
    }
}
