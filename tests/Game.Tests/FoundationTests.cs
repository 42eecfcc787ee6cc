/*
 * Checks the saved-data store across a quit and a reset, a one-shot timer, the object pool and a
 * row's timed step down. Each test runs on an empty engine with a fresh data folder from
 * Harness.Empty, so no scene code interferes.
 */
using UnityEngine;
using Xunit;

/// <summary>What both games rest on: saved data, timers, the pool and a row's move.</summary>
public class FoundationTests
{
    [Fact]
    public void SavedDataSurvivesAReloadOfPlayerPrefs()
    {
        Harness.Empty();
        GamePlayerPrefsManager prefs = Singleton<GamePlayerPrefsManager>.Instance;
        // Init on an empty folder is expected to seed the defaults, Level 1 among them.
        prefs.Init();
        Assert.Equal(1, prefs.GetIntData(GamePlayerPrefsManager.Level));
        prefs.SaveData(GamePlayerPrefsManager.PlayerGoldNum, 42);
        prefs.SaveData("Temp", 7);
        // A key saved and then deleted must read back as 0 after the reload.
        prefs.DelectData("Temp");
        Engine.Quit();

        // Engine.Reset drops the running state, including persistentDataPath. The path is set
        // again to the same DataDir so that Init reads back the file Quit wrote.
        Engine.Reset();
        Application.persistentDataPath = Harness.DataDir;
        Singleton<GamePlayerPrefsManager>.Instance.Init();
        Assert.Equal(42, Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerGoldNum));
        Assert.Equal(0, Singleton<GamePlayerPrefsManager>.Instance.GetIntData("Temp"));
        Assert.Equal(1, Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.FirstLogin));
    }

    [Fact]
    public void TimeReckonCallsBackAfterItsTime()
    {
        Harness.Empty();
        GameObject target = new GameObject("Target");
        int calls = 0;
        TimeReckon timer = Singletion<TimeReckonManager>.Instance.CreateTimeReckon("Test", target);
        timer.StartTimerForSecond(0.5f, () => calls++);
        // 25 frames are expected to fall short of 0.5 s and 35 to pass it, with exactly one
        // callback. The finished timer is then destroyed and its name no longer found.
        Engine.Frames(25);
        Assert.Equal(0, calls);
        Engine.Frames(10);
        Assert.Equal(1, calls);
        Assert.True(timer == null);
        Assert.Null(Singletion<TimeReckonManager>.Instance.GetTimeReckonBaseName("Test"));
    }

    [Fact]
    public void PoolHandsBackAReturnedObject()
    {
        Harness.Empty();
        GameObject parent = new GameObject("Parent");
        GameObject first = GameObjectPool.Get("Prefabs/Effects/SpecialEffects_Boom", parent);
        Assert.Equal("SpecialEffects_Boom(Clone)", first.name);
        GameObjectPool.ReturnE(first);
        Assert.False(first.activeSelf);
        GameObject again = GameObjectPool.Get("Prefabs/Effects/SpecialEffects_Boom", parent);
        Assert.Same(first, again);
        Assert.True(again.activeSelf);
        Assert.NotSame(first, GameObjectPool.Get("Prefabs/Effects/SpecialEffects_Boom", parent));
    }

    [Fact]
    public void LineRemoveMovesTheRowDownInOneSecond()
    {
        Harness.Empty();
        GameObject row = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Line"));
        row.transform.localPosition = new Vector3(0, 640, 0);
        row.GetComponent<LineManager>().Remove();
        // 30 frames are expected to land inside the one-second move and 61 past it. The row then
        // ends exactly YLineOffset lower, compared to three decimals.
        Engine.Frames(30);
        float half = row.transform.localPosition.y;
        Assert.True(half < 640 && half > 640 - TheSpeceBallData.YLineOffset);
        Engine.Frames(31);
        Assert.Equal(640 - TheSpeceBallData.YLineOffset, row.transform.localPosition.y, 3);
    }
}
