/// <summary>
/// Run state: entering it logs a start event unless GameLogic.isDebug, sets the revive count to the
/// default when the HaveGame pref is 0 or to the saved count otherwise, and shows the run page.
/// When the FirstPlay pref is 1, which GameStateOver writes, the tutorial finger is shown and the
/// flag reset to 0; the commentary panel always follows. Returning from background shows an
/// interstitial ad.
/// </summary>
public class GameStateRun : BaseGameState
{
    public static bool isGameStateRun = false;

    public GameStateRun()
    {
        state = GameStateEnum.Run;
    }

    public override void EnterState()
    {
        if (!GameLogic.isDebug)
        {
            PlatformUtil.Instance().OnTDEvent("开始游戏");
        }
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("HaveGame") == 0)
        {
            GameDataManager.reviveCount = TheSpeceBallData.Revive_Count;
        }
        else
        {
            GameDataManager.reviveCount = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerReiveCount);

        }

        UIManager.Instance.ShowPage<UIGameRun>();
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("FirstPlay") == 1)
        {
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("FirstPlay", 0);
            UIManager.Instance.ShowPage<Panel_TeachFinger>();
        }
        UIManager.Instance.ShowPage<Panel_CharacterCommentary>();//显示角色解说界面
    }

    public override void OnApplicationPause(bool pauseStatus)
    {
        UnityEngine.Debug.Log("HIOHFUIASHNFAD");

        if (!pauseStatus)
        {
            PlatformUtil.Instance().OnShowAdInterstitial("INTER_AD_4");

            UnityEngine.Debug.Log("切回");
        }
        else
        {

            UnityEngine.Debug.Log("切出");
        }
    }
}
