// Stand-in for Unity UI (UnityEngine.UI): graphics keep their colour and data (no renderer);
// a Button raises onClick when clicked (Press, as a tap would).
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public partial class UIBehaviour : MonoBehaviour
    {
        protected virtual void Start() { }
    }
}

namespace UnityEngine.UI
{
    public partial class Graphic : EventSystems.UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget = true;
        /// <summary>Counts the mesh rebuilds asked for (no renderer here).</summary>
        public int verticesDirty;
        public void SetVerticesDirty() => verticesDirty++;
    }

    public partial class MaskableGraphic : Graphic { }

    public partial class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public partial class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public partial class Selectable : EventSystems.UIBehaviour
    {
        public bool interactable = true;

        /// <summary>Its own flag and those of the canvas groups above it, up to one that ignores its parents.</summary>
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }
    }

    public partial class Button : Selectable
    {
        public partial class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>Stand-in only: whether a finger's tap reaches it: active, interactable, and past its
        /// Start (the event system reaches nothing before its first frame).</summary>
        public bool tappable => isActiveAndEnabled && IsInteractable() && started;

        /// <summary>Stand-in only: a finger's tap on the button: pointer down and up, then the click,
        /// to the button and to every pointer handler on its object, as the event system sends them.</summary>
        public void Press()
        {
            if (!tappable) return;
            var data = new EventSystems.PointerEventData();
            foreach (var h in GetComponents<EventSystems.IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (var h in GetComponents<EventSystems.IPointerUpHandler>()) h.OnPointerUp(data);
            onClick.Invoke();
            foreach (var h in GetComponents<EventSystems.IPointerClickHandler>()) h.OnPointerClick(data);
        }
    }
}
