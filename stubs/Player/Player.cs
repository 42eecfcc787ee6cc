// Stand-in for the Unity player on the phone: registers the scenes, loads scene 0 and runs typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    public static void Main(string[] args)
    {
        int data = Array.IndexOf(args, "--data");
        Boot(data >= 0 && data + 1 < args.Length ? args[data + 1] : null);
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            if (!Execute(line)) return;
        }
        Engine.Quit();
    }

    /// <summary>Starts the game as the phone does: the scenes are registered and scene 0 is loaded.</summary>
    public static void Boot(string dataDir)
    {
        Engine.Reset();
        // Unity's Application.persistentDataPath is read-only; this stub's can be set, so a run
        // chooses where saves go.
        if (dataDir != null) Application.persistentDataPath = dataDir;
        // Unity takes scene indices from the build settings; in this stub each index is bound to a
        // scene by hand.
        SceneManager.Register(0, Scenes.Logo);
        SceneManager.Register(1, Scenes.BallGame);
        SceneManager.Register(2, Scenes.CardGame);
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>Runs one command line; false after quit.</summary>
    public static bool Execute(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        float Num(int i) { return float.Parse(w[i], CultureInfo.InvariantCulture); }
        string rest = w.Length > 1 ? line.Trim().Substring(w[0].Length).Trim() : null;
        switch (w[0])
        {
            case "frames": Engine.Frames((int)Num(1)); break;
            case "wait": Engine.Wait(Num(1)); break;
            case "touch": Input.Touch(w[1], Num(2), Num(3)); Engine.Frame(); break;
            case "click": Click(rest); break;
            case "send":
                GameObject receiver = GameObject.Find(w[1]);
                if (receiver == null) Console.WriteLine("send: no object " + w[1]);
                else receiver.SendMessage(w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                Engine.Frame();
                break;
            case "scene": SceneManager.LoadScene((int)Num(1)); Engine.Frame(); break;
            case "dump": Dump(rest); break;
            case "quit": Engine.Quit(); return false;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
        return true;
    }

    /// <summary>The first active object whose path is PATH or ends with /PATH.</summary>
    public static GameObject Find(string path)
    {
        foreach (GameObject root in Engine.Roots)
            foreach (GameObject go in Walk(root.transform))
            {
                string p = PathOf(go.transform);
                if (p == path || p.EndsWith("/" + path)) return go;
            }
        return null;
    }

    static System.Collections.Generic.IEnumerable<GameObject> Walk(Transform t)
    {
        if (!t.gameObject.activeInHierarchy) yield break;
        yield return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
            foreach (GameObject go in Walk(t.GetChild(i))) yield return go;
    }

    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    static void Click(string path)
    {
        Button button = Find(path)?.GetComponent<Button>();
        if (button == null || !button.enabled || !button.interactable) Console.WriteLine("click: no active button " + path);
        else Engine.Guard(button.onClick.Invoke);
        Engine.Frame();
    }

    static void Dump(string path)
    {
        GameObject start = path == null ? null : Find(path);
        if (path != null && start == null) { Console.WriteLine("dump: no object " + path); return; }
        foreach (GameObject root in start == null ? Engine.Roots : new[] { start })
            foreach (GameObject go in Walk(root.transform))
            {
                Text text = go.GetComponent<Text>();
                Console.WriteLine(PathOf(go.transform) + (text != null ? " = \"" + text.text + "\"" : ""));
            }
    }
}
