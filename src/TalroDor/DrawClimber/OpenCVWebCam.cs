using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using OpenCVForUnity.UnityUtils;
using OpenCVForUnity.ObjdetectModule;
using OpenCVForUnity.ImgprocModule;
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgcodecsModule;
using OpenCVForUnity.UnityUtils.Helper;
using OpenCVForUnity.VideoModule;
using OpenCVForUnity;
using UnityEngine.Rendering;
using DG.Tweening;
using OpenCVForUnity.ObjectDetectionModule;

namespace TalroDor.DrawClimber
{
    public class OpenCVWebCam : MonoBehaviour
    {
        public float lerpForScale=0.1f;
        public float lerpForPos = 0.25f;
        public Material playerHeadMaterial;
        public float zoomRatio = 1f;

        public RawImage rawImage;
        [HideInInspector]
        public bool isUsingRawImage;

        float webCamWidth = 320f;
        float webCamHeight = 240f;


        Vector2 posLerp;
        Vector2 scaleLerp;
        bool isLerpStarted;
        float scale;
        Vector3 center;

        // Use this for initialization
        void Start()
        {
            
        }
        /// <summary>
        /// Raises the web cam texture to mat helper initialized event.
        /// </summary>
        public void OnWebCamTextureToMatHelperInitialized()
        {
           
        }

        public void UpdateRawImage(RawImage image)
        {
            
        }


        public void OnWebCamTextureToMatHelperDisposed()
        {

        }

        public void DoUpdate()
        {
            
        }

        protected static readonly string LBP_CASCADE_FILENAME = "lbpcascade_frontalface.xml";


        /// <summary>
        /// Raises the destroy event.
        /// </summary>
        void OnDestroy()
        {
            
        }

        /// <summary>
        /// Raises the back button click event.
        /// </summary>
        public void OnBackButtonClick()
        {
            SceneManager.LoadScene("OpenCVForUnityExample");
        }

        /// <summary>
        /// Raises the play button click event.
        /// </summary>
        public void OnPlayButtonClick()
        {
           
        }

        /// <summary>
        /// Raises the pause button click event.
        /// </summary>
        public void OnPauseButtonClick()
        {
            
        }

        /// <summary>
        /// Raises the stop button click event.
        /// </summary>
        public void OnStopButtonClick()
        {
           
        }

        /// <summary>
        /// Raises the change camera button click event.
        /// </summary>
        public void OnChangeCameraButtonClick()
        {
            
        }
    }

}
