/*
 * Represents one enemy block. SetCreateEnemyCube places a pooled cube under a guide plane with a
 * destination cell index, and the lock-on and colour methods repaint it. ShowDestroyEffect hands
 * the cube to Explosion, which reads CurColor for the fragments, and InitEnemyCube returns it to a
 * detached, inactive state. A cube that touches the Launcher while no next phase is possible ends
 * the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyCube : MonoBehaviour
{
    public GameObject _CurGuidePlane = null;

    private Explosion _explosion;

    public CUBE_TYPE _CubeType;

    public int GuidePlanePos = -1;

    /// <summary>
    /// Cell index that is matched against ControllRect._IndexNum when a pad is hit.
    /// </summary>
    public int destination;

    /// <summary>
    /// While this is set, a pad hit on this cube's destination counts as wrong. SetCreateEnemyCube
    /// clears it for reused cubes.
    /// </summary>
    public bool isDestroyScheduled = false;

    private Material _material;

    private Transform _Trans;

    public Material _OriMaterial;
    public Material _DestroyedMaterial;

    public Color CurColor = new Color();

    WaitForSeconds delay_01 = new WaitForSeconds(0.1f);

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Launcher"))
        {
            if (MonoSingleton<InGameManager>.instance._isDash)
            {
                MonoSingleton<InGameManager>.instance._isDash = false;
            }

            // 게임오버
            if (!MonoSingleton<InGameManager>.instance._IsNextPhasePossible && MonoSingleton<InGameManager>.instance._isGaming)
            {
                _CurGuidePlane.GetComponent<GuidePlane>().OnDestroySoundPlay();


                // Clearing _isGaming before starting the coroutine means that other cubes touching
                // the launcher afterwards do not trigger a second game over.
                MonoSingleton<InGameManager>.instance._isGaming = false;
                StartCoroutine(GameOverAfterFrame());
            }
        }
    }

    /// <summary>
    /// Waits 0.1 seconds, using the cached delay_01, before ControllManager plays the game-over
    /// animation.
    /// </summary>
    public IEnumerator GameOverAfterFrame()
    {
        yield return delay_01;

        MonoSingleton<ControllManager>.instance.OnGameOverAnimation();
    }

    public void ShowDestroyEffect()
    {
        if (_explosion == null)
        {
            _explosion = this.GetComponent<Explosion>();
        }

        _explosion.explode();
    }

    public void TestShowDestroyEffect()
    {
        if (_explosion == null)
        {
            _explosion = this.GetComponent<Explosion>();
        }

        _explosion.explode();
    }

    //잠금 조준된 타겟의 색을 변경합니다.
    public void SetLockOnColor(bool val)
    {
        // Both branches end with the same tint through SetColor, so only the texture taken from
        // the owning guide plane differs between lock-on and normal.
        if(val)
        {
            GetComponent<MeshRenderer>().material.mainTexture = _CurGuidePlane.GetComponent<GuidePlane>()._headTex;
        }
        else
        {
            GetComponent<MeshRenderer>().material.mainTexture = _CurGuidePlane.GetComponent<GuidePlane>()._normalTex;
        }

        SetColor(0.549f, 0.549f, 0.549f);
    }

    /// <summary>
    /// CurColor is stored as well as applied, because Explosion copies it into the fragments.
    /// </summary>
    public void SetColor(float r , float g , float b)
    {
        Color _changedColor = new Color(r, g, b);

        CurColor = _changedColor;

        if (_material == null)
        {
            _material = GetComponent<MeshRenderer>().material;
        }

        _material.color = _changedColor;

    }

    public void ChangeMaterial(bool val)
    {
        if (val)
        {
            // Assigning the whole material replaces the cached copy, so the cache is read again
            // for later SetColor calls.
            GetComponent<MeshRenderer>().material = _DestroyedMaterial;
        }
        else
        {
            GetComponent<MeshRenderer>().material = _OriMaterial;
        }
        _material = GetComponent<MeshRenderer>().material;
    }

    public void ChangeTexture(Texture tex)
    {
        GetComponent<MeshRenderer>().material.mainTexture = tex;
    }

    /// <summary>
    /// Unparenting the cube and zeroing its position before deactivating it leaves it in a neutral
    /// state for the pool.
    /// </summary>
    public void InitEnemyCube()
    {
        if (_Trans == null)
            _Trans = transform;

        _Trans.parent = null;
        _Trans.localPosition = Vector3.zero;
        _Trans.position = Vector3.zero;

        this.gameObject.SetActive(false);


    }

    public void SetCreateEnemyCube(int dest, Transform tr, Vector3 pos , GameObject guideplane)
    {
        if (_explosion == null)
        {
            _explosion = this.GetComponent<Explosion>();
        }

        if (_Trans == null)
        {
            _Trans = GetComponent<Transform>();
        }

        _material = GetComponent<MeshRenderer>().material;

        // Zeroing the world position before reparenting, and then assigning pos, makes pos the
        // final world position wherever the pooled cube was before.
        _Trans.position = Vector3.zero;

        destination = dest;

        _Trans.parent = tr;

        _Trans.position = pos;

        _CurGuidePlane = guideplane;

        isDestroyScheduled = false;
    }
}
