/*
 * Handles test-scene buttons. A button named "ViewApp" opens the store page for m_appID_Android
 * through AppstoreHandler on a device, and in the editor only logs a message. Other names do
 * nothing.
 */
using UnityEngine;

public class AppstoreTestScene : MonoBehaviour 
{
	public string m_appID_IOS = "YOUR_IOS_APP_ID";
	public string m_appID_Android = "com.example.app";








	public void OnButtonClick(string buttonName)
	{
		switch(buttonName)
		{
			case "ViewApp":
				if(!Application.isEditor)
					AppstoreHandler.Instance.openAppInStore(m_appID_Android);
				else
					Debug.Log("AppstoreTestScene:: Cannot view app in Editor.");
			break;
		}
	}
}
