/// <summary>
/// Ball kinds; an unset BallType field holds Normal, the first member.
/// </summary>
public enum BallType
{
    Normal,
    Prism
}
