// Stands in for the Unity engine's UnityEngine.SceneManagement.Scene: a handle on a loaded scene and its root objects.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        static int nextHandle;
        internal readonly int handle = ++nextHandle;
        internal readonly string name;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal bool isLoaded, loading;

        internal SceneData(string name) { this.name = name; }

        internal void AddRoot(GameObject go)
        {
            go.sceneData = this;
            roots.Add(go);
        }
    }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public string name => data?.name;
        public bool isLoaded => data != null && data.isLoaded;
        public int handle => data?.handle ?? 0;
        public bool IsValid() => data != null;
        /// <summary>
        /// An unloaded or invalid scene gives its roots or an empty array here, where Unity throws
        /// ArgumentException for a scene not loaded.
        /// </summary>
        public GameObject[] GetRootGameObjects() => data == null ? new GameObject[0] : data.roots.FindAll(go => !go.destroyed).ToArray();

        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public override bool Equals(object other) => other is Scene s && s.data == data;
        public override int GetHashCode() => handle;
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }
}
