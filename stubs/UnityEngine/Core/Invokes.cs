// Stands in for the Unity engine's MonoBehaviour.Invoke scheduling: calls a method by name after a delay in scaled time.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Invokes
    {
        sealed class Entry
        {
            public MonoBehaviour target;
            public string method;
            public float due, repeat;
            public bool cancelled;
        }

        static readonly List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour target, string method, float delay, float repeat)
        {
            if (Lifecycle.FindMethod(target.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            entries.Add(new Entry { target = target, method = method, due = Time.time + delay, repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour target, string method)
        {
            foreach (var e in entries)
                if (e.target == (object)target && (method == null || e.method == method)) e.cancelled = true;
        }

        internal static bool Any(MonoBehaviour target, string method) =>
            entries.Exists(e => !e.cancelled && e.target == (object)target && (method == null || e.method == method));

        internal static void Run()
        {
            foreach (var e in entries.ToArray())
            {
                if (e.cancelled || e.target.destroyed) { e.cancelled = true; continue; }
                if (Time.time < e.due) continue;
                if (e.repeat > 0f) e.due += e.repeat;
                else e.cancelled = true;
                Lifecycle.Call(e.target, Lifecycle.FindMethod(e.target.GetType(), e.method, 0), null);
            }
            entries.RemoveAll(e => e.cancelled);
        }

        internal static void Clear() => entries.Clear();
    }
}
