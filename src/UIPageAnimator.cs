/*
 * Same flow as UIAnimator, but groups are keyed by UIEDAnimatorData.AniType, so a page can play
 * its Enable or Disable group and continue once AnimationTime has elapsed. Without a matching
 * group the action runs immediately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// The required CanvasGroup lets Fade entries that target this object fade the whole page through
/// the group instead of a single Image.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class UIPageAnimator : BaseUIAnimator
{


    public List<UIEDAnimatorData> DataList = new List<UIEDAnimatorData>();

    public void RunAnimation(UIEDAnimatorData.AniType _aniType, Action _action)
    {
        bool isFind = false;
        foreach (var data in DataList)
        {
            if (data.aniType == _aniType)
            {
                isFind = true;
                RunAnimation(data, data.AnimationTime, _action);
                return;
            }
        }
        if (!isFind)
        {
            AnimationComplete(_action);
        }
    }

    private void RunAnimation(UIEDAnimatorData _data, float _delayTime, Action _action)
    {
        if (_data == null)
        {
            AnimationComplete(_action);
            return;
        }

        if (_data.InfoList == null || _data.InfoList.Count == 0)
        {
            AnimationComplete(_action);
            return;
        }

        foreach (var info in _data.InfoList)
        {
            RunAnimation(info);
        }
        StartCoroutine(DelayFunction(_delayTime, _action));

    }
}
