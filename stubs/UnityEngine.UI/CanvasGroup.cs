// Stand-in for Unity UI's CanvasGroup and Canvas (module UnityEngine.UIModule): plain state.
namespace UnityEngine
{
    public partial class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    public partial class Canvas : Behaviour
    {
        public int sortingOrder;
        public bool overrideSorting;
    }
}
