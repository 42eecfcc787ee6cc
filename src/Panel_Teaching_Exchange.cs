/*
 * Single-page tutorial dialog with two close controls, the corner button and the Close object.
 * Each one plays the click sound, runs CardHelper.btnMove on itself and closes the page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Panel_Teaching_Exchange : BaseUIPage
{
    Button Close1;
    Button Close2;

    public Panel_Teaching_Exchange() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/Panel_Teaching_Exchange";
    }


    protected override void Awake()
    {
        //关闭
        Close1 = transform.Find("Static_Image_Bg/Button_Close").GetComponent<Button>();
        Close1.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(Close1);
            CardHelper.btnMove(Close1);
            UIManager.Instance.ClosePage<Panel_Teaching_Exchange>();
        });
        //关闭
        Close2 = transform.Find("Static_Image_Bg/Close").GetComponent<Button>();
        Close2.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(Close2);
            CardHelper.btnMove(Close2);
            UIManager.Instance.ClosePage<Panel_Teaching_Exchange>();
        });
        
    }

}
