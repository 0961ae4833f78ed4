/*
 * Base class for progression-bar UI that owns the level label, the score label and the bar
 * container. The progress methods are empty virtual hooks for subclasses. The score label shows
 * the shared GlobalInt score, and Awake publishes its starting positions into GlobalVector3
 * assets. PROGRESSION_BAR_TYPE NOTHING turns off the score fade and pulse methods.
 * showProgressionWhenGameHasStarted collapses the bar in OnGameManagerStarted, grows it when the
 * game starts and shrinks it when the game stops, raising the bar tween events around each tween.
 */
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Settings.UI;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace TalroDor.Internal.UI
{
    public class UIProgression : AAMonoBehaviour
    {
        [SerializeField] private AAGameEvent barTweenScaleInStart;
        [SerializeField] private AAGameEvent barTweenScaleInEnd;
        [SerializeField] private AAGameEvent barTweenScaleOutStart;
        [SerializeField] private AAGameEvent barTweenScaleOutEnd;
        [SerializeField] private GlobalInt score;
        [SerializeField] private GlobalBool displayTextScore;
        [SerializeField] private GlobalVector3 textScoreAnchoredPosition;
        [SerializeField] private GlobalVector3 textScorePosition;
        public AAGameEvent progressionCompletedEvent;
        [SerializeField] internal bool completed;
        [SerializeField] internal CanvasGroup canvasGroup;
        [SerializeField] internal RectTransform containerBar;
        [SerializeField] internal TextMeshProUGUI textLevel;
        [SerializeField] private TextMeshProUGUI textScore;
        [SerializeField] internal int currentStep;
        [SerializeField] internal int steps;
        [SerializeField]
        private PROGRESSION_BAR_TYPE PROGRESSION_BAR_TYPE => settings.PROGRESSION_BAR_TYPE;
        private MenuManagerSettings settings => Settings.SOSingleton<MenuManagerSettings>.instance;
        /// <summary>
        /// Guards the score pulse so only one runs at a time.
        /// </summary>
        private protected bool                      tweenScaleTextScoreIsTweening;

        /// <summary>
        /// Awake does nothing further when no score label is assigned.
        /// </summary>
        private void Awake()
        {
            if (!textScore) return;
            textScore.SetText(score.value.ToString());
            
            textScore.gameObject.SetActive(displayTextScore.value);
            // Records the label's starting anchored and world positions in the GlobalVector3
            // assets for readers outside this class.
            textScoreAnchoredPosition.value = textScore.rectTransform.anchoredPosition;
            textScorePosition.value = textScore.transform.position;
            // With any bar type other than NOTHING, the label starts transparent and DOOnStart
            // later fades it in.
            if (PROGRESSION_BAR_TYPE != PROGRESSION_BAR_TYPE.NOTHING)
            {
                textScore.alpha = 0;
            }
        }
        
        private void On_TouchStart()
        {
            if (displayTextScore.value)
            {
                textScore.DOFade(1, 1f);
            }
            else
            {
                textScore.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Killing a running pulse skips its OnComplete, so the flag is cleared here by hand;
        /// otherwise later score updates would never pulse again. SetUpdate(true) keeps the fade
        /// running regardless of Time.timeScale.
        /// </summary>
        public void DOOnStart()
        {
            if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.NOTHING) return;
            tweenScaleTextScoreIsTweening = false;
            textScore.DOKill();
            textScore.transform.DOKill();
            textScore.transform.localScale = Vector3.one;
            textScore.DOFade(1, .3f).SetUpdate(true);
        }
        
        public void OnScoreUpdated()
        {
            if (PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.NOTHING) return;
            textScore.SetText(score.value.ToString());
            
            // The text always updates, but a new pulse is skipped while one runs. The pulse scales
            // the label from 1 to 1.2 and back in two 0.1s halves, then clears the flag.
            if (tweenScaleTextScoreIsTweening) return;
            tweenScaleTextScoreIsTweening = true;
            textScore.transform.localScale = Vector3.one;
            textScore.transform.DOScale(Vector3.one * 1.2f, .1f).SetLoops(2, LoopType.Yoyo).SetUpdate(true).OnComplete(() => tweenScaleTextScoreIsTweening = false);
        }

        /// <summary>
        /// For example, Init(3) shows "LEVEL 3" with zero steps. The label's scale is restored
        /// because OnGameHasStarted(false) shrinks it to 0.
        /// </summary>
        public virtual void Init(int currentLevel, int steps = 0)
        {
            completed = false;
            this.steps = steps;
            currentStep = 0;
            if (textLevel)
            {
                textLevel.SetText("LEVEL " + currentLevel);
                textLevel.transform.localScale = Vector3.one;
            }

            Setup();
        }

        /// <summary>
        /// Reactivates the label so the fade is visible and kills pending fades and pulses so they
        /// cannot override it. The label fades to 0 alpha but stays active.
        /// </summary>
        public virtual void HideTextScore()
        {
            textScore.gameObject.SetActive(true);
            textScore.DOKill();
            textScore.transform.DOKill();
            textScore.transform.localScale = Vector3.one;
            textScore.DOFade(0, .3f).SetUpdate(true);
        }

        public virtual void ShowTextScore()
        {
            textScore.gameObject.SetActive(true);
            textScore.DOKill();
            textScore.transform.DOKill();
            textScore.transform.localScale = Vector3.one;
            textScore.DOFade(1, .3f).SetUpdate(true);
        }

        public virtual void Setup()
        {
            if (textLevel)
            {
                textLevel.color = settings.textLevelColor;
            }
            
            if (textScore)
            {
                textScore.color = settings.textScoreColor;
            }
        }

        /// <summary>
        /// The base class leaves all progress hooks empty, so calling them on a plain UIProgression
        /// does nothing.
        /// </summary>
        public virtual void Increment(float pourcentToAdd)
        {
        }

        public virtual  void Increment(bool isPerfect = false)
        {
        }

        public virtual  void Increment()
        {
        }

        public virtual void ForceProgression(float currentProgression)
        {
        }
        
        public virtual void ForceProgression(int currentProgressionInt)
        {
        }

        public virtual void DecrementProgression(int amount)
        {
        }

        public virtual void DecrementProgression(float amount)
        {
        }

        public virtual void OnLevelCompleted(int level, bool success, int score)
        {
        }

        public virtual void DOSetupForBonusLevel()
        {
        }
        
        private void OnEnable()
        {
            // Outside play mode, enabling leaves the bar untouched; in play mode, every enable
            // reapplies the starting bar scale.
            if (!Application.isPlaying) return;
            OnGameManagerStarted();
        }

        public virtual void OnGameManagerStarted()
        {
            if (settings.showProgressionWhenGameHasStarted)
            {
                // A collapsed width gives OnGameHasStarted(true) a bar to grow from 0 to full
                // width.
                containerBar.localScale = new Vector3(0f, 1f, 1f);
            }
            else
            {
                containerBar.localScale = Vector3.one;
            }
        }
        
        public virtual void OnGameHasStarted(bool isStarted)
        {
            if (isStarted)
            {
                if (settings.showProgressionWhenGameHasStarted)
                {
                    barTweenScaleInStart.Raise();
                    // Grows the width to 1 over 0.5s with a bounce after a 0.15s delay. On
                    // completion it snaps the scale to exactly one and then raises the end event.
                    containerBar.DOScaleX(1, 0.5f).SetEase(Ease.OutBounce).SetDelay(.15f).OnComplete(() =>
                    {
                        containerBar.localScale = Vector3.one;
                        barTweenScaleInEnd.Raise();
                    });
                }
            }
            else
            {
                if (settings.showProgressionWhenGameHasStarted)
                {
                    // The level label shrinks together with the whole bar; Init restores its
                    // scale.
                    textLevel.DOScale(0f, 0.5f).SetEase(Ease.InBack).SetDelay(.15f);
                    barTweenScaleOutStart.Raise();
                    containerBar.DOScale(0f, 0.5f).SetEase(Ease.InBack).SetDelay(.15f).OnComplete(() =>
                    {
                        containerBar.localScale = Vector3.zero;
                        barTweenScaleOutEnd.Raise();
                    });
                }
            }
        }
    }
}
