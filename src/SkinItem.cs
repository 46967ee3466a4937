/*
 * Controls one buy button on a skin page. InitItem finds its parts by child index, and the lock
 * and unlock methods switch between a name and a price label. A tap opens a buy popup whose
 * confirm checks the user's cash, then hands the item to the parent SkinPage to save. Showing a
 * popup first resets the page's other unowned items, so only one popup stays open per page.
 */
using UnityEngine;

public class SkinItem : MonoBehaviour
{
	private Transform _Trans;

	public GameObject _NameObject;
	
	public GameObject _PriceObj;
	
	public GameObject _BuyPopupObj;
	
	public GameObject _GaugeObj;
	
	public UISprite _GaugeSprite;
	
	public UILabel _BuyPopupLabel;

	public UISprite _BtnSprite;

	public UILabel _PriceLabel;
	
	public int _Currency;
	/// <summary>
	/// Running total of this item's price and all earlier items' prices on solar pages, filled in
	/// by SkinPage.InitPage.
	/// </summary>
	public int _RealCurrency;

	public bool _IsGain;
	
	
	private SkinPage _parentPage;
	
	private TweenScale _ts;
	private TweenScale _Btnts;
	void Start()
	{
		InitItem();
	}

	public void InitItem()
	{
		// Expected layout: child 0 is the button sprite with its TweenScale, and child 1 holds the
		// name, price and buy popup at indices 0 to 2. On solar pages child 1 also holds a gauge
		// at index 3, whose own child 1 is the gauge sprite. The parent must carry a SkinPage.
		_Trans = GetComponent<Transform>();
		//Item버튼
		_BtnSprite = _Trans.GetChild(0).gameObject.GetComponent<UISprite>();

		_NameObject = _Trans.GetChild(1).GetChild(0).gameObject;
		_PriceObj = _Trans.GetChild(1).GetChild(1).gameObject;
		_BuyPopupObj = _Trans.GetChild(1).GetChild(2).gameObject;

		_BuyPopupLabel = _BuyPopupObj.transform.GetChild(0).GetChild(0).gameObject.GetComponent<UILabel>();
		_PriceLabel = _PriceObj.GetComponent<UILabel>();

		_parentPage = transform.parent.gameObject.GetComponent<SkinPage>();
		
		_Btnts = _Trans.GetChild(0).gameObject.GetComponent<TweenScale>();
		_ts = _BuyPopupObj.GetComponent<TweenScale>();
		// The popup starts hidden, so only the price or the name shows.
		_BuyPopupObj.SetActive(false);

		if(_parentPage._IsSolarPage)
		{
			_GaugeObj = _Trans.GetChild(1).GetChild(3).gameObject;
			_GaugeSprite = _GaugeObj.transform.GetChild(1).GetComponent<UISprite>();
		}
	}
	
	public void SetLockItem()
	{		
		_NameObject.SetActive(false);
		_PriceObj.SetActive(true);
		
		if(_parentPage._IsSolarPage)
			_PriceLabel.text = string.Format("[848484]![-] [848484]{0}[-]", _Currency.ToString("n0"));
		else
			_PriceLabel.text = string.Format("[848484]#[-] [848484]{0}[-]", _Currency.ToString("n0"));
		
	}
	
	public void SetUnlockItem(bool ispurchase)
	{
		// When ispurchase is true the name replaces the price; otherwise the price is shown with
		// the unlocked colour codes.
		if(ispurchase)
		{
			_NameObject.SetActive(true);
			_PriceObj.SetActive(false);
		}
		else
		{
			_NameObject.SetActive(false);
			_PriceObj.SetActive(true);

			if(_parentPage._IsSolarPage)
				_PriceLabel.text = string.Format("[FF2C2C]![-] [59C9FF]{0}[-]", _Currency.ToString("n0"));
			else
				_PriceLabel.text = string.Format("[FFE032]#[-] [59C9FF]{0}[-]", _Currency.ToString("n0"));
		}
	}
	
	public void ResetBuyPopup()
	{
		_NameObject.SetActive(false);
		_PriceObj.SetActive(true);
		_BuyPopupObj.SetActive(false);
	}
	
	public void ShowBuyItemPopup()
	{
		_parentPage.ResetBuyPopup();
		_ts.enabled = true;
		// Copies the already formatted price into the popup label.
		_BuyPopupLabel.text = _PriceLabel.text;
		_NameObject.SetActive(false);
		_PriceObj.SetActive(false);
		_BuyPopupObj.SetActive(true);
	}
	
	public void ClickBuyItem()
	{
		// When cash is short, this shows notice text 9 and returns, leaving the popup and labels
		// as they are.
		if(MonoSingleton<UserDataManager>.instance.userInfo.cash < _Currency)
		{
			MonoSingleton<UIManager>.instance.ShowNoticePopupObj(MonoSingleton<GameDataManager>.instance.GetTextLanguage(9), false);
			return;
		}
		
			_Btnts.enabled = true;
			_NameObject.SetActive(true);
			_PriceObj.SetActive(false);
			_BuyPopupObj.SetActive(false);
			
			// The parent saves the purchase and refreshes this item's sprite and labels.
			_parentPage.GetPlanet(gameObject);
	}
	
	public void ResetTweenScale()
	{
		// Disabling and rewinding both tweens lets them replay from the start the next time they
		// are enabled.
		_ts.enabled = false;
		_ts.ResetToBeginning();
		
		_Btnts.enabled = false;
		_Btnts.ResetToBeginning();
	}
}
