/*
 * An item of the catalogue (a currency, a skin...): an asset found by its id. Collect grants
 * an amount of it; what is owned is saved in BinaryPrefs by the subclasses.
 */
using UnityEngine;

namespace TalraTia.Tech.Items {
  public abstract class Item : ScriptableObject {
    public int id;
    public Sprite icon;
    public Color color = Color.white;

    public abstract void Collect(int amount);
  }
}
