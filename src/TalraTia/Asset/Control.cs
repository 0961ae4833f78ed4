/*
 * Each public method plays one assigned particle system; UseFountain toggles instead, stopping the
 * fountain while it emits and playing it otherwise.
 */
using UnityEngine;

namespace TalraTia.Asset 
{

	public class Control : MonoBehaviour
	{
		public ParticleSystem explosion;
		public ParticleSystem explosionUp;
		public ParticleSystem fountain;
		public ParticleSystem screenExplosion;

		public void UseExplosion()
		{
			explosion.Play();
		}

		public void UseExplosionUp()
		{
			explosionUp.Play();
		}

		public void UseFountain()
		{
			if (fountain.isEmitting)
				fountain.Stop();
			else
				fountain.Play();
		}

		public void UseScreenExplosion()
		{
			screenExplosion.Play();
		}
	}
}
