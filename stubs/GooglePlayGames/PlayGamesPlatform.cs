// Stand-in for GooglePlayGames.PlayGamesPlatform (Google Play Games plugin): the social platform that
// GooglePlayGamesManager activates. There is no Google Play Games service here and nothing reaches a
// network: the local user stays signed out, sign-in reports failure, achievement reports fail.
namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;
    using UnityEngine;
    using UnityEngine.SocialPlatforms;

    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        private readonly LocalUser user = new LocalUser();

        public static bool DebugLogEnabled { get; set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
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
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (DebugLogEnabled)
                Debug.Log("PlayGamesPlatform: no Google Play Games service, progress of " + achievementID + " not reported");
            callback(false);
        }

        public void ShowAchievementsUI()
        {
        }

        private class LocalUser : ILocalUser
        {
            public string userName { get { return string.Empty; } }
            public string id { get { return string.Empty; } }
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("PlayGamesPlatform: no Google Play Games service, not signed in");
                callback(false);
            }
        }
    }
}
