/*
 * Base of the buttons that show a payment: Display writes its current price and currency icon.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TalraTia.Tech.Items {
  public class PaymentPicker : MonoBehaviour {
    public TextMeshProUGUI priceText;
    public Image currencyIcon;

    protected void Display(PaymentCurrency payment) {
      if (priceText != null) {
        priceText.text = payment.GetPrice(payment.NumberOfPurchaseDone).ToString();
      }

      if (currencyIcon != null && payment.currency != null) {
        currencyIcon.sprite = payment.currency.icon;
      }
    }
  }
}
