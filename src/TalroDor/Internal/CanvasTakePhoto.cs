/*
 * Keeps a snapshot scale and a use-snapshot flag and passes them to ScaleSnapshot and UseSnapShot,
 * using the stored values in Init and the defaults in Reset. Awake destroys the hosting GameObject
 * as soon as the component wakes, and OnDisable and OnDestroy stop every coroutine it started.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;


namespace TalroDor.Internal
{
    public class CanvasTakePhoto : MonoBehaviour
    {
        public Image image;
        public RawImage imageRaw;
        public Material webCamMaterial;
        public Slider sliderScale;
        Coroutine webcamCoroutine;
        Vector3 scaleCorrection = Vector3.zero;
        Vector3 rotationCorrection = Vector3.one;
        float snapShotScale = 1;
        bool useSnapShot = false;

        void Awake()
        {
            Destroy(gameObject);
        }

        public void OnClickedTurnOnCam()
        {
        }

        public void OnClickedSavePic(bool updateSnapShot = true)
        {
        }

        public void UseSnapShot(bool use)
        {
        }

        public void ScaleSnapshot(float scale = 0.5f)
        {
        }

        public void Init()
        {
            ScaleSnapshot(snapShotScale);
            UseSnapShot(useSnapShot);
        }

        public void Reset()
        {
            const float snapDefaut = 1f;

            snapShotScale = snapDefaut;

            // A normalizedValue of .5 puts the slider at the midpoint of its own min–max range,
            // which is separate from the 1 written to snapShotScale.
            sliderScale.normalizedValue = .5f;

            ScaleSnapshot(snapShotScale);

            useSnapShot = false;
            UseSnapShot(false);
        }

        void OnDisable()
        {
            StopAllCoroutines();
        }

        void OnDestroy()
        {
            StopAllCoroutines();
        }
    }
}
