/*
 * Sets two static flags to true whenever a pointer goes down on an object carrying this
 * EventTrigger subclass. The flags are shared by every instance, and nothing here sets them back
 * to false.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtoEvent : EventTrigger
{
    public static bool isDown = false;

    public static bool isDownCharacter = false;
    //按下
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        isDown = true;
        isDownCharacter = true;
        Debug.Log("按下" + gameObject.name);
    }
    //抬起
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
    }
    //移出
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
    }
    //移入
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
    }
}
