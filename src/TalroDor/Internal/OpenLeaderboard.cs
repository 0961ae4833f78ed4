/*
 * Removes its own GameObject on Awake; OnClicked would open the leaderboard UI through
 * LeaderboardManager.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class OpenLeaderboard : GridTopLeftElement
    {

        void Awake()
        {
            
                Destroy(gameObject);
        }
        public void OnClicked()
        {
            
            	LeaderboardManager.ShowLeaderboardUI();
            
        }

    }
}
