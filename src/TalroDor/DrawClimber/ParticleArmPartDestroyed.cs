/*
 * Plays a haptic impact and bursts particles at the positions of destroyed arm parts, spreading
 * the early emissions over several frames. Each position gets 2 to 4 particles from one reused
 * EmitParams. The coroutine waits a frame after each index below a quarter of
 * AARandom.GetRandom100("ARMS_DESTRUCTION"), a value re-read on every loop pass; later positions
 * emit in the same frame. Disabling or destroying the object stops pending emission.
 */
using UnityEngine;
using System.Collections.Generic;
using TalroDor.Internal;

namespace TalroDor.DrawClimber
{
    public class ParticleArmPartDestroyed : AAMonoBehaviour
    {
        [SerializeField] private ParticleSystem particle = null;
        ParticleSystem.EmitParams emitParams;

        private void Awake()
        {
            emitParams = new ParticleSystem.EmitParams();
        }

        public void OnDestryArmPart(List<Vector3> positions)
        {
            HapticHelper.MediumImpact();

            StartCoroutine(COSpawnParticle(positions));
        }

        System.Collections.IEnumerator COSpawnParticle(List<Vector3> positions)
        {
            for (int i = 0; i < positions.Count; i++)
            {
                emitParams.position = positions[i];
                particle.Emit(emitParams, Random.Range(2,5));
                if(i < AARandom.GetRandom100("ARMS_DESTRUCTION") / 4)
                {
                    yield return null;
                }
            }
        }

        void OnDisable()
        {
            StopAllCoroutines();
        }

        void OnDestroy()
        {
            StopAllCoroutines();
        }
    }
}
