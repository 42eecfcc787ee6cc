/*
 * Lazily finds two scene objects by name and caches them in static fields behind static
 * properties. A cached reference is looked up again after Unity destroys the object, because a
 * destroyed object compares equal to null.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameParentManager
{
    private static GameObject cardParent;
    private static GameObject theFirstCard;

    public GameParentManager()
    {

    }
    /// <summary>
    /// 小球队列的父物体
    /// </summary>
    public static GameObject CardParent {
        get {
        if (cardParent == null)
        {
            // GameObject.Find skips inactive objects, so an inactive CardParent gives null and the
            // search repeats on the next access.
            cardParent = GameObject.Find("CardParent");
        }
        return cardParent;
    }

}
    /// <summary>
    /// 挂在第一个小球物体上
    /// </summary>
    public static GameObject TheFirstCard {
        get {
        if (theFirstCard == null)
        {
            theFirstCard = GameObject.Find("theFirstCard");
        }
        return theFirstCard;
    }

}
}
