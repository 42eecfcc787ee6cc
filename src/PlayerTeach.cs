/// <summary>
/// PlayerTeachs keys entries by Index, so Index must be unique in the table.
/// </summary>
public class PlayerTeach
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
    /// 角色名字
    /// </summary>
    public string Name;
    
    /// <summary>
    /// 角色路径
    /// </summary>
    public string Path;

    /// <summary>
    /// 点击屏幕的提示
    /// </summary>
    public string TouchText;



} 
