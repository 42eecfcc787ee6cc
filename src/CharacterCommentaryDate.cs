/// <summary>
/// One row of the CharacterCommentaryDate table. Text is parsed as an integer.
/// </summary>
public class CharacterCommentaryDate
{
    /// <summary>
    /// id（建议 id 从0开始依次递增）
    /// </summary>
    public int ID;    

    /// <summary>
    /// 人物说的话
    /// </summary>
    public int Text;

}
