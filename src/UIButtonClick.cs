/*
 * Turns NGUI press events into a button. A press plays a click sound and springs the transform to
 * a pressed scale, and a release springs it back. The method named in _functionName is sent to a
 * target given by reference or found by name. A flag on UIManager lets only one button hold a
 * press at a time, and _IsMyBtnPress ties each release to the button that took the press. AniDown
 * runs while the button is held and then chains into AniUp, which restores scale and depth.
 * _scaleAni points at whichever of the two is running, so a new press can stop it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider))]
public class UIButtonClick : MonoBehaviour
{
    #region Enum
    /// <summary>
    /// CLICK and REALSE fire on release, PRESS fires on press down. With _isDelay and scale
    /// animation on, each kind fires after the release animation ends instead.
    /// </summary>
    public enum CLICK_KIND { CLICK, REALSE, PRESS };
    #endregion

    public bool _isScaleAni = true;
    public bool _isMute = false;
    public bool _isDelay = false;
    /// <summary>
    /// True grows to _bigScale, or to _smallScale when _ChangeBSTS is set. False shrinks to
    /// _downScale whatever _ChangeBSTS says.
    /// </summary>
    public bool _isInverter = true;
    public bool _isUpAndDown = false;
    public bool _ChangeBSTS = false;
    /// <summary>
    /// SetActive(false) clears _isActive so presses are ignored. _isPress still mirrors the latest
    /// OnPress value even then.
    /// </summary>
    private bool _isActive = true;
    private bool _isPress = false;
    private Transform _transform;
    private Vector3 _originalScale;
    private Vector3 _startScale;
    private float _speed = 7;
    private IEnumerator _scaleAni;
    /// <summary>
    /// These are absolute targets, not multiples of _originalScale, so a button built at another
    /// scale jumps to these sizes while pressed.
    /// </summary>
    private static Vector3 _upScale = new Vector3(1, 1, 1);
    private static Vector3 _downScale = new Vector3(.8f, .8f, 1);
    private static Vector3 _bigScale = new Vector3(1.2f, 1.2f, 1.2f);
    private static Vector3 _smallScale = new Vector3(1.1f, 1.1f, 1.1f);
    public GameObject _target;
    public string _functionName;
    public GameObject _GameObjectArg;
    public string _targetName;
    public string _param;
    public UISprite _ButtonTex;
    /// <summary>
    /// Depth captured in Awake and restored by AniUp. _ClickDepth is applied for the length of the
    /// press.
    /// </summary>
    private int _PreDepth;
    public int _ClickDepth;
    public CLICK_KIND _kind;
    private bool _IsMyBtnPress;

    #region Unity CallBack
    void Awake()
    {
        if (_ButtonTex != null)
        {
            _PreDepth = _ButtonTex.depth;
        }
        
        gameObject.GetComponent<BoxCollider>().isTrigger = true;
        _transform = transform;
        // Captured once, so OnEnable, AniUp and the focus handler all return to the scale the
        // button had in Awake.
        _originalScale = _transform.localScale;
    }

    void Start()
    {
        if (_target == null)
        {
            // GameObject.Find only sees active objects. The lookup is tried again at send time
            // while _target is still null.
            _target = GameObject.Find(_targetName);
        }
    }

    void OnEnable()
    {
        // Disabling a GameObject stops its coroutines, so a button switched off in mid-animation
        // would otherwise keep its pressed scale.
        _transform.localScale = _originalScale;
    }

    /// <summary>
    /// Runs at least until fs reaches 1, about 1/7 s at speed 7. CLICK and REALSE keep holding the
    /// pressed scale while the button stays down; PRESS drops the hold after its first frame.
    /// </summary>
    IEnumerator AniDown()
    {
        // The click sound plays through AudioCenter on every press that starts this animation.
        MonoSingleton<SoundManager>.instance.PlayEFMForAndroid(COMMONCLIP.EFF_BUTTON_COMMON);
        if (_ButtonTex != null)
        {
            _ButtonTex.depth = _ClickDepth;
        }

        float fs = 0f;
        _startScale = _transform.localScale;
        bool isPress = _isPress;
        while (fs < 1f || isPress)
        {
            fs += Time.unscaledDeltaTime * _speed;
            if (_ChangeBSTS)
                _transform.localScale = NGUIMath.SpringLerp(_startScale, _isInverter ? _smallScale : _downScale, 8f, fs);
            else
                _transform.localScale = NGUIMath.SpringLerp(_startScale, _isInverter ? _bigScale : _downScale, 8f, fs);
            switch (_kind)
            {
                case CLICK_KIND.PRESS: isPress = false; break;
                case CLICK_KIND.REALSE:
                case CLICK_KIND.CLICK: isPress = _isPress; break;
            }
            yield return null;
        }

        // AniUp takes over the stored handle so a later press can stop the return animation as
        // well.
        _scaleAni = AniUp();
        StartCoroutine(_scaleAni);
    }

    IEnumerator AniUp()
    {
        if (_ButtonTex != null)
        {
            _ButtonTex.depth = _PreDepth;
        }

        float fs = 0f;
        // Springs from wherever AniDown left the scale back to _originalScale, then sets it
        // exactly.
        _startScale = _transform.localScale;
        while (fs < 1f)
        {
            fs += Time.unscaledDeltaTime * _speed;
            _transform.localScale = NGUIMath.SpringLerp(_startScale, _originalScale, 8f, fs);
            yield return null;
        }
        _transform.localScale = _originalScale;

        // Cleared so the next press has no finished coroutine to stop.
        _scaleAni = null;

        // With _isDelay set, OnPress leaves the send of every kind to here.
        if (_isDelay)
        {
            switch (_kind)
            {
                case CLICK_KIND.CLICK:
                case CLICK_KIND.REALSE:
                case CLICK_KIND.PRESS:
                    {
                        if (_target == null)
                        {
                            _target = GameObject.Find(_targetName);
                        }
                        if (null != _target)
                        {
                         
                            // A non-null _GameObjectArg takes priority over the string _param as
                            // the single message argument.
                            if (_GameObjectArg)
                                _target.SendMessage(_functionName, _GameObjectArg, SendMessageOptions.DontRequireReceiver);
                            else
                                _target.SendMessage(_functionName, _param, SendMessageOptions.DontRequireReceiver);
                        }
                        break;
                    }
            }
        }
    }

    void OnApplicationFocus(bool value)
    {
        if (value)
        { // 백그라운드 에서 포그라운드로 올때 버튼 커진걸 수정.
            if (_transform.localScale != _originalScale)
                _transform.localScale = _originalScale;
        }
    }

    public void SetActive(bool value)
    {
        _isActive = value;
    }

    private void OnPress(bool value)
    {
        // The press state is recorded before the _isActive check, so a running AniDown still sees
        // the release.
        _isPress = value;

        if (!_isActive)
        {
            return;
        }

        if (_isPress)
        {
            // _IsBtnProcessing blocks the press outright. If another button already holds
            // _IsBtnClick, this press gets no animation and no ownership, so its later release
            // returns early.
            if (MonoSingleton<UIManager>.instance._IsBtnProcessing)
                return;

            if (!MonoSingleton<UIManager>.instance._IsBtnClick)
            {
                // UIManager's BtnDelay coroutine is started by name on each press that takes
                // ownership.
                MonoSingleton<UIManager>.instance.StartCoroutine("BtnDelay");
                if (_isScaleAni)
                {
                    if (_scaleAni != null)
                    {
                        // Stops a running AniDown or AniUp so a repeat press doesn't leave two
                        // coroutines writing localScale.
                        StopCoroutine(_scaleAni);
                    }
                    _scaleAni = AniDown();
                    StartCoroutine(_scaleAni);
                }
                MonoSingleton<UIManager>.instance._IsBtnClick = true;
                _IsMyBtnPress = true;
            }
        }
        else
        {           

            if (_IsMyBtnPress)
            {
                MonoSingleton<UIManager>.instance._IsBtnClick = false;
                _IsMyBtnPress = false;
            }
            else
                return;
            
        }

        // Sends immediately unless both the scale animation and _isDelay are on. With _isDelay but
        // no scale animation, AniUp never runs, so the send happens here. Under the defaults
        // (_isScaleAni true, _isDelay false), CLICK sends from here on release.
        if (!_isScaleAni || !_isDelay)
        {
            switch (_kind)
            {
                case CLICK_KIND.CLICK:
                    {
                        // CLICK and REALSE send only on a release that follows this button's own
                        // press, because any other release returned above.
                        if (!_isPress)
                        {
                            if (_target == null)
                            {
                                _target = GameObject.Find(_targetName);
                            }

                            if (_target != null)
                            {
                                if (_GameObjectArg)
                                    _target.SendMessage(_functionName, _GameObjectArg, SendMessageOptions.DontRequireReceiver);
                                else
                                    _target.SendMessage(_functionName, _param, SendMessageOptions.DontRequireReceiver);
                            }
                        }

                        break;
                    }
                case CLICK_KIND.REALSE:
                    {
                        if (!_isPress)
                        {
                            if (_target == null)
                            {
                                _target = GameObject.Find(_targetName);
                            }
                            if (null != _target)
                            {
                                if (_GameObjectArg)
                                    _target.SendMessage(_functionName, _GameObjectArg, SendMessageOptions.DontRequireReceiver);
                                else
                                    _target.SendMessage(_functionName, _param, SendMessageOptions.DontRequireReceiver);
                            }
                        }
                        break;
                    }
                case CLICK_KIND.PRESS:
                    {
                        // PRESS sends on the down event, including a press that found _IsBtnClick
                        // already held by another button.
                        if (_isPress)
                        {
                            if (_target == null)
                            {
                                _target = GameObject.Find(_targetName);
                            }
                            if (null != _target)
                            {
                                if (_GameObjectArg)
                                    _target.SendMessage(_functionName, _GameObjectArg, SendMessageOptions.DontRequireReceiver);
                                else
                                    _target.SendMessage(_functionName, _param, SendMessageOptions.DontRequireReceiver);
                            }
                        }
                        break;
                    }
            }
        }
    }
    #endregion

}
