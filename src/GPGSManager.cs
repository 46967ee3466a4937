using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;




public class GPGSManager : MonoSingleton<GPGSManager>
{
    public void Initialize()
    {
       
        
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
       
    }



    public void GoogleLogin()
    {
        if (Social.localUser.authenticated) { }
        else
        {
            Social.localUser.Authenticate((bool issuccess) =>
            {
#if UNITY_ANDROID
                if (issuccess)
                {
                    MonoSingleton<UIManager>.instance._IsGoogleLoging = false;
                }
                else
                {

                }
#endif
            });
        }
    }

    public void GameCenterLogin()
    {
        if (Social.localUser.authenticated) { }
        else
        {

            Social.localUser.Authenticate((bool issuccess) =>
            {
#if UNITY_IOS
              
#endif
            });
        }
    }

    public bool CheckLogin()
    {
        return Social.localUser.authenticated;
    }

    public void SignOut()
    {
#if UNITY_ANDROID
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.SignOut();
        }
#elif UNITY_IOS

#endif
    }

    public void UnlockAchievement(string AchieveStr)
    {
        if(!MonoSingleton<GameDataManager>.instance.CheckInternet())
        {
            MonoSingleton<UIManager>.instance.CheckInternet();
        }
#if UNITY_ANDROID
        PlayGamesPlatform.Instance.ReportProgress(AchieveStr, 100.0, (bool success) =>
        {
            if (success)
            {
                if (AchieveStr == "ACHIEVEMENT_ID_00")
                {
                    MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.ACHIEVEMENT, 0);
                }

                if(AchieveStr == "ACHIEVEMENT_ID_01")
                {
                    MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.ACHIEVEMENT, 1);
                }

                if (AchieveStr == "ACHIEVEMENT_ID_02")
                {
                    MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.ACHIEVEMENT, 2);
                }

                if (AchieveStr == "ACHIEVEMENT_ID_03")
                {
                    MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.ACHIEVEMENT, 3);
                }
                if (AchieveStr == "ACHIEVEMENT_ID_04")
                {
                    MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.ACHIEVEMENT, 4);
                }

                if (AchieveStr == "ACHIEVEMENT_ID_05")
                {
                    MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.ACHIEVEMENT, 5);
                }

                if (AchieveStr == "ACHIEVEMENT_ID_06")
                {
                    MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.ACHIEVEMENT, 6);
                }

                if (AchieveStr == "ACHIEVEMENT_ID_07")
                {
                    MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.ACHIEVEMENT, 7);
                }

                if (AchieveStr == "ACHIEVEMENT_ID_08")
                {
                    MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.ACHIEVEMENT, 8);
                }

                if (AchieveStr == "ACHIEVEMENT_ID_09")
                {
                    MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.ACHIEVEMENT, 9);
                }

                if (AchieveStr == "ACHIEVEMENT_ID_10")
                {
                    MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.ACHIEVEMENT, 10);
                }

                if (AchieveStr == "ACHIEVEMENT_ID_11")
                {
                    MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.ACHIEVEMENT, 11);
                }
            }
            else
            {
            }
        });
#elif UNITY_IOS
        Social.ReportProgress(AchieveStr, 100f, (bool success) =>
        {
            if (success)
            {

            }
            else
            {

            }
        });
#endif
    }

    public void LoadAchievements()
    {
        Social.LoadAchievementDescriptions((IAchievementDescription[] descriptions) =>
        {
            if (descriptions.Length > 0)
            {
                string achievementDescriptions = "Achievement Descriptions:\n";


                foreach (IAchievementDescription description in descriptions)
                {
                    achievementDescriptions += "\t" +
                        description.id + " " +
                        description.title + " " +
                        description.unachievedDescription +"\n";
                }
            }
            else
            {

            }
        });
    }

    public void PostScoreLeaderboard(long score, string boardtype)
    {
        if(!MonoSingleton<GameDataManager>.instance.CheckInternet())
        {
            MonoSingleton<UIManager>.instance.CheckInternet();
        }
        PlayGamesPlatform.Instance.ReportScore(score, boardtype, (bool success) =>
        {
            if (success)
            {
            }
            else
            {
            }
        });
    }

    public void ShowLeaderboard()
    {
        if(!MonoSingleton<GameDataManager>.instance.CheckInternet())
        {
            MonoSingleton<UIManager>.instance.CheckInternet();
        }
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }
                else
                {
                    
                }
            });
        }
        else
        {
            Social.ShowLeaderboardUI();
        }
    }

    public void ShowAchievement()
    {
        if (!MonoSingleton<GameDataManager>.instance.CheckInternet())
        {
            MonoSingleton<UIManager>.instance.CheckInternet();
        }
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
                else
                {

                }
            });
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }

}
