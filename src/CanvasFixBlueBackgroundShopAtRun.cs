/*
 * Counts active-scene changes and unsubscribes after the second one. OnUILoadingAnimStart
 * unsubscribes at once, fades the required CanvasGroup out and then destroys its own object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CanvasFixBlueBackgroundShopAtRun : MonoBehaviour
{
    private int sceneCount;

    private void Start() => SceneManager.activeSceneChanged += SceneManagerOnactiveSceneChanged;

    private void SceneManagerOnactiveSceneChanged(Scene arg0, Scene arg1)
    {
        sceneCount++;

        if (sceneCount >= 2)
            SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged;
    }

    public void OnUILoadingAnimStart()
    {
        SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged;

        // SetUpdate(true) runs the 0.15-second fade on unscaled time, so a timeScale of zero does
        // not hold back the Destroy in OnComplete.
        GetComponent<CanvasGroup>().DOFade(0.0f, 0.15f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(() => { Destroy(gameObject); });
    }
}
