// Stands in for the Unity engine's UnityEngine.GameObject: components, transform hierarchy, active state, tag, layer, scene.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneData;
        Transform trans;
        bool active = true;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            trans = rect ? new RectTransform() : new Transform();
            Attach(trans);
            Engine.gameObjects.Add(this);
            SceneManager.CreationScene.AddRoot(this);
            if (components != null)
                foreach (var t in components)
                    if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => trans;
        public GameObject gameObject => this;
        public int layer { get; set; }
        /// <summary>
        /// This stub accepts any string as a tag. Unity throws a UnityException when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get => tagName; set => tagName = value; }
        public bool CompareTag(string tag) => tagName == tag;
        public bool activeSelf => active;
        // Objects of a scene being built stay inactive until the scene has loaded.
        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed) return false;
                var parent = trans.parentTransform;
                return parent is null ? sceneData == null || !sceneData.loading : parent.gameObject.activeInHierarchy;
            }
        }
        public Scene scene => new Scene(transform.root.gameObject.sceneData);

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (was != now) Lifecycle.ActiveChanged(this, now);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
        }

        internal void ReplaceTransform(Transform t)
        {
            var old = trans;
            t.TakePlaceOf(old);
            components[components.IndexOf(old)] = t;
            t.owner = this;
            trans = t;
            old.destroyed = true;
        }

        internal void MoveToScene(SceneData scene)
        {
            sceneData?.roots.Remove(this);
            sceneData = scene;
            if (trans.parent == null) scene.roots.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            foreach (var req in Lifecycle.RequiredComponents(componentType))
                if (GetComponent(req) == null) AddComponent(req);
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(trans is RectTransform)) ReplaceTransform(new RectTransform());
                return trans;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Lifecycle.Awaken(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (var c in components)
                if (c is T t && !c.destroyed) results.Add(t);
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in trans.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(includeInactive, list);
            return list.ToArray();
        }

        void CollectInChildren<T>(bool includeInactive, List<T> results)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in components)
                if (c is T t && !c.destroyed) results.Add(t);
            foreach (var child in trans.children) child.gameObject.CollectInChildren(includeInactive, results);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = trans; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy)
                {
                    var found = t.gameObject.GetComponent<T>();
                    if (found != null) return found;
                }
            return default;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = trans; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject.components)
                        if (c is T found && !c.destroyed) list.Add(found);
            return list.ToArray();
        }

        // By name, or by path from a root ("Root/Child"); active objects only.
        public static GameObject Find(string name)
        {
            // In this stub, a path's first segment is matched only against root objects, and a
            // leading slash is trimmed, so "/Name" searches every depth. In Unity it is the other
            // way round: without a leading slash the first segment may sit at any depth, and with
            // one the match is restricted to root objects.
            var path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            foreach (var scene in SceneManager.LoadedScenes())
                foreach (var root in scene.roots.ToArray())
                {
                    if (!root.activeInHierarchy) continue;
                    GameObject found;
                    if (slash < 0) found = FindActive(root.transform, path);
                    else found = path.Substring(0, slash) == root.name ? root.transform.Find(path.Substring(slash + 1))?.gameObject : null;
                    if (found != null && found.activeInHierarchy) return found;
                }
            return null;
        }

        static GameObject FindActive(Transform t, string name)
        {
            if (!t.gameObject.activeInHierarchy) return null;
            if (t.name == name) return t.gameObject;
            foreach (var child in t.children)
            {
                var found = FindActive(child, name);
                if (found != null) return found;
            }
            return null;
        }
    }
}
