// The player: does the engine's part and no more. It builds the start scene (the GameObject "Start" with the start
// behaviour and its StartPrefabs, whose fields hold blank objects), starts the game server's stand-ins as their
// operator would, runs frames until the game is idle, and takes the player's input as typed lines.
//   dotnet run --project player                        the game's start (StartBehaviour)
//   dotnet run --project player -- adventure <sceneId> the adventure test start (AdventureStartBehaviour)
//   dotnet run --project player -- scene <Name>        opens the scene <Name> as the engine would
// Lines: tap <name>, type <name> <text>, drag <name> <dx> <dy>, back, background, foreground, frames <n>, screen, quit. A name is an active object's
// name, or a path of names (Parent/Child), with #n for the n-th of those of that name (Card#2), in the order screen lists them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Start;
using SbsStandIn;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        var mode = args.Length > 0 ? args[0] : "start";
        StartServers();
        // The frames keep pace with the wall clock, as on a device: the game's clock runs on them.
        Engine.Paced = true;
        switch (mode)
        {
            case "start":
                OpenStart(typeof(StartBehaviour));
                break;
            case "adventure" when args.Length > 1:
                PlayerPrefs.SetString(TestContentUtils.TestSceneKey, args[1]);
                OpenStart(typeof(AdventureStartBehaviour));
                break;
            case "scene" when args.Length > 1:
                // A scene with a controller (a tool's) opens as the game opens it: after the start, by the scene loader.
                var root = typeof(StartBehaviour).Assembly.GetTypes().FirstOrDefault(t => t.Name == args[1] + "Root" && IsA(t, typeof(SceneRoot<,>)));
                if (root == null)
                {
                    SceneManager.LoadScene(args[1]);
                    break;
                }
                OpenStart(typeof(StartBehaviour));
                tool = root;
                Console.WriteLine($"the scene {args[1]} opens once the start has finished");
                break;
            default:
                Console.WriteLine("usage: [adventure <sceneId> | scene <Name>]");
                return 2;
        }

        RunUntilIdle();
        OpenToolOnceStarted();
        // The lines come as the user types them, and meanwhile the game runs on, as on a device in the foreground: its
        // clock keeps to the wall clock, and what arrives (a friend's drink) comes in its time.
        var lines = new BlockingCollection<string>();
        new Thread(() => { for (string typed; (typed = Console.ReadLine()) != null;) lines.Add(typed); lines.CompleteAdding(); }) { IsBackground = true }.Start();
        var inBackground = false;
        for (string line; !Engine.HasQuit && (line = NextLine(lines, inBackground)) != null;)
        {
            var words = line.Trim().Split(' ', 2);
            if (words[0] == "quit") break;
            if (words[0] == "tap" && words.Length == 2) Tap(words[1]);
            else if (words[0] == "type" && words.Length == 2 && words[1].Split(' ', 2) is var typed && typed.Length == 2) Type(typed[0], typed[1]);
            else if (words[0] == "drag" && words.Length == 2 && words[1].Split(' ') is var dragged && dragged.Length >= 3
                     && float.TryParse(dragged[^2], out var dx) && float.TryParse(dragged[^1], out var dy))
                Drag(string.Join(" ", dragged[..^2]), new Vector2(dx, dy));
            else if (words[0] == "back") Back();
            else if (words[0] == "background" || words[0] == "foreground")
            {
                // The device sends the app to the background or brings it back.
                Engine.Pause(words[0] == "background");
                inBackground = words[0] == "background";
                RunUntilIdle();
            }
            else if (words[0] == "frames" && words.Length == 2 && int.TryParse(words[1], out var n)) Engine.RunUntil(() => Engine.HasQuit, n);
            else if (words[0] == "screen") Console.Write(Screen());
            else if (words[0] != "") Console.WriteLine("lines: tap <name>, type <name> <text>, drag <name> <dx> <dy>, back, background, foreground, frames <n>, screen, quit");
            OpenToolOnceStarted();
        }

        // The adventure start's test scene is for that run only.
        PlayerPrefs.DeleteKey(TestContentUtils.TestSceneKey);
        PlayerPrefs.Save();
        SbsPubSubServer.Stop();
        SbsHttpServer.Stop();
        return 0;
    }

    // The tool's scene that opens once the start has finished (scene <Name>).
    private static Type tool;

    /// <summary>
    /// The tool's scene opens through the game's SceneLoader once the start has finished: it has loaded the island, or a
    /// new player's first round (the typed lines answer what the start asks first, such as the consent), and is idle.
    /// </summary>
    private static void OpenToolOnceStarted()
    {
        if (tool == null || StartBehaviour.Binder == null) return;
        var loader = StartBehaviour.Binder.GetInstance<SceneLoader>();
        if (loader.GetLoadedController<Alsanor.Adv5.Island.IslandController>() == null
            && loader.GetLoadedController<Alsanor.Adv5.HiddenObject.HiddenObjectController>() == null) return;
        loader.Load<ISceneController>(tool).StartAndCatch();
        tool = null;
        RunUntilIdle();
    }

    /// <summary>
    /// What the game server's operator has running before any player comes: the published config (the game's defaults
    /// when nothing is published), its key in the app's setting, and the real-time message server.
    /// </summary>
    private static void StartServers()
    {
        var gameId = AppEnvironment.GetCurrent().SBSGameId;
        var published = SbsServer.Handle("GET", "/config/v2/" + gameId + "/configs", null, new Dictionary<string, string>());
        if (published.Status == 404) SbsServer.PublishConfig(gameId, DefaultConfig().ToJsonString());
        Environment.SetEnvironmentVariable(AppEnvironment.SbsPublicKeyVariable, SbsServer.ConfigPublicKey());
        // The real-time server listens where ADV5_PUBSUB_URL points, else on a free port that the client is handed
        // through the same setting, so that players run side by side.
        var pubSubUrl = Environment.GetEnvironmentVariable("ADV5_PUBSUB_URL");
        SbsPubSubServer.Start(string.IsNullOrEmpty(pubSubUrl) ? 0 : new Uri(pubSubUrl).Port);
        Environment.SetEnvironmentVariable("ADV5_PUBSUB_URL", SbsPubSubServer.Url);
        // The game server's HTTP front likewise, where ADV5_SBS_URL points (Alsanor.Core.Network.SbsSettings).
        var sbsUrl = Environment.GetEnvironmentVariable(Alsanor.Core.Network.SbsSettings.UrlVariable);
        SbsHttpServer.Start(string.IsNullOrEmpty(sbsUrl) ? 0 : new Uri(sbsUrl).Port);
        Environment.SetEnvironmentVariable(Alsanor.Core.Network.SbsSettings.UrlVariable, SbsHttpServer.Url);
    }

    /// <summary>
    /// The game's default config, which ships with it: each file of Resources/config is the section of its name.
    /// </summary>
    private static JsonObject DefaultConfig()
    {
        var config = new JsonObject();
        foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "config"), "*.json"))
            config[Path.GetFileNameWithoutExtension(file)] = JsonNode.Parse(File.ReadAllText(file));
        return config;
    }

    /// <summary>
    /// The start scene: "Start" with the start behaviour and its StartPrefabs; every load of the scene "Start" (a hard
    /// reload too) builds it anew.
    /// </summary>
    private static void OpenStart(Type behaviour)
    {
        SceneManager.StartSceneBuilder = scene =>
        {
            var start = new GameObject("Start");
            var prefabs = start.AddComponent<StartPrefabs>();
            var holder = new GameObject("Prefabs");
            holder.SetActive(false);
            holder.transform.SetParent(start.transform);
            foreach (var field in typeof(StartPrefabs).GetFields().Where(f => typeof(Component).IsAssignableFrom(f.FieldType)))
            {
                // Cameras are objects of the scene; the rest are prefabs, which are not in any scene (kept inactive).
                var blank = new GameObject(field.Name);
                if (field.FieldType != typeof(Camera)) blank.transform.SetParent(holder.transform);
                var component = blank.AddComponent(field.FieldType);
                // The UI camera draws the scenes' canvases, which fill the screen a unit a pixel about the world's origin (as
                // RectTransformUtility places them): it shows the screen's height in world units (the mailbox's stack scrolls
                // by a drag's world units over "ScrollHeightInPixels").
                if (field.Name == "UICamera") ((Camera)component).orthographicSize = UnityEngine.Screen.height / 2f;
                field.SetValue(prefabs, component);
            }
            behaviour.GetField("StartPrefabs")?.SetValue(start.AddComponent(behaviour), prefabs);
        };
        SceneManager.LoadScene("Start");
    }

    private static bool IsA(Type type, Type generic)
    {
        for (; type != null; type = type.BaseType) if (type.IsGenericType && type.GetGenericTypeDefinition() == generic) return true;
        return false;
    }

    /// <summary>The next typed line; frames run while none has come, unless the app is in the background. Null at the input's end.</summary>
    private static string NextLine(BlockingCollection<string> lines, bool inBackground)
    {
        string line;
        while (!lines.TryTake(out line, inBackground ? -1 : 0))
        {
            if (lines.IsCompleted || Engine.HasQuit) return null;
            Engine.Frame();
        }
        return line;
    }

    /// <summary>
    /// Runs frames until the screen has not changed for three seconds of game time (at most ten minutes), or the app quit.
    /// </summary>
    private static void RunUntilIdle()
    {
        var last = "";
        var unchanged = 0;
        Engine.RunUntil(() =>
        {
            if (Engine.HasQuit) return true;
            // A clock that counts (a round's time left, the energy's refill) changes its digits alone: it does not keep
            // the screen busy, or a timed round would run out before the next line.
            var now = Screen(true);
            unchanged = now == last ? unchanged + 1 : 0;
            last = now;
            return unchanged >= 90;
        }, 18000);
    }

    /// <summary>
    /// A tap: one frame of the finger down (the touch and the mouse button), then it lifts; the pointer events go to the
    /// object as the engine's input module sends them (see Press).
    /// </summary>
    private static void Tap(string name) => Tap(name, true);

    private static void Tap(string name, bool clicks)
    {
        var press = Press(name, out var at);
        if (press == null) return;
        Engine.Frame();
        Input.Release();
        if (!EventSystem.Release(press) && clicks) Console.WriteLine("nothing took the tap on " + name);
        RunUntilIdle();
    }

    /// <summary>
    /// A drag by dx, dy screen pixels (y up) from the object, over ten frames.
    /// </summary>
    private static void Drag(string name, Vector2 by)
    {
        var press = Press(name, out var at);
        if (press == null) return;
        Engine.Frame();
        for (var i = 1; i <= 10; i++)
        {
            Input.MoveTo(at + by * (i / 10f));
            EventSystem.Move(press, at + by * (i / 10f));
            Engine.Frame();
        }
        Input.Release();
        EventSystem.Release(press);
        RunUntilIdle();
    }

    /// <summary>
    /// Typing into an input field: a tap selects it, each character changes its text, and the keyboard's closing deselects it.
    /// </summary>
    private static void Type(string name, string text)
    {
        var field = Find(name)?.GetComponent<TMP_InputField>();
        if (field == null)
        {
            Console.WriteLine("no active input field " + name);
            return;
        }
        Tap(name, false);
        if (EventSystem.current == null || EventSystem.current.currentSelectedGameObject != field.gameObject)
        {
            Console.WriteLine(name + " takes no text");
            return;
        }
        foreach (var c in text)
        {
            field.text += c;
            Engine.Frame();
        }
        EventSystem.current.SetSelectedGameObject(null);
        RunUntilIdle();
    }

    /// <summary>
    /// The device's back key, down for one frame.
    /// </summary>
    private static void Back()
    {
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        RunUntilIdle();
    }

    /// <summary>
    /// A world object: one that takes no pointer events itself and shows a renderer or a collider (its own or its children's),
    /// or that no parent of takes pointer events either. The rest are UI objects.
    /// </summary>
    private static bool IsWorldObject(GameObject target)
    {
        if (ExecuteEvents.CanHandleEvent<IPointerClickHandler>(target) || ExecuteEvents.CanHandleEvent<IPointerDownHandler>(target)
            || ExecuteEvents.CanHandleEvent<IDragHandler>(target)) return false;
        if (target.GetComponentInChildren<Renderer>() != null || target.GetComponentInChildren<Collider>() != null || target.GetComponentInChildren<Collider2D>() != null) return true;
        return ExecuteEvents.GetEventHandler<IPointerClickHandler>(target) == null && ExecuteEvents.GetEventHandler<IPointerDownHandler>(target) == null
            && ExecuteEvents.GetEventHandler<IDragHandler>(target) == null;
    }

    /// <summary>
    /// The finger goes down on the named object. A UI object (one that, or whose parent, takes pointer events) is pressed
    /// where it is. A world object is pressed where it shows on the screen, through the camera that draws it, on the
    /// topmost UI raycast target there (a scene's touch receiver), whose code finds the object by its own raycast.
    /// </summary>
    private static PointerEventData Press(string name, out Vector2 at)
    {
        at = default;
        var target = Find(name);
        if (target == null)
        {
            Console.WriteLine("no active object " + name);
            return null;
        }
        var over = target;
        if (!IsWorldObject(target))
            at = EventSystem.ScreenPoint(target);
        else
        {
            // The scenes' touch receivers cover the screen: the topmost one takes the touches, and its scene's camera or
            // its canvas's draws the world.
            var receiver = EventSystem.RaycastAt(new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f));
            var camera = receiver == null ? null : CameraOf(target, receiver);
            if (camera == null)
            {
                Console.WriteLine(name + " is not on the screen");
                return null;
            }
            at = camera.WorldToScreenPoint(target.transform.position);
            if (!InView(camera, target.transform.position))
            {
                // Off the screen: the view pans to it first, as the user would.
                var p = target.transform.position;
                camera.transform.position = new Vector3(p.x, p.y, camera.transform.position.z);
                at = camera.WorldToScreenPoint(p);
                Console.WriteLine($"{PathOf(camera.gameObject)} pans to {name}");
            }
            over = EventSystem.RaycastAt(at);
            if (over == null)
            {
                Console.WriteLine($"nothing on the screen takes a touch at ({at.x:0}, {at.y:0}), where {name} is");
                return null;
            }
            Console.WriteLine($"{name} is at ({at.x:0}, {at.y:0}) on the screen, under {PathOf(over)}");
        }
        Input.Press(at);
        var press = EventSystem.Press(over, at);
        if (press == null)
        {
            Input.Release();
            Console.WriteLine("nothing took the tap on " + name);
        }
        return press;
    }

    /// <summary>
    /// The camera that draws the object on the screen: one that is enabled, draws onto the screen and the object's layer,
    /// and has the object in its view; of several, the one of the object's own scene, else of the touch receiver's, else
    /// its canvas's camera, else the one drawn last (the highest depth). When none has it in view, the camera of the
    /// object's or the receiver's scene, else the receiver's canvas's.
    /// </summary>
    private static Camera CameraOf(GameObject target, GameObject receiver)
    {
        var canvas = receiver.GetComponentInParent<Canvas>()?.rootCanvas;
        int Rank(Camera c) => c.gameObject.scene == target.scene ? 3 : c.gameObject.scene == receiver.scene ? 2 : canvas != null && canvas.worldCamera == c ? 1 : 0;
        var cameras = Camera.allCameras.Where(c => c.targetTexture == null && (c.cullingMask & (1 << target.layer)) != 0).ToList();
        var seeing = cameras.Where(c => InView(c, target.transform.position));
        return seeing.OrderByDescending(Rank).ThenByDescending(c => c.depth).FirstOrDefault()
               ?? cameras.Where(c => Rank(c) > 0).OrderByDescending(Rank).FirstOrDefault();
    }

    private static bool InView(Camera camera, Vector3 point)
    {
        var view = camera.WorldToViewportPoint(point);
        return view.x >= 0f && view.x <= 1f && view.y >= 0f && view.y <= 1f;
    }

    /// <summary>
    /// The active object of a name: "Name", a path "Parent/Child" (each name the parent of the next), and "#n" for the
    /// n-th of them (from 1) in the order that screen lists them.
    /// </summary>
    private static GameObject Find(string name)
    {
        var index = 1;
        var hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name[(hash + 1)..], out var n) && n >= 1)
        {
            index = n;
            name = name[..hash];
        }
        var path = name.Split('/');
        foreach (var go in Listed())
        {
            var t = go.transform;
            var i = path.Length - 1;
            for (; i >= 0 && t != null && t.name == path[i]; i--) t = t.parent;
            if (i < 0 && --index == 0) return go;
        }
        return null;
    }

    // The active objects as screen lists them.
    private static IEnumerable<GameObject> Listed()
    {
        var roots = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null);
        foreach (var scene in roots.GroupBy(t => t.gameObject.scene.name))
            foreach (var root in scene)
                foreach (var go in Below(root))
                    yield return go;
    }

    private static IEnumerable<GameObject> Below(Transform transform)
    {
        if (!transform.gameObject.activeSelf) yield break;
        yield return transform.gameObject;
        for (var i = 0; i < transform.childCount; i++)
            foreach (var go in Below(transform.GetChild(i)))
                yield return go;
    }

    private static string PathOf(GameObject go) => go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

    /// <summary>
    /// The active objects of the loaded scenes, scene by scene, with their texts and states.
    /// </summary>
    private static string Screen(bool countsMasked = false)
    {
        var text = new StringBuilder();
        var roots = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null);
        foreach (var scene in roots.GroupBy(t => t.gameObject.scene.name))
        {
            text.AppendLine("== " + scene.Key);
            foreach (var root in scene) Describe(root, 1, text, countsMasked);
        }
        return text.ToString();
    }

    private static void Describe(Transform transform, int depth, StringBuilder text, bool countsMasked)
    {
        var go = transform.gameObject;
        if (!go.activeSelf) return;
        text.Append(' ', depth * 2).Append(go.name);
        // What is drawn fully transparent is not seen: a graphic of alpha 0, and all under a canvas group of alpha 0.
        var group = go.GetComponent<CanvasGroup>();
        if (group != null && group.alpha <= 0f)
        {
            text.AppendLine(" (transparent)");
            return;
        }
        var graphic = go.GetComponent<Graphic>();
        if (graphic != null && graphic.color.a <= 0f) text.Append(" (transparent)");
        foreach (var label in go.GetComponents<TMP_Text>()) text.Append(" \"").Append(Count(label.text, countsMasked)).Append('"');
        foreach (var label in go.GetComponents<Text>()) text.Append(" \"").Append(Count(label.text, countsMasked)).Append('"');
        foreach (var button in go.GetComponents<Button>()) text.Append(button.IsInteractable() ? " [button]" : " [button, off]");
        foreach (var toggle in go.GetComponents<Toggle>()) text.Append(toggle.isOn ? " [on]" : " [off]");
        foreach (var slider in go.GetComponents<Slider>()) text.Append(" [").Append(slider.value).Append(']');
        foreach (var field in go.GetComponents<TMP_InputField>()) text.Append(" [field \"").Append(field.text).Append("\"]");
        text.AppendLine();
        for (var i = 0; i < transform.childCount; i++) Describe(transform.GetChild(i), depth + 1, text, countsMasked);
    }

    private static string Count(string label, bool masked) =>
        masked && label != null ? System.Text.RegularExpressions.Regex.Replace(label, "[0-9]", "#") : label;
}
