using UnityEngine;

public class BaseTask : BaseData
{
    public int index;
    /// <summary>
    /// 任务类型:对应PlayTaskType
    /// </summary>
    public int taskType;
    /// <summary>
    /// 目标
    /// </summary>
    protected int count;
    /// <summary>
    /// 奖励类型 0-金币 1-钻石  2-奖品 4-体力
    /// </summary>
    public int rewardType;
    /// <summary>
    /// 奖励数量
    /// </summary>
    public int reward;

    public bool isComplete { get; protected set; }//任务是否完成
    /// <summary>
    /// 完成数量
    /// </summary>
    protected int compCount;
    /// <summary>
    /// 完成进度
    /// </summary>
    public float GetCompleteProportion { get { return ((float)compCount / (float)count); } }

    public BaseTask(int _compCount)
    {
        compCount = _compCount;
    }

    /// <summary>
    /// 侦测完成
    /// </summary>
    public virtual void DetectionTask(int _taskType, params int[] args) 
    {
    }

    /// <summary>
    /// 任务完成
    /// </summary>
    public virtual void TaskComplete() 
    {
        isComplete = true;
    }
}
