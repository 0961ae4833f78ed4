/*
 * Shows a countdown as fill on every child Image. First initialization collects and hides them,
 * StartCountdown shows them only for a positive delay, and each tick sets their fill before the
 * base tick.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace TalraTia.Tech.Times
{
    public class DelayBar : Delay
    {
        private List<Image> images;
        public bool isInversed = default;

        #region Initialize

        protected override void Initialize()
        {
            // The guard stops a repeated Initialize from collecting the images again.
            if (!isInitialized)
            {
                images = GetComponentsInChildren<Image>().ToList();
                images.ForEach(x => x.enabled = false);
            }

            base.Initialize();
        }
        #endregion

        #region Start Countdown

        public override void StartCountdown()
        {
            base.StartCountdown();
            if (images.Count > 0)
            {
                images.ForEach(x => x.enabled = delay > 0f);
            }
        }

        #endregion

        #region Tick
        protected override void Tick(Timer _timer)
        {
            UpdateImage(_timer.PastNormalized);
            base.Tick(_timer);
        }

        private void UpdateImage(float _pourcentage)
        {
            if (isInversed)
            {
                // With isInversed, 0.25 elapsed gives a fill of 0.75, so the bar empties instead
                // of filling.
                _pourcentage = 1 - _pourcentage;
            }
            if (images.Count > 0)
            {
                images.ForEach(x => x.fillAmount = _pourcentage);
            }
        }

        #endregion
    }
}
