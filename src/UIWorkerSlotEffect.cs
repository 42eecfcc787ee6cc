/*
 * Keeps the ordered list of card objects shown in one row and moves, scales and stacks them with
 * DOTween. LineController adds cards through AddChild or AddChild2 and takes them out through
 * RemoveChild. The add and tween entry points run their work inside a coroutine from
 * Core.Instance.Such instead of at once, and their callbacks fire after short WaitForSeconds
 * delays. A card's index in listChild decides its slot, counted downward from tran_FirstPos.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIWorkerSlotEffect : MonoBehaviour
{

    /// <summary>
    /// 卡片子对象
    /// </summary>
    [HideInInspector]
    public List<GameObject> listChild = new List<GameObject>();

    /// <summary>
    /// 第一个位置
    /// </summary>
    [Tooltip("第一个位置")]
    public Transform tran_FirstPos;

    public Transform CardFinalParent;

    [Tooltip("工人动画时间")]
    public float durationTime = 0.1f;

    /// <summary>
    /// 刷新卡牌
    /// </summary>
    public void RefreshChild()
    {
        listChild.Clear();
    }

    /// <summary>
    /// Only drops the object from the list; the two-argument overload also destroys it.
    /// </summary>
    public void RemoveChild(GameObject card)
    {
        listChild.Remove(card);
    }

    private float CalculateSize(int index)
    {
        // Cards further from the top shrink: size is the first slot's X scale minus (sqrt(count −
        // index) − 1) / 5. With five cards and a first scale of 1, index 1 gives 1 − 0.2 = 0.8,
        // and the last card keeps the full scale.
        float sqrtSize = Mathf.Sqrt(listChild.Count - index) - 1;
        float size = tran_FirstPos.localScale.x - sqrtSize / 5;
        return size;
    }

    /// <summary>
    /// 设置物体大小(第index个卡牌，从0开始)
    /// </summary>
    private void SetSize(Transform child, int index)
    {
        float size = CalculateSize(index);
        child.localScale = new Vector2(size, size);
    }

    /// <summary>
    /// 通过tween动画实现改变卡牌大小
    /// </summary>
    /// <param name="obj"></param>
    public void SetSizeWithTween(Transform obj, Action callback)
    {
        StartCoroutine(Core.Instance.Such(() =>
        {
            SetSizeWithTween1(obj, callback);
        }));
    }

    public void SetSizeWithTween1(Transform child, Action callback)
    {
        // Squashes the Y scale to 0.8 over 0.5 s; Big runs the callback after the same 0.5 s.
        child.DOScaleY(0.8f, 0.5f);
        StartCoroutine(Big(callback));
    }

    private IEnumerator Big(Action callback)
    {
        yield return new WaitForSeconds(0.5f);

        if (callback != null)
        {
            callback();
        }
    }

    public void SetCardPosWithTween(GameObject obj, GameObject obj2,Action callback)
    {
        StartCoroutine(Core.Instance.Such(() =>
        {
            SetCardPosWithTween1(obj, obj2, callback);
        }));
    }

    /// <summary>
    /// 转换新的卡牌
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    private void CalculatePos(int index, out float x, out float y)
    {
        float sqrtSize = Mathf.Sqrt(listChild.Count - index) - 1;
        // Example: with four cards from index to the end, sqrtSize is 1, x is 100 / (√3 − 1) ≈
        // 136.6 and y is 10; the last card gives 0 for both.
        x = sqrtSize * 100 / (Mathf.Sqrt(sqrtSize + 2) - 1);
        y = sqrtSize * 10;
    }

    /// <summary>
    /// 设置位置
    /// </summary>
    /// <param name="obj">Object.</param>
    private void SetPosWithTween(GameObject obj)
    {
        // The target is the slot of the last listed card, which AddChild1 has just appended: with
        // three cards and a YOffset of 50, it lies 100 below tran_FirstPos.
        Vector3 targetPos = new Vector3(tran_FirstPos.localPosition.x, tran_FirstPos.localPosition.y - Twenty48Data.YOffset *(listChild.Count-1));
        obj.transform.DOLocalMove(targetPos, 0.3f);
    }


    
    public void SetCardPosWithTween1(GameObject obj, GameObject obj2,Action CallBack)
    {
        // Lifts obj, then squashes obj2; CallBack fires once, after both tweens.
        Sequence seq = DOTween.Sequence();
        seq.Append(obj.transform.DOLocalMoveY(obj.transform.localPosition.y+(Twenty48Data.YOffset * 1), 1));
        seq.Append(obj2.transform.DOScaleY(0, 1));
        seq.AppendCallback(() => StartCoroutine(CardTweenFinished(CallBack)));
    }

    private IEnumerator CardTweenFinished(Action callback)
    {
        yield return new WaitForSeconds(0.1f);

        if (callback != null)
        {
            callback();
        }
    }

    private float CalculateLimitDistance()
    {
        // Width left in this row's rect once the first slot's width is taken out.
        return GetComponent<RectTransform>().rect.width - tran_FirstPos.GetComponent<RectTransform>().rect.width;
    }

    /// <summary>
    /// 添加卡牌
    /// </summary>
    public void AddChild(GameObject obj, bool withAnim ,Action callback)
    {
        StartCoroutine(Core.Instance.Such(() =>
        {
            AddChild1(obj, withAnim,callback);
        }));
        
    }

    public void AddChild2(GameObject obj)
    {
        StartCoroutine(Core.Instance.Such(() =>
        {
            AddChild3(obj);
        }));

    }

    public void AddChild3(GameObject obj)
    {
        obj.transform.SetAsLastSibling();
        obj.transform.localScale = new Vector3(1, 1, 1);
        listChild.Add(obj);
    }

    public void AddChild1(GameObject obj, bool withAnim,Action callback)
    {
        // Re-parents the object under CardFinalParent before listing it, unlike AddChild3, which
        // only reorders and rescales an object already in place.
        obj.transform.SetParent(CardFinalParent);
        obj.transform.SetAsLastSibling();
        obj.transform.localScale = new Vector3(1, 1, 1);
        listChild.Add(obj);
        DoAddChild(obj, withAnim,callback);
    }


    private void DoAddChild(GameObject obj, bool withAnim,Action callback)
    {
        if (withAnim)
        {
            SetPosWithTween(obj);
        }
        // The callback runs 0.1 s later whether or not the move tween is played.
        StartCoroutine(TweenFinished(callback));
    }

    /// <summary>
    /// 移除卡牌
    /// </summary>
    public void RemoveChild(GameObject obj, Action callback)
    {
        listChild.Remove(obj);
        Destroy(obj);
        DoRemoveChild(obj, callback);
    }

    private void DoRemoveChild(GameObject obj, Action callback)
    {
    }

    public IEnumerator TweenFinished(Action callback)
    {
        yield return new WaitForSeconds(0.1f);

        if (callback != null)
        {
            callback();
        }
    }
}
