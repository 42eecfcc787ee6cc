using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理类。It sits on the UI root of the scene; page objects are made under it.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public Camera uiCamera;

    private Dictionary<Type, BaseUIPage> pageDic = new Dictionary<Type, BaseUIPage>();
    private List<BaseUIPage> shownPages = new List<BaseUIPage>();

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Update()
    {
        foreach (BaseUIPage page in shownPages.ToArray())
        {
            if (!page.isShown)
            {
                continue;
            }
            try
            {
                page.Update();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public void ShowPage<T>() where T : BaseUIPage, new()
    {
        T page = GetPage<T>();
        if (page == null)
        {
            page = new T();
            pageDic.Add(typeof(T), page);
        }
        if (page.mode == UIPageMode.NoHideBackGround)
        {
            foreach (BaseUIPage other in shownPages.ToArray())
            {
                if (other != page && other.type != UIPageType.BackGround)
                {
                    ClosePage(other);
                }
            }
        }
        if (!shownPages.Contains(page))
        {
            shownPages.Add(page);
        }
        page.Show(transform);
    }

    public T GetPage<T>() where T : BaseUIPage
    {
        BaseUIPage page;
        pageDic.TryGetValue(typeof(T), out page);
        return page as T;
    }

    public void ClosePage<T>() where T : BaseUIPage
    {
        T page = GetPage<T>();
        if (page != null)
        {
            ClosePage(page);
        }
    }

    public void ClosePage(BaseUIPage _page)
    {
        shownPages.Remove(_page);
        _page.Close();
    }
}
