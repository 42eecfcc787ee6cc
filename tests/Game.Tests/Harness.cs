using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Starts the game through the player, as the phone does, with a fresh data folder; a restart keeps
/// the folder and drops everything the running program held.
/// </summary>
public static class Harness
{
    public static string DataDir { get; private set; }

    public static void Boot(int seed = 1)
    {
        DataDir = Path.Combine(Path.GetTempPath(), "ballgame-tests", Guid.NewGuid().ToString("N"));
        Start(seed);
    }

    /// <summary>A running engine with no scene loaded, on a fresh data folder.</summary>
    public static void Empty()
    {
        DataDir = Path.Combine(Path.GetTempPath(), "ballgame-tests", Guid.NewGuid().ToString("N"));
        ResetStatics();
        Engine.Reset();
        Application.persistentDataPath = DataDir;
    }

    /// <summary>Quits (PlayerPrefs are written) and starts the program again on the same data.</summary>
    public static void Restart(int seed = 1)
    {
        Engine.Quit();
        Start(seed);
    }

    static void Start(int seed)
    {
        ResetStatics();
        UnityEngine.Random.InitState(seed);
        Player.Boot(DataDir);
    }

    /// <summary>Boots and runs through the logo into the ball game's start page.</summary>
    public static void BootToStartPage(int seed = 1)
    {
        Boot(seed);
        Run("wait 3");
    }

    /// <summary>Plays from the start page into the Run state; a touch closes the commentary and the finger page.</summary>
    public static void Play(int seed = 1)
    {
        BootToStartPage(seed);
        Run("click Button_Start", "wait 2", "touch down 540 1000", "touch up 540 1000", "wait 0.5");
    }

    /// <summary>Aims from the first ball at a world point and lets go, as a finger does.</summary>
    public static void FireAt(Vector3 world)
    {
        Vector3 s = new Camera().WorldToScreenPoint(world);
        Run("touch down 540 600", $"touch move {s.x:F0} {s.y:F0}", $"touch up {s.x:F0} {s.y:F0}");
    }

    /// <summary>Waits until every ball has landed and gathered, then for the rows to settle.</summary>
    public static void WaitForTurnEnd(float seconds = 20)
    {
        for (float t = 0; t < seconds && (GamePlayer.Instance.IsFlying || BallManager.Instance.IsPrismFlying); t += 0.5f) Run("wait 0.5");
        Run("wait 1.5");
    }

    /// <summary>Puts the lowest row just above the bottom line and lets it take its step down onto it.</summary>
    public static void SinkLowestRow() { SinkRow(BlockManager.Instance.ListBlockManager[0]); }

    public static void SinkRow(LineManager row)
    {
        row.transform.localPosition = new Vector3(0, -500, 0);
        row.Remove();
        Run("wait 1.2");
    }

    /// <summary>Plays a turn after which the lowest row, its blocks out of reach of a few hits, steps onto the bottom line.</summary>
    public static void DieInATurn()
    {
        LineManager lowest = BlockManager.Instance.ListBlockManager[0];
        lowest.transform.localPosition = new Vector3(0, BlockManager.Instance.DeathY + TheSpeceBallData.YLineOffset, 0);
        lowest.ListBlock.ForEach(b => b.TextNow = 99);
        FireAt(new Vector3(0, 5, 0));
        WaitForTurnEnd();
    }

    public static System.Collections.Generic.List<BlockNumAndType> Blocks()
    {
        return BlockManager.Instance.ListBlockManager.SelectMany(l => l.ListBlock).Where(b => b != null).ToList();
    }

    public static void Run(params string[] commands)
    {
        foreach (string c in commands) Player.Execute(c);
    }

    /// <summary>Runs the commands and gives what the game printed meanwhile.</summary>
    public static string Log(params string[] commands) { return Log(() => Run(commands)); }

    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    public static GameObject Find(string path) { return Player.Find(path); }

    public static T Page<T>() where T : BaseUIPage { return UIManager.Instance.GetPage<T>(); }

    public static string Text(string path) { return Find(path).GetComponent<UnityEngine.UI.Text>().text; }

    /// <summary>
    /// A new process starts with every static at its initial value; so does each test. The values are
    /// read once, before any test runs game code; a collection starts empty again.
    /// </summary>
    static readonly System.Collections.Generic.List<(FieldInfo field, object value)> initial = Snapshot();

    static System.Collections.Generic.List<(FieldInfo, object)> Snapshot()
    {
        var list = new System.Collections.Generic.List<(FieldInfo, object)>();
        foreach (Type type in typeof(GameLogic).Assembly.GetTypes().Concat(ClosedBases()))
        {
            if (type.ContainsGenericParameters) continue;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) list.Add((f, f.GetValue(null)));
        }
        return list;
    }

    static System.Collections.Generic.IEnumerable<Type> ClosedBases()
    {
        foreach (Type type in typeof(GameLogic).Assembly.GetTypes())
            for (Type b = type.BaseType; b != null; b = b.BaseType)
                if (b.IsGenericType && !b.ContainsGenericParameters) yield return b;
    }

    static void ResetStatics()
    {
        foreach (var (field, value) in initial)
            field.SetValue(null, value is System.Collections.ICollection ? Activator.CreateInstance(value.GetType()) : value);
    }
}
