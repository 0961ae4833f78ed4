/*
 * Bootstrap component. Awake initialises every loaded SOSSingletonBase, publishes the serialized
 * settings objects into the static SOSingleton<T>._instance slots, and configures DOTween and
 * crash-report logging. The Start coroutine then waits for ABTestHandler before loading scene 1.
 * Scripts that read those slots depend on Awake having finished first.
 */
using Sirenix.OdinInspector;
using System.Collections;
using TalroDor.Internal;
using TalroDor.Internal.ABTests;
using TalroDor.Internal.Analytics;
using TalroDor.Internal.Exceptions;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.Editor;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.UI;
using TalroDor.DrawClimber;
using TalroDor.DrawClimber.Upgrade;
using TalroDor.Internal.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Order -10 runs this Awake ahead of scripts left at the default order 0, so those scripts find
/// the singleton slots already set.
/// </summary>
[DefaultExecutionOrder(-10)]
public class SO : SerializedMonoBehaviour
{
    /// <summary>
    /// A repeated Awake on this instance returns early instead of re-running INIT or reassigning
    /// the slots.
    /// </summary>
    private bool isInit;

    [SerializeField]
    private MenuManagerSettings _MenuManagerSettings;

    [SerializeField]
    private CurrentLevel _CurrentLevel;

    [SerializeField]
    private ArmUpgradePack _ArmUpgradePack;

    [SerializeField]
    private SplineSkinPack _SplineSkinPack;

    [SerializeField]
    private ItemsByLevlelsNumHelper _ItemsByLevlelsNumHelper;

    [SerializeField]
    private LevelManager _LevelManager;

    [SerializeField]
    private LevelManagerInterface _LevelManagerInterface;

    /// <summary>
    /// Interface-typed fields like this one serialize through Odin's SerializedMonoBehaviour base,
    /// which plain Unity serialization does not handle.
    /// </summary>
    [SerializeField]
    private IGlobalVariables globalVariables;

    [SerializeField]
    private QuadaNoSettings _QuadaNoSettings;

    [SerializeField]
    private ColorManager _ColorManager;

    [SerializeField]
    private IColorManager _IColorManager;

    [SerializeField]
    private FeverSettings _FeverSettings;

    [SerializeField]
    private AAABTests _AAABTests;

    [SerializeField]
    private AnalyticsEventValidator _AnalyticsEventValidator;

    [SerializeField]
    private RewardManagerSettings _RewardManagerSettings;

    [SerializeField]
    private ButtonNextLevelSettings _ButtonNextLevelSettings;

    [SerializeField]
    private ButtonRvClaimSettings _ButtonRvClaimSettings;

    [SerializeField]
    private ButtonStartSettings _ButtonStartSettings;

    [SerializeField]
    private GridBonusSettings _GridBonusSettings;

    [SerializeField]
    private PanelGameOverSettings _PanelGameOverSettings;

    [SerializeField]
    private PanelSuccessSettings _PanelSuccessSettings;

    [SerializeField]
    private ProgressBarGridSettings _ProgressBarGridSetting;

    [SerializeField]
    private ProgressBarIconSettings _ProgressBarIconSettings;

    [SerializeField]
    private ProgressBarSettings _ProgressBarSettings;

    [SerializeField]
    private StarPanelSettings _StarPanelSettings;

    [ContextMenu("INIT")]
    void INIT()
    {
        // FindObjectsOfTypeAll also returns loaded assets and inactive objects, so
        // ScriptableObject singletons outside any scene are included. ContextMenu lets INIT also
        // be run by hand from the inspector.
        SOSSingletonBase[] allSOSingletons = Resources.FindObjectsOfTypeAll<SOSSingletonBase>();
        print("allSOSingletons FindObjectsOfTypeAll count = " + allSOSingletons.Length);

        foreach (var item in allSOSingletons)
        {
            item.INIT();
        }
    }

