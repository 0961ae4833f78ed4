/*
 * Zooms the main camera rig from a 0..1 slider value and tells CreativeTest to counter-scale the
 * webcam snapshot. CreativeTest is looked up again on each call, and nothing changes when none
 * exists in the scene.
 */
using TalroDor.DrawClimber;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.TestApp
{
public class CreativeTestCamera : MonoBehaviour
{
    public Slider cameraZoomSlider;
    
    private CreativeTest creativeTest;
    private float cameraZoom = 0.5f;
    private Vector3 cameraZoomSaved = new Vector3(0.3f, 0.3f, 0.3f);

    private bool initCamera = false;


    private void Awake()
    {
        initCamera = false;
        cameraZoomSaved = new Vector3(0.3f, 0.3f, 0.3f);
    }

    public void OnEnable()
    {
        CheckCreativeTest();
    }

    public void Init()
    {
        CheckCreativeTest();
        ChangeCameraZoom(cameraZoom);
    }

    public void Reset()
    {
        CheckCreativeTest();
        // Returns to the 0.5 default, which gives camera scale 0.3 and snapshot factor 1.
        cameraZoom = 0.5f;
        ChangeCameraZoom(cameraZoom);
    }

    void CheckCreativeTest()
    {
        creativeTest = FindObjectOfType<CreativeTest>();
    }

    public void ChangeCameraZoom(float value)
    {
        CheckCreativeTest();
        cameraZoom = value;
        if (creativeTest != null)
        {
            var cameraVal = FindObjectOfType<MainCameraParent>();
            if (cameraVal)
            {
                // Scale grows with the square of twice the value. For example, 0.5 gives 0.3, 1
                // gives 1.2 and 0 gives zero.
                cameraVal.transform.localScale = cameraZoomSaved * (cameraZoom * 2f) * (cameraZoom * 2f);
                var EntitiesAnimation = FindObjectOfType<CreativeTest>();
                if (EntitiesAnimation)
                {
                    // Snapshot factor is 2 / (1 + (2v)²). For example, 0.5 gives 1, 1 gives 0.4
                    // and 0 gives 2.
                    EntitiesAnimation.OnCameraScaleChange(1f / (1f + cameraZoom * 2f * (cameraZoom * 2f)) * 2f);
                }
            }
        }
    }
}
}
