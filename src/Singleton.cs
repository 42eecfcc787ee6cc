/*
 * Lazily creates a GameObject named after T with a T component the first time Instance is read,
 * and returns that component afterwards. DontDestroyOnLoad keeps it across scene loads.
 */
using UnityEngine;

/// <summary>
/// 单例基类
/// </summary>
/// <typeparam name="T">单例类型</typeparam>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    // 实例对象
    protected static T instance;

    /// <summary>
    /// 实例
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject();
                instance = go.AddComponent<T>();
                go.name = typeof(T).Name;
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }
}
