/// <summary>
/// Saved cell kinds 0, 1 and 2; LoadGame loads the Suppy or Gold prefab for 1 and 2.
/// </summary>
public enum LineType
{
    Block,
    Suppy,
    Gold
}
