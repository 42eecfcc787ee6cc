/*
 * Loads the audio table from the Resources text asset "Data/AudioData", which must be a JSON array
 * of objects. Each element becomes an AudioData keyed by its ID. Every field is read as text, and
 * ID and Index are then parsed as integers, so a missing key or non-numeric text throws.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 音效数据
/// </summary>
public class AudioData
{
    public int ID;
    public int Index;
    public string Name;
    public string Path;
    public string Resource;
}

/// <summary>
/// 加载音效数据
/// </summary>
public class AudioDataLoad
{
    // 加载全部音效数据
    public static Dictionary<int, AudioData> LoadAll()
    {
        Dictionary<int, AudioData> audioDic = new Dictionary<int, AudioData>();

        string json = string.Empty;
        TextAsset textFile = Resources.Load("Data/AudioData") as TextAsset;
        // If the asset is missing or is not a TextAsset, textFile is null and reading its text
        // throws.
        json = textFile.text;

        JsonData audioDatas = JsonMapper.ToObject(json);

        // An empty array yields null rather than an empty dictionary, so callers must check for
        // null.
        if (audioDatas.Count <= 0)
        {
            return null;
        }
        JsonData audiData = null;
        for (int i = 0; i < audioDatas.Count; i++)
        {
            AudioData audio = new AudioData();
            audiData = audioDatas[i];
            audio.ID = int.Parse(audiData["ID"].ToString());
            audio.Index = int.Parse(audiData["Index"].ToString());
            audio.Name = audiData["Name"].ToString();
            audio.Path = audiData["Path"].ToString();
            audio.Resource = audiData["Resource"].ToString();
            // Dictionary.Add throws on a repeated ID, so every ID in the asset must be unique.
            audioDic.Add(audio.ID, audio);
        }
        return audioDic;
    }
}
