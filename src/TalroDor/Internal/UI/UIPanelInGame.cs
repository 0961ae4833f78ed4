/*
 * Controls the in-game HUD. It picks one progression widget (bar, bar with icon, grid or none)
 * from MenuManagerSettings, removes the others, and forwards score, start and progression calls to
 * the chosen one. In play mode, Awake resolves the widget and hooks scene load and unload to clear
 * alreadyShown, so the next OnGameManagerStarted runs Setup and shows the container again. Setup
 * chooses between a start button and a touch-to-start coroutine. OnGameHasStarted hides the logo,
 * the level text and any bonus bandeau, and DOUIBonusLevelAnim plays the bonus-level intro.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Controller of PANEL IN GAME.
    /// </summary>
    public class UIPanelInGame : UIPanelInterface
    {
        private MenuManagerSettings settings => MenuManagerSettings.instance;
        [SerializeField] AAGameEvent onClickedStartButton;
        [SerializeField] CurrentLevel currentLevel = null;
        [SerializeField] UIProgression currentUiProgression = null;
        [SerializeField] GlobalVector3 textScoreAnchoredPosition = null;
        [SerializeField] GlobalVector3 textScorePosition = null;
        [SerializeField] GlobalInt score = null;
        [SerializeField] GlobalBool useLogo = null;
        [SerializeField] GlobalBool displayTextLevel = null;
        [SerializeField] GlobalBool displayTextScore = null;
        [SerializeField] UIButtonStart buttonStart = null;
        [SerializeField] UITutoContainer tutoContainer = null;
        [SerializeField] UILogo logo = null;
        [SerializeField] UIGridManager uiGridManager = null;
        [SerializeField] FillImage fillImage = null;
        [SerializeField] FillImageWithIcon FillImageIcon = null;
        bool firstSetupDone = false;
        [SerializeField] GlobalBool useButtonToStart = null;

        /// <summary>
        /// Every check in this class reads the bar type through this property, so each call sees
        /// the settings asset as it is at that moment.
        /// </summary>
        [SerializeField] PROGRESSION_BAR_TYPE PROGRESSION_BAR_TYPE => settings.PROGRESSION_BAR_TYPE;

        /// <summary>
        /// Backing field for alreadyShown. It is public, so Unity serializes it.
        /// OnGameManagerStarted uses it to run its setup only once per scene.
        /// </summary>
        public bool _alreadyShown = false;
        [SerializeField] GlobalBool showTutoInEditor = null;
        public UIBandeauSuccessGameOver uiBandeau = null;
        public StarsPanel starsPanel;
        /// <summary>
        /// Awake 
        /// </summary>
        void Awake()
        {
            // Outside play mode nothing is set up and no scene handlers are registered.
            if (!Application.isPlaying)
            {
                return;
            }

            AwakeSetup();
            FirstSetup();

            // Clearing the flag on any scene load or unload lets OnGameManagerStarted run its
            // setup again in the new scene.
            SceneManager.sceneUnloaded += (arg0) =>
            {
                alreadyShown = false;
            };
            SceneManager.sceneLoaded += (arg0, mode) =>
            {
                alreadyShown = false;
            };
        }
        void Start()
        {
            // The panel starts hidden. OnGameManagerStarted or DOUIBonusLevelAnim shows it.
            container.Hide();
        }
        /// <summary>
        /// Activates only the widget that matches the bar type and stores it as
        /// currentUiProgression. For example, with BAR only fillImage stays active. With NOTHING
        /// the reference is cleared, so the forwarding methods depend on their NOTHING checks or
        /// null tests.
        /// </summary>
        void AwakeSetup()
        {
            uiBandeau.imagePanel.color = settings.bonusLevelBandeauColor;
            fillImage.gameObject.SetActive(PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.BAR);
            FillImageIcon.gameObject.SetActive(PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.BAR_ICON);
            uiGridManager.gameObject.SetActive(PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.GRIDS);
            if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.NOTHING)
            {
                currentUiProgression = null;
                return;
            }
            else if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.BAR)
                currentUiProgression = fillImage;
            else if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.BAR_ICON)
                currentUiProgression = FillImageIcon;
            else if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.GRIDS)
                currentUiProgression = uiGridManager;
        }
        public void OnScoreUpdated()
        {
            if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.NOTHING) return;
            if (currentUiProgression)
                currentUiProgression.OnScoreUpdated();
        }
        public void DOOnStart()
        {
            if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.NOTHING) return;
            if (currentUiProgression)
                currentUiProgression.DOOnStart();

            // With bar type NOTHING, the early return above also skips ShowTuto.
            ShowTuto();
        }
        /// <summary>
        /// Passes the widgets that AwakeSetup deactivated, and the logo when useLogo is false, to
        /// DestroyIfInPlayMode. firstSetupDone is set only in OnGameManagerStarted, so the call
        /// from Awake always goes through. Later code reaches the logo only behind useLogo checks
        /// or a Unity null test.
        /// </summary>
        void FirstSetup()
        {
            if (!firstSetupDone)
            {
                if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.NOTHING)
                {
                    fillImage.gameObject.DestroyIfInPlayMode();
                    FillImageIcon.gameObject.DestroyIfInPlayMode();
                    uiGridManager.gameObject.DestroyIfInPlayMode();
                }
                else if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.BAR)
                {
                    FillImageIcon.gameObject.DestroyIfInPlayMode();
                    uiGridManager.gameObject.DestroyIfInPlayMode();
                }
                else if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.BAR_ICON)
                {
                    fillImage.gameObject.DestroyIfInPlayMode();
                    uiGridManager.gameObject.DestroyIfInPlayMode();
                }
                else if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.GRIDS)
                {
                    fillImage.gameObject.DestroyIfInPlayMode();
                    FillImageIcon.gameObject.DestroyIfInPlayMode();
                }

                if (!useLogo.Get())
                    logo.gameObject.DestroyIfInPlayMode();

            }
        }
        public void Setup()
        {
            if (!Application.isPlaying)
            {
                return;
            }

            // Kills the logo's running tweens before the reset to full alpha and 0.65 scale.
            // Otherwise a hide tween from a previous start could finish over this reset.
            if (useLogo.Get())
            {
                logo.gameObject.SetActive(true);
                logo.canvasGroup.alpha = 1;
                logo.transform.DOKill();
                logo.transform.localScale = .65f * Vector3.one;
            }

            // With a start button, the tutorial box is deactivated. Without one, the tutorial
            // shows at once and WaitForTouch waits for the first press to raise the start event.
            if (useButtonToStart.Get())
            {
                buttonStart.Show();
                buttonStart.gameObject.SetActive(true);
                if (tutoContainer)
                    tutoContainer.gameObject.SetActive(false);
            }
            else
            {
                buttonStart.gameObject.SetActive(false);
                if (tutoContainer)
                    tutoContainer.gameObject.SetActive(true);
                ShowTuto();

                StartCoroutine(WaitForTouch());
            }

            // Level-text visibility follows displayTextLevel through both activation and alpha, so
            // the fade in On_TouchStart starts from 1.
            if (PROGRESSION_BAR_TYPE != PROGRESSION_BAR_TYPE.NOTHING)
            {
                currentUiProgression.textLevel.gameObject.SetActive(displayTextLevel.Get());
                currentUiProgression.textLevel.alpha = displayTextLevel.Get() ? 1 : 0;
            }
        }
        /// <summary>
        /// Only true is handled; false does nothing.
        /// </summary>
        public void OnGameHasStarted(bool isStarted)
        {
            if (isStarted)
            {
                if (logo)
                {
                    logo.Hide();
                }

                if (currentUiProgression)
                {
                    currentUiProgression.textLevel.gameObject.SetActive(false);
                }

                // The bandeau is faded only while it is visible, such as after DOUIBonusLevelAnim.
                // Alpha goes to 0 over 0.48 s and the Y scale to 0 over 0.5 s. The bandeau is
                // deactivated when the scale tween completes.
                if (uiBandeau.gameObject.activeInHierarchy)
                {
                    var t = uiBandeau.transform;
                    // Killing the transform's tweens first stops a running scale-in, so its
                    // completion callback cannot reset the scale over this hide.
                    t.transform.DOKill();
                    uiBandeau.text.DOKill();
                    uiBandeau.GetComponent<CanvasGroup>().DOFade(0, .08f * 6).SetEase(Ease.OutBack);
                    t.transform.DOScaleY(0, .1f * 5).SetEase(Ease.OutBack).OnComplete(() =>
                    {
                        uiBandeau.gameObject.SetActive(false);
                    });

                    if (currentUiProgression)
                        currentUiProgression.DOSetupForBonusLevel();
                }

                alreadyShown = true;

                // With a start button, the widget is not told here that the game started.
                if (!useButtonToStart.Get())
                    if (currentUiProgression)
                        currentUiProgression.OnGameHasStarted(isStarted);
            }
        }
        public bool alreadyShown { get => _alreadyShown; set => _alreadyShown = value; }
        bool freshLaunch = true;

        /// <summary>
        /// The first call sets alreadyShown, and later calls return early until a scene load or
        /// unload clears it. OnGameHasStarted also sets the flag, so a start that comes before this
        /// call blocks it as well.
        /// </summary>
        public void OnGameManagerStarted()
        {
            if (alreadyShown)
                return;

            freshLaunch = false;
            uiBandeau.gameObject.SetActive(false);

            Setup();

            firstSetupDone = true;
            alreadyShown = true;
            if (useButtonToStart.Get())
            {
                container.Show();
            }
            else
            {
                container.Show();
            }
        }
        /// <summary>
        /// Maybe there are somes problem to show the tuto when game is in editor mode. To prevent that, please put this tag flag true  [showTutoInEditor]
        /// </summary>
        public void ShowTuto()
        {
            // Does nothing outside play mode or when this object is inactive. The logo is hidden
            // only when useLogo is true, because FirstSetup may have destroyed it otherwise.
            if (!Application.isPlaying) return;
            if (!gameObject.activeInHierarchy)
                return;
            if (!Application.isEditor || showTutoInEditor.Get())
                if (tutoContainer)
                    tutoContainer.Show();

            if (useLogo.Get())
                logo.Hide();
        }
        /// <summary>
        /// Polls every frame until mouse button 0 is held, then raises the start event once and
        /// hides the tutorial. Setup starts it, so each Setup without a start button adds one such
        /// coroutine.
        /// </summary>
        IEnumerator WaitForTouch()
        {
            while (true)
            {
                if (Input.GetMouseButton(0))
                {
                    break;
                }
                yield return null;
            }

            onClickedStartButton.Raise();
            if (tutoContainer)
                tutoContainer.Hide();
        }

        /// <summary>
        /// Fades the level text out over 0.3 s (0.075 × 4). It also hides the coin UI unless the
        /// reward settings keep coins visible during play.
        /// </summary>
        void On_TouchStart()
        {
            if (displayTextLevel.Get() && currentUiProgression)
                currentUiProgression.textLevel.DOFade(0, .075f * 4);

            if (!RewardManagerSettings.instance.showUiCoinsDuringGame)
            {
                RewardManager.HideUiCoins();
            }
        }
        #region API
        /// <summary>
        /// Re-activates the chosen widget and passes level and steps through, with steps defaulting
        /// to 0.
        /// </summary>
        public void Init(int currentLevel, int steps = 0)
        {
            if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.NOTHING) return;
            currentUiProgression.gameObject.SetActive(true);
            currentUiProgression.Init(currentLevel, steps);
        }
        public void Increment()
        {
            if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.NOTHING) return;
            currentUiProgression.Increment();
        }
        /// <summary>
        /// A call with no arguments binds to the parameterless overload above. This one is reached
        /// only with an explicit bool.
        /// </summary>
        public void Increment(bool isPerfect = false)
        {
            if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.NOTHING) return;
            currentUiProgression.Increment(isPerfect);
        }
        // Can increment with any float 
        public void Increment(float pourcentToAdd)
        {
            if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.NOTHING) return;
            currentUiProgression.Increment(pourcentToAdd);
        }
        public void ForceProgression(float currentProgression)
        {
            // Only the plain BAR type uses the float value; BAR_ICON and GRIDS ignore it. The int
            // overload below forwards for every type except NOTHING.
            if (PROGRESSION_BAR_TYPE != PROGRESSION_BAR_TYPE.BAR) return;
            currentUiProgression.ForceProgression(currentProgression);
        }
        public void ForceProgression(int currentProgression)
        {
            if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.NOTHING) return;
            currentUiProgression.ForceProgression(currentProgression);
        }

        public void DecrementProgression(int amount)
        {
            if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.NOTHING) return;
            currentUiProgression.DecrementProgression(amount);
        }
        public void DecrementProgression(float amount)
        {
            if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.NOTHING) return;
            currentUiProgression.DecrementProgression(amount);
        }
        #endregion
        /// <summary>
        /// Plays the bonus-level intro. It hides the stars panel and switches the widget to bonus
        /// mode. It then shows the bandeau at full alpha while the bandeau, text and reflect images
        /// animate in.
        /// </summary>
        public void DOUIBonusLevelAnim()
        {
			starsPanel.Hide();
            if (currentUiProgression)
                currentUiProgression.DOSetupForBonusLevel();
            uiBandeau.gameObject.SetActive(true);
            uiBandeau.GetComponent<CanvasGroup>().alpha = 1;
            container.Show();
            var panelParent = uiBandeau.transform;
            // The bandeau's current X scale is the target. A value of 1.2 scales uniformly from 0
            // to 1.2 over 1 s with an elastic ease and is written back on completion, so a
            // non-uniform start scale ends uniform.
            var scale = panelParent.transform.localScale.x;
            panelParent.transform.localScale = Vector3.zero;
            panelParent.transform.DOScale(scale, 1).SetEase(Ease.OutElastic).OnComplete(() => { panelParent.transform.localScale = scale * Vector3.one; });

            var pos1 = uiBandeau.text.transform.localPosition;
            // The text jumps 2000 units left and moves +2000 relative after 0.15 s. A text at x =
            // 30 goes to -1970 and back to 30, and OnComplete restores the stored position
            // exactly. The reflect images mirror this from the right.
            uiBandeau.text.transform.localPosition += -2000 * Vector3.right;
            uiBandeau.text.transform.DOLocalMoveX(2000, 1).SetRelative().SetEase(Ease.OutBack).SetDelay(.075f * 2).OnComplete(() => { uiBandeau.text.transform.localPosition = pos1; });

            var pos2 = uiBandeau.reflectImagesParent.transform.localPosition;
            uiBandeau.reflectImagesParent.transform.localPosition += 2000 * Vector3.right;
            uiBandeau.reflectImagesParent.transform.DOLocalMoveX(-2000, 1).SetRelative().SetEase(Ease.OutBack).SetDelay(.075f * 2).OnComplete(() => { uiBandeau.reflectImagesParent.transform.localPosition = pos2; });
        }
    }
}
