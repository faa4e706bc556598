/*
 * Runs the game's Main component without a window and drives it from standard input, one command
 * per line. The data folder is set first, and then Main is created on a new GameObject. Each
 * command advances EngineLoop by whole frames of the game's frame length. `click` and `drag` send
 * pointer events through ExecuteEvents, `swipe` feeds Input.SetMouse, and `screen` prints the
 * active object tree. A failing command prints an error line, and reading goes on. At end of input
 * or on `quit`, the game gets OnApplicationQuit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host: does the engine's part for Main (creates it, runs frames at the game's frame rate) and
/// reads one command a line from standard input.
/// </summary>
public static class Program
{
    static global::Main game;

    public static void Main(string[] args)
    {
        // The first argument overrides the data folder; otherwise it is `.hexsnake` under the user
        // profile.
        Application.persistentDataPath = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".hexsnake");
        // CreateDirectory does nothing when the folder already exists, so an existing save folder
        // is reused.
        Directory.CreateDirectory(Application.persistentDataPath);
        game = new GameObject("Main").AddComponent<global::Main>();

        // The first frame runs before the first command that is not `seed`, so leading seeds reach every draw.
        bool started = false;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // `quit` counts as a non-seed command, so the first frame still runs before the loop
            // breaks.
            if (!started && words[0] != "seed") { frame(); started = true; }
            if (words[0] == "quit") break;
            try
            {
                run(words);
            }
            catch (Exception e)
            {
                // The exception message is printed with the whole line, e.g. a missing argument
                // surfaces as an index error, and the next line is still read.
                Console.WriteLine("error: " + line + ": " + e.Message);
            }
        }
        // Input that is empty or holds only seeds still gets one frame, so Main starts before it
        // is told to quit.
        if (!started) frame();
        game.OnApplicationQuit();
    }

    static float number(string word)
    {
        // Invariant culture makes "0.5" parse the same under any system locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void run(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                // At 45 fps, `wait 1` runs frames at t = 0, 1/45, …, 44/45, which is 45 frames.
                // The 1e-4 margin stops float drift in t from adding a 46th. `wait 0` runs none.
                for (float t = 0; t < number(words[1]) - 1e-4f; t += frameLength()) frame();
                break;
            case "click":
                click(find(words[1]));
                break;
            case "drag":
                drag(find(words[1]), number(words[2]), number(words[3]));
                break;
            case "swipe":
                swipe(number(words[1]), number(words[2]));
                break;
            case "seed":
                UnityEngine.Random.InitState(int.Parse(words[1]));
                break;
            case "pause":
                game.OnApplicationPause(true);
                break;
            case "screen":
                Console.WriteLine("== screen");
                foreach (GameObject root in EngineLoop.Roots.ToArray()) print(root, "", 1f);
                Console.WriteLine("== end");
                break;
            default:
                Console.WriteLine("error: unknown command " + words[0]);
                break;
        }
    }

    static float frameLength()
    {
        // An unset or non-positive targetFrameRate falls back to 45, giving frames of 1/45 s.
        return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 45);
    }

    static void frame()
    {
        EngineLoop.Frame(frameLength());
    }

    static string path(Transform t)
    {
        // Stripping "(Clone)" lets instantiated prefabs be addressed by their prefab names.
        string name = t.gameObject.name.Replace("(Clone)", "");
        return t.parent == null ? name : path(t.parent) + "/" + name;
    }

    static IEnumerable<GameObject> active(GameObject go)
    {
        // An inactive object hides its whole subtree. Objects come out in depth-first preorder.
        if (!go.activeSelf) yield break;
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
            foreach (GameObject child in active(go.transform.GetChild(i).gameObject)) yield return child;
    }

    /// <summary>The first active object whose path ends with the given one.</summary>
    static GameObject find(string tail)
    {
        // Roots are searched in order, preorder within each. A tail must match the whole path or
        // whole trailing segments: "Menu/Play" matches "Canvas/Menu/Play", but "Play" does not
        // match "Canvas/AutoPlay".
        GameObject found = EngineLoop.Roots.ToArray().SelectMany(active).FirstOrDefault(go =>
        {
            string p = path(go.transform);
            return p == tail || p.EndsWith("/" + tail);
        });
        if (found == null) throw new ArgumentException("no active object at " + tail);
        return found;
    }

    /// <summary>The raycast's part: a CanvasGroup that does not block raycasts, on the target or above, hides it from the pointer.</summary>
    static bool reachable(Transform t)
    {
        // Any ancestor, not just the nearest, can block the target.
        for (; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && !group.blocksRaycasts) return false;
        }
        return true;
    }

    /// <summary>An event reaches the target only where the raycast would.</summary>
    static void send<T>(GameObject target, PointerEventData data, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
    {
        // Execute calls handlers on the target itself only, so events do not bubble to parents. A
        // blocked target receives nothing.
        if (reachable(target.transform)) ExecuteEvents.Execute(target, data, handler);
    }

    static void click(GameObject target)
    {
        // Integer halves of the screen size give the centre, in pixels.
        var data = new PointerEventData(EventSystem.current) { position = new Vector2(Screen.width / 2, Screen.height / 2) };
        send(target, data, ExecuteEvents.pointerDownHandler);
        send(target, data, ExecuteEvents.pointerUpHandler);
        send(target, data, ExecuteEvents.pointerClickHandler);
        frame();
    }

    static void drag(GameObject target, float dx, float dy)
    {
        var data = new PointerEventData(EventSystem.current) { position = new Vector2(Screen.width / 2, Screen.height / 2) };
        send(target, data, ExecuteEvents.pointerDownHandler);
        send(target, data, ExecuteEvents.beginDragHandler);
        // The offset is split into ten equal steps with one frame after each. For example, `drag X
        // 100 0` moves 10 px per step and ends 100 px right of centre.
        data.delta = new Vector2(dx / 10, dy / 10);
        for (int i = 0; i < 10; i++)
        {
            data.position += data.delta;
            send(target, data, ExecuteEvents.dragHandler);
            frame();
        }
        send(target, data, ExecuteEvents.endDragHandler);
        send(target, data, ExecuteEvents.pointerUpHandler);
        frame();
    }

    /// <summary>A touch through Input: pressed at the screen centre, moved over five frames, released.</summary>
    static void swipe(float dx, float dy)
    {
        Vector3 centre = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        for (int i = 0; i <= 5; i++)
        {
            // i runs 0..5, so the touch is held for six frames, from the centre to the full
            // offset. The release adds a seventh frame. InputMgr therefore sees a began, five
            // moves and an end.
            Input.SetMouse(true, centre + new Vector3(dx, dy, 0) * (i / 5f));
            frame();
        }
        Input.SetMouse(false, centre + new Vector3(dx, dy, 0));
        frame();
    }

    /// <summary>The renderer's stand-in: each active object's path, text, colour, alpha and sprite position.</summary>
    static void print(GameObject go, string parent, float alpha)
    {
        if (!go.activeSelf) return;
        string p = (parent.Length > 0 ? parent + "/" : "") + go.name.Replace("(Clone)", "");
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        // CanvasGroup alphas multiply down the tree, so a child under two groups at 0.5 prints
        // with 0.25 times its own alpha.
        if (group != null) alpha *= group.alpha;
        string line = p;
        Text text = go.GetComponent<Text>();
        if (text != null) line += " text=\"" + text.text + "\"";
        Graphic graphic = go.GetComponent<Graphic>();
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        // Text is a Graphic, so text lines also carry a colour.
        if (graphic != null) line += colour(graphic.color, alpha);
        if (sprite != null && sprite.enabled)
            line += colour(sprite.color, alpha) + string.Format(CultureInfo.InvariantCulture, " pos=({0:F2}, {1:F2})", go.transform.position.x, go.transform.position.y);
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++) print(go.transform.GetChild(i).gameObject, p, alpha);
    }

    static string colour(Color c, float alpha)
    {
        // Channels are clamped to 0..1 and rounded, so r = 0.5 gives 127.5 and Math.Round gives
        // 128 (80). Alpha is the colour's alpha times the inherited group alpha.
        return string.Format(CultureInfo.InvariantCulture, " color=#{0:X2}{1:X2}{2:X2} alpha={3:F2}",
            (int)Math.Round(Mathf.Clamp01(c.r) * 255), (int)Math.Round(Mathf.Clamp01(c.g) * 255), (int)Math.Round(Mathf.Clamp01(c.b) * 255), c.a * alpha);
    }
}
