/*
 * Component with no members of its own beyond MonoBehaviour.
 */
using TalroDor.Internal;
using UnityEngine;
namespace TalroDor {
namespace Internal {
	public class RemoteConfig : MonoBehaviour {
	}
}
}
