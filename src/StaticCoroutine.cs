/*
 * Runs coroutines for code that has no MonoBehaviour of its own, on a hidden object that
 * survives scene loads.
 */
using System.Collections;
using UnityEngine;

public class StaticCoroutine : MonoBehaviour {
    private static StaticCoroutine runner;

    public static Coroutine DoCoroutine(IEnumerator routine) {
        if (runner == null) {
            GameObject go = new GameObject("StaticCoroutine");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<StaticCoroutine>();
        }

        return runner.StartCoroutine(routine);
    }
}
