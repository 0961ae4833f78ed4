/*
 * One cell of a grid-style progress bar, switching between a locked look and an unlocked look,
 * with a star that can pop in. SetActivated and SetDefault toggle unlockedGO and lockedGO and
 * record the matching STATE; SetDefault also hides the star. The reflect overlay always follows
 * lockedGO.activeInHierarchy, so it shows only while the locked visuals are actually visible.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TalroDor.Internal.Settings.UI;

namespace TalroDor.Internal.UI
{
    public class GridProgressionElement : AAMonoBehaviour
    {
        public STATE state;
        
        public Image      imageLineBackground;
        public GameObject unlockedGO;
        public Image      imageBorderUNLOCKED;
        public Image      imageFillUNLOCKED;
        public Image      imageStar;
        public GameObject lockedGO;
        public GameObject reflectGO;
        public Image      imageFillLOCKED;
        public Canvas     myCanvas;

        private MenuManagerSettings settings => Settings.SOSingleton<MenuManagerSettings>.instance;

        /// <summary>
        /// Colors come from progressBarGridSettings in MenuManagerSettings. Overriding sorting with
        /// order 1 draws this cell's canvas above sibling canvases left at the default order 0.
        /// </summary>
        private void Setup()
        {
            imageBorderUNLOCKED.color = settings.progressBarGridSettings.colorCircleOutlineStart;
            imageFillUNLOCKED.color = settings.progressBarGridSettings.colorCircleUnlockedBack;
            imageFillLOCKED.color = settings.progressBarGridSettings.colorLineBackground;

            // activeInHierarchy is also false while any parent is inactive, so the overlay turns
            // off in that case too.
            reflectGO.SetActive(lockedGO.activeInHierarchy);
            myCanvas.overrideSorting = true;
            myCanvas.sortingOrder = 1;
        }

        public void SetActivated()
        {
            state = STATE.ACTIVATED;
            unlockedGO.gameObject.SetActive(true);
            lockedGO.gameObject.SetActive(false);
            reflectGO.SetActive(lockedGO.activeInHierarchy);
        }
        
        public void SetDefault()
        {
            state = STATE.DEFAULT;
            ActivateStar(false);
            unlockedGO.gameObject.SetActive(false);
            lockedGO.gameObject.SetActive(true);
            reflectGO.SetActive(lockedGO.activeInHierarchy);
        }

        public void ActivateStar(bool _activate)
        {
            if (_activate)
            {
                // A relative DOScale of -0.2 over 0.3s with two yoyo loops shrinks the star by 0.2
                // per axis and then restores it, for example 1.2 to 1.0 and back to 1.2. The star
                // is activated only when the tween starts, after the 0.3s delay, and completion
                // pins its scale at 1.2.
                imageStar.transform.DOScale(-.2f, .3f).SetLoops(2, LoopType.Yoyo).SetDelay(.3f).SetRelative().OnStart(() =>
                {
                    imageStar.gameObject.SetActive(true);
                }).OnComplete(() =>
                {
                    imageStar.transform.localScale = Vector3.one * 1.2f;
                });
            }
            else
            {
                imageStar.gameObject.SetActive(false);
            }
        }

        public enum STATE
        {
            DEFAULT,
            ACTIVATED,
            DISABLED
        }
    }
}
