/*
 * A shop cell that keeps all of UIShopItem's behaviour unchanged.
 */
using UnityEngine;

namespace AlleRen.Reward
{

    public class UIShopItem_Choregraphie : UIShopItem
    {
    }
}
