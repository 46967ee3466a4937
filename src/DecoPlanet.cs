/*
 * Animates a pooled background planet. OnEnable fills in cached transforms and tweens, because it
 * runs before Start on first activation, and then starts StartMove. Using unscaled time, StartMove
 * waits 2 seconds and then drifts the object along its local (1, 0, -1) at a speed that grows
 * every frame. It also spins the child or grandchild as the inspector flags ask. Once world x
 * reaches -800 it removes itself from EnvironmentManager's list and count and returns to
 * ObjectPool. SetTransform turns the planet to face the main camera horizontally.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DecoPlanet : MonoBehaviour
{
    Transform _Trans;
    public Camera _maincamera;
    Transform _childTrans;
    Transform _childOfChild;
    TweenScale _ts;
    public bool _IsRotation;
    public bool _IsLookAtCamera;
    public bool _IsRotaionZ;
    public bool _IsRotaionX;
    public bool _IsRotationXLookAt;

    bool _Isready;



    public DecoPlanet()
    {

    }

    /// <summary>
    /// Requires at least one child, plus a grandchild when either X-rotation flag is set, since
    /// GetChild(0) is read unconditionally.
    /// </summary>
    void Start()
    {
        _Trans = GetComponent<Transform>();
        _childTrans = _Trans.GetChild(0);
        if (_IsRotaionX || _IsRotationXLookAt)
        {
            _childOfChild = _childTrans.GetChild(0);
        }


    }



    /// <summary>
    /// Zeroing x and z leaves only the height difference, so the look target is the camera position
    /// at this object's own height. E.g. camera (0, 10, -5) and planet (3, 2, 4) give v = (0, 8, 0)
    /// and target (0, 2, -5); the planet then turns a further -90 degrees about y.
    /// </summary>
    public void SetTransform()
    {
        if (_Trans == null)
        {
            _Trans = GetComponent<Transform>();
        }



        Vector3 v = _maincamera.transform.position - gameObject.transform.position;
        v.x = v.z = 0;

        _Trans.LookAt(_maincamera.transform.position - v);
        _Trans.Rotate(new Vector3(0, -90f, 0));

    }


    void OnEnable()
    {
        if (_Trans == null)
        {
            _Trans = GetComponent<Transform>();
        }

        if (_childTrans == null)
        {
            _childTrans = _Trans.GetChild(0);
        }

        // Fetched once; a TweenScale must exist on this object. It starts disabled and rewound so
        // StartMove can play it from the start.
        if (_ts == null)
        {
            _ts = GetComponent<TweenScale>();
            _ts.enabled = false;
            _ts.ResetToBeginning();
        }

        // Adds a 3-second ping-pong bob from -2 to 2 on the child only the first time; later
        // enables reuse it.
        TweenPosition tempTween = _childTrans.GetComponent<TweenPosition>();
        if (tempTween == null)
        {
            tempTween = _childTrans.gameObject.AddComponent<TweenPosition>();
            tempTween.style = UITweener.Style.PingPong;
            tempTween.duration = 3f;
            tempTween.from = new Vector3(0f, -2f, 0f);
            tempTween.to = new Vector3(0f, 2f, 0f);
        }
        if (_IsRotaionX || _IsRotationXLookAt)
        {
            if (_childOfChild == null)
            {
                _childOfChild = _childTrans.GetChild(0);
            }
        }



        StartCoroutine(StartMove());
    }

    /// <summary>
    /// Stops and rewinds the scale tween so the next enable begins from its start.
    /// </summary>
    private void OnDisable()
    {
        _ts.enabled = false;
        _ts.ResetToBeginning();
    }

    IEnumerator StartMove()
    {
        float speed = 60f;
        float rotation_speed = Random.Range(200, 600);

        float offset = 0.01f;

        float temp_Time = 0f;


        _ts.enabled = true;
        TweenPosition temp_tp = _childTrans.GetComponent<TweenPosition>();
        if (temp_tp == null)
        {
            temp_tp = _childTrans.gameObject.AddComponent<TweenPosition>();
            temp_tp.style = UITweener.Style.PingPong;
            temp_tp.duration = 3f;             // 끔을 주었다가 조였다가 하는 속도
            temp_tp.from = new Vector3(0f, 0f, 0f);
            temp_tp.to = new Vector3(0f, 2f, 0f);
        }

        float temp_deltaTime = 0;
        while (true)
        {
     
            // Unscaled time keeps planets moving while the game is paused.
            temp_deltaTime = Time.unscaledDeltaTime;
 
            temp_Time += temp_deltaTime;

            // Removal, pool return and count decrement happen together, and break ends the
            // coroutine.
            if (_Trans.position.x <= -800.0f)
            {
                MonoSingleton<EnvironmentManager>.instance._showingPlanetNamList.Remove(this.gameObject.name);
                MonoSingleton<ObjectPool>.instance.PushToPool(this.gameObject.name, this.gameObject);
                MonoSingleton<EnvironmentManager>.instance._CurrentPlanetCnt--;
                break;
            }

            if (temp_Time >= 2f)
            {
                _Trans.Translate(new Vector3(1f, 0f, -1f) * temp_deltaTime * speed);
            }

            if (_IsLookAtCamera)
            {
                _childTrans.LookAt(MonoSingleton<InGameManager>.instance._mainCamera.transform);
                _childTrans.Rotate(new Vector3(0f, 0f, 1f) * temp_deltaTime * speed, Space.Self);
            }
            if (_IsRotation)
            {
                _childTrans.Rotate(Vector3.up * temp_deltaTime * speed, Space.World);
            }
            if (_IsRotaionZ)
            {
                _childTrans.Rotate(new Vector3(0f, 0f, 1f) * temp_deltaTime * speed, Space.Self);
            }
            if (_IsRotaionX)
            {
                _childOfChild.Rotate(new Vector3(0f, 1f, 0f) * temp_deltaTime * speed, Space.Self);
            }
            if (_IsRotationXLookAt)
            {
                _childTrans.Rotate(new Vector3(0f, 0f, 1f) * temp_deltaTime * speed, Space.Self);
                _childOfChild.LookAt(MonoSingleton<InGameManager>.instance._mainCamera.transform);
            }


            // Growth is per frame, not per second: at 60 fps speed rises by 0.6 each second.
            speed += offset;

            yield return null;
        }
    }



}
