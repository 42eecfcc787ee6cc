/// <summary>
/// Filled from the 15 LevelDate columns in declaration order, ID first and IsBornBoss last.
/// PlayerDefs keys entries by Round, not ID, so Round must be unique.
/// </summary>
public class PlayerDef
{
    /// <summary>
    /// id（建议 id 从0开始依次递增）
    /// </summary>
    public int ID;

    /// <summary>
    /// 下标（从 0 开始）
    /// </summary>
    public int Index;

    /// <summary>
    /// 关卡
    /// </summary>
    public int Round;

    /// <summary>
    /// 基础方块倍数
    /// </summary>
    public int BaseSquareMultiple;

    /// <summary>
    ///高级方块倍数
    /// </summary>
    public int AdvancedBlockMultiple;

    /// <summary>
    /// 高级方块的生成概率 最小
    /// </summary>
    public  int AdvancedBlockNumMin;

    /// <summary>
    /// 高级方块的生成概率 最大
    /// </summary>
    public int AdvancedBlockNumMax;

    /// <summary>
    /// 炸弹方块
    /// </summary>
    public int BomebSquare;

    /// <summary>
    /// 炸弹方块的概率 最小
    /// </summary>
    public int BombSquareNumMin;

    /// <summary>
    /// 炸弹方块的概率 最大
    /// </summary>
    public int BombSquareNumMax;

    /// <summary>
    /// 棱镜方块或者黑洞
    /// </summary>
    public int PrismOrBlackHole;

    /// <summary>
    /// 棱镜方块或者黑洞的概率 最小
    /// </summary>
    public int PrismOrBlackHoleNumMin;

    /// <summary>
    /// 棱镜方块或者黑洞的概率 最大
    /// </summary>
    public int PrismOrBlackHoleNumMax;

    /// <summary>
    /// 生成4个重复数字后 是否出现金币
    /// </summary>
    public int IsBornGoldCoin;

    /// <summary>
    /// 生成4个重复数字后 是否出现Boss
    /// </summary>
    public int IsBornBoss;
    

} 
