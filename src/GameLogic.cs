/*
 * Unity entry behaviour that boots the game in Start and then drives the game-state machine each
 * frame. Start caps the frame rate, loads static data, and initializes saved player data, the SDK
 * layer and the sprite atlases. It then seeds first-login values, starts sound, copies saved
 * values into GameDataManager, shows the background page and initializes GameStateManager. Update
 * and OnApplicationPause forward to GameStateManager.
 */
using DG.Tweening;
using UnityEngine;

public class GameLogic : MonoBehaviour
{
    public static int Open = 1;
    public static bool isDebug = false;
    public static bool isMove = false;

    /// <summary>
    /// 是否加载中
    /// </summary>
    private bool isLoading = false;
    /// <summary>
    /// 数值
    /// </summary>
    private float loadingValue = 0;
    // Use this for initialization
    void Start()
    {

        Application.targetFrameRate = 60;

        isMove = true;


        //加载全部静态数据
        GameStaticDataManager.LoadData();

        // Must come before any GetIntData or SaveData call below, because it builds the defaults
        // and merges the saved JSON that those calls use.
        Singleton<GamePlayerPrefsManager>.Instance.Init();

        //激活游戏 初始化插件
        Singleton<GameSdkManager>.Instance.Init();

        //加载图集
        DynamicUISpriteManager.Instance.LoadSprite();

        // FirstLogin defaults to 1 in Init, so this branch runs only on a fresh save; storing 0
        // keeps later launches out of it.
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.FirstLogin) == 1)
        {
            Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.FirstLogin, 0);

            Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerMaxScore, 0);

            Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerBallNum, 1);
            Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerGoldNum, 0);
        }
        //初始化音效管理类

        Singleton<SoundManager>.Instance.Init();

        // Runs after the first-login writes, so the static fields pick up the seeded values.
        GameDataManager.Instance.GetGameData();
        GameDataManager.Instance.GetTimeData();

        UIManager.Instance.ShowPage<Panel_Background>();

        InitLoad();
    }
    /// <summary>
    /// GameLogic的Update生命周期会在游戏生命周期内，一直执行。所以这里需要调用GameStateManager的Update。
    /// GameStateManager的Update内会调用当前GameState的Update一直执行。
    /// </summary>
    void Update()
    {
        // Every frame is handed to the state manager, which runs the current state's Update.
        GameStateManager.Instance.Update();
    }
    /// <summary>
    /// 加载数据
    /// </summary>
    void InitLoad()
    {
        //设置游戏状态开启启动状态
        GameStateManager.Instance.Init();
    }

    /// <summary>
    /// 当程序进入挂起状态的时候调用此函数，pauseStatus为true;
    /// 当程序重回执行状态之后，此函数再次被调用，pauseStatus为false。
    /// </summary>
    /// <param name="pauseStatus"></param>
    public void OnApplicationPause(bool pauseStatus)
    {

        //设置游戏是否需要挂起
        GameStateManager.Instance.OnApplicationPause(pauseStatus);
    }
}
