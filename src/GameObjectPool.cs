/*
 * Pools inactive GameObjects in a static dictionary of lists keyed by name. Get and Get2 take from
 * the list keyed by prefabName plus "(Clone)", or instantiate the prefab from Resources under obj
 * when that list is absent or empty. Return and ReturnE deactivate an object and file it under
 * "Prefabs/" or "Prefabs/Effects/" plus its name. Keys therefore match only when the object keeps
 * its Unity clone name and prefabName carries the same prefix.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool
{
    private static GameObjectPool instance;
    public static GameObjectPool Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObjectPool();
                // The pool is static, so it is cleared here only when the first instance is
                // created; Get, Get2 and the Return methods are static and work without Instance.
                pool.Clear();
            }
            return instance;
        }
    }
    public void Reset()
    {
        pool.Clear();
    }

    private static Dictionary<string, ArrayList> pool = new Dictionary<string, ArrayList>();

    public static GameObject Get(string prefabName, GameObject obj)
    {
        // For example, "Prefabs/Ball" becomes "Prefabs/Ball(Clone)", which is the key Return uses
        // for an object named "Ball(Clone)".
        string poolName = prefabName + "(Clone)";
        if (pool.ContainsKey(poolName) && pool[poolName].Count > 0)
        {
            ArrayList arrayList = pool[poolName];
            // Takes the earliest returned object; Remove shifts the remaining entries down.
            GameObject g = arrayList[0] as GameObject;
            arrayList.Remove(g);
            //初始化
            g.transform.localPosition = new Vector3(0, 0, 0);
            // A reused object keeps its old parent; only its local position is reset, and obj is
            // used only for new instances.
            g.SetActive(true);
            return g;
        }
        else
        {

            // The "(Clone)" suffix comes from Instantiate, which is what lets Return rebuild the
            // pool key from the name.
            GameObject go = Object.Instantiate(Resources.Load(prefabName), obj.transform) as GameObject;
            return go;
        }
    }
    public static GameObject Get2(string prefabName, GameObject obj, Vector3 position, Quaternion rotation)
    {
        string poolName = prefabName + "(Clone)";
        if (pool.ContainsKey(poolName) && pool[poolName].Count > 0)
        {
            ArrayList arrayList = pool[poolName];
            GameObject g = arrayList[0] as GameObject;
            arrayList.Remove(g);
            //初始化
            g.SetActive(true);
            // Unlike Get, this sets world position and rotation on a reused object.
            g.transform.position = position;
            g.transform.rotation = rotation;
            return g;
        }
        else
        {
            GameObject go = Object.Instantiate(Resources.Load(prefabName), position, rotation, obj.transform) as GameObject;

            return go;
        }
    }
    public static GameObject Return(GameObject o)
    {
        string poolName = "Prefabs/" + o.name;
        if (pool.ContainsKey(poolName))
        {
            ArrayList arrayList = pool[poolName];
            // Every object passed to Return must carry a Ball component, otherwise GetComponent
            // gives null and the next line throws.
            Ball ball = o.GetComponent<Ball>();
            ball.isAddFore = false;
            arrayList.Add(o);
        }
        else
        {
            // The first object returned creates the list; its Ball is reset the same way.
            o.GetComponent<Ball>().isAddFore = false;
            pool[poolName] = new ArrayList() { o };
        }
        // Deactivated in both branches after filing, so pooled objects are always inactive.
        o.SetActive(false);
        return o;
    }
    /// <summary>
    /// Unlike Return, this resets no component and needs none; it only files and deactivates the
    /// object.
    /// </summary>
    public static GameObject ReturnE(GameObject o)
    {
        string poolName = "Prefabs/Effects/" + o.name;
        if (pool.ContainsKey(poolName))
        {
            ArrayList arrayList = pool[poolName];
            arrayList.Add(o);
        }
        else
        {
            pool[poolName] = new ArrayList() { o };
        }
        o.SetActive(false);
        return o;
    }
}
