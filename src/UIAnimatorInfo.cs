using System;
using UnityEngine;

/// <summary>
/// One tween of a UI animation: what it moves, how, after what delay and for how long.
/// </summary>
[Serializable]
public class UIAnimatorInfo
{
    public enum AniTargetType
    {
        None,
        Self,
        Target
    }

    public enum AniType
    {
        None,
        Move,
        Scale,
        Color,
        Fade
    }

    public AniTargetType targetType;
    public GameObject Target;
    public AniType aniType;
    /// <summary>
    /// 延迟时间
    /// </summary>
    public float delayTime;
    /// <summary>
    /// 动画时间
    /// </summary>
    public float AniTime;
    public Vector3 StartPosition;
    public Vector3 EndPosition;
    public Vector3 StartScale = Vector3.one;
    public Vector3 EndScale = Vector3.one;
    public Color StartColor = Color.white;
    public Color EndColor = Color.white;
    public float StartFade = 1;
    public float EndFade = 1;
}
