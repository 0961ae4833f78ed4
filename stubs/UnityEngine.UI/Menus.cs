// Stand-in for the parts of Unity UI and TextMeshPro that the menus read: a RectTransform's
// anchored position (its local x, y) and rect (size as data), a Button's target image, a text's
// alpha and TextMeshPro's SetText overloads (number formatted into "{0}").
using UnityEngine.UI;

namespace UnityEngine
{
    public partial class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}

namespace UnityEngine.UI
{
    public partial class Button : Selectable
    {
        public Image image;
    }
}

namespace TMPro
{
    public partial class TMP_Text : MaskableGraphic
    {
        public float alpha { get => color.a; set => color = new UnityEngine.Color(color.r, color.g, color.b, value); }
        public void SetText(string sourceText, bool syncTextInputBox) => text = sourceText;
        public void SetText(string sourceText, float arg0) => text = sourceText.Replace("{0}", arg0.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }
}
