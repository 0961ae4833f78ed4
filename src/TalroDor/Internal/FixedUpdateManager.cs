/*
 * Raises OnFixedUpdate each physics step with gameIsStarted's value. Awake resets that flag to
 * false, and a later instance destroys itself while one already exists.
 */
using UnityEngine;

namespace TalroDor.Internal {
	public class FixedUpdateManager : MonoBehaviour {

		public static FixedUpdateManager instance;

		[SerializeField]
		SOEvent.AAGameEventBool OnFixedUpdate;

		[SerializeField]
		GlobalBool gameIsStarted;

		bool isAwake = false;

		void Awake() {
			if(instance != null && !isAwake) {
				Destroy(gameObject);
				return;
			}
			instance = this;
			isAwake = true;
			gameIsStarted.value = false;

		}

		void FixedUpdate() {
			OnFixedUpdate.Raise(gameIsStarted.value);
		}

	}
}
