/*
 * Raises OnUpdate every frame with gameIsStarted's value. Awake resets that flag to false, and a
 * later instance destroys itself while one already exists.
 */
using UnityEngine;

namespace TalroDor.Internal {
	public class UpdateManager : MonoBehaviour {

		public static UpdateManager instance;

		[SerializeField]
		SOEvent.AAGameEventBool OnUpdate;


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

		void Update() {
			OnUpdate.Raise(gameIsStarted.value);
		}

	}
}
