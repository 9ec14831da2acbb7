// The start: hosts the game as Unity would, one typed command a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Options are read as name and value pairs. An unknown name ends the program with exit code 2
    /// before the game starts. Otherwise the code is 0, returned once input ends or the engine asks
    /// to quit.
    /// </summary>
    public static int Main(string[] args)
    {
        string data = Path.Combine(Environment.CurrentDirectory, "data");
        // The test i + 1 < args.Length drops a trailing option that has no value. For example,
        // with "--size 800x600 --dpi", only the size is applied.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string value = args[i + 1];
            switch (args[i])
            {
                case "--size":
                    // A size such as "800x600" splits on 'x' into a width of 800 and a height of
                    // 600.
                    string[] wh = value.Split('x');
                    Screen.width = int.Parse(wh[0]);
                    Screen.height = int.Parse(wh[1]);
                    break;
                case "--dpi": Screen.dpi = F(value); break;
                // The language name is matched without regard to case, so "french" and "French"
                // give the same value.
                case "--lang": Application.systemLanguage = Enum.Parse<SystemLanguage>(value, true); break;
                case "--data": data = value; break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }
        Host.Start(data);
        Host.Run(0.5f);
        // The first comparison is against an empty dictionary, so every entry of the first
        // snapshot is printed once.
        Dictionary<string, string> before = Report(new Dictionary<string, string>());
        string line;
        // The loop stops on end of input or when the engine's quit flag is set, for example after
        // the "quit" command.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Repeated spaces give no empty words, so a blank or all-space line is skipped.
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            string rest = string.Join(" ", w.Skip(1));
            string error = null;
            switch (w[0])
            {
                case "wait": Host.Run(F(w[1])); break;
                // Whatever words follow "key", it always sends Escape.
                case "key": Host.Key(KeyCode.Escape); break;
                case "tap": Host.Tap(new Vector2(F(w[1]), F(w[2]))); break;
                case "tile": error = Host.TapTile(int.Parse(w[1])); break;
                case "press": error = Host.Press(rest); break;
                case "buttons": Console.WriteLine("buttons: " + string.Join(", ", Host.ButtonNames())); break;
                case "drag": Host.Drag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4]))); break;
                case "pinch": Host.Pinch(F(w[1])); break;
                case "twist": Host.Twist(new Vector2(F(w[1]), F(w[2]))); break;
                case "doubletap": Host.DoubleTap(new Vector2(F(w[1]), F(w[2]))); break;
                case "send": GameObject.Find(w[1]).SendMessage(w[2]); break;
                case "pause": Engine.Pause(true); break;
                case "resume": Engine.Pause(false); break;
                case "state":
                    // Unlike Report, this prints every entry, changed or not. An entry with an
                    // empty value prints as its key alone.
                    Console.WriteLine(string.Join("\n", Host.Snapshot().Select(kv => kv.Key + (kv.Value == "" ? "" : ": " + kv.Value))));
                    Console.WriteLine(Host.Tiles());
                    break;
                case "quit": Application.Quit(); break;
                default: error = "unknown command " + w[0]; break;
            }
            if (error != null) Console.WriteLine(error);
            // Every other command, failed ones included, is followed by 0.3 seconds of running so
            // that its effect appears in the report below. "wait" already ran; "state" and
            // "buttons" only read.
            if (w[0] != "wait" && w[0] != "state" && w[0] != "buttons") Host.Run(0.3f);
            before = Report(before);
        }
        return 0;
    }

    /// <summary>
    /// Invariant culture makes "1.5" parse as one and a half whatever the machine's locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Prints what changed since the last snapshot.</summary>
    static Dictionary<string, string> Report(Dictionary<string, string> before)
    {
        // A key is printed when it is new or its value differs from the last call.
        Dictionary<string, string> now = Host.Snapshot();
        foreach (var kv in now)
            if (!before.TryGetValue(kv.Key, out string old) || old != kv.Value)
                Console.WriteLine("> " + kv.Key + (kv.Value == "" ? "" : ": " + kv.Value));
        // Of the vanished keys, only those beginning with "shown " are printed, with the 6-letter
        // prefix cut off. For example, a missing "shown PanelQuit" prints "> hidden PanelQuit";
        // other vanished keys print nothing.
        foreach (string gone in before.Keys.Where(k => !now.ContainsKey(k) && k.StartsWith("shown ")))
            Console.WriteLine("> hidden " + gone.Substring(6));
        // The caller keeps this snapshot as the base for the next comparison.
        return now;
    }
}
