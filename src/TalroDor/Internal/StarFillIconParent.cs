/*
 * Shows or hides a star depending on how progression compares with a threshold value. Init saves
 * the star's first local position and color, restores them on later calls, and then runs a check
 * at zero progress. In losing mode the star stays while progression is at or below value; once
 * progression passes it, the star slides down and fades out, and alreadyAnim blocks further checks
 * until the next Init. Otherwise the star shows while value is at least progression. For example,
 * with value 0.5 it shows at 0.3 and hides at 0.6.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace TalroDor.Internal
{

    public class StarFillIconParent : MonoBehaviour
    {
        public Image bar;
        public Image star;
        public float value;
        public bool weLoseStars;

        Vector3 starPosition;
        bool alreadyAnim;
        bool starShown;
        bool isInit;
        Color color;

        public void Init(float value, bool weLoseStars)
        {
            this.value = value;
            this.weLoseStars = weLoseStars;
            alreadyAnim = false;
            starShown = false;
            star.transform.DOKill();
            star.transform.localScale = Vector3.one;
            if (!isInit)
            {
                starPosition = star.transform.localPosition;
                color = star.color;
            }
            else
            {
                star.transform.localPosition = starPosition;
                star.color = color;
            }
            isInit = true;
            Check(0f);
        }

        public void Check(float progression)
        {
            if (alreadyAnim)
            {
                return;
            }

            if (weLoseStars)
            {
                if (progression <= value)
                {
                    star.gameObject.SetActive(true);
                }
                else
                {
                    alreadyAnim = true;
                    // SetRelative makes -0.3 a downward offset in world space from the current
                    // position, not an absolute y.
                    star.transform.DOMoveY(-0.3f, 0.5f).SetRelative();
                    star.DOFade(0f, 0.5f).OnComplete(()=> 
                    {
                        star.gameObject.SetActive(false);
                    });
                }
                return;
            }

            star.gameObject.SetActive(value >= progression);
            if (value >= progression)
            {
                star.gameObject.SetActive(true);
                // From() fades alpha up from 0 to its current value; starShown limits this to the
                // moment the star reappears, not every Check.
                if (!starShown) star.DOFade(0f, 0.5f).From();
                starShown = true;
            }
            else
            {
                starShown = false;
                star.gameObject.SetActive(false);
            }
        }
        public bool IsEnabled()
        {
            return star.gameObject.activeInHierarchy;
        }
    }
}
