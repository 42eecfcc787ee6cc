/*
 * Plays the logo splash and then loads the scene at build index 1. The Logo image animates first;
 * then each LogoData entry becomes a clone of that image that plays the same tweens after the one
 * before it. Update counts time until every logo has had its turn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class LogoCtrl : MonoBehaviour
{
    private Image logoBg;
    private Image logoImge;

    public List<LogoData> logoDatas;
    public LogoAnimationData logoAnimationData;
    public Color bgColor =  Color.white;

    private float curTimes;
    private float targetTimes;

    // Use this for initialization
    private void Awake()
    {

        // Requires children named Background and Logo with Image components; otherwise Find
        // returns null and this throws.
        logoBg = transform.Find("Background").GetComponent<Image>();
        logoImge = transform.Find("Logo").GetComponent<Image>();
    }

    private void Start()
    {
        logoBg.color = bgColor;
        //开始为第一个logo
        if (logoAnimationData.isUseColor)
        {
            logoImge.color = logoAnimationData.startColor;
            logoImge.DOColor(logoAnimationData.endColor, logoAnimationData.animationTimes);
        }

        if (logoAnimationData.isUseMove)
        {
            logoImge.transform.localPosition = logoAnimationData.startPosition;
            logoImge.transform.DOLocalMove(logoAnimationData.endPosition, logoAnimationData.animationTimes);
        }

        if (logoAnimationData.isUseScale)
        {
            logoImge.transform.localScale = logoAnimationData.startScale;
            logoImge.transform.DOScale(logoAnimationData.endScale, logoAnimationData.animationTimes);
        }

        //以后的logo: each plays after the one before it

        for (int i = 0; i < logoDatas.Count; i++)
        {
            // Entry i waits (i + 1) durations: with animationTimes 2 the clones start at 2, 4 and
            // 6 seconds.
            float delay = logoAnimationData.animationTimes * (i + 1);
            // The clone copies the Logo image as it is now, then gets its own sprite, tint,
            // position and size.
            GameObject go = GameObject.Instantiate(logoImge.gameObject, transform);
            Image img = go.GetComponent<Image>();
            img.sprite = logoDatas[i].logo;
            img.color = logoDatas[i].logoColor;
            if (logoDatas[i].isUsePosition)
            {
                go.transform.localPosition = logoDatas[i].logoPosition;
            }

            if (logoDatas[i].isNativeSize)
            {
                img.SetNativeSize();
            }
            else
            {
                (img.transform as RectTransform).sizeDelta = logoDatas[i].logoSize;
            }

            if (logoAnimationData.isUseColor)
            {
                // With color tweening on, startColor replaces the entry's logoColor set above.
                img.color = logoAnimationData.startColor;
                img.DOColor(logoAnimationData.endColor, logoAnimationData.animationTimes).SetDelay(delay);
            }

            if (logoAnimationData.isUseMove)
            {
                img.transform.localPosition = logoAnimationData.startPosition;
                img.transform.DOLocalMove(logoAnimationData.endPosition, logoAnimationData.animationTimes).SetDelay(delay);
            }

            if (logoAnimationData.isUseScale)
            {
                img.transform.localScale = logoAnimationData.startScale;
                img.transform.DOScale(logoAnimationData.endScale, logoAnimationData.animationTimes).SetDelay(delay);
            }
        }
        
        // Total time covers the first logo plus every entry, so 2 seconds and 3 entries give 8
        // seconds; a zero or negative duration falls back to 1 second.
        targetTimes = logoAnimationData.animationTimes * (logoDatas.Count + 1);
        if (logoAnimationData.animationTimes <= 0)
        {
            targetTimes = 1;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        curTimes += Time.deltaTime;
        if (curTimes >= targetTimes)
        {
            // Once the total is reached, scene 1 is loaded.
            SceneManager.LoadScene(1);
        }
    }
}
