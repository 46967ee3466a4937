/*
 * Shows a floating label under a given transform, either a gem mark or an x multiplier. Activating
 * it turns on its position, alpha and scale tweens in OnEnable. DeleteObject stops and rewinds
 * those tweens, hides the label and returns it to the object pool under its GameObject name.
 */
using UnityEngine;

public class MultiScoreUI : MonoBehaviour {
	public UILabel scoreMulti;
	public TweenPosition tp;
	public TweenAlpha ta;
	public TweenScale ts;
	public Transform _Trans;
	
	public void SetGem(int val)
	{
		// The val argument is not used; the label always shows the gem mark.
		scoreMulti.text = "#";
	}
	
	public void SetMultiScore(int val)
	{
		scoreMulti.text = string.Format("x{0}", val);
	}
	
	public void DeleteObject()
	{
		tp.enabled = false;
		tp.ResetToBeginning();
		ta.enabled = false;
		ta.ResetToBeginning();
		ts.enabled = false;
		ts.ResetToBeginning();
		
		gameObject.SetActive(false);
		
		MonoSingleton<ObjectPool>.instance.PushToPool(gameObject.name, gameObject);
	}
	
	void OnEnable()
	{
		tp.enabled = true;
		ta.enabled = true;
		ts.enabled = true;
	}
	
	public void ShowGainGemEffect(Transform tr)
	{
		// Font size drops by 4 for each step of the bundle type's integer value above 3: a value
		// of 5 gives 42, and values below 3 give sizes above 50.
		scoreMulti.fontSize = 50 - ((int)MonoSingleton<InGameManager>.instance._CurBundleType - 3) * 4;

		SetGem(1);

		if(_Trans == null)
			_Trans = GetComponent<Transform>();
		
		// Reparenting and zeroing the local position puts the label on tr before activation starts
		// the tweens.
		_Trans.parent = tr;
		_Trans.localScale = Vector3.one;
		_Trans.localPosition = Vector3.zero;
		
		gameObject.SetActive(true);
	}
	
	public void ShowMultiScoreUIEffect(Transform tr)
	{
		scoreMulti.fontSize = 50 - ((int)MonoSingleton<InGameManager>.instance._CurBundleType - 3) * 4;
		SetMultiScore(MonoSingleton<DualController>.instance._MultiScore);
		
		if(_Trans == null)
			_Trans = GetComponent<Transform>();
		
		_Trans.parent = tr;
		_Trans.localScale = Vector3.one;
		_Trans.localPosition = Vector3.zero;
		
		gameObject.SetActive(true);
	}
}
