using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>The trigger zone of a Treadmill (held by the Treadmill, no behaviour of its own).</summary>
    public class TreadmillTrigger : MonoBehaviour
    {
    }
}
