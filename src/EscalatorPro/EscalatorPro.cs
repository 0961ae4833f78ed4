/*
 * The escalator prop's root component: its steps (Stair) look it up on their parent.
 */
using UnityEngine;

namespace EscalatorPro {
    public class EscalatorPro : MonoBehaviour {
    }
}
