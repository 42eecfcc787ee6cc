/*
 * Game-over results page. Start hides the rank button, stores HaveGame = 0, sets isOver, hides the
 * photo image and shows BlockManager.LineNum as the score. After a 0.3 s timer it captures the
 * photo area through TakePhoto into sharePhoto and updates the stored FirstStar milestone. The
 * start button resets the blocks, revive count and flags, then enters the Run state. Share posts a
 * random message with sharePhoto, and the rank and praise buttons call PlatformUtil. All three of
 * these skip the platform call in debug.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Panel_Result : BaseUIPage
{
    Button ResultMainBtn;
    Button ResultNotAdsBtn;       //去广告按钮
    Button ResultShareBtn;
    Button ResultRankBtn;
    Button ResultPraiseBtn;

    Text ResultScore;
    Text ResultText_Star_Num;

    Text ResultText_Score;
    RawImage shootRawimage;

    RawImage photoRaw;

    private Texture2D sharePhoto;

    /// <summary>
    /// These are the milestones for FirstStar. The loop in Start saves each milestone that LineNum
    /// passes and that is not below the stored value.
    /// </summary>
    private int[] operationScores = { 0, 100, 150, 200 };

    /// <summary>
    /// The {0} in the second message is filled with MaxScore. string.Format returns the other two
    /// unchanged, since they have no placeholder.
    /// </summary>
    string[] msgArr = {"I am playing BallvsMonster Now,Join us!",
    "WOW,I Got {0} Scores,Come to Play with me!",
    "I am the high ranking on the leaderboard of this,Let's play together!"
    };

    public Panel_Result() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    {
    }
    protected override string PrefabPathName()
    {
        return "Prefabs/CnUI/Cn_Panel_Result1";
    }


    protected override void Awake()
    {
        photoRaw = transform.Find("Photo").GetComponent<RawImage>();
        ResultScore = transform.Find("Anchor_Left/Miscellaneous/Text_Score").GetComponent<Text>();
        ResultMainBtn = transform.Find("Button_Start").GetComponent<Button>();
        ResultMainBtn.onClick.AddListener(() =>
        {
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("HaveGame", 1);
            TestExtend.PlayAudio(ResultMainBtn);
            GameStateManager.Instance.EnterNextState(GameStateEnum.Run);
            BlockManager.Instance.Reset(BlockManager.Instance.ListBlockManager.Count);
            TheSpeceBallData.isReset = true;
            TheSpeceBallData.isRevice = true;
            GamePlayer.Instance.Clear();
            GameDataManager.reviveCount = TheSpeceBallData.Revive_Count;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerReiveCount, GameDataManager.reviveCount);
        });

        //分享
        ResultShareBtn = transform.Find("Anchor_Down/Button_Share").GetComponent<Button>();
        ResultShareBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(ResultShareBtn);
            if (GameLogic.isDebug)
            {
                return;
            }
            // Random.Range with int arguments excludes the upper bound, so with three messages
            // _num is 0, 1 or 2.
            int _num = UnityEngine.Random.Range(0, msgArr.Length);
            // sharePhoto stays null until the timed capture in Start has called back.
            PlatformUtil.Instance().OnNativeShare(string.Format(msgArr[_num], GameDataManager.MaxScore.ToString()), sharePhoto);
        });




        //排行披

        ResultRankBtn = transform.Find("Anchor_Down/Button_Rank").GetComponent<Button>();


        ResultRankBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(ResultRankBtn);
            if (GameLogic.isDebug)
            {
                return;
            }
            PlatformUtil.Instance().OnShowRanking();
        });
        //评论按钮
        ResultPraiseBtn = transform.Find("Anchor_Down/Button_Praise").GetComponent<Button>();

        ResultPraiseBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(ResultPraiseBtn);
            if (GameLogic.isDebug)
            {
                return;
            }
            PlatformUtil.Instance().OnGoAppStore();
        });

    }
    protected override void Start()
    {

        //隐藏排行榜按钮
        TestExtend.SetActive(ResultRankBtn, false);
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("HaveGame", 0);
        TheSpeceBallData.isOver = true;
        SetPhoto();
        ResultScore.text = "Score: " + BlockManager.LineNum.ToString();
        TimeReckon _TimeReckon = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject);
        _TimeReckon.StartTimerForSecond(0.3f, () =>
        {
            SetTakePhoto();
            Debug.Log("截图");
            // On the first result FirstStar is still 0, so it is set to MaxScore and the milestone
            // loop is skipped.
            if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("FirstStar") == 0)
            {
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("FirstStar", GameDataManager.MaxScore);
                return;
            }
            int firstStar = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("FirstStar");
            int star = 0;
            // firstStar is read once, so the saves inside the loop do not change the test.
            // Example: with FirstStar 100 and LineNum 180, index 1 (100) and index 2 (150) both
            // pass and index 3 (200) fails, so the saved value ends at 150.
            for (int i = 0; i < operationScores.Length; i++)
            {
                if (firstStar <= operationScores[i] && BlockManager.LineNum > operationScores[i])
                {
                    star = operationScores[i];
                    Singleton<GamePlayerPrefsManager>.Instance.SaveData("FirstStar", star);
                }
            }
        });

    }

    public void SetPhoto(Texture2D _t)
    {
        photoRaw.texture = _t;
    }

    /// <summary>
    /// This overload only hides the photo image; the one-argument overload sets its texture
    /// instead.
    /// </summary>
    private void SetPhoto()
    {
        photoRaw.gameObject.SetActive(false);
    }

    public void SetRawimage(Texture2D _t)
    {
        sharePhoto = _t;
        photoRaw.texture = _t;
    }

    public void SetTakePhoto()
    {
        // Captures the area of photoRaw's RectTransform through the UI camera. The callback keeps
        // the texture for sharing and also shows it in photoRaw.
        Singleton<TakePhoto>.Instance.Shoot(photoRaw.GetComponent<RectTransform>(), UIManager.Instance.uiCamera, (_t) =>
        {
            SetRawimage(_t);
        });
    }

}
