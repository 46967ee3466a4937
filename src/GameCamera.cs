using UnityEngine;
using System.Collections;

/// <summary>
/// The game camera (on "MainCamera"). Each grid size has its own camera place in InGameManager
/// (_ListCameraPos / _ListCameraRot as euler angles, index = grid side - 2); the place last set is
/// the rest position the shake returns to.
/// </summary>
public class GameCamera : MonoSingleton<GameCamera>
{
    private Transform _Trans;

    private Vector3 _OriginPos;

    protected override void Awake()
    {
        base.Awake();

        _Trans = transform;
        _OriginPos = _Trans.position;
    }

    public void SetOriginPos(int index)
    {
        InGameManager temp_gameManager = MonoSingleton<InGameManager>.instance;

        StopCoroutine("OnShakeCamera");

        _Trans.position = temp_gameManager._ListCameraPos[index];
        _Trans.rotation = Quaternion.Euler(temp_gameManager._ListCameraRot[index]);

        _OriginPos = _Trans.position;
    }

    /// <summary>
    /// Frames the grid of that stage.
    /// </summary>
    public void SetGameCamera(BUNDLE_TYPE bType)
    {
        SetOriginPos((int)bType - 2);
    }

    public void ShakeCamera()
    {
        StopCoroutine("OnShakeCamera");
        StartCoroutine("OnShakeCamera");
    }

    /// <summary>
    /// Random offsets around the rest position; the amount shrinks by _ShakeReduceAmount per
    /// second and the shake ends after _ShakeDuration seconds (or when the amount is used up).
    /// </summary>
    IEnumerator OnShakeCamera()
    {
        InGameManager temp_gameManager = MonoSingleton<InGameManager>.instance;

        float temp_amount = temp_gameManager._ShakeAmount;
        float temp_time = 0.0f;

        while (temp_time < temp_gameManager._ShakeDuration && temp_amount > 0.0f)
        {
            _Trans.position = _OriginPos + Random.insideUnitSphere * temp_amount;

            temp_amount -= temp_gameManager._ShakeReduceAmount * Time.deltaTime;
            temp_time += Time.deltaTime;

            yield return null;
        }

        _Trans.position = _OriginPos;
    }
}
