/*
 * Drives a level progress bar from a fractional value in _currentProgression, either tweening the
 * fill with DOTween or setting it at once, depending on a shared settings flag. Init resets the
 * value and writes the current and next level numbers, and Setup colors the bar parts. The
 * increment, decrement and force calls all pass through AnimFillImage. That method alone detects
 * reaching 1, marks the bar completed, raises the completion event and recolors the right end cap.
 * OnLevelCompleted can also mark the bar completed on a won level.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

namespace TalroDor.Internal.UI
{
    public class FillImage : UIProgression
    {
        #region Settings
        public Image     fillImage;
        [SerializeField] private Image imageRoundLeft;
        [SerializeField] private Image imageRoundLeftBorder;
        [SerializeField] private Image imageRoundRight;
        [SerializeField] private Image imageRoundRightBorder;
        [SerializeField] private Image imageFillBorder;
        [SerializeField] private TextMeshProUGUI textCurrentLevel;
        [SerializeField] private TextMeshProUGUI textNextLevel;

        /// <summary>
        /// Fraction of the bar to reach; Increment clamps it at 0 but nothing caps it at 1, so any
        /// value from 1 up counts as complete.
        /// </summary>
        private float _currentProgression = 0f;

        private Tween tweenFillImage;
        [SerializeField] private GlobalBool forceFillImageProgressionToOneWhenSuccess;

        private Settings.UI.MenuManagerSettings    settings            { get => Settings.SOSingleton<Settings.UI.MenuManagerSettings>.instance;    }
        private Settings.UI.ProgressBarSettings    progressBarSettings { get => Settings.SOSingleton<Settings.UI.ProgressBarSettings>.instance;    }
        #endregion

        #region Unity Callbacks
        private void Start()
        {
            if (!Application.isPlaying) return;

            if (progressBarSettings.useDotweenToAnimProgressionBar)
            {
                // Creating and then killing a tween leaves tweenFillImage holding a dead tween
                // rather than null when DOTween animation is on.
                tweenFillImage = fillImage.DOFillAmount(0f, 0.1f);
                tweenFillImage.Kill();
            }
            else tweenFillImage = null;

            fillImage.fillAmount = 0f;
        }
        #endregion

        #region Progression Methods
        public override void Init(int currentLevel, int steps = 0)
        {
            _currentProgression = 0f;
            base.Init(currentLevel, steps);
            fillImage.fillAmount = 0f;

            textCurrentLevel.SetText(currentLevel.ToString());
            // The right label shows the level after the current one, e.g. 7 and 8.
            textNextLevel.SetText((currentLevel + 1).ToString());
        }
        public override void Setup()
        {
            base.Setup();
            fillImage         .color = progressBarSettings.colorCircle;
            imageRoundLeft    .color = progressBarSettings.colorCircle;
            // The right end cap starts in the outline color and switches to the fill color only in
            // SetColorSuccess, which marks completion.
            imageRoundRight   .color = progressBarSettings.colorCircleOutline;
            imageRoundLeftBorder .color = progressBarSettings.colorCircleOutline;
            imageRoundRightBorder.color = progressBarSettings.colorCircleOutline;
            imageFillBorder      .color = progressBarSettings.colorCircleOutline;
        }
        public override void ForceProgression(float currentProgression)
        {
            // Once completed, the bar ignores further changes; the new value is taken as given,
            // with no clamping.
            if (completed) return;

            _currentProgression = currentProgression;
            AnimFillImage();
        }
        public override void DecrementProgression(float amount)
        {
            Increment(-amount);
        }

        public override void DecrementProgression(int amount)
        {
            // Converts a step count to a fraction of the bar, e.g. 2 steps out of 8 removes 0.25.
            DecrementProgression(amount / (1f * steps));
        }

        public override void Increment()
        {
            if (completed) return;

            // One step is 1/steps of the bar, e.g. 0.2 when steps is 5.
            Increment(1f / (1f * steps));
        }
        public override void Increment(float pourcentToAdd)
        {
            if (completed) return;

            _currentProgression += pourcentToAdd;

            if (_currentProgression < 0f) _currentProgression = 0f;

            AnimFillImage();
        }

        private void AnimFillImage()
        {
            if (progressBarSettings.useDotweenToAnimProgressionBar)
            {
                // Stops any fill tween still running, without running its completion callback, so
                // only the newest tween sets the final value and checks for completion.
                fillImage.DOKill();

                // The duration in seconds equals the distance to travel, so the fill moves at one
                // full bar per second, e.g. 0.25 to 0.5 takes 0.25 s.
                tweenFillImage = fillImage.DOFillAmount(_currentProgression, 1f * (_currentProgression - fillImage.fillAmount)).SetEase(Ease.Linear).
                    OnComplete(() =>
                    {
                        // Snaps to the exact target and only then checks for completion, so the
                        // event is raised after the animation ends.
                        fillImage.fillAmount = _currentProgression;
                        if (_currentProgression >= 1f)
                        {
                            completed = true;
                            progressionCompletedEvent.Raise();

                            SetColorSuccess();
                        }
                    });
            }
            else
            {
                fillImage.fillAmount = _currentProgression;

                if (_currentProgression >= 1f)
                {
                    completed = true;
                    progressionCompletedEvent.Raise();

                    SetColorSuccess();
                }
            }
        }

        public override void OnLevelCompleted(int level, bool success, int score)
        {
            if (success)
            {
                completed = true;
                if (forceFillImageProgressionToOneWhenSuccess.value)
                {
                    fillImage.fillAmount = 1f;
                    SetColorSuccess();
                }
            }
        }

        public void SetColorSuccess()
        {
            imageRoundRight.color = progressBarSettings.colorCircle;
        }
        #endregion

    }
}
