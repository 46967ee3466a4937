/*
 * Pulses a UI Text's alpha up and down without end, at two alpha units per unscaled second so it
 * still blinks while Time.timeScale is zero, writing the colour to the text's material.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseTextAlpha : MonoBehaviour {

    public Text     text;
    Color           txtColor;

    bool            _IsFadeToggle;

    // Use this for initialization
    void Start () {
        // _IsFadeToggle starts false, so the first frames fade out from this colour's alpha.
        txtColor = text.color;
    }
	
	// Update is called once per frame
	void Update () {
        if (_IsFadeToggle)
        {
            // The clamp runs before the step, so alpha passes 1 by one frame's step (about 0.033
            // at 60 fps) before the direction flips.
            if(txtColor.a >= 1)
            {
                txtColor.a = 1;
                _IsFadeToggle = false;
            }
            txtColor.a += Time.unscaledDeltaTime * 2;
            text.material.SetColor("_Color", txtColor);
        }
        else
        {
            if (txtColor.a <= 0)
            {
                txtColor.a = 0;
                _IsFadeToggle = true;
            }
            txtColor.a -= Time.unscaledDeltaTime * 2;
            text.material.SetColor("_Color", txtColor);
        }
    }
}
