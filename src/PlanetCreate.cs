/*
 * Grows this object's uniform scale from 0 toward 100, then takes one planet from the object pool
 * under the stored name and places it at this object's position. After that it shrinks itself ten
 * times faster and destroys itself once the scale drops to -1. SetPlanetNamestring has to be
 * called before the scale first reaches 100, because the pool key is only read at that moment.
 */
using UnityEngine;
using System.Collections;

public class PlanetCreate : MonoBehaviour {

    Transform _Trans;

    string _planetName;

    void Start () 
    {
        _Trans = GetComponent<Transform>();
        StartCoroutine(OnCreatePlanet());
    }
	public void SetPlanetNamestring(string name)
    {
        _planetName = name;
    }

    /// <summary>
    /// At 50 per second the growth takes about 2 seconds; at 500 per second the shrink back to -1
    /// takes about 0.2 seconds.
    /// </summary>
    IEnumerator OnCreatePlanet()
    {
        Vector3 temp_scale = new Vector3();
        float temp_val = 0;
        float temp_spd = 50;
        bool _IsCreate = false;
        bool _IsSmalling = false;

        while (true)
        {
            // _IsCreate limits the spawn to a single planet from this object. Switching to
            // shrinking right away means the value falls below 100 on the next frame.
            if(temp_val >= 100)
            {
                if(!_IsCreate)
                {
                    GameObject planet = ObjectPool.instance.PopFromPool(_planetName, null);
                    // This object's localPosition is used as the planet's world position.
                    planet.transform.position = _Trans.localPosition;
                    planet.transform.localScale = new Vector3(10, 10, 10);
                    planet.GetComponent<DecoPlanet>()._maincamera = InGameManager.instance._mainCamera;
                    planet.GetComponent<DecoPlanet>().SetTransform();
                    planet.SetActive(true);
                    _IsCreate = true;
                }
                _IsSmalling = true;
                temp_spd = 500f;
               
            }

            if(_IsSmalling)
            {
                temp_val -= Time.deltaTime * temp_spd;
            }
            else
            {
                temp_val += Time.deltaTime * temp_spd;
            }


            // The scale passes through zero into small negative values before this cutoff ends the
            // loop. The break stops the coroutine in the same frame that Destroy is requested.
            if (temp_val <= -1)
            {
                Destroy(gameObject);
                break;
            }

            temp_scale.x = temp_scale.y = temp_scale.z = temp_val;
            _Trans.localScale = temp_scale;

            yield return null;
        }
    }

}
