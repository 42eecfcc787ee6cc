/*
 * Plays one tween described by a UIAnimatorInfo, on this object or on a chosen target, once that
 * entry's delay has passed. DOTween handles move, scale, Image color and fade. Subclasses pick a
 * group of entries, call RunAnimation for each one, and then use DelayFunction to run a completion
 * action after the group's total time. Both the per-entry delay and the completion wait are
 * coroutines on this component, so the object must be active when they start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class BaseUIAnimator : MonoBehaviour
{

    /// <summary>
    /// 执行动画
    /// </summary>
    /// <param name="_info"></param>
    public void RunAnimation(UIAnimatorInfo _info)
    {
        // A coroutine cannot start on an inactive GameObject, so the object is switched on before
        // StartCoroutine is reached.
        if (!transform.gameObject.activeSelf)
            transform.SetActive(true);
        Transform target;
        // None and Self both animate this object's own transform, while every other target type
        // uses the Target field.
        if (_info.targetType == UIAnimatorInfo.AniTargetType.None || _info.targetType == UIAnimatorInfo.AniTargetType.Self)
        {
            target = transform;
        }
        else
        {
            // Target is read only for target types other than None and Self; an entry that
            // leaves it unassigned is skipped below.
            target = _info.Target != null ? _info.Target.transform : null;
        }
        if (target == null)
        {
            return;
        }
        if (_info.aniType == UIAnimatorInfo.AniType.None)
        {
            return;
        }

        // The start value is applied only when the delay ends, so the target keeps its current
        // look during the delay.
        StartCoroutine(DelayFunction(_info.delayTime, delegate ()
        {
            if (_info.aniType == UIAnimatorInfo.AniType.Move)
            {
                target.localPosition = _info.StartPosition;
                target.DOLocalMove(_info.EndPosition, _info.AniTime);
            }
            else if (_info.aniType == UIAnimatorInfo.AniType.Scale)
            {
                target.localScale = _info.StartScale;
                target.DOScale(_info.EndScale, _info.AniTime);
            }
            else if (_info.aniType == UIAnimatorInfo.AniType.Color)
            {
                // Color works only on an Image, and without one the entry does nothing.
                Image image = target.GetComponent<Image>();
                if (image == null)
                {
                    return;
                }
                image.color = _info.StartColor;
                image.DOColor(_info.EndColor, _info.AniTime);
            }
            else if (_info.aniType == UIAnimatorInfo.AniType.Fade)
            {
                // A CanvasGroup takes priority and fades all children together. If neither a
                // CanvasGroup nor an Image is present, the entry does nothing.
                CanvasGroup group = target.GetComponent<CanvasGroup>();
                if (group != null)
                {
                    group.alpha = _info.StartFade;
                    group.DOFade(_info.EndFade, _info.AniTime);
                    return;
                }

                Image image = target.GetComponent<Image>();
                if (image != null)
                {
                    // A zero-length tween sets the start alpha at once before the real fade
                    // begins.
                    image.DOFade(_info.StartFade, 0f);
                    image.DOFade(_info.EndFade, _info.AniTime);
                    return;
                }

            }
        }));


    }

    /// <summary>
    /// 动画执行结束
    /// </summary>
    /// <param name="_action"></param>
    protected void AnimationComplete(System.Action _action)
    {
        // A null action is allowed, so callers may run an animation with no completion step.
        if (_action == null)
        {
            return;
        }
        _action();
    }

    /// <summary>
    /// 延迟动画
    /// </summary>
    /// <param name="_delayTime"></param>
    /// <param name="_action"></param>
    /// <returns></returns>
    protected IEnumerator DelayFunction(float _delayTime, System.Action _action)
    {
        yield return new WaitForSeconds(_delayTime);
        AnimationComplete(_action);
    }
}
