/*
 * Sets the sibling UI Text to iOSText on iPhone players and to AndroidText everywhere else, the
 * editor included.
 */
using UnityEngine;

public class SetText : MonoBehaviour
{
    public string iOSText = "Open Leaderboard";
    public string AndroidText = "Open Leaderboard";

    void Awake()
    {
        GetComponent<UnityEngine.UI.Text>().text = Application.platform == RuntimePlatform.IPhonePlayer ? iOSText : AndroidText;
    }
}
