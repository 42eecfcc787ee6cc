/*
 * Named animation groups set up in the inspector. RunAnimation finds the first UIAnimatorData
 * whose AnimatorName matches, starts each of its entries and runs the action after the group's
 * AnimationTime. An unknown name runs the action at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAnimator : BaseUIAnimator
{

    public List<UIAnimatorData> DataList = new List<UIAnimatorData>();

    public void RunAnimation(string _animatorName, Action _action)
    {
        bool isFind = false;
        foreach (var data in DataList)
        {
            if (data.AnimatorName == _animatorName)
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

    private void RunAnimation(UIAnimatorData _data, float _delayTime, Action _action)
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
        // The wait does not track entry delays or tween lengths; e.g. an entry with delay 0.2 and
        // time 0.5 in a group with AnimationTime 0.5 is still moving when the action runs.
        StartCoroutine(DelayFunction(_delayTime, _action));

    }
}
