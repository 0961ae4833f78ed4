/*
 * A currency whose amount is kept in BinaryPrefs under its id. Add, Remove and SetValue change
 * it; with forceSave the store is written at once.
 */
using System.Globalization;
using UnityEngine;

namespace TalraTia.Tech.Items {
  [CreateAssetMenu(fileName = "Currency", menuName = "TalraTia/Items/Currency")]
  public class Currency : Item {
    private string Key => "Currency_" + id;

    public double currentAmount =>
      double.Parse(BinaryPrefs.GetString(Key, "0"), CultureInfo.InvariantCulture);

    public void Add(double value, bool forceSave = false) {
      SetValue(currentAmount + value, forceSave);
    }

    public void Remove(double value, bool forceSave = false) {
      SetValue(currentAmount - value, forceSave);
    }

    public void SetValue(double value, bool forceSave = false) {
      BinaryPrefs.SetString(Key, value.ToString("R", CultureInfo.InvariantCulture));
      if (forceSave) {
        BinaryPrefs.ForceSave();
      }
    }

    public override void Collect(int amount) {
      Add(amount, true);
    }
  }
}
