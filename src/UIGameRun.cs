/*
 * Drives the in-game HUD. On load it finds the score, gold and level texts, the level bar and the
 * pause button, and each frame it refreshes them from BlockManager and GameDataManager. Pausing
 * requests an interstitial ad outside debug mode, opens the pause page and freezes the balls with
 * PauseBall. PauseBall stores each rigidbody velocity in GamePlayer.velocity before zeroing it,
 * and ContinueBall reapplies those stored velocities as force, so the two must run in that order
 * with the ball list unchanged. LeveUp adds experience, saves it, and on reaching the threshold
 * raises the level and pauses the balls.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGameRun : BaseUIPage 
{
    //文本组件
    public Text Score, RunMaxScoreTex, RunGoldNum, curLevelText, nextLevelText, ResultScore;
    //暂停键
    public Button Button_Pause , continueBtn , skipBtn , PauseResetBtn , PauseContinue , PauseMainBtn , ResultMainBtn , 
        ResultNotAdsBtn , ResultShareBtn, ResultRankBtn, ResultPraiseBtn;
    //背景上的当前快照,背景上的背景快照
    public LineController BackGround;
    public LineController line;
    public UIWorkerSlotEffect BackParent;

    public Image DeleteVideo , NextBackGroundRotation , reciveCountDownImage , levelBar , RepealVideo;

    public GameObject revicePanal, PausePanal, Text_Animation_StarAddition ,resultPanal;
    /// <summary>
    /// 生成的星星粒子的位置
    /// </summary>
    public Transform starPos;

    RawImage shootRawimage, photoRaw;

    bool isContinue = false;
    float time = 0;
    bool isRevice = false;

    float reviceCountdown = 0;
    float curCountdown = 0;

    Texture2D sharePhoto;

    string[] msgArr = new string[] { "I am playing Square Now,Join us!", "WOW,I Got {0} Scores,Come to Play with me!", "I am the high ranking on the leaderboard of this,Let's play together!" };

    bool isUpdateLevel = false;

    float UpdateLevelTimes = 0.5f;
    float curValue, targetValue , increaseValue;

    public UIGameRun() : base(UIPageType.Normal, UIPageMode.NoHideBackGround, UIPageCollider.None) {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/CnUI/Cn_Panel_GameRun1";
    }

    protected override void Awake()
    {
        // Each child path must exist in the prefab named by PrefabPathName, because Find returns
        // null for a missing path and GetComponent would then throw.
        Score = transform.Find("BackGround/Text _Score").GetComponent<Text>();
        RunGoldNum = transform.Find("BackGround/Text_Money").GetComponent<Text>();
        curLevelText = transform.Find("BackGround/Static_Game_Bg01/Level/Text_LevelNow").GetComponent<Text>();
        nextLevelText = transform.Find("BackGround/Static_Game_Bg01/Level/Text_LevelNext").GetComponent<Text>();
        RunMaxScoreTex = transform.Find("BackGround/Text _MaxScore").GetComponent<Text>();        
        Button_Pause = transform.Find("BackGround/Button_Pause").GetComponent<Button>();
        levelBar = transform.Find("BackGround/Static_Game_Bg01/Level/Static_Image_ProgressBar").GetComponent<Image>();
        ////暂停
        Button_Pause.onClick.AddListener(delegate () {
            // Both the pause flag and the isRevice flag are raised before the pause page opens;
            // Update clears isRevice about one second after isContinue is set.
            TheSpeceBallData.isPause = true;
            TestExtend.PlayAudio(Button_Pause);
            TheSpeceBallData.isRevice = true;
            if (GameLogic.isDebug)
            {
                UIManager.Instance.ShowPage<Panel_GamePause>();
                PauseBall();
                return;
            }
            // Both branches open the pause page and then freeze the balls; only the non-debug
            // branch requests the interstitial ad first.
            PlatformUtil.Instance().OnShowAdInterstitial("INTER_AD_1");
            UIManager.Instance.ShowPage<Panel_GamePause>();
            UIManager.Instance.GetPage<UIGameRun>().PauseBall();
        });

    }

    protected override void Start()
    {
        Score.text = BlockManager.LineNum.ToString();
        RunGoldNum.text = GameDataManager.PlayerGoldNum.ToString();
        SetLevelInfo();
    }

    public override void Update()
    {
        Score.text = BlockManager.LineNum.ToString();
        RunMaxScoreTex.text = GameDataManager.MaxScore.ToString();
        RunGoldNum.text = GameDataManager.PlayerGoldNum.ToString();
        var data = PlayerLevelUps.Instance.GetPlayerExpByLevel(GameDataManager.Level);
        // The fill is current Exp divided by the Exp needed for the current level; for example 3
        // of 10 gives 0.3.
        levelBar.fillAmount = (float)GameDataManager.Exp / (float)data.Exp;
        // While isContinue is set, time accumulates; once it reaches 1 second, both isRevice and
        // isContinue are cleared and the timer resets.
        if (TheSpeceBallData.isContinue)
        {
            time += Time.deltaTime;
            if (time >= 1)
            {
                time = 0;
                TheSpeceBallData.isRevice = false;
                TheSpeceBallData.isContinue = false;
            }
        }

    }



    public void PauseBtn(bool isEnabled)
    {
        // Only the Button component is disabled, so clicks stop while the graphic stays visible.
        Button_Pause.enabled = isEnabled;
    }

    //设置道具按钮图片显示
    void Video()
    {
        // A positive count for the delete or repeal item hides its video image, and a count of
        // zero or less shows it.
        if(CardManager.DeleteNum > 0)
        {
            CardHelper.ImageDisappear(DeleteVideo);
        }
        else
        {
            CardHelper.ImageAppear(DeleteVideo);
        }

        if(CardManager.RepealNum > 0)
        {
            CardHelper.ImageDisappear(RepealVideo);
        }
        else
        {
            CardHelper.ImageAppear(RepealVideo);
        }
    }

    //道具:撤销 一步
    void Repeal()
    {
        // The slot is chosen by the index in Card.LineBackNum. An undo is refused while that slot
        // is merging, so CardManager and the slot are undone together or not at all.
        BackGround = transform.Find("Panel_CardBackGround/BackGround/BackGround" + Card.LineBackNum.ToString()).GetComponent<LineController>();
        if(BackGround.isMerge)
        {
            return;
        }
        CardManager._instance.Repeal();
        BackGround.Repeal();
    }

    void Boom()
    {
        Debug.Log(Card.LineBackBoomNum);
        // The slot comes from Card.LineBackBoomNum. After its effect plays, the boom flag is
        // cleared and that slot is removed from the saved prefs before CardManager saves.
        BackGround = transform.Find("Panel_CardBackGround/BackGround/BackGround" + Card.LineBackBoomNum.ToString()).GetComponent<LineController>();
        Debug.Log(BackGround);
        BackGround.PlayBoom();
        Twenty48Data.isBoom = false;
        GamePlayerPrefsManager.Instance.BoomDelete(Card.LineBackBoomNum);
        CardManager._instance.SaveInfo();
    }

    void ReviceCountdown()
    {
        if (!isRevice)
        {
            return;
        }
        // Dividing deltaTime by reviceCountdown makes the fraction fall by 1 over reviceCountdown
        // seconds; for 5 s that is 0.2 per second. Below 0.5 the skip button appears, and at 0 or
        // below the game enters the Over state.
        curCountdown -= Time.deltaTime / reviceCountdown;
        reciveCountDownImage.fillAmount = curCountdown;
        if (curCountdown < 0.5f)
        {
            skipBtn.gameObject.SetActive(true);
        }
        if (curCountdown <= 0)
        {
            GameStateManager.Instance.EnterNextState(GameStateEnum.Over);
        }
    }

    public void ReviveCallback()
    {
        // Stops the countdown, revives through CardManager, spends one revive and saves the new
        // count.
        isRevice = false;
        CardManager._instance.Revice();
        GameDataManager.reviveCount--;
        GamePlayerPrefsManager.Instance.SaveData(GamePlayerPrefsManager.PlayerReiveCount, GameDataManager.reviveCount);
    }

    public void SetPhoto(Texture2D _t)
    {
        photoRaw.texture = _t;
    }

    void SetPhoto()
    {
        photoRaw.gameObject.SetActive(false);
    }

    public void SetRawimage(Texture2D _t)
    {
        // Unlike SetPhoto(Texture2D), this also keeps the texture in sharePhoto.
        sharePhoto = _t;
        photoRaw.texture = _t;
    }

    void OpenPause()
    {
        PausePanal.SetActive(true);   
    }

    public void LeveUp()
    {
        // Both level records are read before Exp changes. The next level's record only checks that
        // a higher level exists, so at the top level Exp keeps rising without a level-up.
        var curLevelData = PlayerLevelUps.Instance.GetPlayerExpByLevel(GameDataManager.Level);
        var nextLevelData = PlayerLevelUps.Instance.GetPlayerExpByLevel(GameDataManager.Level + 1);
        GameDataManager.Exp++;                     
        GamePlayerPrefsManager.Instance.SaveData("Exp", GameDataManager.Exp);
        // Example: a level that needs 10 Exp. The tenth call makes Exp 10, so Level rises by one,
        // Exp resets to 0 and both are saved. The level-up page then opens and the balls freeze.
        if (GameDataManager.Exp >= curLevelData.Exp && nextLevelData != null)
        {
            GameDataManager.Level++;                
            GameDataManager.Exp = 0;              
            GamePlayerPrefsManager.Instance.SaveData("Level", GameDataManager.Level);
            GamePlayerPrefsManager.Instance.SaveData("Exp", 0);
            UIManager.Instance.ShowPage<Panel_LevelUp>();
            SetLevelInfo();
            PauseBall();
        }
       
    }

    void SetLevelInfo()
    {
        curLevelText.text = GameDataManager.Level.ToString();       
        nextLevelText.text = (GameDataManager.Level + 1).ToString();
        var curLevelData = PlayerLevelUps.Instance.GetPlayerExpByLevel(GameDataManager.Level);
        levelBar.fillAmount = (float)GameDataManager.Exp / (float)curLevelData.Exp;
    }

    public void PauseBall()
    {
        // The list is cleared and refilled in ListVelocity order, so entry i always matches ball
        // i; Sleep then keeps each stopped body at rest.
        GamePlayer.Instance.velocity.Clear();
        for(int i = 0; i < GamePlayer.Instance.ListVelocity.Count; i ++)
        {
            GamePlayer.Instance.velocity.Add(GamePlayer.Instance.ListVelocity[i].rigidBody.velocity);
        }

        for (int i = 0; i < GamePlayer.Instance.ListVelocity.Count; i++)
        {
            GamePlayer.Instance.ListVelocity[i].rigidBody.velocity = Vector3.zero;
            GamePlayer.Instance.ListVelocity[i].rigidBody.Sleep();
        }
    }

    public void ContinueBall()
    {
        for (int i = 0; i < GamePlayer.Instance.ListVelocity.Count; i++)
        {
            // Reads the velocity at the same index that PauseBall wrote and applies it times 50
            // through the ball's AddForce1, so the ball list must not change between the two
            // calls.
            GamePlayer.Instance.ListVelocity[i].AddForce1(GamePlayer.Instance.velocity[i] * 50);
        }
    }
}
