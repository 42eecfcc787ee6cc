/*
 * Registry of live TimeReckon timers, each on its own new GameObject and keyed by "Timer For "
 * plus a name. Timers unregister themselves through RemoveTimeReckon when they stop, and
 * ClearTimeReckon stops them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeReckonManager : Singletion<TimeReckonManager>
{
    Dictionary<string, TimeReckon> reckonDic = new Dictionary<string, TimeReckon>();

    public TimeReckon CreateTimeReckon(string _reckonName, GameObject _target)
    {
        string name = "Timer For " + _reckonName;
        GameObject g = new GameObject(name);
        TimeReckon timer = g.AddComponent<TimeReckon>();
        timer.target = _target;
        timer.ReckonName = name;
        // The new timer is built first, and stopping the old one calls RemoveTimeReckon with this
        // same key, which frees it for the Add below.
        if (reckonDic.ContainsKey(name))
        {
            reckonDic[name].StopTimer();
        }
        reckonDic.Add(name, timer);

        return timer;
    }

    public TimeReckon CreateTimeReckon(GameObject _target)
    {
        string name = "Timer For " + _target.name;
        int num = 0;
        // Picks a unique name: a second timer for an object named "Ball" becomes "Timer For
        // Ball0", and a third becomes "Timer For Ball1".
        while (reckonDic.ContainsKey(name))
        {
            name = string.Format("Timer For {0}{1}", _target.name, num);
            num++;
        }
        GameObject g = new GameObject(name);
        TimeReckon timer = g.AddComponent<TimeReckon>();
        timer.target = _target;
        timer.ReckonName = name;

        reckonDic.Add(name, timer);

        return timer;
    }

    public TimeReckon GetTimeReckonBaseName(string _reckonName)
    {
        // Uses the same prefixed key, so a suffixed timer is found only when the suffix is passed
        // as part of the name.
        string name = "Timer For " + _reckonName;
        if (!reckonDic.ContainsKey(name))
        {
            return null;
        }
        return reckonDic[name];
    }

    public void ClearTimeReckon()
    {
        // The values are copied into a list because each StopTimer removes its entry from
        // reckonDic during the loop.
        foreach (var item in new List<TimeReckon>(reckonDic.Values))
        {
            item.StopTimer();
        }
    }

    public void RemoveTimeReckon(string _name)
    {
        reckonDic.Remove(_name);
    }
}
