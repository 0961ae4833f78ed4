/*
 * Button click handler that reports score, 10 unless changed in the inspector, to
 * LeaderboardManager.
 */
using UnityEngine;
using TalroDor.Internal;

public class PostScore : MonoBehaviour
{
    public int score = 10;

    void Awake()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClicked);
    }

    void OnClicked()
    {
        LeaderboardManager.ReportScore(score);
    }
}
