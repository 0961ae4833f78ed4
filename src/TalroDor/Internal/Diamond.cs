/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class Diamond : MonoBehaviour
    {
    }
}
