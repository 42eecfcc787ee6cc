/*
 * Builds and saves one row of the block grid. When isBorn is set, Start fills the row in these
 * steps. It draws a count from the level's PlayerDef and places blocks, or a boss, in random free
 * columns taken from ListSuppy. It then assigns hit numbers and special types, adds a supply
 * pickup and sometimes a gold coin, and saves every row and the BlockManager. ListSuppy holds the
 * free column indices 0 to 6, and each placement removes its column. SaveGame flattens each item
 * in ListBlock into the Continue lists.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class LineManager : MonoBehaviour
{
    /// <summary>
    /// Every item in the row: blocks first, then the supply, then the gold. SetNum and SetType
    /// treat the first BlockNum entries as the placed blocks.
    /// </summary>
    public List<BlockNumAndType> ListBlock;
    public bool isPrismTrigger;
    public Transform ThePosObj;
    public Transform TheBossPosObj;

    public List<int> ListNum = new List<int>();
    /// <summary>
    /// Free column indices for this row. An item's x is the row origin plus XBlockOffset times its
    /// column; for example, column 3 sits three offsets right of the origin.
    /// </summary>
    public List<int> ListSuppy = new List<int>
                                    {
                                     0,1,2,3,4,5,6
                                    };

    /// <summary>
    /// Filled by SaveGame, which writes each ListBlock item into these lists in list order.
    /// </summary>
    public List<int> ContinueColor = new List<int>();
    public List<int> ContinueSum = new List<int>();
    public List<int> ContinueX = new List<int>();
    public List<int> ContinueTypeBlock = new List<int>();
    public List<int> ContinueTypeLine = new List<int>();
    public List<int> ContinueTextNow = new List<int>();
    public List<int> ContinueThisY = new List<int>();

    /// <summary>
    /// Count of blocks placed so far, boss included; also the upper bound for random picks in
    /// SetNum and SetType.
    /// </summary>
    public int BlockNum;
    
    // 随机数存储点
    private int P;
    private bool isBornBoss;
    public int NumBoss;
    public string StrColorBoss;
    public bool isBorn;
    private bool isReturn;

    /// <summary>
    /// Both children are found by name and serve as the local position origins for normal blocks
    /// and for the boss.
    /// </summary>
    public void Awake()
    {
        ThePosObj = transform.Find("BlockGreen").transform;
        TheBossPosObj = transform.Find("GreenBoss").transform ;
    }

    void Start()
    {
        BornBlock();

    }

    /// <summary>
    /// 生成方块
    /// </summary>
    private void BornBlock()
    {
        // Rows with isBorn unset stay empty and are not saved here.
        if (!isBorn)
        {
            return;
        }
        int index = 0;
        PlayerDef playerDef = PlayerDefs.Instance.GetPlayerDefByLevel(BlockManager.LineNum);

        // The int upper bound of Random.Range is exclusive, so index is 1..3 on gold levels and
        // 1..4 otherwise. The loop below then makes index+1 passes, i.e. 2..4 or 2..5 blocks.
        // Together with the supply and gold this fits the seven columns.
        if (playerDef.IsBornGoldCoin == 1)
        {
            index = Random.Range(1,4 );
        }
        else
        {
            index = Random.Range(1, 5);
        }

        // Boss levels force index to 3, which gives four passes.
        if (playerDef.IsBornBoss == 1)
        {
            index = 3;
        }


        // The final pass, where i equals index, also finishes and saves the row.
        for (int i = 0; i <= index; i++)
        {
            // 随机范围
            P = Random.Range(0, ListSuppy.Count);
            int a = ListSuppy[P];

            // The boss is placed at most once per row and never in column 6.
            if (playerDef.IsBornBoss == 1 && !isBornBoss && a != 6)
            {
                // The teaching panel appears only for the first boss ever seen, and not while
                // TheSpeceBallData.isRevice is set. The saved flag stops it from repeating.
                if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("FirstBossBlock") == 0 && !TheSpeceBallData.isRevice)
                {
                    Singleton<GamePlayerPrefsManager>.Instance.SaveData("FirstBossBlock", 1);
                    UIManager.Instance.ShowPage<Panel_Teach>();
                    UIManager.Instance.GetPage<Panel_Teach>().ChangeIcon(3);
                }
                GameObject boss = GameObjectPool.Get(BlockHelper.GetPrefabName(BossBlockName()), this.gameObject);
                // Positioned from GreenBoss's local x plus XBlockOffset per column, on the boss
                // row's y.
                boss.transform.localPosition = new Vector3(TheBossPosObj.localPosition.x + TheSpeceBallData.XBlockOffset * a, TheBossPosObj.localPosition.y,0);
                BlockNumAndType boss1 = boss.transform.GetComponent<BlockNumAndType>();
                boss1.InfoLine.TypeLine = LineType.Block;
                boss1.InfoBlock.TypeBlock = BlockType.Double;
                ListBlock.Add(boss1);
                BlockNum++;
                // The boss's column is kept in NumBoss and saved under the same key.
                NumBoss = ListSuppy[P];
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("NumBoss", NumBoss);
                ListSuppy.RemoveAt(P);
                Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_EnemyAppear);
                if (ListSuppy.Count - 1 >= P)
                {
                    ListSuppy.RemoveAt(P);
                }
                isBornBoss = true;
                
            }
            else if (playerDef.IsBornBoss != 1 || ListSuppy.Count - 1 > P)
            {
                // A normal block of a random colour. On boss levels this branch is skipped
                // whenever P is the last index of ListSuppy, so that pass places nothing.
                GameObject block = GameObjectPool.Get(BlockHelper.GetPrefabName(BlockName()), this.gameObject);
                block.transform.localPosition = new Vector3(ThePosObj.localPosition.x + TheSpeceBallData.XBlockOffset * a, ThePosObj.localPosition.y,0);
                BlockNumAndType block1 = block.transform.GetComponent<BlockNumAndType>();
                block1.InfoLine.TypeLine = LineType.Block;
                ListBlock.Add(block1);
                BlockNum++;
                ListSuppy.RemoveAt(P);

            }
            // Numbers and types are set before the supply and gold are added. As a result, the
            // loops in SetType that walk all of ListBlock see only blocks.
            if (i == index)
            {
                SetNum();
                SetType();
                BornSuppy();
                if (playerDef.IsBornGoldCoin == 1 )
                {
                    BornGold();
                }

                // Every row is re-saved, not only this one, and then the manager itself;
                // RemoveLine is reset to 0.
                for (int j = 0; j < BlockManager.Instance.ListBlockManager.Count; j++)
                {

                    BlockManager.Instance.ListBlockManager[j].SaveGame();
                }
                BlockManager.Instance.SaveGame();
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("RemoveLine", 0);
                
            }
        }
    }

    /// <summary>
    /// Picks one of five colour prefab names with equal chance; since the bound is exclusive, every
    /// draw hits a case.
    /// </summary>
    public string BlockName()
    {
        int a  = Random.Range(0, 5);
        switch (a)
        {
            case 0:
                return "BlockBlue";
            case 1:
                return "BlockGreen";
            case 2:
                return "BlockPink";
            case 3:
                return "BlockYellow";
            case 4:
                return "BlockRed";
        }
        return null;

    }
    /// <summary>
    /// Picks one of the same five colours for the boss and records the matching TagManager letter
    /// in StrColorBoss.
    /// </summary>
    public string BossBlockName()
    {
        int a = Random.Range(0, 5);
        switch (a)
        {
            case 0:
                this.StrColorBoss = TagManager.G;
                return "GreenBoss";
            case 1:
                   this.StrColorBoss = TagManager.B;
                return "BlueBoss";  
            case 2:
                   this.StrColorBoss = TagManager.P;
                return "PinkBoss";  
            case 3:
                   this.StrColorBoss = TagManager.Y;
                return "YellowBoss";
            case 4:
                   this.StrColorBoss = TagManager.R;
                return "RedBoss";  
        }
        return null;

    }
    /// <summary>
    /// Draws how many blocks get the advanced number, from AdvancedBlockNumMin to
    /// AdvancedBlockNumMax inclusive, and applies the level multipliers. With enough blocks, it
    /// makes that many random picks and then gives each unset block the base number, or the double
    /// number for the boss. When the draw is 0, every block gets the base or double number. With
    /// fewer blocks than the draw, every non-boss block becomes advanced and the boss gets its
    /// double number.
    /// </summary>
    private void SetNum()
    {
        PlayerDef col = PlayerDefs.Instance.GetPlayerDefByLevel(BlockManager.LineNum);
        int index = Random.Range(col.AdvancedBlockNumMin, col.AdvancedBlockNumMax + 1);

        if (BlockNum >= index && index != 0)
        {
            for (int i = 0; i < index; i++)
            {
                // Draws only among the first BlockNum entries. A pick that lands on the boss is
                // dropped rather than redrawn, and picks can repeat. For example, with BlockNum 4
                // and index 2, drawing 1 twice advances just one block.
                int n = Random.Range(0, BlockNum);
                if (ListBlock[n].InfoLine.TypeLine == LineType.Block && ListBlock[n].InfoBlock.TypeBlock != BlockType.Double)
                {
                    ListBlock[n].SetAdvancedText(col.AdvancedBlockMultiple);
                }
            }
            for (int i = 0; i < ListBlock.Count; i++)
            {
                // Blocks with isSetAdvance set keep the number they already have.
                if (!ListBlock[i].isSetAdvance && ListBlock[i].InfoLine.TypeLine == LineType.Block)
                {
                    if (ListBlock[i].InfoBlock.TypeBlock == BlockType.Double)
                    {
                        ListBlock[i].SetDoubleText(col.AdvancedBlockMultiple);
                    }
                    else
                    {
                        ListBlock[i].SetBaseText(col.BaseSquareMultiple);
                    }
                  
                }
            }
        }
        else if (index == 0)
        {
            for (int i = 0; i < ListBlock.Count; i++)
            {
                if (ListBlock[i].InfoLine.TypeLine == LineType.Block)
                {
                    if (ListBlock[i].InfoBlock.TypeBlock == BlockType.Double)
                    {
                        ListBlock[i].SetDoubleText(col.AdvancedBlockMultiple);
                    }
                    else
                    {
                        ListBlock[i].SetBaseText(col.BaseSquareMultiple);
                    }
                }
            }
        }
        else if (BlockNum < index)
        {
            for (int i = 0; i < BlockNum; i++)
            {
                if (ListBlock[i].InfoLine.TypeLine == LineType.Block && ListBlock[i].InfoBlock.TypeBlock != BlockType.Double)
                {
                    ListBlock[i].SetAdvancedText(col.AdvancedBlockMultiple);
                }
                if (ListBlock[i].InfoBlock.TypeBlock == BlockType.Double) { ListBlock[i].SetDoubleText(col.AdvancedBlockMultiple); }
            }
        }
    }

    /// <summary>
    /// Places the supply in a random free column and removes that column from ListSuppy, so the
    /// gold cannot land on it. ListNum and isSuppyNumRepet receive the position in ListSuppy, not
    /// the column: with ListSuppy [0,3,5], a draw of 1 places the supply at column 3 but records 1.
    /// </summary>
    private void BornSuppy()
    {
        int index = Random.Range(0, ListSuppy.Count);
        GameObject suppy = GameObjectPool.Get("Prefabs/Suppy", this.gameObject);
        suppy.transform.localPosition = new Vector3(ThePosObj.localPosition.x+TheSpeceBallData.XBlockOffset * ListSuppy[index],ThePosObj.localPosition.y,0);
        BlockManager.Instance.isSuppyNumRepet = index;
        BlockNumAndType suppy1 = suppy.transform.GetComponent<BlockNumAndType>();
        suppy1.InfoLine.TypeLine = LineType.Suppy;
        ListNum.Add(index);
        ListSuppy.RemoveAt(index);
        ListBlock.Add(suppy1);
    }

    /// <summary>
    /// Also takes a random free column, but leaves it in ListSuppy. This overwrites the
    /// isSuppyNumRepet value that BornSuppy set.
    /// </summary>
    private void BornGold()
    {
        int index = Random.Range(0, ListSuppy.Count);
        GameObject gold = GameObjectPool.Get("Prefabs/Gold", this.gameObject);
        gold.transform.localPosition = new Vector3(ThePosObj.localPosition.x + TheSpeceBallData.XBlockOffset * ListSuppy[index], ThePosObj.localPosition.y, 0);
        BlockManager.Instance.isSuppyNumRepet = index;
        BlockNumAndType gold1 = gold.transform.GetComponent<BlockNumAndType>();
        gold1.InfoLine.TypeLine = LineType.Gold;
        ListBlock.Add(gold1);
    }

    /// <summary>
    /// Slides the whole row down by YLineOffset over one second; nothing is destroyed here.
    /// </summary>
    public void Remove()
    {
        transform.DOLocalMoveY(transform.localPosition.y - TheSpeceBallData.YLineOffset, 1f);
      
    }

    /// <summary>
    /// The level flags choose one special kind per row: the prism or black hole setting wins over
    /// bombs. When neither is set, every non-boss block is made normal. Counts are drawn
    /// inclusively between the level's minimum and maximum, as in SetNum.
    /// </summary>
    private void SetType()
    {
        PlayerDef col = PlayerDefs.Instance.GetPlayerDefByLevel(BlockManager.LineNum);

        if (col.PrismOrBlackHole == 1)
        {
            int index = Random.Range(col.PrismOrBlackHoleNumMin, col.PrismOrBlackHoleNumMax + 1);
            if (BlockNum >= index && index != 0)
            {
                for (int i = 0; i < index; i++)
                {
                    SetTypePrismOrBlackHole();

                }
                // Random picks can repeat, so the row may hold fewer specials than index. Any
                // block left without a special flag, boss excepted, is set back to normal.
                for (int i = 0; i < ListBlock.Count; i++)
                {
                    if (!ListBlock[i].isPrism && !ListBlock[i].isBlackHole && ListBlock[i].InfoBlock.TypeBlock != BlockType.Double)
                    {
                        ListBlock[i].SetTypeNormal();
                    }
                }
            }
            else if (BlockNum < index)
            {
                // With fewer blocks than wanted, BlockNum attempts are made, and each may hit the
                // same block. A count of zero makes none.
                for (int i = 0; i < BlockNum; i++)
                {
                    SetTypePrismOrBlackHole();
                }
            }

        }
        else if (col.BomebSquare == 1)
        {
            // Bomb count, drawn inclusively from BombSquareNumMin to BombSquareNumMax.
            int n = Random.Range(col.BombSquareNumMin, col.BombSquareNumMax + 1);
            if (BlockNum >= n && n != 0)
            {
                for (int i = 0; i < n; i++)
                {
                    // Picks can repeat, and a pick that lands on the boss is dropped, so at most n
                    // bombs are made.
                    int num = Random.Range(0, BlockNum);
                    if (ListBlock[num].InfoBlock.TypeBlock != BlockType.Double)
                    {
                        // The teaching panel appears once, for the first bomb ever seen, and not
                        // while reviving.
                        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("FirstBoomBlock") == 0 && !TheSpeceBallData.isRevice)
                        {
                            Singleton<GamePlayerPrefsManager>.Instance.SaveData("FirstBoomBlock", 1);
                            UIManager.Instance.ShowPage<Panel_Teach>();
                            UIManager.Instance.GetPage<Panel_Teach>().ChangeIcon(1);
                        }
                        ListBlock[num].SetTypeBoom(col.AdvancedBlockMultiple);
                    }
                }
                for (int i = 0; i < ListBlock.Count; i++)
                {
                    if (!ListBlock[i].isBoom && ListBlock[i].InfoBlock.TypeBlock != BlockType.Double)
                    {
                        ListBlock[i].SetTypeNormal();
                    }
                }
            }
            // With fewer blocks than wanted every block but the boss becomes a bomb; a count of
            // zero makes none.
            else if (BlockNum < n)
            {
                for (int i = 0; i < BlockNum; i++)
                {
                    if (ListBlock[i].InfoBlock.TypeBlock != BlockType.Double)
                    {
                        ListBlock[i].SetTypeBoom(col.AdvancedBlockMultiple);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < ListBlock.Count; i++)
            {
                if (ListBlock[i].InfoBlock.TypeBlock != BlockType.Double)
                {
                    ListBlock[i].SetTypeNormal();
                }
            }
        }
    }

    /// <summary>
    /// Redraws by recursion until it finds a non-Double entry below BlockNum; a row whose only
    /// block is the boss gets none.
    /// </summary>
    private void SetTypePrismOrBlackHole()
    {
        // After drawing a non-boss block, a coin flip makes it a black hole on 0 or a prism on 1.
        // Each kind shows its teaching panel once.
        int num = Random.Range(0, BlockNum);

        if (ListBlock[num].InfoBlock.TypeBlock != BlockType.Double)
        {
            int n = Random.Range(0, 2);
            switch (n)
            {
                case 0:
                    ListBlock[num].SetTypeBlackHole();
                    break;
                case 1:
                    ListBlock[num].SetTypePrism();
                    break;
            }
            if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("FirstBlackHole") == 0 && n == 0 && !TheSpeceBallData.isRevice)
            {
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("FirstBlackHole",1);
                UIManager.Instance.ShowPage<Panel_Teach>();
                UIManager.Instance.GetPage<Panel_Teach>().ChangeIcon(4);
                      
            }
      
            if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("FirstPrism") == 0 && n == 1 && !TheSpeceBallData.isRevice)
            {
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("FirstPrism", 1);
                UIManager.Instance.ShowPage<Panel_Teach>();
                UIManager.Instance.GetPage<Panel_Teach>().ChangeIcon(2);
                     
            }
        }
        else if (ListBlock.FindIndex(0, BlockNum, b => b.InfoBlock.TypeBlock != BlockType.Double) >= 0)
        {
            // The recursion stops as soon as a non-boss entry is drawn. With four blocks and one
            // boss, each draw succeeds with a 3 in 4 chance.
            SetTypePrismOrBlackHole();
        }
    }

    /// <summary>
    /// All seven lists are cleared first, so repeated saves do not pile up entries. X and sum are
    /// truncated to int, and ContinueThisY repeats the row's own Y for each item.
    /// </summary>
    public  void  SaveGame()
    {
        ContinueX.Clear();
        ContinueSum.Clear();
        ContinueTypeBlock.Clear();
        ContinueColor.Clear();
        ContinueTypeLine.Clear();
        ContinueTextNow.Clear();
        ContinueThisY.Clear();
        for (int j = 0; j < ListBlock.Count; j++)
        {
            SaveBlockType(ListBlock[j]);
            SaveBlockColor(ListBlock[j]);
            ContinueX.Add((int)ListBlock[j].transform.localPosition.x);
            ContinueSum.Add((int)ListBlock[j].TextSum);
            SaveLineType(ListBlock[j]);
            ContinueTextNow.Add(ListBlock[j].TextNow);
            ContinueThisY.Add((int)transform.localPosition.y);
        }
    }

    /// <summary>
    /// Codes: 0 normal, 1 advance, 2 bomb, 3 prism, 4 black hole, 5 boss (Double). Any supply or
    /// gold item gets 6 whatever its block type.
    /// </summary>
    public void SaveBlockType(BlockNumAndType type)
    {
        if (type.InfoBlock.TypeBlock == BlockType.Normal && type.InfoLine.TypeLine == LineType.Block)
        {
            ContinueTypeBlock.Add(0);
         }
        if (type.InfoBlock.TypeBlock == BlockType.Advance && type.InfoLine.TypeLine == LineType.Block)
        {
            ContinueTypeBlock.Add(1);
        }
        if (type.InfoBlock.TypeBlock == BlockType.Boom && type.InfoLine.TypeLine == LineType.Block)
        {
            ContinueTypeBlock.Add(2);
        }
        if (type.InfoBlock.TypeBlock == BlockType.prism && type.InfoLine.TypeLine == LineType.Block)
        {
            ContinueTypeBlock.Add(3);
        }
        if (type.InfoBlock.TypeBlock == BlockType.BlackHole && type.InfoLine.TypeLine == LineType.Block)
        {
            ContinueTypeBlock.Add(4);
        }
        if (type.InfoBlock.TypeBlock == BlockType.Double && type.InfoLine.TypeLine == LineType.Block)
        {
            ContinueTypeBlock.Add(5);
        }
        if (type.InfoLine.TypeLine != LineType.Block)
        {
            ContinueTypeBlock.Add(6);
        }
    }

    /// <summary>
    /// Colour is read from the name Unity gives a prefab clone. Codes are 0 green, 1 blue, 2 pink,
    /// 3 yellow, 4 red and 6 for a non-block or a prism, which is not BlockName's case order.
    /// </summary>
    public void SaveBlockColor(BlockNumAndType color)
    {
        if (color.name == "BlockGreen(Clone)" || color.name == "GreenBoss(Clone)")
        {
            ContinueColor.Add(0);
        }
        if (color.name == "BlockBlue(Clone)" || color.name == "BlueBoss(Clone)")
        {
            ContinueColor.Add(1);
        }
        if (color.name == "BlockPink(Clone)" || color.name == "PinkBoss(Clone)")
        {
            ContinueColor.Add(2);
        }
        if (color.name == "BlockYellow(Clone)" || color.name == "YellowBoss(Clone)")
        {
            ContinueColor.Add(3);
        }
        if (color.name == "BlockRed(Clone)" || color.name == "RedBoss(Clone)")
        {
            ContinueColor.Add(4);
        }
        else if (color.InfoLine.TypeLine != LineType.Block || color.InfoBlock.TypeBlock == BlockType.prism)
        {
            ContinueColor.Add(6);
        }


    }
    /// <summary>
    /// Codes: 0 block, 1 supply, 2 gold.
    /// </summary>
    public void SaveLineType(BlockNumAndType type)
    {
        if (type.InfoLine.TypeLine == LineType.Block)
        {
            ContinueTypeLine.Add(0);
        }
        if (type.InfoLine.TypeLine == LineType.Suppy)
        {
            ContinueTypeLine.Add(1);
        }
        if (type.InfoLine.TypeLine == LineType.Gold)
        {
            ContinueTypeLine.Add(2);
        }
    }

    /// <summary>
    /// True when any entry equals null, which with Unity's overloaded equality also covers
    /// destroyed objects. An empty list gives false.
    /// </summary>
    public bool isEmpty
    {
        get
        {
            for (int i = 0; i < ListBlock.Count; i++)
            {
                if (ListBlock[i] == null)
                {
                    return true;
                }
            }
            return false;
        }

    }
}
/// <summary>
/// Plain record of one item's number, block type, position, colour and line type.
/// </summary>
public class Data
{

    public int Num;
    public int BlockType;
    public float Postation;
  
    public   int Color;
    public  int LineType;

}
