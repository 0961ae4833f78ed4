/*
 * Drives a step-counting progress bar with an icon, optional step text and three star markers
 * placed along it. Init resets the fill and, when stars are on, initializes the markers and hides
 * the stars panel. Increment, ForceProgression and DecrementProgression each update currentStep,
 * refresh the text, set the fill to currentStep over steps and pass that fill to the markers
 * through CheckStars. Setup writes shared state: with stars on, it sets useStarPanel and clears
 * the star panel's fullAtStart, so stars fill up from empty. On a won level, the stars panel
 * appears after a one-second delay showing the stars the markers earned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace TalroDor.Internal.UI
{
    public class FillImageWithIcon : UIProgression
    {
        #region Settings
        [SerializeField] private Image[] imagesOutline;
        [SerializeField] private Image[] imageBack;
        [SerializeField] private TextMeshProUGUI textProgression;
        [SerializeField] private Image icon;
        [SerializeField] private Image iconBonus;
        [SerializeField] private Transform iconParent;
        [SerializeField] private Transform iconParentShadow;
        [SerializeField] private GameObject[] iconToShowOrNot;
        public StarsPanel starsPanel;
        public Image fillImage;

        [SerializeField] private StarFillIconParent[] starParents;
        /// <summary>
        /// Icon scale captured in Awake; the increment pulse scales relative to it and then returns
        /// to it.
        /// </summary>
        private Vector3 scaleIcon;

        [SerializeField] private GlobalBool useStarPanel;
        [SerializeField] private GlobalBool forceFillImageProgressionToOneWhenSuccess;

        private Settings.UI.MenuManagerSettings settings { get => Settings.SOSingleton<Settings.UI.MenuManagerSettings>.instance; }
        #endregion

        #region Unity CallBacks
        private void Awake()
        {
            scaleIcon = icon.transform.localScale;
        }
        private void UpdateText()
        {
            // The text reads as current over total, e.g. 3/10.
            if (settings.progressBarIconSettings.showTextProgression) textProgression.SetText(currentStep + "/" + steps);
        }
        #endregion

        #region Prog Methods
        public override void Init(int currentLevel, int steps)
        {
            base.Init(currentLevel, steps);
            fillImage.fillAmount = 0f;
            UpdateText();

            if (settings.progressBarIconSettings.useStars)
            {
                // Each marker gets its own threshold from settings plus the shared weLoseStars
                // flag.
                starParents[0].Init(settings.progressBarIconSettings.stars1Value, settings.progressBarIconSettings.weLoseStars);
                starParents[1].Init(settings.progressBarIconSettings.stars2Value, settings.progressBarIconSettings.weLoseStars);
                starParents[2].Init(settings.progressBarIconSettings.stars3Value, settings.progressBarIconSettings.weLoseStars);

                // The stars panel stays hidden and disabled during play until OnLevelCompleted
                // reactivates it.
                starsPanel.gameObject.SetActive(false);
                starsPanel.enabled = false;
            }
        }
        #endregion

        #region Private
        private void DOScale(Transform t)
        {
            if (!settings.progressBarIconSettings.scaleIcon) return;

            t.DOKill();

            // Resetting to unit scale before the yoyo makes each pulse go from 1 to 1.03 and back,
            // even when an earlier pulse was cut off.
            t.localScale = Vector3.one;
            t.DOScale(1.03f, 0.1f).SetLoops(2, LoopType.Yoyo);
        }
        #endregion

        #region Increment / Decrement
        public override void ForceProgression(int currentProgressionInt)
        {
            if (completed) return;
            currentStep = currentProgressionInt;

            // Only the lower bound is clamped here; a value equal to steps completes the bar and
            // raises the completion event.
            if (currentStep < 0) currentStep = 0;

            UpdateText();

            if (currentStep == steps)
            {
                fillImage.fillAmount = 1f;
                completed = true;
                progressionCompletedEvent.Raise();
            }
            else
            {
                fillImage.fillAmount = (1f * currentStep) / (1f * steps);
            }

            CheckStars();
        }
        public override void DecrementProgression(float amount)
        {
            // The float amount is truncated to whole steps, e.g. 2.7 removes 2.
            DecrementProgression((int)amount);
        }
        public override void DecrementProgression(int amount)
        {
            currentStep -= amount;
            if (currentStep < 0) currentStep = 0;
            // Clamped into 0..steps so a negative amount cannot overshoot; landing on steps this
            // way still completes the bar.
            if (currentStep > steps) currentStep = steps;

            UpdateText();

            if (currentStep == steps)
            {
                fillImage.fillAmount = 1f;
                completed = true;
                progressionCompletedEvent.Raise();
            }
            else
            {
                fillImage.fillAmount = (1f * currentStep) / (1f * steps);
            }

            CheckStars();
        }
        public override void Increment()
        {
            if (completed) return;

            DOScale(iconParent);

            #region Old
            if (settings.progressBarIconSettings.scaleIcon)
            {
                icon.transform.DOKill();
                // On top of the parent pulse, the icon jumps to a random 1.2 to 1.5 times its base
                // scale and shrinks back over 0.1 s.
                icon.transform.localScale = scaleIcon * AARandom.RandomRange(1.2f, 1.5f);
                icon.transform.DOScale(scaleIcon, .1f).OnComplete(() =>
                {
                    icon.transform.localScale = scaleIcon;
                });
            }
            #endregion

            currentStep++;
            // Extra increments stop at steps, and the completed check above blocks every call once
            // the bar is full.
            if (currentStep > steps) currentStep = steps;

            UpdateText();

            if (currentStep == steps)
            {
                fillImage.fillAmount = 1f;
                completed = true;
                progressionCompletedEvent.Raise();
            }
            else
            {
                // The fill is the step ratio, e.g. 3 of 5 steps gives 0.6.
                fillImage.fillAmount = (1f * currentStep) / (1f * steps);
            }

            CheckStars();
        }
        private void CheckStars()
        {
            if (settings.progressBarIconSettings.useStars)
            {
                // The same fill value goes to the first three markers, which received their
                // thresholds in Init.
                for (int i = 0; i < 3; i++) starParents[i].Check(fillImage.fillAmount);
            }
        }
        /// <summary>
        /// Marks the bar full without raising the completion event or updating the text and stars.
        /// </summary>
        public void SetCompleted()
        {
            completed = true;
            fillImage.fillAmount = 1f;
        }
        #endregion

        #region MonoBehaviour
        private void Start()
        {
            if (!Application.isPlaying) return;

            fillImage.fillAmount = 0f;
        }
        #endregion

        #region Methods
        public override void Setup()
        {
            base.Setup();
            textProgression.gameObject.SetActive(settings.progressBarIconSettings.showTextProgression);

            foreach (var o in iconToShowOrNot) o.SetActive(settings.progressBarIconSettings.showIcon);
            foreach (var o in starParents) o.gameObject.SetActive(settings.progressBarIconSettings.useStars);

            if (settings.progressBarIconSettings.useStars) 
            { 
                useStarPanel.value = true;
                // Writes into the shared StarPanelSettings, so the star panel fills stars up from
                // empty instead of draining them from full.
                Settings.SOSingleton<Settings.UI.StarPanelSettings>.instance.fullAtStart = false;
            }

            if (settings.progressBarIconSettings.useStars)
            {
                // Each marker sits at its threshold along the bar: start from the bar's anchored
                // position, step back half its width, then go forward width times the threshold;
                // e.g. width 400 and threshold 0.75 give an offset of -200 + 300 = +100.
                float taille = fillImage.GetComponent<RectTransform>().rect.size.x;
                starParents[0].rectTransform().anchoredPosition = fillImage.rectTransform.anchoredPosition - 0.5f * taille * Vector2.right + taille * settings.progressBarIconSettings.stars1Value * Vector2.right;
                starParents[1].rectTransform().anchoredPosition = fillImage.rectTransform.anchoredPosition - 0.5f * taille * Vector2.right + taille * settings.progressBarIconSettings.stars2Value * Vector2.right;
                starParents[2].rectTransform().anchoredPosition = fillImage.rectTransform.anchoredPosition - 0.5f * taille * Vector2.right + taille * settings.progressBarIconSettings.stars3Value * Vector2.right;
            }

            foreach (var i in imagesOutline) i.color = settings.progressBarIconSettings.colorBarIconOutline;
            foreach (var i in imageBack) i.color = settings.progressBarIconSettings.colorBarIconBack;
            if (settings.progressBarIconSettings.showTextProgression) textProgression.color = settings.progressBarIconSettings.colorBarIconOutline;
            icon.sprite = settings.progressBarIconSettings.spriteBarIcon;
            icon.color = settings.progressBarIconSettings.colorBarIconSpriteColor;
            fillImage.color = settings.progressBarIconSettings.colorBarIconMain;

            // Icon swaps and tween kills happen only in play mode, so calling Setup outside play
            // leaves those objects unchanged.
            if (Application.isPlaying)
            {
                icon.gameObject.SetActive(true);
                iconBonus.gameObject.SetActive(false);
                iconBonus.transform.DOKill();
            }
        }

        public override void OnLevelCompleted(int level, bool success, int score)
        {
            if (success)
            {
                if (forceFillImageProgressionToOneWhenSuccess.value)
                {
                    fillImage.fillAmount = 1f;
                    // The back images take the fill color, so the bar reads as completely filled.
                    foreach(var i in imageBack) i.color = fillImage.color;
                }

                if (settings.progressBarIconSettings.useStars)
                {
                    starsPanel.transform.DOKill();
                    // After one second the panel is shown, and each enabled marker fills a star in
                    // reverse order: marker 0 maps to star element 2, and marker 2 to element 0.
                    DOVirtual.DelayedCall(1f, () => 
                    { 
                        starsPanel.gameObject.SetActive(true);
                        starsPanel.Show();
                        for (int i = 0; i < 3; i++)
                        {
                            if (starParents[i].IsEnabled()) starsPanel.starElements[2 - i].ForceFullYellowValue(1f);
                        }
                    });
                }
            }
        }

        public override void DOSetupForBonusLevel()
        {
            // Recolors the bar with the bonus-level colors and swaps in the bonus icon, which
            // spins endlessly around its local Y axis, one full turn every 3 s.
            foreach (var i in imageBack) i.color = settings.bonusLevelProgressionBackColor;
            fillImage.color = settings.bonusLevelProgressionFillColor;

            icon.gameObject.SetActive(false);
            iconBonus.gameObject.SetActive(true);
            iconBonus.transform.DOKill();
            iconBonus.transform.localRotation = Quaternion.identity;
            iconBonus.transform.DORotate(-360f * Vector3.up, 3f, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
        }
        #endregion
    }
}
