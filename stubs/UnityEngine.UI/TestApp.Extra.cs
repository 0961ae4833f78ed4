// Stand-in for Unity UI's Slider (its value between its bounds), InputField (its text, set with or
// without notice) and CanvasScaler (the reference resolution): plain state, no layout, no drag.
namespace UnityEngine.UI
{
    public partial class Slider : Selectable
    {
        public float minValue, maxValue = 1f, value;
        public float normalizedValue { get => Mathf.InverseLerp(minValue, maxValue, value); set => this.value = Mathf.Lerp(minValue, maxValue, value); }
    }

    public partial class InputField : Selectable
    {
        public string text = "";
        public void SetTextWithoutNotify(string input) => text = input;
    }

    public partial class CanvasScaler : EventSystems.UIBehaviour
    {
        public Vector2 referenceResolution;
    }
}
