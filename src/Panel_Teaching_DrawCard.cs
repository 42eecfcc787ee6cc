/*
 * Two-page tutorial dialog. Start opens it on page 1 with Next shown, Back hidden and the counter
 * at 1/2. Next and Back swap the active page and the active button, and set the counter to 2/2 or
 * 1/2. Both close controls play the click sound, run CardHelper.btnMove on themselves and close
 * the page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Panel_Teaching_DrawCard : BaseUIPage
{

    public Text NumberOfPags;
    Button Close1;
    Button Close2;
    Button Next;
    Button Back;

    GameObject pag1;
    GameObject pag2;
    public Panel_Teaching_DrawCard() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/Panel_Teaching_DrawCard";
    }


    protected override void Awake()
    {
        NumberOfPags = transform.Find("Static_Image_Bg/Button_Pages/Text_NumberPages").GetComponent<Text>();

        pag1 = transform.Find("Static_Image_Bg/Page01").gameObject;
        pag2 = transform.Find("Static_Image_Bg/Page02").gameObject;
        //关闭
        Close1 = transform.Find("Static_Image_Bg/Button_Close").GetComponent<Button>();
        Close1.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(Close1);
            CardHelper.btnMove(Close1);
            UIManager.Instance.ClosePage<Panel_Teaching_DrawCard>();
        });
        //关闭
        Close2 = transform.Find("Static_Image_Bg/Close").GetComponent<Button>();
        Close2.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(Close2);
            CardHelper.btnMove(Close2);
            UIManager.Instance.ClosePage<Panel_Teaching_DrawCard>();
        });

        //下一页
        Next = transform.Find("Static_Image_Bg/Button_Pages/Button_Next").GetComponent<Button>();
        Next.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(Next);
            CardHelper.btnMove(Next);
            pag2.SetActive(true);
            pag1.SetActive(false);

            // Hiding Next on the last page and Back on the first keeps the reader on page 1 or 2.
            // Back is assigned further down in Awake, but the lambda reads the field only when
            // clicked, so it is set by then.
            TestExtend.SetActive(Next,false);
            TestExtend.SetActive(Back,true);

            // The total of 2 is written by hand and must match the two page objects, pag1 and
            // pag2.
            NumberOfPags.text = 2.ToString()+"/"+2.ToString();
            
        });
        //上一页
        Back = transform.Find("Static_Image_Bg/Button_Pages/Button_Back").GetComponent<Button>();
        Back.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(Back);
            CardHelper.btnMove(Back);
            pag2.SetActive(false);
            pag1.SetActive(true);

            TestExtend.SetActive(Next, true);
            TestExtend.SetActive(Back, false);

            NumberOfPags.text = 1.ToString() + "/" + 2.ToString();
         
        });
    }

    protected override void Start()
    {
        // Start sets page 1 itself instead of relying on the prefab's initial active states.
        pag2.SetActive(false);
        pag1.SetActive(true);
        TestExtend.SetActive(Next, true);
        TestExtend.SetActive(Back, false);
      
        NumberOfPags.text = 1.ToString() + "/" + 2.ToString();
    }
}
