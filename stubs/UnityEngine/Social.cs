// Stand-in for UnityEngine.Social and Game Center: the local user signs in; reports are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        // What was reported: achievement progress by id, and the scores posted to each board in order.
        public static readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        public static readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
        static LocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }
        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            List<IAchievement> list = new List<IAchievement>();
            foreach (KeyValuePair<string, double> kv in progress) list.Add(new Achievement { id = kv.Key, completed = kv.Value >= 100 });
            callback(list.ToArray());
        }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Social.progress[achievementID] = progress;
            callback(true);
        }
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.ContainsKey(board)) scores[board] = new List<long>();
            scores[board].Add(score);
            callback(true);
        }
        public static void ShowAchievementsUI()
        {
            // Prints to the console where Unity opens the platform's achievements screen.
            Console.WriteLine("[achievements] " + (progress.Count == 0 ? "none" : string.Join(", ", Format(progress))));
        }
        public static void ShowLeaderboardUI()
        {
            List<string> boards = new List<string>();
            foreach (KeyValuePair<string, List<long>> kv in scores) boards.Add(kv.Key + ": " + string.Join(" ", kv.Value));
            Console.WriteLine("[leaderboards] " + (boards.Count == 0 ? "none" : string.Join(", ", boards)));
        }

        internal static void Reset()
        {
            progress.Clear();
            scores.Clear();
            user = new LocalUser();
        }

        static IEnumerable<string> Format(Dictionary<string, double> d)
        {
            foreach (KeyValuePair<string, double> kv in d) yield return kv.Key + " " + kv.Value + "%";
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            /// <summary>
            /// Sign-in here succeeds at once and calls back true; on Game Center it runs
            /// asynchronously and can fail.
            /// </summary>
            public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
        }
        class Achievement : IAchievement { public string id { get; set; } public bool completed { get; set; } }
    }
}
namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement { bool completed { get; } string id { get; } }
    public interface ILocalUser { bool authenticated { get; } void Authenticate(Action<bool> callback); }
}
namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>
    /// Empty here; on iOS it sets whether Game Center shows its banner when an achievement
    /// completes.
    /// </summary>
    public class GameCenterPlatform { public static void ShowDefaultAchievementCompletionBanner(bool value) { } }
}
