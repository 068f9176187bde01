// Stands in for the Unity engine's scene files, which are not written: builds the scene's GameObject named after it with the
// game's SceneRoot subclass "<name>Root", its serialized fields filled with blank objects of their types, each named after its field.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    internal static class SceneBuilder
    {
        const int MaxDepth = 3;
        static readonly Dictionary<string, Type> roots = new Dictionary<string, Type>();

        internal static void Build(SceneData scene)
        {
            var rootType = FindRootType(scene.name + "Root");
            var go = new GameObject(scene.name, typeof(RectTransform));
            ((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            if (rootType == null) return;
            var root = go.AddComponent(rootType);
            Fill(root, go, 1);
            // The game's SceneRoot looks up its Canvas in its children: a scene without a Canvas field gets one on the root.
            if (go.GetComponentInChildren<Canvas>(true) == null) go.AddComponent<Canvas>();
        }

        // A non-abstract MonoBehaviour named typeName with a base class named SceneRoot.
        internal static Type FindRootType(string typeName)
        {
            if (roots.TryGetValue(typeName, out var found)) return found;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var t in types)
                    if (t != null && t.Name == typeName && !t.IsAbstract && typeof(MonoBehaviour).IsAssignableFrom(t) && HasSceneRootBase(t))
                        found = t;
                if (found != null) break;
            }
            return roots[typeName] = found;
        }

        static bool HasSceneRootBase(Type t)
        {
            for (var b = t.BaseType; b != null; b = b.BaseType)
                if (b.Name == "SceneRoot" || b.Name.StartsWith("SceneRoot`")) return true;
            return false;
        }

        // Fills the serialized fields of target; new GameObjects go under holder.
        static void Fill(object target, GameObject holder, int depth)
        {
            foreach (var f in Serialized.Fields(target.GetType()))
            {
                var current = f.GetValue(target);
                var value = Blank(f.FieldType, f.Name, current, holder, depth);
                if (!ReferenceEquals(value, current)) f.SetValue(target, value);
            }
        }

        static object Blank(Type type, string name, object current, GameObject holder, int depth)
        {
            if (type == typeof(string)) return current ?? "";
            if (Serialized.ListElement(type) != null)
                return current ?? (type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type));
            if (current is Object o && o) return current;
            if (type == typeof(GameObject)) return Child(holder, name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return current;
                var child = Child(holder, name);
                var c = typeof(Transform).IsAssignableFrom(type) ? child.transform : child.AddComponent(type);
                if (c is Canvas) Stretch((RectTransform)child.transform);
                if (c is MonoBehaviour && Serialized.IsGameType(type) && depth < MaxDepth) Fill(c, child, depth + 1);
                // A view's prefab carries its art's animator.
                if (c is MonoBehaviour && Serialized.IsGameType(type) && type.Name.EndsWith("View") && child.GetComponent<Animator>() == null) child.AddComponent<Animator>();
                return c;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return current;
                var so = ScriptableObject.CreateInstance(type);
                so.name = name;
                if (depth < MaxDepth) Fill(so, holder, depth + 1);
                return so;
            }
            if (typeof(Object).IsAssignableFrom(type)) return Placeholder(type, name) ?? current;
            if (type.IsClass && (Serialized.IsSerializableClass(type) || type.Namespace == "UnityEngine.Events"))
            {
                var value = current ?? Create(type);
                if (value != null && Serialized.IsGameType(type) && depth < MaxDepth) Fill(value, holder, depth + 1);
                return value;
            }
            return current;
        }

        static GameObject Child(GameObject holder, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(holder.transform, false);
            return go;
        }

        // Fills the parent, as a screen-sized canvas does.
        static void Stretch(RectTransform rect)
        {
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
        }

        static object Create(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return null; }
        }

        // A blank art object (sprite, texture, material, clip...): made with its simplest constructor.
        internal static Object Placeholder(Type type, string name)
        {
            if (type.IsAbstract) return null;
            ConstructorInfo best = null;
            foreach (var ctor in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (best == null || ctor.GetParameters().Length < best.GetParameters().Length) best = ctor;
            if (best == null) return null;
            var args = Array.ConvertAll(best.GetParameters(), p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null);
            try
            {
                var o = (Object)best.Invoke(args);
                o.name = name;
                return o;
            }
            catch (TargetInvocationException) { return null; }
        }
    }
}
