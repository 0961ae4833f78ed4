/*
 * Holds the reward screen's canvas group and its three left menu buttons so other code can reach
 * them.
 */
using UnityEngine;

namespace AlleRen.Reward
{
    public class GridLeftButtonCanvasReward : MonoBehaviour
    {
        public CanvasGroup canvasGroup;

        public ButtonLeftMenu buttonGift;
        public ButtonLeftMenu buttonWheelOfFortune;
        public ButtonLeftMenu buttonshop;
    }

}
