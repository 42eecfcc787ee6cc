/*
 * Serializable settings for one extra splash logo: sprite, tint, optional position and size.
 */
using UnityEngine;

[System.Serializable]
public class LogoData
{
    public Sprite logo;
    public bool isUsePosition;
    public Color logoColor = Color.white;
    public Vector2 logoPosition = Vector2.zero;
    public bool isNativeSize = true;
    public Vector2 logoSize = Vector2.zero;
}
