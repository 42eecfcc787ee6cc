/*
 * Tutorial card for a special block. ChangeIcon(Num) loads the sprite named by PlayerTeachs entry
 * Num from the SpecialBlock resources folder and shows message Num - 1. Start sets isTeach. Ok
 * closes the page and sets isTeachFinish, and once that flag is set Update clears both flags after
 * 0.05 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Teach : BaseUIPage
{
    private Button Button_Ok;
    private Image ImageTeach;
    private Text textTeach;
    string[] msgArr = {"炸弹怪物: 消灭该怪物之后会对其周围的其他怪物造成一定的伤害.",
        "棱镜水晶:经过棱镜水晶的小球会分裂成两个，但是复制品在碰撞结束后并不稳定",
        "精英怪物:该怪物拥有高额的血量并且在被消灭后还会分裂成两个小怪物",
        "混沌怪物: 小心这个怪物它会吞噬你的弹药小球，有些时候您最好利用炸弹怪物来炸掉它"
    };

    float time;

    public Panel_Teach() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    {

    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/Panel_Teach";
    }

    protected override void Awake()
    {
        ImageTeach = transform.Find("Image_Box").GetComponent<Image>();
        textTeach = transform.Find("Static_Image/Text_Description").GetComponent<Text>();
        Button_Ok = transform.Find("Button_Ok").GetComponent<Button>();
        Button_Ok.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(Button_Ok);
            UIManager.Instance.ClosePage<Panel_Teach>();
            TheSpeceBallData.isTeachFinish = true;
        });

    }

    protected override void Start()
    {
        TheSpeceBallData.isTeach = true;
    }

    public override void Update()
    {
        if (TheSpeceBallData.isTeachFinish)
        {
            time += Time.deltaTime;
            if (time >= 0.05f)
            {
                time = 0;
                TheSpeceBallData.isTeach = false;
                TheSpeceBallData.isTeachFinish = false;
            }
        }
    }

    public void ChangeIcon(int Num)
    {
        PlayerTeach playerTeach = PlayerTeachs.Instance.GetPlayerDefByLevel(Num);
        string tempPath = "Prefabs/Block/SpecialBlock/" + playerTeach.Path;
        // If no sprite exists at the path, Resources.Load gives null and the image is assigned a
        // null sprite.
        Sprite spriteIcon = Resources.Load(tempPath, typeof(Sprite)) as Sprite;
        ImageTeach.sprite = spriteIcon;
        ImageTeach.SetNativeSize();
        // string.Format with no arguments returns the message as is. Num must be 1 to 4, since any
        // other value indexes outside msgArr.
        textTeach.text = string.Format(msgArr[Num - 1]);

    }
}
