// Stands in for the Unity engine's player loop: a stand-in-only entry that the player and the tests drive, one fixed-step frame at a time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        // Work that finishes on a following frame (scene loads, async operations): called at the start of each frame until it returns true.
        internal static readonly List<Func<bool>> pending = new List<Func<bool>>();
        static readonly List<(Object target, float at)> destroyQueue = new List<(Object, float)>();

        // One frame: pending operations, Start of new behaviours, Update, Invokes, coroutines, LateUpdate,
        // end-of-frame coroutines, pending destroys; keys pressed for the frame go up; then time advances by 1/30 s (scaled by Time.timeScale).
        public static void Frame()
        {
            if (pace != null)
            {
                var wait = TimeSpan.FromSeconds(paced++ * (double)Time.FrameStep) - pace.Elapsed;
                if (wait > TimeSpan.Zero) Thread.Sleep(wait);
            }
            foreach (var step in pending.ToArray())
                if (step()) pending.Remove(step);

            for (int i = 0; i < behaviours.Count; i++)
            {
                var b = behaviours[i];
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Lifecycle.Call(b, "Start");
                }
            }
            Each("Update");
            Invokes.Run();
            Coroutines.StepAll(false);
            Each("LateUpdate");
            Coroutines.StepAll(true);

            for (int i = destroyQueue.FindIndex(e => e.at <= Time.time); i >= 0; i = destroyQueue.FindIndex(e => e.at <= Time.time))
            {
                var target = destroyQueue[i].target;
                destroyQueue.RemoveAt(i);
                DestroyNow(target);
            }
            gameObjects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            // A quit asked for in this frame ends it: the behaviours hear OnApplicationQuit, and the host then exits.
            if (Application.isQuitting && !HasQuit)
            {
                HasQuit = true;
                SendToAll("OnApplicationQuit", null);
            }
            Input.EndFrame();
            Time.Advance();
        }

        // The host's pace (the player's): while on, a frame never comes before its time, as on a device: the n-th frame
        // from the moment it was turned on not before n/30 s of real time have passed. Off (the tests), frames run at full speed.
        public static bool Paced
        {
            set
            {
                pace = value ? Stopwatch.StartNew() : null;
                paced = 0;
            }
        }
        static Stopwatch pace;
        static long paced;

        // Set once the behaviours have heard OnApplicationQuit: the host's loop ends there.
        public static bool HasQuit { get; private set; }

        // The device sends the app to the background (true) or brings it back (false), as Android does: focus is lost
        // before the pause, and comes back after the resume.
        public static void Pause(bool paused)
        {
            if (paused) SendToAll("OnApplicationFocus", false);
            SendToAll("OnApplicationPause", paused);
            if (!paused) SendToAll("OnApplicationFocus", true);
        }

        // An application message goes to every behaviour of an active object, as the engine sends it.
        static void SendToAll(string method, object argument)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.destroyed || !b.awoken || !b.gameObject.activeInHierarchy) continue;
                var m = Lifecycle.FindMethod(b.GetType(), method, argument == null ? 0 : 1);
                if (m != null) Lifecycle.Call(b, m, argument == null ? null : new[] { argument });
            }
        }

        static void Each(string method)
        {
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                var b = behaviours[i];
                if (b.started && b.isActiveAndEnabled) Lifecycle.Call(b, method);
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        // Runs frames until done() holds (checked before each frame); false if maxFrames pass first.
        public static bool RunUntil(Func<bool> done, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Frame();
            }
            return done();
        }

        // Destroys every object and scene and resets time, for tests and restarts.
        public static void Reset()
        {
            Networking.WebTransfer.WaitForAll(5000);
            AssetBundle.UnloadAllAssetBundles(true);
            foreach (var go in gameObjects.ToArray())
                if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            gameObjects.Clear();
            behaviours.Clear();
            pending.Clear();
            destroyQueue.Clear();
            Coroutines.running.Clear();
            Invokes.Clear();
            HasQuit = false;
            SceneManager.Reset();
            Time.Reset();
            PlayerPrefs.Reset();
            Application.Reset();
            Input.Reset();
        }

        internal static void ScheduleDestroy(Object target, float delay) => destroyQueue.Add((target, Time.time + Math.Max(0f, delay)));

        internal static void DestroyNow(Object target)
        {
            if (target is null || target.destroyed) return;
            switch (target)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Lifecycle.ActiveChanged(go, false);
                    DestroyTree(go);
                    var parent = go.transform.parent;
                    if (parent != null) parent.children.Remove(go.transform);
                    else go.sceneData?.roots.Remove(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb) EndBehaviour(mb, true);
                    c.owner?.components.Remove(c);
                    c.destroyed = true;
                    break;
                default:
                    target.destroyed = true;
                    break;
            }
        }

        static void EndBehaviour(MonoBehaviour mb, bool disable)
        {
            if (disable) Lifecycle.Disable(mb);
            Coroutines.Stop(mb, c => true);
            Invokes.Cancel(mb, null);
            if (mb.awoken) Lifecycle.Call(mb, "OnDestroy");
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) EndBehaviour(mb, false);
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
        }
    }
}
