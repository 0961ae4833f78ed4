// Stand-in for Unity's Social API (leaderboards, achievements): no platform signs in; the
// achievements screen does not open.
namespace UnityEngine.SocialPlatforms
{
    public interface ILeaderboard { }
}

namespace UnityEngine
{
    public static partial class Social
    {
        public static void ShowAchievementsUI() { }
    }
}
