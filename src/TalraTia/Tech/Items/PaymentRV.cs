/*
 * A payment by rewarded video: the video is watched before the purchase is asked (RVOnlyButton),
 * so Purchase has nothing more to take.
 */
using UnityEngine;

namespace TalraTia.Tech.Items {
  [CreateAssetMenu(fileName = "PaymentRV", menuName = "TalraTia/Items/Payment RV")]
  public class PaymentRV : Payment {
    public override bool Purchase() {
      return true;
    }
  }
}
