/*
 * Routes the Android back key, reported as Escape, to an action picked by CPage, which other code
 * sets to the screen now shown. Update catches the key press, OnActiveAndroidBackButton dispatches
 * it, and SetContinuousBtn reopens the latch afterwards; the object persists across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AndroidEscape : MonoSingleton<AndroidEscape>
{
    bool _IsClick = false;
    /// <summary>
    /// Starts as NONE, where the back key does nothing but still arms the 0.2 s latch.
    /// </summary>
    CurrentPage _CPage = CurrentPage.NONE;

   

    public CurrentPage CPage
    {
        get{ return _CPage; }
        set{ _CPage = value; }
    }

    protected override void Awake()
    {
        // 앱 종료하기 전까지 유지될 객체 
        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, so holding it acts once. The
        // _IsClick latch, released 0.2 s later, allows at most one back action per 0.2 s.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(_IsClick == false)
            {
                _IsClick = true;
                OnActiveAndroidBackButton();
            }
           
        }
    }

    /// <summary>
    /// Main menu opens the exit popup, in-game opens the pause popup, both pause states resume
    /// play, the skin store returns to the main page, and the exit and option popups are cancelled.
    /// </summary>
    void OnActiveAndroidBackButton()
    {
        switch(_CPage)
        {
            case CurrentPage.NONE:

                break;
            case CurrentPage.MAINMENU:
                MonoSingleton<UIManager>.instance.ShowPopupForExit();
                break;
            case CurrentPage.INGAME:
                MonoSingleton<UIManager>.instance.ShowPopupPause();
                break;
            case CurrentPage.INGAME_PAUSE:
                MonoSingleton<InGameManager>.instance.PlayGame();
                break;
            case CurrentPage.SKINSTROE:
                MonoSingleton<UIManager>.instance.ChangeMainPage();
                break;
            case CurrentPage.EXIT_POPUP:
                MonoSingleton<PopupManager>.instance.CancelPopup();
                break;
            case CurrentPage.OPTION_POPUP:
                MonoSingleton<PopupManager>.instance.CancelPopup();
                break;
            case CurrentPage.PAUSE_POPUP:
                MonoSingleton<InGameManager>.instance.PlayGame();
                break;
            default:

                break;
        }

        StartCoroutine("SetContinuousBtn");
    }

    float temp_time = 0f;
    /// <summary>
    /// Counts unscaled time so the latch also releases while Time.timeScale is 0, as when paused;
    /// at 60 fps that is about 12 frames.
    /// </summary>
    IEnumerator SetContinuousBtn()
    {
        while(true)
        {
            if(temp_time >= 0.2f)
            {
                temp_time = 0f;
                _IsClick = false;
                break;
            }

            temp_time += Time.unscaledDeltaTime;
            yield return null;
        }
    }


}
