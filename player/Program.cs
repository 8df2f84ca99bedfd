/*
 * Runs the game headless: the scene is built, frames are run against the real clock, and each
 * typed line becomes one command. A background thread reads standard input into a blocking queue.
 * The main loop takes at most one line per pass and runs it through Commands.Execute. The loop
 * then advances one frame by the real time elapsed. A wait command returns a duration during which
 * no lines are taken. Commands either forwards mouse and key input to Runtime, or reaches scene
 * objects by name to set texts, dropdowns and toggles, call public methods by reflection, or print
 * what is visible.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// The start: builds a scene, runs the frame loop with the real clock and takes a person's input as
/// typed commands, one a line (see README).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Installs Scenes.Build as Runtime.SceneBuilder and registers the prefabs, so both exist
        // before the first scene is loaded.
        Scenes.Setup();
        // The first argument names the starting scene, e.g. TextProbe; without one the game scene
        // is built.
        Runtime.LoadScene(args.Length > 0 ? args[0] : "ArithmeticConstructor");
        // One frame with dt 0 runs before any command is read, so the scene starts without game
        // time passing.
        Runtime.Frame(0);
        // Hands lines from the reader thread to the loop below.
        BlockingCollection<string> lines = new BlockingCollection<string>();
        // Console.ReadLine blocks, so it runs on its own thread and frames keep running while no
        // input arrives; at end of input the collection is marked complete.
        Thread reader = new Thread(() =>
        {
            string l;
            while ((l = Console.ReadLine()) != null)
            {
                lines.Add(l);
            }
            lines.CompleteAdding();
        });
        // A background thread does not keep the process alive, so the program can end while this
        // one still waits in ReadLine.
        reader.IsBackground = true;
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        float waitLeft = 0;
        // Starts as null so the first pass prints the starting scene; after that a line is printed
        // on every scene change, including one caused by a command.
        string scene = null;
        while (!Runtime.QuitRequested && !Commands.QuitRequested)
        {
            if (scene != Runtime.ActiveSceneName)
            {
                scene = Runtime.ActiveSceneName;
                Console.WriteLine("scene " + scene);
            }
            string line;
            // While a wait runs, no line is taken: the loop sleeps 15 ms per pass and keeps
            // running frames, so 'wait 0.5' gives roughly 33 frames before the next command.
            if (waitLeft > 0)
            {
                Thread.Sleep(15);
            }
            else if (lines.TryTake(out line, 15))
            {
                // Only a wait command returns more than 0; any other line runs at once, and the
                // next one can be taken on the next pass.
                waitLeft = Commands.Execute(line, Console.Out);
            }
            else if (lines.IsCompleted)
            {
                // Reached only once input has ended, no line is left and no wait is pending, so a
                // trailing wait still runs to its end.
                break;
            }
            // dt is the real time since the previous frame, including the time the command took,
            // not a fixed step.
            double now = clock.Elapsed.TotalSeconds;
            float dt = (float)(now - last);
            last = now;
            Runtime.Frame(dt);
            // waitLeft may go below zero; that only ends the wait, and the next Execute result
            // overwrites it.
            waitLeft -= dt;
        }
    }
}

/// <summary>
/// The player's commands; tests call Execute the same way.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Set by the quit command; Main's loop checks it before each pass.
    /// </summary>
    public static bool QuitRequested;

    /// <summary>
    /// Gives the input to the engine and returns how many seconds to run frames for (wait).
    /// </summary>
    public static float Execute(string line, TextWriter output)
    {
        // The line is split into at most three parts, so the last part keeps its inner spaces:
        // 'type Name hello world' gives Name and 'hello world'. Repeated spaces make no empty
        // parts.
        string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return 0;
        }
        // A missing argument, a bad number or enum name, or an unknown object or method ends here
        // with one message line and a 0 wait; other exception types pass to the caller.
        try
        {
            switch (parts[0])
            {
                case "wait":
                    // This is the number of seconds Main keeps running frames before taking the
                    // next line; 0 or less means no wait.
                    return parseFloat(parts[1]);
                case "down":
                    Runtime.MouseDown(parseFloat(parts[1]), parseFloat(parts[2]));
                    break;
                case "move":
                    Runtime.MouseMove(parseFloat(parts[1]), parseFloat(parts[2]));
                    break;
                case "up":
                    Runtime.MouseUp(parseFloat(parts[1]), parseFloat(parts[2]));
                    break;
                case "key":
                    // The key name is parsed case-sensitively as a KeyCode; shift is held only
                    // when the third word is exactly 'shift'.
                    Runtime.Key((KeyCode)Enum.Parse(typeof(KeyCode), parts[1]), parts.Length > 2 && parts[2] == "shift");
                    break;
                case "type":
                    // Without a text, the object's text is set to empty.
                    type(find(parts[1]), parts.Length > 2 ? parts[2] : "");
                    break;
                case "select":
                    TMP_Dropdown dd = find(parts[1]).GetComponent<TMP_Dropdown>();
                    dd.value = int.Parse(parts[2]);
                    dd.Hide();
                    break;
                case "toggle":
                    // Any word other than 'on' switches the toggle off.
                    find(parts[1]).GetComponent<Toggle>().isOn = parts[2] == "on";
                    break;
                case "click":
                    // The target has the form OBJECT.METHOD; an optional argument selects a
                    // one-parameter method.
                    click(parts[1], parts.Length > 2 ? parts[2] : null);
                    break;
                case "show":
                    show(output);
                    break;
                case "quit":
                    QuitRequested = true;
                    break;
                default:
                    output.WriteLine("unknown command: " + parts[0]);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is KeyNotFoundException)
        {
            output.WriteLine("cannot do '" + line + "': " + e.Message);
        }
        return 0;
    }

    private static float parseFloat(string s)
    {
        // Uses the invariant culture, so '0.5' parses the same whatever the machine's locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The scene's object of that name, an active one first.
    /// </summary>
    public static GameObject find(string name)
    {
        // Scans every scene object in order: the first active match returns at once; failing that,
        // the first inactive match is kept. Several scene objects share names, e.g. TextPassword
        // or TextCancel, so the active one wins.
        GameObject found = null;
        foreach (GameObject go in Runtime.AllSceneObjects())
        {
            if (go.name == name)
            {
                if (go.activeInHierarchy)
                {
                    return go;
                }
                if (found == null)
                {
                    found = go;
                }
            }
        }
        // When no object has that name, KeyNotFoundException is thrown, and Execute reports it.
        if (found == null)
        {
            throw new KeyNotFoundException("no object " + name);
        }
        return found;
    }

    private static void type(GameObject go, string text)
    {
        // An input field gets the text and then onEndEdit, so listeners waiting for finished
        // editing run too; any other object must carry a legacy Text.
        TMP_InputField input = go.GetComponent<TMP_InputField>();
        if (input != null)
        {
            input.text = text;
            input.onEndEdit.Invoke(text);
            return;
        }
        go.GetComponent<Text>().text = text;
    }

    private static void click(string target, string arg)
    {
        // Splits at the last dot, so object names may contain dots: 'A.B.Run' calls Run on object
        // A.B.
        int dot = target.LastIndexOf('.');
        if (dot < 0)
        {
            throw new ArgumentException("use OBJECT.METHOD");
        }
        GameObject go = find(target.Substring(0, dot));
        string method = target.Substring(dot + 1);
        // Children are visited too, but the check below keeps only components on the object
        // itself.
        foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
        {
            if (mb.gameObject != go)
            {
                continue;
            }
            foreach (MethodInfo mi in mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] ps = mi.GetParameters();
                // The first public instance method with this name that takes 0 parameters, or 1
                // when an argument is given, is called; methods with other parameter counts are
                // skipped.
                if (mi.Name == method && ps.Length == (arg == null ? 0 : 1))
                {
                    try
                    {
                        mi.Invoke(mb, arg == null ? null : new object[] { convert(arg, ps[0].ParameterType) });
                    }
                    catch (TargetInvocationException e)
                    {
                        // An exception thrown inside the called method is logged, and the command
                        // still counts as done.
                        UnityEngine.Debug.LogException(e.InnerException);
                    }
                    return;
                }
            }
        }
        // Thrown when no component on the object has a matching method.
        throw new ArgumentException("no method " + method + " on " + go.name);
    }

    private static object convert(string arg, Type type)
    {
        // Turns the argument text into the parameter's type; types not listed here get the raw
        // string.
        if (type == typeof(int))
            return int.Parse(arg);
        if (type == typeof(float))
            return parseFloat(arg);
        if (type == typeof(bool))
            return bool.Parse(arg);
        if (type == typeof(Color))
        {
            // Channels are separated by commas: '1,0,0' gives red with alpha 1, and '1,0,0,0.5'
            // sets alpha 0.5. Fewer than three values throws IndexOutOfRangeException.
            float[] c = arg.Split(',').Select(parseFloat).ToArray();
            return new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1f);
        }
        return arg;
    }

    private static string screenPos(Vector3 world)
    {
        // Gives the screen pixel position rounded to whole numbers, printed as e.g. (412, 300).
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        return "(" + Mathf.RoundToInt(p.x) + ", " + Mathf.RoundToInt(p.y) + ")";
    }

    private static bool onScreen(Vector3 world)
    {
        // Viewport coordinates run from 0 to 1 across the camera's view; only x and y are checked,
        // with the edges counting as inside.
        Vector3 v = Camera.main.WorldToViewportPoint(world);
        return v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
    }

    /// <summary>
    /// What the screen shows now: UI texts, pictures (images without children) and buttons, numbered or
    /// differently coloured sprites, tiles, the focused object and the camera's size.
    /// </summary>
    private static void show(TextWriter output)
    {
        output.WriteLine("scene " + Runtime.ActiveSceneName);
        // Only objects active in the hierarchy are listed, in the order AllSceneObjects gives.
        List<GameObject> all = Runtime.AllSceneObjects().Where(go => go.activeInHierarchy).ToList();
        foreach (GameObject go in all)
        {
            TMP_InputField input = go.GetComponent<TMP_InputField>();
            if (input != null && !string.IsNullOrEmpty(input.text))
                output.WriteLine("input " + go.name + ": " + input.text);
            TextMeshProUGUI tmp = go.GetComponent<TextMeshProUGUI>();
            if (tmp != null && !string.IsNullOrEmpty(tmp.text))
                output.WriteLine("text " + go.name + ": " + tmp.text);
            Text txt = go.GetComponent<Text>();
            if (txt != null && !string.IsNullOrEmpty(txt.text))
                output.WriteLine("text " + go.name + ": " + txt.text);
            Image img = go.GetComponent<Image>();
            // Images are listed only when they have no children or carry a Button, and never for
            // input fields, so panels that hold other elements stay out.
            if (img != null && (go.transform.childCount == 0 || go.GetComponent<Button>() != null) && input == null)
            {
                Vector3[] corners = new Vector3[4];
                ((RectTransform)go.transform).GetWorldCorners(corners);
                // Corner 0 is the bottom left and corner 2 the top right: corners (100, 50) and
                // (300, 90) print 'at (200, 70) size 200x40'.
                output.WriteLine("image " + go.name + " " + img.color + " at (" + Mathf.RoundToInt((corners[0].x + corners[2].x) / 2) + ", " + Mathf.RoundToInt((corners[0].y + corners[2].y) / 2) + ")"
                    + " size " + Mathf.RoundToInt(corners[2].x - corners[0].x) + "x" + Mathf.RoundToInt(corners[2].y - corners[0].y));
            }
        }
        // Sprites are grouped by parent, so each set of siblings, such as the cells of one field,
        // is judged on its own.
        foreach (IGrouping<Transform, SpriteRenderer> siblings in all.Select(go => go.GetComponent<SpriteRenderer>())
                     .Where(sr => sr != null).GroupBy(sr => sr.transform.parent))
        {
            // The colour most siblings share counts as the plain one. On a tie, the colour met
            // first wins, since GroupBy keeps first-seen order and the sort is stable.
            Color most = siblings.GroupBy(sr => sr.color).OrderByDescending(g => g.Count()).First().Key;
            foreach (SpriteRenderer sr in siblings)
            {
                TextMeshPro label = sr.GetComponentInChildren<TextMeshPro>();
                string text = label == null ? "" : label.text;
                // A sprite is listed when it is visible (alpha above 0, position in view) and is
                // either labelled or coloured unlike most siblings. Of 80 white cells and 2 red
                // ones, only the red ones and any with text appear.
                if (sr.color.a > 0 && onScreen(sr.transform.position) && (text != "" || !sr.color.Equals(most)))
                    output.WriteLine("sprite \"" + text + "\" " + sr.color + " at " + screenPos(sr.transform.position));
            }
        }
        foreach (Tilemap tm in all.Select(go => go.GetComponent<Tilemap>()).Where(t => t != null))
        {
            // Lists every tile of every active tilemap, with its sprite name, its cell and the
            // screen position of the cell's centre.
            foreach (KeyValuePair<Vector3Int, TileBase> tile in tm.GetAllTilesForStandIn())
            {
                Sprite sprite = tm.GetSprite(tile.Key);
                output.WriteLine("tile " + (sprite == null ? "" : sprite.name) + " cell " + tile.Key + " at " + screenPos(tm.GetCellCenterWorld(tile.Key)));
            }
        }
        GameObject focus = EventSystem.current.currentSelectedGameObject;
        // Prints 'none' when nothing is selected.
        output.WriteLine("focus " + (focus == null ? "none" : focus.name));
        // The camera size is printed only when a main camera exists.
        if (Camera.main != null)
            output.WriteLine("camera size " + Camera.main.orthographicSize.ToString(CultureInfo.InvariantCulture));
    }
}
