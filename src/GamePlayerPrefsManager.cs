/*
 * Keeps all saved player data in one static LitJson object, which is serialized whole into
 * PlayerPrefs under the key "SaveData". Init must run first: it builds the defaults, and
 * GetJsonData then overlays any saved keys and writes the merged result back. Each setter changes
 * the in-memory object and at once rewrites the whole JSON string. Getters give 0, an empty string
 * or null for keys never stored. Task progress is a JSON string nested inside the main object and
 * is parsed and re-serialized on each access.
 */
using System.Linq;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 玩家数据存储类 封装了PlayerPrefs 以Json格式进行数据存储 实现了数据取值
/// </summary>
public class GamePlayerPrefsManager : Singleton<GamePlayerPrefsManager>
{
    /// <summary>
    /// The single PlayerPrefs key under which the entire JSON document is stored.
    /// </summary>
    public const string SaveDataKey = "SaveData"; //存储的数据集建
    public const string FirstLogin = "FirstLogin"; //第一次登录
    public const string FirstReplace = "FirstReplace"; //第一次替补
    public const string FirstPlay = "FirstPlay"; //第一次登录
    public const string FirstStar = "FirstStar"; //第一次摧毁
    public const string PlayerScore = "PlayerScore"; //当前战力
    public const string PlayerMaxScore = "PlayerMaxScore"; //历史战力
    public const string PlayerBallNum = "PlayerBallNum"; //小球数量
    public const string PlayerGoldNum = "PlayerGoldNum"; //金币数量
    public const string PlayerLineNum = "PlayerLineNum"; //当前行数
    public const string NumBoss = "NumBoss"; //当前行数
    public const string PlayerBallPostationX = "PlayerBallPostationX"; //球的位置
    public const string FirstBossBlock = "FirstBossBlock"; //第一次boss出现
    public const string FirstBoomBlock = "FirstBoomBlock"; //第一次炸弹方块
    public const string FirstPrism = "FirstPrism"; //第一次出现棱镜
    public const string FirstBlackHole = "FirstBlackHole"; //第一次黑洞
    public const string Level = "Level"; //等级
    public const string Exp = "Exp"; //经验
    /// <summary>
    /// Unlike the other keys, this is a static string field rather than a constant, so it can be
    /// reassigned.
    /// </summary>
    public static string PlayerReiveCount = "PlayerReiveCount";    //复活次数

    public const string PlayerColorList = "PlayerColorList"; //当前行颜色

    public const string HaveGame = "HaveGame"; //选择游戏
    public const string RemoveLine = "RemoveLine"; //删除两行 每行删除接过小球重新下落

    public const string PlayerSkin = "PlayerSkin"; //小球皮肤
    public const string PlayerSkins = "PlayerSkins"; //小球皮肤
    public const string Subscribe = "Subscribe"; //订阅
    public const string SubscribeDate = "SubscribeDate"; //订阅
    public const string TasksData = "TasksData"; //任务完成数据

    public const string playerInfoTheFirst = "playerInfoTheFirst"; //小球队列
    public const string playerInfoTheSecond = "PlayerInfoBottom"; //底部队列
    public const string NullInfo = "NullInfo"; //队列是否保存
    public const string isTeaching = "isTeaching"; //是否有教学

    public const string SoundOpen = "SoundOpen"; //是否开启音效
    public const string MusicOpen = "MusicOpen"; //是否开启音乐
    public const string ShockOpen = "ShockOpen"; //是否开启震动

    public const string NotAds = "NotAds"; //不弹广告购买
    /// <summary>
    /// Null until Init runs; every other member reads or writes it, so calling them earlier throws.
    /// </summary>
    private static JsonData jsonData;

    public GamePlayerPrefsManager()
    {
    }

    public void Init()
    {
        // A default survives only when the saved data lacks that key. For example, a save holding
        // PlayerBallNum 5 overrides the default 1, while Level keeps its default 1 if it was never
        // saved.
        jsonData = new JsonData();
        jsonData[FirstLogin] = 1;
        jsonData[FirstPlay] = 1;
        jsonData[PlayerSkin] = 0;
        jsonData[NullInfo] = 1;
        jsonData[isTeaching] = 1;

        jsonData[PlayerScore] = 0;
        jsonData[PlayerMaxScore] = 0;
        jsonData[PlayerBallNum] = 1;
        jsonData[PlayerGoldNum] = 0;
        jsonData[PlayerLineNum] = 1;
        jsonData[PlayerBallPostationX] = 0;

        jsonData[Level] = 1;
        jsonData[Exp] = 1;

        jsonData[SoundOpen] = 1;
        jsonData[MusicOpen] = 1;
        jsonData[ShockOpen] = 1;

        GetJsonData();
    }

