using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One enemy wave (pooled as "GuidePlane_UI"). It appears at the spawn depth with one pooled
/// "EnemyCube" per cell of its pattern, each in the lane of its cell, and flies toward the
/// launcher along -z. The lock-on wave shows its guide plane (_PlaneObj) and head texture.
/// </summary>
public class GuidePlane : MonoBehaviour
{
    public List<GameObject> _EnemyBlockList = new List<GameObject>();

    // 조준(lock-on) 상태일 때만 보이는 가이드 판
    public GameObject _PlaneObj;

    public Texture _headTex;
    public Texture _normalTex;

    // 첫 미사일이 맞아 터지는 중 (다른 미사일은 무시)
    public bool _IsDestroyReady = false;

    public int _temp_EnemyBlockNum = 0;

    // 웨이브가 나타나는 월드 z
    public float _SpawnDepth = 100.0f;

    private bool _IsMove = false;

    private Transform _Trans;

    protected InGameManager _gameManagerInstance;

    /// <summary>
    /// patterns[index] holds the cells (row * 8 + column) of the wave. The cubes are children of
    /// the plane, so they move with it.
    /// </summary>
    public void SetCreateGuidePlane(Dictionary<int, List<int>> patterns, int index)
    {
        if (_gameManagerInstance == null)
        {
            _gameManagerInstance = MonoSingleton<InGameManager>.instance;
        }

        if (_Trans == null)
        {
            _Trans = transform;
        }

        Vector3 temp_pos = _Trans.position;
        temp_pos.z = _SpawnDepth;
        _Trans.position = temp_pos;

        _PlaneObj.SetActive(false);

        List<int> temp_cells = patterns[index];
        int temp_cnt = temp_cells.Count;

        for (int i = 0; i < temp_cnt; i++)
        {
            GameObject temp_cubeObj = MonoSingleton<ObjectPool>.instance.PopFromPool("EnemyCube");
            EnemyCube temp_cube = temp_cubeObj.GetComponent<EnemyCube>();

            // 이전 웨이브에서 파괴 예정 재질이 남아 있을 수 있음
            temp_cube.ChangeMaterial(false);

            Vector3 temp_lanePos = _gameManagerInstance._TargetCubeTransList[temp_cells[i]].position;
            temp_lanePos.z = temp_pos.z;

            temp_cube.SetCreateEnemyCube(temp_cells[i], _Trans, temp_lanePos, gameObject);
            temp_cube.SetLockOnColor(false);

            _EnemyBlockList.Add(temp_cubeObj);
        }

        _temp_EnemyBlockNum = _EnemyBlockList.Count;
        _IsMove = true;
    }

    void Update()
    {
        if (!_IsMove || _gameManagerInstance._IsPause)
        {
            return;
        }

        float temp_speed = _gameManagerInstance._EnemySpeed;

        if (_gameManagerInstance._isDash)
        {
            temp_speed *= _gameManagerInstance._EnemeyDashMultiValue;
        }

        Vector3 temp_pos = _Trans.position;
        temp_pos.z -= temp_speed * Time.deltaTime;
        _Trans.position = temp_pos;

        // 대시는 조준된 웨이브가 대시 거리 안에 들어오면 끝난다. 게임오버 연출 중(틀린 발사)에는
        // 발사대에 닿을 때까지 계속된다 (EnemyCube가 끔).
        if (_gameManagerInstance._isDash && !_gameManagerInstance._IsGameOverdirecting
            && _gameManagerInstance.theLockOnEnemy == gameObject
            && temp_pos.z <= _gameManagerInstance._EnemeyDashDistance)
        {
            _gameManagerInstance._isDash = false;
        }
    }

    /// <summary>
    /// Makes this wave the shown lock-on target.
    /// </summary>
    public void ResetGuidePlane()
    {
        _PlaneObj.SetActive(true);

        int temp_cnt = _EnemyBlockList.Count;
        for (int i = 0; i < temp_cnt; i++)
        {
            _EnemyBlockList[i].GetComponent<EnemyCube>().SetLockOnColor(true);
        }
    }

    public void StopMove()
    {
        _IsMove = false;
    }

    /// <summary>
    /// Returns every cube of this wave to the pool.
    /// </summary>
    public void ClearEnemyList()
    {
        int temp_cnt = _EnemyBlockList.Count;
        for (int i = 0; i < temp_cnt; i++)
        {
            GameObject temp_cubeObj = _EnemyBlockList[i];
            temp_cubeObj.GetComponent<EnemyCube>().InitEnemyCube();
            MonoSingleton<ObjectPool>.instance.PushToPool(temp_cubeObj.name, temp_cubeObj);
        }

        _EnemyBlockList.Clear();
    }

    /// <summary>
    /// The right shot is on its way: every cube shows the destroyed material.
    /// </summary>
    public void ScheduledEnemyList()
    {
        int temp_cnt = _EnemyBlockList.Count;
        for (int i = 0; i < temp_cnt; i++)
        {
            _EnemyBlockList[i].GetComponent<EnemyCube>().ChangeMaterial(true);
        }
    }

    /// <summary>
    /// First missile hit on a scheduled cube (Missile skips a wave already _IsDestroyReady): the
    /// whole wave bursts, its cubes and the plane go back to the pool and the next wave in the
    /// queue becomes the lock-on target.
    /// </summary>
    public void LockOnAllBlock()
    {
        _IsDestroyReady = true;

        StopMove();
        _PlaneObj.SetActive(false);

        int temp_cnt = _EnemyBlockList.Count;
        for (int i = 0; i < temp_cnt; i++)
        {
            _EnemyBlockList[i].GetComponent<EnemyCube>().ShowDestroyEffect();
        }

        ClearEnemyList();
        _temp_EnemyBlockNum = 0;

        if (_gameManagerInstance.theTailEnemy == gameObject)
        {
            _gameManagerInstance.theTailEnemy = null;
        }

        MonoSingleton<ObjectPool>.instance.PushToPool(gameObject.name, gameObject);

        _gameManagerInstance.ChangeGuidePlane(gameObject);
    }

    /// <summary>
    /// A cube of this wave hit the launcher.
    /// </summary>
    public void OnDestroySoundPlay()
    {
        MonoSingleton<SoundManager>.instance.PlayEFM(COMMONCLIP.EFF_BROKEN_USER);
    }
}
