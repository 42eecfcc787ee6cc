/*
 * Serializable inspector data for the animators, each holding a list of UIAnimatorInfo entries and
 * a total time. UIAnimatorData groups are selected by name, and UIEDAnimatorData groups by an
 * enable or disable type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UIAnimatorData
{
    public string AnimatorName;
    /// <summary>
    /// 动画执行总时间
    /// </summary>
    public float AnimationTime;

    public List<UIAnimatorInfo> InfoList = new List<UIAnimatorInfo>();
}

[Serializable]
public class UIEDAnimatorData
{
    public enum AniType
    {
        None,
        Enable,
        Disable
    }
    public AniType aniType;
    /// <summary>
    /// 动画执行总时间
    /// </summary>
    public float AnimationTime;

    public List<UIAnimatorInfo> InfoList = new List<UIAnimatorInfo>();
}
