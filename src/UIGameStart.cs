/*
 * Runs the start menu page. Awake looks up its buttons and wires each one, Start adjusts the
 * layout and fills the level and gold texts, and Update rewrites the gold text every frame so
 * changes made on other pages show up. Pressing Start triggers the background page's SwitchAnim
 * and disables the other menu buttons until EnableTrue is called. Buttons that reach the platform
 * (remove ads, ranking, store) return without acting when GameLogic.isDebug is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class UIGameStart : BaseUIPage
{
    private Text Level, Text_Gold_Num;
    private Button setBtn;
    private Button playBtn;
    private Button notAdsBtn;
    private Button rankBtn;
    private Button praiseBtn;
    private Button skinBtn;

    /// <summary>
    /// The second message carries a {0} placeholder to be filled with a score through
    /// string.Format.
    /// </summary>
    private string[] msgArr = new string[] { "I am playing BallvsMonster Now,Join us!", "WOW,I Got {0} Scores,Come to Play with me!", "I am the high ranking on the leaderboard of this,Let's play together!" };
    public UIGameStart()
        : base(UIPageType.Normal, UIPageMode.NoHideBackGround, UIPageCollider.None)
    {

    }

    protected override string PrefabPathName()
    {
        return "Prefabs/CnUI/Cn_Panel_GameStart";
    }

    protected override void Awake()
    {
        Level = transform.Find("Anchor_TopLeft/Level/Text_Level").GetComponent<Text>();
        Text_Gold_Num = transform.Find("Anchor_TopRight/GoldCoin/Text_GoldCoin").GetComponent<Text>();
        setBtn = transform.Find("Button_Sitting").GetComponent<Button>();
        setBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(setBtn);
            CardHelper.btnMove(setBtn);
            UIManager.Instance.ShowPage<UIGameSetting>();

        });

        playBtn = transform.Find("Button_Start").GetComponent<Button>();
        playBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(playBtn);
            UIManager.Instance.GetPage<Panel_Background>().SwitchAnim();

            // Only the other menu buttons are disabled; playBtn itself stays enabled.
            EnableFalse();
        });

        notAdsBtn = transform.Find("Anchor_Left/Button_NoAds").GetComponent<Button>();
        notAdsBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(notAdsBtn);
            if (GameLogic.isDebug) return;
            // The remove-ads purchase uses product id bvm_removeads at a price of 3.99.
            PlatformUtil.Instance().OnBuyGoogs("bvm_removeads", double.Parse("3.99"), 0);
        });

        rankBtn = transform.Find("Button_Rank").GetComponent<Button>();
        rankBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(rankBtn);
            if (GameLogic.isDebug) return;
            PlatformUtil.Instance().OnShowRanking();
        });
        praiseBtn = transform.Find("Button_Praise").GetComponent<Button>();
        praiseBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(praiseBtn);
            if (GameLogic.isDebug) return;
            PlatformUtil.Instance().OnGoAppStore();
        });
        skinBtn = transform.Find("Button_Skin").GetComponent<Button>();
   skinBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(skinBtn);
            UIManager.Instance.ShowPage<UIGameSkin>();
        });
    }

    protected override void Start()
    {
        // The ranking button is hidden and the praise button is moved to x = 0, keeping its y and
        // z.
        TestExtend.SetActive(rankBtn,false);
        praiseBtn.transform.localPosition = new Vector3(0, praiseBtn.transform.localPosition.y, praiseBtn.transform.localPosition.z);
        // A stored NotAds value of 1 hides the remove-ads button.
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("NotAds") == 1)
        {
            notAdsBtn.gameObject.SetActive(false);
        }
        Text_Gold_Num.text = GameDataManager.PlayerGoldNum.ToString();
        Level.text = "等级 " + GameDataManager.Level.ToString();

    }
    /// <summary>
    /// Setting Button.enabled to false stops the buttons from reacting to clicks without hiding
    /// them.
    /// </summary>
    void EnableFalse()
    {
        setBtn.enabled = false;
        notAdsBtn.enabled = false;
        rankBtn.enabled = false;
        praiseBtn.enabled = false;
        skinBtn.enabled = false;
    }
    /// <summary>
    /// Reverses EnableFalse for the same five buttons.
    /// </summary>
    public void EnableTrue()
    {
        setBtn.enabled = true;
        notAdsBtn.enabled = true;
        rankBtn.enabled = true;
        praiseBtn.enabled = true;
        skinBtn.enabled = true;
    }

    public override void Update()
    {

        Text_Gold_Num.text = GameDataManager.PlayerGoldNum.ToString();
    }

    /// <summary>
    /// 当页面关闭时的通知
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
