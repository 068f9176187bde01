// Stands in for the Unity engine's scene files in asset bundles. A loaded bundle's scene "<name>.unity" is written as JSON:
//   {"objects": [<object>, ...]}   the scene's root GameObjects, each
//   {"name": "...", "position": [x, y, z], "active": false, "layer": 8, "tag": "...",
//    "components": {"<type>": {"<field>": <value>, ...}, ...}, "children": [<object>, ...]}
// A component's type goes by its full or short name; its fields are a script's serialized fields (public or
// [SerializeField]), or an engine component's public properties (a SpriteRenderer's sprite, a collider's size).
// Values: numbers, strings, booleans, enums by name; vectors, colours and rects as arrays of numbers; lists as arrays; a
// plain class as an object of its fields; a string field given an object or an array holds its JSON text. An engine
// object is {"ref": "<path>"}: the GameObject of that path of names, looked up under the component's object first and
// then from the scene's roots (a component field takes that object's component of its type); or {"asset": "<name>"}: the
// bundle's asset of that name, else a blank placeholder ("size": [w, h] gives a blank sprite that many pixels wide and
// high, at "pixelsPerUnit", 100 unless given).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneFile
    {
        static readonly Dictionary<(string, Type), Type> types = new Dictionary<(string, Type), Type>();

        readonly AssetBundle bundle;
        readonly List<GameObject> roots = new List<GameObject>();
        readonly List<(Component component, JsonElement fields)> components = new List<(Component, JsonElement)>();

        SceneFile(AssetBundle bundle) { this.bundle = bundle; }

        // Builds the scene from the scene file of its name in a loaded bundle; false where no loaded bundle has one.
        internal static bool Load(SceneData scene)
        {
            foreach (var bundle in AssetBundle.GetAllLoadedAssetBundles())
            {
                var file = bundle.SceneFile(scene.name);
                if (file == null) continue;
                using var text = new StreamReader(new MemoryStream(file));
                using var doc = JsonDocument.Parse(text.ReadToEnd(), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
                var reader = new SceneFile(bundle);
                if (doc.RootElement.TryGetProperty("objects", out var objects))
                    foreach (var o in objects.EnumerateArray()) reader.Create(o, null);
                // Fields are set once every object is there, so that references may point anywhere in the scene.
                foreach (var (component, fields) in reader.components) reader.Fill(component, fields);
                return true;
            }
            return false;
        }

        GameObject Create(JsonElement e, Transform parent)
        {
            var go = new GameObject(e.TryGetProperty("name", out var name) ? name.GetString() : "GameObject");
            if (parent != null) go.transform.SetParent(parent, false);
            else roots.Add(go);
            if (e.TryGetProperty("position", out var position)) go.transform.localPosition = (Vector3)Read(position, typeof(Vector3), null);
            if (e.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
            if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("components", out var list))
                foreach (var c in list.EnumerateObject())
                {
                    var type = FindType(c.Name, typeof(Component)) ?? throw new InvalidDataException("no component type " + c.Name);
                    components.Add((go.AddComponent(type), c.Value));
                }
            if (e.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateArray()) Create(child, go.transform);
            if (e.TryGetProperty("active", out var active) && active.ValueKind == JsonValueKind.False) go.SetActive(false);
            return go;
        }

        void Fill(Component component, JsonElement fields)
        {
            var type = component.GetType();
            foreach (var p in fields.EnumerateObject())
            {
                var field = component is MonoBehaviour ? Array.Find(Serialized.Fields(type), f => f.Name == p.Name) : type.GetField(p.Name);
                var property = field == null ? type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public) : null;
                if (field == null && (property == null || !property.CanWrite))
                    throw new InvalidDataException("no field " + p.Name + " in " + type.Name);
                var value = ReadValue(p.Value, field?.FieldType ?? property.PropertyType, (v, t) => Object(v, t, component.gameObject));
                if (field != null) field.SetValue(component, value);
                else property.SetValue(component, value);
            }
        }

        object Read(JsonElement v, Type t, GameObject at) => ReadValue(v, t, (o, ot) => Object(o, ot, at));

        // A value of type t from its JSON; objects gives an engine object from its element.
        internal static object ReadValue(JsonElement v, Type t, Func<JsonElement, Type, Object> objects)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t)) return objects(v, t);
            var element = Serialized.ListElement(t);
            if (element != null)
            {
                var items = v.EnumerateArray().Select(e => ReadValue(e, element, objects)).ToList();
                if (t.IsArray)
                {
                    var array = Array.CreateInstance(element, items.Count);
                    for (var i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in items) list.Add(item);
                return list;
            }
            if (v.ValueKind == JsonValueKind.Array)
            {
                // A vector, colour or rect: its constructor of as many numbers.
                var numbers = v.EnumerateArray().Select(n => (object)n.GetSingle()).ToArray();
                var ctor = t.GetConstructors().First(c => c.GetParameters().Length == numbers.Length && c.GetParameters().All(p => p.ParameterType == typeof(float)));
                return ctor.Invoke(numbers);
            }
            var value = Activator.CreateInstance(t, true);
            foreach (var p in v.EnumerateObject())
            {
                var field = t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? throw new InvalidDataException("no field " + p.Name + " in " + t.Name);
                field.SetValue(value, ReadValue(p.Value, field.FieldType, objects));
            }
            return value;
        }

        Object Object(JsonElement v, Type t, GameObject at)
        {
            if (v.TryGetProperty("ref", out var path))
            {
                var go = Find(at, path.GetString()) ?? throw new InvalidDataException("no object " + path.GetString() + " in the scene");
                if (t == typeof(GameObject) || t == typeof(Object)) return go;
                return go.GetComponent(t) ?? throw new InvalidDataException("no " + t.Name + " on " + path.GetString());
            }
            var name = v.GetProperty("asset").GetString();
            var asset = bundle.LoadAsset(name, t);
            if (asset != null) return asset;
            if (t == typeof(Sprite) && v.TryGetProperty("size", out var size))
            {
                var pixels = (Vector2)ReadValue(size, typeof(Vector2), null);
                var perUnit = v.TryGetProperty("pixelsPerUnit", out var ppu) ? ppu.GetSingle() : 100f;
                var sprite = Sprite.Create(null, new Rect(0f, 0f, pixels.x, pixels.y), new Vector2(0.5f, 0.5f), perUnit);
                sprite.name = name;
                return sprite;
            }
            return SceneBuilder.Placeholder(t, name);
        }

        // The object of the path under at, else from the scene's roots.
        GameObject Find(GameObject at, string path)
        {
            var names = path.Split('/');
            var found = at != null ? Walk(at.transform, names, 0) : null;
            foreach (var root in roots)
                if (found == null && root.name == names[0]) found = Walk(root.transform, names, 1);
            return found;
        }

        static GameObject Walk(Transform from, string[] names, int index)
        {
            for (; index < names.Length && from != null; index++)
            {
                Transform next = null;
                for (var i = 0; i < from.childCount && next == null; i++)
                    if (from.GetChild(i).name == names[index]) next = from.GetChild(i);
                from = next;
            }
            return from != null ? from.gameObject : null;
        }

        // The type of that full or short name which is a baseType.
        internal static Type FindType(string name, Type baseType)
        {
            if (types.TryGetValue((name, baseType), out var found)) return found;
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
            {
                try { return a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
            }).Where(t => !t.IsAbstract && baseType.IsAssignableFrom(t)).ToList();
            found = all.FirstOrDefault(t => t.FullName == name) ?? all.FirstOrDefault(t => t.Name == name);
            return types[(name, baseType)] = found;
        }
    }
}
