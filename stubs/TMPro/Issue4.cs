// Stand-in for TextMeshPro (TMPro): text components that keep their text.
using UnityEngine.UI;

namespace TMPro
{
    public abstract partial class TMP_Text : MaskableGraphic
    {
        public string text = "";
    }

    public partial class TextMeshProUGUI : TMP_Text { }
}
