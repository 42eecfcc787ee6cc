/*
 * Wraps a ball object through BaseCtrl and keeps its colour and skin indices; when the skin index
 * finds skin data, the object's Image takes that skin's sprite, otherwise the prefab's sprite
 * stays.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 小球控制类：puts the chosen skin's sprite on the ball.
/// </summary>
public class BallCtrl : BaseCtrl
{
    public int colorIndex;
    public int skinIndex;

    public BallCtrl(GameObject _go, int _colorIndex, int _skinIndex) : base(_go)
    {
        colorIndex = _colorIndex;
        skinIndex = _skinIndex;
        SkinData skin = GameStaticDataManager.GetSkinDataBaseIndex(skinIndex);
        if (skin != null)
        {
            gameobject.GetComponent<Image>().sprite = DynamicUISpriteManager.Instance.BaseNameAndTypeGetSprite(DynamicUISpriteManager.Skin, skin.Resources);
        }
    }
}
