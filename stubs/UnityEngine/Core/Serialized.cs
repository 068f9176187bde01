// Stands in for the Unity engine's serializer rules: which fields of a script the engine keeps (public or [SerializeField], not [NonSerialized]).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialized
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        // A type written by the game (not one of these stand-ins).
        internal static bool IsGameType(Type type) => type.Assembly != typeof(Object).Assembly;

        static bool IsEngineBase(Type t) =>
            t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) ||
            t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);

        // The fields the engine serializes for a type, base classes included.
        internal static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out var found)) return found;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        list.Add(f);
            return cache[type] = list.ToArray();
        }

        // Every instance field of a stand-in component below the engine's base classes (its own state).
        internal static IEnumerable<FieldInfo> StateFields(Type type)
        {
            for (var t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsLiteral) yield return f;
        }

        // A plain class or struct the engine serializes in place.
        internal static bool IsSerializableClass(Type type) =>
            !typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && type.IsDefined(typeof(SerializableAttribute), false)
            && !type.IsPrimitive && !type.IsEnum && type != typeof(string) && !type.IsArray && !type.IsGenericType;

        internal static Type ListElement(Type type) =>
            type.IsArray ? type.GetElementType()
            : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0]
            : null;
    }
}
