/*
 * Holds one wheel slot's prize, either a coin amount or a player skin, and switches its visuals to
 * match: the coin icon and amount text for a positive amount, the skin icon otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
namespace AlleRen.Reward
{
    public class WheelPart : MonoBehaviour
    {
        public List<Image> images;
        public TextMeshProUGUI text;
        public Image icon;
        public Image iconSkin;
        public int coins;
        public PlayerSkin playerSkin;
        public void Init(int coins, PlayerSkin playerSkin)
        {
            this.coins = coins;
            this.playerSkin = playerSkin;
            
            // A zero or negative amount shows the skin, so playerSkin must be non-null in that
            // case.
            if ( coins > 0 )
            {
                this.icon.gameObject.SetActive(true);
                this.text.gameObject.SetActive(true);
                this.iconSkin.gameObject.SetActive(false);
                this.text.SetText(this.coins.ToString());
            }
            else
            {
                this.icon.gameObject.SetActive(false);
                this.text.gameObject.SetActive(false);
                this.iconSkin.gameObject.SetActive(true);
                this.iconSkin.sprite = playerSkin.icone;
            }
        }
    }
}