    private void GetJsonData()
    {
        if (!PlayerPrefs.HasKey(SaveDataKey))
        {
            // On the first run the defaults become the saved document.
            SaveData();
            return;
        }

        var str = PlayerPrefs.GetString(SaveDataKey);
        var jsonDataTemp = JsonMapper.ToObject(str);
        Debug.Log(str);
        // Saved keys missing from the defaults are kept as well, so the result is the union of
        // both sets of keys, with saved values winning.
        foreach (var key in jsonDataTemp.Keys)
        {
            jsonData[key] = jsonDataTemp[key];
        }

        // Writes back so that defaults for keys absent from the old save are persisted too.
        SaveData();
    }

    private void SaveData()
    {
        string str = string.Empty;
        // The whole document is serialized on every save, so the cost of a save grows with the
        // amount of stored data.
        str = jsonData.ToJson();
        PlayerPrefs.SetString(SaveDataKey, str);
    }
    /// <summary>
    /// Looks only at top-level keys; values inside TasksData or the arrays are not checked.
    /// </summary>
    private bool Detection(string _key)
    {
        if (jsonData.Keys.Contains(_key))
            return true;
        return false;
    }

    /*------------------------存储队列，数组格式---------------*/
    //保存数据
    public void PlayerInfoValueData(List<int> list, string PlayerInfoValue)
    {
        // The stored array is replaced completely, never appended to; an empty list is saved as [].
        jsonData[PlayerInfoValue] = new JsonData();
        jsonData[PlayerInfoValue].SetJsonType(JsonType.Array);
        for (int i = 0; i < list.Count; i++)
        {
            jsonData[PlayerInfoValue].Add(list[i]);
        }

        SaveData();
    }

    public void PlayerInfoValueData1(List<CardType> list, string PlayerInfoValue1)
    {
        // Each call replaces the stored value for this key with a new list built from the
        // argument.
        jsonData[PlayerInfoValue1] = new JsonData();
        for (int i = 0; i < list.Count; i++)
        {
            jsonData[PlayerInfoValue1].Add(list[i]);
        }

        SaveData();
    }

    public void SaveSkinData(List<int> _indexs)
    {
        // GetSkinsData reads this list back, parsing each element as an int.
        jsonData[PlayerSkins] = new JsonData();
        for (int i = 0; i < _indexs.Count; i++)
        {
            jsonData[PlayerSkins].Add(_indexs[i]);
        }

        SaveData();
    }

    public void SaveGameInfo(List<LineManager> _LineManager)
    {
        // Arrays, so that a board that a revive cleared, and a row emptied in play, are written as []
        // and every row keeps its place.
        jsonData[PlayerColorList] = new JsonData();
        jsonData[PlayerColorList].SetJsonType(JsonType.Array);
        for (int i = 0; i < _LineManager.Count; i++)
        {
            // Each row becomes an array of cells. ContinueSum, ContinueX, ContinueTypeBlock,
            // ContinueTypeLine, ContinueTextNow and ContinueThisY must each be at least as long as
            // ContinueColor, or indexing throws.
            jsonData[PlayerColorList].Add(new JsonData());
            jsonData[PlayerColorList][i].SetJsonType(JsonType.Array);

            for (int j = 0; j < _LineManager[i].ContinueColor.Count; j++)
            {
                jsonData[PlayerColorList][i].Add(new JsonData());

                // Each cell is a seven-value array in the order color, sum, x, block type, line
                // type, text, y; for example, a row with two cells saves as
                // [[c,s,x,b,l,t,y],[c,s,x,b,l,t,y]].
                jsonData[PlayerColorList][i][j].Add(_LineManager[i].ContinueColor[j]);
                jsonData[PlayerColorList][i][j].Add(_LineManager[i].ContinueSum[j]);
                jsonData[PlayerColorList][i][j].Add(_LineManager[i].ContinueX[j]);
                jsonData[PlayerColorList][i][j].Add(_LineManager[i].ContinueTypeBlock[j]);
                jsonData[PlayerColorList][i][j].Add(_LineManager[i].ContinueTypeLine[j]);
                jsonData[PlayerColorList][i][j].Add(_LineManager[i].ContinueTextNow[j]);
                jsonData[PlayerColorList][i][j].Add(_LineManager[i].ContinueThisY[j]);
            }
        }

        SaveData();
    }

