// Stand-in for the game services plug-in (GooglePlayGames, GooglePlayGames.BasicApi): sign-in,
// leaderboard scores and achievements, as the platform behind UnityEngine.Social. No service is
// called: sign-in succeeds while the network is up and fails while it is down; reports succeed
// only when signed in and online. Recorded with Host.Record ("gpgs ...").
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    /// <summary>
    /// The signed-in player.
    /// </summary>
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }

        /// <summary>
        /// Signs in: true while the network is up, false while it is down.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            if (!authenticated)
            {
                authenticated = Application.Reachable;
                Host.Record(authenticated ? "gpgs signin ok" : "gpgs signin failed");
            }
            if (callback != null)
                callback(authenticated);
        }
    }

    /// <summary>
    /// An achievement known to the player's game: the ones reported in this run.
    /// </summary>
    public class PlayGamesAchievementDescription : IAchievementDescription
    {
        public PlayGamesAchievementDescription(string id)
        {
            this.id = id;
        }

        public string id { get; private set; }
        public string title
        {
            get { return id; }
        }
        public string unachievedDescription
        {
            get { return string.Empty; }
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        readonly List<string> achievements = new List<string>();

        static PlayGamesPlatform()
        {
            Host.OnReset += () =>
            {
                if (instance != null)
                    instance.user.authenticated = false;
                instance = null;
                DebugLogEnabled = false;
            };
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null)
                instance = new PlayGamesPlatform();
        }

        /// <summary>
        /// Makes this platform the one UnityEngine.Social talks to.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        bool CanReport
        {
            get { return user.authenticated && Application.Reachable; }
        }

        public void SignOut()
        {
            if (!user.authenticated)
                return;
            user.authenticated = false;
            Host.Record("gpgs signout");
        }

        /// <summary>
        /// Reports an achievement's progress in percent (100 unlocks it).
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool success = CanReport;
            Host.Record("gpgs achievement " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture) + (success ? "" : " failed"));
            if (success && !achievements.Contains(achievementID))
                achievements.Add(achievementID);
            if (callback != null)
                callback(success);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool success = CanReport;
            Host.Record("gpgs score " + score + " " + board + (success ? "" : " failed"));
            if (callback != null)
                callback(success);
        }

        /// <summary>
        /// Descriptions of the achievements reported so far (none when not signed in or offline).
        /// </summary>
        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            List<IAchievementDescription> descriptions = new List<IAchievementDescription>();
            if (CanReport)
            {
                foreach (string id in achievements)
                    descriptions.Add(new PlayGamesAchievementDescription(id));
            }
            if (callback != null)
                callback(descriptions.ToArray());
        }

        public void ShowLeaderboardUI()
        {
            Host.Record(user.authenticated ? "gpgs show leaderboard" : "gpgs show leaderboard failed");
        }

        public void ShowAchievementsUI()
        {
            Host.Record(user.authenticated ? "gpgs show achievements" : "gpgs show achievements failed");
        }
    }
}
