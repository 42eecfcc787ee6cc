/*
 * Rating prompt with two buttons. Ok closes the page and, outside debug, sends the player to the
 * app store through PlatformUtil. Close only closes the page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using LitJson;

public class UIGameEvaluate : BaseUIPage
{
    /// <summary>
    /// 打开好评
    /// </summary>
    Button okBtn;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    Button closeBtn;

    public UIGameEvaluate() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    {

    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameEvaluate";
    }

    protected override void Awake()
    {
      
        okBtn = transform.Find("Static_Image_Bg/Star/Button_Ok").GetComponent<Button>();
        okBtn.onClick.AddListener(() =>
       {
           // The page is closed before the debug check, so it closes in both builds.
           UIManager.Instance.ClosePage<UIGameEvaluate>();
           if (GameLogic.isDebug)
           {
               return;
           }
           PlatformUtil.Instance().OnGoAppStore();
       });

        closeBtn = transform.Find("Static_Image_Bg/Button_Close").GetComponent<Button>();

        closeBtn.onClick.AddListener(() =>
        {
            UIManager.Instance.ClosePage<UIGameEvaluate>();
        });
    }
}
