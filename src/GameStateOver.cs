/*
 * Game over state: on entry it plays the result sound, shows the result panel, hides the ball
 * count text, sets the ball count to 0 and stores a new best line count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStateOver : BaseGameState
{
   
    public GameStateOver()
    {
        state = GameStateEnum.Over;
    }

    public override void EnterState()
    {
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_Result);
        UIManager.Instance.ShowPage<Panel_Result>();
        TestExtend.SetActive(BallManager.BallNumText.transform, false);
        BallManager.Instance.BallCount = 0;
        UIManager.Instance.GetPage<UIGameRun>().PauseBtn(true);

        //判断当前游戏进度是否大于最大值
        if (BlockManager.LineNum > GameDataManager.MaxScore)
        {
            GameDataManager.MaxScore = BlockManager.LineNum;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerMaxScore", GameDataManager.MaxScore);
        }
        // GameStateRun reads this flag and shows the tutorial finger on the next run.
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("FirstPlay", 1);
    }

    public override void ExitState()
    {
 
    }

    private bool IsFirstScore(int _score)
    {
        if (GameDataManager.MaxScore < _score && BlockManager.LineNum >= _score)
            return true;
        return false;
    }
}
