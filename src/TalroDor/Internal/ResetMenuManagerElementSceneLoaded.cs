/*
 * Keeps an element's scale steady across scene changes. On every scene load or unload it kills
 * tweens on its RectTransform and Transform and restores the stored scale. Start subscribes to
 * SceneManager's static events and OnDestroy unsubscribes, so a destroyed object is not called
 * afterwards.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace TalroDor {
namespace Internal
{
    public class ResetMenuManagerElementSceneLoaded : MonoBehaviour
    {
        public RectTransform rect;
        public Transform t;
        public Vector3 scale;

        [ContextMenu("DO AWAKE")]
        void DOAwake()
        {
            rect = GetComponent<RectTransform>();
            t = transform;
            scale = transform.localScale;
        }

        void Start()
        {
            SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
            SceneManager.sceneUnloaded += SceneManagerOnSceneUnloaded;
        }

        private void SceneManagerOnSceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            rect.DOKill(false);
            t.DOKill(false);
            transform.localScale = scale;
        }

        private void SceneManagerOnSceneUnloaded(Scene arg0)
        {
            rect.DOKill(false);
            t.DOKill(false);
            transform.localScale = scale;
        }

        void OnDestroy()
        {
            SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
            SceneManager.sceneUnloaded -= SceneManagerOnSceneUnloaded;
        }
    }
}
}
