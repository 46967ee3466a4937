// One test per job of the assembled game, each played through the start's
// scene the way the player does: taps by object name, drags over pad tiles, keys and waits.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Each test begins with StartScene, so it gets a reset engine and, by default, a deleted save
/// file. The tests share static singletons and Host, which is why GameTest turns off parallel runs
/// for the whole assembly.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Reads through DataManager.GetUserData on each access, while User is UserDataManager's
    /// userInfo. Tests check Saved where the value must also have reached the data manager, not
    /// just the in-memory record.
    /// </summary>
    static UserInfo Saved => MonoSingleton<DataManager>.instance.GetUserData();

    /// <summary>
    /// The cast needs the array returned by FindObjectsOfType(Type) to have been created with
    /// element type T, because C# array casts check the runtime element type.
    /// </summary>
    static T[] Found<T>() where T : Object
    {
        return (T[])Object.FindObjectsOfType(typeof(T));
    }

    [Fact]
    public void StartUpToMainMenu_SignsInOrRetriesOffline()
    {
        StartScene();
        Assert.Equal(CurrentPage.MAINMENU, Shown);
        Assert.False(UI._LoadingSprite.activeSelf);
        Assert.Equal(UI._startBtn.InPosition, UI._startBtn.transform.localPosition);
        Assert.Equal("Start", UI._startBtnTxt.text);
        Assert.NotNull(Saved);
        // Host.Records logs calls to outside services. An online start must record a Play Games
        // sign-in and AdMob initialisation.
        Assert.Contains("gpgs signin ok", Host.Records);
        Assert.Contains("admob init", Host.Records);

        // A second, offline start, with the save file deleted again. The toast check below shows
        // that the offline start reports the missing connection instead of failing.
        StartScene(online: false);
        Assert.Equal(CurrentPage.MAINMENU, Shown);
        Assert.False(UI._LoadingSprite.activeSelf);
        Assert.Equal("No internet connection.", UI._ToastLogTxt.text);
        Host.Online = true;
        Wait(20f);
        // This needs no sign-in left in Host.Records after going online. It shows the retry has
        // not happened 20 s after the network came back, and the next check shows it has by 31 s.
        Assert.DoesNotContain("gpgs signin ok", Host.Records);
        Wait(11f);
        Assert.Contains("gpgs signin ok", Host.Records);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GameData_ShapesBySizeAndTextsByLanguage()
    {
        StartScene();
        GameDataManager data = MonoSingleton<GameDataManager>.instance;
        // These are the expected shape counts for grid sizes 3 to 7, indexed by size - 3. For
        // example, size 5 reads counts[2] = 17.
        int[] counts = { 6, 12, 17, 22, 28 };
        for (int size = 3; size <= 7; size++)
        {
            List<BasicBlockData> shapes = data._ArrangeBlockData[size];
            Assert.Equal(counts[size - 3], shapes.Count);
            Assert.All(shapes, shape => Assert.InRange(shape.type, 3, size));
            // Each shape is an 8x8 grid, and cell i maps to row i / 8, column i % 8. Every set
            // cell must lie in the size x size corner. For size 4, i = 27 (row 3, column 3)
            // passes, but i = 28 (row 3, column 4) would fail.
            Assert.All(shapes, shape => Assert.All(Enumerable.Range(0, 64).Where(i => shape.BasicList[i / 8, i % 8] == 1), i => Assert.True(i / 8 < size && i % 8 < size)));
            // Size 3 must have no shape with ispin set, and every larger size at least one.
            Assert.Equal(size > 3, shapes.Any(shape => shape.ispin == 1));
        }
        Assert.Equal("Not enough cash.", data.GetTextLanguage(9));
        // The language is switched on the in-memory user record with no tap, and GetTextLanguage
        // already follows it on the next call.
        User._language = LANGUAGE.KOR;
        Assert.Equal("캐시가 부족합니다.", data.GetTextLanguage(9));
    }

    [Fact]
    public void AimAndFire_RightTilesBurstTheWaveAndScore()
    {
        StartScene();
        StartGame();
        // Aim once the next wave is on its way, so that a burst moves the lock-on to it.
        for (int i = 0; i < 300 && Game.enemyQueue.Count < 2; i++)
        {
            Host.Step();
        }
        GameObject wave = Game.theLockOnEnemy;
        int[] cells = LockOnCells();
        Assert.NotEmpty(cells);
        Drag(cells);
        // Keeping the old wave's reference shows the lock-on moved to another object, which needs
        // the second wave that the loop above waited for.
        Assert.NotSame(wave, Game.theLockOnEnemy);
        // 1 for the first tile, then the multi-touch bonus 2, 3, 4 ... for each next one.
        int n = cells.Length;
        // For example, 4 tiles give 1 + 2 + 3 + 4 = 10 = 4 * 5 / 2.
        Assert.Equal(n * (n + 1) / 2, Game._CurScore);
        // With a fresh save this shot is all the player ever scored, so the accumulated score must
        // equal the game score.
        Assert.Equal(Game._CurScore, User.accumulateScore);
        Assert.Contains("broken1.wav", AudioCenter.played);
        Assert.True(Game._isGaming);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StageProgression_2100PointsGrowTheGridTo4x4()
    {
        StartScene();
        StartGame();
        Game._CurScore = 2099;                  // points earned before this wave (the setter adds)
        Assert.Equal(BUNDLE_TYPE.T3X3, Game._CurBundleType);
        // Any wave scores at least 1, so this shot takes the score to 2100 or more. The 4 s wait
        // gives the stage change time to finish.
        ShootLockOn();
        Wait(4f);
        Assert.Equal(BUNDLE_TYPE.T4X4, Game._CurBundleType);
        // Reading the index as row * 8 + column, as LockOnCells does, 27 is row 3, column 3,
        // inside the 4x4 grid. Index 4 is row 0, column 4, outside it.
        Assert.True(Game._LancherCubeTransList[27].gameObject.activeSelf);
        Assert.False(Game._LancherCubeTransList[4].gameObject.activeSelf);
        Assert.Equal(Game._ListCameraPos[2], MonoSingleton<GameCamera>.instance.transform.position);
        Assert.True(User.AchievementCheckerList[(int)IMPACHIVEMENT.BUNDLE_4X4]);
        WaitForWave();
        // The first wave of the new stage must use only tiles of the 4x4 grid.
        Assert.All(LockOnCells(), cell => Assert.True(cell / 8 < 4 && cell % 8 < 4));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GameOver_WaveReachingTheLauncherEndsTheGameAndKeepsTheBest()
    {
        StartScene();
        StartGame();
        ShootLockOn();
        int score = Game._CurScore;
        Assert.True(score > 0);
        // With no further shots, 15 s lets the next wave reach the launcher and end the game.
        Wait(15f);
        Assert.False(Game._isGaming);
        Assert.Equal(CurrentPage.MAINMENU, Shown);
        Assert.Contains("broken2.wav", AudioCenter.played);
        // Only one shot scored, so the best score is that shot's score.
        Assert.Equal(score, Saved.bestScore);
        Assert.Contains("gpgs score " + score + " LEADERBOARD_ID_PLACEHOLDER", Host.Records);
        Assert.Contains(Host.Records, record => record.StartsWith("analytics BalanceData Stage_Score=" + score));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PauseResumeAndQuitToMenu()
    {
        StartScene();
        StartGame();
        Transform wave = Game.theLockOnEnemy.transform;
        Tap("PauseBtn");
        Assert.Equal(CurrentPage.PAUSE_POPUP, Shown);
        Assert.Equal(0f, Time.timeScale);
        // While paused, 2 s of waiting must leave the wave's depth unchanged. After resuming it
        // must have moved on to a smaller z.
        float z = wave.position.z;
        Wait(2f);
        Assert.Equal(z, wave.position.z);
        Tap("ResumeBtn");
        Assert.Equal(CurrentPage.INGAME, Shown);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(UI._PopupUIObject.activeSelf);
        Assert.True(wave.position.z < z);
        // Escape during play must open the same pause popup as the pause button.
        Key(KeyCode.Escape);
        Assert.Equal(CurrentPage.PAUSE_POPUP, Shown);
        Tap("MainMenuBtn");
        Wait(2f);
        Assert.Equal(CurrentPage.MAINMENU, Shown);
        Assert.False(Game._isGaming);
        // Quitting from the pause popup must restore the time scale that pausing set to 0.
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OptionsSoundAndLanguage()
    {
        StartScene();
        AudioSource bgm = MonoSingleton<SoundManager>.instance._bs1.bgmSource;
        Assert.True(bgm.isPlaying);
        Tap("OptionBtn");
        Assert.Equal(CurrentPage.OPTION_POPUP, Shown);
        Tap("SoundBtn");
        // Each tap on SoundBtn flips the sound setting and stops or restarts the music at once.
        Assert.False(Saved._IsSound);
        Assert.False(bgm.isPlaying);
        Tap("SoundBtn");
        Assert.True(Saved._IsSound);
        Assert.True(bgm.isPlaying);
        Tap("LangKOR");
        Assert.Equal(LANGUAGE.KOR, Saved._language);
        // Switching language must relabel texts already on screen, including the start button and
        // the store page name, not only texts made later.
        Assert.Equal("사운드", GameObject.Find("SoundText").GetComponent<UILabel>().text);
        Assert.Equal("시작", UI._startBtnTxt.text);
        Assert.Equal("태양계", MonoSingleton<PlanetStore>.instance._PageName.text);
        Tap("CancelBtn");
        Assert.Equal(CurrentPage.MAINMENU, Shown);
    }

    [Fact]
    public void ExitPopup_NoClosesYesQuits()
    {
        StartScene();
        Key(KeyCode.Escape);
        Assert.Equal(CurrentPage.EXIT_POPUP, Shown);
        Assert.Equal("Do you want to quit the game?", GameObject.Find("ExitText").GetComponent<UILabel>().text);
        // Tap lets the screen settle after the release, so the delayed send arrives before the
        // checks below.
        GameObject.Find("ExitNo").GetComponent<UIButtonClick>()._isDelay = true;   // sends after its release animation
        Tap("ExitNo");
        Assert.Equal(CurrentPage.MAINMENU, Shown);
        Assert.False(UI._ExitPopup.activeInHierarchy);
        Assert.False(Host.QuitRequested);
        Key(KeyCode.Escape);
        Tap("ExitYes");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void SkinStore_UnlockByScoreBuyWithCashSelectPage()
    {
        StartScene();
        User.accumulateScore = 2999;            // a player 1 point short of the food page
        User.cash = 30;
        StartGame();
        ShootLockOn();
        Tap("PauseBtn");
        Tap("MainMenuBtn");
        Wait(2f);
        // One shot scores at least 1, taking the accumulated score to 3000 or more. That unlocks
        // item 6 of the first page and the second page, but not item 7.
        Assert.True(UI._skinNewChecker.activeSelf);
        Assert.Equal(2, User.skinCount);
        Assert.True(User.skinPageData[0].productData[6].isGain);
        Assert.False(User.skinPageData[0].productData[7].isGain);

        Tap("SkinBtn");
        Assert.Equal(CurrentPage.SKINSTROE, Shown);
        // Opening the skin store must clear the new mark.
        Assert.False(UI._skinNewChecker.activeSelf);
        Tap("NextBtn");
        Tap("FOOD_Item1");
        Tap("FOOD_Buy1");
        Assert.True(Saved.skinPageData[1].productData[0].isGain);
        // The first purchase leaves too little of the 30 cash for item 4. It stays locked and the
        // toast explains why.
        Tap("FOOD_Item4");
        Tap("FOOD_Buy4");
        Assert.False(User.skinPageData[1].productData[3].isGain);
        Assert.Equal("Not enough cash.", UI._ToastLogTxt.text);
        Tap("FOOD_Select");
        Assert.Equal(PLANET_PAGE.FOOD, Saved._selectPage);
        Assert.True(GameObject.Find("FOOD_Planet1") != null);
        Tap("BackBtn");
        Assert.Equal(CurrentPage.MAINMENU, Shown);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Scenery_SpawnsAndReturnsToPools()
    {
        StartScene();
        Wait(7f);
        // After 7 s at the main menu, at least one comet exists, and only the first solar planet
        // is shown, with exactly one position tween under it.
        Assert.NotEmpty(Found<EnvironmentComet>());
        Assert.True(GameObject.Find("SOLAR_Planet1") != null);
        Assert.True(GameObject.Find("SOLAR_Planet2") == null);
        Assert.Single(Found<TweenPosition>(), tween => tween.transform.parent != null && tween.transform.parent.name == "SOLAR_Planet1");
        Bullet_Deco[] deco = Found<Bullet_Deco>();
        Assert.Equal(2, deco.Length);
        // At 26 s both decoration bullets are inactive, and by 30 s both are active again. Every
        // comet must then be at a positive z.
        Wait(19f);
        Assert.All(deco, bullet => Assert.False(bullet.gameObject.activeSelf));
        Wait(4f);
        Assert.All(deco, bullet => Assert.True(bullet.gameObject.activeSelf));
        Assert.All(Found<EnvironmentComet>(), comet => Assert.True(comet.transform.position.z > 0f));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LeaderboardAndAchievements_NoticeOfflineShownOnceSignedIn()
    {
        StartScene(online: false);
        Tap("RankBtn");
        Assert.True(UI._NoticePopupObj.activeSelf);
        Assert.Equal("No internet connection.", UI._ToastLogTxt.text);
        // Offline, the rank button shows only the notice popup and never asks Play Games to show
        // anything.
        Assert.DoesNotContain(Host.Records, record => record.StartsWith("gpgs show"));
        Host.Online = true;
        // Thirty seconds online is enough for the retried sign-in that
        // StartUpToMainMenu_SignsInOrRetriesOffline times at between 20 s and 31 s.
        Wait(30f);
        Assert.Contains("gpgs signin ok", Host.Records);
        Tap("RankBtn");
        Assert.Contains("gpgs show leaderboard", Host.Records);
        Tap("AchievementBtn");
        Assert.Contains("gpgs show achievements", Host.Records);
    }

    [Fact]
    public void RewardedVideoPays20Coins()
    {
        StartScene();
        // After a game the main menu offers the video by chance (21 %): play short games until it does.
        for (int game = 0; game < 80 && !UI._IsShowADsBtn; game++)
        {
            Tap("StartBtn");
            Wait(1.5f);
            Tap("PauseBtn");
            Tap("MainMenuBtn");
            Wait(1.5f);
        }
        Tap("RewardADsBtn");
        Assert.Contains("vungle play YOUR_VUNGLE_PLACEMENT_ID", Host.Records);
        Assert.Equal(20, User.cash);
        Assert.Equal(20, Saved.cash);
        Vungle.ViewerSkips = true;              // a video closed before its end pays nothing
        // The skipped video is started directly, not through the button, which may already be gone
        // after the first reward.
        UI.ShowRewardedADs();
        // The second play is recorded, but the cash stays at 20.
        Assert.Equal(2, Host.Records.Count(record => record == "vungle play YOUR_VUNGLE_PLACEMENT_ID"));
        Assert.Equal(20, User.cash);
    }

    [Fact]
    public void NoAdsPurchase_UnpaidByDefault_SavedOncePaid()
    {
        StartScene();
        Tap("NoADsBtn");
        // Without MarkPaid, the purchase of this product fails and the no-ads flag stays off.
        Assert.Contains("iap purchase failed no_ads", Host.Records);
        Assert.False(User._IsNoADs);
        UnityPurchasing.MarkPaid("no_ads");
        Tap("NoADsBtn");
        Assert.True(Saved._IsNoADs);
        Assert.False(UI._noADsBtn.gameObject.activeSelf);
        // With the no-ads button hidden, the skin button must move to x = -240.
        Assert.Equal(new Vector3(-240f, 0f, 0f), UI._Skin.localPosition);
        StartScene(freshSave: false);
        Assert.True(User._IsNoADs);
        // This needs Host.Records to hold nothing from before the restart. A no-ads user must skip
        // AdMob initialisation on start.
        Assert.DoesNotContain("admob init", Host.Records);
    }

    [Fact]
    public void SaveSurvivesARestart()
    {
        StartScene();
        StartGame();
        ShootLockOn();
        int score = Game._CurScore;
        Tap("PauseBtn");
        Tap("MainMenuBtn");
        Wait(2f);
        Tap("OptionBtn");
        Tap("SoundBtn");
        Tap("LangKOR");
        Tap("CancelBtn");
        StartScene(freshSave: false);
        Assert.Equal(score, User.bestScore);
        Assert.Equal(score, User.accumulateScore);
        // One game was played on a fresh save, so the saved play count is 1.
        Assert.Equal(1, User._playCnt);
        Assert.False(User._IsSound);
        Assert.Equal(LANGUAGE.KOR, User._language);
        Assert.Equal("시작", UI._startBtnTxt.text);
        // With sound off in the save, the restart must leave the music source with no clip.
        Assert.Null(MonoSingleton<SoundManager>.instance._bs1.bgmSource.clip);
    }

    [Fact]
    public void Sound_BgmCrossFadeDimUnderBlurAndEffects()
    {
        StartScene();
        SoundManager sound = MonoSingleton<SoundManager>.instance;
        Assert.Equal("BGM", sound._bs1.bgmSource.clip.name);
        Assert.Equal(0.75f, sound._bs1.bgmSource.volume);
        sound.PlayBGM(AudioClip.Create("Other", 1, 1, 44100, false));
        Wait(0.3f);
        // At 0.3 s into the cross-fade, both sources must be partly up, so the two clips overlap.
        Assert.InRange(sound._bs1.bgmSource.volume, 0.01f, 0.74f);
        Assert.InRange(sound._bs2.bgmSource.volume, 0.01f, 0.74f);
        Wait(1f);
        // By 1.3 s the old source has stopped and the new one is at the full 0.75.
        Assert.False(sound._bs1.bgmSource.isPlaying);
        Assert.Equal("Other", sound._bs2.bgmSource.clip.name);
        Assert.Equal(0.75f, sound._bs2.bgmSource.volume);
        Tap("OptionBtn");
        Wait(0.5f);
        // Under the option popup the music is dimmed to a quarter: 0.75 / 4 = 0.1875.
        Assert.Equal(0.1875f, sound._bs2.bgmSource.volume);
        Tap("CancelBtn");
        // There is no wait after Cancel, so the full volume comes back at once.
        Assert.Equal(0.75f, sound._bs2.bgmSource.volume);
        StartGame();
        Assert.Contains("gamestart.wav", AudioCenter.played);
    }

    class Listener : MonoBehaviour
    {
        public List<object> heard = new List<object>();

        /// <summary>
        /// Ping is private and called nowhere in this file. Only a message sent by name can reach
        /// it.
        /// </summary>
        void Ping(object value)
        {
            heard.Add(value);
        }
    }

    [Fact]
    public void BroadcastReachesEachActiveObjectOnce()
    {
        StartScene();
        Listener onButton = GameObject.Find("StartBtn").AddComponent<Listener>();
        Listener onManager = UI.gameObject.AddComponent<Listener>();
        Listener onHidden = UI._PauseText.AddComponent<Listener>();
        SystemManager.SendProtocalMSG("Ping", 7);
        Assert.Equal(new object[] { 7 }, onButton.heard);
        Assert.Equal(new object[] { 7 }, onManager.heard);
        // Each listener must hear the message exactly once. The one on UI._PauseText, which the
        // test expects to be inactive at the main menu, hears nothing.
        Assert.Empty(onHidden.heard);
    }
}
