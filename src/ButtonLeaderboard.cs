/*
 * When clicked, opens the platform's leaderboard screen through Unity's Social API.
 */
using TalroDor.Internal;
using UnityEngine;

public class ButtonLeaderboard : GridTopLeftElement
{
    public void OnClicked()
    {
        UnityEngine.Social.ShowLeaderboardUI();
    }
}
