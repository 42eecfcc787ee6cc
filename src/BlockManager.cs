using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the rows of the board. LineNum counts the rows born so far and is the score.
/// </summary>
public class BlockManager : MonoBehaviour
{
    public static int LineNum;
    public static bool isAnimationFinish;
    public static BlockManager Instance;

    /// <summary>
    /// The rows, oldest (lowest) first.
    /// </summary>
    public List<LineManager> ListBlockManager = new List<LineManager>();
    public Transform EffectParent;
    /// <summary>
    /// Where a new row is born, in this object's space.
    /// </summary>
    public float TopY = 640;
    /// <summary>
    /// Where a row's blocks meet the bottom line, in this object's space.
    /// </summary>
    public float DeathY = -616;
    public int isSuppyNumRepet;
    public List<GameObject> ListReciveEffect = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (Singleton<GamePlayerPrefsManager>.Instance.GetData(GamePlayerPrefsManager.PlayerColorList) == null || !LoadGame())
        {
            // A new game, as the result page's replay starts one: one ball and every revive.
            Reset(ListBlockManager.Count);
            TheSpeceBallData.isReset = true;
            GameDataManager.reviveCount = TheSpeceBallData.Revive_Count;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerReiveCount, GameDataManager.reviveCount);
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// A new row at the top; its Start fills it for the new LineNum.
    /// </summary>
    public void BornBlock()
    {
        LineNum++;
        LineManager line = NewLine(TopY);
        line.isBorn = true;
    }

    private LineManager NewLine(float _y)
    {
        GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/Line"), transform);
        go.transform.localPosition = new Vector3(0, _y, 0);
        LineManager line = go.GetComponent<LineManager>();
        ListBlockManager.Add(line);
        return line;
    }

