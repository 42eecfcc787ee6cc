/*
 * Keeps one lazily created registry of the balls in play. ListBall holds the launched balls,
 * FirstBall holds the ball that shots start from, and ListGameObjectBall holds spawned clone balls
 * that are waiting. Before a shot, the aiming code marks every ball as flying and resets its
 * rebound count, rebound Y and move-first flag. IsFlying and IsMoveToFirst then gate the next aim.
 * MoveToFirstBall tweens each waiting clone onto FirstBall, raises the saved ball count and asks
 * BallManager to spawn a ball clone.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;


public class GamePlayer
{
    
    private static GamePlayer instance;
    private Ball firstBall;
    public List<Ball> ListBall = new List<Ball>();
    public Vector3 PointPos; 

    public List<Ball> ListVelocity = new List<Ball>(); 
    public List<GameObject> ListGameObjectBall = new List<GameObject>();

    /// <summary>
    /// Created on first read, so every caller shares the same lists.
    /// </summary>
    public static GamePlayer Instance
    {
        get
        {
            if (instance == null)
                instance = new GamePlayer();
            return instance;
        }
    }
    
    public Ball FirstBall
    {
        get { return firstBall; }
        set { firstBall = value; }
    }
    public void AddBall(Ball ball)
    {
        ListBall.Add(ball);
    }
    public List<Vector2> velocity = new List<Vector2>();
    /// <summary>
    /// Only balls still in ListBall are touched. The flag is cleared before Destroy, and Unity
    /// carries out Destroy at the end of the frame.
    /// </summary>
    public void RemoveBall(Ball ball)
    {
        if (ListBall.Contains(ball))
        {

            ball.IsFlying = false;
            Object.Destroy(ball.gameObject);
            
            ListBall.Remove(ball);
           
        }
    }
    /// <summary>
    /// Indices at or past Count are ignored.
    /// </summary>
    public void RemoveBallAt(int index)
    {
        if (ListBall.Count > 0 && index < ListBall.Count)
        {

            Ball ball = ListBall[index];
            RemoveBall(ball);
        }
    }
    public BallCtrl CreateBall(GameObject go, int _colorIndex, int _skinIndex)
    {
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        BallCtrl ctrl = new BallCtrl(go, _colorIndex, _skinIndex);
        return ctrl;
    }
    /// <summary>
    /// Resets each ball's flags, then destroys its GameObject and empties the list. FirstBall is
    /// cleared too, so a new first ball has to be set before the next shot.
    /// </summary>
    public void Clear()
    {
        
        for (int i = 0; i < ListBall.Count; i++)
        {
            ListBall[i].ReboundNum = 0;
            
            ListBall[i].IsFlying = false;
            ListBall[i].IsMoveFirstBall = true;
            Object.Destroy(ListBall[i].gameObject);
           
        }
        
        Instance.FirstBall = null;
        ListBall.Clear();
    }
   
    /// <summary>
    /// Only empties the list; the clone objects themselves are left in the scene.
    /// </summary>
    public void ClearGameObject()
    {
        
        
        ListGameObjectBall.Clear();
    }
    public bool IsFlying
    {
        get
        {
            for (int i = 0; i < ListBall.Count; i++)
            {
                if (ListBall[i].IsFlying)
                    return true;
            }
            return false;
        }
    }
    /// <summary>
    /// True when ListBall holds exactly one ball or any ball still has IsMoveFirstBall set; an
    /// empty ListBall gives false. Reading it also sets the shared isMoveFirst flag whenever no
    /// clone balls are waiting.
    /// </summary>
    public bool IsMoveToFirst
    {
        get
        {

            if (ListGameObjectBall.Count == 0)
            {
                TheSpeceBallData.isMoveFirst = true;
            }
            for (int i = 0; i < ListBall.Count; i++)
            {


                if (ListBall.Count == 1)
                {
                    return true;
                }
              
                if (ListBall[i].IsMoveFirstBall)
                {
                    return true;
                }



                
            }
            
            return false;
        }
    }

    public void SetFlyingState()
    {
        for (int i = 0; i < ListBall.Count; i++)
        {
            Ball ball = ListBall[i];
            ball.IsFlying = true;
           }
    }
    public void SetReboundNumState()
    {
        for (int i = 0; i < ListBall.Count; i++)
        {
            Ball ball = ListBall[i];

            ball.ReboundNum = 0;
            

        }
    }

    /// <summary>
    /// Starts at 1, so the ball at index 0 keeps IsMoveFirstBall while every other ball has it
    /// cleared.
    /// </summary>
    public void SetMoveFirstState()
    {
        for (int i = 1; i < ListBall.Count; i++)
        {
            Ball ball = ListBall[i];

            ball.IsMoveFirstBall = false;
        }
    }

    public void SetRoundYState()
    {
        
        for (int i = 0; i < ListBall.Count; i++)
        {
            Ball ball = ListBall[i];
            
            ball.ReboundY = 0;
        }

    }

    public void SetBallEnable()
    {
        for (int i = 0; i < ListBall.Count; i++)
        {
            
            Ball ball = ListBall[i];
            ball.OnEnableCollider2D();

        }
    }

    /// <summary>
    /// Takes a clone from the pool under BallParent at the given object's position, slides it to
    /// the ball row Y over half a second and queues it for MoveToFirstBall.
    /// </summary>
    public void BornBall(GameObject objTran)
    {
       
        GameObject go = GameObjectPool.Get(("Prefabs/BallClone"), GameManager.BallParent.gameObject);
        go.transform.position = objTran.transform.position;
        go.transform.DOLocalMoveY(TheSpeceBallData.BallYPosition, 0.5f);
        ListGameObjectBall.Add(go);
        
    }
    public void MoveToFirstBall()
    {
        if (ListGameObjectBall.Count > 0)
        {
            for (int i = 0; i < ListGameObjectBall.Count; i++)
            {
                // Played once per list entry, null entries included.
                Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_GetGreenBalls);
                GameObject go = ListGameObjectBall[i];
                if (go != null)
                {
                    // FirstBall must be set here, because its position is read as each tween
                    // starts. Each completion adds one to the ball count, saves it as
                    // PlayerBallNum, syncs BallManager and destroys the clone. The list is edited
                    // inside this callback, which runs after the loop has ended, so the loop's
                    // indices are not disturbed.
                    go.transform.DOMove(FirstBall.transform.position, 0.1f).onComplete = () =>
                    {
                        GameManager.BallCount++;
                        
                        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerBallNum", GameManager.BallCount);
                        BallManager.Instance.BallCount = GameManager.BallCount;
                        BallManager.Instance.TextBallNum();
                        Object.Destroy(go);
                        ListGameObjectBall.Remove(go);
                        BallManager.Instance.BornCloneBall();
                        TheSpeceBallData.isMoveFirst = true;
                    };
                }
            }
        }
    }
}
