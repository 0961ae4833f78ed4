// Stand-in for TextMeshPro: texts keep their string and colour (no rendering).
using UnityEngine.UI;

namespace TMPro
{
    public partial class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public void SetText(string sourceText) => text = sourceText;
    }

    public partial class TextMeshProUGUI : TMP_Text { }
    public partial class TextMeshPro : TMP_Text { }
}
