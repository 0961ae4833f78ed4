/*
 * Opens the creative test canvas. If no CreativeTestCanvas instance exists, it instantiates the
 * prefab, which is loaded from Resources on each property access and whose Awake shows it;
 * otherwise it shows the existing one.
 */
using UnityEngine;

namespace TalroDor.Internal.TestApp
{
    public class ButtonTestAppUADalmevan : MonoBehaviour
    {
        public CreativeTestCanvas canvasTestAppPrefab => Resources.Load<CreativeTestCanvas>("Canvas Creative Test App");

        public void OnClickedButtonTestAppDalmevan()
        {
            ActivateTestAppObjects();
        }

        public void ActivateTestAppObjects()
        {
            StopAllCoroutines();
            if (CreativeTestCanvas.Instance == null)
            {
                Instantiate(canvasTestAppPrefab);
                return;
            }

            CreativeTestCanvas.Instance.Show();
        }
    }
}
