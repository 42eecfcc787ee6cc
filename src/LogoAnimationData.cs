/*
 * Serializable tween settings for the logo splash: one duration plus color, position and scale
 * ranges, each applied only when its flag is set.
 */
using UnityEngine;

[System.Serializable]
public class LogoAnimationData
{
    public float animationTimes;

    public bool isUseColor;
    public Color startColor = Color.white;
    public Color endColor = Color.white;

    public bool isUseMove;
    public Vector2 startPosition;
    public Vector2 endPosition;

    public bool isUseScale;
    public Vector2 startScale = Vector2.one;
    public Vector2 endScale = Vector2.one;
}
