using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One pool of ObjectPool: inactive copies of one prefab. Every copy is named exactly
/// poolItemName, because pooled objects push themselves back by gameObject.name.
/// </summary>
[System.Serializable]
public class PooledObject
{
    public string poolItemName = string.Empty;
    public GameObject prefab = null;
    public int poolCount = 0;

    [SerializeField]
    private List<GameObject> poolList = new List<GameObject>();

    public void Initialize(Transform parent)
    {
        for (int i = 0; i < poolCount; i++)
        {
            poolList.Add(CreateItem(parent));
        }
    }

    public void PushToPool(GameObject item, Transform parent)
    {
        item.SetActive(false);
        item.transform.parent = parent;
        poolList.Add(item);
    }

    /// <summary>
    /// An empty pool makes a new copy instead of failing. The item is activated before it is
    /// returned; it stays where it was in the hierarchy unless a parent is given.
    /// </summary>
    public GameObject PopFromPool(Transform parent)
    {
        if (poolList.Count == 0)
        {
            poolList.Add(CreateItem(parent));
        }

        int temp_last = poolList.Count - 1;
        GameObject temp_item = poolList[temp_last];
        poolList.RemoveAt(temp_last);

        if (parent != null)
        {
            temp_item.transform.parent = parent;
        }

        temp_item.SetActive(true);

        return temp_item;
    }

    private GameObject CreateItem(Transform parent)
    {
        GameObject temp_item = Object.Instantiate(prefab);
        temp_item.name = poolItemName;
        temp_item.SetActive(false);
        temp_item.transform.parent = parent;

        return temp_item;
    }
}
