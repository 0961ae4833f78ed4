/*
 * Empty subclass of AAGameEventBool, inheriting all of its behaviour unchanged.
 */
using UnityEngine;
using TalroDor.Internal.SOEvent;

namespace TalroDor.Internal {
	public class UpdateBoolEvent : AAGameEventBool {
	}
}
