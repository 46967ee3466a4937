/*
 * Each time the object is enabled, fades its UIPanel in, holds for _Delay seconds, fades out and
 * deactivates itself. Showing the toast again only needs SetActive(true).
 */
using UnityEngine;
using System.Collections;

public class ToastPopup : MonoBehaviour {

    private UIPanel _nPanel;

    public float _Delay = 0.85f;
    private WaitForSeconds delay = new WaitForSeconds(0.85f);

    void OnEnable()
    {
        // Rebuilt on each enable so a changed _Delay takes effect; the field initializer matches
        // the default of 0.85.
        delay = new WaitForSeconds(_Delay);
        if (_nPanel == null)
            _nPanel = GetComponent<UIPanel>();

        StartCoroutine(AnimationAlpha());
    }

    IEnumerator AnimationAlpha()
    {
        float temp_alpha = 0;
        while (true)
        {
            // At 16 alpha units per second each fade lasts about 1/16 s, around four frames at 60
            // fps.
            temp_alpha += Time.smoothDeltaTime * 16;
            _nPanel.alpha = temp_alpha;
            if (temp_alpha >= 1){
                _nPanel.alpha = 1;
                break;
            }
            yield return null;
        }

        yield return delay;

        while (true)
        {
            temp_alpha -= Time.smoothDeltaTime * 16;
            _nPanel.alpha = temp_alpha;
            if (temp_alpha <= 0)
            {
                break;
            }
            yield return null;
        }             
        // Deactivating ends this coroutine, and the next OnEnable starts a new one from alpha 0.
        gameObject.SetActive(false);
    }
}
