/*
 * On Start, paints each item sprite of one page from saved ownership, but only when the user's
 * skinCount covers this page.
 */
using UnityEngine;
using System.Collections.Generic;



public class PlanetPage : MonoBehaviour
{
	public PLANET_PAGE _page;
	
	public UISprite _lockGauge;
	
	public List<UISprite> _sprite;
	
	public GameObject _SelectBtn;
	
	void Start()
	{
		InitPage();
	}
	
	void InitPage()
	{
		int pageNum = (int)_page;
		// Page index 1 needs a skinCount of at least 2.
		if(MonoSingleton<UserDataManager>.instance.userInfo.skinCount >= pageNum + 1)
		{
			int size = MonoSingleton<UserDataManager>.instance.userInfo.skinPageData[pageNum].productData.Count;
			
			for(int i = 0; i < size; i++)
			{
				if(MonoSingleton<UserDataManager>.instance.userInfo.skinPageData[pageNum].productData[i].isGain)
				{
					// Owned item 0 gets sprite S_1 with a live collider, while unowned items use
					// the _g sprite and lose their collider; _sprite needs at least as many
					// entries as the saved product list.
					_sprite[i].spriteName = string.Format("S_{0}", (i+1).ToString());
					_sprite[i].GetComponent<BoxCollider>().enabled = true;
				}
				else
				{
					_sprite[i].spriteName = string.Format("S_{0}_g", (i+1).ToString());
					_sprite[i].GetComponent<BoxCollider>().enabled = false;
				}
			}
		}
	}
}
