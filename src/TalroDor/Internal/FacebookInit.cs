/*
 * Keeps this object across scene loads and calls OnAfterDeserialize on the settings asset by hand
 * in Awake. Start runs as a coroutine and waits nine frames before loading the next scene.
 */
using TalroDor.Internal.Settings;
using System.Collections;
using UnityEngine;
namespace TalroDor.Internal
{
    public class FacebookInit : MonoBehaviour
    {
        public QuadaNoSettings settings;

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            settings.OnAfterDeserialize();
        }

        private IEnumerator Start()
        {
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            AASceneManager.LoadNextScene();
        }
    }
}
