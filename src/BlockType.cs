/// <summary>
/// LoadGame casts saved block ints into this enum by position, so member order matters.
/// </summary>
public enum BlockType
{
    Normal,
    Advance,
    Boom,
    prism,
    BlackHole,
    Double
}
