/*
 * Test helpers that start the game through Host on a fresh temporary data folder and then drive it
 * by button names and tile taps. Start sets the language and screen size, then calls Restart,
 * which clears static fields by reflection before Host.Start, so a second start on the same folder
 * begins again from empty static state. Game walks from Home to a board and waits in Settle, while
 * Tiles, FreePair and TakePair read MainScript.pieces. Parallel test runs are turned off for the
 * assembly, as every helper works on shared static state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the host's own scenes, with a fresh data folder.</summary>
public static class Play
{
    public static string Start(SystemLanguage lang = SystemLanguage.English, int width = 800, int height = 480)
    {
        Application.systemLanguage = lang;
        Screen.width = width;
        Screen.height = height;
        // Each start gets its own folder named with a new Guid, returned so a test can Restart on
        // the same data.
        return Restart(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
    }

    /// <summary>A new start of the program on the same data folder.</summary>
    public static string Restart(string data)
    {
        // These must be non-public static fields, or GetField returns null and the call fails.
        foreach (string f in new[] { "instance", "paid", "removeAdd" }) Static(typeof(GlobalVariables), f, null);
        Static(typeof(BaseTextManager), "textTable", null);
        // A fixed seed makes the random draws repeat from run to run.
        UnityEngine.Random.seed = 7;
        Host.Start(data);
        Host.Run(0.5f);
        return data;
    }

    static void Static(Type t, string field, object value)
    {
        FieldInfo f = t.GetField(field, BindingFlags.Static | BindingFlags.NonPublic);
        // Value-type fields get their default (0, false), and other fields get the value, here
        // always null.
        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : value);
    }

    public static void Press(string button)
    {
        // Host.Press gives null only on success, so a failed press fails the test with its reason;
        // then 9 frames run.
        Assert.Null(Host.Press(button));
        Host.Run(0.3f);
    }

    /// <summary>From Home: a difficulty and a table, then the tutorial closed and the intro done.</summary>
    public static MainScript Game(string difficulty = "easy", string table = "all fours")
    {
        // Play is pressed only when Home is shown, and the difficulty is pressed either way.
        if (Shown("PanelHome")) Press("play");
        Press(difficulty);
        Press(table);
        Host.Run(0.3f);
        if (Scenes.Buttons["tuto-close"].objects[0].activeInHierarchy) Press("tuto-close");
        MainScript main = Camera.main.GetComponent<MainScript>();
        Settle();
        return main;
    }

    /// <summary>Runs frames until the camera has come to rest.</summary>
    public static void Settle()
    {
        // The first pass cannot count as at rest unless the camera sits at this point.
        Vector3 last = Vector3.one * -1000;
        // Stops once TBDragOrbitNix has started and the camera did not move over one frame, or
        // after 900 frames, then asserts no engine errors.
        for (int i = 0; i < 900 && !(Camera.main.GetComponent<TBDragOrbitNix>().started && Camera.main.transform.position == last); i++)
        {
            last = Camera.main.transform.position;
            Host.Run(Host.Frame);
        }
        Assert.Empty(Engine.Errors);
    }

    public static TileScript[] Tiles()
    {
        return MainScript.pieces.Where(p => p != null).Select(p => p.GetComponent<TileScript>()).ToArray();
    }

    /// <summary>Two free tiles that match.</summary>
    public static TileScript[] FreePair()
    {
        // Tries every ordered pair of free tiles and returns the first match; null when none,
        // which TakePair does not check.
        TileScript[] free = Tiles().Where(t => t.isFree()).ToArray();
        foreach (TileScript a in free)
            foreach (TileScript b in free)
                if (a != b && a.equal(b)) return new[] { a, b };
        return null;
    }

    /// <summary>Taps a free matching pair, which the game removes.</summary>
    public static TileScript[] TakePair()
    {
        TileScript[] pair = FreePair();
        Host.TapTile(pair[0].index);
        Host.TapTile(pair[1].index);
        return pair;
    }

    public static bool Shown(string name)
    {
        GameObject go = Scenes.Watched.FirstOrDefault(w => w != null && w.name == name);
        return go != null && go.activeInHierarchy;
    }

    public static string Label(string name)
    {
        // Returns the first label with that name and throws when there is none.
        return UnityEngine.Object.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>().First(l => l.name == name).text;
    }

    /// <summary>What the program prints while it does something.</summary>
    public static string Output(Action action)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        // The console is restored in finally, even when the action throws.
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
