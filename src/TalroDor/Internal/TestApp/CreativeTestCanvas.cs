/*
 * Runs the creative test panel as a single instance that survives scene loads. It holds the chosen
 * background colours, drawing-plane slider values and toggles, and pushes them into whichever
 * CreativeTest the current scene holds. Every handler looks CreativeTest up again, so Init can
 * replay the stored values after a reload, on Show, and shortly after OnGameManagerStarted. It
 * also carries debug actions for level choice, skins, premium, offline earnings and A/B tests,
 * while scene callbacks keep each new scene's creative test object active.
 */
using System.Collections.Generic;
using TalroDor.DrawClimber;
using TalroDor.Internal.ABTests;
using TalroDor.Internal.Settings;
using TalroDor.Internal.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TalraTia.Tool.Shop;
using TalraTia.Tech.Items;
using DG.Tweening;

namespace TalroDor.Internal.TestApp
{
public class CreativeTestCanvas : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. ButtonTestAppUADalmevan checks it to decide between instantiating a
    /// new canvas and showing this one.
    /// </summary>
    public static CreativeTestCanvas Instance;
    [SerializeField]
    private GlobalColor _colorBackgroundTop;
    [SerializeField]
    private GlobalColor _colorBackgroundBottom;
    
    private Color topColor;
    private Color bottomColor; 
    
    private Color topColorSaved;
    private Color bottomColorSaved; 
    
    private float planeScaleX = .5f;
    private float planeScaleY = .5f;
    
    private float planePosX = .5f;
    private float planePosY = .5f;
    
    public Slider drawingPlaneXScale;
    public Slider drawingPlaneYScale;
    
    public Slider drawingPlaneXPos;
    public Slider drawingPlaneYPos;
    
    /// <summary>
    /// Hex colour fields, filled as RRGGBB by Init and Reset.
    /// </summary>
    public InputField topColorField;
    public InputField bottomColorField;
    
    private CreativeTest creativeTest;
    public CanvasGroup canvasGroup;
    [SerializeField]
    private CurrentLevel _currentLevel;
    [SerializeField]
    private int currentLevel;
    [SerializeField]
    private TMP_Text textLevel;
    
    /// <summary>
    /// Lowers the pending level but never below 1. It only updates the label until
    /// OnClickedApplyLevel writes the value to the asset.
    /// </summary>
    public void OnClickedPreviousLevel()
    {
        currentLevel --;
        if (currentLevel < 1)
        {
            currentLevel = 1;
        }
        textLevel.SetText(currentLevel.ToString());
    }
    
    public void OnClickedNextLevel()
    {
        currentLevel ++;
        if (currentLevel < 1)
        {
            currentLevel = 1;
        }
        textLevel.SetText(currentLevel.ToString());
    }

    public void OnUnlockAllSkinsClicked()
    {
        SkinManager.Instance.CollectAllSkins();
    }
    
    public void OnLockAllSkinsClicked()
    {
        Shop.Instance.UnBuyEverySkins(true);
    }
    
    public void OnClickedApplyLevel()
    {
        _currentLevel.currentLevel = currentLevel;
        // Writes the pending level into the CurrentLevel asset first, then sets gameHasStarted
        // before OnGameOver so that call runs with the game flagged as started.
        FindObjectOfType<IGameManager>().gameHasStarted = true;
        FindObjectOfType<IGameManager>().OnGameOver();
    }

    public void OnClickedAdd1Hour()
    {
        TalroDor.Internal.UI.UICollectOfflineEarningsContainer.Add1Hour();
    }
    public void OnClickedButtonNoAds()
    {
        DalmevanSauce.EnablePremium();
    }

