/*
 * Shows one of three popups (exit, pause, option) under a shared root, records which one is open
 * in _Type, and tells AndroidEscape the current page. ShowPopup hides all three and enables the
 * one requested. CancelPopup reads _Type to undo this and then hides the root. Each time the root
 * is enabled, OnEnable refreshes the labels, the sound sprite and the language buttons from
 * UserDataManager. The sound and language toggles save straight to UserDataManager and copy the
 * sound flag into InGameManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupManager : MonoSingleton<PopupManager>
{
    public enum Type
    {
        NONE,
        EXIT,
        PAUSE,
        OPTION
    }

    /// <summary>
    /// Set by ShowPopup and read by CancelPopup, so it decides which page AndroidEscape goes back
    /// to on cancel.
    /// </summary>
    public Type _Type;

    public GameObject _ExitPopup;
    public GameObject _PausePopup;
    public GameObject _OptionPopup;

    public UILabel _ExitPopupLogTxt;
    public UILabel _ExitYesTxt;
    public UILabel _ExitNoTxt;

    public UILabel _OptionSoundTxt;
    public UILabel _OptionLanguageTxt;
    public Transform _CancelBtnTrans;

    public UISprite _soundBtn;
    public List<UISprite> _ListlanguageBtn;

    /// <summary>
    /// Guards the one-time move of the cancel button, so enabling the popup again does not shift it
    /// another 100 units.
    /// </summary>
    private bool _IsSetUI = false;

    public void SetLanguageUI()
    {
        // Runs from OnEnable, so the labels take the saved language each time the popup root is
        // enabled.
        _ExitPopupLogTxt.text = GameDataManager.instance.GetTextLanguage(1);
        _ExitYesTxt.text = GameDataManager.instance.GetTextLanguage(2);
        _ExitNoTxt.text = GameDataManager.instance.GetTextLanguage(3);

        _OptionSoundTxt.text = GameDataManager.instance.GetTextLanguage(4);
        _OptionLanguageTxt.text = GameDataManager.instance.GetTextLanguage(5);
    }



    void OnEnable()
    {
        SetLanguageUI();
        InitSound();
        InitLanguageBtn();

        if(!_IsSetUI)
        {
            _IsSetUI = true;
            // Because of the flag above, the no-ads state seen at the first enable fixes the
            // button position for the rest of the session.
            if (UserDataManager.instance.userInfo._IsNoADs) //광고 제거 되어있다면 Sound 처럼 올려준다
            {
                Vector3 temp = _CancelBtnTrans.localPosition;
                temp.y += 100.0f;
                _CancelBtnTrans.localPosition = temp;
            }
        }

    }

    /// <summary>
    /// Flips the saved sound flag, saving 0 for off and 1 for on, and keeps InGameManager's copy
    /// equal; only turning sound on restarts the background music.
    /// </summary>
    public void SetSound()
    {
        if (UserDataManager.instance.userInfo._IsSound)
        {
            // 켜진 상태 - 꺼진 상태 이미지로 바꿔준다
            _soundBtn.GetComponent<UISprite>().spriteName = "btn_sound_off";
            UserDataManager.instance.userInfo._IsSound = false;
            UserDataManager.instance.SaveUserData(SAVEDATA_TYPE.SOUND, 0);
            InGameManager.instance._IsSound = false;
        }
        else
        {
            // 꺼진 상태- 켜진 상태 이미지로 바꿔준다
            _soundBtn.GetComponent<UISprite>().spriteName = "btn_sound_on";
            UserDataManager.instance.userInfo._IsSound = true;
            UserDataManager.instance.SaveUserData(SAVEDATA_TYPE.SOUND, 1);
            InGameManager.instance._IsSound = true;

            //배경음 다시 틀어주기
            SoundManager.instance.PlayBGM(BGMCLIP.BGM);
            
        }
    }

    public void InitSound()
    {
        if(UserDataManager.instance.userInfo._IsSound)
        {
            _soundBtn.GetComponent<UISprite>().spriteName = "btn_sound_on";
        }
        else
        {
            _soundBtn.GetComponent<UISprite>().spriteName = "btn_sound_off";
        }

        // Copies the saved setting so InGameManager's flag matches the stored one whenever the
        // popup opens.
        InGameManager.instance._IsSound = UserDataManager.instance.userInfo._IsSound;
    }

    public void CancelPopup()
    {
        InGameManager.instance.OutUIBlurAnimation();

        switch (_Type)
        {
            case Type.NONE:
                break;
            case Type.EXIT:
                AndroidEscape.instance.CPage = CurrentPage.MAINMENU;
                _ExitPopup.SetActive(false);
                break;
            // Closing pause clears the pause flag, marks the game-over animation as done and then
            // calls InGameManager.GameOver(true).
            case Type.PAUSE:
                AndroidEscape.instance.CPage = CurrentPage.INGAME;
                _PausePopup.SetActive(false);
                InGameManager.instance._IsPause = false;
                UIManager.instance.PauseGame(false); 

                ControllManager.instance._IsGameOverAnimationDone = true;
                InGameManager.instance.GameOver(true);
                break;
            case Type.OPTION:
                AndroidEscape.instance.CPage = CurrentPage.MAINMENU;
                _OptionPopup.SetActive(false);
                break;
        }

        // The root is hidden last, so every case, NONE included, leaves the popups out of view.
        gameObject.SetActive(false);
    }

    public void ShowPopup(Type type)
    {
        // Hiding all three first keeps at most one popup active, even when ShowPopup is called
        // twice without a cancel.
        _ExitPopup.SetActive(false);
        _PausePopup.SetActive(false);
        _OptionPopup.SetActive(false);


        _Type = type;

        switch (type)
        {
            case Type.NONE:
                break;
            case Type.EXIT:
                AndroidEscape.instance.CPage = CurrentPage.EXIT_POPUP;
                _ExitPopup.SetActive(true);
            break;
            case Type.PAUSE:
                AndroidEscape.instance.CPage = CurrentPage.PAUSE_POPUP;
                _PausePopup.SetActive(true);
                break;
            case Type.OPTION:
                AndroidEscape.instance.CPage = CurrentPage.OPTION_POPUP;
                _OptionPopup.SetActive(true);
                break;
        }
    }

    public void SetLanguage(GameObject obj)
    {
        // The language comes from the LanguageBtn on the pressed object and is saved as an int; an
        // object without that component throws here.
        UserDataManager.instance.SaveUserData(SAVEDATA_TYPE.LANGUAGE, ((int)obj.GetComponent<LanguageBtn>().language));


        for (int i = 0; i < _ListlanguageBtn.Count; i++) //다 꺼놓고
        {
            _ListlanguageBtn[i].spriteName = "btn_language_off";
        }

        // Set after every list entry is turned off, so when the pressed object is in the list,
        // only it shows as on.
        obj.GetComponent<UISprite>().spriteName = "btn_language_on";
    }
    
    public void InitLanguageBtn()
    {
        for (int i = 0; i < _ListlanguageBtn.Count; i++)
        {
            // Each entry must carry a LanguageBtn; only the one matching the saved language is
            // lit.
            if (UserDataManager.instance.userInfo._language == _ListlanguageBtn[i].gameObject.GetComponent<LanguageBtn>().language)
            {
                _ListlanguageBtn[i].spriteName = "btn_language_on";
            }
            else
            {
                _ListlanguageBtn[i].spriteName = "btn_language_off";
            }
        }
    }

}
