/*
 * Shows a three-star rating built from half-star steps. StarsPanel keeps count, the number of half
 * stars from 0 to 6, and turns each change into SetValue calls on its StarElements, where 1 means
 * half filled and 2 means full. In fullAtStart mode the panel starts at 6 and Remove1Half drains
 * it, raising starsEmptyEvent at 0. Otherwise it starts at 0 and Add1Half fills it, raising
 * starsFullEvent at 6. StarElement reads fullAtStart from its own serialized settings asset, while
 * StarsPanel reads it from the settings singleton.
 */
using TalroDor.Internal.SOEvent;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// One star, drawn as an outline image with a yellow fill image on top whose fillAmount shows
    /// empty, half or full.
    /// </summary>
    public class StarElement : MonoBehaviour
    {
        [SerializeField] private Settings.UI.StarPanelSettings settings;
        [SerializeField] private Image emptyWhite;
        [SerializeField] private Image fullYellow;

        /// <summary>
        /// Set once the star fills completely in filling mode; after that, SetValue is ignored
        /// until Init clears it.
        /// </summary>
        private bool isCompleted;

        public void ForceFullYellowValue(float v)
        {
            fullYellow.fillAmount = v;
        }

        private void Setup()
        {
            emptyWhite.sprite = settings.imageStarEmpty;
            fullYellow.sprite = settings.imageStarFull;
        }
        public void Init()
        {                               
            Setup();
            isCompleted = false;
            emptyWhite.gameObject.SetActive(true);
            fullYellow.gameObject.SetActive(true);
            fullYellow.fillAmount = 0f;
        }
        /// <summary>
        /// Pops the outline in from zero scale after the delay and sets the fill straight to full
        /// or empty, matching fullAtStart.
        /// </summary>
        public void Show(float delay)
        {
            fullYellow.gameObject.SetActive(true);
            emptyWhite.gameObject.SetActive(true);

            if (settings.fullAtStart) fullYellow.fillAmount = 1f;
            else fullYellow.fillAmount = 0f;

            emptyWhite.transform.DOKill();
            emptyWhite.transform.localScale = Vector3.zero;
            emptyWhite.transform.DOScale(1f, 0.3f).SetDelay(delay).OnComplete(() =>
            {
                emptyWhite.transform.localScale = Vector3.one;
            });
        }

        public void SetValue(int count)
        {
            if(isCompleted) return;

            // Draining mode: 1 leaves half a star and 0 empties it, with no animation; other
            // values change nothing, and the star never locks.
            if (settings.fullAtStart)
            {                
                if (count == 1)
                {                    
                    fullYellow.fillAmount = 0.5f;
                }
                else
                {
                    if (count == 0)
                    {                        
                        fullYellow.fillAmount = 0f;
                    }
                }
            }
            else
            {
                // Filling mode: 1 shows half a star; any other value fills it and locks it, so the
                // repeated SetValue(2) calls from Add1Half animate each star only once.
                if (count == 1)
                {
                    fullYellow.fillAmount = 0.5f;
                    AnimFullYellow();
                }
                else
                {
                    isCompleted = true;
                    fullYellow.fillAmount = 1f;
                    AnimFullYellow();
                }
            }
        }

        /// <summary>
        /// Pops the yellow fill from zero to full scale over 0.3 s.
        /// </summary>
        public void AnimFullYellow()
        {
            fullYellow.gameObject.SetActive(true);
            fullYellow.transform.DOKill();
            fullYellow.transform.localScale = Vector3.zero;
            fullYellow.transform.DOScale(1f, 0.3f).OnComplete(() => { fullYellow.transform.localScale = Vector3.one; });
        }

        private void AnimOutFullYellow()
        {
            fullYellow.transform.DOKill();
            fullYellow.transform.DOScale(0f, 0.3f).OnComplete(() => { fullYellow.transform.localScale = Vector3.zero; fullYellow.gameObject.SetActive(false); });
        }
    }
    public class StarsPanel : MonoBehaviour
    {
        [SerializeField] private AAGameEvent starsFullEvent;
        [SerializeField] private AAGameEvent starsEmptyEvent;
        public List<StarElement> starElements;
        [SerializeField] private CanvasGroup canvasGroup;
        /// <summary>
        /// Number of half stars currently shown, from 0 to 6; set to 6 or 0 at game start,
        /// depending on fullAtStart.
        /// </summary>
        private int count;

        [SerializeField] private GlobalBool useStarPanel;

        private GlobalVector3                   scale                   { get => starPanelSettings.scale; }
        private Settings.UI.MenuManagerSettings menuManagerSettings     { get => Settings.SOSingleton<Settings.UI.MenuManagerSettings>.instance; }
        private Settings.UI.StarPanelSettings   starPanelSettings       { get => Settings.SOSingleton<Settings.UI.StarPanelSettings>.instance; }

        private void Awake()
        {
            if (!Application.isPlaying) return;

            // Setup can destroy the panel when useStarPanel is off; Unity completes the destroy at
            // the end of the frame, so Init still runs here.
            Setup();
            Init();
            count = 0;
            // Init makes the group visible, so alpha is cleared afterwards to keep the panel
            // hidden until Show.
            canvasGroup.alpha = 0f;
        }
        private void Init()
        {
            foreach (var o in starElements) o.Init();
            transform.DOKill();
            // Collapses the panel horizontally while keeping the configured Y and Z scale, ready
            // for Show to restore the full scale.
            transform.localScale = new Vector3(0f, scale.Get().y, scale.Get().z);
            canvasGroup.alpha = 1f;
        }

        public void ForceHide()
        {
            canvasGroup.alpha = 0f;
        }

        public void OnGameManagerStarted()
        {
            Init();
            count = 0;
        }

        public void OnGameHasStarted(bool isStarted)
        {
            if (isStarted)
            {
                // Starting at 6 in draining mode lets each Remove1Half take one half star off a
                // full rating.
                if (starPanelSettings.fullAtStart) count = 6;
                else count = 0;

                if (starPanelSettings.showWhenGameHasStarted.Get()) Show();
            }
        }

        public void OnLevelCompleted(int level, bool success, int score)
        {
            if (success)
            {
                // On a win the panel grows to twice unit scale after a one-second delay; on a loss
                // it shrinks to nothing.
                transform.DOScale(2f, 0.5f).SetDelay(1f).SetEase(Ease.OutBack);
            }
            else transform.DOScale(0f, 0.5f);
        }

        public void Show()
        {
            for (int i = 0; i < 3; i++)
            {
                // Stars pop in one after another at 0, 0.15 and 0.3 s.
                starElements[i].Show(i * 0.15f);
            }
            canvasGroup.alpha = 1f;
            transform.DOKill();
            transform.localScale = scale.Get();
        }
        public void Hide()
        {
            transform.DOKill();
            // Squashes the panel horizontally over one second, then hides it and zeroes its scale.
            transform.DOScaleX(0f, 1f).OnComplete(() =>
            {
                canvasGroup.alpha = 0f;
                transform.localScale = Vector3.zero;
            });
        }

        private void Setup()
        {
            if (!Application.isPlaying) return;

            if (!useStarPanel.Get())
            {
                Destroy(gameObject);
            }
        }

        #region Anim
        public void Remove1Half()
        {
            // Active only in draining mode; each call removes half a star, starting from the
            // rightmost, e.g. going from 6 to 5 halves star 2 and reaching 4 empties it.
            if (!starPanelSettings.fullAtStart) return;

            count--;

            if (count == 5)
            {
                starElements[2].SetValue(1);             
            }
            else
            {
                if (count == 4)
                {
                    starElements[2].SetValue(0);
                }
                else
                {
                    if (count == 3)
                    {
                        starElements[1].SetValue(1);
                    }
                    else
                    {
                        if (count == 2)
                        {
                            starElements[1].SetValue(0);
                        }
                        else
                        {
                            if (count == 1)
                            {
                                starElements[0].SetValue(1);
                            }
                            else
                            {
                                if (count == 0)
                                {
                                    starElements[0].SetValue(0);
                                    // Counts below 0 match no branch, so the empty event fires
                                    // only on reaching 0.
                                    starsEmptyEvent.Raise();
                                }
                            }
                        }
                    }
                }
            }
        }
        public void Add1Half()
        {
            // Active only in filling mode; each call adds half a star from the left, e.g. a count
            // of 3 leaves star 0 full and star 1 half.
            if (starPanelSettings.fullAtStart) return;

            count++;

            if (count == 1)
            {              
                starElements[0].SetValue(1);
            }
            else
            {
                if (count == 2)
                {
                    starElements[0].SetValue(2);
                }
                else
                {
                    if (count == 3)
                    {
                        starElements[0].SetValue(2);
                        starElements[1].SetValue(1);
                    }
                    else
                    {
                        if (count == 4)
                        {
                            starElements[0].SetValue(2);
                            starElements[1].SetValue(2);
                        }
                        else
                        {
                            if (count == 5)
                            {
                                starElements[0].SetValue(2);
                                starElements[1].SetValue(2);
                                starElements[2].SetValue(1);
                            }
                            else if (count == 6)
                            {
                                starElements[0].SetValue(2);
                                starElements[1].SetValue(2);
                                starElements[2].SetValue(2);                              
                                // Counts past 6 match no branch, so the full event fires only on
                                // the step that reaches 6.
                                starsFullEvent.Raise();
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
