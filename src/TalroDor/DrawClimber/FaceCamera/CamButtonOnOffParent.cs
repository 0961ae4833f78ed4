/*
 * Destroys its own GameObject in Awake and again in OnGameManagerStarted, so the camera button
 * holder is removed as soon as it wakes. OnGameStarted(true) would hide its container, and the
 * click handler does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using TalroDor.Internal;

namespace TalroDor.DrawClimber.FaceCamera
{
    public class CamButtonOnOffParent : MonoBehaviour
    {
        public CanvasGroup container = null;

        public GlobalBool cameraState = null;

        public Image imageButton = null;

        private void Awake()
        {
            Destroy(this.gameObject);
        }

        public void OnClickedButtonCamOnOff()
        {
        }

        public void OnGameStarted(bool isStarted)
        {
            if(isStarted)
            {
                container.gameObject.SetActive(false);
            }
        }

        public void OnGameManagerStarted()
        {
            Destroy(this.gameObject);
        }
    }
}
