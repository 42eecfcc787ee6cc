/*
 * Lazily created singleton that caches sprites loaded from Resources folders. pathDic maps each
 * atlas key to a folder path, and LoadSprite fills spriteDic with one name-to-sprite dictionary
 * per key. Both lookup methods first call DetectionNull, which reloads everything when spriteDic
 * lacks an entry for some path, for example after ClearSpriteDic. The isLoaded flag keeps
 * LoadSprite from loading twice until ClearSpriteDic resets it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DynamicUISpriteManager
    /// <summary>
    /// 动态UI图集资源管理类
    /// </summary>
{
    /// <summary>
    /// These constants are the _type values callers pass, and the keys of both pathDic and
    /// spriteDic.
    /// </summary>
    public const string SkinGold = "SkinGold";
    public const string Skin = "Skin";
    #region Field
    /// <summary>
    /// 单例
    /// </summary>
    protected static DynamicUISpriteManager _instance;
    /// <summary>
    /// 是否加载了数据
    /// </summary>
    private bool isLoaded;
    /// <summary>
    /// 动态UI图集资源字典 Key：图集文件夹名字---Value：每个文件夹中的每个图  string---名字   Sprite---图
    /// </summary>
    private Dictionary<string, Dictionary<string, Sprite>> spriteDic = new Dictionary<string, Dictionary<string, Sprite>>();
    /// <summary>
    /// 图集资源的本地路径
    /// </summary>
    private Dictionary<string, string> pathDic = new Dictionary<string, string>();
    #endregion
    #region Function
    /// <summary>
    /// 构造函数
    /// </summary>
    private DynamicUISpriteManager()
    {
        // The constructor is private and runs only from Instance, so the paths are registered
        // exactly once.
        InitPathInfo();
    }
    /// <summary>
    /// 初始化资源路径
    /// </summary>
    private void InitPathInfo()
    {
        //以后需要的时候 就在pathDic中加入图集文件夹路径和对应名字的key就可以了
        pathDic.Add(Skin, "Sprites/Skin/GameSkin");
        pathDic.Add(SkinGold, "Sprites/Shop/Common_GameUIv1.1_Shop");
    }
    /// <summary>
    /// 清空自己管理的图片对象
    /// 当切换场景时肯定要清空
    /// </summary>
    public void ClearSpriteDic()
    {
        // Resetting the flag lets the next LoadSprite call, or the next lookup through
        // DetectionNull, load again.
        isLoaded = false;
        spriteDic.Clear();
    }
    /// <summary>
    /// 加载文件夹中的每一个图片
    /// </summary>
    public void LoadSprite()
    {
        // After the first load this returns at once until ClearSpriteDic clears the flag.
        if (isLoaded)
            return;

        isLoaded = true;

        Sprite[] sAry = null;
        Sprite s = null;

        foreach (string key in pathDic.Keys)
        {
            //如果已经存在对应的key就不用加载了
            if (spriteDic.ContainsKey(key))
                continue;

            Dictionary<string, Sprite> dic = new Dictionary<string, Sprite>();
            //把一个文件夹中的所有图片都加载出来 
            sAry = Resources.LoadAll<Sprite>(pathDic[key]);//根据路径加载文件中的图片
            // Resources.LoadAll returns an empty array for a folder with no sprites, so that key
            // still gets an empty dictionary.
            for (int i = 0; i < sAry.Length; i++)
            {
                s = sAry[i];
                // When two sprites share a name, the first one loaded is kept and the later ones
                // are only logged.
                if (!dic.ContainsKey(s.name))
                {
                    dic.Add(s.name, s);
                }
                else//找出图片名字一样的图片
                {
                    Debug.Log("dySpriteDic中已经存在：" + s.name + "这个Key了");
                }
            }
            spriteDic.Add(key, dic);
        }
    }

    /// <summary>
    /// 查看字典是否被清空了
    /// 如果被清空了 就重新加载一次
    /// </summary>
    private void DetectionNull()
    {
        // Equal counts mean every path has its dictionary. For example, after ClearSpriteDic
        // spriteDic has 0 of 2 entries, so it is cleared and reloaded.
        if (spriteDic.Count == pathDic.Count)
            return;

        spriteDic.Clear();
        LoadSprite();
    }
    /// <summary>
    /// 根据名字和图集类型 返回对应名字的图片
    /// </summary>
    /// <param name="_type">图集类型</param>
    /// <param name="_name">图集名称</param>
    public Sprite BaseNameAndTypeGetSprite(string _type, string _name)
    {
        DetectionNull();

        // An unknown atlas type or sprite name gives null rather than an exception.
        if (!spriteDic.ContainsKey(_type))
            return null;
        if (!spriteDic[_type].ContainsKey(_name))
            return null;

        return spriteDic[_type][_name];
    }
    /// <summary>
    /// 返回对应类型的图集字典
    /// </summary>
    /// <param name="_type">图集类型</param>
    /// <returns>图集字典</returns>
    public Dictionary<string, Sprite> BaseTypeGetSpriteDic(string _type)
    {
        DetectionNull();

        if (!spriteDic.ContainsKey(_type))
            return null;

        // Returns the cached dictionary itself, so any change the caller makes alters the cache.
        return spriteDic[_type];
    }
    #endregion
    #region Extended Attribute
    /// <summary>
    /// 单例属性
    /// </summary>
    public static DynamicUISpriteManager Instance
    {
        get
        {
            // Created on first access; the constructor only registers paths, so sprites load on
            // the first LoadSprite call or lookup.
            if (_instance == null)
                _instance = new DynamicUISpriteManager();
            return _instance;
        }
    }
    #endregion
}
