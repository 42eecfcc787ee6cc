/// <summary>
/// LoadGame sets TypeBlock from the save, Normal for supplies and coins.
/// </summary>
public class BlockInfo
{
    public BlockType TypeBlock;
}
