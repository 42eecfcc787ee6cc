/// <summary>
/// Holds a page's collider setting; None is its one member.
/// </summary>
public enum UIPageCollider
{
    None
}
