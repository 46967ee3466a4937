/*
 * Makes a UILabel blink by sweeping its alpha from 1 down to 0 and back up, endlessly, at AniSpeed
 * units per second.
 */
using UnityEngine;
using System.Collections;

public class TextAlpha : MonoBehaviour
{
    private UILabel _Label;
    public float AniSpeed = 1.0f;
	// Use this for initialization
	void Start ()
    {
        _Label = GetComponent<UILabel>();
        StartCoroutine(StartAlphaAnimation());
	}

    IEnumerator StartAlphaAnimation()
    {
        // Waits one frame so the first alpha write comes after Start.
        yield return null;
        float temp_alphaval = 1.0f;
        bool _IsToggle = true;

        _Label.alpha = temp_alphaval;

        while (true)
        {
            if (_IsToggle == true)
            {
                // The direction flips only after crossing a bound, so alpha can pass 0 or 1 by one
                // frame's step.
                temp_alphaval -= Time.deltaTime * AniSpeed;
                if(temp_alphaval <= 0)
                {
                    _IsToggle = false;
                }
            }
            else
            {
                temp_alphaval += Time.deltaTime * AniSpeed;
                if(temp_alphaval >= 1.0f)
                {
                    _IsToggle = true;
                }
            }
            _Label.alpha = temp_alphaval;
            yield return null;
        }
    }
}
