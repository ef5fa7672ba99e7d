using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game {
    static bool started;

    public static string NewDataFolder() {
        string path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    // In this process: the host's assets and scenes, and a level loaded the way the menu loads it.
    public static Puzzle Enter(int stage, int level) {
        if (!started) {
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", NewDataFolder());
            Program.Start(16f / 9f);
            started = true;
        }
        Engine.Errors.Clear();
        GameManager.LoadStage(stage, level);
        Engine.RunSeconds(3);
        return Puzzle.Instance;
    }

    public static Tile TileAt(float x, float y) =>
        Puzzle.Instance.GetComponentsInChildren<Tile>().Single(t => ((Vector2)t.transform.position - new Vector2(x, y)).magnitude < 0.3f);

    public static string Outline(Tile tile) => tile.tileMesh.GetComponentInChildren<TileOutline>().GetComponent<MeshRenderer>().sharedMaterial.name;

    // Runs the action and returns what it printed.
    public static string Capture(Action action) {
        var writer = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(writer);
        try {
            action();
        } finally {
            Console.SetOut(console);
        }
        return writer.ToString();
    }

    public static string Click(float x, float y, float seconds = 0.02f) => Capture(() => {
        Engine.Click(new Vector2(x, y));
        Engine.RunSeconds(seconds);
    });

    // As a user runs it: the host in its own process, commands on standard input.
    public static string Run(string commands, string dataFolder = null, params string[] arguments) {
        var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet") {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        foreach (string argument in arguments) start.ArgumentList.Add(argument);
        start.Environment["GAME_DATA_PATH"] = dataFolder ?? NewDataFolder();
        using var process = Process.Start(start);
        process.StandardInput.Write(commands.TrimEnd(';', ' ').Replace("; ", "\n") + "\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Assert.DoesNotContain("ERROR", output);
        return output;
    }

    // The screen descriptions of each `look`, in order.
    public static List<string> Looks(string output) =>
        output.Split("> look\n").Skip(1).Select(part => part.Split("\n> ")[0]).ToList();

    public static string Line(string look, string path) => look.Split('\n').FirstOrDefault(l => l.StartsWith(path + " at"));

    // A saved game: one completion state a level (0 locked, 1 open, 2 complete, 3 par), stages in order.
    public static string Progress(params int[] levels) {
        string folder = NewDataFolder();
        File.WriteAllText(Path.Combine(folder, "progress.json"), "{\"levels\":[" + string.Join(",", levels) + "]}");
        return folder;
    }

    public const string ToLevelMenu = "wait 3; press Play; wait 2; ";
}
