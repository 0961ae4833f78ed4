// Stand-in for Gamestrap's UI gradient effect: keeps its two colours.
namespace Gamestrap
{
    public partial class GradientEffect : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Color top = UnityEngine.Color.white;
        public UnityEngine.Color bottom = UnityEngine.Color.black;
    }
}
