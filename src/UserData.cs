/*
 * Serializable save model made of user info, per-page skin data and product entries, plus a
 * singleton that builds defaults, swaps in loaded data and applies typed edits. SaveUserData
 * changes the UserInfo in memory according to SAVEDATA_TYPE. It then calls DataManager.SetUserData
 * and UIManager.SetDataInUI, so every edit also triggers both of those calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class UserInfo
{
    public int bestScore {get; set;}
    public int accumulateScore {get; set;}
    public int cash { get; set; }

    public int skinCount { get; set; }
    public int NEWApplyScore { get; set; }
    /// <summary>
    /// Holds one SkinData per skin page. InitUserData and the SKIN_PAGE case keep skinCount equal
    /// to its length.
    /// </summary>
    public List<SkinData> skinPageData { get; set; }
    public bool _IsNoADs { get; set; }
    public bool _IsSound { get; set; }
    public bool _IsNewMark { get; set; }

    public PLANET_PAGE  _selectPage{ get; set; }
    public int _playCnt { get; set; }

    public LANGUAGE _language { get; set; }

    /// <summary>
    /// InitUserData sizes this at 12 entries, and the ACHIEVEMENT case indexes it directly.
    /// </summary>
    public List<bool> AchievementCheckerList { get; set; }
}

[Serializable]
public class SkinData
{
    public int index { get; set; }

    public List<ProductData> productData { get; set; }

    /// <summary>
    /// Lists products in the order they were bought. InitUserData seeds page 0 with product 0, and
    /// SKIN_ITEM appends to it.
    /// </summary>
    public List<int> planetShowOrder { get; set; }
}

[Serializable]
public class ProductData
{
    public bool isGain { get; set; }
    public int cash { get; set; }
    public int score { get; set; }
}




public class UserDataManager : MonoSingleton<UserDataManager>
{
    UserInfo _userInfo = new UserInfo();

    public UserInfo userInfo
    {
        get { return _userInfo; }
        set { _userInfo = value; }
    }

    /// <summary>
    /// While false, SaveUserData ignores every edit and skips the refresh calls too.
    /// </summary>
    bool _IsSaving = true;
    /// <summary>
    /// Defaults are one skin page of 9 products with only the first owned, 12 unearned
    /// achievements, sound on, English and the SOLAR page.
    /// </summary>
    public void InitUserData()
    {
        _userInfo.bestScore = 0;
        _userInfo.accumulateScore = 0;
        _userInfo.cash = 0;
        _userInfo.skinCount = 1;
        _userInfo.NEWApplyScore = 0;
        _userInfo._IsNoADs = false;
        _userInfo._IsSound = true;
        _userInfo._IsNewMark = false;
        _userInfo.skinPageData = new List<SkinData>();
        _userInfo._selectPage = PLANET_PAGE.SOLAR;
        _userInfo._playCnt = 0;        
        _userInfo._language = LANGUAGE.ENG;
        _userInfo.AchievementCheckerList = new List<bool>(new bool[12]);
        for (int i = 0; i < _userInfo.skinCount; i++)
        {
            SkinData pageData = new SkinData();
            pageData.productData = new List<ProductData>();
            for (int j = 0; j < 9; j++)
            {
                ProductData itemData = new ProductData();
                if(i == 0 && j == 0 )
                    itemData.isGain = true;
                else
                    itemData.isGain = false;

                pageData.productData.Add(itemData);
            }
            pageData.planetShowOrder = new List<int>(); 
            pageData.planetShowOrder.Add(0);
            _userInfo.skinPageData.Add(pageData);
        }
    }

    public void SetUserData(UserInfo loadDataInfo)
    {
        // The whole UserInfo is replaced by reference with the loaded object.
        _userInfo = loadDataInfo;
    }

    /// <summary>
    /// value and value2 mean different things per case. They can be an amount to add (ACC_SCORE,
    /// COIN), a new value (BEST_SCORE, PLAY_COUNT, LANGUAGE, SKIN_SELECT), indices (ACHIEVEMENT, or
    /// SKIN_ITEM page and product), or a flag where non-zero means true (SOUND, NEW, ADS). The -1
    /// defaults pass through unchanged, so COIN with no value subtracts one.
    /// </summary>
    public void SaveUserData(SAVEDATA_TYPE savetype, int value = -1 , int value2 = -1)
    {

        if (!_IsSaving)
        {
            return;
        }
        switch (savetype)
        {
            case SAVEDATA_TYPE.ACC_SCORE:
                _userInfo.accumulateScore += value;
                break;
            case SAVEDATA_TYPE.BEST_SCORE:
                // The score is overwritten without a comparison, so only a higher score should be
                // passed in.
                _userInfo.bestScore = value;
                break;
            case SAVEDATA_TYPE.COIN:
                _userInfo.cash += value;
                break;
            case SAVEDATA_TYPE.ACHIEVEMENT:
                // An index outside the 12 entries throws before the refresh calls run.
                _userInfo.AchievementCheckerList[value] = true;
                break;
            case SAVEDATA_TYPE.LANGUAGE:
                _userInfo._language = (LANGUAGE)value;
                PopupManager.instance.SetLanguageUI();
                UIManager.instance.SetLanguageUI();
                PlanetStore.instance.SetLanguage();
                break;
            case SAVEDATA_TYPE.PLAY_COUNT:
                _userInfo._playCnt = value;
                break;
            case SAVEDATA_TYPE.SOUND:
                _userInfo._IsSound = value != 0;
                break;

            case SAVEDATA_TYPE.NEW:
                // A non-zero value also records value2 as NEWApplyScore. Clearing the mark leaves
                // that score as it was.
                if (value != 0)
                {
                    _userInfo.NEWApplyScore = value2;
                }

                _userInfo._IsNewMark = value != 0;
                break;
            case SAVEDATA_TYPE.ADS:
                _userInfo._IsNoADs = value != 0;
                UIManager.instance.SetNoADsProduct();
                break;
            case SAVEDATA_TYPE.SKIN_PAGE:
                // A new page starts with nothing owned and an empty show order, unlike page 0 from
                // InitUserData.
                _userInfo.skinCount ++;
                SkinData pageData = new SkinData();
                pageData.productData = new List<ProductData>();
                for (int j = 0; j < 9; j++)
                {
                    ProductData itemData = new ProductData();
                    itemData.isGain = false;
                    pageData.productData.Add(itemData);
                }

                pageData.planetShowOrder = new List<int>(); 
                _userInfo.skinPageData.Add(pageData);
                break;
            case SAVEDATA_TYPE.SKIN_ITEM:
                // With value 1 and value2 4, product 4 on the second page is marked owned and 4 is
                // appended to that page's show order. Repeating the call appends 4 again.
                _userInfo.skinPageData[value].productData[value2].isGain = true;
                _userInfo.skinPageData[value].planetShowOrder.Add(value2);
                break;
            case SAVEDATA_TYPE.SKIN_SELECT:
                _userInfo._selectPage = (PLANET_PAGE)value;
                UIManager.instance.SetSelectPage();
                break;
        }

        // These calls run after every case, including enum values that have no case.
        MonoSingleton<DataManager>.instance.SetUserData();
        MonoSingleton<UIManager>.instance.SetDataInUI();
    }


}
