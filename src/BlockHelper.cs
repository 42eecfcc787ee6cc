public class BlockHelper
{
    /// <summary> 根据方块名字拿到对应的预设体的路径 </summary>
    public static string GetPrefabName(string name)
    {
        // "BlockRed" gives "Prefabs/Block/BlockRed".
        return "Prefabs/Block/" + name;
    }
}
