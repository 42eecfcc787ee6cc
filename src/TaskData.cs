/*
 * Loads the task table from the Resources text asset "Data/TaskData", which must be a JSON array.
 * Each element becomes a TaskData keyed by ID. Numeric fields are parsed from their text, and
 * Parameters is copied from a nested JSON array of integers.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 任务数据
/// </summary>
public class TaskData
{

    public int ID;
    public int Index;
    public string Name;
    public string Des;
    public int TaskType;
    public List<int> Parameters;
    public int Count;
    public int RewardType;
    public int Reward;
}

/// <summary>
/// 加载任务数据
/// </summary>
public class TaskDataLoad
{
    // 加载全部任务数据
    public static Dictionary<int, TaskData> LoadAll()
    {
        Dictionary<int, TaskData> taskDic = new Dictionary<int, TaskData>();

        string json = string.Empty;
        TextAsset textFile = Resources.Load("Data/TaskData") as TextAsset;
        json = textFile.text;

        JsonData taskDatas = JsonMapper.ToObject(json);

        // An empty array returns null rather than an empty dictionary, so callers must check for
        // null.
        if (taskDatas.Count <= 0)
        {
            return null;
        }
        JsonData taskData = null;
        for (int i = 0; i < taskDatas.Count; i++)
        {
            TaskData task = new TaskData();
            taskData = taskDatas[i];

            task.ID = int.Parse(taskData["ID"].ToString());
            task.Index = int.Parse(taskData["Index"].ToString());
            task.Name = taskData["Name"].ToString();
            task.Des = taskData["Des"].ToString();
            task.TaskType = int.Parse(taskData["TaskType"].ToString());
            task.Parameters = new List<int>();
            // Parameters must be a JSON array; for example, [3, 10] gives the list 3, 10, and an
            // empty array gives an empty list.
            for (int p1 = 0, len = taskData["Parameters"].Count; p1 < len; p1++)
            {
                task.Parameters.Add(int.Parse(taskData["Parameters"][p1].ToString()));
            }
            task.Count = int.Parse(taskData["Count"].ToString());
            task.RewardType = int.Parse(taskData["RewardType"].ToString());
            task.Reward = int.Parse(taskData["Reward"].ToString());
            // A repeated ID makes Add throw, so every task ID must be unique.
            taskDic.Add(task.ID, task);
        }
        return taskDic;
    }
}
