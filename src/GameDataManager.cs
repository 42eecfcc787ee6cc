/*
 * Holds game progress mostly in static fields, which GetGameData fills from
 * GamePlayerPrefsManager. The DateTime fields belong to the lazily created Instance and are set by
 * GetTimeData. GamePlayerPrefsManager must already be initialized so that its saved JSON is
 * loaded; keys never stored read back as 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameDataManager
{
    public static int SkinIndex;
    /// <summary>
    /// Stays empty unless the stored Subscribe value is 1, in which case GetGameData replaces it
    /// with the saved skin list.
    /// </summary>
    public static List<int> SkinIndexs = new List<int>();
    public static int Num = 3;
    public DateTime lastDate;
    public DateTime nextFreeDate1;
    public DateTime nextFreeDate2;
    public DateTime nextFreeDate3;
    public static int reviveCount;
    public static int MaxScore = 0;//历史记录

    public static  int ThisScore = 0;//当前记录
    public static float ScoreThis = 0;//当前进度

    public static  int PlayerBallNum = 0;//弹球数量
    public static  int PlayerGoldNum = 0;//砖石数量
    public static  int PlayerLineNum = 0;//行的数量
    public static  float PlayerPostationX = 0;//小球发射位置

    public static  int NumBoss = 0;

    public static int Level;//等级
    public static int Exp;//经验
    private static GameDataManager instance;
    /// <summary>
    /// The instance carries only the DateTime fields and the two loaders; the static fields are
    /// shared however they are reached.
    /// </summary>
    public static GameDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameDataManager();
            }
            return instance;
        }
    }
    public DateTime lastInterstitialDate;
    public void GetGameData()
    {


        MaxScore = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerMaxScore);//历史记录

        ThisScore = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerScore);//当前记录

        PlayerBallNum = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerBallNum);//弹球数量
        PlayerGoldNum = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerGoldNum);//砖石数量
        PlayerLineNum = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerLineNum);//行的数量
        PlayerPostationX = Singleton<GamePlayerPrefsManager>.Instance.GetFloatData(GamePlayerPrefsManager.PlayerBallPostationX);//小球发射位置

        NumBoss = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.NumBoss);

        Level = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.Level);//等级
        Exp = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.Exp);//经验
        // Set 180 seconds before the call, for example 11:57:00 when called at 12:00:00.
        lastDate = System.DateTime.Now.AddSeconds(-180);
        SkinIndex = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerSkin);
        // The saved skin list is read only for subscribers; otherwise SkinIndexs keeps its
        // previous contents.
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.Subscribe) == 1)
        {
            SkinIndexs = Singleton<GamePlayerPrefsManager>.Instance.GetSkinsData();
        }
    }
    public void GetTimeData()
    {
        // Placed AgainInterstitialInterval seconds in the past relative to the time of the call.
        lastInterstitialDate = System.DateTime.Now.AddSeconds(-TheSpeceBallData.AgainInterstitialInterval);
        // The three free times fall 10, 15 and 20 minutes after the call, for example 12:10, 12:15
        // and 12:20 for a call at 12:00.
        nextFreeDate1 = System.DateTime.Now.AddSeconds(600);
        nextFreeDate2 = System.DateTime.Now.AddSeconds(900);
        nextFreeDate3 = System.DateTime.Now.AddSeconds(1200);
    }
}
