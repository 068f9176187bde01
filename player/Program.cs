// The player: does the engine's part and no more. It builds the start scene (the GameObject "Start" with the start
// behaviour and its StartPrefabs, whose fields hold blank objects), starts the game server's stand-ins as their
// operator would, runs frames until the game is idle, and takes the player's input as typed lines.
//   dotnet run --project player                        the game's start (StartBehaviour)
//   dotnet run --project player -- adventure <sceneId> the adventure test start (AdventureStartBehaviour)
//   dotnet run --project player -- scene <Name>        opens the scene <Name> as the engine would
// Lines: tap <name>, frames <n>, screen, quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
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
        switch (mode)
        {
            case "start":
                OpenStart(typeof(StartBehaviour));
                break;
            case "adventure" when args.Length > 1:
                var behaviour = typeof(StartBehaviour).Assembly.GetType("AdventureStartBehaviour");
                if (behaviour == null)
                {
                    Console.WriteLine("the adventure start is not in the build yet");
                    return 1;
                }
                PlayerPrefs.SetString(TestContentUtils.TestSceneKey, args[1]);
                OpenStart(behaviour);
                break;
            case "scene" when args.Length > 1:
                // A scene with a controller (a tool's) opens as the game opens it: after the start, by the scene loader.
                var root = typeof(StartBehaviour).Assembly.GetType("Alsanor.Adv5.Core.SceneRoot`2") is Type generic
                    ? typeof(StartBehaviour).Assembly.GetTypes().FirstOrDefault(t => t.Name == args[1] + "Root" && IsA(t, generic)) : null;
                if (root == null)
                {
                    SceneManager.LoadScene(args[1]);
                    break;
                }
                OpenStart(typeof(StartBehaviour));
                RunUntilIdle();
                StartBehaviour.Binder.GetInstance<SceneLoader>().Load<ISceneController>(root).StartAndCatch();
                break;
            default:
                Console.WriteLine("usage: [adventure <sceneId> | scene <Name>]");
                return 2;
        }

        RunUntilIdle();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var words = line.Trim().Split(' ', 2);
            if (words[0] == "quit") break;
            if (words[0] == "tap" && words.Length == 2) Tap(words[1]);
            else if (words[0] == "frames" && words.Length == 2 && int.TryParse(words[1], out var n)) Engine.RunFrames(n);
            else if (words[0] == "screen") Console.Write(Screen());
            else if (words[0] != "") Console.WriteLine("lines: tap <name>, frames <n>, screen, quit");
        }

        // The adventure start's test scene is for that run only.
        PlayerPrefs.DeleteKey(TestContentUtils.TestSceneKey);
        PlayerPrefs.Save();
        SbsPubSubServer.Stop();
        SbsHttpServer.Stop();
        return 0;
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
                field.SetValue(prefabs, blank.AddComponent(field.FieldType));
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

    /// <summary>
    /// Runs frames until the screen has not changed for three seconds of game time (at most ten minutes).
    /// </summary>
    private static void RunUntilIdle()
    {
        var last = "";
        var unchanged = 0;
        Engine.RunUntil(() =>
        {
            var now = Screen();
            unchanged = now == last ? unchanged + 1 : 0;
            last = now;
            return unchanged >= 90;
        }, 18000);
    }

    private static void Tap(string name)
    {
        var target = GameObject.Find(name);
        if (target == null) Console.WriteLine("no active object " + name);
        else if (!EventSystem.Tap(target)) Console.WriteLine("nothing took the tap on " + name);
        RunUntilIdle();
    }

    /// <summary>
    /// The active objects of the loaded scenes, scene by scene, with their texts and states.
    /// </summary>
    private static string Screen()
    {
        var text = new StringBuilder();
        var roots = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null);
        foreach (var scene in roots.GroupBy(t => t.gameObject.scene.name))
        {
            text.AppendLine("== " + scene.Key);
            foreach (var root in scene) Describe(root, 1, text);
        }
        return text.ToString();
    }

    private static void Describe(Transform transform, int depth, StringBuilder text)
    {
        var go = transform.gameObject;
        if (!go.activeSelf) return;
        text.Append(' ', depth * 2).Append(go.name);
        foreach (var label in go.GetComponents<TMP_Text>()) text.Append(" \"").Append(label.text).Append('"');
        foreach (var label in go.GetComponents<Text>()) text.Append(" \"").Append(label.text).Append('"');
        foreach (var button in go.GetComponents<Button>()) text.Append(button.IsInteractable() ? " [button]" : " [button, off]");
        foreach (var toggle in go.GetComponents<Toggle>()) text.Append(toggle.isOn ? " [on]" : " [off]");
        foreach (var slider in go.GetComponents<Slider>()) text.Append(" [").Append(slider.value).Append(']');
        text.AppendLine();
        for (var i = 0; i < transform.childCount; i++) Describe(transform.GetChild(i), depth + 1, text);
    }
}
