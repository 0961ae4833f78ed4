// Stand-in for Unity UI's Shadow effect: keeps its colour.
namespace UnityEngine.UI
{
    public partial class Shadow : MonoBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }
}