    public void SaveTasksData(string _index, int _ncount)
    {
        if (!Detection(TasksData))
            jsonData[TasksData] = string.Empty;
        // The task map is a JSON object stored as a string inside the main document, so it is
        // parsed here and serialized again below.
        var tempJsonData = JsonMapper.ToObject(jsonData[TasksData].ToString());

        // Both branches assign the same value, so the count for _index is always overwritten;
        // saving ("3", 5) and then ("3", 7) leaves 7.
        if (!tempJsonData.Keys.Contains(_index))
        {
            tempJsonData[_index] = _ncount;
        }
        else
        {
            tempJsonData[_index] = _ncount;
        }

        jsonData[TasksData] = tempJsonData.ToJson();

        SaveData();
    }

    /// <summary>
    /// Rebuilds the nested lists written by SaveGameInfo: rows, then cells, then the seven integers
    /// of each cell in saved order.
    /// </summary>
    public List<List<List<int>>> GetGameInfo()
    {
        List<List<List<int>>>
            LineManager_1 = new List<List<List<int>>>(); //用遍历出来的值进行初始化 ,直接这样赋值是会有异常的

        for (int i = 0; i < jsonData[PlayerColorList].Count; i++)
        {
            LineManager_1.Add(new List<List<int>>());

            for (int j = 0; j < jsonData[PlayerColorList][i].Count; j++)
            {
                LineManager_1[i].Add(new List<int>());
                for (int k = 0; k < jsonData[PlayerColorList][i][j].Count; k++)
                {
                    // Each value is converted to text and parsed back to an int, which works for
                    // the ints SaveGameInfo stored.
                    LineManager_1[i][j].Add(int.Parse(jsonData[PlayerColorList][i][j][k].ToString()));
                }
            }
        }

        return LineManager_1;
    }

    public List<int> GetSkinsData()
    {
        List<int> _indexs = new List<int>(); //用遍历出来的值进行初始化 ,直接这样赋值是会有异常的
        for (int i = 0; i < jsonData[PlayerSkins].Count; i++)
        {
            _indexs.Add(int.Parse(jsonData[PlayerSkins][i].ToString()));
        }

        return _indexs;
    }

    //数据存储
    public void SaveData(string _key, int _value)
    {
        // Replaces any earlier value under _key, whatever its type.
        jsonData[_key] = _value;
        SaveData();
    }

    public void SaveData(string _key, float _value)
    {
        // Cast to double because LitJson's JsonData takes a double, not a float; GetFloatData
        // parses the stored text back.
        jsonData[_key] = (double) _value;
        SaveData();
    }

    public void SaveData(string _key, string _value)
    {
        jsonData[_key] = _value;
        SaveData();
    }

    //获取int类型数据
    public int GetIntData(string _key)
    {
        if (!Detection(_key))
            return 0;
        // The value's text is parsed, so anything stored under this key must be integral text; for
        // example, 1.5 saved through the float overload makes int.Parse throw.
        return int.Parse(jsonData[_key].ToString());
    }

    //获取float类型数据
    public float GetFloatData(string _key)
    {
        if (!Detection(_key))
            return 0;
        return float.Parse(jsonData[_key].ToString());
    }

    //获取string类型数据
    public string GetStringData(string _key)
    {
        if (!Detection(_key))
            return string.Empty;
        return jsonData[_key].ToString();
    }

    //获取Json类型数据
    public JsonData GetData(string _key)
    {
        // Returns the live node, so changes the caller makes alter the in-memory document, and
        // they reach PlayerPrefs on the next save.
        if (!Detection(_key))
            return null;
        return jsonData[_key];
    }
    //删除对应存储key的数据

    public void DelectData(string _key)
    {
        if (!Detection(_key))
            return;

        // Rebuilds the object without _key rather than removing it in place; the other values are
        // shared with the old object, not copied.
        var tempJsondata = new JsonData();
        foreach (var key in jsonData.Keys)
        {
            if (key == _key)
                continue;
            tempJsondata[key] = jsonData[key];
        }

        jsonData = tempJsondata;
        SaveData();
    }

    public void Delete()
    {
    }

    public void BoomDelete(int i)
    {
    }

    public int GetTaskData(string _index)
    {
        // Returns 0 when no task data was ever saved or when _index has no entry.
        if (!Detection(TasksData))
            return 0;

        var tempJsonData = JsonMapper.ToObject(jsonData[TasksData].ToString());

        if (!tempJsonData.Keys.Contains(_index))
        {
            return 0;
        }

        return int.Parse(tempJsonData[_index].ToString());
    }
}
