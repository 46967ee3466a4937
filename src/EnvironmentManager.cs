/*
 * Runs the background scenery. Start links the three planet name lists into pages and launches
 * three endless coroutines that spawn comets, spawn planets and fire decorative bullets. Comets
 * and planets are capped by counters that are incremented here, and EnvironmentComet decrements
 * the comet count when a comet leaves. Spawn pacing uses real-time waits, while the bullet timer
 * uses scaled time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnvironmentManager : MonoSingleton<EnvironmentManager>
{
    public int _CurrentCometCnt = 0;
    int _MaxCometCnt = 20;
    public List<string> cometSkinNameList;

    public int _CurrentPlanetCnt = 0;
    int _MaxPlanetCnt = 5;
    public List<GameObject> planetPrefabList;
    public GameObject _decoBullet1;
    public GameObject _decoBullet2;


    public List<string> _showingPlanetNamList = new List<string>();
    /// <summary>
    /// The page order is solar, food, hero, indexed by the integer value of
    /// PlanetStore._SelectPage.
    /// </summary>
    public List<List<string>> _planetNamePageList = new List<List<string>>();
    public List<string> _solarNameList = new List<string>();
    public List<string> _foodNameList = new List<string>();
    public List<string> _heroNameList = new List<string>();

    WaitForSeconds delay_10 = new WaitForSeconds(1f);
    WaitForSeconds delay_05 = new WaitForSeconds(0.5f);
    WaitForSeconds delay_20 = new WaitForSeconds(2.0f);
    WaitForSeconds delay_50 = new WaitForSeconds(5f);
    void Start()
    {
        _planetNamePageList.Add(_solarNameList);
        _planetNamePageList.Add(_foodNameList);
        _planetNamePageList.Add(_heroNameList);

        StartCoroutine(CreaterCometObject());
        StartCoroutine(CreaterPlanetObject());
        StartCoroutine(ShowDecoBullet());
    }

    /// <summary>
    /// Two decorative bullets fire after 8 seconds of scaled time spent outside a game. Any frame
    /// in a game resets the timer.
    /// </summary>
    IEnumerator ShowDecoBullet()
    {
        float _temp_time = 0;

        while(true)
        {
            if (!MonoSingleton<InGameManager>.instance._isGaming)
            {
                _temp_time += Time.deltaTime;

                if (_temp_time >= 8)
                {
                    GameObject tempBullet = MonoSingleton<ObjectPool>.instance.PopFromPool("Bullet_Deco");
                    tempBullet.GetComponent<Bullet_Deco>().StartShowDecoBullet();
                    GameObject tempBullet2 = MonoSingleton<ObjectPool>.instance.PopFromPool("Bullet_Deco");
                    tempBullet2.GetComponent<Bullet_Deco>().StartShowDecoBullet();

                    _temp_time = 0;
                }
            }
            else
            {
                _temp_time = 0;
            }

            yield return null;
        }
    }

    IEnumerator CreaterCometObject()
    {
        yield return delay_05;

        float temp_X = 0;
        float temp_Y = 0;
        float temp_Z = 0;
        
        while(true)
        {
            // At most one comet is added per wait of 0.5 to 1.5 real seconds, and only while fewer
            // than 20 exist.
            if (_CurrentCometCnt < _MaxCometCnt)
            {
                // Int Random.Range excludes the top, so every skin in the list can be picked.
                string temp_skinName = cometSkinNameList[Random.Range(0, cometSkinNameList.Count)];

                GameObject CometObj = MonoSingleton<ObjectPool>.instance.PopFromPool(temp_skinName);

                temp_X = Random.Range(-300f, 600f);
                temp_Y = Random.Range(-800f, -200f);
                temp_Z = Random.Range(800f, 1200f);

                Vector3 temp_Pos = new Vector3(temp_X, temp_Y, temp_Z);

                CometObj.transform.position = temp_Pos;
                // The int overload of Range gives a whole-number scale from 8 to 29.
                float temp_Scale = Random.Range(8, 30);
                CometObj.transform.localScale = new Vector3(temp_Scale, temp_Scale, temp_Scale);

                CometObj.SetActive(true);
                _CurrentCometCnt++;
            }

            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(Random.Range(0.5f, 1.5f)));  //비유한 시간으로 처리함
        }
    }

    IEnumerator CreaterPlanetObject()
    {
        yield return delay_10;

        float temp_X = 0;
        float temp_Y = 0;
        float temp_Z = 0;

        int temp_index = 0;

        int temp_selectPageindex = -1;
        int temp_preselectPageindex = -1;

        Vector3 temp_Pos = Vector3.zero;
        Vector3 temp_size = new Vector3(10, 10, 10);

        while(true)
        {
            if (_CurrentPlanetCnt < _MaxPlanetCnt)
            {
                // Waits frame by frame until the selected page has a show order and its next
                // planet is not already on screen. A blocked planet keeps the same index, so no
                // entry of the order is skipped.
                while(true)
                {
                    temp_selectPageindex = (int)MonoSingleton<PlanetStore>.instance._SelectPage;

                    // Switching pages restarts the show order from its first entry.
                    if (temp_preselectPageindex != -1 && temp_preselectPageindex != temp_selectPageindex)
                    {
                        temp_index = 0;
                    }

                    temp_preselectPageindex = temp_selectPageindex;

                    if (MonoSingleton<PlanetStore>.instance._skinPageList[temp_selectPageindex]._ShowOrder.Count == 0)
                    {
                        yield return null;
                        continue;
                    }

                    // ShowOrder holds indices into the page's name list. For example, ShowOrder
                    // [2, 0] on page 0 shows _solarNameList[2] and then _solarNameList[0]. The
                    // name also serves as the pool key.
                    if (_showingPlanetNamList.Contains(_planetNamePageList[temp_selectPageindex][MonoSingleton<PlanetStore>.instance._skinPageList[temp_selectPageindex]._ShowOrder[temp_index]]))
                    {
                        yield return null;
                        continue;
                    }

                    _showingPlanetNamList.Add(_planetNamePageList[temp_selectPageindex][MonoSingleton<PlanetStore>.instance._skinPageList[temp_selectPageindex]._ShowOrder[temp_index]]);
                    break;
                }
                GameObject PlanetObj = MonoSingleton<ObjectPool>.instance.PopFromPool(_planetNamePageList[temp_selectPageindex][MonoSingleton<PlanetStore>.instance._skinPageList[temp_selectPageindex]._ShowOrder[temp_index]]);
                temp_X = Random.Range(110f, 400f);
                temp_Y = Random.Range(-150f, 20f);
                temp_Z = Random.Range(1000f, 1400f);

                temp_Pos = new Vector3(temp_X, temp_Y, temp_Z);
                PlanetObj.transform.position = temp_Pos;
                PlanetObj.transform.localScale = temp_size;
                // The camera is handed to DecoPlanet before SetTransform is called.
                PlanetObj.GetComponent<DecoPlanet>()._maincamera = MonoSingleton<InGameManager>.instance._mainCamera;
                PlanetObj.GetComponent<DecoPlanet>().SetTransform();

                PlanetObj.SetActive(true);

                temp_index++;

                // Wraps the index so the show order repeats.
                if (temp_index >= MonoSingleton<PlanetStore>.instance._skinPageList[temp_selectPageindex]._ShowOrder.Count)
                {
                    temp_index = 0;
                }

                _CurrentPlanetCnt++;
            }


            // Planets are paced at 2 to 4 real seconds, slower than comets.
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(Random.Range(2f, 4f)));  //비유한 시간으로 처리함
        }
    }
}
