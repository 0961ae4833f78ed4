/*
 * Shows or hides the quest menu button by toggling its canvas and raycaster, so the object stays
 * in the scene while invisible and unclickable. Awake and OnEnable hide it unless the A/B handler
 * is initialized, the quest flag is on and a quest manager exists. ShowButton also hides it once
 * the game has started, and otherwise lights the notification when a quest is ready to claim.
 * DisplayQuests opens the quest view.
 */
using TalroDor.Internal;
using UnityEngine;
using UnityEngine.UI;


namespace TalroDor.DrawClimber
{
    public class QuestsButton : MonoBehaviour
    {
        /// <summary>
        /// ShowButton reads this to keep the button hidden while a game is running.
        /// </summary>
        [SerializeField] GlobalBool gameHasStarted;
        public GameObject Notification;

        [SerializeField] Canvas canvas;
        [SerializeField] GraphicRaycaster graphicRaycaster;

        public void DOEnableCanvas()
        {
            canvas.enabled = true;
            graphicRaycaster.enabled = true;
        }

        void Awake()
        {
            Notification.SetActive(false);
            if (!ABTestHandler.isInit || !ABTestHandler.instance.QUESTS || !QuestsManager.Instance)
            {
                HideButton();
                return;
            }

            if (ABTestHandler.isInit && !ABTestHandler.instance.QUESTS)
            {
                Destroy(gameObject);
                return;
            }
        }

        void OnEnable()
        {
            if (!ABTestHandler.isInit || !ABTestHandler.instance.QUESTS || !QuestsManager.Instance)
            {
                HideButton();
                return;
            }

            if (ABTestHandler.isInit && !ABTestHandler.instance.QUESTS)
            {
                Destroy(gameObject);
            }
        }

        public void DisplayQuests()
        {
            DalmevanSauce.TrackCustomEvent("OpenQuests");
            // Opening clears the notification; only ShowButton sets it again.
            Notification.SetActive(false);
            QuestsView.Instance.Open();
        }

        public void ShowButton()
        {
            if (gameHasStarted.value)
            {
                HideButton();
                return;
            }

            if (!ABTestHandler.instance.QUESTS)
            {
                HideButton();
                return;
            }
            if (!QuestsManager.Instance)
            {
                HideButton();
                return;
            }

            // The notification is lit when any active quest has reached its objective.
            Notification.SetActive(QuestsManager.Instance.HasQuestToClaim());
            canvas.enabled = true;
            graphicRaycaster.enabled = true;
        }

        public void HideButton()
        {
            canvas.enabled = false;
            graphicRaycaster.enabled = false;
        }

        public void OnABTesstInitialized()
        {
            // Deactivates the whole object rather than only hiding the canvas.
            if (!ABTestHandler.instance.QUESTS)
                gameObject.SetActive(false);
        }
    }
}
