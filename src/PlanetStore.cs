/*
 * Singleton that coordinates the planet skin store's pages. It derives each page's lock state from
 * the user's skinCount and asks every SkinPage to rebuild itself. It moves the centred page
 * through a UICenterOnChild with wrap-around, saves the selected page and refreshes every page's
 * select button. _ListPage must be ordered by PLANET_PAGE value, because those values index it
 * directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlanetStore : MonoSingleton<PlanetStore>
{
	
	public List<Transform> _ListPage;
	
	public List<SkinPage> _skinPageList;
	
	public UICenterOnChild _centerChild;
		
	public List<string> PlanetName = new List<string> { "SOLAR", "FOOD", "SUPER"};
	
	public PLANET_PAGE _SelectPage = PLANET_PAGE.P_NONE;
	
	public UILabel _PageName;

	public void InitSkinPage()
	{
		int tempCount = MonoSingleton<UserDataManager>.instance.userInfo.skinCount;
		int pageNum = _skinPageList.Count;
		for(int i = 0; i < pageNum; i++)
		{
			// Pages with an index below skinCount are unlocked, so a skinCount of 2 unlocks pages
			// 0 and 1 and locks the rest. All lock flags are set before any page rebuilds, because
			// InitPage reads _IsLock.
			if(i <= tempCount -1)
			{
				_skinPageList[i]._IsLock = false;
			}
			else
			{
				_skinPageList[i]._IsLock = true;
			}
		}
		
		for(int i = 0; i < pageNum; i++)
		{
			_skinPageList[i].InitPage();
		}
		
	}
	
	/// <summary>
	/// Runs the same lock pass as InitSkinPage, but pages refresh through SetPage, which also
	/// redraws gauges and item prices.
	/// </summary>
	public void SetSkinPage()
	{
		int tempCount = MonoSingleton<UserDataManager>.instance.userInfo.skinCount;
		for(int i = 0; i < _skinPageList.Count; i++)
		{
			if(i <= tempCount -1)
			{
				_skinPageList[i]._IsLock = false;
			}
			else
			{
				_skinPageList[i]._IsLock = true;
			}
		}
		
		for(int i = 0; i < _skinPageList.Count; i++)
		{
			_skinPageList[i].SetPage();
		}
	}
	
	public void SetFocus(int index)
	{
		_centerChild.CenterOn(_ListPage[index]);
	}

	public void SetFocus(Transform trans)
	{
		_centerChild.CenterOn(trans);
	}
	
	public void NextPage()
	{
		int originIdx = (int)_centerChild.centeredObject.GetComponent<SkinPage>()._page;
		int nextIdx = originIdx + 1;
		// Wraps by the count of PlanetName, three entries, so from page 2 the next page is 0.
		if(nextIdx >= PlanetName.Count)
		{
			nextIdx = 0;
		}
		
		SetFocus(_ListPage[nextIdx]);
	}
	
	public void PrePage()
	{
		int originIdx = (int)_centerChild.centeredObject.GetComponent<SkinPage>()._page;
		int preIdx = originIdx - 1;
		// From page 0 the previous page is the last one, index 2.
		if(preIdx <= -1)
		{
			preIdx = PlanetName.Count - 1;
		}
		
		SetFocus(_ListPage[preIdx]);
	}
	
	//색상
	private byte a, r, g, b;
	/// <summary>
	/// Parses RRGGBB or RRGGBBAA after stripping 0x and #; for example, FF8000 gives (255, 128, 0,
	/// 255). Any length other than 8 keeps alpha at 255, and fewer than six characters makes
	/// Substring throw. The a, r, g, b fields hold the last parsed bytes.
	/// </summary>
	public Color hexToColor(string hex)
	{
		hex = hex.Replace ("0x", "");//in case the string is formatted 0xFFFFFF
		hex = hex.Replace ("#", "");//in case the string is formatted #FFFFFF
		a = 255;//assume fully visible unless specified in hex
		r = System.Byte.Parse (hex.Substring (0,2), System.Globalization.NumberStyles.HexNumber);
		g = System.Byte.Parse (hex.Substring (2,2), System.Globalization.NumberStyles.HexNumber);
		b = System.Byte.Parse (hex.Substring (4,2), System.Globalization.NumberStyles.HexNumber);
		//Only use alpha if the string has enough characters
		if(hex.Length == 8){
			a = System.Byte.Parse (hex.Substring (6,2), System.Globalization.NumberStyles.HexNumber);
		}
		return new Color32(r,g,b,a);
	}
	
	public void SelectSkinPage(GameObject obj)
	{
		PLANET_PAGE selectPage = obj.GetComponent<SkinPage>()._page;
		// Saves the chosen page, then lets every page compare itself to the saved selection and
		// switch its button sprite on or off.
		MonoSingleton<UserDataManager>.instance.SaveUserData(SAVEDATA_TYPE.SKIN_SELECT, (int)selectPage, -1);
		
		int size = _skinPageList.Count;
		for(int i = 0; i < size; i++)
		{
			_skinPageList[i].SelectPage();
		}
	}

	public void SetLanguage()
	{
	 	// The text index is the first page's PLANET_PAGE value plus 10.
	 	_PageName.text = MonoSingleton<GameDataManager>.instance.GetTextLanguage((int)_skinPageList[0].GetComponent<SkinPage>()._page + 10);
	}
}
