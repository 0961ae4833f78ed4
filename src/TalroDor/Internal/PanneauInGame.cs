/*
 * Slows the game to half speed when the player enters the trigger and restores normal speed when
 * drawing stops. OnTriggerEnter ignores colliders that have no PlayerBase parent with GetIsPlayer
 * true. StopSlowDown does nothing until such an entry has happened; after that it sets timeScale
 * back to 1 and disables the listed behaviours and itself.
 */
using UnityEngine;
using TalroDor.DrawClimber;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace TalroDor.Internal
{
    public class PanneauInGame : MonoBehaviour
    {
        public Collider collider;

        bool isEntered;
        public MonoBehaviour[] toDisableWhenStopSlowDown;

        void OnTriggerEnter(Collider other)
        {
            print("other = " + other.name);
            PlayerBase player = other.GetComponentInParent<PlayerBase>();
            if (player == null || !player.GetIsPlayer()) { return; }

            isEntered = true;
            collider.enabled = false;

            StartSlowDown();
        }

        public void OnStopDrawing()
        {
            StopSlowDown();
        }

        public void StartSlowDown()
        {
            Time.timeScale = .5f;
        }

        public void StopSlowDown()
        {
            if (!isEntered) return;
            Time.timeScale = 1f;

            foreach (MonoBehaviour m in toDisableWhenStopSlowDown) {
                m.enabled = false;
            }

            enabled = false;
        }
    }
}
