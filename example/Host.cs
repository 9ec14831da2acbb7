// The host's part of Unity: it starts the engine stand-in, runs frames and turns a player's
// commands into taps, keys, touches and button presses. Tests drive the game through it too.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Every step advances the engine by this fixed time, so one second is 30 steps.
    /// </summary>
    public const float Frame = 1f / 30;

    public static void Start(string dataPath)
    {
        // The order is registration of the scenes, then a reset on the data folder, then loading
        // the "Loading" scene.
        Scenes.Register();
        Engine.Reset(dataPath);
        Engine.LoadScene("Loading");
    }

    public static void Run(float seconds)
    {
        // Seconds are rounded to whole frames and at least one frame always runs: 0.5 gives 15
        // frames, 0.01 rounds to 0 and becomes 1. The loop stops early once the game asks to quit.
        int frames = Math.Max(1, (int)Math.Round(seconds / Frame));
        for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Step(Frame);
    }

    public static void Key(KeyCode key)
    {
        // A key press lasts one frame: the key is added to Input.keysDown and a single step is
        // run.
        Input.keysDown.Add(key);
        Engine.Step(Frame);
    }

    /// <summary>Presses a scene button, or a table item of the grid, as the player would.</summary>
    public static string Press(string name)
    {
        // Scene buttons are tried first, and grid items only when no scene button has that name.
        // The result is a reason on failure and null on success.
        if (Scenes.Buttons.TryGetValue(name, out Scenes.Button button))
        {
            // The button's call is not made unless at least one of its objects is non-null and
            // active in the hierarchy.
            if (!Shown(button).Any()) return name + " is not shown";
            if (!Enabled(button)) return name + " is disabled";
            // The button's call runs directly, and one frame is stepped before returning.
            button.call();
            Engine.Step(Frame);
            return null;
        }
        ItemGrid item = TableItems().FirstOrDefault(i => i.TableName == name);
        if (item == null) return "no button " + name;
        // A table item gets the "OnClick" message on its game object.
        item.gameObject.SendMessage("OnClick");
        Engine.Step(Frame);
        return null;
    }

    public static IEnumerable<ItemGrid> TableItems()
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(ItemGrid)).Cast<ItemGrid>();
    }

    public static IEnumerable<string> ButtonNames()
    {
        // Lists only shown scene buttons, marking disabled ones, then every table item's name. A
        // table item that shares a button's name is listed, but Press picks the button.
        return Scenes.Buttons.Where(b => Shown(b.Value).Any())
            .Select(b => b.Key + (Enabled(b.Value) ? "" : " (disabled)"))
            .Concat(TableItems().Select(i => i.TableName));
    }

    static IEnumerable<GameObject> Shown(Scenes.Button button)
    {
        return button.objects.Where(o => o != null && o.activeInHierarchy);
    }

    /// <summary>A button takes a press when one of its shown objects is enabled.</summary>
    static bool Enabled(Scenes.Button button)
    {
        // An object without a UIButton counts as enabled, and a button with no shown object is
        // never enabled.
        return Shown(button).Any(o => o.GetComponent<UIButton>() == null || o.GetComponent<UIButton>().isEnabled);
    }

    public static void Tap(Vector2 p)
    {
        // A tap takes two frames: the position and mouseDown are set for the first step, mouseUp
        // for the second.
        Input.mousePosition = p;
        Input.mouseDown = true;
        Engine.Step(Frame);
        Input.mouseUp = true;
        Engine.Step(Frame);
    }

    /// <summary>Taps the top of tile N where the main camera shows it, on a part no other tile hides.</summary>
    public static string TapTile(int n)
    {
        GameObject[] pieces = MainScript.pieces;
        // A null array, an index out of range or a removed tile gives a message instead of an
        // exception.
        if (pieces == null || n < 0 || n >= pieces.Length || pieces[n] == null) return "no tile " + n;
        // The aim is 0.55 units above the tile; p starts at that point's screen position and is
        // kept if no probe hits.
        Vector3 top = pieces[n].transform.position + Vector3.up * 0.55f, p = Camera.main.WorldToScreenPoint(top);
        for (int i = 0; i < 25; i++)
        {
            // Probes a 5 x 5 grid, 0.45 apart along x and 0.65 along z: i = 0 gives offset (-0.9,
            // 0, -1.3), i = 12 the centre. The first probe whose ray hits this tile's own collider
            // is tapped.
            Vector3 q = Camera.main.WorldToScreenPoint(top + new Vector3((i % 5 - 2) * 0.45f, 0, (i / 5 - 2) * 0.65f));
            if (Physics.Raycast(Camera.main.ScreenPointToRay(q), out RaycastHit hit) && hit.collider.gameObject == pieces[n]) { p = q; break; }
        }
        Tap(p);
        return null;
    }

    /// <summary>Fingers from their start to their end positions over some frames.</summary>
    public static void Touches(Vector2[] from, Vector2[] to, int frames)
    {
        // Runs frames + 1 steps: with frames = 10, f = 0 begins each finger at its start, f = 5
        // puts it halfway and f = 10 ends it at its end.
        for (int f = 0; f <= frames; f++)
        {
            // fingerId is the array index, and the end array must be at least as long as the start
            // array.
            Input.touches = new Touch[from.Length];
            for (int i = 0; i < from.Length; i++)
                Input.touches[i] = new Touch
                {
                    fingerId = i,
                    position = from[i] + (to[i] - from[i]) * ((float)f / frames),
                    phase = f == 0 ? TouchPhase.Began : f == frames ? TouchPhase.Ended : TouchPhase.Moved
                };
            Engine.Step(Frame);
        }
        // After the Ended frame, one more step runs with no touches.
        Input.touches = new Touch[0];
        Engine.Step(Frame);
    }

    public static Vector2 Center { get { return new Vector2(Screen.width / 2f, Screen.height / 2f); } }

    public static void Drag(Vector2 from, Vector2 to) { Touches(new[] { from }, new[] { to }, 10); }

    public static void Pinch(float spread)
    {
        // Two fingers 100 pixels apart around the centre: spread 40 ends them at plus and minus
        // 70, so 140 apart.
        Vector2 c = Center, d = new Vector2(50, 0), e = new Vector2(50 + spread / 2, 0);
        Touches(new[] { c - d, c + d }, new[] { c - e, c + e }, 10);
    }

    public static void Twist(Vector2 move)
    {
        Vector2 c = Center, d = new Vector2(50, 0);
        // Both fingers shift by the same move, so their 100 pixel gap is kept.
        Touches(new[] { c - d, c + d }, new[] { c - d + move, c + d + move }, 10);
    }

    public static void DoubleTap(Vector2 p)
    {
        // Each call is one Began frame, one Ended frame and an empty frame; two calls in a row
        // make the double tap.
        Touches(new[] { p }, new[] { p }, 1);
        Touches(new[] { p }, new[] { p }, 1);
    }

    /// <summary>Scene, shown panels and dialogs, and the labels on screen.</summary>
    public static Dictionary<string, string> Snapshot()
    {
        Dictionary<string, string> s = new Dictionary<string, string> { { "scene", Engine.CurrentScene } };
        if (Camera.main != null && Engine.CurrentScene == "Game") s["camera"] = Camera.main.transform.position + " turned " + Camera.main.transform.eulerAngles;
        foreach (GameObject w in Scenes.Watched)
            if (w != null && w.activeInHierarchy) s["shown " + w.name] = "";
        foreach (UILabel l in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>())
        {
            // Labels with the same parent and name get " 2", " 3" in find order, and a label
            // without a parent gets "label /name".
            string key = "label " + l.transform.parent?.name + "/" + l.name, each = key;
            for (int n = 2; s.ContainsKey(each); n++) each = key + " " + n;
            s[each] = l.text;
        }
        return s;
    }

    /// <summary>Each tile on the board: index, TileID, free and selected.</summary>
    public static string Tiles()
    {
        // Removed tiles (null slots) are skipped, and index is the tile's own field.
        if (MainScript.pieces == null || Engine.CurrentScene != "Game") return "";
        return string.Join("\n", MainScript.pieces.Where(p => p != null).Select(p => p.GetComponent<TileScript>())
            .Select(t => "tile " + t.index + " id " + t.TileID + (t.isFree() ? " free" : "") + (t.selected ? " selected" : "")));
    }
}
