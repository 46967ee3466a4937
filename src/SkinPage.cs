/*
 * Builds and updates one page of the skin store. PlanetStore sets _IsLock and then calls InitPage
 * at startup or SetPage on refresh; both localise item names. SetPage also redraws the lock gauge,
 * item sprites, colliders and prices from the user's saved skin data. SkinItem calls ResetBuyPopup
 * before showing its popup and GetPlanet after a confirmed buy. GetPlanet saves the item, marks it
 * owned and, on non-solar pages, may add a showcase planet and grant page-completion achievements.
 * _skinItemList is indexed in step with the saved productData list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinPage : MonoBehaviour
{
	public PLANET_PAGE _page;
	
	public GameObject _LockObject;
	
	public UISprite _lockGauge;
	
	public UILabel _lockScore;
	
	/// <summary>
	/// Holds item indices in purchase order; InitPage replaces it with the saved list for an
	/// unlocked page.
	/// </summary>
	public List<int> _ShowOrder = new List<int>();//꺼내서 보여준 아이들.
	
	/// <summary>
	/// Score that the lock gauge fills toward.
	/// </summary>
	public int _MaxLockScore;
	
	public List<UISprite> _sprite;
	
	public bool _IsSolarPage;
	
	public GameObject _SelectBtn;
	
	public bool _IsLock = true;
	
	
	public List<SkinItem> _skinItemList;
	
	/// <summary>
	/// Format strings that take the one-based item number to build the locked and unlocked button
	/// sprite names.
	/// </summary>
	public string _lockTexName;
	public string _unLockTexName;
	
	public List<UILabel> _skinNameList;
	
	public void SetLanguageUI()
	{
		// Pages other than SOLAR, FOOD and HERO keep offset 0; FOOD's third name, at i = 2, reads
		// text 24.
		int offset = 0;
		switch(_page)
		{
			case PLANET_PAGE.SOLAR :
				offset = 13;
				break;
			case PLANET_PAGE.FOOD :
				offset = 22;
				break;
			case PLANET_PAGE.HERO :
				offset = 31;
				break;
		}
		
		for(int i = 0; i < _skinNameList.Count; i++)
		{ 
			_skinNameList[i].text = MonoSingleton<GameDataManager>.instance.GetTextLanguage(offset + i);
		}

		
	}
	
	public void InitPage()
	{
		SetLanguageUI();
		
		if(_IsSolarPage)
		{
			// Prices of 100, 200 and 300 give running totals of 100, 300 and 600.
			int tempCost = 0;
			for(int i = 0; i < _skinItemList.Count; i++)
			{
				tempCost += _skinItemList[i]._Currency;
				_skinItemList[i]._RealCurrency = tempCost;
			}
		}
		
		
		if(_IsLock)
		{
			_LockObject.SetActive(true);
			_SelectBtn.SetActive(false);
		}
		else
		{
			// Solar pages do not toggle the lock object or the select button here.
			if(_IsSolarPage == false)
			{
				_LockObject.SetActive(false);
				_SelectBtn.SetActive(true);
			}
			
			// SelectPage sets the button sprite and, if this page is the saved selection, records
			// it in PlanetStore.
			SelectPage();
			
			_ShowOrder = MonoSingleton<UserDataManager>.instance.userInfo.skinPageData[(int)_page].planetShowOrder;
		}
	}
	
	
	public void SetPage()
	{
		SetLanguageUI();

		if(_IsLock)
		{
			if(_IsSolarPage == false)
			{
				_LockObject.SetActive(true);
				_SelectBtn.SetActive(false);
			}

			// An accumulateScore of 2500 against 10000 fills a quarter. With _MaxLockScore at 0,
			// the float division gives infinity or NaN rather than throwing.
			_lockGauge.fillAmount = (float)MonoSingleton<UserDataManager>.instance.userInfo.accumulateScore / _MaxLockScore;
			_lockScore.text = string.Format("{0} / {1}", MonoSingleton<UserDataManager>.instance.userInfo.accumulateScore.ToString(), _MaxLockScore.ToString());

			for(int i = 0; i < _skinItemList.Count; i++)
			{
				// Locked pages disable every item's collider, so no item can be tapped.
				_skinItemList[i]._BtnSprite.spriteName = string.Format(_lockTexName, (i+1).ToString());
				_skinItemList[i]._BtnSprite.GetComponent<BoxCollider>().enabled = false;
				
				_skinItemList[i].SetLockItem();
			}			
		}
		else
		{
			if(_IsSolarPage == false)
			{
				_LockObject.SetActive(false);
				_SelectBtn.SetActive(true);
			}

			int tempPage = (int)_page;
			List<SkinData> skinPageList = MonoSingleton<UserDataManager>.instance.userInfo.skinPageData;
			
			// Loops over the saved product count rather than _skinItemList.Count, so the item list
			// needs at least that many entries.
			int size = skinPageList[tempPage].productData.Count;

			bool tempLock = false;
			for(int i = 0; i < size; i++)
			{
				//해금된 서브리미트
				if(skinPageList[tempPage].productData[i].isGain)
				{
					_skinItemList[i]._BtnSprite.spriteName = string.Format(_unLockTexName, (i+1).ToString());
					_skinItemList[i]._BtnSprite.GetComponent<BoxCollider>().enabled = false;
					if(_IsSolarPage)
					{
						_skinItemList[i]._GaugeObj.SetActive(false);
					}
				}
				else
				{
					_skinItemList[i]._BtnSprite.spriteName = string.Format(_lockTexName, (i+1).ToString());
					_skinItemList[i]._BtnSprite.GetComponent<BoxCollider>().enabled = true;
					// Only the first unowned item on a solar page shows a progress gauge.
					if(tempLock == false && _IsSolarPage)
					{
						tempLock = true;
						_skinItemList[i]._GaugeObj.SetActive(true);
						
						int tempCost = 0;
						
						// The fill is the score left after all earlier items' prices, divided by
						// this item's price. With prices 100 and 200 and a score of 250, the
						// second item gets (250 - 100) / 200 = 0.75.
						for(int  j = 0; j < i; j++)
						{
							tempCost += _skinItemList[j]._Currency;
						}
						
						int tempValue = MonoSingleton<UserDataManager>.instance.userInfo.accumulateScore - tempCost;
						_skinItemList[i]._GaugeSprite.fillAmount = (float)tempValue / _skinItemList[i]._Currency;
					}
				}
				
				// Closes any open popup before SetUnlockItem chooses between name and price.
				_skinItemList[i]._BuyPopupObj.SetActive(false);
				
				_skinItemList[i].SetUnlockItem(skinPageList[tempPage].productData[i].isGain);
			}
		}
	}
	
	public void SelectPage()
	{
		// PlanetStore._SelectPage is only written on a match and is not cleared here.
		if(MonoSingleton<UserDataManager>.instance.userInfo._selectPage == _page)
		{
			_SelectBtn.GetComponent<UISprite>().spriteName = "btn_select_on";
			MonoSingleton<PlanetStore>.instance._SelectPage = _page;
		}
		else
		{
			_SelectBtn.GetComponent<UISprite>().spriteName = "btn_select_off";
		}
	}
	
	public void GetPlanet(GameObject obj)
	{
		int pageNum = (int)_page;
		
		//솔라시스템은 저장만 해주면 된다.
		if(_IsSolarPage)
		{
			// Solar items are only saved and redrawn; no showcase planet is spawned for them.
			for(int i = 0; i < _skinItemList.Count; i++)
			{
				if(_skinItemList[i].gameObject == obj)
				{
					_ShowOrder.Add(i);
					// Saving comes before SetUnlockItem, so its isGain lookup reads the saved data
					// after this purchase.
					MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.SKIN_ITEM , pageNum, i);
					
					_skinItemList[i]._BtnSprite.spriteName = string.Format(_unLockTexName, (i+1).ToString());
					_skinItemList[i]._BtnSprite.GetComponent<BoxCollider>().enabled = false;
			
					_skinItemList[i].SetUnlockItem(MonoSingleton<UserDataManager>.instance.userInfo.skinPageData[pageNum].productData[i].isGain);
				}
			}
		}
		else
		{
			for(int i = 0; i < _skinItemList.Count; i++)
			{
				if(_skinItemList[i].gameObject == obj)
				{
					_ShowOrder.Add(i);
					MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.SKIN_ITEM , pageNum, i);
					
					_skinItemList[i]._BtnSprite.spriteName = string.Format(_unLockTexName, (i+1).ToString());
					_skinItemList[i]._BtnSprite.GetComponent<BoxCollider>().enabled = false;
			
					_skinItemList[i].SetUnlockItem(MonoSingleton<UserDataManager>.instance.userInfo.skinPageData[pageNum].productData[i].isGain);
					
					//선택한 스킨 페이지랑 일치하는 거면 (쇼케이스)
					if(MonoSingleton<PlanetStore>.instance._SelectPage == _page)
					{
						GameObject planetObj = MonoSingleton<ObjectPool>.instance.PopFromPool("CreaterPlanet");
						
						// The float Random.Range calls give x between -256 and -140 and y between
						// -60 and 0, while z stays at 1000.
						Vector3 planetPos = new Vector3(Random.Range(-140f, -256f), Random.Range(0f, -60f), 1000); 
						
						planetObj.transform.localPosition = planetPos;

						// The name comes from this page's name list at the item index and is also
						// added to the list of showing planet names.
						string planetName = MonoSingleton<EnvironmentManager>.instance._planetNamePageList[pageNum][i]; 
						MonoSingleton<EnvironmentManager>.instance._showingPlanetNamList.Add(planetName);
						planetObj.GetComponent<PlanetCreate>().SetPlanetNamestring(planetName);
					
						planetObj.SetActive(true);
						
					}
					
				}
			}

			// Flags 10 and 11 gate the food and hero achievements, each granted once every item on
			// the page is owned in the saved data.
			if(MonoSingleton<UserDataManager>.instance.userInfo.AchievementCheckerList[10] == false)
			{
				// Every item index is checked against the saved data, and the achievement fires
				// only if all items are owned and the page is FOOD.
				bool tempAchievable = true;
				for(int i = 0; i < _skinItemList.Count; i++)
				{
					if(MonoSingleton<UserDataManager>.instance.userInfo.skinPageData[pageNum].productData[i].isGain == false)
					{
						tempAchievable = false;
					}
				}

				if(tempAchievable == true && _page == PLANET_PAGE.FOOD)
				{
					MonoSingleton<GPGSManager>.instance.UnlockAchievement("ACHIEVEMENT_ID_10");
				}
			}

			if(MonoSingleton<UserDataManager>.instance.userInfo.AchievementCheckerList[11] == false)
			{
				// Runs the same completeness check for the HERO page.
				bool tempAchievable = true;
				for(int i = 0; i < _skinItemList.Count; i++)
				{
					if(MonoSingleton<UserDataManager>.instance.userInfo.skinPageData[pageNum].productData[i].isGain == false)
					{
						tempAchievable = false;
					}
				}

				if(tempAchievable == true && _page == PLANET_PAGE.HERO)
				{
					MonoSingleton<GPGSManager>.instance.UnlockAchievement("ACHIEVEMENT_ID_11");
				}
			}
		}
	}

	public void ResetBuyPopup()
	{
		int pageNum = (int)_page;
		int size = _skinItemList.Count;

		for(int i = 0; i < size; i++)
		{
			// Owned items keep their name showing; only unowned ones go back to the price with the
			// popup hidden.
			if(MonoSingleton<UserDataManager>.instance.userInfo.skinPageData[pageNum].productData[i].isGain == false)
			{
				_skinItemList[i].ResetBuyPopup();
			}
		}
	}
}
