/*
 * Holds the main currency (the coins): the one set in the scene, else the first Currency under
 * Resources "Data". The store is written when the application pauses or quits.
 */
using System.Linq;
using UnityEngine;

namespace TalraTia.Tech.Items {
  public class CurrencyManager : SingletonMB<CurrencyManager> {
    [SerializeField] private Currency mainCurrency;

    public Currency MainCurrency {
      get {
        if (mainCurrency == null) {
          mainCurrency = Resources.LoadAll<Currency>("Data").FirstOrDefault();
        }

        return mainCurrency;
      }
    }

    public void AddToCurrency(double amount, Currency currency) {
      currency.Add(amount, true);
    }

    private void OnApplicationPause(bool paused) {
      if (paused) {
        BinaryPrefs.ForceSave();
      }
    }

    private void OnApplicationQuit() {
      BinaryPrefs.ForceSave();
    }
  }
}
