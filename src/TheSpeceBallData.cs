/*
 * Static settings and shared state for the ball game. It holds layout offsets, speeds and counts
 * used as tuning values, plus booleans that separate components set and read to coordinate phases
 * such as teaching, pausing and the character commentary. It also holds store and leaderboard
 * identifier strings and three GameObject slots reachable by index through Gode. Every member is
 * static, so values last for the whole run until code resets them.
 */
using UnityEngine;

public class TheSpeceBallData
{
    //发射速度
    public static float FlySpeed = 400;
    //方块横向宽度
    public static float XBlockOffset = 155;
    public static float XBossBlockOffset = 315;
    //方块纵向距离
    public static float YLineOffset = 157;
    //复活数量
    public static int Revive_Count = 2;
    //球的Y坐标
    public static float BallYPosition = -720;
    //反弹次数
    public static int ReboundNum = 10;
    //角色球发射的速度
    public static int timeSpeed = 30;
    //角色球的多少
    public static int ReciveNum = 3;
    //是否移动方块
    public static bool isMoveBlock = false;
    //是否移动文字
    public static bool isMoveText = false;
    //是否开球
    public static bool isBorn = false;
    //是否第一次移动完
    public static bool isMoveFirst = false;
    //是否移动完球
    public static bool isMoveBall = false;
    //是否发射子弹
    public static bool isShoot = false;
    //是否升级 
    public static bool isLevel = false;
    //是否暂停
    public static bool isPause = false;
    //角色是否死亡
    public static bool isRevice = false;
    //教学手指是否过场
    public static bool TeachFinger = false;
    //支付购买成功 看广告不累加计数
    public static bool isContinue = false;
    //是否教学
    public static bool isTeach = false;
    //是否教学结束
    public static bool isTeachFinish = false; 
    //是否关卡结束
    public static bool isOver = false;
    //是否触发角色介绍
    public static bool isChar = false;
    //是否角色介绍结束
    public static bool isCharFinish = false;
    //是否角色死亡
    public static bool isDeath = false;
    //道具重生是否正在进行
    public static bool isReset = false;
    //是否加速
    public static bool isSpeedUp = false;
    /// <summary>
    /// BuyGoods is static rather than const, unlike the identifiers around it, so code can change
    /// it at run time.
    /// </summary>
    public const string Notads = "bvm_removeads";
    public static  string BuyGoods = "BuyGoods";
    public const string LevelGameCenter = "torvedor_ballvsmonster_highlevel";
    public const string ScoreGameCenter = "torvedor_ballvsmonster_highscore";
    public const int NormalSkin0 = 0;
    public const int NormalSkin1 = 1;
    public const string ShopItem02 = "ShopItem02";
    public const string ShopItem03 = "ShopItem03";
    /// <summary>
    /// The three slots start null, and other code must assign them before Gode returns anything.
    /// </summary>
    public static GameObject Gode1;
    public static GameObject Gode2;
    public static GameObject Gode3;
    /// <summary>
    /// Maps 1, 2 and 3 to Gode1, Gode2 and Gode3, and any other value, including 0, returns null.
    /// </summary>
    public static GameObject Gode(int r)
    {
        switch (r)
        {
            case 1:
                return Gode1;
            case 2:
                return Gode2;
            case 3:
                return Gode3;
            default:
                break;
        }
        return null;
    }
    /// <summary>
    /// 初次见面
    /// </summary>
    public const int FirstRevivePrice = 20;
    /// <summary>
    /// 千年等一回
    /// </summary>
    public const int SecondRevivePrice = 30;
    /// <summary>
    /// 互动广告展示间隔
    /// </summary>
    public const int AgainInterstitialInterval = 600;
}
