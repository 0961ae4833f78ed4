/*
 * Raises a configurable UnityEvent when the countdown ends, before the base end handling runs.
 */
using UnityEngine.Events;
namespace TalraTia.Tech.Times
{
    public class DelayEvent : Delay
    {
        public UnityEvent unityEvent;

        #region Events
        protected override void EndOfCountdown(Timer _timer)
        {
            unityEvent?.Invoke();
            base.EndOfCountdown(_timer);
        }
        #endregion
    }
}
