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

    /// <summary>
    /// Every page made so far is updated, closed ones too: a page's Update finishes what its close
    /// button began (Panel_Teach and Panel_CharacterCommentary clear their flags there).
    /// </summary>
    void Update()
    {
        foreach (BaseUIPage page in new List<BaseUIPage>(pageDic.Values))
        {
            page.Update();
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
            foreach (BaseUIPage other in new List<BaseUIPage>(pageDic.Values))
            {
                if (other != page && other.isShown && other.type != UIPageType.BackGround)
                {
                    ClosePage(other);
                }
            }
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
        _page.Close();
    }
}
