/*
 * Hides the assigned renderer in Awake, before the first frame draws.
 */
using UnityEngine;

public class DisableRendererAtStart : MonoBehaviour {
    public Renderer myRenderer;
    // Use this for initialization
    void Awake() {
        myRenderer.enabled = false;
    }
}
