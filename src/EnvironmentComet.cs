/*
 * Animates one pooled background comet. It fades in and drifts toward negative z while spinning
 * its core. Once its z reaches 0, it returns itself to the pool and decrements the comet count in
 * EnvironmentManager.
 */
using UnityEngine;
using System.Collections;

public class EnvironmentComet : MonoBehaviour
{
    Transform _Trans;

    Material _Material;

    public Transform _CoreTrans;  // 코어만 회전 시키기 위해

    public Renderer _Renderer;    // 지속적인 material 호출로 인한 활동성 최적화

    bool _Isready;

    void Start()
    {
        _Trans = GetComponent<Transform>();
        _Material = _Renderer.material;

        Color temp_color = _Material.color;
        temp_color.a = 0f;
        _Material.color = temp_color;

        // Spin rates of 1 to 89 degrees per second on each axis, chosen once per comet.
        temp_dir = new Vector3(Random.Range(1, 90), Random.Range(1, 90), Random.Range(1, 90));
        StartCoroutine(StartMove());
    }

    /// <summary>
    /// On the first activation OnEnable runs before Start, so it only sets _Isready and leaves
    /// Start to launch the movement. Later re-enables from the pool restart the movement here.
    /// </summary>
    void OnEnable()
    {
        if (_Trans == null)
        {
            _Trans = GetComponent<Transform>();
        }

        if (_Material == null)
        {
            _Material = _Renderer.material;

            Color temp_color = _Material.color;
            temp_color.a = 0f;
            _Material.color = temp_color;
        }

        if (_Isready)
        {
            StartCoroutine(StartMove());
        }
        else
        {
            _Isready = true;
        }
    }



    Vector3 temp_dir = new Vector3();

    IEnumerator StartMove()
    {
        // Unscaled delta time keeps comets moving whatever the game's time scale is. Alpha rises
        // by one per real second, and speed grows by 0.01 each frame.
        float speed = Random.Range(40, 80);

        float offset = 0.01f;

        Color temp_color = _Material.color;
        temp_color.a = 0f;
        _Material.color = temp_color;

        float temp_deltatime = 0f;

        while (true)
        {
            temp_deltatime = Time.unscaledDeltaTime;

            if (_Trans.position.z <= 0)
            {
                MonoSingleton<ObjectPool>.instance.PushToPool(this.gameObject.name, this.gameObject);
                MonoSingleton<EnvironmentManager>.instance._CurrentCometCnt--;

                break;
            }

            temp_color.a += temp_deltatime;
            _Material.color = temp_color;

            float fMove = temp_deltatime * speed;

            _Trans.Translate(new Vector3(-0.1f, 0.2f, -1) * fMove);

            _CoreTrans.Rotate(temp_dir * temp_deltatime);

            speed += offset;

            yield return null;
        }

    }


}
