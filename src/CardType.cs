/// <summary>
/// Card kinds; an unset CardType field holds Normal, the first member.
/// </summary>
public enum CardType
{
    Normal,
    Boom,
    Repeal,
    Replace,
    AllPower
}
