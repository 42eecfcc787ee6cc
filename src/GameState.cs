/*
 * Defines the three game states, numbered from 1 to match GameStateManager's dictionary keys, and
 * the base class whose virtual enter, update, exit and pause hooks each state overrides.
 */
using DG.Tweening;
using UnityEngine;
public enum GameStateEnum
{
    Start = 1, Run, Over
}

public class BaseGameState
{
    public GameStateEnum state;

    public virtual void EnterState()
    {

    }

    public virtual void UpdateState()
    {

    }

    public virtual void ExitState()
    {

    }

    public void EnterNextState(GameStateEnum _nextState)
    {

    }

    /// <summary>
    /// 当应用程序切换至后台/前台时进行调用
    /// </summary>
    /// <param name="pauseStatus">true：后台 false：前台</param>
    public virtual void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {

        }
        else
        {

        }
    }


}
