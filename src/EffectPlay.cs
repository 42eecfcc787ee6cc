/*
 * Plays Spine animations on the SkeletonGraphic found under a Card and reports completion through
 * a callback. The draw-card and boom animations call back from their track entry's Complete event.
 * The merge animation calls back after a fixed 0.5 second delay, whatever the animation's length.
 * skeletonAnimation is overwritten on each call, so it refers only to the latest card.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 播放特效
/// </summary>

public class EffectPlay : MonoBehaviour
{

    private SkeletonGraphic skeletonAnimation;

    public Spine.Unity.AnimationReferenceAsset DrawCardAnimation;
    public Spine.Unity.AnimationReferenceAsset MergeAnimation;
    public Spine.Unity.AnimationReferenceAsset BoomAnimation;


    /// <summary>
    /// 播放抽卡特效
    /// </summary>
    public void PlayDrawCard(Card card, System.Action callback)
    {
        // GetComponentInChildren also checks the card itself; if no SkeletonGraphic is found, the
        // next line throws.
        skeletonAnimation = card.GetComponentInChildren<SkeletonGraphic>();
        // The handler belongs to this play's track entry, so a later animation on the same card
        // does not fire it again.
        skeletonAnimation.AnimationState.SetAnimation(0, DrawCardAnimation, false).Complete += delegate (TrackEntry track)
        {
            //播放完成回调
            if (callback != null)
            {
                callback();
            }
        };
    }

    /// <summary>
    /// 播放合卡特效
    /// </summary>
    public void PlayMergeAnimation(Card card, System.Action callback)
    {
        skeletonAnimation = card.GetComponentInChildren<SkeletonGraphic>();
        // Setting track 0 replaces whatever was playing there; false plays the animation once
        // without looping.
        skeletonAnimation.AnimationState.SetAnimation(0, MergeAnimation, false);
        // The callback fires on a timer, not on animation completion, and never fires if this
        // object is deactivated or destroyed first.
        StartCoroutine(Finished(callback));
    }

    /// <summary>
    /// 播放爆炸特效
    /// </summary>
    public void PlayBoomAnimation(Card card, System.Action callback)
    {
        skeletonAnimation = card.GetComponentInChildren<SkeletonGraphic>();
        skeletonAnimation.AnimationState.SetAnimation(0, BoomAnimation, false).Complete += delegate (TrackEntry track)
        {
            //播放完成回调
            if (callback != null)
            {
                callback();
            }
        };
    }
    IEnumerator Finished(System.Action callback)
    {
        // WaitForSeconds uses scaled time, so a changed Time.timeScale stretches or shortens the
        // delay.
        yield return new WaitForSeconds(0.5f);
        if (callback != null)
        {
            callback();
        }
    }
}
