// Rule tests, part 1: saved data, enemy speed and stage thresholds, the spawner's patterns and the
// table data. Expected values come from the rules in src/ (and the shipped table files).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    // UserDataManager.SaveUserData: each type changes its own part of the save, then the whole save
    // is written to PlayerPrefs. Applied twice, so adding and setting types tell apart.
    [Theory]
    [InlineData(SAVEDATA_TYPE.ACC_SCORE, 250, -1, "500", null)]
    [InlineData(SAVEDATA_TYPE.BEST_SCORE, 250, -1, "250", "250")]
    [InlineData(SAVEDATA_TYPE.COIN, 20, -1, "40", "40")]
    [InlineData(SAVEDATA_TYPE.ACHIEVEMENT, 9, -1, "9", null)]
    [InlineData(SAVEDATA_TYPE.PLAY_COUNT, 3, -1, "3", null)]
    [InlineData(SAVEDATA_TYPE.SOUND, 0, -1, "False", null)]
    [InlineData(SAVEDATA_TYPE.NEW, 1, 700, "True 700", null)]
    [InlineData(SAVEDATA_TYPE.NEW, 0, 700, "False 0", null)]
    [InlineData(SAVEDATA_TYPE.ADS, 1, -1, "True", "NoADs")]
    [InlineData(SAVEDATA_TYPE.SKIN_PAGE, -1, -1, "3 pages, owned/shown 1/1 0/0 0/0", null)]
    [InlineData(SAVEDATA_TYPE.SKIN_ITEM, 0, 4, "owned 0 4, shown 0 4 4", null)]
    [InlineData(SAVEDATA_TYPE.SKIN_SELECT, 2, -1, "HERO", "HERO")]
    public void Rule_SaveUserData_EachTypeChangesItsPartAndSaves(SAVEDATA_TYPE type, int value, int value2, string expected, string shown)
    {
        StartScene();
        UserDataManager users = MonoSingleton<UserDataManager>.instance;
        users.SaveUserData(type, value, value2);
        users.SaveUserData(type, value, value2);

        Assert.Equal(expected, Describe(type, User));
        Assert.Equal(expected, Describe(type, MonoSingleton<DataManager>.instance.GetUserData()));
        if (shown != null)
        {
            Assert.Contains(shown, ShownFor(type));
        }
        Assert.Empty(Host.Errors);
    }

    static string Describe(SAVEDATA_TYPE type, UserInfo user)
    {
        switch (type)
        {
            case SAVEDATA_TYPE.ACC_SCORE: return user.accumulateScore.ToString();
            case SAVEDATA_TYPE.BEST_SCORE: return user.bestScore.ToString();
            case SAVEDATA_TYPE.COIN: return user.cash.ToString();
            case SAVEDATA_TYPE.ACHIEVEMENT: return string.Join(" ", Enumerable.Range(0, 12).Where(i => user.AchievementCheckerList[i]));
            case SAVEDATA_TYPE.PLAY_COUNT: return user._playCnt.ToString();
            case SAVEDATA_TYPE.SOUND: return user._IsSound.ToString();
            case SAVEDATA_TYPE.NEW: return user._IsNewMark + " " + user.NEWApplyScore;
            case SAVEDATA_TYPE.ADS: return user._IsNoADs.ToString();
            case SAVEDATA_TYPE.SKIN_PAGE:
                return user.skinCount + " pages, owned/shown " + string.Join(" ", user.skinPageData.Select(page => page.productData.Count(item => item.isGain) + "/" + page.planetShowOrder.Count));
            case SAVEDATA_TYPE.SKIN_ITEM:
                List<ProductData> items = user.skinPageData[0].productData;
                return "owned " + string.Join(" ", Enumerable.Range(0, items.Count).Where(i => items[i].isGain)) + ", shown " + string.Join(" ", user.skinPageData[0].planetShowOrder);
            case SAVEDATA_TYPE.SKIN_SELECT: return user._selectPage.ToString();
        }
        return type + " not described";
    }

    static string ShownFor(SAVEDATA_TYPE type)
    {
        switch (type)
        {
            case SAVEDATA_TYPE.BEST_SCORE: return UI._MainBestScore.text;
            case SAVEDATA_TYPE.COIN: return UI._currencyTxt.text;
            case SAVEDATA_TYPE.ADS: return UI._NoAdslabel.text;
            case SAVEDATA_TYPE.SKIN_SELECT: return MonoSingleton<PlanetStore>.instance._SelectPage.ToString();
        }
        return "";
    }

    // SAVEDATA_TYPE.LANGUAGE and TableDataLoder's text slots: the third language reads the eng
    // column, and every label is read again on a change (KOR itself: JobTests.OptionsSoundAndLanguage).
    [Fact]
    public void Rule_Language_SavedAndEveryLabelReadFromItsSlot()
    {
        StartScene();
        Tap("OptionBtn");
        MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.LANGUAGE, (int)LANGUAGE.KOR);
        MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.LANGUAGE, (int)LANGUAGE.JPN);

        Assert.Equal(LANGUAGE.JPN, MonoSingleton<DataManager>.instance.GetUserData()._language);
        Assert.Equal("Start", UI._startBtnTxt.text);
        Assert.Equal("Sound", MonoSingleton<PopupManager>.instance._OptionSoundTxt.text);
        Assert.Equal("Solar System", MonoSingleton<PlanetStore>.instance._PageName.text);
        Assert.Empty(Host.Errors);
    }

    // TableDataLoder: the list for grid size n holds, in table order, every shape of type 3..n.
    [Fact]
    public void Rule_BlockShapes_GroupedByTypeUpToGridSize()
    {
        StartScene();
        List<string[]> rows = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", "BasicBlock.tsv"))
            .Skip(1).Where(line => line.Trim().Length > 0).Select(line => line.Split('\t')).ToList();
        for (int size = 3; size <= 7; size++)
        {
            List<string> expected = rows.Where(row => int.Parse(row[1]) >= 3 && int.Parse(row[1]) <= size)
                .Select(row => string.Join(" ", row.Skip(1)))
                .ToList();

            List<BasicBlockData> shapes = MonoSingleton<GameDataManager>.instance._ArrangeBlockData[size];
            List<string> loaded = shapes.Select(shape => shape.type + " " + shape.ispin + " " + string.Join(" ", shape.BasicList.Cast<int>())).ToList();
            Assert.Equal(expected, loaded);
        }
    }

    // InGameManager.SetEnemyBlockSpeed: within the stage's score span, 0-10 % ramps 10 -> 15,
    // 10-50 % ramps 15 -> 22, 50-95 % holds 22, 95-100 % ramps 22 -> 25; outside the span it clamps.
    [Theory]
    [InlineData(BUNDLE_TYPE.T3X3, 105, 12.5f)]
    [InlineData(BUNDLE_TYPE.T3X3, 525, 18.5f)]
    [InlineData(BUNDLE_TYPE.T3X3, 1050, 22f)]
    [InlineData(BUNDLE_TYPE.T3X3, 1500, 22f)]
    [InlineData(BUNDLE_TYPE.T3X3, 2037, 23.2f)]
    [InlineData(BUNDLE_TYPE.T4X4, 1000, 10f)]
    [InlineData(BUNDLE_TYPE.T4X4, 3045, 19.667f)]
    [InlineData(BUNDLE_TYPE.T5X5, 5691, 15f)]
    [InlineData(BUNDLE_TYPE.T6X6, 11134, 18.502f)]
    [InlineData(BUNDLE_TYPE.T7X7, 30000, 25f)]
    public void Rule_EnemySpeed_FollowsTheBandsOfTheStageSpan(BUNDLE_TYPE stage, int score, float speed)
    {
        StartScene();
        Game._CurBundleType = stage;
        Game._CurScore = score;
        Assert.Equal(speed, Game._EnemySpeed, 0.01f);
    }

    // InGameManager.CheckNextPhase: 2100, 5250, 9660 and 15554 end the 3x3 .. 6x6 stages; the grid
    // then grows by one and the highest bundle achievement not yet recorded up to the new size is
    // (4x4: slot 3, 5x5: 4, 7x7: 5; a new player reaching 6x6 gets 5x5's). 7x7 is the last stage.
    [Theory]
    [InlineData(BUNDLE_TYPE.T3X3, 2100, 3)]
    [InlineData(BUNDLE_TYPE.T4X4, 5250, 4)]
    [InlineData(BUNDLE_TYPE.T5X5, 9660, 4)]
    [InlineData(BUNDLE_TYPE.T6X6, 15554, 5)]
    [InlineData(BUNDLE_TYPE.T7X7, 0, -1)]
    public void Rule_NextPhase_AtTheStageThreshold(BUNDLE_TYPE stage, int threshold, int achievement)
    {
        StartScene();
        Game._CurBundleType = stage;
        StartGame();
        if (threshold > 0)
        {
            Game._CurScore = threshold - 1;
            Assert.False(Game._IsNextPhasePossible);
            Game._CurScore = 1;
            Assert.True(Game._IsNextPhasePossible);
            Wait(2.5f);
            Assert.Equal(stage + 1, Game._CurBundleType);
            Assert.False(Game._IsNextPhasePossible);
            Assert.Equal(new[] { achievement }, Enumerable.Range(3, 3).Where(i => User.AchievementCheckerList[i]));
            Assert.Contains("gpgs achievement ACHIEVEMENT_ID_0" + achievement + " 100", Host.Records);
        }
        else
        {
            Game._CurScore = 100000;
            Assert.False(Game._IsNextPhasePossible);
            Wait(2.5f);
            Assert.Equal(stage, Game._CurBundleType);
        }
        Assert.Empty(Host.Errors);
    }

    // EnemySpawner.SetEnemySpawner: 50 patterns, each of distinct cells inside the N x N grid, with
    // at least the size's minimum count and at most its maximum (or the drawn shape's own size).
    [Theory]
    [InlineData(BUNDLE_TYPE.T3X3, 2, 6)]
    [InlineData(BUNDLE_TYPE.T4X4, 4, 11)]
    [InlineData(BUNDLE_TYPE.T5X5, 6, 17)]
    [InlineData(BUNDLE_TYPE.T6X6, 8, 25)]
    [InlineData(BUNDLE_TYPE.T7X7, 10, 34)]
    public void Rule_SpawnerPatterns_InsideTheGridWithCountsInRange(BUNDLE_TYPE stage, int least, int most)
    {
        StartScene();
        int size = (int)stage;
        int biggestShape = MonoSingleton<GameDataManager>.instance._ArrangeBlockData[size].Max(shape => shape.BasicList.Cast<int>().Sum());
        EnemySpawner spawner = Game._enemySpawner;
        FieldInfo field = typeof(EnemySpawner).GetField("enemyList", BindingFlags.NonPublic | BindingFlags.Instance);
        Game._CurBundleType = stage;
        for (int round = 0; round < 4; round++)
        {
            spawner.SetEnemySpawner();
            Dictionary<int, List<int>> patterns = (Dictionary<int, List<int>>)field.GetValue(spawner);
            Assert.Equal(Enumerable.Range(0, 50), patterns.Keys.OrderBy(key => key));
            foreach (List<int> cells in patterns.Values)
            {
                Assert.All(cells, cell => Assert.True(cell >= 0 && cell / 8 < size && cell % 8 < size, "cell " + cell + " outside " + size + "x" + size));
                Assert.Equal(cells.Count, cells.Distinct().Count());
                Assert.InRange(cells.Count, least, Math.Max(most, biggestShape));
            }
        }
    }
}
