/*
 * A payment in a currency whose price rises with each purchase: GetPrice(n) = basePrice +
 * priceIncrement * n. Purchase takes GetPrice(NumberOfPurchaseDone) from the currency and counts
 * the purchase (saved), or refuses when the currency is short.
 */
using UnityEngine;

namespace TalraTia.Tech.Items {
  [CreateAssetMenu(fileName = "PaymentCurrency", menuName = "TalraTia/Items/Payment Currency")]
  public class PaymentCurrency : Payment {
    public Currency currency;
    public int basePrice;
    public int priceIncrement;

    private string Key => "Payment_" + id;

    public int NumberOfPurchaseDone => BinaryPrefs.GetInt(Key);

    public int GetPrice(int numberOfPurchaseDone) {
      return basePrice + priceIncrement * numberOfPurchaseDone;
    }

    public override bool Purchase() {
      int price = GetPrice(NumberOfPurchaseDone);
      if (currency.currentAmount < price) {
        return false;
      }

      BinaryPrefs.SetInt(Key, NumberOfPurchaseDone + 1);
      currency.Remove(price, true);
      return true;
    }
  }
}
