// Stands in for the Unity engine's UnityEngine.SceneManagement.SceneManager. A scene of a loaded asset bundle is built from
// its scene file (see SceneFile). The game's own engine scenes are not written: such a scene holds one GameObject named after
// it, carrying the game's SceneRoot subclass "<name>Root" with blank objects in its fields (see SceneBuilder); the scene
// "Start" is built by StartSceneBuilder, which the player sets, with the components that the art gives its objects (SceneArt).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<SceneData> scenes = new List<SceneData>();
        static SceneData active, creating;
        internal static SceneData DontDestroyScene { get; private set; } = new SceneData("DontDestroyOnLoad") { isLoaded = true };

        // Stand-in only: fills the scene "Start" when it loads (the player's start scene). Set by the player.
        public static Action<Scene> StartSceneBuilder { get; set; }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static int sceneCount => scenes.Count;
        public static Scene GetSceneAt(int index) => new Scene(scenes[index]);

        public static Scene GetSceneByName(string name) => new Scene(scenes.Find(s => s.name == name));

        // The active scene, made when there is none, as the engine always has one.
        static SceneData ActiveScene
        {
            get
            {
                if (active == null)
                {
                    active = new SceneData("Untitled") { isLoaded = true };
                    scenes.Add(active);
                }
                return active;
            }
        }

        // Where new GameObjects go: the scene being built, else the active scene.
        internal static SceneData CreationScene => creating ?? ActiveScene;

        internal static IEnumerable<SceneData> LoadedScenes()
        {
            foreach (var s in scenes.ToArray())
                if (s.isLoaded) yield return s;
            yield return DontDestroyScene;
        }

        // As in the engine, the load takes place on the next frame (at its start).
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var scene = new SceneData(sceneName) { loading = true };
            scenes.Add(scene);
            var op = new AsyncOperation();
            Engine.pending.Add(() =>
            {
                if (!op.allowSceneActivation)
                {
                    op.progress = 0.9f;
                    return false;
                }
                Load(scene, mode);
                op.Complete();
                return true;
            });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (scene.data == null || !scenes.Contains(scene.data)) return null;
            var op = new AsyncOperation();
            Engine.pending.Add(() =>
            {
                Unload(scene.data);
                op.Complete();
                return true;
            });
            return op;
        }

        static void Load(SceneData scene, LoadSceneMode mode)
        {
            if (!scenes.Contains(scene)) return;
            if (mode == LoadSceneMode.Single)
                foreach (var other in scenes.ToArray())
                    if (other != scene && !other.loading) Unload(other);
            creating = scene;
            try
            {
                if (scene.name == "Start" && StartSceneBuilder != null)
                {
                    StartSceneBuilder(new Scene(scene));
                    SceneBuilder.AddArtComponents(scene);
                }
                else if (!SceneFile.Load(scene)) SceneBuilder.Build(scene);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            creating = null;
            scene.loading = false;
            scene.isLoaded = true;
            if (mode == LoadSceneMode.Single || active == null) active = scene;
            foreach (var root in scene.roots.ToArray())
                if (root.activeSelf && !root.destroyed) Lifecycle.ActiveChanged(root, true);
            sceneLoaded?.Invoke(new Scene(scene), mode);
        }

        static void Unload(SceneData scene)
        {
            if (!scenes.Remove(scene)) return;
            foreach (var root in scene.roots.ToArray()) Engine.DestroyNow(root);
            scene.isLoaded = false;
            if (active == scene) active = scenes.Find(s => s.isLoaded);
            sceneUnloaded?.Invoke(new Scene(scene));
        }

        internal static void Reset()
        {
            scenes.Clear();
            active = creating = null;
            DontDestroyScene = new SceneData("DontDestroyOnLoad") { isLoaded = true };
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}
