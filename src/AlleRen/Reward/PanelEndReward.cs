/*
 * The level-end reward panel: SHOW opens it with the amount offered and flies those diamonds in
 * from the player; the callback runs when they land. Hide closes it.
 */
using System;
using TMPro;
using UnityEngine;

namespace AlleRen.Reward
{
    public class PanelEndReward : RewardManagerElement
    {
        public TextMeshProUGUI textReward;

        public void SHOW(int coinToOffer, Vector3 playerPosition, Action callback, float duration)
        {
            OPEN(duration);
            textReward.SetText("+" + coinToOffer);
            RewardManager.ShowDiamonds(true, playerPosition, coinToOffer, true, callback);
        }

        public void Hide()
        {
            CLOSE();
        }
    }
}
