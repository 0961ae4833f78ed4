/*
 * Restarts every child particle system each time the object is enabled: it stops and clears them
 * at once, then plays them again one frame later from a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    /// <summary>
    /// Filled in OnEnable so the coroutine replays exactly that set.
    /// </summary>
    ParticleSystem[] systems;

    void OnEnable()
    {
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem system in systems)
        {
            system.Stop(true);
            system.Clear(true);
        }
        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        yield return null;

        foreach (ParticleSystem system in systems)
        {
            system.Play(true);
        }
    }
}
