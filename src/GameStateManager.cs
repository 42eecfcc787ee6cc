/*
 * Lazily created singleton that owns one instance of each state and forwards per-frame updates and
 * app pause events to the current one. Init must run first: it builds the state table and enters
 * Start, and EnterNextState reads that table.
 */
using System.Collections.Generic;

public class GameStateManager
{
    private static GameStateManager instance;

    private GameStateManager() { }

    public static GameStateManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameStateManager();
            }
            return instance;
        }
    }


    private Dictionary<int, BaseGameState> stateDic;
    private BaseGameState curGameState;

    public void Init()
    {

        stateDic = new Dictionary<int, BaseGameState>();
        stateDic.Add(1, new GameStateStart());
        stateDic.Add(2, new GameStateRun());
        stateDic.Add(3, new GameStateOver());

        curGameState = stateDic[1];
        curGameState.EnterState();
    }


    public void Update()
    {
        if (curGameState != null)
        {
            curGameState.UpdateState();
        }
    }

    public void EnterNextState(GameStateEnum _nextState)
    {
        // Unknown states are ignored; otherwise the old state exits before the new one enters,
        // even when both are the same.
        if (!stateDic.ContainsKey((int)_nextState))
        {
            return;
        }

        curGameState.ExitState();
        curGameState = stateDic[(int)_nextState];
        curGameState.EnterState();
    }

    public void OnApplicationPause(bool pauseStatus)
    {
        if (curGameState != null)
        {
            curGameState.OnApplicationPause(pauseStatus);
        }
    }

}
