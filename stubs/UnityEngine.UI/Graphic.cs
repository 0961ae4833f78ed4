// Stand-in for Unity UI (UnityEngine.UI): graphics keep their colour and data (no renderer);
// a Button raises onClick when clicked (Press, as a tap would).
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public partial class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public partial class Graphic : EventSystems.UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget = true;
    }

    public partial class MaskableGraphic : Graphic { }

    public partial class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1f;
    }

    public partial class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public partial class Selectable : EventSystems.UIBehaviour
    {
        public bool interactable = true;
    }

    public partial class Button : Selectable
    {
        public partial class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>Stand-in only: a tap on the button.</summary>
        public void Press()
        {
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }
}
