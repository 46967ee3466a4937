/*
 * Drives a pooled decorative bullet: it flies along its local forward at a random speed of 20 to
 * 40, turning gradually toward world forward, and after more than 20 seconds switches off and goes
 * back to ObjectPool under its GameObject name. StartShowDecoBullet relaunches a reused instance
 * from a new random start.
 */
using UnityEngine;

public class Bullet_Deco : MonoBehaviour
{
    Transform _Trans;
    float _elapsedTime = 0f;

    public Vector3 _ToPos = new Vector3(26.1f, 4.1f, 32.5f);

    Vector3 _oriPosition = new Vector3();
    Quaternion _oriQuaternion = new Quaternion();

    Vector3 temp_pos = new Vector3();

    Vector3 vec = Vector3.zero;
    Quaternion temp_lookRotation = Quaternion.identity;
    Quaternion temp_turnRotation = Quaternion.identity;


    Vector3 temp_dir = new Vector3(0f, 0f, 1f);
    float speed = 30f;
    float lifeTime = 15f;

    private void Awake()
    {
        _Trans = GetComponent<Transform>();
        // Integer Random.Range excludes the upper bound, so x and y are whole numbers from -5 to
        // -1.
        temp_pos.x = Random.Range(-5, 0);
        temp_pos.y = Random.Range(-5, 0);
        temp_pos.z = -26f;
        _Trans.localPosition = temp_pos;

        _oriQuaternion = _Trans.localRotation;

        speed = Random.Range(20f, 40f);
      
    }

    public void StartShowDecoBullet()
    {
        gameObject.SetActive(false);
        temp_pos.x = Random.Range(-5, 0);
        temp_pos.y = Random.Range(-5, 0);
        _Trans.localPosition = temp_pos;
        _Trans.localRotation = _oriQuaternion;


        speed = Random.Range(20f, 40f);
        gameObject.SetActive(true);
    }


    


    // Update is called once per frame
    void Update()
    {
        // GetTimer advances the clock on each call; after the return to the pool the rest of this
        // frame runs with speed 0, so the bullet neither turns nor moves.
        if( GetTimer() > 20f)
        {
            speed = 0f;
            SetTimer();
            gameObject.SetActive(false);
            MonoSingleton<ObjectPool>.instance.PushToPool(this.gameObject.name, this.gameObject);
        }
        temp_lookRotation = Quaternion.LookRotation(Vector3.forward);
        // The Slerp fraction per frame is speed * 0.04 * deltaTime, e.g. 30 * 0.04 / 60 = 0.02 at
        // 60 fps, so faster bullets straighten sooner.
        temp_turnRotation = Quaternion.Slerp(_Trans.rotation, temp_lookRotation, speed * 0.04f * Time.deltaTime);
        _Trans.rotation = temp_turnRotation;

        _Trans.Translate(temp_dir * speed * Time.deltaTime);
       
    }


    float GetTimer()
    {
        return _elapsedTime += Time.deltaTime;
    }

    void SetTimer()
    {
        _elapsedTime = 0f;
    }
}