    public void SaveGame()
    {
        Singleton<GamePlayerPrefsManager>.Instance.SaveGameInfo(ListBlockManager);
        Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerLineNum, LineNum);
    }

    /// <summary>
    /// Revive: the _num lowest rows that hold blocks break, with the emptied rows below them; the
    /// revive page closes and one revive is used up.
    /// </summary>
    public void Recive(int _num)
    {
        for (int i = 0; i < _num && ListBlockManager.Count > 0;)
        {
            LineManager line = ListBlockManager[0];
            if (line.ListBlock.Exists(block => block != null && block.InfoLine.TypeLine == LineType.Block))
            {
                i++;
            }
            foreach (BlockNumAndType block in line.ListBlock)
            {
                if (block == null)
                {
                    continue;
                }
                GameObject effect = GameObjectPool.Get("Prefabs/Effects/SpecialEffects_BoxDied", EffectParent.gameObject);
                effect.transform.position = block.transform.position;
                ListReciveEffect.Add(effect);
            }
            ListBlockManager.RemoveAt(0);
            Destroy(line.gameObject);
        }
        UIManager.Instance.ClosePage<Panel_Resurrection>();
        GameDataManager.reviveCount--;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerReiveCount, GameDataManager.reviveCount);
        SaveGame();
    }

    /// <summary>
    /// A new board: the first _count rows go, the saved board is cleared and the first row is born.
    /// </summary>
    public void Reset(int _count)
    {
        for (int i = 0; i < _count && ListBlockManager.Count > 0; i++)
        {
            Destroy(ListBlockManager[0].gameObject);
            ListBlockManager.RemoveAt(0);
        }
        Singleton<GamePlayerPrefsManager>.Instance.DelectData(GamePlayerPrefsManager.PlayerColorList);
        LineNum = 0;
        TheSpeceBallData.isOver = false;
        BornBlock();
    }

    /// <summary>
    /// Rebuilds the saved board: each cell is colour, sum, x, block type, line type, shown number
    /// and y, in SaveGameInfo's order. A game that died is not rebuilt: false.
    /// </summary>
    private bool LoadGame()
    {
        LineNum = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerLineNum);
        string[] colors = { "Green", "Blue", "Pink", "Yellow", "Red" };
        string[] tags = { TagManager.G, TagManager.B, TagManager.P, TagManager.Y, TagManager.R };
        List<List<List<int>>> rows = Singleton<GamePlayerPrefsManager>.Instance.GetGameInfo();
        // A live save keeps every row, an emptied one as [], so once the rows have stepped down the
        // row j places from the end stands at TopY - j * YLineOffset. A save in which an older row
        // stands higher was made as the new row was born, before or during the older rows' step.
        float Place(int i) => TopY - (rows.Count - 1 - i) * TheSpeceBallData.YLineOffset;
        bool beforeStep = false;
        for (int i = 0; i < rows.Count - 1; i++)
        {
            beforeStep |= rows[i].Count > 0 && rows[i][0][6] > Place(i);
        }
        float[] ys = new float[rows.Count];
        for (int i = 0; i < rows.Count; i++)
        {
            if (rows[i].Count == 0)
            {
                ys[i] = Place(i);
                continue;
            }
            // Rows stand on a grid one YLineOffset apart below TopY; each older row of a save made
            // before or during the step is put where that step ends.
            float fromTop = (TopY - rows[i][0][6]) / TheSpeceBallData.YLineOffset;
            int steps = beforeStep && i < rows.Count - 1 ? (int)fromTop + 1 : Mathf.CeilToInt(fromTop);
            ys[i] = TopY - steps * TheSpeceBallData.YLineOffset;
            // In live play blocks (a prism aside) reach the bottom line only when the game dies.
            if (ys[i] <= DeathY && rows[i].Exists(cell => cell[4] == 0 && cell[3] != 3))
            {
                return false;
            }
        }
        for (int i = 0; i < rows.Count; i++)
        {
            List<List<int>> cells = rows[i];
            // An emptied row comes back as an empty line, so every row keeps its place.
            LineManager line = NewLine(ys[i]);
            foreach (List<int> cell in cells)
            {
                int color = cell[0], typeBlock = cell[3], typeLine = cell[4];
                // A supply or coin that stepped below the bottom line was removed there in play.
                if (typeLine != 0 && ys[i] < DeathY)
                {
                    continue;
                }
                string prefab = typeLine == 1 ? "Prefabs/Suppy" : typeLine == 2 ? "Prefabs/Gold"
                    : typeBlock == 3 ? BlockHelper.GetPrefabName("prism")
                    : typeBlock == 5 ? BlockHelper.GetPrefabName(colors[color] + "Boss")
                    : BlockHelper.GetPrefabName("Block" + colors[color]);
                GameObject go = GameObjectPool.Get(prefab, line.gameObject);
                BlockNumAndType block = go.GetComponent<BlockNumAndType>();
                Transform anchor = typeBlock == 5 ? line.TheBossPosObj : line.ThePosObj;
                go.transform.localPosition = new Vector3(cell[2], typeLine == 0 ? anchor.localPosition.y : line.ThePosObj.localPosition.y, 0);
                block.InfoLine.TypeLine = (LineType)typeLine;
                block.InfoBlock.TypeBlock = typeLine == 0 ? (BlockType)typeBlock : BlockType.Normal;
                block.TextSum = cell[1];
                block.TextNow = cell[5];
                block.TextReduce = cell[5];
                if (typeLine == 0 && block.txtContent != null)
                {
                    block.txtContent.text = block.TextNow.ToString();
                }
                if (typeBlock == 5)
                {
                    line.NumBoss = Mathf.RoundToInt((cell[2] - line.TheBossPosObj.localPosition.x) / TheSpeceBallData.XBlockOffset);
                    line.StrColorBoss = tags[color];
                }
                else if (typeBlock == 2 || typeBlock == 4)
                {
                    block.ChangeSelf(typeBlock == 2 ? "BlockBoomBg" : "BlackHoleBg");
                    block.ChangeIcon(typeBlock == 2 ? "BlockBoom" : "BlockHole");
                    block.txtContent.transform.localPosition = new Vector3(block.txtContent.transform.localPosition.x, 0, 0);
                    block.isBoom = typeBlock == 2;
                    block.isBlackHole = typeBlock == 4;
                    if (typeBlock == 4)
                    {
                        block.tag = "Black";
                    }
                }
                else if (typeBlock == 3)
                {
                    block.BlockBlood.transform.SetActive(false);
                    block.txtContent.transform.SetActive(false);
                    block.GetComponent<BoxCollider2D>().isTrigger = true;
                    block.isPrism = true;
                }
                block.isSetAdvance = typeBlock == 1 || typeBlock == 5;
                line.ListBlock.Add(block);
                line.BlockNum++;
            }
            line.SaveGame();
        }
        return true;
    }
}
