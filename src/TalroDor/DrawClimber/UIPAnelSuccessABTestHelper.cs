/*
 * Sets up the success panel for the A/B test: with no ending flag set it spawns automatically with
 * the default reward container, otherwise it uses the test container.
 */
using TalroDor.Internal;
using TalroDor.Internal.UI;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class UIPAnelSuccessABTestHelper : MonoBehaviour
    {
        public UICollectRewardContainer DefaultContainer;
        public UICollectRewardContainer ABTestContainer;
        public UIPanelSuccess UIPanelSuccess;
        
        void Awake()
        {
            // When the handler is not initialised the panel keeps its serialized setup.
            if (!ABTestHandler.isInit)
            {
                return;
            }
            
            UIPanelSuccess.AutoSpawnSuccess = !ABTestHandler.instance.ENDGAME_ALL
                                             && !ABTestHandler.instance.ENDGAME_JUMP
                                             && !ABTestHandler.instance.ENDGAME_CHEST
                                             && !ABTestHandler.instance.ENDGAME_PODIUM;

            if (UIPanelSuccess.AutoSpawnSuccess)
            {
                UIPanelSuccess.uiCollectRewardContainer = DefaultContainer;
                // Only the chosen container stays active.
                ABTestContainer.SetActive(false);
            }
            else
            {
                UIPanelSuccess.uiCollectRewardContainer = ABTestContainer;
                DefaultContainer.SetActive(false);
            }
        }
    }
}
