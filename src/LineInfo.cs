/// <summary>
/// Marks a cell as block, supply or coin; Recive counts rows holding blocks by it.
/// </summary>
public class LineInfo
{
    public LineType TypeLine;
}
