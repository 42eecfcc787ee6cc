/*
 * Drives one shot ball through its flight and landing. Balls are pushed by force and count wall
 * and rebound hits to break out of repeating paths. On touching the floor or a black object a ball
 * stops, snaps to the launch row and may become the first ball that the others gather to. When the
 * last ball lands the turn is closed from here: block state is saved, balls tween to the first
 * ball, rebound objects and prism balls are cleared, blocks move and new ones are born. Shared
 * state lives in GamePlayer, BallManager, BlockManager and TheSpeceBallData.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Holds the ball's type, checked to tell Prism balls from Normal ones.
/// </summary>
public class BallInfo
{
    public BallType TypeBall;
}
public class Ball : MonoBehaviour
{
    public Rigidbody2D rigidBody;
    public static Vector2 orgin;
    public BallInfo InfoBall = new BallInfo();
    /// <summary>
    /// Cleared when the ball lands on the floor or a black object.
    /// </summary>
    public bool IsFlying;
    //判断子弹撞到了立方体
    public bool IsPrismFlying;
    /// <summary>
    /// Set on landing on a black object, and for every ball when the turn ends.
    /// </summary>
    public bool IsMoveFirstBall;

    /// <summary>
    /// Consecutive wall hits; any Block, Rebound or landing contact resets it to 0.
    /// </summary>
    public int ReboundNum;
    /// <summary>
    /// Hits on Rebound objects during this flight; cleared on landing.
    /// </summary>
    public int ReboundNumS;
    public float ReboundY;

    public float MuchTheSameY;
    public float MuchTheSameNum;
    public int NumPrism;
    /// <summary>
    /// Set by AddForce and AddForce1 for Prism balls so the launch in Update runs once per flight;
    /// cleared on landing and when prism balls are pooled.
    /// </summary>
    public bool isAddFore = false;
    private float time;
    private Vector3 vec;
    private Vector3 lastPos;//上次位置
    public static bool isBorn = false;
    private void Awake()
    {
        isAddFore = false;
        rigidBody = transform.GetComponent<Rigidbody2D>();
    }
    public void AddForce(Vector2 power)
    {
        // During a reset no force is applied; otherwise the power is scaled by the global
        // FlySpeed.
        if (TheSpeceBallData.isReset)
        {
            return;
        }
        rigidBody.AddForce(power * TheSpeceBallData.FlySpeed);
        if (this.InfoBall.TypeBall == BallType.Prism)
        {
            isAddFore = true;
        }
    }
    public void AddForce1(Vector2 power)//第一次发射子弹的力
    {
        // Unlike AddForce, the power is applied unscaled and even during a reset.
        rigidBody.AddForce(power);
        if (this.InfoBall.TypeBall == BallType.Prism)
        {
            isAddFore = true;
        }
    }
    public void Update()
    {
        if (this.InfoBall.TypeBall == BallType.Prism && this.IsPrismFlying) //IsPrismFlying表示子弹是否撞击了立方体或者墙
        {
            if (TheSpeceBallData.isPause)
            {
                return;
            }

            //判断子弹撞到了立方体
            if (!isAddFore)
            {
                // The prism launch direction is the aiming direction turned 30 degrees
                // counterclockwise about Z, so (1, 0) becomes about (0.866, 0.5); AddForce then
                // scales it by FlySpeed.
                Vector2 force = RadialSlider.dir;

                Quaternion q = Quaternion.AngleAxis(30, Vector3.forward);  //以Z轴方向 


                Vector3 newVec = q * force;


                AddForce(newVec);
                // Registered as a prism ball, so it is pooled at turn end, and in the velocity
                // list.
                BallManager.Instance.PrismBall.Add(this);
                GamePlayer.Instance.ListVelocity.Add(this);
                vec = this.transform.position;
            }
        }
    }
    public void SetLastPos(Vector3 pos)
    {
        lastPos = pos;
    }
    public void OnDisableCollider2D()
    {
        transform.GetComponent<CircleCollider2D>().enabled = false;
    }
    public void OnEnableCollider2D()
    {
    }
    public int Num()
    {
        // Random.Range with int bounds returns 0 or 1, so the result is 15 or 30 with equal odds.
        int Shus = UnityEngine.Random.Range(0, 2);

        switch (Shus)
        {
            case 0: return 15;
            case 1: return 30;
        }
        return 0;
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Rebound")
        {
            Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_Hit);
            ReboundNum = 0;
            ReboundNumS++;

            // On exactly the fifth Rebound hit the ball moves 30 units down in local space, once
            // per flight, since the counter only grows until landing.
            if (ReboundNumS == 5)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 30, 0);
            }
        }
        if (collision.transform.tag == "Wall" || collision.transform.tag == "Block")//子弹碰到墙从面时反弹数量
        {
            if (collision.transform.tag == "Wall")
            {
                Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_Hit);
                ReboundNum++;
            }
            else
            {
                ReboundNum = 0;
            }
            // Stuck check: the 10th straight wall hit records the height and the 15th compares
            // with it. Within 50 units, for example 200 then 230, DisturbBall is called. Either
            // way the count restarts. BallManager.ReboundY is shared, so another ball can
            // overwrite it in between.
            if (ReboundNum == 10)
            {
                BallManager.ReboundY = transform.localPosition.y;
            }

            if (ReboundNum == 15)
            {
                //判断一下Y有没有相近
                if (BallManager.ReboundY - 50 <= transform.localPosition.y && BallManager.ReboundY + 50 >= transform.localPosition.y)
                {
                    BallManager.ReboundY = transform.localPosition.y;
                    BallManager.Instance.DisturbBall();
                    ReboundNum = 0;
                }
                else
                {
                    ReboundNum = 0;
                }
            }
        }
        if (collision.transform.tag == "DownBackground" || collision.transform.tag == "Black")//子弹碰到墙或者碰到TextBlock的颜色为黑色的物体
        {
            // Landing resets every hit counter and the prism launch guard so the next flight
            // starts fresh.
            ReboundNumS = 0;
            isAddFore = false;
            ReboundNum = 0;

            if (collision.transform.tag == "Black")
            {
                IsMoveFirstBall = true;

            }

            // Snaps onto the launch row so every ball rests at the same height.
            if (transform.localPosition.y != TheSpeceBallData.BallYPosition)
            {
                transform.localPosition = new Vector2(transform.localPosition.x, TheSpeceBallData.BallYPosition);
            }
            rigidBody.velocity = Vector3.zero;
            // Velocity is zeroed and the body put to sleep so it stays where it landed.
            rigidBody.Sleep();

            IsFlying = false;

            //判断是不是正方体
            if (this.InfoBall.TypeBall == BallType.Prism)
            {
                this.IsPrismFlying = false;
            }

            // The last ball down becomes the first ball when every ball ended in a black hole.
            if (GamePlayer.Instance.PointPos == Vector3.zero && (collision.transform.tag == "DownBackground" || !GamePlayer.Instance.IsFlying))
            {
                // Only a Normal ball can become first; it leaves the velocity list and its
                // position becomes the gathering point PointPos.
                if (GamePlayer.Instance.FirstBall == null && this.InfoBall.TypeBall == BallType.Normal)
                {
                    GamePlayer.Instance.ListVelocity.Remove(this);
                    GamePlayer.Instance.PointPos = transform.position;
                    GamePlayer.Instance.FirstBall = this;

                }
            }
            // The turn ends when the last ball lands, which for a single ball is the first one too.
            if (GamePlayer.Instance.FirstBall != null)
            {
                // Turn end, run once no normal or prism ball is still flying: speed-up is
                // cancelled, the first ball's x is saved, every block line and the block manager
                // are saved, then all balls tween to the first ball over 0.1 seconds.
                if (!GamePlayer.Instance.IsFlying && !BallManager.Instance.IsPrismFlying)
                {
                    GamePlayer.Instance.ListVelocity.Clear();
                    Time.timeScale = 1;
                    BallManager.Instance.NumTimeScore = 1;
                    BallManager.Instance.timeSpeedUp = 0f;
                    TheSpeceBallData.isSpeedUp = false;
                    Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerBallPostationX", GamePlayer.Instance.FirstBall.transform.localPosition.x);

                    for (int i = 0; i < BlockManager.Instance.ListBlockManager.Count; i++)
                    {
                        BlockManager.Instance.ListBlockManager[i].SaveGame();
                    }

                    BlockManager.Instance.SaveGame();

                    for (int i = 0; i < GamePlayer.Instance.ListBall.Count; i++)
                    {
                        GamePlayer.Instance.ListBall[i].transform.DOMove(GamePlayer.Instance.FirstBall.transform.position, 0.1f);
                        GamePlayer.Instance.ListBall[i].transform.rotation = GamePlayer.Instance.FirstBall.transform.rotation;//设置角度
                        GameManager.Instance.isMoveToFirstBall = true;
                        GamePlayer.Instance.ListBall[i].IsMoveFirstBall = true;
                        GameManager.Instance.isBlackHole = false;
                        TheSpeceBallData.isMoveFirst = true;
                    }

                    // Rebound objects are destroyed outright, while prism balls go back to the
                    // pool with their launch guard cleared.
                    if (BallManager.Instance.Rebound.Count > 0)
                    {
                        for (int i = 0; i < BallManager.Instance.Rebound.Count; i++)
                        {
                            Destroy(BallManager.Instance.Rebound[i].gameObject);
                        }
                        BallManager.Instance.Rebound.Clear();
                    }

                    if (BallManager.Instance.PrismBall.Count > 0)
                    {
                        for (int i = 0; i < BallManager.Instance.PrismBall.Count; i++)
                        {
                            BallManager.Instance.PrismBall[i].isAddFore = false;
                            GameObjectPool.Return(BallManager.Instance.PrismBall[i].gameObject);
                        }

                        BallManager.Instance.PrismBall.Clear();
                    }

                }
            }
            TheSpeceBallData.isMoveText = true;
            TheSpeceBallData.isMoveBall = true;

            //不可以移动
            //当不发射的是否，并且子弹碰撞到TextBlock块激活，碰撞成功后，触发敌人的移动
            //移动需要放在END出来
            if (GamePlayer.Instance.IsFlying == false && TheSpeceBallData.isMoveBlock == true && BallManager.Instance.IsPrismFlying == false)
            {
                //如果有被烟雾处理的Prism方块进行摧毁
                for (int i = 0; i < BlockManager.Instance.ListBlockManager.Count; i++)//遍历List<BlockManager>
                {
                    // A line flagged by isPrismTrigger loses every prism block it holds.
                    if (BlockManager.Instance.ListBlockManager[i].isPrismTrigger)
                    {
                        for (int j = 0; j < BlockManager.Instance.ListBlockManager[i].ListBlock.Count; j++)//遍历list<Block>
                        {
                            //摧毁所有方块
                            if (BlockManager.Instance.ListBlockManager[i].ListBlock[j].InfoBlock.TypeBlock == BlockType.prism)
                            {
                                Destroy(BlockManager.Instance.ListBlockManager[i].ListBlock[j].gameObject);

                                BlockManager.Instance.ListBlockManager[i].ListBlock.Remove(BlockManager.Instance.ListBlockManager[i].ListBlock[j]);
                                // The next block now stands at j, so it is looked at next.
                                j--;
                                BlockManager.Instance.ListBlockManager[i].isPrismTrigger = false;
                            }

                        }

                    }
                }


                for (int i = 0; i < BlockManager.Instance.ListBlockManager.Count; i++)
                {
                    // Each line runs Remove, and TextBallNum is called once per line, not once in
                    // total.
                    BlockManager.Instance.ListBlockManager[i].Remove();
                    BallManager.Instance.TextBallNum();
                    TheSpeceBallData.isMoveBlock = false;
                }


                if (TheSpeceBallData.isBorn)
                {

                    BlockManager.Instance.BornBlock();
                    TheSpeceBallData.isBorn = false;
                }
                // With no extra ball objects left, the ball count falls back to
                // GameManager.BallCount.
                if (GamePlayer.Instance.ListGameObjectBall.Count == 0)
                {
                    BallManager.Instance.BallCount = GameManager.BallCount;

                }

                // Last, the balls gather at the first ball and leftover objects are cleared.
                GamePlayer.Instance.MoveToFirstBall();
                GamePlayer.Instance.ClearGameObject();
            }
        }
    }
}
