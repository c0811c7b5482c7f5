/*
 * Reuses hidden objects by name instead of creating new ones. InitAllPool must run first, because
 * pools has no dictionary until then. GetObject takes a pooled object or instantiates the resource
 * of that name. HideObjet deactivates the object and files it under its name, and AI cars are also
 * added to or removed from carAIactive.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池管理
/// </summary>
public class PoolManager : Single<PoolManager>
{
    private Dictionary<string, List<GameObject>> pools;
    //路上活动的AI车辆
    public List<GameObject> carAIactive;

    /// <summary>
    /// 新场景用空的对象池
    /// </summary>
    public void InitAllPool()
    {
        pools = new Dictionary<string, List<GameObject>>();
    }

    /// <summary>
    /// 从对象池取出对象，池里没有就实例化
    /// </summary>
    public GameObject GetObject(string name, bool isAI)
    {
        GameObject go;
        List<GameObject> pool;
        if (pools.TryGetValue(name, out pool) && pool.Count > 0)
        {
            // Takes the oldest returned object first.
            go = pool[0];
            pool.RemoveAt(0);
        }
        else
        {
            go = Object.Instantiate(ResManager.Instance.LoadPrefab(name) as GameObject);
            // Naming the copy after the resource path makes HideObjet file it back under the same
            // key.
            go.name = name;
        }
        go.SetActive(true);
        if (isAI)
            carAIactive.Add(go);
        return go;
    }

    /// <summary>
    /// 隐藏对象，放回对象池
    /// </summary>
    public void HideObjet(GameObject go, bool isAI)
    {
        go.SetActive(false);
        // The first object returned under a name creates its list.
        if (!pools.ContainsKey(go.name))
            pools[go.name] = new List<GameObject>();
        pools[go.name].Add(go);
        if (isAI)
            carAIactive.Remove(go);
    }
}
