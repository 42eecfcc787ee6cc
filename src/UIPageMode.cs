public enum UIPageMode
{
    /// <summary>
    /// Showing this page closes every other page but the background.
    /// </summary>
    NoHideBackGround,
    DoNothing,
    NeedBack
}
