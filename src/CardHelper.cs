/*
 * Static helpers for cards: they build Resources prefab paths from a value, hide or show an Image
 * through its alpha, and find the LineController under a screen point with a UI raycast. They also
 * turn a card into a Boom, Repeal or Replace card by swapping its icon and setting its Info.Type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CardHelper
{
    /// <summary> 根据 cardValue 拿到对应的预设体的名字 </summary>
    public static string GetPrefabName(int value)
    {
        // For example, value 8 gives "Card/Card8".
        return "Card/Card" + value;
    }

    /// <summary> 完全隐藏图片 </summary>
    public static void ImageDisappear(Image image)
    {
        image.color = new Color(255, 255, 255, 0);
    }

    /// <summary> 完全显示图片 </summary>
    public static void ImageAppear(Image image)
    {
        image.color = new Color(255, 255, 255, 255);
    }

    /// <summary> 射线检测的返回结果 </summary>
    public static LineController GetRaycastLine(Vector2 position)
    {
        PointerEventData data = new PointerEventData(EventSystem.current);

        data.position = position;

        List<RaycastResult> results = new List<RaycastResult>();

        // RaycastAll sorts hits front to back, so the loop returns the frontmost hit object that
        // itself has a LineController. A hit on a child of a line does not count.
        EventSystem.current.RaycastAll(data, results);                          // 射线检测

        if (results.Count > 0)
        {
            for (int i = 0; i < results.Count; i++)
            {
                LineController line = results[i].gameObject.GetComponent<LineController>();
                if (line != null)
                {
                    return line;
                }
            }
        }
        return null;
    }

    public static void BoomImage(Card card)
    {
        card.ChangeIcon("Boom");
        card.Info.Type = CardType.Boom;
    }

    public static void RepealImage(Card card)
    {
        card.ChangeIcon("Repeal");
        card.Info.Type = CardType.Repeal;
    }

    public static void DisplacementImage(Card card)
    {
        card.ChangeIcon("Replace");
        card.Info.Type = CardType.Replace;
    }

   public static void btnMove(Button btn)
    {
        
    }
}
