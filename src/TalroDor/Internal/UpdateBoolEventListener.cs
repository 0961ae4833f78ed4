/*
 * Empty subclass of AAGameEventListenerBool, inheriting all of its behaviour unchanged.
 */
using UnityEngine;

namespace TalroDor.Internal {
	public class UpdateBoolEventListener : SOEvent.AAGameEventListenerBool { }

}
