// Stand-in for GooglePlayGames.PlayGamesPlatform (Google Play Games plugin): the social platform that
// GooglePlayGamesManager activates. There is no Google Play Games service here and nothing reaches a
// network: sign-in and sign-out are answered locally (the player's account signs in at once), and the
// achievements reported while signed in are kept for that account in a file under
// Application.persistentDataPath; the achievements UI prints them.
namespace GooglePlayGames
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using GooglePlayGames.BasicApi;
    using UnityEngine;
    using UnityEngine.SocialPlatforms;

    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        private readonly LocalUser user = new LocalUser();

        public static bool DebugLogEnabled { get; set; }

        // As the plugin does, a second initialisation keeps the instance (and its signed-in user).
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null)
                instance = new PlayGamesPlatform();
        }

        // Makes this platform the one that UnityEngine.Social answers through.
        public static PlayGamesPlatform Activate()
        {
            if (instance == null)
                instance = new PlayGamesPlatform();
            Social.Active = instance;
            return instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void SignOut()
        {
            user.authenticated = false;
            Debug.Log("PlayGamesPlatform: signed out");
        }

        private static string AchievementsFile
        {
            get { return Path.Combine(Application.persistentDataPath, "GooglePlayGames_achievements.txt"); }
        }

        // Achievement id -> progress (0-100), as kept for the account.
        private static Dictionary<string, double> Achievements()
        {
            var kept = new Dictionary<string, double>();
            if (File.Exists(AchievementsFile))
                foreach (string[] cols in File.ReadAllLines(AchievementsFile).Select(l => l.Split('\t')).Where(c => c.Length == 2))
                    kept[cols[0]] = double.Parse(cols[1], System.Globalization.CultureInfo.InvariantCulture);
            return kept;
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                callback(false);
                return;
            }
            Dictionary<string, double> kept = Achievements();
            double old;
            kept[achievementID] = Math.Max(progress, kept.TryGetValue(achievementID, out old) ? old : 0);
            File.WriteAllLines(AchievementsFile, kept.Select(kv => kv.Key + "\t" + kv.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            Debug.Log("PlayGamesPlatform: achievement " + achievementID + " progress " + progress);
            callback(true);
        }

        public void ShowAchievementsUI()
        {
            Dictionary<string, double> kept = Achievements();
            Debug.Log("PlayGamesPlatform: achievements (" + kept.Count + ")");
            foreach (KeyValuePair<string, double> kv in kept)
                Debug.Log("  " + kv.Key + (kv.Value >= 100 ? " unlocked" : " " + kv.Value + "%"));
        }

        private class LocalUser : ILocalUser
        {
            public string userName { get { return string.Empty; } }
            public string id { get { return string.Empty; } }
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("PlayGamesPlatform: signed in (local account, no network)");
                callback(true);
            }
        }
    }
}
