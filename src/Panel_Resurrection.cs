/*
 * Revive offer shown when a run ends. Start disables the pause button, sets isRevice and stores
 * HaveGame = 0. It shows the ad and first gold buttons when reviveCount is 2, or only the second
 * gold button when it is 1. The gold revives check the balance against the matching price and open
 * UIGameSkin if it falls short. Otherwise they deduct and save PlayerGoldNum, call
 * BlockManager.Recive with ReciveNum, set isContinue and re-enable the pause button. Skip closes
 * the page and, outside debug, shows an interstitial and enters the Over state.
 */
using UnityEngine;
using UnityEngine.UI;


public class Panel_Resurrection : BaseUIPage
{
    Button reviveAdsBtn;
    Button reviveGold1Btn;
    Button reviveGold2Btn;
    Button skipBtn;
    public Panel_Resurrection() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    {

    }

    protected override string PrefabPathName()
    {
        return "Prefabs/CnUI/Cn_Panel_Resurrection";
    }

    protected override void Awake()
    {
        //广告复活
        reviveAdsBtn = transform.Find("Static_Image_Bg/FirstRevive/Button_AdsRevive").GetComponent<Button>();
        reviveAdsBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(reviveAdsBtn);
            ////视频广告 复活
            if (GameLogic.isDebug)
            {
                // Debug revives at once, as the gold path does. Otherwise only a rewarded video is
                // requested, and this handler does nothing more.
                BlockManager.Instance.Recive(TheSpeceBallData.ReciveNum);
                TheSpeceBallData.isContinue = true;
                UIManager.Instance.GetPage<UIGameRun>().PauseBtn(true);
            }
            else
            {
                PlatformUtil.Instance().OnShowAdRewarded("ReviveReward", "VIDEO_AD_1");
            }
        });


        //复活需要的金币1
        reviveGold1Btn = transform.Find("Static_Image_Bg/FirstRevive/Button_GoldRevive").GetComponent<Button>();
        reviveGold1Btn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(reviveGold1Btn);
            // Example: with 10 gold and a price of 20, the skin page opens and nothing is deducted
            // or revived.
            if (GameDataManager.PlayerGoldNum < TheSpeceBallData.FirstRevivePrice)
            {
                UIManager.Instance.ShowPage<UIGameSkin>();
                return;
            }

            if (!GameLogic.isDebug)
            {
                // The event is only reported outside debug; the revive itself runs in both builds.
                PlatformUtil.Instance().OnTDEvent("使用20金币复活");
            }

            GameDataManager.PlayerGoldNum -= TheSpeceBallData.FirstRevivePrice;
            // The reduced balance is saved before the revive is applied.
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerGoldNum", GameDataManager.PlayerGoldNum);
            BlockManager.Instance.Recive(TheSpeceBallData.ReciveNum);
            TheSpeceBallData.isContinue = true;
            UIManager.Instance.GetPage<UIGameRun>().PauseBtn(true);
        });


        //复活需要的金币2
        reviveGold2Btn = transform.Find("Static_Image_Bg/SecondRevive/Button_GoldRevive").GetComponent<Button>();
        reviveGold2Btn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(reviveGold2Btn);
            if (GameDataManager.PlayerGoldNum < TheSpeceBallData.SecondRevivePrice)
            {
                UIManager.Instance.ShowPage<UIGameSkin>();
                return;
            }

            if (!GameLogic.isDebug)
            {
                PlatformUtil.Instance().OnTDEvent("使用30金币复活");
            }

            GameDataManager.PlayerGoldNum -= TheSpeceBallData.SecondRevivePrice;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerGoldNum", GameDataManager.PlayerGoldNum);
            BlockManager.Instance.Recive(TheSpeceBallData.ReciveNum);
            TheSpeceBallData.isContinue = true;
            UIManager.Instance.GetPage<UIGameRun>().PauseBtn(true);
        });



        //跳过复活按钮
        skipBtn = transform.Find("Static_Image_Bg/Button_Close").GetComponent<Button>();
        skipBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(skipBtn);
            UIManager.Instance.ClosePage<Panel_Resurrection>();

            // In debug the SDK callback receives the message "Interstitial Skip" in place of a
            // real ad, and this handler does not enter the Over state itself.
            if (GameLogic.isDebug)
            {
                Singleton<GameSdkManager>.Instance.SDKCallBack(string.Format("{0} {1}", "Interstitial", "Skip"));
                return;
            }
            GameDataManager.Instance.lastInterstitialDate = System.DateTime.Now;
            PlatformUtil.Instance().OnShowAdInterstitial("INTER_AD_2");//继续插屏广告
            GameStateManager.Instance.EnterNextState(GameStateEnum.Over);

        });
    }

    protected override void Start()
    {
        // The pause button stays off while this page is up. The gold revives and the debug ad path
        // turn it back on.
        UIManager.Instance.GetPage<UIGameRun>().PauseBtn(false);


        TheSpeceBallData.isRevice = true;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("HaveGame", 0);

        // Any other reviveCount leaves all three buttons in whatever active state they already
        // had.
        if (GameDataManager.reviveCount == 2)
        {
            TestExtend.SetActive(reviveAdsBtn.transform, true);
            TestExtend.SetActive(reviveGold1Btn.transform, true);
            TestExtend.SetActive(reviveGold2Btn.transform, false);
        }
        else if (GameDataManager.reviveCount == 1)
        {
            TestExtend.SetActive(reviveAdsBtn.transform, false);
            TestExtend.SetActive(reviveGold1Btn.transform, false);
            TestExtend.SetActive(reviveGold2Btn.transform, true);
        }
    }

    public override void Update()
    {
    }
}
