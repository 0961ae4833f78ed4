using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// An empty MonoBehaviour base that the listener type constraint requires.
    /// </summary>
    public class IAAGameEventListener : MonoBehaviour
    {

    }
}
