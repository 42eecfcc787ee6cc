/*
 * Reads tutorial entries from a five-column text resource into a dictionary keyed by the Index
 * column, not by ID, once, on first use of Instance. GetPlayerDefByLevel takes that index and
 * returns null when it is missing.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public class PlayerTeachs 
{
    private Dictionary<int, PlayerTeach> playerDict = new Dictionary<int, PlayerTeach>();

    private static PlayerTeachs _instance;
    public PlayerTeachs()
    {
        TextAsset tta = Resources.Load<TextAsset>("Data/TeachDateEN");
        string str = Encoding.Default.GetString(tta.bytes);
        string[] itemStrs = str.Split('\n');
        for (int i = 0, length = itemStrs.Length; i < length; i++)
        {
            string[] items = itemStrs[i].Split(',');
            int itemCout = items.Length;
            // Only five-field lines count, so a line whose text contains a comma is skipped; an
            // empty first field ends the load.
            if (itemCout == 5)
            {
                if (string.IsNullOrEmpty(items[0]))
                {
                    return;
                }
                int id = int.Parse(items[0]); 
                int index = int.Parse(items[1]);
                string name = items[2];
                string path = items[3];
                // The three text fields are kept exactly as split, so the last one keeps any
                // trailing carriage return.
                string touchText = items[4];
                PlayerTeach playerDef = new PlayerTeach()
                {
                    ID = id,
                    Index = index,
                    Path = path,
                    Name = name,
                    TouchText = touchText,
                };
                // A repeated index makes Add throw.
                playerDict.Add(index, playerDef);
            }
        }
    }

    //需要产生单例对象
    public static PlayerTeachs Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerTeachs();
            }
            return _instance;
        }
    }
    //取数据
    public PlayerTeach GetPlayerDefByLevel(int round)
    {
        PlayerTeach playerDef;
        if (playerDict.TryGetValue(round, out playerDef))
        {
            return playerDef;
        }
        return null;
    }

}
