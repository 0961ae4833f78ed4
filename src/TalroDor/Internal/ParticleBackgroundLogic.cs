/*
 * Holds the background particle system and its tuning values for default and sped-up playback and
 * emission. Awake fills the static particle, playbackSpeed and instance fields, so readers of
 * those fields depend on Awake having run.
 */
using UnityEngine;
namespace TalroDor {
namespace Internal {
	public class ParticleBackgroundLogic : MonoBehaviour {
		public static ParticleBackgroundLogic instance;
		public float playbackSpeed_default = .5f;
		public float playbackSpeed_speed = 3;
		public static ParticleSystem particle;
		public static float playbackSpeed;
		public static float emissionRate;
		public float emissionRate_default = 10;
		public float emissionRate_speed = 30;
		public Vector3 scaleParticleBackground = Vector3.one;

		private void Awake()
		{
			// Needs a ParticleSystem on the same GameObject; without one, the next line fails.
			particle = GetComponent<ParticleSystem>();
			playbackSpeed = particle.playbackSpeed;
			instance = this;
		}
	}
}
}