    /// <summary>
    /// Sets every running A/B test flag to true, ends the run as OnClickedApplyLevel does, then
    /// reloads the active scene by build index.
    /// </summary>
    public void ActiavteAllABTests()
    {
        var abTests = AAABTests.instance.GetRunningAbTest();
        List<GlobalBool> al = new List<GlobalBool>(abTests);
        foreach (var test in al)
        {
            test.value = true;
        }

        FindObjectOfType<IGameManager>().gameHasStarted = true;
        FindObjectOfType<IGameManager>().OnGameOver();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    
    void Awake()
    {
        // Only the first canvas becomes Instance. A later one returns here without capturing
        // colours, subscribing to scene events or persisting.
        if(Instance != null)
        {
            return;
        }

        Instance = this;

        topColor = _colorBackgroundTop.value;
        bottomColor = _colorBackgroundBottom.value;

        // Colours are captured twice: a working pair edited through the colour fields, and a saved
        // pair that Reset restores.
        topColorSaved = _colorBackgroundTop.value;
        bottomColorSaved = _colorBackgroundBottom.value;
        
        canvasGroup = GetComponentInChildren<CanvasGroup>();
        Show();
        Init();

        // Kept across scene loads. The two scene callbacks then reactivate the GameManager's
        // creative test object, which is found anew in each scene.
        DontDestroyOnLoad(this);
        SceneManager.sceneLoaded += SceneManagerOnsceneLoaded;
        SceneManager.activeSceneChanged += SceneManagerOnactiveSceneChanged;

        var GameManager = FindObjectOfType<GameManager>();
        if (GameManager)
        {
            GameManager._creativeTest.gameObject.SetActive(true);
        }
    }

    private void SceneManagerOnactiveSceneChanged(Scene arg0, Scene arg1)
    {
        var GameManager = FindObjectOfType<GameManager>();
        if (GameManager)
        {
            GameManager._creativeTest.gameObject.SetActive(true);
        }
    }

    private void SceneManagerOnsceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        var GameManager = FindObjectOfType<GameManager>();
        if (GameManager)
        {
            GameManager._creativeTest.gameObject.SetActive(true);
        }
    }

    public void OnGameManagerStarted()
    {
        // Waits 0.3 s, then runs Init with the canvas group enabled and hides the group again,
        // leaving the panel closed but the scene updated.
        DOVirtual.DelayedCall(0.3f, () =>
        {
            SUtil.EnableCG(canvasGroup);
            Init();
            SUtil.DisableCG(canvasGroup);

            
            var GameManager = FindObjectOfType<GameManager>();
            if (GameManager)
            {
                GameManager._creativeTest.gameObject.SetActive(true);
            }
        });
    }

    public void OnEnable()
    {
        // Reloads the label from the asset, which discards any level that was picked but not
        // applied.
        currentLevel = _currentLevel.currentLevel;
        textLevel.SetText(currentLevel.ToString());
        
        CheckCreativeTest();
        ShowUIs();
    }

    public void Init()
    {
       // Pushes every stored value back into the scene. SetTextWithoutNotify fills the hex fields
       // without raising their change events.
       CheckCreativeTest();
       if (creativeTest != null)
       {
           creativeTest.ChangeBackGroundGradient(topColor, bottomColor);
       }

       Color color = topColor;
       topColorField.SetTextWithoutNotify(ColorUtility.ToHtmlStringRGB(color));

       color = bottomColor;
       bottomColorField.SetTextWithoutNotify(ColorUtility.ToHtmlStringRGB(color));
       OnDrawingPlaneChangeXScale(planeScaleX);
       OnDrawingPlaneChangeYScale(planeScaleY);
       OnDrawingPlaneChangeXPos(planePosX);
       OnDrawingPlaneChangeYPos(planePosY);
       
       ShowPlayerTrackPoint(showPlayerTrackPoint);
       ShowThumbTrackPoint(showThumTrackPoint);
       HideFog(hideFog);

       var canvasTakePhoto = FindObjectOfType<CanvasTakePhoto>();
       if (canvasTakePhoto)
       {
           canvasTakePhoto.Init();
       }

       var creativeTestCamera = FindObjectOfType<CreativeTestCamera>();
       if (creativeTestCamera)
       {
           creativeTestCamera.Init();
       }
    }

    public void Reset()
    {
        // Restores the 0.5 defaults, turns the toggles off and restores the colours captured in
        // Awake, then resets the camera and photo panels too.
        CheckCreativeTest();
        planeScaleX = .5f;
        planeScaleY = .5f;
        
        planePosX = .5f;
        planePosY = .5f;
       OnDrawingPlaneChangeXScale(planeScaleX);
       OnDrawingPlaneChangeYScale(planeScaleY);
       OnDrawingPlaneChangeXPos(planePosX);
       OnDrawingPlaneChangeYPos(planePosY);

       // Moves the slider handles to match; the scene itself was already updated above.
       drawingPlaneXScale.normalizedValue = planeScaleX;
       drawingPlaneYScale.normalizedValue = planeScaleY;
      
       drawingPlaneXPos.normalizedValue = planePosX;
       drawingPlaneYPos.normalizedValue = planePosY;

       showPlayerTrackPoint = false;
       showThumTrackPoint = false;
       hideFog = false;
       ShowPlayerTrackPoint(showPlayerTrackPoint);
       ShowThumbTrackPoint(showThumTrackPoint);
       HideFog(hideFog);

       topColor = topColorSaved;
       bottomColor = bottomColorSaved;
       if (creativeTest != null)
       {
           creativeTest.ChangeBackGroundGradient(topColor, bottomColor);
       }
       
       Color color = topColor;
       topColorField.SetTextWithoutNotify(ColorUtility.ToHtmlStringRGB(color));
       color = bottomColor;
       bottomColorField.SetTextWithoutNotify(ColorUtility.ToHtmlStringRGB(color));

        var creativeTestCamera = FindObjectOfType<CreativeTestCamera>();
       if (creativeTestCamera)
       {
           creativeTestCamera.Reset();
       }

       var canvasTakePhoto = FindObjectOfType<CanvasTakePhoto>();
       if (canvasTakePhoto)
       {
           canvasTakePhoto.Reset();
       }
    }
    
    

