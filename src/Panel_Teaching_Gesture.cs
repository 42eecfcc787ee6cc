/*
 * Gesture tutorial page. Its only handler, on the Close button, plays the click sound, runs
 * CardHelper.btnMove and closes the page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Panel_Teaching_Gesture : BaseUIPage
{

    Button Close1;
    Button Close2;

    Image Finger;
    Image EndPotation;
    public Panel_Teaching_Gesture() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
       return "Prefabs/UI/Panel_Teaching_Gesture";
    }

    protected override void Awake()
    {
        Finger= transform.Find("Image_Gesture").GetComponent<Image>();
        // Finger and EndPotation both resolve to the same Image_Gesture component.
        EndPotation = transform.Find("Image_Gesture").GetComponent<Image>();
        //关闭
        Close2 = transform.Find("Close").GetComponent<Button>();
        Close2.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(Close2);
            CardHelper.btnMove(Close2);         
            UIManager.Instance.ClosePage<Panel_Teaching_Gesture>();
        });
    }


    protected override void Start()
    {
    }
}
