/*
 * Drives a stepped progress bar. Init picks how many pooled grid elements are shown and colors the
 * bar from the menu settings. ForceProgression, Increment and DecrementProgression then move
 * currentStep and bring every shown element in line with it. Each of these three methods activates
 * the elements below currentStep, resets the rest and pops the newest one; once currentStep
 * reaches the number of shown elements, it calls SetCompleted and raises
 * progressionCompletedEvent. SetCompleted sets the completed flag, which makes ForceProgression
 * and Increment ignore later calls, and plays a left-to-right pulse across the bar.
 */
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Settings.UI;
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{

    public class UIGridManager : UIProgression
    {
        /// <summary>
        /// With SetRelative, the pulse tweens add 0.25 to each axis and yoyo back. In DOScale
        /// below, 0.25 is an absolute target, so the pop passes through a quarter of full size.
        /// </summary>
        const float tweenScale = 0.25f;
        const float tweenDuration = 0.12f;
        /// <summary>
        /// Stagger between successive elements: element i starts after 0.06 * (i + 1) seconds, so
        /// the third element (i = 2) begins at 0.18 s.
        /// </summary>
        const float tweenDelay = 0.06f;


        /// <summary>
        /// Full pool of elements laid out in the bar; Init shows the first steps of them and hides
        /// the rest.
        /// </summary>
        [SerializeField] List<GridProgressionElement> gridProgressionElements;
        /// <summary>
        /// Shown subset that all progression methods iterate; Init replaces it with a new list on
        /// each call.
        /// </summary>
        [SerializeField] List<GridProgressionElement> list;

        /// <summary>
        /// Raised by Increment before currentStep changes, carrying whether the step was perfect.
        /// </summary>
        public AAGameEventBool OnGridProgressionStepCompleted;

        public Image imageRoundLeft, imageRoundLeftBorder,
            imageRoundRight, imageRoundRightBorder, imageLineBackground;
        public TextMeshProUGUI textCurrentLevel, textNextLevel;
        public GridLayoutGroup gridLayoutGroup;


        /// <summary>
        /// Read from the singleton on each access, so the color properties below follow its current
        /// values.
        /// </summary>
        MenuManagerSettings settings
        {
            get
            {
                return Settings.SOSingleton<MenuManagerSettings>.instance;
            }
        }
        Color colorLineBackground => settings.progressBarGridSettings.colorLineBackground;
        Color colorCircleStart => settings.progressBarGridSettings.colorCircleStart;
        Color colorOutlineStart => settings.progressBarGridSettings.colorCircleOutlineStart;
        Color colorCircle => settings.progressBarGridSettings.colorCircle;
        Color colorOutline => settings.progressBarGridSettings.colorCircleOutline;

        /// <summary>
        /// Pushes the configured colors onto the bar; the right circle gets the plain colors here
        /// and switches to the start colors in SetCompleted.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
            imageLineBackground.color = colorLineBackground;

            foreach(var item in gridProgressionElements)
            {
                item.imageLineBackground.color = colorLineBackground;
            }

            imageRoundLeft.color = colorCircleStart;
            imageRoundLeftBorder.color = colorOutlineStart;
            imageRoundRight.color = colorCircle;
            imageRoundRightBorder.color = colorOutline;
        }

        public void SetColorRoundLeft(Color c)
        {
            imageRoundLeft.color = c;
        }
        public void SetColorRoundRight(Color c)
        {
            imageRoundRight.color = c;
        }
        public override void OnGameHasStarted(bool gameHasStarted)
        {
            base.OnGameHasStarted(gameHasStarted);

            if(gameHasStarted)
            {
                // Each shown element is reset, then its locked fill pulses once (grows by 0.25 and
                // returns) with a staggered delay, giving a wave along the bar. DOKill and the
                // scale reset keep repeated calls from stacking relative tweens.
                for(int i = 0; i < list.Count; i++)
                {
                    list[i].SetDefault();
                    list[i].imageFillLOCKED.transform.DOKill();
                    list[i].imageFillLOCKED.transform.localScale = Vector3.one;
                    list[i].imageFillLOCKED.transform.DOScale(tweenScale, tweenDuration).SetRelative().SetDelay(tweenDelay * (i + 1)).SetLoops(2, LoopType.Yoyo);
                }
            }
        }

        /// <summary>
        /// Colors the bar, writes the current and next level numbers (level 3 shows 3 and 4) and
        /// rebuilds list. With steps left at 0, every element is hidden and list is empty, so the
        /// next ForceProgression or Increment call completes the bar at once.
        /// </summary>
        public override void Init(int currentLevel, int steps = 0)
        {
            base.Init(currentLevel, steps);

            Setup();

            textCurrentLevel.SetText(currentLevel.ToString(), true);
            textNextLevel.SetText((currentLevel + 1).ToString(), true);

            list = new List<GridProgressionElement>();

            for (int i = 0; i < gridProgressionElements.Count; i++)
            {
                // Every pool element is reset, hidden ones included, so no activated state
                // survives a re-init.
                gridProgressionElements[i].SetDefault();

                gridProgressionElements[i].gameObject.SetActive(i < steps);
                if (i < steps)
                {
                    list.Add(gridProgressionElements[i]);
                }
            }
        }


        /// <summary>
        /// Pop-in for a newly reached element: the scale snaps to zero, tweens to 0.25 and then to
        /// 1, about 0.24 s in total. DOKill first drops any tween already running on that
        /// transform.
        /// </summary>
        void DOScale(Transform t)
        {
            t.DOKill();
            t.localScale = Vector3.zero;

            t.DOScale(tweenScale, tweenDuration).OnComplete(() =>
            {
                t.DOScale(1f, tweenDuration);
            });
        }

        /// <summary>
        /// Sets the step directly instead of adding to it; negative values clamp to 0, which resets
        /// every shown element.
        /// </summary>
        public override void ForceProgression(int currentProgressionInt)
        {
            if (completed)
            {
                return;
            }

            currentStep = currentProgressionInt;//Completed level progression

            if (currentStep < 0)
            {
                currentStep = 0;
            }

            for (int i = 0; i < list.Count; i++)
            {
                if (i < currentStep)
                {
                    // Because of the state check, elements that are already activated keep their
                    // look and are not popped again, so only newly crossed elements change.
                    if (list[i].state != GridProgressionElement.STATE.ACTIVATED)
                    {
                        list[i].SetActivated();

                        // The sorting orders of the next two elements are adjusted only while they
                        // stay short of the last index. With 5 shown elements, i + 1 is set for i
                        // = 0..2 and i + 2 for i = 0..1, so the last element's order is never
                        // changed here.
                        if (i < list.Count - 1 - 1) {

                            list[i + 1].myCanvas.sortingOrder = 0;
                        }
                        if (i < list.Count - 1 - 2) {
                            list[i + 2].myCanvas.sortingOrder = 1;
                        }

                        // Only the element at currentStep - 1, the furthest one reached, gets the
                        // pop. When jumping from 0 to 3, elements 0 and 1 switch without it and
                        // element 2 pops.
                        if (i == currentStep - 1)
                        {
                            DOScale(list[i].imageFillUNLOCKED.transform);
                        }
                    }
                }
                else
                {
                    if (list[i].state != GridProgressionElement.STATE.DISABLED)
                    {
                        list[i].SetDefault();
                    }
                }
            }

            // Reaching the end also raises progressionCompletedEvent, which SetCompleted alone
            // does not, so completion through OnLevelCompleted fires no event.
            if (currentStep >= list.Count)
            {
                SetCompleted();
                progressionCompletedEvent.Raise();
            }
        }

        /// <summary>
        /// The float is truncated toward zero, so 2.7 removes 2 steps and 0.9 removes none.
        /// </summary>
        public override void DecrementProgression(float amount)
        {
            DecrementProgression((int)amount);
        }
        /// <summary>
        /// Unlike ForceProgression, this checks neither completed nor a lower bound, so currentStep
        /// can go negative, which leaves every shown element reset; the loop is the same refresh as
        /// in ForceProgression.
        /// </summary>
        public override void DecrementProgression(int amount)
        {
            currentStep -= amount;

            for (int i = 0; i < list.Count; i++)
            {
                if (i < currentStep)
                {
                    if (list[i].state != GridProgressionElement.STATE.ACTIVATED)
                    {
                        list[i].SetActivated();

                        if (i < list.Count - 1 - 1)
                        {
                            list[i + 1].myCanvas.sortingOrder = 0;
                        }
                        if (i < list.Count - 1 - 2)
                        {
                            list[i + 2].myCanvas.sortingOrder = 1;
                        }

                        if (i == currentStep - 1)
                        {
                            DOScale(list[i].imageFillUNLOCKED.transform);
                        }
                    }
                }
                else
                {
                    if (list[i].state != GridProgressionElement.STATE.DISABLED)
                    {
                        list[i].SetDefault();
                    }
                }
            }

            if (currentStep >= list.Count)
            {
                SetCompleted();
                progressionCompletedEvent.Raise();
            }
         }

        public override void Increment() {
            Increment(false);
        }
        /// <summary>
        /// After the completed guard, the step event is raised before the increment, then the
        /// shared refresh runs; a perfect step also lights the star on the element just reached.
        /// </summary>
        public override void Increment(bool isPerfect)
        {
            if (completed)
            {
                return;
            }

            OnGridProgressionStepCompleted.Raise(isPerfect);
            currentStep++;

            for (int i = 0; i < list.Count; i++)
            {
                if (i < currentStep)
                {
                    if (list[i].state != GridProgressionElement.STATE.ACTIVATED)
                    {
                        list[i].SetActivated();
                        if (i < list.Count - 1 - 1) {

                            list[i + 1].myCanvas.sortingOrder = 0;
                        }
                        if (i < list.Count - 1 - 2)
                        {

                            list[i + 2].myCanvas.sortingOrder = 1;
                        }

                        if (i == currentStep - 1)
                        {
                            DOScale(list[i].imageFillUNLOCKED.transform);
                        }
                        if(isPerfect && i == currentStep - 1)
                        {
                            list[i].ActivateStar(isPerfect);
                        }
                    }
                }
                else
                {
                    if (list[i].state != GridProgressionElement.STATE.DISABLED)
                    {
                        list[i].SetDefault();
                    }
                }
            }

            if (currentStep >= list.Count)
            {
                SetCompleted();
                progressionCompletedEvent.Raise();
            }
        }

        void DOListUpdateLogic()
        {
        }

        /// <summary>
        /// Only success counts; level and score are ignored, and a failure leaves the bar as it is.
        /// </summary>
        public override void OnLevelCompleted(int level, bool success, int score)
        {
            if (success)
            {
                SetCompleted();
            }
        }

        /// <summary>
        /// Activates every shown element regardless of currentStep and plays a wave. The left
        /// circle pulses first, each border follows after 0.06 * (i + 1) s, and the right circle
        /// follows after 0.06 * Count s; with 4 elements that is 0.24 s, the same moment as the
        /// last border.
        /// </summary>
        public void SetCompleted()
        {
            completed = true;

            imageRoundLeft.transform.DOKill();
            imageRoundLeft.transform.localScale = Vector3.one;
            imageRoundLeft.transform.DOScale(tweenScale, tweenDuration).SetRelative().SetLoops(2, LoopType.Yoyo);

            for (int i = 0; i < list.Count; i++)
            {
                list[i].SetActivated();
                list[i].imageBorderUNLOCKED.transform.DOKill();
                list[i].imageBorderUNLOCKED.transform.localScale = Vector3.one;
                list[i].imageBorderUNLOCKED.transform.DOScale(tweenScale, tweenDuration).SetRelative().SetDelay(tweenDelay * (i + 1)).SetLoops(2, LoopType.Yoyo);
            }

            imageRoundRight.transform.DOKill();
            imageRoundRight.transform.localScale = Vector3.one;
            imageRoundRight.transform.DOScale(tweenScale, tweenDuration).SetRelative().SetDelay(tweenDelay * list.Count).SetLoops(2, LoopType.Yoyo);

            // The right circle takes the same start colors that Setup gives the left circle.
            imageRoundRight.color = colorCircleStart;
            imageRoundRightBorder.color = colorOutlineStart;
        }
    }
}
