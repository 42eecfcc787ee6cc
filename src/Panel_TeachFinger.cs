/*
 * Finger tutorial overlay. It closes either when its Close button is clicked or, in Update, on any
 * frame where ButtoEvent.isDown is true.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Panel_TeachFinger : BaseUIPage
{
    LongPressOrClickEventTrigger Close2;
    public Text NumberOfPags;
    Button Close1;

    GameObject pag1;
    GameObject pag2;
    public Panel_TeachFinger() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/CnUI/Cn_Panel_TeachFinger";
    }

    protected override void Awake()
    {
        Close1 = transform.Find("Close").GetComponent<Button>();
        Close1.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(Close1);
            UIManager.Instance.ClosePage<Panel_TeachFinger>();
        });
        // Close2 reads a LongPressOrClickEventTrigger from the same Close object that Close1 uses.
        Close2 = transform.Find("Close").GetComponent<LongPressOrClickEventTrigger>();



    }


    protected override void Start()
    {

    }


    public override void Update()
    {
        // ClosePage is requested on every frame the flag holds, because this code never clears it.
        if (ButtoEvent.isDown)
        {
            UIManager.Instance.ClosePage<Panel_TeachFinger>();
        }
    }
}
