// Stand-in for the Unity player: loads the game's one scene, runs frames of 1/30 s, delivers the
// commands read from stdin as touches and UI events, and shows the screen as text.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const string SceneName = "StartUp_02";

    public static int Main()
    {
        string seed = Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED");
        if (int.TryParse(seed, out int s)) UnityEngine.Random.InitState(s);
        SceneManager.s_SceneBuilder = BuildScene;
        SceneManager.LoadScene(SceneName);
        EngineLoop.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            try { Run(line); }
            catch (Exception ex) { Console.WriteLine("error: " + line + ": " + ex.Message); }
        }
        return 0;
    }

    /// <summary>The scene's root objects; the Singleton object's Awake starts the game.</summary>
    static void BuildScene(string name)
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        RectTransform rect = (RectTransform)canvas.transform;
        rect.sizeDelta = new Vector2(Screen.width, Screen.height);
        rect.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject singleton = new GameObject("Singleton");
        singleton.AddComponent(GameType("IAPManager"));
        singleton.AddComponent(GameType("Singleton"));
    }

    static Type GameType(string name) => Type.GetType(name + ", Game", true);

    static void Run(string line)
    {
        string[] parts = line.Split(' ', 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "frames": Frames(int.Parse(arg)); break;
            // Seconds are turned into whole frames, rounding up. At 1/30 s a frame, wait 0.5 gives
            // 15 frames and wait 0.51 gives 16. The 1e-3 keeps float error from adding a frame to
            // an exact multiple.
            case "wait": Frames((int)Math.Ceiling(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture) / EngineLoop.FrameTime - 1e-3)); break;
            case "network": Application.s_Online = arg == "on"; break;
            case "show": Show(arg); break;
            case "swipe": Swipe(arg); break;
            case "tap": Tap(arg); break;
            case "click":
                Button button = Find<Button>(arg, b => b.interactable && b.enabled);
                if (button == null) break;
                EventTrigger trigger = button.GetComponent<EventTrigger>();
                // In Unity these handlers get PointerEventData, and onClick fires only after a
                // press and release on the button. Here the trigger's handlers get null, and
                // onClick is invoked directly without any touch.
                trigger?.OnPointerDown(null);
                trigger?.OnPointerUp(null);
                button.onClick.Invoke();
                Frames(1);
                break;
            case "toggle":
                string[] t = SplitLast(arg);
                Toggle toggle = Find<Toggle>(t[0], x => x.interactable);
                if (toggle == null) break;
                toggle.isOn = t[1] == "on";
                Frames(1);
                break;
            case "input":
                string[] i = arg.Split(' ', 2);
                InputField field = Find<InputField>(i[0], x => true);
                if (field == null) break;
                field.text = i.Length > 1 ? i[1] : "";
                Frames(1);
                break;
            case "select":
                string[] o = arg.Split(' ', 2);
                Dropdown dropdown = Find<Dropdown>(o[0], x => x.interactable);
                if (dropdown == null) break;
                int index = dropdown.options.FindIndex(d => d.text == (o.Length > 1 ? o[1] : ""));
                if (index < 0) { Console.WriteLine($"error: {o[0]} has no option {o.ElementAtOrDefault(1)}"); break; }
                dropdown.value = index;
                Frames(1);
                break;
            default: Console.WriteLine("error: unknown command " + line); break;
        }
    }

    static string[] SplitLast(string arg)
    {
        int space = arg.LastIndexOf(' ');
        return space < 0 ? new[] { arg, "" } : new[] { arg.Substring(0, space), arg.Substring(space + 1) };
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineLoop.Step();
    }

    /// <summary>The active object called name, by a depth-first search of the scene's roots.</summary>
    static GameObject FindActive(string name) => SceneManager.GetRootObjects()
        .SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

    static T Find<T>(string name, Func<T, bool> usable) where T : Component
    {
        T found = SceneManager.GetRootObjects().SelectMany(r => r.GetComponentsInChildren<T>())
            .FirstOrDefault(c => c.gameObject.name == name && usable(c));
        if (found == null) Console.WriteLine($"error: no active {typeof(T).Name} {name}");
        return found;
    }

    static void Touches(bool overUI, params Touch[] frames)
    {
        Input.pointerOverUI = overUI;
        foreach (Touch touch in frames)
        {
            Input.s_Touches = new[] { touch };
            EngineLoop.Step();
        }
        Input.s_Touches = new Touch[0];
        Input.pointerOverUI = false;
        EngineLoop.Step();
    }

    static void Swipe(string direction)
    {
        Vector2 from = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Vector2 delta = direction switch
        {
            "up" => new Vector2(0, 200), "down" => new Vector2(0, -200),
            "left" => new Vector2(-200, 0), "right" => new Vector2(200, 0),
            _ => throw new ArgumentException("swipe up|down|left|right"),
        };
        Touches(false,
            new Touch { phase = TouchPhase.Began, position = from },
            new Touch { phase = TouchPhase.Moved, position = from + delta },
            new Touch { phase = TouchPhase.Ended, position = from + delta });
    }

    static void Tap(string name)
    {
        GameObject target = FindActive(name);
        if (target == null) { Console.WriteLine("error: no active object " + name); return; }
        Vector3 screen = target.transform is RectTransform ? target.transform.position : Camera.main.WorldToScreenPoint(target.transform.position);
        Vector2 point = new Vector2(screen.x, screen.y);
        // Unity finds whether a touch is over UI with a raycast. Here the answer is set through
        // Input.pointerOverUI, which IsPointerOverGameObject returns, so a tap on any
        // RectTransform counts as over UI and a swipe never does.
        Touches(target.transform is RectTransform,
            new Touch { phase = TouchPhase.Began, position = point },
            new Touch { phase = TouchPhase.Ended, position = point });
    }

    /// <summary>Prints the active objects under the Canvas (or under name), one a line, indented.</summary>
    static void Show(string name)
    {
        GameObject root = FindActive(string.IsNullOrEmpty(name) ? "Canvas" : name);
        if (root == null) { Console.WriteLine("error: no active object " + name); return; }
        Print(root.transform, 0);
    }

    static void Print(Transform t, int depth)
    {
        if (!t.gameObject.activeSelf) return;
        string line = new string(' ', depth * 2) + t.name;
        Text text = t.GetComponent<Text>();
        if (text != null && text.enabled) line += $" \"{text.text}\"";
        TMPro.TextMeshPro tmp = t.GetComponent<TMPro.TextMeshPro>();
        if (tmp != null && tmp.enabled) line += $" \"{tmp.text}\"";
        Image image = t.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null) line += $" [{image.sprite.name}]";
        Button button = t.GetComponent<Button>();
        if (button != null) line += button.interactable ? " (button)" : " (button, off)";
        Toggle toggle = t.GetComponent<Toggle>();
        if (toggle != null) line += toggle.isOn ? " (on)" : " (off)";
        if (!(t is RectTransform)) line += $" @({t.position.x:0.##}, {t.position.y:0.##}, {t.position.z:0.##})";
        Console.WriteLine(line);
        foreach (Transform child in t) Print(child, depth + 1);
    }
}
