// Stand-in for Unity UI's RawImage: keeps its texture.
namespace UnityEngine.UI
{
    public partial class RawImage : MaskableGraphic
    {
        public Texture texture;
    }
}
