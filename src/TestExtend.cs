public static class TestExtend
{
    /// <summary>
    /// 播放通用点击音频
    /// </summary>
    /// <param name="trans"></param>
    public static void PlayAudio(this UnityEngine.Transform trans)
    {
        // The receiver is unused; both overloads play the same click sound and create the
        // SoundManager object on first use.
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_ButtonClick);
    }

    /// <summary>
    /// 按钮播放通用点击音频
    /// </summary>
    /// <param name="trans"></param>
    public static void PlayAudio(this UnityEngine.UI.Button btn)
    {
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_ButtonClick);
    }

    /// <summary>
    /// 设置游戏物体状态
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="isshow"></param>
    public static void SetActive(this UnityEngine.Transform trans, bool isshow)
    {
        // Acts on the whole GameObject, not only the Transform or Button component.
        trans.gameObject.SetActive(isshow);
    }

    /// <summary>
    /// 设置游戏物体状态
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="isshow"></param>
    public static void SetActive(this UnityEngine.UI.Button btn, bool isshow)
    {
        btn.gameObject.SetActive(isshow);
    }
}
