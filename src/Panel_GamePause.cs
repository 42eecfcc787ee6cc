/*
 * Pause page that wires three buttons found under its prefab. Home tears the running game down: it
 * resets the object pool, clears isPause, closes this page, destroys every ball object held by
 * GamePlayer and empties the ball, velocity and BallManager lists. It then stores HaveGame = 1 and
 * PlayerLineNum = 0 and enters the Start state, showing an interstitial first unless
 * GameLogic.isDebug is set. Reset hands off to Panel_RequestReset, and Continue re-applies the
 * stored ball velocities and resumes play.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using System;
using LitJson;

public class Panel_GamePause : BaseUIPage
{

    public Text PauseText_Score;
    public Text PauseText_Star_Num;
    public Text PauseMaxScore;
    public Button PauseResetBtn;
    public Button PauseContinue;
    public Button PauseMainBtn;
    public Button PausePraiseBtn;
    public Button PauseNotAdsBtn;
    public Button PauseSetBtn;

    public Panel_GamePause() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    {

    }


    protected override string PrefabPathName()
    {
        return "Prefabs/CnUI/Cn_Panel_GamePause";
    }

    protected override void Awake()
    {


        PauseMainBtn = transform.Find("Button_Home").GetComponent<Button>();
        PauseMainBtn.onClick.AddListener(() =>
        {
            GameObjectPool.Instance.Reset();
            TheSpeceBallData.isPause = false;
            TestExtend.PlayAudio(PauseMainBtn);
            UIManager.Instance.GetPage<Panel_Background>().RturnAnim();
            Debug.Log(1);
            GameDataManager.Instance.GetGameData();
            UIManager.Instance.ClosePage(this);
            // The ball objects are destroyed before the lists holding them are cleared, because
            // once the list is emptied there are no references left to destroy.
            GamePlayer.Instance.Clear();
            if (GamePlayer.Instance.ListGameObjectBall.Count >= 0)
            {
                for (int i = 0; i < GamePlayer.Instance.ListGameObjectBall.Count; i++)
                {
                    Destroy(GamePlayer.Instance.ListGameObjectBall[i].gameObject);
                }
            }
            GamePlayer.Instance.ListGameObjectBall.Clear();
            GamePlayer.Instance.ListVelocity.Clear();
            BallManager.Instance.BallList.Clear();
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("HaveGame", 1);
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerLineNum", 0);
            TheSpeceBallData.isContinue = true;
            // In debug the interstitial and its timestamp are skipped, but the Start state is
            // still entered.
            if (GameLogic.isDebug)
            {
                GameStateManager.Instance.EnterNextState(GameStateEnum.Start);
                return;
            }
            GameDataManager.Instance.lastInterstitialDate = DateTime.Now;
            PlatformUtil.Instance().OnShowAdInterstitial("INTER_AD_3");
            GameStateManager.Instance.EnterNextState(GameStateEnum.Start);

        });

        //重新开始
        PauseResetBtn = transform.Find("Button_Reset").GetComponent<Button>();
        // The page closes and asks first; only its ok resets the revive count to its full value.
        PauseResetBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(PauseResetBtn);
            UIManager.Instance.ShowPage<Panel_RequestReset>();
            UIManager.Instance.ClosePage(this);
        });

        PauseContinue = transform.Find("Button_Continue").GetComponent<Button>();
        PauseContinue.onClick.AddListener(() =>
        {
            // Each entry of ListVelocity gets the saved velocity at the same index scaled by 50.
            // The loop is bounded by ListVelocity, so velocity must hold at least as many entries.
            for (int i = 0; i < GamePlayer.Instance.ListVelocity.Count; i++)
            {
                GamePlayer.Instance.ListVelocity[i].AddForce1(GamePlayer.Instance.velocity[i] * 50);
            }
            TheSpeceBallData.isPause = false;
            TestExtend.PlayAudio(PauseContinue);
            TheSpeceBallData.isContinue = true;
            UIManager.Instance.ClosePage(this);
            // Continue stores HaveGame as 0, while Home stores 1.
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("HaveGame", 0);
        });



    }

    protected override void Start()
    {

    }

}
