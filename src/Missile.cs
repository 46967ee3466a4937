using UnityEngine;
using System.Collections;

public class Missile : MonoBehaviour {
    /// <summary>
    /// 큐브 스왑 시 스왑하는 블록
    /// </summary>
    public CUBE_TYPE _Type;

    /// <summary>
    /// 미사일 발사 후 타겟 위치까지 도달하는데 필요한 스피드
    /// </summary>
    float speed;

    /// <summary>
    /// 타겟 포지션까지 도달하는데 걸리는 시간 , 일정 시간 후에는 강제 파괴
    /// </summary>
    float _elapsedTime;
    float lifeTime = 5.0f;

    /// <summary>
    /// 미사일의 이동 방향
    /// </summary>
    Vector2 Dir;
    Vector2 Radius;

    Vector3 temp_toTarget = Vector3.zero;
    Quaternion temp_lookRotation = Quaternion.identity;
    Quaternion temp_turnRotation = Quaternion.identity;

    /// <summary>
    /// 타겟 위치
    /// </summary>
    Vector3 targetPos;

    /// <summary>
    /// 바보 미사일에 사용하는 bool 값
    /// </summary>
    bool _IsFool;
    bool _IsStop;

    Vector3 temp_dir = new Vector3(0, 0, 1);
    /// <summary>
    /// 바보 미사일이 직선이 아닌 포물선 모양으로 움직이도록 하기 때문에
    /// 포지션의 값을 잠시 담아 놓을 변수 temp_pos
    /// </summary>
    Vector3 temp_pos = Vector3.zero;
    float moveSpeed;
    float rotSpeed;
    public MeshRenderer _missileRenderer;
    public MeshRenderer _boxRenderer;
    public GameObject _Trail_EffectA;
    public GameObject _Trail_EffectB;

    WaitForSeconds delay_30 = new WaitForSeconds(3.0f);

    float cubesPivotDistance;
    Vector3 cubesPivot;

    Transform _Trans;

    protected InGameManager _gameManagerInstance;

    // Use this for initialization
    void Start () {
        _Trans = GetComponent<Transform>();
        _gameManagerInstance = MonoSingleton<InGameManager>.instance;
        speed = _gameManagerInstance._MIssileSpeed;
        moveSpeed = Random.Range(5, 20);
        rotSpeed = Random.Range(5, 10);
        cubesPivotDistance = _gameManagerInstance._FExplosionCubeSize * _gameManagerInstance._FExplosionCubesInRow / 2f;

        cubesPivot = new Vector3(cubesPivotDistance, cubesPivotDistance, cubesPivotDistance);
    }
	
