// Stands in for the Unity engine's Object.Instantiate: copies a GameObject tree with the same component types and their
// serialized fields; references into the copied tree point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original, map);

            var copy = CopyTree(source, map, null);
            copy.name = source.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map, 0);

            var t = copy.transform;
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
                if (parent != null) t.SetParent(parent, true);
            }
            else if (parent != null)
            {
                if (worldSpace)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
                t.SetParent(parent, worldSpace);
            }
            else
            {
                t.position = source.transform.position;
                t.rotation = source.transform.rotation;
            }
            copy.SetActive(source.activeSelf);
            return (Object)map[original];
        }

        // The copy of the tree, built inactive (no lifecycle calls) with every component created but no field copied yet.
        static GameObject CopyTree(GameObject source, Dictionary<object, object> map, Transform parent)
        {
            var go = new GameObject(source.name);
            go.SetActive(false);
            map[source] = go;
            if (source.transform is RectTransform) go.ReplaceTransform(new RectTransform());
            go.transform.CopyLocal(source.transform);
            map[source.transform] = go.transform;
            go.tag = source.tag;
            go.layer = source.layer;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(cc);
                if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
                map[c] = cc;
            }
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
                go.SetActive(source.activeSelf);
            }
            foreach (var child in source.transform.children) CopyTree(child.gameObject, map, go.transform);
            return go;
        }

        static Object CloneAsset(Object original, Dictionary<object, object> map)
        {
            var copy = Serialized.IsGameType(original.GetType()) ? (Object)Activator.CreateInstance(original.GetType(), true) : original.ShallowCopy();
            map[original] = copy;
            CopyFields(original, copy, map, 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            bool game = Serialized.IsGameType(from.GetType());
            foreach (var f in game ? Serialized.Fields(from.GetType()) : Serialized.StateFields(from.GetType()))
            {
                // Fields whose type is in the UnityEngine.Events namespace keep whatever the
                // copy's constructor set in this stub. Unity instead copies a serialized
                // UnityEvent together with its persistent listeners.
                if (f.FieldType.Namespace == "UnityEngine.Events") continue;
                var value = CopyValue(f.GetValue(from), map, depth, game);
                if (value != Skip) f.SetValue(to, value);
            }
        }

        // A serialized value of the copy: references into the copied tree go to the copies, collections and plain serializable classes are copied.
        static object CopyValue(object value, Dictionary<object, object> map, int depth, bool game)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case string _: return value;
                case Delegate _: return Skip;
                case IEnumerable _ when typeof(Delegate).IsAssignableFrom(Serialized.ListElement(value.GetType()) ?? typeof(object)): return Skip;
                case Array array:
                {
                    var result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        var item = CopyValue(array.GetValue(i), map, depth, game);
                        if (item != Skip) result.SetValue(item, i);
                    }
                    return result;
                }
            }
            var type = value.GetType();
            if (type.IsValueType) return value;
            if (Serialized.ListElement(type) != null)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    var c = CopyValue(item, map, depth, game);
                    list.Add(c == Skip ? null : c);
                }
                return list;
            }
            if (Serialized.IsSerializableClass(type) && depth < 10)
            {
                object copy;
                try { copy = Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            if (game) return Skip;
            if (value is IDictionary dictionary)
            {
                var result = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dictionary) result[e.Key] = e.Value;
                return result;
            }
            return value;
        }
    }
}
