/*
 * Handles a two-finger launcher control on screen. Update feeds up to two touches to TouchLogic.
 * The first finger arms the controller, showing both pointer sprites and colliders, but only while
 * InGameManager allows clicks and no next phase is pending; each finger moves its own pointer.
 * When the last finger lifts, or all touches vanish while armed, the pointers return to the
 * origin, ControllManager.OnLauncherLogic fires if a game is running, and ResetController hides
 * the pointers and reinitialises the control rect. Update_ is a mouse-driven variant of the same
 * flow.
 */
using UnityEngine;


/// <summary>
/// With ExecuteInEditMode these callbacks also run in the editor.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Drag Object")]
public class DualController : MonoSingleton<DualController>
{
    public Transform Pointer_one;
    public BoxCollider _oneBoxCollider;
    public UISprite _oneUISprite;
    public Transform _oneTrans;

    public Transform Pointer_two;
    public BoxCollider _twoBoxCollider;
    public UISprite _twoUISprite;
    public Transform _twoTrans;

    int i = 0;

    Camera _currentCamera;
    public bool _IsPressed = false;

    Vector3 _pos = Vector3.zero;

    /// <summary>
    /// Every assignment in this class sets it to 2.
    /// </summary>
    public int _MultiScore = 2;

    // Use this for initialization
    void Start()
    {

        // The NGUI camera is captured once here and used for every screen-to-world conversion.
        _currentCamera = UICamera.currentCamera;
    }

    private void OnEnable()
    {
        Pointer_one.localPosition = Vector3.zero;
        Pointer_two.localPosition = Vector3.zero;
        ResetController();
    }

    void Update()
    {
        // Outside the box x in [-0.4, 0.4], y in [-0.9, -0.2], pointer one counts as a fresh
        // touch; e.g. (0.5, -0.5) fails on x.
        if (_oneTrans.position.x < -0.4f || 
            _oneTrans.position.x > 0.4f ||
            _oneTrans.position.y > -0.2f ||
            _oneTrans.position.y < -0.9f)
        {
            MonoSingleton<InGameManager>.instance._IsfirstTouch = true;
            _MultiScore = 2;
        }

        Touch[] tArray = Input.touches;

        // Touches beyond the first two are ignored; index 0 drives Pointer_one and index 1 drives
        // Pointer_two.
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (i >= 2)
                break;
            TouchLogic(tArray[i], i);
        }


        // Catches releases that TouchLogic misses, such as cancelled touches, since its Canceled
        // case does nothing; ResetController clears _IsPressed, so this fires once.
        if (Input.touchCount == 0 && _IsPressed)
        {



            _pos = Vector3.zero;
            Pointer_one.position = _pos;
            Pointer_two.position = _pos;

            if (MonoSingleton<InGameManager>.instance._isGaming)
            {
                MonoSingleton<ControllManager>.instance.OnLauncherLogic();
            }


            ResetController();
        }

        // Pressing U sets _IsNextPhasePossible, which blocks arming on new touches or clicks.
        if (Input.GetKeyDown(KeyCode.U))
        {
            MonoSingleton<InGameManager>.instance._IsNextPhasePossible = true;

        }
    }


    private void Update_()
    {
        _pos = Input.mousePosition;
        _pos = _currentCamera.ScreenToWorldPoint(_pos);
        _pos.z = 0f;
        Pointer_one.position = _pos;

        if (Pointer_one.position.x < -0.4f ||
            Pointer_one.position.x > 0.4f ||
            Pointer_one.position.y > -0.2f ||
            Pointer_one.position.y < -0.9f)
        {
            MonoSingleton<InGameManager>.instance._IsfirstTouch = true;
            _MultiScore = 2;
        }



        if (Input.GetMouseButtonDown(0))
        {

            // 제어 불가능 상태 이거나 넥스트 페이즈 상태일 경우에는 제어 컨틀로러를 작동시키지 않는다.
            if (MonoSingleton<InGameManager>.instance._IsNextPhasePossible == false &&
                MonoSingleton<InGameManager>.instance._IsClickable)
            {


                _oneBoxCollider.enabled = true;
                _oneUISprite.enabled = true;
                _twoBoxCollider.enabled = true;
                _twoUISprite.enabled = true;


                _IsPressed = true;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {

            _pos = Vector3.zero;
            Pointer_one.position = _pos;
            Pointer_two.position = _pos;


            if (MonoSingleton<InGameManager>.instance._isGaming)
            {
                MonoSingleton<ControllManager>.instance.OnLauncherLogic();
            }

            ResetController();

        }
    }


    void TouchLogic(Touch touch, int cnt)
    {


        switch (touch.phase)
        {
            case TouchPhase.Began:


                _pos = touch.position;
                _pos = _currentCamera.ScreenToWorldPoint(_pos);
                // z is zeroed so the pointers stay on the UI plane.
                _pos.z = 0f;



                if (cnt == 0)
                {
                    // 제어 불가능 상태 이거나 넥스트 페이즈 상태일 경우에는 제어 컨틀로러를 작동시키지 않는다.
                    if (MonoSingleton<InGameManager>.instance._IsNextPhasePossible == false &&
                        MonoSingleton<InGameManager>.instance._IsClickable)
                    {
                        _oneBoxCollider.enabled = true;
                        _oneUISprite.enabled = true;
                        _twoBoxCollider.enabled = true;
                        _twoUISprite.enabled = true;
                        _IsPressed = true;
                    }
                    // Pointer one follows the first finger even when arming was refused.
                    Pointer_one.position = _pos;
                }                                                       // 포지션 좌표를 넘겨주는 곳
                else
                   Pointer_two.position = _pos;





                break;

            case TouchPhase.Stationary:

                break;

            case TouchPhase.Ended:

                // The ending touch is still counted this frame, so 1 means the last finger is
                // lifting. With two fingers down, lifting one sees 2 and does nothing; lifting the
                // other then sees 1 and fires.
                if(Input.touchCount <= 1)       // 터치한 곳이 둘 다 뗐을 경우에만 발사가 되게 끔 
                {
                        
                    _pos = Vector3.zero;
                    Pointer_one.position = _pos;
                    Pointer_two.position = _pos;
    

      
                    if (MonoSingleton<InGameManager>.instance._isGaming)
                    {
                        MonoSingleton<ControllManager>.instance.OnLauncherLogic();      
                    }

                    ResetController();
                }


                break;

            case TouchPhase.Moved:

                _pos = touch.position;
                _pos = _currentCamera.ScreenToWorldPoint(_pos);
                _pos.z = 0f;

                if (cnt == 0)
                    Pointer_one.position = _pos;
                else
                    Pointer_two.position = _pos;

                break;

            case TouchPhase.Canceled:

                break;
        }
    }


    /// <summary>
    /// Null checks let this run with any pointer reference unassigned. It is called from OnEnable
    /// and after every release; it disarms the controller and marks the next touch as first.
    /// </summary>
    public void ResetController()
    {
        if (_oneBoxCollider != null)
            _oneBoxCollider.enabled = false;
        if (_oneUISprite != null)
            _oneUISprite.enabled = false;
        if (_twoBoxCollider != null)
            _twoBoxCollider.enabled = false;
        if (_twoUISprite != null)
            _twoUISprite.enabled = false;


        _IsPressed = false;
        _MultiScore = 2;
        MonoSingleton<InGameManager>.instance._IsfirstTouch = true;

        MonoSingleton<ControllManager>.instance.InitControllRect();
    }




}
