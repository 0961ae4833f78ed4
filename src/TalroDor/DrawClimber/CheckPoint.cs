/*
 * Marks progress for whichever climber owns the enclosing Level. Awake finds the PlayerBase under
 * that Level, including inactive ones, and remembers whether it is the player; with no Level
 * found, isPlayer stays false. The trigger activates the checkpoint once and shows its flag, then
 * stores this position as the climber's last checkpoint. For the player it also shows a translated
 * congratulation and a haptic.
 */
using TalroDor.Internal;
using TalroDor.Internal.UI;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class CheckPoint : MonoBehaviour
    {
        public Flag flag;
        bool isActive;
        bool isPlayer;
        PlayerBase parentPlayer;

        private void Awake()
        {
            Level parentLevel = gameObject.GetComponentInParent<Level>();
            if (parentLevel)
            {
                parentPlayer = parentLevel.GetComponentInChildren<PlayerBase>(true);
                if (parentPlayer)
                {
                    isPlayer = parentPlayer.GetIsPlayer();
                }
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                PlayerBase playerScript = other.gameObject.GetComponentInParent<PlayerBase>();
                // Only a Player-tagged collider whose PlayerBase matches this level's player or
                // opponent side counts, and isActive makes later entries do nothing.
                if (playerScript && playerScript.GetIsPlayer() == isPlayer && isActive == false)
                {
                    isActive = true;
                    flag.gameObject.SetActive(true);
                    flag.SHOW();
                    playerScript.UpdateLastCheckPoint(this.transform.position, false);
                    if (playerScript.GetIsPlayer())
                    {
                        IMenuManager.DOCongrats(TalroDor.Internal.Localization.AALocalizationManager.Translate("Checkpoint!"));
                        HapticHelper.MediumImpact();
                    }

                }
            }
        }
    }
}
