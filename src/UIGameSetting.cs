/*
 * Builds the settings page. On load it finds the close, music, vibration and restore buttons and
 * wires them. On start it reads the saved MusicOpen and ShockOpen values and activates only one
 * button of each open/close pair. Each toggle swaps its visible pair, saves the new value and
 * passes it to SoundManager. Outside debug mode, closing records the interstitial time and
 * requests an ad before the page closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameSetting : BaseUIPage
{
    private Button closeBtn;
    private Button soundOpen;
    private Button soundClose;
    private Button musicOpen;
    private Button musicClose;
    private Button shockOpen;
    private Button shockClose;
    private Button restoreBtn;

    public UIGameSetting() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/CnUI/Cn_Panel_Setting";
    }

    protected override void Awake()
    {
        //退出界面
        closeBtn = transform.Find("Static_Image_Bg/Button_Black").GetComponent<Button>();
        closeBtn.onClick.AddListener(delegate () {
            TestExtend.PlayAudio(closeBtn);
            if (GameLogic.isDebug)
            {
                UIManager.Instance.ClosePage(this);
                return;
            }
            // The time of this interstitial is stamped before the ad is requested, and the page is
            // then closed through UIManager's page lookup.
            GameDataManager.Instance.lastInterstitialDate = System.DateTime.Now;
            PlatformUtil.Instance().OnShowAdInterstitial("INTER_AD_3");
            UIManager.Instance.GetPage<UIGameSetting>().CloseThis();
        });
   
        //音乐开
        musicOpen = transform.Find("Static_Image_Bg/Button_MusicOpen").GetComponent<Button>();
        // This button is shown while music is on. Clicking it passes 0, which turns music off and
        // swaps in the close button.
        musicOpen.onClick.AddListener(delegate () {
            TestExtend.PlayAudio(transform);
            SetMusicState(0);
        });
        //音乐关
        musicClose = transform.Find("Static_Image_Bg/Button_MusicClose").GetComponent<Button>();
        // Passing 1 turns music back on and brings back the open button.
        musicClose.onClick.AddListener(delegate () {
            TestExtend.PlayAudio(transform);
            SetMusicState(1);
        });

        //震动开
        shockOpen = transform.Find("Static_Image_Bg/Button_ShockOpen").GetComponent<Button>();
        // The vibration pair works the same way: 0 turns it off and 1 turns it on.
        shockOpen.onClick.AddListener(delegate () {
            TestExtend.PlayAudio(transform);
            SetShockState(0);
        });
        //震动关
        shockClose = transform.Find("Static_Image_Bg/Button_ShockClose").GetComponent<Button>();
        shockClose.onClick.AddListener(delegate () {
            TestExtend.PlayAudio(transform);
            SetShockState(1);
        });

        //恢复IAP内购
        restoreBtn = transform.Find("Static_Image_Bg/Button_Synchronize").GetComponent<Button>();
        restoreBtn.onClick.AddListener(delegate ()
        {
            TestExtend.PlayAudio(restoreBtn);
            if (GameLogic.isDebug)
            {
                return;
            }
            // Passes the product id to the platform restore call; in debug mode the handler
            // returns before this call.
            PlatformUtil.Instance().OnRestoreIAP("evvaro_removeads");
        });
    }

    protected override void Start()
    {
        //初始化
        //游戏背景音乐状态
        int music = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("MusicOpen");
        //游戏震动状态
        int shock = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("ShockOpen");

        //设置背景音乐和震动的开关
        bool musicState = music == 1 ? true : false;
        // Only a saved value of exactly 1 counts as on; any other value shows the close button
        // instead.
        musicOpen.gameObject.SetActive(musicState);
        musicClose.gameObject.SetActive(!musicState);

        bool shockState = shock == 1 ? true : false;
        shockOpen.gameObject.SetActive(shockState);
        shockClose.gameObject.SetActive(!shockState);
    }


    /// <summary>
    /// 退出弹窗
    /// </summary>
    public void CloseThis()
    {
        UIManager.Instance.ClosePage(this);
    }

    //设置游戏音效的开关
    void SetSoundState(int _state)
    {
        // A state of 0 means off and any other value means on. The raw state is what gets saved,
        // so the handlers' 0 and 1 match Start's check for 1.
        bool _isOpen = _state == 0 ? false : true;
        soundOpen.gameObject.SetActive(_isOpen);
        soundClose.gameObject.SetActive(!_isOpen);
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("SoundOpen", _state);
        Singleton<SoundManager>.Instance.SetSoundOpen(_isOpen);
    }


    //设置游戏的背景音乐

    void SetMusicState(int _state)
    {
        bool _isOpen = _state == 0 ? false : true;
        musicOpen.gameObject.SetActive(_isOpen);
        musicClose.gameObject.SetActive(!_isOpen);
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("MusicOpen", _state);
        Singleton<SoundManager>.Instance.SetMusicOpen(_isOpen);
    }

    //设置游戏震动
    void SetShockState(int _state)
    {
        // The steps are: swap the visible pair, save the value under ShockOpen, then apply it to
        // SoundManager.
        bool _isOpen = _state == 0 ? false : true;
        shockOpen.gameObject.SetActive(_isOpen);
        shockClose.gameObject.SetActive(!_isOpen);
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("ShockOpen", _state);
        Singleton<SoundManager>.Instance.SetShcokOpen(_isOpen);
    }
}
