/*
 * Static lookup tables of audio, skin and shop rows, filled by LoadData from their loaders.
 * LoadData must run before SoundManager.LoadClip, which reads audioDataDic. Lookups by ID use the
 * dictionary key, while lookups by Index scan every entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameStaticDataManager : MonoBehaviour
{

    //将excel转换为dic格式
    public static Dictionary<int, AudioData> audioDataDic;
    public static Dictionary<int, SkinData> skinDataDic;

    public static Dictionary<int, TaskData> taskDataDic;

    public static Dictionary<int, ShopData> shopDataDic;

    public static void LoadData()
    {

        audioDataDic = AudioDataLoad.LoadAll();
        skinDataDic = SkinDataLoad.LoadAll();

        shopDataDic = ShopDataLoad.LoadAll();
    }

    /// <summary>
    /// Returns null when the tables are not loaded or the ID is absent, so callers must check the
    /// result.
    /// </summary>
    public static ShopData GetShopDataBaseID(int _id)
    {
        if (shopDataDic == null || !shopDataDic.ContainsKey(_id)) return null;

        return shopDataDic[_id];
    }

    /// <summary>
    /// Linear scan that returns the first row whose Index matches, in dictionary enumeration order,
    /// or null; the skin and audio versions below work the same way.
    /// </summary>
    public static ShopData GetShopDataBaseIndex(int _index)
    {
        if (shopDataDic == null) return null;

        ShopData data = null;

        foreach (int key in shopDataDic.Keys)
        {
            data = shopDataDic[key];

            if (data.Index == _index) return data;
        }

        return null;
    }


    public static SkinData GetSkinDataBaseID(int _id)
    {
        if (skinDataDic == null || !skinDataDic.ContainsKey(_id)) return null;

        return skinDataDic[_id];
    }

    public static SkinData GetSkinDataBaseIndex(int _index)
    {
        if (skinDataDic == null) return null;

        SkinData data = null;

        foreach (int key in skinDataDic.Keys)
        {
            data = skinDataDic[key];

            if (data.Index == _index) return data;
        }

        return null;
    }

    public static AudioData GetAudioDataBaseID(int _id)
    {
        if (audioDataDic == null || !audioDataDic.ContainsKey(_id)) return null;

        return audioDataDic[_id];
    }

    public static AudioData GetAudioDataBaseIndex(int _index)
    {
        if (audioDataDic == null) return null;

        AudioData data = null;

        foreach (int key in audioDataDic.Keys)
        {
            data = audioDataDic[key];

            if (data.Index == _index) return data;
        }

        return null;
    }

}
