/*
 * Drives the game's menu flow as a singleton. On Start it sets the layout from the screen's aspect
 * ratio. A startup coroutine then loads saved user data, fills the labels, starts sign-in and ads,
 * and waits while the _IsGoogleLoging and _IsControllerLoading flags stay true before the main
 * menu appears. PageSelect is the hub: it records the previous and current page and picks which
 * panels animate out and in. Each transition is a coroutine started by name, so transitions can
 * overlap. Network-dependent actions fall back to a notice popup and CheckInternet, which keeps a
 * single polling coroutine running until a connection is found.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Inherits the singleton base used by every manager this class reaches through
/// MonoSingleton&lt;T&gt;.instance.
/// </summary>
public class UIManager : MonoSingleton<UIManager>
{
	/// <summary>
	/// _prePage and _curPage change together in PageSelect. The P_MAIN branch reads _prePage to
	/// pick which panels to hide.
	/// </summary>
	public PAGE _prePage;
	public PAGE _curPage;
	/// <summary>
	/// Starts true and holds OnStartBlockOn before the loading sprite is hidden. Nothing in this
	/// class sets it false.
	/// </summary>
	public bool _IsControllerLoading = true;

	//UI page
	public List<GameObject> UIPages;

	//Page GameObject
	public GameObject _PointerUI;
	public GameObject _InGameUI;
	public GameObject _MainUI;
	public GameObject _SkinUI;
	//UI Page
	/// <summary>
	/// Main
	/// </summary>
	public SpringUI _titleBlock;
	public SpringUI _titleOn;
	public SpringUI _titleMark;
	public SpringUI _currencyAmount;
	public SpringUI _bestScore;
	public SpringUI _startBtn;
	public SpringUI _RewardADsBtn;

	public SpringUI _skinBtn;
	public SpringUI _optionBtn;
	public SpringUI _rankBtn;
	public SpringUI _achievementBtn;
	public SpringUI _gamecenterBtn;
	public SpringUI _restoreBtn;
	public SpringUI _noADsBtn;
	public Transform _Skin;
	public Transform _Option;
	public Transform _Rank;
	public Transform _Achievement;
	public Transform _Gamecenter;
	public Transform _noADs;
	public Transform _Restore;

	/// <summary>
	/// game
	/// </summary>
	public SpringUI _pauseBtn;
	public SpringUI _scoreUI;
	/// <summary>
	/// skin
	/// </summary>
	public SpringUI _BackBtn;
	public UIPanel _ScrollViewPanel;
	public UIPanel _BtnPanel;
	public GameObject _PauseBlurScreen;

	//Text
	public UILabel _InGameScore;
	public UILabel _MainBestScore;
	public UILabel _currencyTxt;

	//Alert
	public GameObject _skinNewChecker;

	public GameObject _NoticePopupObj;
	public UILabel _TempAccScore;
    
    /// <summary>
    /// Cached in OnStartBlockOn. OnCheckSkinStoreNewUI reads it, so that coroutine depends on
    /// startup having reached that step.
    /// </summary>
    private UserDataManager _userdatamanager;

	//pause
	public GameObject _PauseText;

	//exit
	public GameObject _ExitPopup;

	/// <summary>
	/// Set on return from a game when CulcClickADsBtn succeeds. OnInMainUI shows the reward button
	/// for it, and OnOutMainUI hides the button and clears the flag.
	/// </summary>
	public bool _IsShowADsBtn;

	//CamerPos
	public Transform _CameraPosObject;

	//move ui
	public Transform _MoveUITrnaform;
	public Transform _ButtonObject;
	public Transform _PlayPadObject;
	public Transform _MainMenuUI;
	//popup ui
	public GameObject _PopupUIObject;
	public GameObject _TestModeObj;
	public GameObject _LoadingSprite;

	public bool _IsBtnClick;

	//score ui
	public TweenScale _ScoreUIts;

	/// <summary>
	/// True while BtnDelay runs, which takes about half a second of unscaled time.
	/// </summary>
	public bool _IsBtnProcessing;
	public UILabel _startBtnTxt;
	public UILabel _pauseTitleTxt;
	public UILabel _resumeBtnTxt;
	public UILabel _mainMenuBtnTxt;

	//Toast
	public UILabel _ToastLogTxt;

	/// <summary>
	/// Scratch values shared by several methods. temp_delta carries BtnDelay's elapsed time and is
	/// zeroed when it finishes.
	/// </summary>
	private float temp_posY, temp_fadeawaySpd, temp_delta;

	private Vector3 temp_pos=new Vector3();
	/// <summary>
	/// Fills the four fixed labels from GameDataManager text by index. Startup calls it only after
	/// the user data has been loaded.
	/// </summary>
	public void SetLanguageUI()
	{
		_startBtnTxt.text = MonoSingleton<GameDataManager>.instance.GetTextLanguage(0);
		_pauseTitleTxt.text = MonoSingleton<GameDataManager>.instance.GetTextLanguage(6);
		_resumeBtnTxt.text = MonoSingleton<GameDataManager>.instance.GetTextLanguage(7);
		_mainMenuBtnTxt.text = MonoSingleton<GameDataManager>.instance.GetTextLanguage(8);
	}
    /// <summary>
    /// checknetwork picks the toast preset: true gives a 2 s delay at y = -350, false gives a 1 s
    /// delay at y = 0. The text goes into the first child's UILabel, and the delay is handed to
    /// ToastPopup before the object is activated.
    /// </summary>
    public void ShowNoticePopupObj(string txt,  bool checknetwork)
	{
		if(checknetwork)
		{
			temp_fadeawaySpd = 2f; 
			temp_posY = -350f;
		}
		else
		{
		   temp_fadeawaySpd = 1f;
            temp_posY = 0f;
		}
		_NoticePopupObj.transform.GetChild(0).GetComponent<UILabel>().text = txt;
		temp_pos = _NoticePopupObj.transform.localPosition;
		temp_pos.y = temp_posY; 
		_NoticePopupObj.transform.localPosition = temp_pos;
		_NoticePopupObj.GetComponent<ToastPopup>()._Delay=temp_fadeawaySpd;
        _NoticePopupObj.SetActive(true);
    }

    /// <summary>
    /// Holds _IsBtnProcessing true until at least 0.5 s of unscaled time has passed, which is about
    /// 30 frames at 60 fps. Unscaled time keeps it counting while timeScale is 0.
    /// </summary>
    IEnumerator BtnDelay()
    {
        _IsBtnProcessing = true;
        while (true)
        {
            if (temp_delta >= 0.5f)
            {
                temp_delta = 0f;
                break;
            }
            temp_delta += Time.unscaledDeltaTime;
            yield return null;
        }
        _IsBtnProcessing = false;
    }

	public DeviceType _deviceType = DeviceType.NONE;
	/// <summary>
	/// Caps the frame rate at 60 and classifies the screen before moving the layout roots, since
	/// the offsets below depend on _deviceType. It then launches the startup sequence.
	/// </summary>
	private void Start()
	{
		Application.targetFrameRate = 60;
		SetConfirmIphoneX();

		if (_deviceType == DeviceType.IPHONE_X)
		{
			// Tall screens push the button row down to -655 and the play pad and main menu down by
			// 100. The two device classes differ only in how far _MoveUITrnaform is lifted (50 vs
			// 100).
			_ButtonObject.localPosition = new Vector3(0, -655f, 0);
			_PlayPadObject.localPosition = new Vector3(0, -100 ,0);
			_MainMenuUI.localPosition = new Vector3(0, -100, 0);
			_MoveUITrnaform.localPosition = new Vector3(0, 50f, 0);
        }
		else if (_deviceType == DeviceType.GALAXY_8_9)
		{
			_ButtonObject.localPosition = new Vector3(0, -655f, 0);
			_PlayPadObject.localPosition = new Vector3(0, -100, 0);
			_MainMenuUI.localPosition = new Vector3(0, -100, 0);
			_MoveUITrnaform.localPosition = new Vector3(0, 100f, 0);
		}

		_LoadingSprite.SetActive(true);

		InitStartBlockOn();
	}

    /// <summary>
    /// Classifies by width/height: a ratio at or below 0.47 is IPHONE_X, above that up to 0.49 is
    /// GALAXY_8_9, and anything else is NONE. For example, 1125×2436 gives about 0.462 (IPHONE_X),
    /// 1440×2960 about 0.486 (GALAXY_8_9) and 1080×1920 gives 0.5625 (NONE). Landscape screens have
    /// ratios above 1 and always land on NONE.
    /// </summary>
    public void SetConfirmIphoneX()
    {
        _deviceType = DeviceType.NONE;

        float temp_ratio = (float)Screen.width / Screen.height;
        if (temp_ratio <= 0.47f)
        {
            _deviceType = DeviceType.IPHONE_X;
        }
        else if (temp_ratio <= 0.49f)
        {
            _deviceType = DeviceType.GALAXY_8_9;
        }
        else
        {
            _deviceType = DeviceType.NONE;
        }
    }


    public void InitStartBlockOn()
    {
        StartCoroutine("OnStartBlockOn");
    }

    /// <summary>
    /// Order matters. Saved data reaches UserDataManager before SetDataInUI and the skin page read
    /// it. Ads are initialized only after the sign-in wait when online, or right after the offline
    /// notice otherwise. The loading sprite stays up until _IsControllerLoading is false, and then
    /// the main menu animates in.
    /// </summary>
    IEnumerator OnStartBlockOn()
    {
        yield return null;
        _TestModeObj.SetActive(false);
        // Additive mode keeps the current scene loaded. Unity finishes a LoadScene on a later
        // frame, not inside this call.
        SceneManager.LoadScene("InitData", LoadSceneMode.Additive);

        MonoSingleton<AndroidEscape>.instance.CPage = CurrentPage.MAINMENU;
        SetData();
        SetDataInUI();
        MonoSingleton<PlanetStore>.instance.InitSkinPage();
        _userdatamanager = MonoSingleton<UserDataManager>.instance;

        SetLanguageUI();

        if (MonoSingleton<GameDataManager>.instance.CheckInternet())
        {
            StartCoroutine("GPGSInit");
            // GPGSInit does not touch _IsGoogleLoging, and nothing in this class sets it false, so
            // this loop ends only when another component clears it.
            while (_IsGoogleLoging)
            {
                yield return null;
            }
        }
        else
        {
            // Offline path: this starts the retry loop and shows text 40 with the network preset.
            // Ads are still initialized below without waiting.
            CheckInternet();
            ShowNoticePopupObj(MonoSingleton<GameDataManager>.instance.GetTextLanguage(40), true);
        }

        MonoSingleton<ADsManager>.instance.Initialize();

        SetBotUI();
        SetNoADsProduct();

        while (_IsControllerLoading)
        {
            yield return null;
        }
        _LoadingSprite.SetActive(false);

        StartInMainUI();
    }

    private bool _IsCheckingNetWork;
    /// <summary>
    /// _IsCheckingNetWork keeps the polling to one instance. Repeated calls while a check is
    /// running return at once, and the flag clears only when a connection is found.
    /// </summary>
    public void CheckInternet()
    {
        if (!_IsCheckingNetWork)
        {
            _IsCheckingNetWork = true;
            StartCoroutine("OnCheckInternet");
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Checks immediately, then every 30 seconds. WaitForSeconds uses scaled time, so a timeScale
    /// of 0 stalls the retries. On success it reruns sign-in, waits on _IsGoogleLoging,
    /// reinitializes ads and ends.
    /// </summary>
    IEnumerator OnCheckInternet()
    {
        while (true)
        {
            if (MonoSingleton<GameDataManager>.instance.CheckInternet())
            {
                StartCoroutine("GPGSInit");
                while (_IsGoogleLoging)
                {
                    yield return null;
                }
                MonoSingleton<ADsManager>.instance.Initialize();
                _IsCheckingNetWork = false;
                break;
            }
            yield return new WaitForSeconds(30f);
        }
    }

    public bool _IsGoogleLoging = true;

	/// <summary>
	/// Wait objects cached once and reused by the coroutines, so no yield below allocates a new
	/// one.
	/// </summary>
	private WaitForSeconds delay_01 = new WaitForSeconds(0.1f);
	private WaitForSeconds delay_05 = new WaitForSeconds(0.5f);
	private WaitForSeconds delay_005 = new WaitForSeconds(0.05f);
	private WaitForSeconds delay_03 = new WaitForSeconds(0.3f);
	private WaitForSeconds delay_001 = new WaitForSeconds(0.01f);
	/// <summary>
	/// Starts the GPGSManager sequence only; whether login finished is tracked elsewhere through
	/// _IsGoogleLoging.
	/// </summary>
	IEnumerator GPGSInit()
    {
        MonoSingleton<GPGSManager>.instance.Initialize();

        // Login is called one 0.1 s tick after Initialize and not in the same frame.
        yield return delay_01;

        MonoSingleton<GPGSManager>.instance.GoogleLogin();
    }


    public void SetDataInUI()
    {
        // The n0 format groups thousands with no decimals in the current culture, so 1234567 shows
        // as 1,234,567 in en-US. The bracketed text around it is label markup.
        _currencyTxt.text = string.Format("[FFC332]@[-] [59C9FF]{0}[-]", MonoSingleton<UserDataManager>.instance.userInfo.cash.ToString("n0"));
        _MainBestScore.text = string.Format("[59C9FF]$ {0}[-]", MonoSingleton<UserDataManager>.instance.userInfo.bestScore.ToString("n0"));
    }

    public void SetSelectPage()
    {
        // Copies the saved page choice into PlanetStore so the store opens on it.
        MonoSingleton<PlanetStore>.instance._SelectPage = MonoSingleton<UserDataManager>.instance.userInfo._selectPage;
    }

    /// <summary>
    /// Uses the stored UserInfo when DataManager returns one; otherwise UserDataManager builds
    /// defaults. DataManager.SetUserData is called in both cases.
    /// </summary>
    void SetData()
    {
        if(MonoSingleton<DataManager>.instance.GetUserData() == null)
        {
            MonoSingleton<UserDataManager>.instance.InitUserData();
        }
        else
        {
            UserInfo userInfo = MonoSingleton<DataManager>.instance.GetUserData();
            MonoSingleton<UserDataManager>.instance.SetUserData(userInfo);
        }
        MonoSingleton<DataManager>.instance.SetUserData();
    }

    /// <summary>
    /// Lays out the bottom row. With _IsNoADs there are four buttons at x = -240, -80, 80, 240 (160
    /// apart). Otherwise there are five at -266, -133, 0, 133, 266, with the no-ads button last.
    /// The restore button is hidden in both cases.
    /// </summary>
    public void SetBotUI()
    {
        if(MonoSingleton<UserDataManager>.instance.userInfo._IsNoADs == true)
        {
            _noADsBtn.gameObject.SetActive(false);
            _restoreBtn.gameObject.SetActive(false);
            Vector3 tempPos = new Vector3(-240,0,0);

            _Skin.localPosition = tempPos;
			tempPos.x = -80;
            _Option.localPosition = tempPos;
            tempPos.x = 80;
            _Rank.localPosition = tempPos;
            tempPos.x = 240;
            _Achievement.localPosition = tempPos;
        }
        else
        {
            _noADsBtn.gameObject.SetActive(true);
            _restoreBtn.gameObject.SetActive(false);
            Vector3 tempPos = new Vector3(-266, 0, 0);
            _Skin.localPosition = tempPos;
			tempPos.x = -133;
            _Option.localPosition = tempPos;
            tempPos.x = 0;
            _Rank.localPosition = tempPos;
			tempPos.x = 133;
            _Achievement.localPosition = tempPos;
            tempPos.x = 266;
            _noADs.localPosition = tempPos;
        }
    }

    /// <summary>
    /// Started by name from PageSelect. It sets _isGaming and hides the menu. After 0.5 s it sets
    /// up the camera, sound, score and controller for _CurBundleType, and after another 0.5 s it
    /// shows the HUD and calls GameStart. The delays use scaled time, so the sequence stalls if
    /// timeScale is 0.
    /// </summary>
    IEnumerator StartGame()
    {
        MonoSingleton<InGameManager>.instance._isGaming = true;
        StartOutMainUI();

        yield return delay_05;

        // The camera index is the bundle type's integer value minus 2, so an enum value of 3
        // selects index 1.
        MonoSingleton<GameCamera>.instance.SetOriginPos((int)MonoSingleton<InGameManager>.instance._CurBundleType - 2);
        MonoSingleton<SoundManager>.instance.PlayEFM(COMMONCLIP.EFF_GAMESTART);
        MonoSingleton<InGameManager>.instance._CurScore = 0;
        MonoSingleton<InGameManager>.instance._CurGem = 0;
        MonoSingleton<InGameManager>.instance.SetInitEnemySpeed(MonoSingleton<InGameManager>.instance._CurBundleType);

		MonoSingleton<ControllManager>.instance.SetControllerRectSize(MonoSingleton<InGameManager>.instance._CurBundleType);
		MonoSingleton<ControllManager>.instance.SetControllerSize(MonoSingleton<InGameManager>.instance._CurBundleType);
		MonoSingleton<ControllManager>.instance._IsGameOverAnimationDone = false;
		MonoSingleton<ControllManager>.instance.ReadyStartGameToControllUI();
		yield return delay_05;

        StartInGameUI();
        MonoSingleton<ControllManager>.instance.StartAnimationStartControllUI();
        _PointerUI.SetActive(true);

	    MonoSingleton<InGameManager>.instance._IsGameOverdirecting = false;
        MonoSingleton<InGameManager>.instance.GameStart();
    }

	#region SKIN UI
    /// <summary>
    /// Leaves the skin store for the main menu. Both animations start in the same frame.
    /// </summary>
    public void BackMainMenu()
	{
		MonoSingleton<AndroidEscape>.instance.CPage = CurrentPage.MAINMENU;
		StartOutSkinUI();
		StartInMainUI();
	}

	#endregion

	#region PAGES
	/// <summary>
	/// Hides the pointer and game HUD, then reuses BackMainMenu, which also starts the skin
	/// fade-out.
	/// </summary>
	public void SetMainMenu()
	{
		_PointerUI.SetActive(false);
        
	    StartOutGameUI();
        BackMainMenu();
	}
	/// <summary>
	/// Refreshes the currency and best-score labels, moves _curPage into _prePage and clears
	/// _IsSkinpage before branching, so only P_SKIN leaves it true. P_MAIN hides the panels
	/// matching the previous page; from any other previous page, including P_MAIN itself, nothing
	/// animates.
	/// </summary>
	public void PageSelect(PAGE page)
    {
        SetDataInUI();
        _prePage = _curPage;
		_curPage = page;
		_IsSkinpage = false;

        switch (_curPage)
        {
			case PAGE.P_MAIN:
				MonoSingleton<AndroidEscape>.instance.CPage = CurrentPage.MAINMENU;

                MonoSingleton<InGameManager>.instance._isGaming = false;

				switch (_prePage)
				{
					case PAGE.P_GAME:
					        _PointerUI.SetActive(false);
                         // Before the menu comes in, CulcClickADsBtn decides whether the reward
                         // button joins it this time.
                         if (CulcClickADsBtn())
                            _IsShowADsBtn = true;   
                        
                        StartOutGameUI();
					    StartInMainUI();
					    break;
					case PAGE.P_SKIN:
						StartOutSkinUI();
						StartInMainUI();
						break;
				}
					
				break;
			case PAGE.P_GAME:
				MonoSingleton<AndroidEscape>.instance.CPage = CurrentPage.INGAME;
                StartCoroutine("StartGame");
				break;
			case PAGE.P_SKIN:
                _IsSkinpage = true;
                MonoSingleton<AndroidEscape>.instance.CPage = CurrentPage.SKINSTROE;
                // Opening the store clears the on-screen new-item mark and saves that state.
                if (_skinNewChecker.activeSelf == true)
                {
                    _skinNewChecker.SetActive(false);
                    MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.NEW, 0, -1);
                }
                StartOutMainUI();
				StartInSkinUI();
				break;
        }
    }
	#endregion

	public void StartInMainUI()
    {
        StartCoroutine("OnInMainUI");
    }

    /// <summary>
    /// Waits 0.1 s, then restores the new mark and the store focus. The title block and start
    /// controls spring in together, and the four bottom buttons follow 0.05 s apart. The no-ads
    /// button appears only when _IsNoADs is false, and the reward button only when _IsShowADsBtn is
    /// set.
    /// </summary>
    IEnumerator OnInMainUI()
    {
        yield return delay_01;
        _skinNewChecker.SetActive(MonoSingleton<UserDataManager>.instance.userInfo._IsNewMark);
        _SkinUI.GetComponent<PlanetStore>().SetFocus(0);
		_currencyAmount.StartInSpringPanel();
		_titleBlock.StartInSpringPanel();
		_titleOn.StartInSpringPanel();
		_titleMark.StartInSpringPanel();
		_startBtn.StartInSpringPanel();
		_bestScore.StartInSpringPanel();
		
		_skinBtn.StartInSpringPanel();
		yield return delay_005;
		_optionBtn.StartInSpringPanel();
		yield return delay_005;
		_rankBtn.StartInSpringPanel();
		yield return delay_005;
		_achievementBtn.StartInSpringPanel();
		yield return delay_005;
		if(MonoSingleton<UserDataManager>.instance.userInfo._IsNoADs == true)
        {
		}
        else
        {
			_noADsBtn.StartInSpringPanel();
        }

		if (_IsShowADsBtn)
		{
			_RewardADsBtn.StartInSpringPanel();
		}
    }

    /// <summary>
    /// true freezes scaled time (timeScale 0) and false restores speed 1. Coroutines here that use
    /// unscaled time keep running either way.
    /// </summary>
    public void PauseGame(bool val)
	{
		if(val)
			Time.timeScale = 0;
		else
			Time.timeScale = 1;
	}

	public void StartOutMainUI()
    {
        StartCoroutine("OnOutMainUI");
    }

    /// <summary>
    /// Reverses OnInMainUI. The title group leaves at once, then the ads button and the bottom
    /// buttons from right to left, 0.05 s apart. Clearing _IsShowADsBtn means the reward button
    /// must be earned again on the next return from a game.
    /// </summary>
    IEnumerator OnOutMainUI()
    {
		_titleBlock.StartOutSpringPanel();
		_titleOn.StartOutSpringPanel();
		_titleMark.StartOutSpringPanel();
		_startBtn.StartOutSpringPanel();
		_bestScore.StartOutSpringPanel();

		if (_IsShowADsBtn)
		{
			_RewardADsBtn.StartOutSpringPanel();
			_IsShowADsBtn = false;
		}

        if (MonoSingleton<UserDataManager>.instance.userInfo._IsNoADs == true)
        {
            _restoreBtn.StartOutSpringPanel();
            yield return delay_005;
        }
        else
        {
            _noADsBtn.StartOutSpringPanel();
            yield return delay_005;
        }

		_achievementBtn.StartOutSpringPanel();
		yield return delay_005;
		_rankBtn.StartOutSpringPanel();
		yield return delay_005;
		_optionBtn.StartOutSpringPanel();
		yield return delay_005;
		_skinBtn.StartOutSpringPanel();
    }

	public void StartInGameUI()
    {
        StartCoroutine("OnInGameUI");
    }

    /// <summary>
    /// The pause button and score spring in together, and the coroutine ends on its first step.
    /// </summary>
    IEnumerator OnInGameUI()
    {
		_pauseBtn.StartInSpringPanel();
		_scoreUI.StartInSpringPanel();

		yield break;
    }

	public void StartOutGameUI()
    {
        StartCoroutine("OnOutGameUI");
    }

    IEnumerator OnOutGameUI()
    {
		_pauseBtn.StartOutSpringPanel();
		_scoreUI.StartOutSpringPanel();
        
        yield break;
    }

	public void StartInSkinUI()
    {
        StartCoroutine("OnInSkinUI");
    }

    /// <summary>
    /// After 0.3 s it builds the skin page, and after another 0.1 s it fades both panels from 0 to
    /// 1 at 3 per second. At 60 fps that is 0.05 per frame, so it reaches 1 after about 20 frames.
    /// </summary>
    IEnumerator OnInSkinUI()
    {
		yield return delay_03;
		_SkinUI.GetComponent<PlanetStore>().SetSkinPage();
		yield return delay_01;
        MonoSingleton<InGameManager>.instance.InMainBlurAnimation();
		float temp_alpha = 0;
		_ScrollViewPanel.alpha = 0;
		_BtnPanel.alpha = 0;
		_BackBtn.StartInSpringPanel();
		// On its last frame alpha can pass 1; the loop ends right after that assignment.
		while (true)
		{
			temp_alpha += Time.deltaTime * 3;
			_ScrollViewPanel.alpha = temp_alpha;
			_BtnPanel.alpha = temp_alpha;
			if (temp_alpha >= 1)
				break;
			yield return null;
		}
    }

	public void StartOutSkinUI()
    {
        StartCoroutine("OnOutSkinUI");
    }

    /// <summary>
    /// Fades from 1 to 0 at the same rate as the fade-in, starting the blur-out first.
    /// </summary>
    IEnumerator OnOutSkinUI()
    {
		MonoSingleton<InGameManager>.instance.OutMainBlurAnimation();
		float temp_alpha = 1;
		_ScrollViewPanel.alpha = 1;
		_BtnPanel.alpha = 1;
		_BackBtn.StartOutSpringPanel();
		while (true)
		{
			temp_alpha -= Time.deltaTime * 3;
			_ScrollViewPanel.alpha = temp_alpha;
			_BtnPanel.alpha = temp_alpha;
			if (temp_alpha <= 0)
				break;
			yield return null;
		}
    }
	#region UIFUNC
	/// <summary>
	/// Button entry points; each one only routes to PageSelect.
	/// </summary>
	public void ChangeMainPage()
    {
        PageSelect(PAGE.P_MAIN);
		
    }

    public void ChangeGamePage()
    {
        PageSelect(PAGE.P_GAME);
    }

	public void ChangeSkinPage()
	{
		PageSelect(PAGE.P_SKIN);
	}
	#endregion

	#region SAVEDATAS
	public void SaveUserData()
	{
		MonoSingleton<DataManager>.instance.SetUserData();
	}

	public void DeleteUserData()
	{
		MonoSingleton<DataManager>.instance.UserDataReset();
	}
	#endregion
	//skin
	public void CheckSkinStoreNewUI()
    {
        StartCoroutine("OnCheckSkinStoreNewUI");
    }

    /// <summary>
    /// Shows the accumulated score and stops unless it exceeds NEWApplyScore. Otherwise it unlocks
    /// whatever the score now reaches: page 0 item by item against _RealCurrency, and pages 1 and 2
    /// as a whole against _MaxLockScore. Each unlock lights the new mark and saves both the
    /// new-state score and the unlock. The 0.01 s waits spread the work across frames, and pages
    /// above index 2 are only waited on.
    /// </summary>
    IEnumerator OnCheckSkinStoreNewUI()
    {
        int temp_result = _userdatamanager.userInfo.accumulateScore;
        _TempAccScore.text = temp_result.ToString();

        if (temp_result <= _userdatamanager.userInfo.NEWApplyScore)
        {
            yield break;
        }
        yield return delay_001;

        int temp_pagelistcnt = MonoSingleton<PlanetStore>.instance._skinPageList.Count;
        int temp_itemlistcnt = 0;
        SkinPage temp_sPage;
        for (int i = 0; i < temp_pagelistcnt; i++)
        {
            temp_sPage = MonoSingleton<PlanetStore>.instance._skinPageList[i];

            if (i == 0)
            {
                temp_itemlistcnt = temp_sPage._skinItemList.Count;

                for (int itemIdx = 0; itemIdx < temp_itemlistcnt; itemIdx++)
                {
                    //게인전이면
                    if (_userdatamanager.userInfo.skinPageData[i].productData[itemIdx].isGain == false)
                    {
                        // With an accumulated score of 5000, an item whose _RealCurrency is 4000
                        // unlocks and one at 6000 stays locked.
                        if (temp_sPage._skinItemList[itemIdx]._RealCurrency <= temp_result)
                        {
                            // Reaching the last item of page 0 also requests the achievement whose
                            // flag sits at AchievementCheckerList[9], if that flag is false.
                            if(itemIdx == temp_itemlistcnt-1)
                            {
                                if(MonoSingleton<UserDataManager>.instance.userInfo.AchievementCheckerList[9] == false)
                                {
                                    MonoSingleton<GPGSManager>.instance.UnlockAchievement("ACHIEVEMENT_ID_09");
                                }
                            }

                            _skinNewChecker.SetActive(true);
                            //userdata
                            _userdatamanager.SaveUserData(SAVEDATA_TYPE.NEW, 1, _userdatamanager.userInfo.accumulateScore);
                            //skin spp
                            _userdatamanager.SaveUserData(SAVEDATA_TYPE.SKIN_ITEM, i, itemIdx);

                            // On the SOLAR page a pooled planet appears at random x between -256
                            // and -140, y between -60 and 0, z 1000, and its name is added to the
                            // shown list.
                            if(MonoSingleton<PlanetStore>.instance._SelectPage == PLANET_PAGE.SOLAR)
                            {
                                GameObject tempPlanet = MonoSingleton<ObjectPool>.instance.PopFromPool("CreaterPlanet");
                                Vector3 tempPos = new Vector3(Random.Range(-140f, -256f), Random.Range(0f,-60f), 1000f);
                                tempPlanet.transform.localPosition = tempPos;
								string tempName = MonoSingleton<EnvironmentManager>.instance._planetNamePageList[i][itemIdx];
								MonoSingleton<EnvironmentManager>.instance._showingPlanetNamList.Add(tempName);
								tempPlanet.GetComponent<PlanetCreate>().SetPlanetNamestring(tempName);
								tempPlanet.SetActive(true);
                            }
                        }

                        yield return delay_001;
                    }
                }
            }
            else if (i == 1)
            {
                // Skipped once skinCount exceeds 1. The continue also skips both trailing waits
                // for this page.
                if(_userdatamanager.userInfo.skinCount > 1)
                    continue;

                if (temp_sPage._MaxLockScore <= temp_result)
                {
                    _skinNewChecker.SetActive(true);

                    //userdata
                    _userdatamanager.SaveUserData(SAVEDATA_TYPE.NEW, 1, _userdatamanager.userInfo.accumulateScore);

                    //skin spp
                    _userdatamanager.SaveUserData(SAVEDATA_TYPE.SKIN_PAGE, -1, -1);
                    MonoSingleton<PlanetStore>.instance.SetSkinPage();
                }

                yield return delay_001;
            }
            else if (i == 2)
            {
                if (_userdatamanager.userInfo.skinCount > 2)
                    continue;

                if (temp_sPage._MaxLockScore <= temp_result)
                {
                    _skinNewChecker.SetActive(true);

                    //userdata
                    _userdatamanager.SaveUserData(SAVEDATA_TYPE.NEW, 1, _userdatamanager.userInfo.accumulateScore);

                    //skin spp
                    _userdatamanager.SaveUserData(SAVEDATA_TYPE.SKIN_PAGE, -1, -1);
                    MonoSingleton<PlanetStore>.instance.SetSkinPage();
                }

                yield return delay_001;
            }

            yield return delay_001;
        }

    }

    //GPGS
    public void ShowRank()
    {
        // Opens the leaderboard if signed in or online. Otherwise it shows the offline toast and
        // starts the retry loop.
        if (MonoSingleton<GPGSManager>.instance.CheckLogin() || MonoSingleton<GameDataManager>.instance.CheckInternet())
        {
            MonoSingleton<GPGSManager>.instance.ShowLeaderboard();
        }
        else
        {
            ShowNoticePopupObj(MonoSingleton<GameDataManager>.instance.GetTextLanguage(40), true);
            CheckInternet();
        }
    }

    public void ShowAchievement()
    {
        if (MonoSingleton<GPGSManager>.instance.CheckLogin() || MonoSingleton<GameDataManager>.instance.CheckInternet())
        {
            MonoSingleton<GPGSManager>.instance.ShowAchievement();
        }
        else
        {
            ShowNoticePopupObj(MonoSingleton<GameDataManager>.instance.GetTextLanguage(40), true);
            CheckInternet();
        }
    }

    public void ShowRewardedADs()
    {
        // The ad call comes first. The connection check only starts the retry loop and does not
        // hold back playAd.
        MonoSingleton<ADsManager>.instance.playAd();

        if (!MonoSingleton<GameDataManager>.instance.CheckInternet())
        {
            CheckInternet();
        }
    }

    public void ReadyInterstitialADs()
    {
        MonoSingleton<ADsManager>.instance.RequestInterstitialAd();

        if (!MonoSingleton<GameDataManager>.instance.CheckInternet())
        {
            CheckInternet();
        }
    }

    public void ShowInterstitialADs()
    {
        MonoSingleton<ADsManager>.instance.ShowInterstitialAd();
    }

	public void ShowExitPopup()
	{
		_ExitPopup.SetActive(true);
	}

	public void TestInAppGem()
	{
		MonoSingleton<IAPManager>.instance.TestInAppGem();
        if (!MonoSingleton<GameDataManager>.instance.CheckInternet())
        {
            CheckInternet();
        }
	}

    int temp_probability;
	/// <summary>
	/// Online, it returns true in about 21% of calls when a rewarded video is ready: the integer
	/// Random.Range(0,100) gives 0 to 99, and 21 of those values are at most 20. Offline it returns
	/// false and starts the retry loop.
	/// </summary>
	public bool CulcClickADsBtn()
	{
        if (MonoSingleton<GameDataManager>.instance.CheckInternet())
        {
            temp_probability = Random.Range(0,100);
            if (temp_probability <= 20)
            {
                if (MonoSingleton<ADsManager>.instance.CheckRewardedVideoReady())
                {
                    return true;
                }
            }

            return false;
        }
        else
        {
            CheckInternet();
            return false;
        }
    }

    /// <summary>
    /// The three popups share _PopupUIObject. Each one blurs in, activates the object, fades it in
    /// on unscaled time, and lets PopupManager pick the content by Type.
    /// </summary>
    public void ShowPopupForExit()
    {
        MonoSingleton<InGameManager>.instance.InUIBlurAnimation();

        _PopupUIObject.SetActive(true);
        StartCoroutine("InPopupUIAnimation");
		_PopupUIObject.GetComponent<PopupManager>().ShowPopup(PopupManager.Type.EXIT);
    }

    public void ShowPopupOption()
	{
        MonoSingleton<InGameManager>.instance.InUIBlurAnimation();
		
		_PopupUIObject.SetActive(true);
        StartCoroutine("InPopupUIAnimation");
		_PopupUIObject.GetComponent<PopupManager>().ShowPopup(PopupManager.Type.OPTION);
    }

	public void ShowPopupPause()
    {
        MonoSingleton<InGameManager>.instance.InUIBlurAnimation();
        
        // The pause variant pauses the game before opening. The fade uses unscaled time, so it
        // still plays.
        MonoSingleton<InGameManager>.instance.PauseGame();

		_PopupUIObject.SetActive(true);
        StartCoroutine("InPopupUIAnimation");
		_PopupUIObject.GetComponent<PopupManager>().ShowPopup(PopupManager.Type.PAUSE);
       

	}

	public void ClosePopupPause()
    {
        _PopupUIObject.GetComponent<UIPanel>().alpha = 0;
        _PopupUIObject.SetActive(false);
    }

    public UILabel _NoAdslabel;
    #region IAP CALLBACK
    /// <summary>
    /// With _IsNoADs it swaps the label and resets the camera rotation. It lifts _MoveUITrnaform to
    /// 200 on GALAXY_8_9 or 100 otherwise, repeats SetBotUI's four-button row and removes the
    /// banner.
    /// </summary>
    public void SetNoADsProduct()
	{
		if(MonoSingleton<UserDataManager>.instance.userInfo._IsNoADs == true)
		{
            _NoAdslabel.text = "NoADs";
			_CameraPosObject.localRotation = Quaternion.identity;

            if (_deviceType == DeviceType.GALAXY_8_9)
            {
				_MoveUITrnaform.localPosition = new Vector3(0f, 200f, 0f);
			}
            else
            {
				_MoveUITrnaform.localPosition = new Vector3(0f, 100f, 0f);
			}


			_noADsBtn.gameObject.SetActive(false);
			_restoreBtn.gameObject.SetActive(false);
			Vector3 tempPos = new Vector3(-240, 0, 0);

			_Skin.localPosition = tempPos;
			tempPos.x = -80;
			_Option.localPosition = tempPos;
			tempPos.x = 80;
			_Rank.localPosition = tempPos;
			tempPos.x = 240;
			_Achievement.localPosition = tempPos;
			MonoSingleton<ADsManager>.instance.DestroyBanner();
		}
		else
		{
			_NoAdslabel.text = "ADs";
		}
	}
    #endregion


	#region POPUP UI

    /// <summary>
    /// Fades the shared popup from 0 to 1 at 3 per unscaled second, so it animates even while
    /// timeScale is 0, as it is behind the pause popup.
    /// </summary>
    private IEnumerator InPopupUIAnimation()
    {
        UIPanel temp_panel = _PopupUIObject.GetComponent<UIPanel>();
        float temp_alpha = 0;
        temp_panel.alpha = 0;
        while (true)
        {
            temp_alpha += Time.unscaledDeltaTime * 3;
            temp_panel.alpha = temp_alpha;
            if (temp_alpha >= 1)
                break;
            yield return null;
        }
    }

    private IEnumerator OutPopupUIAnimation()
    {
        UIPanel temp_panel = _PopupUIObject.GetComponent<UIPanel>();
        float temp_alpha = 1;
        temp_panel.alpha = 1;
        while (true)
        {
            temp_alpha -= Time.unscaledDeltaTime * 3;
            temp_panel.alpha = temp_alpha;
            if (temp_alpha <= 0)
                break;
            yield return null;
        }
    }
	#endregion

	#region LANGUAGE
	public void SetGameLanguageUI()
	{
		
	}
	#endregion


	public void LoadAchievements()
	{
		MonoSingleton<GPGSManager>.instance.LoadAchievements();
	}

	public void ShowScalingScoreUI()
	{
		_ScoreUIts.enabled = true;
	}

	public void ResetScalingScoreUI()
	{
		_ScoreUIts.enabled = false;
		_ScoreUIts.ResetToBeginning();
	}

	public void RestorePurchases()
	{
		MonoSingleton<IAPManager>.instance.RestorePurchases();
	}

	//debug

	private void Update()
	{
		// Pressing R switches to the test no-ads layout.
		if(Input.GetKeyDown(KeyCode.R))
		{
			ShowTestNoADsLayout();
		}
	}

	/// <summary>
	/// Restore and Gamecenter take the slots of rank and achievement, using the same x positions
	/// -240, -80, 80, 240 as SetBotUI's no-ads row.
	/// </summary>
	public void ShowTestNoADsLayout()
	{
		_NoAdslabel.text = "NoADs";
		_CameraPosObject.localRotation = Quaternion.identity;
		
		Vector3 tempPos = new Vector3(0, 100f, 0f);
		
		_MoveUITrnaform.localPosition = tempPos;
		_noADsBtn.gameObject.SetActive(false);
		_restoreBtn.gameObject.SetActive(true);
		_rankBtn.gameObject.SetActive(false);
		tempPos = new Vector3(-240, 0, 0);

			_Skin.localPosition = tempPos;
			tempPos.x = -80;
			_Option.localPosition = tempPos;
			tempPos.x = 80;
			_Gamecenter.localPosition = tempPos;
			tempPos.x = 240;
			_Restore.localPosition = tempPos;
	}

	/// <summary>
	/// Saves the ADS value 1 directly through UserDataManager.
	/// </summary>
	public void vitualIAP()
	{
		MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.ADS,1,-1);
	}

	public void ChangePageName(bool ismain, GameObject obj)
	{
		StartCoroutine(OnChangePageName(ismain, obj));
	}
	/// <summary>
	/// When ismain is true it first waits 1 s of scaled time. The name is text index page value +
	/// 10, so a page enum value of 2 reads text 12. Locked and unlocked pages get different label
	/// colors.
	/// </summary>
	IEnumerator OnChangePageName(bool ismain, GameObject obj)
	{
		if(ismain)
		{
			yield return new WaitForSeconds(1);
		}		
			PlanetStore ps = MonoSingleton<PlanetStore>.instance;
			ps._PageName.text = MonoSingleton<GameDataManager>.instance.GetTextLanguage((int)obj.GetComponent<SkinPage>()._page + 10);
			if(obj.GetComponent<SkinPage>()._IsLock)
			{			
				ps._PageName.color = ps.hexToColor( "848484");
			}
			else
			{
				ps._PageName.color = ps.hexToColor( "59C9FF");
			}
	}

	

	#region variable
	/// <summary>
	/// True only between PageSelect(P_SKIN) and the next PageSelect call.
	/// </summary>
	public bool _IsSkinpage;
	#endregion
}
