public enum UIPageCollider
{
    None
}
