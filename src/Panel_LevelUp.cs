/*
 * Level-up banner. Start plays the level-up music, shows GameDataManager.Level and sets
 * TheSpeceBallData.isLevel. While that flag is set, Update adds up frame time. After 2 seconds it
 * resets the timer, closes the page, clears the flag and resumes the balls through
 * UIGameRun.ContinueBall.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_LevelUp : BaseUIPage
{
    Button Close1;
    Button Close2;
    Text Level;
    bool isLevel;
    float time;
    public Panel_LevelUp() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    {

    }

    protected override string PrefabPathName()
    {
        return "Prefabs/CnUI/Cn_Panel_LevelUp";
    }

    protected override void Awake()
    {
        Level = transform.Find("Text_Level").GetComponent<Text>();
    }

    protected override void Start()
    {
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_LevelUp);
        Level.text = GameDataManager.Level.ToString();
        TheSpeceBallData.isLevel = true;
    }

    public override void Update()
    {
        if (TheSpeceBallData.isLevel)
        {
            time += Time.deltaTime;
            if (time >= 2f)
            {
                time = 0;
                UIManager.Instance.ClosePage<Panel_LevelUp>();
                TheSpeceBallData.isLevel = false;
                // Levels 4, 6, 8 and so on take the ad branch, while levels 1 to 3 and odd levels
                // go straight on. The interstitial is skipped in debug or when NotAds is stored as
                // 1, but ContinueBall runs on every path.
                if (GameDataManager.Level > 2 && GameDataManager.Level % 2 == 0)
                {
                    if (GameLogic.isDebug || Singleton<GamePlayerPrefsManager>.Instance.GetIntData("NotAds") == 1)
                    {
                        UIManager.Instance.GetPage<UIGameRun>().ContinueBall();
                        return;
                    }
                    PlatformUtil.Instance().OnShowAdInterstitial("INTER_AD_1");//升级插屏广告
                    UIManager.Instance.GetPage<UIGameRun>().ContinueBall();
                }
                else
                {
                    UIManager.Instance.GetPage<UIGameRun>().ContinueBall();
                }

            }

        }
    }

}
