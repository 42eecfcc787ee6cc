/// <summary>
/// BackGround pages go behind the rest when shown and stay open when a NoHideBackGround page shows.
/// </summary>
public enum UIPageType
{
    Normal,
    BackGround
}
