using System;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the Player on a fresh profile folder, as a new process would, and runs typed commands.
/// </summary>
public class Play
{
    public readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    readonly StringBuilder log = new StringBuilder();

    public Play(bool freshProfiles = true)
    {
        if (freshProfiles) Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Restart();
    }

    /// <summary>A new start of the Player: the engine's objects and the game's process-wide state go.</summary>
    public void Restart()
    {
        SetStatic(typeof(SaveController), "instance", null);
        SetStatic(typeof(AnimationMonitor), "counter", 0);
        SetStatic(typeof(AnimationMonitor), "isPlaying", false);
        SetStatic(typeof(AnimationMonitor), "next", string.Empty);
        StringWriter writer = new StringWriter(log);
        Engine.error = writer.WriteLine;
        Program.Start();
    }

    static void SetStatic(System.Type type, string field, object value) =>
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Run(params string[] lines)
    {
        StringWriter writer = new StringWriter();
        foreach (string line in lines) Program.Execute(line, writer);
        log.Append(writer);
        return writer.ToString();
    }

    /// <summary>Every line printed since the start, errors from the game's scripts included.</summary>
    public string Log => log.ToString();

    public string Text(string path) => GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;

    public float ScaleX(string path) => GameObject.Find(path).transform.localScale.x;

    /// <summary>A profile chosen with its first portrait, then the quick game with country east and hero 0 started.</summary>
    public string QuickGame(int hero = 0) => Run(
        "click Canvas/menu/profile/0", "click Canvas/menu/char_window/0",
        "click Canvas/menu/fast_game", "frames 70",
        "click Canvas/area_select_fast/countries/east", "frames 40",
        "click Canvas/area_select_fast/column/" + hero, "frames 40",
        "click Canvas/area_select_fast/area_select_down/start", "frames 60");
}
