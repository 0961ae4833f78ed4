/*
 * Keeps this GameObject alive across scene loads, marked in Awake.
 */
using UnityEngine;

public class DontDestroyMeOnLoad : MonoBehaviour
{
    void Awake() {
        DontDestroyOnLoad(gameObject);
    }
}
