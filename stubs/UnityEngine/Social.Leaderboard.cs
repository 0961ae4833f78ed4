// Stand-in for Unity's Social API leaderboards: the local user signs in at once; each board keeps
// its best score (one local user); the leaderboard screen prints the boards.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static partial class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }

        static LocalUser user;
        /// <summary>
        /// Unity's Social has no such member: here it holds each board's highest reported score,
        /// and it is cleared with the user when the engine resets.
        /// </summary>
        public static readonly Dictionary<string, long> best = new Dictionary<string, long>();
        static LocalUser User => user ??= Hook();
        static LocalUser Hook() { Engine.resetting += () => { user = null; best.Clear(); }; return new LocalUser(); }
        public static ILocalUser localUser => User;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = User.authenticated;
            if (ok && (!best.TryGetValue(board, out long b) || score > b)) best[board] = score;
            callback?.Invoke(ok);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("[Social] leaderboards:" + (best.Count == 0 ? " none" : ""));
            foreach (var b in best) Debug.Log("[Social] " + b.Key + ": best " + b.Value);
        }
    }
}
