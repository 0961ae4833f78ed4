/*
 * Sends a pooled particle effect back to the pool once it has finished playing. On enable, a
 * coroutine waits out the start delay, then polls each frame until the system is no longer alive,
 * and then despawns its transform. Disabling the object stops the wait and clears the particles.
 */
using System.Collections;
using TalroDor.DrawClimber;
using UnityEngine;

namespace AlleRen {

public class ParticleDespawn : MonoBehaviour {

    private Coroutine coroutine;

    private ParticleSystem emitter;

    private void OnEnable() {
        // StartCoroutine runs DOStart up to its first yield right here, so emitter is cached
        // before OnDisable can use it.
        coroutine = StartCoroutine(DOStart());
    }

    private void OnDisable() {
        if (coroutine != null) {
            StopCoroutine(coroutine);
        }
        emitter.Clear();
    }

    private IEnumerator DOStart() {
        if (emitter == null) {
            emitter = GetComponent<ParticleSystem>();
        }
        yield return new WaitForSeconds(emitter.main.startDelayMultiplier);
        while (emitter.IsAlive()) {
            if (!emitter.gameObject.activeInHierarchy) {
                emitter.Clear();
                yield break;
            }
            yield return null;
        }
        AAPoolManager.instance.Despawn(transform);
    }

}

}
