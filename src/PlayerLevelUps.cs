/*
 * Loads level-to-experience pairs from a two-column text resource into a dictionary keyed by
 * level, once, on first use of Instance. GetPlayerExpByLevel returns null for an unknown level.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public class PlayerLevelUps 
{
    //为了方便配表，key用关卡
    private Dictionary<int, PlayerLevelUp> playerDict = new Dictionary<int, PlayerLevelUp>();

    private static PlayerLevelUps _instance;
    public PlayerLevelUps()
    {
        TextAsset tta = Resources.Load<TextAsset>("Data/LevelUp");
        string str = Encoding.Default.GetString(tta.bytes);
        string[] itemStrs = str.Split('\n');
        for (int i = 0, length = itemStrs.Length; i < length; i++)
        {
            string[] items = itemStrs[i].Split(',');
            int itemCout = items.Length;
            // Only two-field lines are read; an empty first field ends the load, and a non-integer
            // field makes int.Parse throw.
            if (itemCout == 2)
            {
                if (string.IsNullOrEmpty(items[0]))
                {
                    return;
                }
                int id = int.Parse(items[0]);
                int exp = int.Parse(items[1]);
                PlayerLevelUp playerExp = new PlayerLevelUp()
                {
                    Level = id,
                    Exp = exp,
                };

                // A level listed twice makes Add throw.
                playerDict.Add(id, playerExp);
            }
        }
    }

    //需要产生单例对象
    public static PlayerLevelUps Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerLevelUps();
            }
            return _instance;
        }
    }
    //取数据
    public PlayerLevelUp GetPlayerExpByLevel(int round)
    {
        PlayerLevelUp playerDef;
        if (playerDict.TryGetValue(round, out playerDef))
        {
            return playerDef;
        }
        return null;
    }

}
