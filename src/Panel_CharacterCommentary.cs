/*
 * Character commentary popup that, when it starts, plays an appearance sound, sets
 * TheSpeceBallData.isChar and shows one random line from msgArr. The close button closes it at
 * once. Update also closes it about 0.2 seconds after TheSpeceBallData.isCharFinish becomes true,
 * which happens when ButtoEvent.isDownCharacter is set; that delayed path also clears both isChar
 * and isCharFinish.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_CharacterCommentary : BaseUIPage
{
    bool isAppear;
    Button Close1;
    Text text;
    float time;
    private string[] msgArr = { "我感觉我们可以踢飞这些外星小丑的屁股，哦~等等，他们好像没有屁股这种结构。", "怕输的人已经输了，伙计。让咱们火力全开！", "或许咱们可以通过某种冒绿光的石头一劳永逸的解决这些小怪物", "也许这些滑稽的外星人来自你的床底。" };
    public Panel_CharacterCommentary() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None) { }

    protected override string PrefabPathName() { return "Prefabs/UI/Panel_CharacterCommentary"; }

    protected override void Awake()
    {
        text = transform.Find("Image_Commentary/Text_Commentary").GetComponent<Text>();
        Close1 = transform.Find("ButtonClose").GetComponent<Button>();
        Close1.onClick.AddListener(() =>
        {
            TheSpeceBallData.isCharFinish = true;
            TestExtend.PlayAudio(Close1);
            UIManager.Instance.ClosePage<
            Panel_CharacterCommentary>();
        });
    }

    protected override void Start()
    {
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_CharacterAppear);
        TheSpeceBallData.isChar = true;
        isAppear = true;
        RandomText();
    }

    void RandomText()
    {
        // The int overload of Random.Range excludes its maximum, so n runs from 0 to 3, one index
        // for each of the four lines.
        int n = Random.Range(0, msgArr.Length);
        text.text = string.Format(msgArr[n]);
    }

    public override void Update()
    {
        if (ButtoEvent.isDownCharacter)
        {
            UIManager.Instance.ClosePage<Panel_TeachFinger>();
            TheSpeceBallData.isCharFinish = true;
        }

        if (TheSpeceBallData.isCharFinish)
        {
            // For example, at 60 frames per second time passes 0.2 after about 12 frames, and then
            // the page closes and both flags are reset.
            time += Time.deltaTime;
            if (time >= 0.2f)
            {
                time = 0;
                UIManager.Instance.ClosePage<Panel_CharacterCommentary>();
                TheSpeceBallData.isChar = false;
                TheSpeceBallData.isCharFinish = false;
            }
        }
    }

}
