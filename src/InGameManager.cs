/*
 * Runs one play session: it holds tuning values, tracks score and gems, grows the grids of target
 * and launcher cubes as the score passes stage thresholds, and sets enemy speed from the score.
 * Points enter through the _CurScore setter. The setter saves the increment, checks for a new
 * best, may start the stage-transition coroutine and recomputes enemy speed, while Update counts
 * the on-screen label up toward the score. enemyQueue holds the live guide planes.
 * ChangeGuidePlane pops the front one and then either flags a dash, starts a pending transition or
 * locks on to the next plane. GameOver reports analytics, posts the score and achievements, starts
 * the reset coroutine and handles the ad count before returning to the main page. Other managers
 * are reached through MonoSingleton<T>.instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using LeTai.Asset.TranslucentImage;
using System.Runtime.CompilerServices;
using UnityEngine.Analytics;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class InGameManager : MonoSingleton<InGameManager>
{
    /// <summary>
    /// Both cube lists are read as an 8-wide grid by the bundle-size methods: element i sits at col
    /// i / 8 and row i % 8. The lists must be ordered that way for the visible square to come out
    /// right.
    /// </summary>
    public List<Transform> _TargetCubeTransList;
    public List<Transform> _LancherCubeTransList;


    [HideInInspector]
    public BUNDLE_TYPE _CurBundleType = BUNDLE_TYPE.NONE;
    [HideInInspector]
    public bool _IsfirstTouch = true;
    [HideInInspector]
    public float missleSpeed;
    [HideInInspector]
    public float enemySpeed;
    [HideInInspector]
    public float guideDistance;

    public EnemySpawner _enemySpawner;
    /// <summary>
    /// Guide planes in arrival order. The front element is the one ChangeGuidePlane locks on to.
    /// Every element must carry a GuidePlane component, because both reset loops call
    /// GetComponent&lt;GuidePlane&gt;() on it without a null check.
    /// </summary>
    public Queue<GameObject> enemyQueue = new Queue<GameObject>();

    [HideInInspector]
    public bool _isGaming = false;

    /// <summary>
    /// Set true by ChangeGuidePlane when the queue empties or when the new front plane's z has
    /// reached _EnemyDashOnDistance. No method here sets it back to false.
    /// </summary>
    [HideInInspector]
    public bool _isDash = false;

    [HideInInspector]
    public bool _IsGameOverdirecting = false;

    public GameObject theHeadEnemey = null;
    /// <summary>
    /// The only one of the three references assigned in this class, by ChangeGuidePlane. All three
    /// are nulled by the reset coroutine and by InitNextGameInfo.
    /// </summary>
    public GameObject theLockOnEnemy = null;
    public GameObject theTailEnemy = null;

    [HideInInspector]
    public List<Vector3> _ListCameraPos = new List<Vector3>();
    
    public int ExactBulletCount = 0;
    /// <summary>
    /// Reset to 0 by the reset coroutine, after GameOver has already passed it to the analytics
    /// call.
    /// </summary>
    public int _CurGem;

    //각종 Condtion
    [HideInInspector]
    public float _EnemySpeed; //Enemy의 단계별 속도
    [HideInInspector]
    public float _EnemySpwanDistance;
    [HideInInspector]
    public float _EnemeySpwanTime;
    [HideInInspector]
    public float _EnemyAcceleration;
    /// <summary>
    /// Compared in ChangeGuidePlane with the world z of the plane that has just become the front of
    /// the queue; at or beyond this value, dash turns on.
    /// </summary>
    [HideInInspector]
    public float _EnemyDashOnDistance;
    [HideInInspector]
    public float _EnemeyDashDistance;
    [HideInInspector]
    public float _EnemeyDashMultiValue;
    [HideInInspector]
    public float _MIssileSpeed;
    [HideInInspector]
    public float _MissileLifeTime;
    /// <summary>
    /// The F-prefixed explosion values drive OnMissileExplosion on MissileFragment bodies. The
    /// unprefixed set below drives OnEnemyBlockExplosion on FragmentCube bodies.
    /// </summary>
    [HideInInspector]
    public float _FExplosionCubeSize;
    [HideInInspector]
    public int _FExplosionCubesInRow;
    [HideInInspector]
    public float _FExplosionForce;
    [HideInInspector]
    public float _FExplosionRadius;
    [HideInInspector]
    public float _FExplosionUpward;
    [HideInInspector]
    public float _FExplotionVanishSpeed;
    [HideInInspector]
    public float _ExplosionCubeSize;
    [HideInInspector]
    public int _ExplosionCubesInRow;
    [HideInInspector]
    public float _ExplosionForce;
    [HideInInspector]
    public float _ExplosionRadius;
    [HideInInspector]
    public float _ExplosionUpward;
    [HideInInspector]
    public float _ExplotionVanishSpeed;
    [HideInInspector]
    public float _ShakeAmount;
    [HideInInspector]
    public float _ShakeReduceAmount;
    [HideInInspector]
    public float _ShakeDuration;
    [HideInInspector]
    public float _UIShakeAmount;
    [HideInInspector]
    public float _UIShakeReduceAmount;
    [HideInInspector]
    public float _UIShakeDuration;
    [HideInInspector]
    public float _CommetMaxCnt;
    [HideInInspector]
    public float _Commet_X;
    [HideInInspector]
    public float _Commet_Y;
    [HideInInspector]
    public float _Commet_Z;
    [HideInInspector]
    public float _CometMinSpeed;
    [HideInInspector]
    public float _CometMaxSpeed;
    [HideInInspector]
    public float _PlanetMaxCnt;
    [HideInInspector]
    public float _Planet_X;
    [HideInInspector]
    public float _Planet_Y;
    [HideInInspector]
    public float _Planet_Z;
    [HideInInspector]
    public float _PlanetMinSpeed;
    [HideInInspector]
    public float _PlanetMaxSpeed;
    [HideInInspector]
    public float _PlanetRotMinSpeed;
    [HideInInspector]
    public float _PlanetRotMaxSpeed;
    [HideInInspector]
    public float _PlanetPingPongDuration;
    [HideInInspector]
    public float _PlanetPingPongFrom;
    [HideInInspector]
    public float _PlanetPingPongTo;

    /// <summary>
    /// Start overwrites any inspector value by finding the object named "MainCamera".
    /// </summary>
    public Camera _mainCamera;
    public List<Vector3> _ListCameraRot = new List<Vector3>();

    /// <summary>
    /// The main-scene and UI blur sources; the In/Out methods below either switch them on and off
    /// at once or ramp their Strength.
    /// </summary>
    public TranslucentImageSource _MainblurInfo;
    public TranslucentImageSource _UIblurInfo;

    /// <summary>
    /// Downscales only tall screens outside the editor. Example: a 1080x1920 screen gives 1920 /
    /// 1280 = 1.5 &gt; 1.2, so the scale is 0.667 and the new resolution is 720x1280. Any height up
    /// to 1536 keeps its native resolution.
    /// </summary>
    void AdjustResolution()
    {
        if (Application.isEditor) return;
        float curHeight = Screen.height;
        if(curHeight / 1280.0f > 1.2f)
        {
            float scaleAmount = 1280.0f / curHeight;
            int newWidth = Mathf.RoundToInt(Screen.width * scaleAmount);
            int newHeight = Mathf.RoundToInt(Screen.height * scaleAmount);
            Screen.SetResolution(newWidth, newHeight, true);
        }
    }
    /// <summary>
    /// Resolution is set first, then table data is loaded. The device model is kept for the
    /// analytics events GameOver sends.
    /// </summary>
    void Start ()
    {
        AdjustResolution();

        MonoSingleton<TableDataLoder>.instance.DataLoadToAll();
        _mainCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
        _DeviceInfo = SystemInfo.deviceModel;
    }

    /// <summary>
    /// Sends two custom events: one named after the device string, carrying the stage score, and
    /// one named "BalanceData", carrying the stage and accumulated score, the stage and accumulated
    /// diamonds, and the device string. The dictionaries are fields reused on every call, so each
    /// one is cleared first; Dictionary.Add throws on a key that is already present.
    /// </summary>
    public void TestAnalyticsEvent(int curscore, int accscore, int curgem, int accgem, string deviceinfo)
    {
        Device_Parameters.Clear();
        Device_Parameters.Add("Stage_Score", curscore);
        AnalyticsEvent.Custom(deviceinfo, Device_Parameters);

        Balance_Parameters.Clear();
        Balance_Parameters.Add("Stage_Score", curscore);
        Balance_Parameters.Add("Accumulate_Score", accscore);
        Balance_Parameters.Add("Stage_Diamond", curgem);
        Balance_Parameters.Add("Accumulate_Diamond", accgem);
        Balance_Parameters.Add("DeviceInfo", deviceinfo);
        AnalyticsEvent.Custom("BalanceData", Balance_Parameters);
    }

    int CurScore = 0;
    /// <summary>
    /// The setter adds rather than assigns: _CurScore = 10 raises the score by 10. Assigning 0 does
    /// not reset the score; it only clears the label and the best-score sound flag. A real reset
    /// writes the CurScore backing field directly, as the reset coroutine does.
    /// </summary>
    public int _CurScore
    {
        get { return CurScore; }
        set 
        {
            CurScore += value;
            if(value != 0)
            {
                // Only the increment is passed to the save call, not the running total.
                MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.ACC_SCORE, value);
                MonoSingleton<UIManager>.instance.CheckSkinStoreNewUI();

                // The bestScore != 0 check keeps a player with no saved best from getting the
                // new-best effect. The sound then plays once per run, until a 0 assignment clears
                // _IsRenewScoreSound.
                if (MonoSingleton<UserDataManager>.instance.userInfo.bestScore != 0 && CurScore > MonoSingleton<UserDataManager>.instance.userInfo.bestScore)
                {
                    MonoSingleton<UIManager>.instance.ShowScalingScoreUI();
                    if(!_IsRenewScoreSound)
                    {
                        MonoSingleton<SoundManager>.instance.PlayEFM(UNITYCLIP.EFF_RENEWSCORE);
                        _IsRenewScoreSound = true;
                    }
                }

                
                tempScore = 0;

                // CheckNextPhase and SetEnemyBlockSpeed share the StagePassScore thresholds, so the
                // speed curve and the stage change agree. _IsNextPhasePossible lets
                // ChangeGuidePlane also start the transition.
                if(CheckNextPhase())
                {
                    _IsNextPhasePossible = true;
                    SetNextPhase();
                }
            }
            else
            {
                MonoSingleton<UIManager>.instance._InGameScore.text = "0";
                _IsRenewScoreSound = false;
                tempScore = 0;
            }

            // Runs for every assignment, including 0, so the speed follows the score after each
            // change.
            SetEnemyBlockSpeed();
        }
    }

    float _animatedScore = 0;

    /// <summary>
    /// The label climbs 50 points per second toward the real score. For example, a jump from 0 to
    /// 100 counts up over about 2 s. The "#,##0" format rounds to whole points and adds group
    /// separators. The shared StringBuilder is emptied through Length = 0 before each use.
    /// </summary>
    private void Update()
    {
        if(_animatedScore < _CurScore)
        {
            _animatedScore += Time.deltaTime * 50.0f;
            sb.Length = 0;
            MonoSingleton<UIManager>.instance._InGameScore.text = sb.AppendFormat("{0:#,##0}", _animatedScore).ToString();
        }
        else if(_animatedScore >= _CurScore)
        {
            // Snaps down as well as up, so after the backing field is reset to 0 the counter drops
            // straight to 0.
            _animatedScore = _CurScore;
        }
    }
    bool _IsRenewScoreSound = false;


    /// <summary>
    /// Compares the score with the pass threshold of the current grid size only. T7X7 and NONE have
    /// no branch, so at the largest grid the result is false and the score can no longer start a
    /// transition.
    /// </summary>
    bool CheckNextPhase()
    {
        bool isSatisfyScore = false;

        if(_CurBundleType == BUNDLE_TYPE.T3X3 && CurScore >= StagePassScore.T3X3)
        {
            isSatisfyScore = true;
        }
        else if(_CurBundleType == BUNDLE_TYPE.T4X4 && CurScore >= StagePassScore.T4X4)
        {
            isSatisfyScore = true;
        }
        else if (_CurBundleType == BUNDLE_TYPE.T5X5 && CurScore >= StagePassScore.T5X5)
        {
            isSatisfyScore = true;
        }
        else if (_CurBundleType == BUNDLE_TYPE.T6X6 && CurScore >= StagePassScore.T6X6)
        {
            isSatisfyScore = true;
        }

        return isSatisfyScore;
    }

    /// <summary>
    /// Resizes both cube grids to match the new type; the camera and enemy speed are left as they
    /// are.
    /// </summary>
    public void SetBundleType(BUNDLE_TYPE bType)
    {
        _CurBundleType = bType;
        SetLancherCubeBundleSize(_CurBundleType);
        SetTargetCubeBundleSize(_CurBundleType);
    }

    /// <summary>
    /// Every slot is switched on first and then hidden if it lies outside the square. This lets a
    /// smaller size shrink a grid that was larger. With a bundleSize of 4, index 13 (col 1, row 5)
    /// is hidden and index 19 (col 2, row 3) stays visible, leaving a 4x4 corner of the 8-wide
    /// layout.
    /// </summary>
    public void SetTargetCubeBundleSize(BUNDLE_TYPE bType)
    {
        int col = 0; //세로
        int row = 0; //가로
        int bundleSize = (int)bType; //bType 3~7

        for (int i = 0; i < _TargetCubeTransList.Count; i++)
        {
            _TargetCubeTransList[i].gameObject.SetActive(true);
            col = i / 8;
            row = i % 8;
            if (col >= bundleSize || row >= bundleSize)
            {
                _TargetCubeTransList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The same rule as SetTargetCubeBundleSize, done in two passes: it activates everything, then
    /// hides the slots outside the square. The visible result is identical.
    /// </summary>
    public void SetLancherCubeBundleSize(BUNDLE_TYPE bType)
    {
        int col = 0; //세로
        int row = 0; //가로
        int bundleSize = (int)bType; //bType 3~7

        for (int i = 0; i < _LancherCubeTransList.Count; i++)
        {
            _LancherCubeTransList[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < _LancherCubeTransList.Count; i++)
        {
            col = i / 8;
            row = i % 8;
            if (col >= bundleSize || row >= bundleSize)
            {
                _LancherCubeTransList[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetControllerUISize(BUNDLE_TYPE bType)
    {
    }

    public void SetGameCameraPos(BUNDLE_TYPE bType)
    {
    }

    /// <summary>
    /// Ignored while _IsGameOverdirecting is true; otherwise it re-enables input and starts enemy
    /// spawning.
    /// </summary>
    public void GameStart()
    {
        if(!_IsGameOverdirecting)
        {
            _IsClickable = true;
            _enemySpawner.StartEnemySpawn();
        }
    }

    public void GameOver(bool isSuccess)
    {
        // The analytics call and the best-score check must come before TestInitGameInfo. That call
        // runs the reset coroutine at once up to its first yield, and that first stretch already
        // sets CurScore to 0.
        TestAnalyticsEvent(CurScore, MonoSingleton<UserDataManager>.instance.userInfo.accumulateScore, _CurGem, MonoSingleton<UserDataManager>.instance.userInfo.cash, _DeviceInfo);
        // The test uses <=, so a score that ties the best is posted and saved too.
        if (MonoSingleton<UserDataManager>.instance.userInfo.bestScore <= CurScore) //최고게임이면 best data에 score값 넣음
        {
            MonoSingleton<GPGSManager>.instance.PostScoreLeaderboard(CurScore, "LEADERBOARD_ID_PLACEHOLDER");

            // An else-if chain, so at most one score achievement is unlocked per game over, trying
            // the highest first. Example: a score of 3200, with 3000 already held and 1500 not,
            // unlocks the 1500 one; 500 waits for a later game.
            if (!MonoSingleton<UserDataManager>.instance.userInfo.AchievementCheckerList[(int)IMPACHIVEMENT.SCORE_3000] && CurScore >= 3000)
            {
                MonoSingleton<GPGSManager>.instance.UnlockAchievement("ACHIEVEMENT_ID_02");
            }

            else if (!MonoSingleton<UserDataManager>.instance.userInfo.AchievementCheckerList[(int)IMPACHIVEMENT.SCORE_1500] && CurScore >= 1500)
            {
                MonoSingleton<GPGSManager>.instance.UnlockAchievement("ACHIEVEMENT_ID_01");
            }

            else if (!MonoSingleton<UserDataManager>.instance.userInfo.AchievementCheckerList[(int)IMPACHIVEMENT.SCORE_500] && CurScore >= 500)
            {
                MonoSingleton<GPGSManager>.instance.UnlockAchievement("ACHIEVEMENT_ID_00");
            }

            MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.BEST_SCORE, CurScore); 
        }
        MonoSingleton<ControllManager>.instance.SetCanceledRect();
        TestInitGameInfo(); //E 및 볼들 다 파괴시켜주기
        // With _AdsPlayCnt at 4, saved play counts 0, 1 and 2 are simply incremented. At 3, 3 + 1
        // >= 4 shows a video and saves the count as 0. With no internet, only the UI notice is
        // shown and the count is left at 3, so the next game over tries again.
        if(!MonoSingleton<UserDataManager>.instance.userInfo._IsNoADs)
        {
            if(MonoSingleton<UserDataManager>.instance.userInfo._playCnt + 1 >= _AdsPlayCnt)
            {
                if (MonoSingleton<GameDataManager>.instance.CheckInternet())
                {
                    MonoSingleton<ADsManager>.instance.ShowVideo();
                    MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.PLAY_COUNT, 0);

                }
                else
                    MonoSingleton<UIManager>.instance.CheckInternet();
            }
            else
            {
                MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.PLAY_COUNT, MonoSingleton<UserDataManager>.instance.userInfo._playCnt + 1);
            }
        }
        
        

        MonoSingleton<UIManager>.instance.ChangeMainPage(); 
    }

    /// <summary>
    /// Set by the score setter when a threshold is passed. OnTestStartSetNextPhase clears it after
    /// its wait, and ChangeGuidePlane reads it to start the transition.
    /// </summary>
    public bool _IsNextPhasePossible;

    public bool _IsPause = false;

    /// <summary>
    /// Skips all of its work when Time.timeScale is already 0. PlayGame has no such guard, and it
    /// also drops the UI blur at once.
    /// </summary>
    public void PauseGame()
    {
        if(Time.timeScale != 0)
        {
            MonoSingleton<AndroidEscape>.instance.CPage = CurrentPage.INGAME_PAUSE;
            _IsPause = true;
            MonoSingleton<UIManager>.instance.PauseGame(true);
        }
    }

    public void PlayGame()
    {
        MonoSingleton<AndroidEscape>.instance.CPage = CurrentPage.INGAME;
        _IsPause = false;
        MonoSingleton<UIManager>.instance.PauseGame(false);
        MonoSingleton<UIManager>.instance.ClosePopupPause();
        OutUIBlurAnimation();
    }

    public GameObject _LauncherObject;


    /// <summary>
    /// The coroutine does its first steps right away and pools the planes over later frames.
    /// </summary>
    public void TestInitGameInfo()
    {
        StartCoroutine("OnTestInitGameInfo");
    }

    /// <summary>
    /// Called both from the score setter and from ChangeGuidePlane. It starts the coroutine by its
    /// string name because StopCoroutine(string) can only stop coroutines that were started by
    /// name.
    /// </summary>
    public void SetNextPhase()
    {
        StopCoroutine("OnTestStartSetNextPhase");
        StartCoroutine("OnTestStartSetNextPhase");
    }

    public int temp_HitOff = 0;
    public int temp_LaunchMissileCnt = 0;

    public int tempScore =0;

    /// <summary>
    /// Stops spawning, resets the grid type, the controller, the score and the gems, then returns
    /// every queued plane to the pool, one every 0.1 s. With five planes the reset takes about 0.5
    /// s. The grids themselves are not resized here.
    /// </summary>
    IEnumerator OnTestInitGameInfo()
    {
        _enemySpawner.StopSpawn();

        _CurBundleType = BUNDLE_TYPE.T3X3; //초기화

        MonoSingleton<ControllManager>.instance.ResetController();
        // Writes the backing field, because assigning through the setter would add to the score
        // instead of resetting it.
        CurScore = 0;
        _CurGem = 0;

        foreach(GameObject obj in enemyQueue)
        {
            obj.GetComponent<GuidePlane>().StopMove();
            obj.GetComponent<GuidePlane>().ClearEnemyList();
            obj.GetComponent<GuidePlane>()._PlaneObj.SetActive(false);
            obj.SetActive(false);
            obj.GetComponent<GuidePlane>()._temp_EnemyBlockNum = 0;
            // Setting the local position and then the world position means the plane ends up at
            // world (0, 0, 100).
            obj.transform.localPosition = Vector3.zero;
            obj.transform.position = new Vector3(0, 0, 100);
            MonoSingleton<ObjectPool>.instance.PushToPool(obj.name, obj);
            yield return delay_01;
        }

        // Cleared only after the loop: a Queue throws if it is changed while foreach is
        // enumerating it.
        enemyQueue.Clear();

        MonoSingleton<ControllManager>.instance._ListReadyNum.Clear();
        MonoSingleton<ControllManager>.instance._ListReadyForLauncherBullet.Clear();

        theHeadEnemey = null;
        theLockOnEnemy = null;
        theTailEnemy = null;
        yield return null;
    }


    /// <summary>
    /// Spawning and the launcher stop for 2 s before the stage advances. The next-phase flag is
    /// cleared only after that wait; a repeated call during the wait restarts this one transition.
    /// </summary>
    IEnumerator OnTestStartSetNextPhase()
    {
        _enemySpawner.StopSpawn();
        _LauncherObject.SetActive(false);
        yield return delay_20;
        _IsNextPhasePossible = false;

        // One integer step to the next grid size. With no upper check, the code relies on
        // CheckNextPhase never passing at T7X7.
        _CurBundleType = _CurBundleType + 1;
        // Highest first, as in GameOver, so a jump straight to T5X5 with both 4X4 and 5X5
        // unclaimed unlocks only the 5X5 one this time.
        if(!MonoSingleton<UserDataManager>.instance.userInfo.AchievementCheckerList[(int)IMPACHIVEMENT.BUNDLE_7X7] && _CurBundleType >= BUNDLE_TYPE.T7X7)
        {
            MonoSingleton<GPGSManager>.instance.UnlockAchievement("ACHIEVEMENT_ID_05");
        }
        else if(!MonoSingleton<UserDataManager>.instance.userInfo.AchievementCheckerList[(int)IMPACHIVEMENT.BUNDLE_5X5] && _CurBundleType >= BUNDLE_TYPE.T5X5)
        {
            MonoSingleton<GPGSManager>.instance.UnlockAchievement("ACHIEVEMENT_ID_04");
        }
        else if (!MonoSingleton<UserDataManager>.instance.userInfo.AchievementCheckerList[(int)IMPACHIVEMENT.BUNDLE_4X4] && _CurBundleType >= BUNDLE_TYPE.T4X4)
        {
            MonoSingleton<GPGSManager>.instance.UnlockAchievement("ACHIEVEMENT_ID_03");
        }

        // Each new stage restarts at the slowest speed, 10, whatever type is passed.
        SetInitEnemySpeed(_CurBundleType);

        foreach (GameObject obj in enemyQueue)
        {
            obj.GetComponent<GuidePlane>().StopMove();
            obj.GetComponent<GuidePlane>().ClearEnemyList();
            obj.GetComponent<GuidePlane>()._PlaneObj.SetActive(false);
            // Plays the broken-block sound once for each plane as it is cleared, 0.1 s apart.
            MonoSingleton<SoundManager>.instance.PlayEFM(COMMONCLIP.EFF_BROKEN_BLOCK);
            obj.SetActive(false);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.position = new Vector3(0,0,100);
            MonoSingleton<ObjectPool>.instance.PushToPool(obj.name, obj);
            yield return delay_01;
        }

        enemyQueue.Clear();
        //Queue에 있는 Board들 전부 destroy or return to Pool

        yield return delay_02;
        // The camera and both grids change only after the old planes are gone and a further 0.2 s
        // has passed. SetOriginPos takes the grid value minus 2 as its index.
        MonoSingleton<GameCamera>.instance.SetGameCamera(_CurBundleType);
        MonoSingleton<GameCamera>.instance.SetOriginPos((int)_CurBundleType - 2);
        InitNextGameInfo();
        MonoSingleton<ControllManager>.instance._ListReadyForLauncherBullet.Clear();
        MonoSingleton<ControllManager>.instance.OnNextPhase();
        SetTargetCubeBundleSize(_CurBundleType);
        SetLancherCubeBundleSize(_CurBundleType);


        yield return delay_01;
        // Spawning and the launcher come back 0.1 s after the new layout is set.
        _enemySpawner.StartEnemySpawn();
        _LauncherObject.SetActive(true);
    }

    public void InitNextGameInfo()
    {
        theHeadEnemey = null;
        theLockOnEnemy = null;
        theTailEnemy = null;
    }


    public int temp_planeindexing = 1;

    /// <summary>
    /// Maps the score to a speed through four bands of the stage's own score range. As an example,
    /// take a stage from 0 to 1000. A score of 50 is 5 percent, so band one (0 to 100): 50 percent
    /// of 10 to 15 gives 12.5. A score of 250 is band two (100 to 400): 150 / 300 = 50 percent of
    /// 15 to 22 gives 18.5. A score of 700 is the flat band at 22. A score of 980 is band four (950
    /// to 1000): 60 percent of 22 to 25 gives 23.8.
    /// </summary>
    public void SetEnemyBlockSpeed()
    {
        // These are shared fields, so they are zeroed first. That keeps a type with no branch from
        // reusing limits left over from an earlier call.
        MaxScore = 0;
        MinScore = 0;
        MaxSpeed = 0;
        MinSpeed = 0;

        if (_CurBundleType == BUNDLE_TYPE.T3X3)
        {
            MaxScore = StagePassScore.T3X3;
            MinScore = 0;
            MaxSpeed = ChangeEnemySpeed.ENDSPEED;
            MinSpeed = ChangeEnemySpeed.STARTSPEED;
        }
        else if (_CurBundleType == BUNDLE_TYPE.T4X4)
        {
            MaxScore = StagePassScore.T4X4;
            MinScore = StagePassScore.T3X3;
            MaxSpeed = ChangeEnemySpeed.ENDSPEED;
            MinSpeed = ChangeEnemySpeed.STARTSPEED;
        }
        else if (_CurBundleType == BUNDLE_TYPE.T5X5)
        {
            MaxScore = StagePassScore.T5X5;
            MinScore = StagePassScore.T4X4;
            MaxSpeed = ChangeEnemySpeed.ENDSPEED;
            MinSpeed = ChangeEnemySpeed.STARTSPEED;
        }
        else if (_CurBundleType == BUNDLE_TYPE.T6X6)
        {
            MaxScore = StagePassScore.T6X6;
            MinScore = StagePassScore.T5X5;
            MaxSpeed = ChangeEnemySpeed.ENDSPEED;
            MinSpeed = ChangeEnemySpeed.STARTSPEED;
        }
        else if (_CurBundleType == BUNDLE_TYPE.T7X7)
        {
            MaxScore = StagePassScore.T7X7;
            MinScore = StagePassScore.T6X6;
            MaxSpeed = ChangeEnemySpeed.ENDSPEED;
            MinSpeed = ChangeEnemySpeed.STARTSPEED;
        }

        // Moves both values into stage-local terms: the score becomes points above the stage start
        // and MaxScore becomes the stage span.
        CulcCurScore = _CurScore - MinScore;
        MaxScore = MaxScore - MinScore;

        // The band edges are the span scaled by 0.1, 0.4 or 0.95. A score below MinScore is
        // clamped to 0 percent, and a score past MaxScore to 100.
        temp_percent = (CulcCurScore) * 100 / (MaxScore);
        if (temp_percent <= 0.0f)
        {
            temp_percent = 0;
        }
        if (temp_percent >= 100.0f)
        {
            temp_percent = 100;
        }


        temp_speed = -1.0f;
        CulcPercent = -1.0f;
        CulcMax = -1;
        CulcMin = -1;

        // && binds tighter than ||, so this reads as 0 < p <= 10 or p == 0. After the clamp above,
        // that is 0 to 10 inclusive, and the later bands between them cover everything up to 100.
        if (temp_percent > 0 && temp_percent <= 10 || 0 == temp_percent)
        {
            CulcMax = MaxScore * 0.1f;                   //초기 값 저장 
            CulcMin = 0;

            CulcPercent = (CulcCurScore - CulcMin) * 100 / (CulcMax - CulcMin);
            if (CulcPercent <= 0)
                CulcPercent = 0;

            if (CulcPercent >= 100)
                CulcPercent = 100;

            MaxSpeed = BranchSpeed_15;
            MinSpeed = BranchSpeed_10;

        }
        else if (temp_percent <= 50)
        {
            CulcMax = MaxScore * 0.4f;
            CulcMin = MaxScore * 0.1f;
            CulcMax = CulcMax - CulcMin;            
            // Shifts the score so that the band start is 0. The percentage is then measured within
            // the band only.
            CulcCulcCurScore = CulcCurScore - CulcMin;
            CulcMin = 0;

            CulcPercent = (CulcCulcCurScore - CulcMin) * 100 / (CulcMax - CulcMin);

            if (CulcPercent <= 0)
                CulcPercent = 0;

            if (CulcPercent >= 100)
                CulcPercent = 100;

            MaxSpeed = BranchSpeed_22;
            MinSpeed = BranchSpeed_15;

        }
        else if (temp_percent <= 95)
        {          
            // The flat band returns early with a fixed speed of 22, and it is the only path that
            // writes the speed label.
            _EnemySpeed = BranchSpeed_22;
            _temp_spd.text = _EnemySpeed.ToString();
            return;
        }
        else if (temp_percent <= 100)
        {
            CulcMax = MaxScore;
            CulcMin = MaxScore * 0.95f;
            CulcMax = CulcMax - CulcMin;
            CulcCulcCurScore = CulcCurScore - CulcMin;
            CulcMin = 0;

            CulcPercent = (CulcCulcCurScore - CulcMin) * 100 / (CulcMax - CulcMin);

            if (CulcPercent <= 0)
                CulcPercent = 0;

            if (CulcPercent >= 100)
                CulcPercent = 100;

            MaxSpeed = BranchSpeed_25;
            MinSpeed = BranchSpeed_22;
        }

        // Linear interpolation between the band's speed limits. For example, 50 percent of 15 to
        // 22 gives 7 * 0.5 + 15 = 18.5.
        _EnemySpeed = ((MaxSpeed - MinSpeed) * (CulcPercent * 0.01f)) + MinSpeed;
           

    }

    int MaxScore = 0;
    int MinScore = 0;

    float MaxSpeed = 0;
    float MinSpeed = 0;


    /// <summary>
    /// Sets the speed to 10, the start of the lowest band; the type argument has no effect.
    /// </summary>
    public void SetInitEnemySpeed(BUNDLE_TYPE type)
    {
        _EnemySpeed = BranchSpeed_10;
    }

    float temp_percent = -1.0f;
    float temp_speed = -1.0f;

    float CulcPercent = -1.0f;
    float CulcMax = -1;
    float CulcMin = -1;
    float CulcCulcCurScore = -1;
    float CulcCurScore = -1;

    /// <summary>
    /// The speed breakpoints: 10 to 15 over the first 10 percent of a stage, 15 to 22 up to 50
    /// percent, flat at 22 up to 95 percent, then 22 to 25 up to the end.
    /// </summary>
    float BranchSpeed_10 = 10.0f;
    float BranchSpeed_15 = 15.0f;
    float BranchSpeed_22 = 22.0f;
    float BranchSpeed_25 = 25.0f;

    public UILabel _temp_spd;
    public UILabel _temp_spd2;

    /// <summary>
    /// Cached waits that are reused on every yield instead of being allocated each time; delay_20
    /// is 2 s and delay_01 is 0.1 s.
    /// </summary>
    WaitForSeconds delay_20 = new WaitForSeconds(2.0f);
    WaitForSeconds delay_01 = new WaitForSeconds(0.1f);
    WaitForSeconds delay_02 = new WaitForSeconds(0.2f);
    WaitForSeconds delay_10 = new WaitForSeconds(1.0f);
    WaitForSeconds delay_001 = new WaitForSeconds(0.01f);
    WaitForSeconds delay_005 = new WaitForSeconds(0.05f);

    public void EnemyBlockExplosion(Vector3 pos)
    {
        StartCoroutine("OnEnemyBlockExplosion",pos);
    }

    /// <summary>
    /// After a 0.05 s wait, takes the colliders inside _ExplosionRadius around the point. It pushes
    /// only those tagged FragmentCube that have a Rigidbody, each with its own random force (plus
    /// or minus 100), radius (plus or minus 10) and upward modifier (plus or minus 0.2). With
    /// _ExplosionForce at 500, each body gets a force between 400 and 600.
    /// </summary>
    IEnumerator OnEnemyBlockExplosion(Vector3 explosionPos)
    {
        float temp_force = 0;
        float temp_Radius = 0;
        float temp_Upward = 0;
        yield return delay_005;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, _ExplosionRadius);
        int temp_cnt = colliders.Length;
        for (int i = 0; i < temp_cnt; i++)
        {
            if (colliders[i].CompareTag("FragmentCube"))
            {
                Rigidbody rb = colliders[i].GetComponent<Rigidbody>();
                if (rb != null)
                {
                    temp_force = UnityEngine.Random.Range(_ExplosionForce - 100, _ExplosionForce + 100);
                    temp_Radius = UnityEngine.Random.Range(_ExplosionRadius - 10, _ExplosionRadius + 10);
                    temp_Upward = UnityEngine.Random.Range(_ExplosionUpward - 0.2f, _ExplosionUpward + 0.2f);
                    rb.AddExplosionForce(temp_force, explosionPos, temp_Radius, temp_Upward);
                }
            }
        }


    }

    public void MissileExplosion(Vector3 pos)
    {
        StartCoroutine("OnMissileExplosion", pos);
    }

    /// <summary>
    /// The same as OnEnemyBlockExplosion, but it waits 0.01 s, selects MissileFragment bodies and
    /// uses the F-prefixed radius, force and upward values.
    /// </summary>
    IEnumerator OnMissileExplosion(Vector3 explosionPos)
    {
        float temp_force = 0;
        float temp_Radius = 0;
        float temp_Upward = 0;
        yield return delay_001;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, _FExplosionRadius);
        int temp_cnt = colliders.Length;
        for (int i = 0; i < temp_cnt; i++)
        {
            if (colliders[i].CompareTag("MissileFragment"))
            {
                Rigidbody rb = colliders[i].GetComponent<Rigidbody>();
                if (rb != null)
                {
                    temp_force = UnityEngine.Random.Range(_FExplosionForce - 100, _FExplosionForce + 100);
                    temp_Radius = UnityEngine.Random.Range(_FExplosionRadius - 10, _FExplosionRadius + 10);
                    temp_Upward = UnityEngine.Random.Range(_FExplosionUpward - 0.2f, _FExplosionUpward + 0.2f);

                    rb.AddExplosionForce(temp_force, explosionPos, temp_Radius, temp_Upward);
                }
            }
        }


    }

    /// <summary>
    /// Drops the front plane. An empty queue starts a dash, a pending transition starts
    /// SetNextPhase, and otherwise the new front plane is locked on to and reset. Queue.Dequeue
    /// throws if the queue is already empty, so callers must only call this while a plane is
    /// queued.
    /// </summary>
    public void ChangeGuidePlane(GameObject obj)
    {
        enemyQueue.Dequeue();
        if(enemyQueue.Count <= 0)
        {
            _isDash = true; //강제 재시작해주는 방식으로 사용하기로
        }
        else if(_IsNextPhasePossible)
        {
            SetNextPhase();
        }
        else
        {
            theLockOnEnemy = enemyQueue.Peek(); //다시한번 swap 해줌
            theLockOnEnemy.GetComponent<GuidePlane>().ResetGuidePlane(); //대신 swap 한후에 한번 대기상태로 ResetGuidePlane 실행

            temp_cnt++;
            if (theLockOnEnemy.transform.position.z >= _EnemyDashOnDistance)
            {
                _isDash = true;
            }
        }
    }

    int temp_cnt = 0;

    /// <summary>
    /// Switches the main blur on at once, with no ramp; OnInMainBlurAnimation is the ramped
    /// version.
    /// </summary>
    public void InMainBlurAnimation()
    {
        _MainblurInfo.enabled = true;
        _MainblurInfo.preview = true;
    }

    public void OutMainBlurAnimation()
    {
        _MainblurInfo.preview = false;
        _MainblurInfo.enabled = false;
    }

    float blur_spd = 1000.0f;
    float blur_str = 1000.0f;

    /// <summary>
    /// Raises Strength by 1000 per real second up to the cap of 1000, so it takes about 1 s from 0.
    /// It uses unscaledDeltaTime, so the ramp still runs while Time.timeScale is 0.
    /// </summary>
    IEnumerator OnInMainBlurAnimation()
    {
        _MainblurInfo.enabled = true;
        _MainblurInfo.preview = true;
        while (true)
        {
            if (_MainblurInfo.Strength >= blur_str)
            {
                _MainblurInfo.Strength = blur_str;
                break;
            }

            _MainblurInfo.Strength += Time.unscaledDeltaTime * blur_spd;
            yield return null;
        }
    }

    /// <summary>
    /// Lowers Strength at the same rate. Preview and the component are switched off only once
    /// Strength reaches 0, so the blur stays visible while it fades.
    /// </summary>
    IEnumerator OnOutMainBlurAnimation()
    {
        while (true)
        {
            if (_MainblurInfo.Strength <= 0)
            {
                _MainblurInfo.Strength = 0;
                _MainblurInfo.preview = false;
                _MainblurInfo.enabled = false;
                break;
            }

            _MainblurInfo.Strength -= Time.unscaledDeltaTime * blur_spd;
            yield return null;
        }
    }

    /// <summary>
    /// _IsBlur mirrors the state of the UI blur, which this method and OutUIBlurAnimation switch at
    /// once.
    /// </summary>
    public void InUIBlurAnimation()
    {
        _IsBlur = true;
        _UIblurInfo.enabled = true;
        _UIblurInfo.preview = true;
    }

    public void OutUIBlurAnimation()
    {
        _IsBlur = false;
        _UIblurInfo.preview = false;
        _UIblurInfo.enabled = false;
    }



    /// <summary>
    /// The same ramp as OnInMainBlurAnimation, applied to the UI blur source.
    /// </summary>
    IEnumerator OnInUIBlurAnimation()
    {
        _UIblurInfo.enabled = true;
        _UIblurInfo.preview = true;
        while (true)
        {
            if (_UIblurInfo.Strength >= blur_str)
            {
                _UIblurInfo.Strength = blur_str;
                break;
            }

            _UIblurInfo.Strength += Time.unscaledDeltaTime * blur_spd;
            yield return null;
        }
    }

    /// <summary>
    /// Besides switching the UI blur off at 0, it hides the pause blur screen, so that screen goes
    /// away only when the fade ends.
    /// </summary>
    IEnumerator OnOutUIBlurAnimation()
    {
        while (true)
        {
            if (_UIblurInfo.Strength <= 0)
            {
                _UIblurInfo.Strength = 0;
                _UIblurInfo.preview = false;
                _UIblurInfo.enabled = false;

                MonoSingleton<UIManager>.instance._PauseBlurScreen.SetActive(false); // 의존때문에 아예 여기다 넣어줌
                break;
            }

            _UIblurInfo.Strength -= Time.unscaledDeltaTime * blur_spd;
            yield return null;
        }
    }
    public bool _IsBlur = false;

    public int AddingGem = 1;


    public bool _IsSound = true;
    public bool _IsClickable = true;

    /// <summary>
    /// Reused for every analytics call; TestAnalyticsEvent clears them before adding keys.
    /// </summary>
    Dictionary<string, object> Device_Parameters = new Dictionary<string, object>();
    Dictionary<string, object> Balance_Parameters = new Dictionary<string, object>();

    StringBuilder sb = new StringBuilder();
    /// <summary>
    /// Filled with SystemInfo.deviceModel in Start and then used as the name of the device
    /// analytics event.
    /// </summary>
    public string _DeviceInfo = string.Empty;
    /// <summary>
    /// The number of games per ad video; the play count saved in user data is compared with it at
    /// each game over.
    /// </summary>
    public int _AdsPlayCnt = 4;
}
