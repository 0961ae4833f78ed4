/*
 * Applies creative-test tuning values to the scene: background gradient colours, fog visibility,
 * drawing plane scale and position, and webcam snapshot size. Slider values in 0..1 arrive from
 * CreativeTestCanvas and CreativeTestCamera. They are mapped onto baseline values captured once by
 * INIT, so each setter works from the same baseline rather than from its previous result. Each
 * plane change is written to lindeDrawingExtrusion and followed by UpdateBounds, and position
 * changes also move the tutorial animation with the plane.
 */
using TalroDor.DrawClimber;
using UnityEngine;
using TalroDor.Internal.Spline;
using DG.Tweening;

namespace TalroDor.Internal.TestApp
{
public class CreativeTest : MonoBehaviour
{
    [SerializeField]
    private CanvasBackground[] canvasBackground;

    
    public AALineDrawingExtrusion lindeDrawingExtrusion;

    public RectTransform playerTrackingPoint;
    public RectTransform playerWebCamSnapShot;
    public Camera cam;

    [SerializeField]
    private OpenCVWebCam openCVWebCam;
    
    private Vector3 newDrawingPlaneScale = Vector3.one;
    private bool isInit = false;
    private Vector3 newDrawingPlanePos = new Vector3();
    private Vector3 savedDrawingPlanePos = new Vector3();
    private Vector3 savedDrawingPlaneScale = Vector3.one;
    private float snapshotScale = 1f;
    private Vector3 savedSnapShotScale = Vector3.one;
    private float newSnapShotScale= 1f;
    private bool updatePlayerTracking;

    /// <summary>
    /// Captures the baseline once. Public methods call it first, so the baseline exists even when
    /// they run before Start.
    /// </summary>
    private void INIT()
    {
        if(isInit) return;
        isInit = true;
        
        //Drawing plane size ref
        lindeDrawingExtrusion.drawingPlaneScale = lindeDrawingExtrusion.drawingPlane.localScale;
        //Drawing plane position ref
        savedDrawingPlaneScale = new Vector3(0.6f, 1f, 0.35f);
        // Unlike the fixed scale baseline (0.6, 1, 0.35) above, the position and snapshot
        // baselines are read from the scene as they are at this moment.
        savedDrawingPlanePos = lindeDrawingExtrusion.drawingPlane.localPosition;
        savedSnapShotScale = playerWebCamSnapShot.localScale;
    }

    void Start()
    {
        INIT();
    }

    public Color GetTopGradientColor()
    {
        INIT();
        // Reads colour 0 (top) of the first background; GetBottomGradientColor reads colour 1 of
        // the same one.
        if (canvasBackground != null)
        {
            return canvasBackground[0].GetColor(0);
        }

        return Color.black;
    }
    public Color GetBottomGradientColor()
    {
        INIT();
        if (canvasBackground != null)
        {
            return canvasBackground[0].GetColor(1);
        }

        return Color.black;
    }
    
    public void ChangeBackGroundGradient(Color topColor, Color bottomColor)
    {
        INIT();
        if (canvasBackground != null)
        {
            int backgorundColorCount = canvasBackground.Length;
            for (int i = 0; i < backgorundColorCount; i++)
            {
                canvasBackground[i].SetColor(topColor, bottomColor);
            }
        }
    }
    public void ChangeBackGroundColor(Color color)
    {
        INIT();
        if (canvasBackground != null)
        {
            int backgorundColorCount = canvasBackground.Length;
            for (int i = 0; i < backgorundColorCount; i++)
            {
                canvasBackground[i].SetColor(color, color);
            }
        }
    }

    public void HideFog(bool hide)
    {
        if (canvasBackground != null)
        {
            int backgorundColorCount = canvasBackground.Length;
            for (int i = 0; i < backgorundColorCount; i++)
            {
                // Only backgrounds carrying a CanvasGroup are touched. The GradientEffect search
                // includes inactive children, so a hidden fog can be shown again.
                if(canvasBackground[i])
                {
                    var fogEffect = canvasBackground[i].gameObject.GetComponent<CanvasGroup>();
                    if(fogEffect != null)
                    {
                        fogEffect.GetComponentInChildren<Gamestrap.GradientEffect>(true).gameObject.SetActive(!hide);
                    }   
                }
            }
        }
    }

