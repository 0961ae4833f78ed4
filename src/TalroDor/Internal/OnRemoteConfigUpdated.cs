/*
 * A parameterless UnityEvent, given its own concrete named type.
 */
using UnityEngine.Events;

namespace TalroDor.Internal {
	public class OnRemoteConfigUpdated : UnityEvent {
	}
}
