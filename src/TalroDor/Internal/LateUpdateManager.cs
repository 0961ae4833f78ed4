/*
 * Raises OnLateUpdateManager every LateUpdate with gameIsStarted's value. Awake resets that flag
 * to false, and a later instance destroys itself while one already exists.
 */
using UnityEngine;

namespace TalroDor.Internal {
	public class LateUpdateManager : MonoBehaviour {

		public static LateUpdateManager instance;

		[SerializeField]
		SOEvent.AAGameEventBool OnLateUpdateManager;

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

		void LateUpdate() {
			OnLateUpdateManager.Raise(gameIsStarted.value);
		}

	}
}