	// Update is called once per frame
	void Update () {
        // 어차피 isStop 되면 터질 예정이기 때문에 굳이 비활성화 시키는 작업을 거치지 않음
        if (_IsStop == true) return;
        
        // GetTimer adds this frame's delta each call, so it must run exactly once per frame; a
        // second call would count time twice. After 5 seconds without a hit the missile is pooled
        // here, with its trails off, and moves no more.
        if(GetTimer() > lifeTime)
        {
            speed = 0.0f;
            SetTimer();
            _Trail_EffectA.SetActive(false);
            _Trail_EffectB.SetActive(false);
            gameObject.SetActive(false);
            _Trans.localPosition = Vector3.zero;
            _Trans.localRotation = Quaternion.identity;
            MonoSingleton<ObjectPool>.instance.PushToPool(gameObject.name, gameObject);
            return;
        }

        /// 바보 미사일 여부에 따른 구분 작업
        if (_IsFool == false)
        {
            speed = _gameManagerInstance._MIssileSpeed;
            _Trans.position = Vector3.MoveTowards(_Trans.position, targetPos, speed * Time.deltaTime);
            CollisionCheck(); // 직선 형태의 미사일만 레이캐스트 방식으로 충돌체크 진행, 바보 미사일은 이동속트느 느리기 때문에 굳이 체크 불요
        }
        else
        {
            temp_toTarget = targetPos - _Trans.position;
            temp_lookRotation = Quaternion.LookRotation(temp_toTarget);
            // The turn rate scales with speed, so a faster missile turns harder toward its target;
            // at speed 50 the slerp factor is 2 per second of delta.
            temp_turnRotation = Quaternion.Slerp(_Trans.rotation, temp_lookRotation, speed * 0.04f * Time.deltaTime);
            _Trans.rotation = temp_turnRotation;
            // temp_dir is local forward, so the missile flies along its current facing and curves
            // as the rotation catches up, rather than heading straight at the target.
            _Trans.Translate(temp_dir* speed * Time.deltaTime);
        }
    }
    /// <summary>
    /// Can run before Start, so the manager instance is fetched here if it is still null.
    /// </summary>
    public void SetTargetPosition(Vector3 pos, bool isfool)
    {
        // 미사일 속도 세팅 작업
        if(_gameManagerInstance == null)
        {
            _gameManagerInstance = MonoSingleton<InGameManager>.instance;
        }
        speed = _gameManagerInstance._MIssileSpeed;

        if (isfool == true)
        {
            temp_pos = pos;
            // The target is shifted up to 200 units on x and y, and z is fixed at 300, so the
            // missile drifts past the aimed point instead of hitting it.
            temp_pos.x += Random.Range(-200.0f, 200.0f);
            temp_pos.y += Random.Range(-200.0f, 200.0f);
            temp_pos.z = 300.0f;

            targetPos = temp_pos;
            _IsFool = true;
            _IsStop = false; // 미사일이 타겟 위치로 도달 했을 경우 멈춤, true 상태라면 멈춤 x

            _missileRenderer.enabled = true;
            _Trail_EffectB.SetActive(true); // 미사일 트레일 효과 두개 중에 하나를 온 오프
        }
        else
        {
            targetPos = pos;
            _IsFool = false;
            _IsStop = false;

            _missileRenderer.enabled = true;
            if (_boxRenderer != null)
            {
                _boxRenderer.enabled = true;
            }

            _Trail_EffectA.SetActive(true);
        }
    }

    float GetTimer()
    {
        return _elapsedTime += Time.deltaTime;
    }
    void SetTimer()
    {
        _elapsedTime = 0.0f;
    }

    void CollisionCheck()
    {
        // The ray starts 2 units ahead on z and is cast backward 10 units, so it covers the
        // stretch around the missile even when one frame's move is large.
        temp_Axis = _Trans.position;
        temp_Axis.z += 2.0f;
        RayCastFire(temp_Axis, Vector3.back, 10.0f);
    }
    Vector3 temp_Axis = Vector3.zero;
    RaycastHit Hit;

    void RayCastFire(Vector3 _Axis, Vector3 _Dir, float _length)
    {
        if (Physics.Raycast(_Axis, _Dir, out Hit, _length))
        {
            if(Hit.transform.gameObject.CompareTag("EnemyCube"))
            {
                // A cube whose guide plane is already marked for destruction is skipped, so one
                // burst is not scored again by a later missile.
                if (Hit.transform.gameObject.GetComponent<EnemyCube>()._CurGuidePlane.GetComponent<GuidePlane>()._IsDestroyReady == true)
                    return;

                // 레이케스트로 체크한 미사일 오브젝트 중에 큐브로 되어 있는 오브젝트가 가이드 플레인 영역에 들어가지 않으면 이 함수를 진입하지 못하기 때문에 폭발 처리에 대한 내용은 이 곳에 기입하지 않는다.
                
                MonoSingleton<InGameManager>.instance.temp_HitOff += 1;
                // The hit counter rises for every valid cube, but score, sound and lock-on happen
                // only when the cube is scheduled for destruction.
                if (!Hit.transform.gameObject.GetComponent<EnemyCube>().isDestroyScheduled)
                    return;
                // 터진 블록 수 비례해서 콤보 횟수 올리고, 점수 올림
                _gameManagerInstance._CurScore = _gameManagerInstance.tempScore;
                MonoSingleton<SoundManager>.instance.PlayEFM(COMMONCLIP.EFF_BROKEN_BLOCK);
                Hit.transform.gameObject.GetComponent<EnemyCube>()._CurGuidePlane.GetComponent<GuidePlane>().LockOnAllBlock();
                MonoSingleton<ControllManager>.instance.ResetReadyForLauncherBullet(); // 모든 쿨타임 초기화 함수 호출
            }
        }
    }
    

