// The start: plays the engine's part. It registers the assets and scenes, loads scene 0, then
// reads commands, one a line, and turns them into clicks, key presses and button presses. Each
// command runs at least one frame; what the game logs and what sounds is printed as it happens.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program {
    /// <summary>
    /// Printed for unknown commands and for any command whose arguments fail to parse.
    /// </summary>
    const string Usage = "commands: click X Y | hover X Y | press NAME | point NAME | key KEY | wait S | look";

    public static void Main(string[] args) {
        // This is the default. For example, "--aspect 4/3" gives 4 divided by 3, about 1.33.
        float aspect = 16f / 9f;
        int i = Array.IndexOf(args, "--aspect");
        if (i >= 0 && i + 1 < args.Length) {
            string[] ratio = args[i + 1].Split('/');
            aspect = Number(ratio[0]) / Number(ratio[1]);
        }
        Start(aspect);
        Run(Console.In, Console.IsInputRedirected);
    }

    /// <summary>
    /// The invariant culture makes a decimal point parse the same under every system locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    public static void Start(float aspect) {
        Scenes.Register(aspect);
        Engine.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>
    /// The loop stops at the end of input or once the game has asked to quit, which is checked
    /// before each read.
    /// </summary>
    public static void Run(TextReader input, bool echo) {
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null) {
            // When input is redirected, each command is echoed so the output reads as a
            // transcript.
            if (echo) Console.WriteLine("> " + line);
            try {
                Command(line.Trim());
            } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
                Console.WriteLine(Usage);
            }
        }
        if (Engine.QuitRequested) Console.WriteLine("quit");
    }

    static void Command(string line) {
        // The line is split once, so "click 1.5 -2" gives "click" and "1.5 -2"; a missing second
        // number throws IndexOutOfRangeException, which prints the usage.
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0]) {
            case "click":
            case "hover":
                string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var point = new Vector2(Number(xy[0]), Number(xy[1]));
                if (words[0] == "click") Engine.Click(point); else Engine.Hover(point);
                Engine.Frame();
                break;
            case "press":
                if (!Engine.Press(rest)) Console.WriteLine("can't press " + rest);
                Engine.Frame();
                break;
            case "point":
                if (!Engine.Point(rest)) Console.WriteLine("nothing named " + rest);
                Engine.Frame();
                break;
            case "key":
                // The parse ignores case, so "space" names KeyCode.Space; an unknown name throws
                // ArgumentException.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                Engine.Frame();
                break;
            case "wait":
                // There is no Frame call here; advancing frames is left to RunSeconds.
                Engine.RunSeconds(Number(rest));
                break;
            case "look":
                // A frame runs first, so the description shows the state after pending updates.
                Engine.Frame();
                Console.Write(Engine.Describe());
                break;
            // A blank line runs no frame.
            case "":
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
    }
}
