using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out the balls, fires them one after another along RadialSlider.dir, shows how many are
/// left in hand and speeds up long turns.
/// </summary>
public class BallManager : MonoBehaviour
{
    public static BallManager Instance;
    public static Text BallNumText;
    public static float ReboundY;

    /// <summary>
    /// 手中的小球数量
    /// </summary>
    public int BallCount;
    /// <summary>
    /// Balls still to be fired this turn.
    /// </summary>
    public List<Ball> BallList = new List<Ball>();
    public List<Ball> PrismBall = new List<Ball>();
    /// <summary>
    /// Bumpers put in by DisturbBall; they go when the turn ends.
    /// </summary>
    public List<GameObject> Rebound = new List<GameObject>();
    public float NumTimeScore = 1;
    public float timeSpeedUp;
    /// <summary>
    /// Seconds between two fired balls.
    /// </summary>
    public float FireInterval = 0.08f;
    /// <summary>
    /// Seconds of flight after which the turn runs one step faster.
    /// </summary>
    public float SpeedUpTime = 8;

    private float fireTime;

    public bool IsPrismFlying
    {
        get
        {
            foreach (Ball ball in PrismBall)
            {
                if (ball != null && ball.IsPrismFlying)
                {
                    return true;
                }
            }
            return false;
        }
    }

    void Awake()
    {
        Instance = this;
        BallNumText = transform.Find("Text_BallNum").GetComponent<Text>();
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Update()
    {
        if (GamePlayer.Instance.ListBall.Count == 0)
        {
            LayOutBalls();
        }
        if (!GamePlayer.Instance.IsFlying && GamePlayer.Instance.FirstBall != null)
        {
            TextBallNum();
        }
        if (BallList.Count > 0 && !TheSpeceBallData.isPause && !TheSpeceBallData.isLevel)
        {
            fireTime -= Time.deltaTime;
            if (fireTime <= 0)
            {
                fireTime = FireInterval;
                Ball ball = BallList[0];
                BallList.RemoveAt(0);
                if (ball != null)
                {
                    Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_Shot);
                    ball.AddForce(RadialSlider.dir);
                    GamePlayer.Instance.ListVelocity.Add(ball);
                    BallCount--;
                    TextBallNum();
                }
            }
        }
        if (TheSpeceBallData.isSpeedUp && !TheSpeceBallData.isPause && !TheSpeceBallData.isLevel && GamePlayer.Instance.IsFlying)
        {
            timeSpeedUp += Time.unscaledDeltaTime;
            if (timeSpeedUp >= SpeedUpTime * NumTimeScore && NumTimeScore < 3)
            {
                NumTimeScore++;
                Time.timeScale = NumTimeScore;
            }
        }
    }

    /// <summary>
    /// Puts GameManager.BallCount balls where the saved first ball was; after a reset one ball at
    /// the middle.
    /// </summary>
    private void LayOutBalls()
    {
        float x = GameDataManager.PlayerPostationX;
        if (TheSpeceBallData.isReset)
        {
            TheSpeceBallData.isReset = false;
            TheSpeceBallData.isRevice = false;
            GameDataManager.PlayerBallNum = 1;
            x = 0;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerBallNum, 1);
            Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerBallPostationX, 0f);
        }
        GameManager.BallCount = Mathf.Max(1, GameDataManager.PlayerBallNum);
        for (int i = 0; i < GameManager.BallCount; i++)
        {
            Ball ball = NewBall(new Vector3(x, TheSpeceBallData.BallYPosition, 0));
            ball.IsMoveFirstBall = i == 0;
        }
        GamePlayer.Instance.FirstBall = GamePlayer.Instance.ListBall[0];
        GamePlayer.Instance.PointPos = Vector3.zero;
        BallList.Clear();
        BallCount = GameManager.BallCount;
        TheSpeceBallData.isShoot = true;
        TheSpeceBallData.isMoveFirst = true;
        // A turn cut short by home, reset or replay is over: it bears no row and moves none.
        TheSpeceBallData.isBorn = false;
        TheSpeceBallData.isMoveBlock = false;
    }

    private Ball NewBall(Vector3 _localPos)
    {
        GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/Ball"), GameManager.BallParent.transform);
        GamePlayer.Instance.CreateBall(go, 0, GameDataManager.SkinIndex);
        go.transform.localPosition = _localPos;
        Ball ball = go.GetComponent<Ball>();
        GamePlayer.Instance.AddBall(ball);
        return ball;
    }

    /// <summary>
    /// Shows "xN", the balls still in hand, beside the first ball.
    /// </summary>
    public void TextBallNum()
    {
        BallNumText.text = "x" + BallCount;
        Ball first = GamePlayer.Instance.FirstBall;
        if (first != null)
        {
            BallNumText.transform.position = first.transform.position;
            BallNumText.transform.localPosition += new Vector3(0, 50, 0);
        }
        TestExtend.SetActive(BallNumText.transform, BallCount > 0);
    }

    /// <summary>
    /// A ball bounces between the walls at ReboundY: a bumper just below its path turns it.
    /// </summary>
    public void DisturbBall()
    {
        GameObject bumper = Instantiate(Resources.Load<GameObject>("Prefabs/Rebound"), GameManager.BallParent.transform);
        bumper.transform.localPosition = new Vector3(0, ReboundY - 30, 0);
        Rebound.Add(bumper);
    }

    /// <summary>
    /// A gathered pickup becomes a real ball at the first ball, or where the first ball stood when a
    /// shot fired meanwhile has taken it.
    /// </summary>
    public void BornCloneBall()
    {
        Ball first = GamePlayer.Instance.FirstBall;
        float x = first != null ? first.transform.localPosition.x : Singleton<GamePlayerPrefsManager>.Instance.GetFloatData(GamePlayerPrefsManager.PlayerBallPostationX);
        Ball ball = NewBall(new Vector3(x, TheSpeceBallData.BallYPosition, 0));
        ball.IsMoveFirstBall = true;
    }
}
