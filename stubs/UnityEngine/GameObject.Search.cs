// Addition to the GameObject stand-in: searches among children see a prefab asset's objects as
// Unity does (active by their own state), while assets still never wake.
namespace UnityEngine
{
    public sealed partial class GameObject
    {
        internal bool activeInTree => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInTree);
    }
}