    public void ChangePlaneScaleX(float scaleX = 0f)
    {
        INIT();
        // A slider value of 0..1 becomes a multiplier of 0..2 on the baseline. For example, 0.5
        // gives 0.6 × 1 = 0.6 and 1 gives 1.2. ChangePlaneScaleZ does the same on z, starting from
        // 0.35.
        newDrawingPlaneScale.x = scaleX * 2f;
        lindeDrawingExtrusion.drawingPlaneScale.x = savedDrawingPlaneScale.x * newDrawingPlaneScale.x;
        lindeDrawingExtrusion.drawingPlane.localScale = lindeDrawingExtrusion.drawingPlaneScale;
       lindeDrawingExtrusion.UpdateBounds();
    }
    public void ChangePlaneScaleZ(float scaleZ = 0f)
    {
        INIT();
        newDrawingPlaneScale.z = scaleZ * 2f;
        lindeDrawingExtrusion.drawingPlaneScale.z = savedDrawingPlaneScale.z * newDrawingPlaneScale.z;
        lindeDrawingExtrusion.drawingPlane.localScale = lindeDrawingExtrusion.drawingPlaneScale;
        lindeDrawingExtrusion.UpdateBounds();
    }

    public void ChangePlanePosX(float posX = .5f)
    {
        INIT();
        // A slider value of 0..1 becomes an offset of -10..+10 around the saved x. For example,
        // 0.5 leaves x unchanged and 0.75 adds 5. The y value is kept from the current position,
        // and ChangePlanePosY mirrors this for y.
        newDrawingPlanePos.x = (posX -0.5f) * 20f;
        newDrawingPlanePos.x = savedDrawingPlanePos.x + newDrawingPlanePos.x;
        newDrawingPlanePos.y = lindeDrawingExtrusion.drawingPlane.localPosition.y;
        lindeDrawingExtrusion.drawingPlane.localPosition = newDrawingPlanePos;
        
        lindeDrawingExtrusion.UpdateBounds();
        UpdateTutoAnimationPosition();
    }    
    
    public void ChangePlanePosY(float posY = .5f)
    {
        INIT();
        newDrawingPlanePos.y = (posY -0.5f) * 20f;
        newDrawingPlanePos.y = savedDrawingPlanePos.y + newDrawingPlanePos.y;
        newDrawingPlanePos.x = lindeDrawingExtrusion.drawingPlane.localPosition.x;
        lindeDrawingExtrusion.drawingPlane.localPosition = newDrawingPlanePos;
        
        lindeDrawingExtrusion.UpdateBounds();
        UpdateTutoAnimationPosition();
    }

    private void UpdateTutoAnimationPosition()
    {
        INIT();
       // Keeps the tutorial animation over the drawing plane after the plane moves, copying its
       // world position.
       var tutoAnimation =  lindeDrawingExtrusion.gameObject.GetComponentInChildren<TutoAnimation>();
       if (tutoAnimation != null)
       {
           tutoAnimation.transform.position = lindeDrawingExtrusion.drawingPlane.transform.position;
       }
        
    }

    public void ShowThumbTracking(bool showThumb)
    {
        INIT();
        // Also activates this GameObject before forwarding the flag to the extrusion.
        gameObject.SetActive(true);
        lindeDrawingExtrusion.ShowThumbTracking(showThumb);
        
    }
    
    Player player => GameManager.instance.player;

    public void ShowPlayerTracking(bool ShowPlayerTracking)
    {
        INIT();
    }

    public void LateUpdate()
    {
        if (updatePlayerTracking && player != null)
        {
            playerTrackingPoint.position = cam.WorldToScreenPoint(player.transform.position);
        }
    }

    public void ChangeSnapShotScale(float scale = 0.5f)
    {
        // A slider value of 0..1 gives a factor of 0..2 that multiplies the saved snapshot scale
        // together with the camera factor. For example, 0.75 with cameraScale 0.4 gives 1.5 × 0.4
        // = 0.6 times the baseline.
        snapshotScale = scale * 2f; //for min 0 and max 2
        newSnapShotScale = scale;

        playerWebCamSnapShot.localScale = savedSnapShotScale * snapshotScale * cameraScale;
    }
    
    
    float cameraScale = 1f;

    public void OnCameraScaleChange(float scale = 1f)
    {
        // Stored so a later ChangeSnapShotScale keeps the camera factor; the same product is
        // reapplied here with the new value.
        cameraScale = scale;
        playerWebCamSnapShot.localScale = savedSnapShotScale * snapshotScale * scale;
    }
}
}
