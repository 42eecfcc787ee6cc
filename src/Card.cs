/*
 * Defines a draggable UI card and its data. While dragged, the card follows the pointer and
 * highlights the unfilled LineController beneath it. On release over a line that accepts drops, it
 * disables its own dragging, sets static flags on CardManager and Twenty48Data, hands itself to
 * the line through CheckSecondUI and records its value and type in CardManager. Otherwise it snaps
 * back to GameParentManager.TheFirstCard's position.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CardInfo
{
    public CardType Type;                         //卡牌种类
    public int Value = 2;                         //卡牌数值
    public int AllPowerValue = 1;
}

public class Card : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    private Image imageIcon;   //卡牌类型图
    private Image imageSelf;   //卡牌自身

    private Vector3 initial;

    /// <summary>
    /// Both are copied from LineController.LineBackNum in CheckSecondUI; the Boom one changes only
    /// when a Boom card is placed.
    /// </summary>
    public static int LineBackNum=0;
    public static int LineBackBoomNum=0;                  
    /// <summary> 获取当前卡牌所在的线 </summary>
    [HideInInspector]
    public LineController curLine;

    public CardType type;                         //卡牌种类
    public CardInfo Info = new CardInfo();

    void Awake()
    {
        imageSelf = GetComponent<Image>();
        // Needs a child named "Image" with an Image component, or Find returns null and this line
        // throws.
        imageIcon = transform.Find("Image").GetComponent<Image>();
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(eventData.position);
        // Z is set to 0 so the card stays on the z = 0 plane instead of at the camera's depth.
        this.transform.position = new Vector3(pos.x, pos.y, 0);

        LineController temp = CardHelper.GetRaycastLine(eventData.position);                 //判断拖动出鼠标时射线检测是否检测到UI
        // Switches off the previous highlight when the pointer leaves that line. curLine keeps
        // pointing at it until another unfilled line is found.
        if (curLine != temp && curLine != null)                            //判断检测的UI是否是原UI
        {
            curLine.SetIsActive(false);
        }

        if (temp != null && temp.isFull == false)                          //若检测到了未满的线，激活该线
        {
            curLine = temp;
            temp.SetIsActive(true);
            Debug.Log(temp);
        }

    }

    public void OnPointerDown(PointerEventData eventData)
    {

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (curLine != null)
        {
            curLine.SetIsActive(false);
        }
        LineController temp = CardHelper.GetRaycastLine(eventData.position);                 //判断抬起鼠标时射线检测是否检测到UI
        // A drop needs all four conditions plus a line that is not full; otherwise execution falls
        // through to the snap-back at the end.
        if (temp != null && temp.isMerge == false&&temp.isAnimationfinish==true&&Twenty48Data.SpecCanDrag==true)                          //判断检测的UI是否存在该组件
        {
            CardManager.isOpenRecive = true;
            if (temp.isFull == false)
            {
                temp.isBoom = false;
                Twenty48Data.isCanDraw = true;
                temp.isAnimationfinish = false;
                Twenty48Data.isCanPause = true;
                Twenty48Data.isCanRepeal = true;
                transform.localScale = new Vector3(1f, 1f, 1f);
                CardManager.isCreatNewCard = true;
                CardManager.isCreatCard = true;
                // A disabled component gets no further pointer events from the EventSystem, so a
                // placed card stays put until CanDrag is called.
                UnableDrag();
                CheckSecondUI(eventData.position);
                CardManager.CurDragValue = Info.Value;
                CardManager.SpecialCard = Info.Type;
                return;
            }
        }

        transform.position = GameParentManager.TheFirstCard.transform.position;
    }

    public void CanDrag()
    {
        this.enabled = true;
    }


    /// <summary> 不让当前卡牌响应拖拽事件 </summary>
    public void UnableDrag()
    {
        this.enabled = false;
    }
    /// <summary> 放大 </summary>
    public void BigAnimation()
    {
        this.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
    }

    /// <summary> 缩小 </summary>
    public void SmallAnimation()
    {
        this.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary> 将 自己 设为第一级 </summary>
    public void SetOrderFirst()
    {
        this.transform.SetAsFirstSibling();
    }

    /// <summary> 将 自己 设为最后一级 </summary>
    public void SetOrderLast()
    {
        this.transform.SetAsLastSibling();
    }
    /// <summary> 排序 检测UI</summary>
    public void CheckSecondUI(Vector2 pos)
    {
        LineController line = CardHelper.GetRaycastLine(pos);
        if (line != null)
        {
            UIWorkerSlotEffect effect = line.GetComponent<UIWorkerSlotEffect>();
            if (effect != null)
            {
                // line.AddCard runs only after AddChild's callback and then the size tween on this
                // transform have finished. line.text() and the LineBackNum copies run at once,
                // before the card is added.
                effect.AddChild(gameObject, true, (() =>
                {
                    // 添加进去之后， 这个时候还不隐藏特效
                    effect.SetSizeWithTween1(transform, (() =>
                    {
                        // 特效隐藏 再 隐藏纸牌图片
                        line.AddCard(this);
                    }));
                }));
               line.text();

                LineBackNum = LineController.LineBackNum;
                if(Info.Type==CardType.Boom)
                {
                    LineBackBoomNum = LineController.LineBackNum;
                }
                
                
                
            }
        }

    }
    public void ChangeIcon(string SpecialName)         //改变牌上图片
    {
        //根据name获取资源
        string path = "Card/SpecialCard/" + SpecialName;
        // Loads for example "Card/SpecialCard/Boom" from Resources. A missing sprite leaves the
        // icon, already made visible by ImageAppear, with a null sprite.
        Sprite sprite = Resources.Load(path, typeof(Sprite)) as Sprite;

        CardHelper.ImageAppear(imageIcon);                //图片显示
        imageIcon.sprite = sprite;
    }
    public void ChangeSelf(string SpecialName)         //改变自身图片
    {
        //根据name获取资源
        string path = "Card/SpecialCard/" + SpecialName;
        Sprite sprite = Resources.Load(path, typeof(Sprite)) as Sprite;

        imageSelf.sprite = sprite;
    }
}