    public void RemainTrailEnd()
    {
        _missileRenderer.enabled = false;
        explode();
        speed = 0.0f;
        SetTimer();
        // _IsStop freezes Update during the 3 second wait, so the lifetime check cannot pool the
        // missile a second time while OnDeleteTailEnd still holds it.
        _IsStop = true;
        if (_boxRenderer != null)
        {
            _boxRenderer.enabled = false;
        }
        // Started by name, so it can also be stopped by name; the missile returns to the pool only
        // after this wait.
        StartCoroutine("OnDeleteTailEnd"); // trail 효과가 모두 사라진 시간만큼 대기 후 다시 rendering 판단 bool 값과 trail 효과를 껐다 켜는 함수 제작  

    }
    IEnumerator OnDeleteTailEnd()
    {
        yield return delay_30;
        _IsStop = false;
        _missileRenderer.enabled = true;
        if (_boxRenderer != null)
        {
            _boxRenderer.enabled = false;
        }
        _Trail_EffectA.SetActive(false);
        _Trail_EffectB.SetActive(false);

        if (_Trans == null)
        {
            _Trans = transform;
        }
        _Trans.localPosition = Vector3.zero;
        _Trans.localRotation = Quaternion.identity;
        MonoSingleton<ObjectPool>.instance.PushToPool(gameObject.name, gameObject);
    }

    public void explode() {
        // Makes a flat row-by-row grid of fragments, all with z of 0; for example, 4 per row gives
        // 16 pieces.
        for (int x = 0; x < _gameManagerInstance._FExplosionCubesInRow; x++) {
            for (int y = 0; y < _gameManagerInstance._FExplosionCubesInRow; y++) {
                createPiece(x, y, 0);
            }
        }
        MonoSingleton<InGameManager>.instance.MissileExplosion(_Trans.position);
    }


    void createPiece(int x, int y, int z)
    {

        GameObject go = MonoSingleton<ObjectPool>.instance.PopFromPool("MissileFragment");
        go.GetComponent<MissileFragment>().OnActive(
            _Trans.position,
            x,
            y,
            z,
            cubesPivot,
             hexToColor(missilecolor[Random.Range(0, 5)])
            ); // 폭팔 소환

    }
    /// <summary>
    /// Each entry must be exactly six hex digits; hexToColor reads fixed two-character slices.
    /// </summary>
    string[] missilecolor = new string[] { "284DC6", "C0E1FC", "5C83F1", "333589", "282338" };
    /// <summary>
    ///  조각마다 랜덤한 색상을 주기 위하여 랜덤색상 5가지를 문자열로 대기 후 이 함수 호출시 hex값으로 반환하게 실행한다.
    /// </summary>
    byte a, r, g, b;
    /// <summary>
    /// Accepts an optional "0x" or "#" prefix. Six digits give full alpha and eight digits read
    /// alpha from the last pair. Fewer than six characters make Substring throw, and non-hex text
    /// makes Parse throw.
    /// </summary>
    public Color hexToColor(string hex)
    {
        hex = hex.Replace("0x", string.Empty);
        hex = hex.Replace("#", string.Empty);
        a = 255;
        r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        if (hex.Length == 8)
        {
            a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        }
        return new Color32(r, g, b, a);
    }

    public void SetEnrollMissile(CUBE_TYPE type, Vector3 pos)
    {
        _Type = type;
        if (_Trans == null)
        {
            _Trans = GetComponent<Transform>();
        }
        _Trans.position = pos;
        // Registration only places and hides the missile; SetTargetPosition does not reactivate
        // it, so the caller must.
        gameObject.SetActive(false);
    }
}
