/*
 * A UnityEvent carrying one bool, given its own concrete named type.
 */
using UnityEngine.Events;

namespace TalroDor.Internal {
	public class OnNetVerified : UnityEvent<bool> {
	}
}
