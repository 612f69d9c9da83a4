// Stand-in for Google Play Games for Unity (GooglePlayGames, GooglePlayGames.BasicApi): signs in the local player of this machine, keeps scores and achievements in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        /// <summary>Signs in as the user of this machine.</summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            if (callback != null) callback(true);
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled;
        private static PlayGamesPlatform _instance;
        public static PlayGamesPlatform Instance { get { if (_instance == null) _instance = new PlayGamesPlatform(); return _instance; } }

        private readonly PlayGamesLocalUser _user = new PlayGamesLocalUser();
        private readonly Dictionary<string, long> _scores = new Dictionary<string, long>();       // best score per board
        private readonly Dictionary<string, double> _achievements = new Dictionary<string, double>(); // progress per achievement
        private string _defaultBoard;

        /// <summary>The first configuration makes the instance; later calls keep it.</summary>
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config) { if (_instance == null) _instance = new PlayGamesPlatform(); }
        public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }
        /// <summary>Host side: forgets the platform, its sign-in and its scores, as a new process would.</summary>
        public static void Reset() { _instance = null; Social.Active = new UnityEngine.SocialPlatforms.Local(); }

        public ILocalUser localUser { get { return _user; } }
        public void SetDefaultLeaderboardForUI(string leaderboardId) { _defaultBoard = leaderboardId; }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = _user.authenticated && !string.IsNullOrEmpty(board);
            if (ok && (!_scores.TryGetValue(board, out long best) || score > best)) _scores[board] = score;
            if (callback != null) callback(ok);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = _user.authenticated && !string.IsNullOrEmpty(achievementID);
            if (ok && (!_achievements.TryGetValue(achievementID, out double p) || progress > p)) _achievements[achievementID] = progress;
            if (callback != null) callback(ok);
        }

        /// <summary>Shows the default board (every kept board when none is set).</summary>
        public void ShowLeaderboardUI()
        {
            if (!_user.authenticated) { Debug.Log("[leaderboard] not signed in"); return; }
            IEnumerable<string> boards = _defaultBoard != null ? new[] { _defaultBoard } : _scores.Keys.ToArray();
            Debug.Log("[leaderboard] " + string.Join(", ", boards.Select(b => b + ": " + (_scores.TryGetValue(b, out long s) ? s.ToString() : "no score"))));
        }

        public void ShowAchievementsUI()
        {
            if (!_user.authenticated) { Debug.Log("[achievements] not signed in"); return; }
            Debug.Log("[achievements] " + (_achievements.Count == 0 ? "none" :
                string.Join(", ", _achievements.Select(a => a.Key + ": " + a.Value.ToString(CultureInfo.InvariantCulture) + "%"))));
        }
    }
}
