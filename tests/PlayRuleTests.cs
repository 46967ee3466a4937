// Rule tests, part 2: the shot (ControllManager.LauncherMissile), tile scoring (ControllRect), the
// store's unlocks by accumulated score, achievements through the Play Games callback, and the ad
// after every 4th game. Played through the start's scene and the player's inputs.
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayRuleTests : GameTest
{
    static ControllManager Pad => MonoSingleton<ControllManager>.instance;

    static EnemyCube[] Cubes(GameObject wave)
    {
        return wave.GetComponent<GuidePlane>()._EnemyBlockList.Select(cube => cube.GetComponent<EnemyCube>()).ToArray();
    }

    // Pause popup, "main menu": the game ends (InGameManager.GameOver) and the menu comes back.
    static void EndGame()
    {
        Tap("PauseBtn");
        Tap("MainMenuBtn");
        Wait(1.5f);
    }

    // Every cell of the wave in one drag: the missiles fire and the wave bursts. The first tile
    // scores 1, each further tile the growing multi-touch bonus 2, 3, ...
    [Fact]
    public void Rule_Shot_AllCellsInOneDragFireAndScoreWithTheBonus()
    {
        StartScene();
        StartGame();
        int score = 0, shots = 0, count;
        do
        {
            // Until a wave of 3 or more cells, where the bonus grows.
            WaitForWave();
            int[] cells = LockOnCells();
            count = cells.Length;
            Drag(cells);
            Wait(0.5f);
            score += count * (count + 1) / 2;
            shots++;
            Assert.Equal(score, Game._CurScore);
            Assert.Equal(count, Game.temp_LaunchMissileCnt);
        }
        while (count < 3 && shots < 5);

        Assert.Equal(shots, Game.ExactBulletCount);
        Assert.Equal(score, MonoSingleton<DataManager>.instance.GetUserData().accumulateScore);
        Assert.True(Game._isGaming);
        Assert.Empty(Host.Errors);
    }

    // Part of the wave: those cubes are claimed but nothing fires; the rest in a second drag fires
    // all. The second drag starts its bonus again (1, 2, ...).
    [Fact]
    public void Rule_Shot_PartialSelectionWaitsForTheRest()
    {
        StartScene();
        StartGame();
        GameObject wave = Game.theLockOnEnemy;
        int[] cells = LockOnCells();
        Drag(cells[0]);

        Assert.Same(wave, Game.theLockOnEnemy);
        Assert.Equal(0, Game._CurScore);
        Assert.All(Cubes(wave), cube => Assert.Equal(cube.destination == cells[0], cube.isDestroyScheduled));
        Assert.Single(Pad._ListReadyForLauncherBullet);
        Assert.False(Pad._ListReadyForLauncherBullet[0].activeSelf);

        int[] rest = cells.Skip(1).ToArray();
        Drag(rest);
        Wait(0.5f);
        Assert.Equal(1 + rest.Length * (rest.Length + 1) / 2, Game._CurScore);
        Assert.Equal(cells.Length, Game.temp_LaunchMissileCnt);
        Assert.True(Game._isGaming);
        Assert.Empty(Host.Errors);
    }

    // A tile outside the wave wipes the shot's score, fails the whole shot (missiles miss, input
    // locked) and the wave runs into the launcher: game over, nothing scored.
    [Fact]
    public void Rule_Shot_WrongCellFailsAndEndsTheGame()
    {
        StartScene();
        StartGame();
        int[] cells = LockOnCells();
        int wrong = Enumerable.Range(0, 9).Select(i => i / 3 * 8 + i % 3).First(cell => !cells.Contains(cell));
        Drag(cells[0], wrong);

        Assert.Equal(0, Game.tempScore);
        Assert.Equal(0, Game._CurScore);
        Assert.True(Game._IsGameOverdirecting);
        Assert.False(Game._IsClickable);
        Assert.Empty(Pad._ListReadyNum);

        Wait(8f);
        Assert.Equal(CurrentPage.MAINMENU, Shown);
        Assert.False(Game._isGaming);
        Assert.Equal(0, User.bestScore);
        Assert.Empty(Host.Errors);
    }

    // A gem tile still scores (with the bonus) and adds one coin to the saved cash.
    [Fact]
    public void Rule_Shot_GemTileAddsCash()
    {
        StartScene();
        StartGame();
        int[] cells = LockOnCells();
        Pad._ListControllRect[cells[cells.Length - 1]].IsGemGenerator = true;
        Drag(cells);
        Wait(0.5f);

        Assert.Equal(1, User.cash);
        Assert.Equal(1, MonoSingleton<DataManager>.instance.GetUserData().cash);
        Assert.Equal(1, Game._CurGem);
        Assert.Equal(cells.Length * (cells.Length + 1) / 2, Game._CurScore);
        Assert.Empty(Host.Errors);
    }

    // UIManager.OnCheckSkinStoreNewUI: solar items unlock once the accumulated score reaches their
    // running price total (0, 300, 600, 1000, 1500, 2000, 3000, 4000, 5000), the food page at 3000
    // and the hero page at 10000, each with the new mark; the last solar item records achievement
    // 09. Nothing unlocks while the score is not past the one of the last unlock.
    [Theory]
    [InlineData(299, 0, "0", 1, false)]
    [InlineData(300, 0, "0 1", 1, true)]
    [InlineData(3000, 0, "0 1 2 3 4 5 6", 2, true)]
    [InlineData(10000, 0, "0 1 2 3 4 5 6 7 8", 3, true)]
    [InlineData(3000, 3000, "0", 1, false)]
    public void Rule_Store_UnlocksByAccumulatedScore(int score, int lastUnlock, string owned, int pages, bool mark)
    {
        StartScene();
        UserDataManager users = MonoSingleton<UserDataManager>.instance;
        if (lastUnlock > 0)
        {
            users.SaveUserData(SAVEDATA_TYPE.NEW, 1, lastUnlock);
        }
        users.SaveUserData(SAVEDATA_TYPE.ACC_SCORE, score);
        UI.CheckSkinStoreNewUI();
        Wait(1f);

        UserInfo saved = MonoSingleton<DataManager>.instance.GetUserData();
        Assert.Equal(owned, string.Join(" ", Enumerable.Range(0, 9).Where(i => saved.skinPageData[0].productData[i].isGain)));
        Assert.Equal(pages, saved.skinCount);
        Assert.Equal(mark, UI._skinNewChecker.activeSelf);
        Assert.Equal(pages, MonoSingleton<PlanetStore>.instance._skinPageList.Count(page => !page._IsLock));
        Assert.Equal(owned == "0 1 2 3 4 5 6 7 8", saved.AchievementCheckerList[9]);
        Assert.Empty(Host.Errors);
    }

    // SkinPage.GetPlanet: buying the last item the player lacks on the food page records that page's
    // achievement (10) through the Play Games callback.
    [Fact]
    public void Rule_Store_LastItemOfAPageRecordsItsAchievement()
    {
        StartScene();
        UserDataManager users = MonoSingleton<UserDataManager>.instance;
        users.SaveUserData(SAVEDATA_TYPE.ACC_SCORE, 3000);
        users.SaveUserData(SAVEDATA_TYPE.COIN, 10);
        UI.CheckSkinStoreNewUI();
        Wait(1f);
        for (int item = 1; item < 9; item++)
        {
            users.SaveUserData(SAVEDATA_TYPE.SKIN_ITEM, 1, item);
        }
        Tap("SkinBtn");
        Tap("NextBtn");
        Tap("FOOD_Item1");
        Tap("FOOD_Buy1");
        Assert.True(User.AchievementCheckerList[10]);
        Assert.Contains("gpgs achievement ACHIEVEMENT_ID_10 100", Host.Records);
        Assert.Empty(Host.Errors);
    }

    // EnvironmentManager.CreaterPlanetObject: the show-order position restarts at 0 when the selected
    // page changes, so a page with one planet gets it even after several solar planets were picked.
    [Fact]
    public void Rule_Scenery_NewSelectedPageStartsItsShowOrderAgain()
    {
        StartScene();
        MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.ACC_SCORE, 3100);
        MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.COIN, 10);
        UI.CheckSkinStoreNewUI();
        Wait(1f);
        StartScene(freshSave: false);           // 7 solar planets in the show order from the start
        Assert.True(GameObject.Find("SOLAR_Planet1") != null);
        Tap("SkinBtn");
        Tap("NextBtn");
        Tap("FOOD_Item1");
        Tap("FOOD_Buy1");
        Tap("FOOD_Select");
        Wait(5f);
        Assert.True(GameObject.Find("FOOD_Planet1") != null);
        Assert.Empty(Host.Errors);
    }

    // InGameManager.GameOver: a game that ties or beats the best reports only the highest score
    // achievement (500: 00, 1500: 01, 3000: 02) not recorded yet; the Play Games callback records it,
    // so the same score next game reports the next lower one, and a recorded one never again.
    [Theory]
    [InlineData(499, "", "")]
    [InlineData(500, "00", "")]
    [InlineData(1500, "01", "00")]
    [InlineData(3000, "02", "01")]
    public void Rule_Achievements_RecordedOnceThroughTheCallback(int score, string first, string second)
    {
        StartScene();
        Assert.Equal(first, PlayAndEnd(score));
        Assert.Equal(second, PlayAndEnd(score));
        string recorded = string.Join(" ", Enumerable.Range(0, 3).Where(i => User.AchievementCheckerList[i]).Select(i => i.ToString("00")));
        Assert.Equal(string.Join(" ", new[] { second, first }.Where(id => id != "")), recorded);
        Assert.Equal(score, MonoSingleton<DataManager>.instance.GetUserData().bestScore);
        Assert.Empty(Host.Errors);
    }

    // One game reaching that score (in the stage the score belongs to); the score achievements
    // (00..02) it reported. (The accumulated score may also unlock store items: achievement 09.)
    static string PlayAndEnd(int score)
    {
        StartGame();
        Game._CurBundleType = score < 2100 ? BUNDLE_TYPE.T3X3 : BUNDLE_TYPE.T4X4;
        Game._CurScore = score;
        Host.TakeRecords();
        EndGame();
        string[] scoreIds = { "00", "01", "02" };
        return string.Join(" ", Host.Records.Where(record => record.StartsWith("gpgs achievement ACHIEVEMENT_ID_"))
            .Select(record => record.Split(' ')[2].Substring("ACHIEVEMENT_ID_".Length)).Where(id => scoreIds.Contains(id)));
    }

    // InGameManager.GameOver: the video ad plays when this game makes 4 since the last ad, and the
    // count starts again; otherwise the count goes up. No-ads buyers neither see ads nor count.
    [Theory]
    [InlineData(false, 2, false, 3)]
    [InlineData(false, 3, true, 0)]
    [InlineData(true, 3, false, 3)]
    public void Rule_Ads_EveryFourthGame(bool noAds, int played, bool shown, int playedAfter)
    {
        StartScene();
        UserDataManager users = MonoSingleton<UserDataManager>.instance;
        users.SaveUserData(SAVEDATA_TYPE.ADS, noAds ? 1 : 0);
        users.SaveUserData(SAVEDATA_TYPE.PLAY_COUNT, played);
        StartGame();
        Host.TakeRecords();
        EndGame();

        Assert.Equal(shown, Host.Records.Contains("unityads show video finished"));
        Assert.Equal(playedAfter, MonoSingleton<DataManager>.instance.GetUserData()._playCnt);
        Assert.Empty(Host.Errors);
    }

    // Offline at the 4th game: no ad, the count stays, and the game polls the network every 30 s;
    // once back online it initialises the ads again and the next game shows the ad.
    [Fact]
    public void Rule_Ads_OfflineFourthGameRetries()
    {
        StartScene();
        MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.PLAY_COUNT, 3);
        StartGame();
        Host.Online = false;
        Host.TakeRecords();
        EndGame();
        Assert.DoesNotContain(Host.Records, record => record.StartsWith("unityads show"));
        Assert.Equal(3, User._playCnt);

        Host.Online = true;
        Wait(31f);
        Assert.Contains("admob init", Host.Records);

        StartGame();
        Host.TakeRecords();
        EndGame();
        Assert.Contains("unityads show video finished", Host.Records);
        Assert.Equal(0, User._playCnt);
        Assert.Empty(Host.Errors);
    }
}
