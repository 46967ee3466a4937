/*
 * Builds one pool per prefab in EnvironmentManager's planetPrefabList, using the prefab's name as
 * the key and a count of 1, then initializes every pool under this object's transform. Both stages
 * wait 0.01 seconds between entries, so setup spreads over several frames. PushToPool and
 * PopFromPool find a pool by name and forward the call to it. Until a name has been added, calls
 * for it return false or null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoSingleton<ObjectPool>
{
    public List<PooledObject> objectpool = new List<PooledObject>();

    //딜레이용 캐시
    readonly WaitForSeconds delay_001 = new WaitForSeconds(0.01f);

    void Awake()
    {
        // Runs from Awake, so EnvironmentManager's instance and its prefab list must already exist
        // at that point.
        StartCoroutine("CreateObject");
    }

    IEnumerator CreateObject()
    {
        var temp_cnt = MonoSingleton<EnvironmentManager>.instance.planetPrefabList.Count;
        for (int i = 0; i < temp_cnt; i++)
        {
            PooledObject temp_pooledObj = new PooledObject();

            temp_pooledObj.poolItemName = MonoSingleton<EnvironmentManager>.instance.planetPrefabList[i].name;
            temp_pooledObj.prefab = MonoSingleton<EnvironmentManager>.instance.planetPrefabList[i];
            temp_pooledObj.poolCount = 1;

            objectpool.Add(temp_pooledObj);

            yield return delay_001;
        }

        var temp_poolcnt = objectpool.Count;

        for (int i = 0; i < temp_poolcnt; i++)
        {
            objectpool[i].Initialize(this.transform);
            yield return delay_001;
        }

    }

    public bool PushToPool(string itemName, GameObject item, Transform parent = null)
    {
        PooledObject poolItem = GetPoolItem(itemName);
        if (poolItem == null)
        {
            return false;
        }

        // With no parent given, returned items are placed under this pool object.
        poolItem.PushToPool(item, parent == null ? transform : parent);

        return true;
    }

    public GameObject PopFromPool(string itemName, Transform parent = null)
    {
        PooledObject poolItem = GetPoolItem(itemName);
        if (poolItem == null)
        {
            return null;
        }

        return poolItem.PopFromPool(parent);
    }

    PooledObject GetPoolItem(string itemName)
    {
        var poolCount = objectpool.Count;

        for (int i = 0; i < poolCount; i++)
        {
            // Exact ordinal match; if two prefabs share a name, the first pool wins.
            if (objectpool[i].poolItemName.Equals(itemName))
            { 
                return objectpool[i];
            }
        }

        return null;
    }

}