    public void Show()
    {
        Init();
        SUtil.EnableCG(canvasGroup);
    }
    
    public void Exit()
    {
        SUtil.DisableCG(canvasGroup);
    }
    
    
    void CheckCreativeTest()
    {
        creativeTest = FindObjectOfType<CreativeTest>();
    }

    public void OnDrawingPlaneChangeXScale(float value)
    {
        // The value is stored only when a CreativeTest exists, so a change made with none in the
        // scene is dropped.
        CheckCreativeTest();
        if (creativeTest != null)
        {
            planeScaleX = value;
            creativeTest.ChangePlaneScaleX(value);
        }
    }
    public void OnDrawingPlaneChangeYScale(float value)
    {
        CheckCreativeTest();
        if (creativeTest != null)
        {
            planeScaleY = value;
            // The panel's Y scale drives the plane's local Z scale.
            creativeTest.ChangePlaneScaleZ(value);
        }
    }
    public void OnDrawingPlaneChangeXPos(float value)
    {
        CheckCreativeTest();
        if (creativeTest != null)
        {
            planePosX = value;
            creativeTest.ChangePlanePosX(value);
        }
    }
    public void OnDrawingPlaneChangeYPos(float value)
    {
        CheckCreativeTest();
        if (creativeTest != null)
        {
            planePosY = value;
            creativeTest.ChangePlanePosY(value);
        }
    }

    bool showPlayerTrackPoint = false;
    bool showThumTrackPoint = false;
    bool hideFog = false;
    
    public void ShowPlayerTrackPoint(bool show)
    {
        // Records the toggle and forwards it; Init and Reset replay the stored value.
        CheckCreativeTest();
        if (creativeTest != null)
        {
            showPlayerTrackPoint = show;
            creativeTest.ShowPlayerTracking(show);
        }
    }
    
    public void ShowThumbTrackPoint(bool show)
    {
        CheckCreativeTest();
        if (creativeTest != null)
        {
            showThumTrackPoint = show;
            creativeTest.ShowThumbTracking(show);
        }
    }

    public void HideFog(bool hide)
    {
        CheckCreativeTest();
        if (creativeTest != null)
        {
            hideFog = hide;
            creativeTest.HideFog(hide);
        }
    }
    

    public void ChangeTopColorGradient(string color)
    {
        CheckCreativeTest();
        if (creativeTest != null)
        {
            // Any '#' is stripped and one added back, so FF8800 and #FF8800 parse the same way.
            color = color.Replace("#","");
          ColorUtility.TryParseHtmlString("#"+color,out Color newCol);

          topColor = newCol;
          creativeTest.ChangeBackGroundGradient(newCol, bottomColor);
        }
        // Reapplies the stored fog toggle after the gradient change.
        HideFog(hideFog);
    }
    
    public void ChangeBottomColorGradient(string color)
    {
        CheckCreativeTest();
        if (creativeTest != null)
        {
            color = color.Replace("#","");
            ColorUtility.TryParseHtmlString("#"+color,out Color newCol);
            
            bottomColor = newCol;
            creativeTest.ChangeBackGroundGradient(topColor, newCol);
        }
        HideFog(hideFog);
    }

    public void OnClickedButtonHideUI()
    {
        HideUIs();
    }
    
    void ShowUIs()
    {
        Init();
        // The search includes inactive children, so the MenuManager camera is found even while it
        // is off. ShowUIs turns it on and HideUIs turns it off.
        var mmCam = FindObjectOfType<MenuManager>().GetComponentInChildren<Camera>(true);
        mmCam.gameObject.SetActive(true);
    }
    void HideUIs()
    {
        var mmCam = FindObjectOfType<MenuManager>().GetComponentInChildren<Camera>(true);
        mmCam.gameObject.SetActive(false);
    }
}
}
