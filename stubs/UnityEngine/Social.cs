// Stand-in for UnityEngine's Social API (Unity engine): calls go to the active social platform
// (the Play Games stand-in sets itself active); with none set, sign-in and reports fail and nothing
// is shown.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievementDescription
    {
        string id { get; }
        string title { get; }
        string unachievedDescription { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            // With nothing set, calls go to a platform where nobody signs in, unlike Unity, whose
            // default local platform lets the user sign in.
            get { return active ?? NoPlatform.Instance; }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            Active.LoadAchievementDescriptions(callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        /// <summary>No platform: nobody signs in, reports fail, no screens.</summary>
        sealed class NoPlatform : ISocialPlatform, ILocalUser
        {
            internal static readonly NoPlatform Instance = new NoPlatform();

            public ILocalUser localUser { get { return this; } }
            public bool authenticated { get { return false; } }

            public void Authenticate(Action<bool> callback)
            {
                if (callback != null)
                    callback(false);
            }

            public void ReportProgress(string achievementID, double progress, Action<bool> callback)
            {
                if (callback != null)
                    callback(false);
            }

            public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
            {
                if (callback != null)
                    callback(new IAchievementDescription[0]);
            }

            public void ShowAchievementsUI()
            {
            }

            public void ShowLeaderboardUI()
            {
            }
        }
    }
}
