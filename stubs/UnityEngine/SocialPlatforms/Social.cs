// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (engine): a local platform whose user signs
// in at once and whose achievement progress is kept in memory. Nothing reaches a network.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }

    public class Local : ISocialPlatform
    {
        class User : ILocalUser
        {
            bool m_Auth;
            public string userName { get { return "Local"; } }
            public string id { get { return "0"; } }
            public bool authenticated { get { return m_Auth; } }
            public void Authenticate(Action<bool> callback) { m_Auth = true; if (callback != null) callback(true); }
        }

        readonly User m_User = new User();
        public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        public ILocalUser localUser { get { return m_User; } }

        public void ReportProgress(string achievementID, double value, Action<bool> callback)
        {
            bool ok = m_User.authenticated;
            if (ok) progress[achievementID] = Math.Max(value, progress.TryGetValue(achievementID, out double old) ? old : 0);
            if (callback != null) callback(ok);
        }

        public void ShowAchievementsUI() { }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform s_Active;
        /// <summary>
        /// This always falls back to the in-memory Local platform, where Unity picks the device's
        /// own platform, such as Game Center on iOS, when one exists.
        /// </summary>
        public static ISocialPlatform Active { get { return s_Active ?? (s_Active = new Local()); } set { s_Active = value; } }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}
