// Stand-in for the app-store plugin's handler: opening an app's store page asks the platform to
// open its market link (Application.OpenURL, which only prints here).
using UnityEngine;

public class AppstoreHandler
{
    public static readonly AppstoreHandler Instance = new AppstoreHandler();
    public void openAppInStore(string appId) => Application.OpenURL("market://details?id=" + appId);
}