    void Awake()
    {
        print("SO Awake");

        if (isInit)
            return;

        INIT();
        isInit = true;

        SOSingleton<MenuManagerSettings>._instance = _MenuManagerSettings;
        SOSingleton<ArmUpgradePack>._instance = _ArmUpgradePack;
        SOSingleton<SplineSkinPack>._instance = _SplineSkinPack;
        SOSingleton<ItemsByLevlelsNumHelper>._instance = _ItemsByLevlelsNumHelper;
        SOSingleton<CurrentLevel>._instance = _CurrentLevel;
        SOSingleton<IGlobalVariables>._instance = globalVariables;
        SOSingleton<LevelManagerInterface>._instance = _LevelManager;
        SOSingleton<QuadaNoSettings>._instance = _QuadaNoSettings;
        SOSingleton<IColorManager>._instance = _ColorManager;
        SOSingleton<FeverSettings>._instance = _FeverSettings;
        SOSingleton<AAABTests>._instance = _AAABTests;

        // This replaces the LevelManagerInterface slot set from _LevelManager above, so
        // _LevelManagerInterface is the value readers get.
        SOSingleton<LevelManagerInterface>._instance = _LevelManagerInterface;
        // This likewise replaces the IColorManager slot set from _ColorManager. The lines after it
        // cast _IColorManager to ColorManager to attach the arm-upgrade and spline-skin packs, so
        // the assigned object must be a ColorManager or that member access throws.
        SOSingleton<IColorManager>._instance = _IColorManager;
        (_IColorManager as ColorManager).armUpgrades = _ArmUpgradePack;
        (_IColorManager as ColorManager).splineSkins = _SplineSkinPack;

        SOSingleton<AnalyticsEventValidator>._instance = _AnalyticsEventValidator;
        SOSingleton<RewardManagerSettings>._instance = _RewardManagerSettings;
        SOSingleton<ButtonNextLevelSettings>._instance = _ButtonNextLevelSettings;
        SOSingleton<ButtonRvClaimSettings>._instance = _ButtonRvClaimSettings;
        SOSingleton<ButtonStartSettings>._instance = _ButtonStartSettings;

        SOSingleton<GridBonusSettings>._instance = _GridBonusSettings;

        SOSingleton<PanelGameOverSettings>._instance = _PanelGameOverSettings;
        SOSingleton<PanelSuccessSettings>._instance = _PanelSuccessSettings;

        SOSingleton<ProgressBarIconSettings>._instance = _ProgressBarIconSettings;
        SOSingleton<ProgressBarSettings>._instance = _ProgressBarSettings;
        SOSingleton<StarPanelSettings>._instance = _StarPanelSettings;
        SOSingleton<ProgressBarGridSettings>._instance = _ProgressBarGridSetting;

        // Editor runs get verbose DOTween logging and debug target tracking; player builds turn
        // debug mode off and log only errors.
        if (Application.isEditor)
        {
            DG.Tweening.DOTween.debugMode = true;
            DG.Tweening.DOTween.debugStoreTargetId = true;
            DG.Tweening.DOTween.showUnityEditorReport = true;
            DG.Tweening.DOTween.logBehaviour = DG.Tweening.LogBehaviour.Verbose;
        }
        else
        {
            DG.Tweening.DOTween.debugMode = false;
            DG.Tweening.DOTween.debugStoreTargetId = false;
            DG.Tweening.DOTween.showUnityEditorReport = false;
            DG.Tweening.DOTween.logBehaviour = DG.Tweening.LogBehaviour.ErrorsOnly;
        }
        DOTween.Init();

        // Crash reports keep the last 25 log lines and are tagged with this object's name as key
        // and "awake" as value.
        UnityEngine.CrashReportHandler.CrashReportHandler.logBufferSize = 25;
        UnityEngine.CrashReportHandler.CrashReportHandler.SetUserMetadata(name, "awake");
    }

    IEnumerator Start()
    {
        print("SO Start");
        // Waits one frame, then polls each frame until ABTestHandler reports initialisation, so
        // scene 1 never loads before A/B test values exist.
        yield return null;
        while (!ABTestHandler.isInit)
            yield return null;
        // Loads by build index in single mode, which replaces the current scene.
        SceneManager.LoadScene(1);
        yield return null;
    }
}
