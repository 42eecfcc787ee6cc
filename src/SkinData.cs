/*
 * Loads the skin table from the Resources text asset "Data/SkinData", which must be a JSON array.
 * Each element becomes a SkinData keyed by ID, with ID, Index and MoneyNum parsed as integers from
 * their text.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 皮肤数据
/// </summary>
public class SkinData
{
    public int ID;
    public int Index;
    public string Resources;
    public int MoneyNum;
}

/// <summary>
/// 加载皮肤数据
/// </summary>
public class SkinDataLoad
{
    // 加载全部皮肤数据
    public static Dictionary<int, SkinData> LoadAll()
    {
        Dictionary<int, SkinData> SkinDic = new Dictionary<int, SkinData>();

        string json = string.Empty;
        TextAsset textFile = Resources.Load("Data/SkinData") as TextAsset;
        json = textFile.text;

        JsonData skinDatas = JsonMapper.ToObject(json);

        // An empty array returns null rather than an empty dictionary.
        if (skinDatas.Count <= 0)
        {
            return null;
        }
        JsonData skinData = null;
        for (int i = 0; i < skinDatas.Count; i++)
        {
            SkinData skin = new SkinData();
            skinData = skinDatas[i];
            skin.ID = int.Parse(skinData["ID"].ToString());
            skin.Index = int.Parse(skinData["Index"].ToString());
            skin.Resources = skinData["Resources"].ToString();
            skin.MoneyNum = int.Parse(skinData["MoneyNum"].ToString());
            // A repeated ID makes Add throw, so every skin ID must be unique.
            SkinDic.Add(skin.ID, skin);
        }
        return SkinDic;
    }
}
