/*
 * Shows a price string on a TextMeshPro label. If no label was assigned, it looks one up among its
 * children the first time.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using TalroDor.Internal;
using TalroDor.DrawClimber;

namespace AlleRen.Reward
{
    public class ItemPrice : MonoBehaviour
    {
        public TextMeshProUGUI textPrice;

        public Image icon;

        public void SetTextPrice(string s)
        {
            if (textPrice == null)
            {
                textPrice = GetComponentInChildren<TextMeshProUGUI>();
            }
            textPrice.text = s;
         }
    }

}
