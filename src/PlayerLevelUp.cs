/// <summary>
/// Pairs a level with its experience value, as read by PlayerLevelUps.
/// </summary>
public class PlayerLevelUp
{
    public int Level;
    public int Exp;
    

}
