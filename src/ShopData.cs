/*
 * Loads the shop table from the Resources text asset "Data/ShopData", which must be a JSON array.
 * Each element becomes a ShopData keyed by ID. The Resources field is filled from the JSON key
 * "IconResources", and Price is parsed as a float.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 商店数据
/// </summary>
public class ShopData
{
    public int ID;
    public int Index;
    public string Resources;
    public int MoneyNum;
    public float Price;
    public string ButtonText;
}

/// <summary>
/// 加载商店数据
/// </summary>
public class ShopDataLoad
{
    // 加载全部商店数据
    public static Dictionary<int, ShopData> LoadAll()
    {
        Dictionary<int, ShopData> ShopDic = new Dictionary<int, ShopData>();

        string json = string.Empty;
        TextAsset textFile = Resources.Load("Data/ShopData") as TextAsset;
        json = textFile.text;

        JsonData shopDatas = JsonMapper.ToObject(json);

        // An empty array returns null rather than an empty dictionary, so callers must check for
        // null.
        if (shopDatas.Count <= 0)
        {
            return null;
        }
        JsonData shopData = null;
        for (int i = 0; i < shopDatas.Count; i++)
        {
            ShopData shop = new ShopData();
            shopData = shopDatas[i];
            shop.ID = int.Parse(shopData["ID"].ToString());
            shop.Index = int.Parse(shopData["Index"].ToString());
            // The JSON key here is "IconResources", not "Resources"; a missing key makes the read
            // fail.
            shop.Resources = shopData["IconResources"].ToString();
            shop.MoneyNum = int.Parse(shopData["MoneyNum"].ToString());
            shop.Price = float.Parse(shopData["Price"].ToString());
            shop.ButtonText = shopData["ButtonText"].ToString();
            // A repeated ID makes Add throw, so IDs in the asset must be unique.
            ShopDic.Add(shop.ID, shop);
        }
        return ShopDic;
    }
}
