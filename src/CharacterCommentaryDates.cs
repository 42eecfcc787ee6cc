/*
 * Loads a comma-separated text resource into a dictionary of CharacterCommentaryDate keyed by ID,
 * once, on first use of Instance; GetPlayerDefByLevel then looks an ID up and returns null when it
 * is absent. Only lines that split into exactly two fields are read, and the rest are skipped.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public class CharacterCommentaryDates 
{
    private Dictionary<int, CharacterCommentaryDate> playerDict = new Dictionary<int, CharacterCommentaryDate>();

    private static CharacterCommentaryDates _instance;
    public CharacterCommentaryDates()
    {
        TextAsset tta = Resources.Load<TextAsset>("Data/CharacterCommentaryDate");
        string str = Encoding.Default.GetString(tta.bytes);
        string[] itemStrs = str.Split('\n');
        for (int i = 0, length = itemStrs.Length; i < length; i++)
        {
            string[] items = itemStrs[i].Split(',');
            int itemCout = items.Length;
            Debug.Log(itemCout);
            if (itemCout == 2)
            {
                Debug.Log(items[0]);
                // A two-field line with an empty first field ends the whole load, so rows after it
                // are never read.
                if (string.IsNullOrEmpty(items[0]))
                {
                    return;
                }
                // A non-integer field, such as a header, makes int.Parse throw.
                int id = int.Parse(items[0]); 
                int text = int.Parse(items[1]);
                CharacterCommentaryDate playerDef = new CharacterCommentaryDate()
                {
                    ID = id,
                    Text = text
                };

                // Add throws on a repeated ID.
                playerDict.Add(id, playerDef);
            }
        }
    }

    //需要产生单例对象
    public static CharacterCommentaryDates Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CharacterCommentaryDates();
            }
            return _instance;
        }
    }
    //取数据
    public CharacterCommentaryDate GetPlayerDefByLevel(int round)
    {
        CharacterCommentaryDate playerDef;
        if (playerDict.TryGetValue(round, out playerDef))
        {
            return playerDef;
        }
        return null;
    }

}
