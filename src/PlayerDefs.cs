/*
 * Builds a table of per-level settings from a comma-separated text resource, once, on first use of
 * Instance, keyed by the level column rather than by ID. Each line needs exactly 15 integer fields
 * in the order the constructor assigns them. GetPlayerDefByLevel returns the row for a level, or
 * null.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public class PlayerDefs 
{
    //为了方便配表，key用关卡
    private Dictionary<int, PlayerDef> playerDict = new Dictionary<int, PlayerDef>();

    private static PlayerDefs _instance;
    public PlayerDefs()
    {
        TextAsset tta = Resources.Load<TextAsset>("Data/LevelDate");
        string str = Encoding.Default.GetString(tta.bytes);
        string[] itemStrs = str.Split('\n');
        for (int i = 0, length = itemStrs.Length; i < length; i++)
        {
            string[] items = itemStrs[i].Split(',');
            int itemCout = items.Length;
            // Lines with any other field count, blank ones included, are skipped; a 15-field line
            // with an empty first field stops the load entirely.
            if (itemCout == 15)
            {
                if (string.IsNullOrEmpty(items[0]))
                {
                    return;
                }
                // int.Parse throws on a non-numeric field, so a 15-column header line would fail.
                // A trailing carriage return on the last field is accepted as white space.
                int id = int.Parse(items[0]); ;
                int index = int.Parse(items[1]);
                int level = int.Parse(items[2]);
                int basess = int.Parse(items[3]);
                int advan = int.Parse(items[4]);
                int adMin = int.Parse(items[5]);
                int adMax = int.Parse(items[6]);
                int pregnant = int.Parse(items[7]);
                int peMin = int.Parse(items[8]);
                int peMax = int.Parse(items[9]);
                int prism = int.Parse(items[10]);
                int prMin = int.Parse(items[11]);
                int prMax = int.Parse(items[12]);
                int gold = int.Parse(items[13]);
                int born = int.Parse(items[14]);
                PlayerDef playerDef = new PlayerDef()
                {
                    ID = id,
                    Index = index,
                    Round = level,
                    BaseSquareMultiple = basess,
                    AdvancedBlockMultiple = advan,
                    AdvancedBlockNumMin = adMin,
                    AdvancedBlockNumMax = adMax,
                    BomebSquare =pregnant,
                    BombSquareNumMin = peMin,
                    BombSquareNumMax = peMax,
                    PrismOrBlackHole = prism,
                    PrismOrBlackHoleNumMin = prMin,
                    PrismOrBlackHoleNumMax = prMax,
                    IsBornGoldCoin = gold,
                    IsBornBoss = born,
                };
                // Rows are keyed by level: two rows for the same level make Add throw, and the ID
                // column plays no part in lookups.
                playerDict.Add(level, playerDef);
            }
        }
    }

    //需要产生单例对象
    public static PlayerDefs Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerDefs();
            }
            return _instance;
        }
    }
    //取数据
    public PlayerDef GetPlayerDefByLevel(int round)
    {
        PlayerDef playerDef;
        if (playerDict.TryGetValue(round, out playerDef))
        {
            return playerDef;
        }
        return null;
    }

}
