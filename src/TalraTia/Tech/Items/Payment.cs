/*
 * A way to pay for something: Purchase pays and answers whether it was paid.
 */
using UnityEngine;

namespace TalraTia.Tech.Items {
  public abstract class Payment : ScriptableObject {
    public string id;

    public abstract bool Purchase();
  }
}
