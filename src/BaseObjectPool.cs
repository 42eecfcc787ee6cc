using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池基类
/// </summary>
public class BaseObjectPool : BaseObject
{
    /// <summary>
    /// 初始化数量
    /// </summary>
    private int initCount;

    /// <summary>
    /// 重新分配数量
    /// </summary>
    private int reallocCount;

    /// <summary>
    /// 最大数量
    /// </summary>
    private int maxCount;

    /// <summary>
    /// 池源对象预制
    /// </summary>
    private GameObject poolPrefab;

    /// <summary>
    /// 对象池
    /// </summary>
    private List<GameObject> pool;

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="_prefab">池预制</param>
    public BaseObjectPool(GameObject _prefab)
    {
        ObjType = ObjectEnum.Data;

        poolPrefab = _prefab;
        initCount = 10;
        reallocCount = 5;
        maxCount = 30;

        pool = new List<GameObject>();

        // With the defaults, 10 inactive instances are created at once, then 5 more each time the
        // pool runs dry.
        CreatePoolObject(initCount);
    }

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="_prefab">池预制</param>
    /// <param name="_initCount">初始化数量</param>
    /// <param name="_reallocCount">重新分配数量</param>
    /// <param name="_maxCount">最大数量</param>
    public BaseObjectPool(GameObject _prefab, int _initCount, int _reallocCount, int _maxCount)
    {
        ObjType = ObjectEnum.Data;

        poolPrefab = _prefab;
        initCount = _initCount;
        reallocCount = _reallocCount;
        maxCount = _maxCount;

        pool = new List<GameObject>();

        CreatePoolObject(initCount);
    }

    /// <summary>
    /// 创建对象
    /// </summary>
    /// <returns></returns>
    public GameObject CreateObject()
    {
        GameObject go = null;

        // 不足的情况下重新分配
        if (pool.Count <= 0)
        {
            // With a reallocCount of zero or less, an empty pool stays empty and pool[0] throws.
            CreatePoolObject(reallocCount);
        }

        // 创建对象
        go = pool[0];
        // Taken objects leave the list, so the list only ever holds free, inactive objects.
        pool.Remove(go);
        go.SetActive(true);

        return go;
    }

    /// <summary>
    /// 销毁对象（直接放回对象池里不销毁对象）
    /// </summary>
    /// <param name="_go"></param>
    public void DestroyObject(GameObject _go)
    {
        if (_go == null)
            return;

        // Unparented first so the returned object no longer moves with, or is destroyed along
        // with, its former parent.
        _go.transform.SetParent(null);
        pool.Add(_go);
        _go.SetActive(false);
    }

    /// <summary>
    /// 清空对象池
    /// </summary>
    public void ClearPool()
    {
        for (int i = 0; i < pool.Count; i ++)
        {
            // Only objects currently in the pool are destroyed; ones handed out and not returned
            // stay alive.
            GameObject.Destroy(pool[i]);
        }

        pool.Clear();
    }

    /// <summary>
    /// 在池中创建对象
    /// </summary>
    /// <param name="_count">数量</param>
    /// <returns></returns>
    private void CreatePoolObject(int _count)
    {
        GameObject go = null;

        for (int i = 0; i < _count; i++)
        {
            go = GameObject.Instantiate(poolPrefab);
            go.SetActive(false);

            pool.Add(go);
        }
    }
}
