/*
 * A lazily created singleton that offers a coroutine which waits one frame and then runs a
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;

/// <summary>
/// 核心类
/// 主要用于管理游戏中的必要事务流程
/// 单例模式
/// </summary>
public class Core
{
    #region 单例
    private static Core _instance;
    public static Core Instance
    {
        get
        {
            if (_instance == null)
                _instance = new Core();
            return _instance;
        }
    }
    #endregion

    #region 回调类型
    /// <summary>
    /// Yields null once, so when run as a coroutine the callback fires on the next frame; a null
    /// callback is skipped.
    /// </summary>
    public IEnumerator Such(Action callback)
    {
        yield return null;
        if (callback != null)
            callback();

    }
    #endregion
}
