// Stand-in for TextMeshPro: the 3D text type a drawing component holds (issue 5's part; merged
// with the TextMeshPro stand-in of the UI work).
namespace TMPro
{
    public partial class TextMeshPro { }
}
