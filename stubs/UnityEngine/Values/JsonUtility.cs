// Stands in for the Unity engine: UnityEngine.JsonUtility over the engine's serialization rules:
// public fields and [SerializeField] private fields (of the class and its bases), not static, const,
// readonly or [NonSerialized]; arrays and List<T>; [Serializable] classes and structs; enums as numbers.
// A key missing from the text keeps the field's value; afterwards, as the engine's serializer leaves
// them, strings, arrays, lists and serializable objects are never null. ToJson writes the same fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private const int MaxDepth = 10;

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        /// <summary>
        /// The engine throws ArgumentNullException for a null type and ArgumentException for an
        /// abstract type or one derived from UnityEngine.Object; this stub checks none of these and
        /// passes the type straight to Create.
        /// </summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true });
            if (doc.RootElement.ValueKind != JsonValueKind.Object)
                throw new ArgumentException("JSON parse error: The document root must be an object.");
            var result = Create(type);
            Fill(result, doc.RootElement, 0);
            return result;
        }

        /// <summary>
        /// The engine throws ArgumentException for an engine object that is neither a MonoBehaviour
        /// nor a ScriptableObject, and it offers a prettyPrint overload; this stub has no such
        /// check and always writes compact text.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null) return string.Empty;
            var text = new System.Text.StringBuilder();
            Write(text, obj, 0);
            return text.ToString();
        }

        // The object's serialized fields, after its OnBeforeSerialize; a null string, list or object is written blank.
        private static void Write(System.Text.StringBuilder text, object obj, int depth)
        {
            if (obj is ISerializationCallbackReceiver receiver) receiver.OnBeforeSerialize();
            text.Append('{');
            var first = true;
            foreach (var f in SerializedFields(obj.GetType()))
            {
                if (!IsSupported(f.FieldType) || IsSerializableObject(f.FieldType) && depth >= MaxDepth) continue;
                if (!first) text.Append(',');
                first = false;
                text.Append(JsonSerializer.Serialize(f.Name)).Append(':');
                WriteValue(text, f.GetValue(obj) ?? Blank(f.FieldType, MaxDepth), f.FieldType, depth + 1);
            }
            text.Append('}');
        }

        private static void WriteValue(System.Text.StringBuilder text, object value, Type t, int depth)
        {
            if (t == typeof(string)) text.Append(JsonSerializer.Serialize((string)value ?? string.Empty));
            else if (t == typeof(bool)) text.Append((bool)value ? "true" : "false");
            else if (t.IsEnum) text.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
            else if (t == typeof(float)) text.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(double)) text.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(char)) text.Append((int)(char)value);
            else if (t.IsPrimitive) text.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            else if (t.IsArray || IsList(t))
            {
                var itemType = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                text.Append('[');
                var first = true;
                foreach (var item in (IEnumerable)value ?? new object[0])
                {
                    if (!first) text.Append(',');
                    first = false;
                    WriteValue(text, item ?? Blank(itemType, MaxDepth), itemType, depth + 1);
                }
                text.Append(']');
            }
            else if (value == null) text.Append("{}");
            else Write(text, value, depth);
        }

        private static object Create(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return RuntimeHelpers.GetUninitializedObject(type);
            return Activator.CreateInstance(type, true);
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Compiler-generated fields are skipped even when they carry SerializeField.
                    // An auto-property backing field marked [field: SerializeField] is serialized
                    // by the engine but is neither written nor read here.
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(CompilerGeneratedAttribute))) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
                }
        }

        /// <summary>
        /// Fields that hold engine objects are left out entirely; the engine's ToJson writes such a
        /// reference as an object with an instanceID key.
        /// </summary>
        private static bool IsSerializableObject(Type t) =>
            !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !t.IsArray && !IsList(t) && !t.IsAbstract && !t.IsInterface
            && !IsEngineObject(t) && (t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine");

        // References to engine objects are not written into JSON.
        private static bool IsEngineObject(Type t)
        {
            for (; t != null; t = t.BaseType) if (t.FullName == "UnityEngine.Object") return true;
            return false;
        }

        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // Fills the fields of obj (boxed when a struct) from the object element, then completes the rest.
        private static void Fill(object obj, JsonElement element, int depth)
        {
            foreach (var f in SerializedFields(obj.GetType()))
            {
                if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(f.Name, out var value))
                {
                    if (IsSupported(f.FieldType)) f.SetValue(obj, Read(value, f.FieldType, f.GetValue(obj), depth + 1));
                }
                else if (f.GetValue(obj) == null && depth < MaxDepth)
                {
                    var blank = Blank(f.FieldType, depth + 1);
                    if (blank != null) f.SetValue(obj, blank);
                }
            }
            if (obj is ISerializationCallbackReceiver receiver) receiver.OnAfterDeserialize();
        }

        /// <summary>
        /// Arrays and lists are accepted at any nesting, so int[][] or List&lt;int[]&gt; is written
        /// and read here, although the engine's serializer skips fields of nested array or list
        /// types.
        /// </summary>
        private static bool IsSupported(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray && t.GetArrayRank() == 1 && IsSupported(t.GetElementType())
            || IsList(t) && IsSupported(t.GetGenericArguments()[0]) || IsSerializableObject(t);

        private static object Blank(Type t, int depth)
        {
            if (t == typeof(string)) return string.Empty;
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return Activator.CreateInstance(t);
            if (IsSerializableObject(t) && !t.IsValueType)
            {
                var o = Create(t);
                Fill(o, default, depth);
                return o;
            }
            return null;
        }

        private static object Read(JsonElement v, Type t, object current, int depth)
        {
            if (t == typeof(string))
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? string.Empty : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0;
            if (t.IsEnum) return Enum.ToObject(t, Convert.ToInt64(ReadNumber(v, typeof(long))));
            if (t.IsPrimitive) return ReadNumber(v, t);
            if (t.IsArray || IsList(t))
            {
                var itemType = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
                if (v.ValueKind == JsonValueKind.Array && depth < MaxDepth)
                    foreach (var e in v.EnumerateArray()) items.Add(Read(e, itemType, null, depth + 1));
                if (IsList(t)) return items;
                var array = Array.CreateInstance(itemType, items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            var obj = current ?? Create(t);
            if (depth < MaxDepth) Fill(obj, v, depth);
            return obj;
        }

        private static object ReadNumber(JsonElement v, Type t)
        {
            if (v.ValueKind != JsonValueKind.Number) return Activator.CreateInstance(t);
            if (t == typeof(float)) return v.GetSingle();
            if (t == typeof(double)) return v.GetDouble();
            if (t == typeof(char)) return (char)v.GetInt32();
            if (v.TryGetInt64(out var l)) return Convert.ChangeType(l, t, CultureInfo.InvariantCulture);
            if (v.TryGetUInt64(out var u)) return Convert.ChangeType(u, t, CultureInfo.InvariantCulture);
            return Convert.ChangeType(Math.Truncate(v.GetDouble()), t, CultureInfo.InvariantCulture);
        }
    }
}
