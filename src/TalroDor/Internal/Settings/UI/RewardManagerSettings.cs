/*
 * Coin options: whether coins are used at all, shown during play and awarded when a level is
 * completed; INIT registers the instance.
 */
using UnityEngine;

namespace TalroDor.Internal.Settings.UI
{
    [CreateAssetMenu(fileName = "Reward Manager Settings", menuName = "AA/RewardManagerSettings")]
    public class RewardManagerSettings : SOSingleton<RewardManagerSettings>
    {
        [Header("Coins")]
        public bool useCoins = true;

        public bool showUiCoinsDuringGame = true;
        public bool giveCoinsWhenLevelCompleted = true;
            
        public override void INIT()
        {
            _instance = this;
        }
    }
    
    
}
