/*
 * Static counts, layout positions and offsets, timings and shared state flags. All of them can be
 * changed and are kept for the whole run until code resets them.
 */
using UnityEngine;
public class Twenty48Data {
    /// <summary>
    /// 陷阱、每回合随机突变为空格子（非正星格）个数
    /// </summary>
    public static int TrapNum = 4;
    public static int RepealNum = 1;
    public static int ReplaceNum = 1;
    public static int DeleteNum = 2;
    public static float XStartPos = -446f;
    public static float YStartPos = 731f;
    public static float XOffset = 297f;
    public static float YOffset = 152f;
    /// <summary>两个魔星消除时间的间隔时间</summary>
    public static float IntervalTime = 0.08f;
    /// <summary>总复活数 </summary>
    public static int Revive_Count = 1;
    //复活等待时间
    public static float Resurrection_WaitingTime = 3;
    //是否爆炸
    public static bool isBoom = false;
    //是否旋转
    public static bool isRotation = false;
    //是否结束
    public static bool isOver = false;
    //是否暂停
    public static bool isCanPause = false;
    /// <summary>
    /// These flags start false and have no logic here, so other code sets and reads them.
    /// </summary>
    public static bool isCanRepeal = false;
    public static bool isCanDraw = false;
    public static bool SpecCanDrag = false;

}
