// Stands in for the Unity engine's scene files, which are not written: builds the scene's GameObject named after it with the
// game's SceneRoot subclass "<name>Root", its serialized fields filled with blank objects of their types, each named after its field;
// a data asset (ScriptableObject) the game ships as Resources/<its CreateAssetMenu fileName>.json is read from there.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    internal static class SceneBuilder
    {
        // How deep nested objects are filled: as deep as the game reaches into a scene (the HUD's groups' energy counter's
        // ribbon, the storage list's cell prototype's item image and its parts).
        const int MaxDepth = 6;
        static readonly Dictionary<string, Type> roots = new Dictionary<string, Type>();

        internal static void Build(SceneData scene)
        {
            var rootType = FindRootType(scene.name + "Root");
            var go = new GameObject(scene.name, typeof(RectTransform));
            ((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            if (rootType == null) return;
            var root = go.AddComponent(rootType);
            Fill(root, go, 1);
            // A scene's UI lies under a canvas on its root (the game's SceneRoot takes the first Canvas from the root down;
            // Canvas fields are canvases nested below it).
            go.AddComponent<Canvas>();
            Touches(go);
        }

        // Blank objects have no place on the screen, so no blank graphic is a raycast target; but a scene's touch receiver (a
        // game component that takes both taps and drags itself, not a control nor a button's part) covers the screen with a
        // raycast target, as the scenes' full-screen touch receivers do. Blank blockers that take taps alone (a popup's
        // background, an animation's tap to skip) show in the art only with their popup, so they take no world taps here.
        static void Touches(GameObject root)
        {
            foreach (var graphic in root.GetComponentsInChildren<UnityEngine.UI.Graphic>(true)) graphic.raycastTarget = false;
            foreach (var receiver in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (!Serialized.IsGameType(receiver.GetType()) || receiver is UnityEngine.UI.Graphic || receiver is UnityEngine.UI.Selectable
                    || !(receiver is EventSystems.IDragHandler) || !(receiver is EventSystems.IPointerClickHandler || receiver is EventSystems.IPointerDownHandler)
                    || receiver.transform.parent != null && Array.Exists(receiver.transform.parent.GetComponents<MonoBehaviour>(), b => b.GetType().Name.Contains("Button"))) continue;
                if (receiver.transform is RectTransform rect) rect.sizeDelta = new Vector2(Screen.width, Screen.height);
                var image = receiver.GetComponent<UnityEngine.UI.Graphic>();
                if (image == null) image = receiver.gameObject.AddComponent<UnityEngine.UI.Image>();
                image.raycastTarget = true;
            }
        }

        // The start scene, which the player builds, with the components that the art gives its objects (SceneArt.Components).
        internal static void AddArtComponents(SceneData scene)
        {
            foreach (var root in scene.roots.ToArray())
                foreach (var t in root.GetComponentsInChildren<Transform>(true))
                    if (SceneArt.Components.TryGetValue(scene.name + "/" + t.name, out var kind))
                        t.gameObject.AddComponent(SceneFile.FindType(kind, typeof(MonoBehaviour)));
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

        // The objects whose fields are being filled, outermost first (the owners of the parts filled inside them).
        static readonly List<object> filling = new List<object>();

        // Fills the serialized fields of target; new GameObjects go under holder.
        static void Fill(object target, GameObject holder, int depth)
        {
            filling.Add(target);
            try
            {
                foreach (var f in Serialized.Fields(target.GetType()))
                {
                    var current = f.GetValue(target);
                    var value = Shared(f, current) ?? Blank(f.FieldType, f.Name, current, holder, depth);
                    if (SceneArt.Values.TryGetValue(SceneArt.PathOf(holder, f.Name), out var fact)) value = fact;
                    if (!ReferenceEquals(value, current)) f.SetValue(target, value);
                }
                Arrange(target);
            }
            finally
            {
                filling.RemoveAt(filling.Count - 1);
            }
        }

        // Where the art puts an owner's parts together: the template of a list's cards (a field named "*Template") lies in the
        // content of the owner's scroll view, where the code copies and centres it; the component that takes an animator's
        // animation events (a type named "*AnimationEvent*") is on the object of the owner's animator, where the engine sends them.
        static void Arrange(object owner)
        {
            var fields = Serialized.Fields(owner.GetType());
            var scroll = Array.Find(fields, f => f.GetValue(owner) is UnityEngine.UI.ScrollRect s && s && s.content != null)?.GetValue(owner) as UnityEngine.UI.ScrollRect;
            var animators = Array.FindAll(fields, f => f.FieldType == typeof(Animator) && f.GetValue(owner) is Animator a && a);
            // The elements of an owner's list carry the kind of the owner's abstract part, as the art sets them up (a flock's
            // flight paths each hold a target, which the flock takes as it flies one).
            foreach (var f in fields)
                if (f.FieldType.IsAbstract && typeof(Component).IsAssignableFrom(f.FieldType) && Serialized.IsGameType(f.FieldType) && f.GetValue(owner) is Component kind && kind)
                    foreach (var list in fields)
                        if (Serialized.ListElement(list.FieldType) != null && list.GetValue(owner) is System.Collections.IEnumerable elements)
                            foreach (var element in elements)
                                if (element is Component c && c && c.GetComponent(f.FieldType) == null) Fill(c.gameObject.AddComponent(kind.GetType()), c.gameObject, MaxDepth);
            foreach (var f in fields)
            {
                if (!(f.GetValue(owner) is Component part) || !part) continue;
                if (scroll != null && f.Name.EndsWith("Template", StringComparison.OrdinalIgnoreCase) && !(part is Transform))
                    part.transform.SetParent(scroll.content, false);
                if (animators.Length == 1 && part.GetType().Name.Contains("AnimationEvent") && animators[0].GetValue(owner) is Animator animator && animator.gameObject != part.gameObject)
                    f.SetValue(owner, animator.gameObject.AddComponent(part.GetType()));
            }
        }

        // A part of a prefab refers to the component that the nearest of its owners holds under the same name and type (the
        // prefab's one particle system, the screen's one touch receiver).
        static object Shared(FieldInfo f, object current)
        {
            if (!typeof(Component).IsAssignableFrom(f.FieldType) || current is Object c && c) return null;
            for (var i = filling.Count - 2; i >= 0; i--)
            {
                var owner = filling[i];
                var same = Array.Find(Serialized.Fields(owner.GetType()), o => o.Name == f.Name && o.FieldType == f.FieldType);
                if (same?.GetValue(owner) is Object o && o) return o;
            }
            return null;
        }

        static object Blank(Type type, string name, object current, GameObject holder, int depth)
        {
            if (type == typeof(string)) return current ?? "";
            if (Serialized.ListElement(type) != null)
                return current ?? OnePerKind(type, name, holder, depth) ?? Several(type, name, holder, depth) ?? (type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type));
            if (current is Object o && o) return current;
            // Where the art holds a fact of this part (SceneArt), it is found by the part's path in the scene.
            var path = SceneArt.PathOf(holder, name);
            if (type == typeof(GameObject))
            {
                // A prefab's art carries its animator, as a view's does.
                var go = Child(holder, name);
                if (name.EndsWith("Prefab")) go.AddComponent<Animator>();
                if (SceneArt.Timelines.TryGetValue(path, out var timeline))
                {
                    var director = go.AddComponent<Playables.PlayableDirector>();
                    director.playableAsset = timeline;
                    director.extrapolationMode = Playables.DirectorWrapMode.Hold;
                    go.SetActive(false);
                }
                return go;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                // A text field of the game's canvases holds a UI text.
                if (type == typeof(TMPro.TMP_Text)) type = typeof(TMPro.TextMeshProUGUI);
                // The engine's Collider and Collider2D are abstract: a blank one is a box, the editor's default shape.
                if (type == typeof(Collider)) type = typeof(BoxCollider);
                if (type == typeof(Collider2D)) type = typeof(BoxCollider2D);
                if (name.EndsWith("Prefab") && Serialized.IsGameType(type)) type = PrefabKind(type, name);
                // An abstract game component is blank as the game's fullest concrete kind of it, the one with the most serialized
                // parts (a flock's target: the spline, not the point).
                if (type.IsAbstract && Serialized.IsGameType(type)) type = FullestKind(type);
                if (type.IsAbstract) return current;
                if (SceneArt.Kinds.TryGetValue(path, out var kindName))
                    type = Array.Find(type.Assembly.GetTypes(), t => t.Name == kindName && type.IsAssignableFrom(t)) ?? type;
                var child = Child(holder, name);
                var c = typeof(Transform).IsAssignableFrom(type) ? child.transform : child.AddComponent(type);
                if (c is Canvas) Stretch((RectTransform)child.transform);
                // A sub-canvas of the art fades as a whole: it carries a canvas group.
                if (c is Canvas) child.AddComponent<CanvasGroup>();
                // A scroll view's prefab holds a viewport filling it, and in that the content it scrolls, its cells laid out by a
                // layout group (a grid).
                if (c is UnityEngine.UI.ScrollRect scroll && scroll.content == null)
                {
                    scroll.viewport = (RectTransform)Child(child, "Viewport").transform;
                    Stretch(scroll.viewport);
                    scroll.content = (RectTransform)Child(scroll.viewport.gameObject, "Content").transform;
                    scroll.content.gameObject.AddComponent<UnityEngine.UI.GridLayoutGroup>();
                }
                // A renderer set up in the editor draws with a material.
                if (c is Renderer renderer && renderer.sharedMaterial == null) renderer.sharedMaterial = new Material((Shader)null) { name = name };
                // A button made in the editor draws with an Image on its object, its target graphic.
                if (c is UnityEngine.UI.Button button && button.image == null) button.image = child.AddComponent<UnityEngine.UI.Image>();
                // A button's template (a transform named "*ButtonTemplate") is a button made in the editor.
                if (c is RectTransform && name.EndsWith("ButtonTemplate") && child.GetComponent<UnityEngine.UI.Button>() == null)
                    child.AddComponent<UnityEngine.UI.Button>().image = child.AddComponent<UnityEngine.UI.Image>();
                // A mask made in the editor clips to the Image on its object.
                if (c is UnityEngine.UI.Mask && child.GetComponent<UnityEngine.UI.Image>() == null) child.AddComponent<UnityEngine.UI.Image>();
                if (c is MonoBehaviour && Serialized.IsGameType(type) && depth < MaxDepth) Fill(c, child, depth + 1);
                if (SceneArt.OnRoot.Contains(path)) child.transform.SetParent(holder.transform.root, false);
                // A view's prefab carries its art's animator.
                if (c is MonoBehaviour && Serialized.IsGameType(type) && type.Name.EndsWith("View") && child.GetComponent<Animator>() == null) child.AddComponent<Animator>();
                // A view drawn in the world (its parts are renderers, not UI graphics) is touched through its collider, as the
                // art's are: the code finds it by a raycast.
                if (c is MonoBehaviour && Serialized.IsGameType(type) && type.Name.EndsWith("View") && DrawnInWorld(c) && child.GetComponent<Collider>() == null)
                    child.AddComponent<BoxCollider>();
                if (SceneArt.PolygonColliders.Contains(path) && child.GetComponent<PolygonCollider2D>() == null)
                    child.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
                if (SceneArt.Backgrounds.Contains(path) && child.transform.childCount == 0)
                    Child(child, "Background").AddComponent<UnityEngine.UI.Image>();
                return c;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return current;
                var so = Asset(type) ?? ScriptableObject.CreateInstance(type);
                so.name = name;
                if (depth < MaxDepth) Fill(so, holder, depth + 1);
                return so;
            }
            // A scene's text asset (a word or character list) is the Resources text of the field's name, where the game ships one.
            if (type == typeof(TextAsset) && Resources.Load<TextAsset>(name) is TextAsset text) return text;
            if (type == typeof(AnimationClip) && SceneArt.ClipLengths.TryGetValue(path, out var length))
                return new AnimationClip { name = name, length = length };
            if (typeof(Object).IsAssignableFrom(type)) return Placeholder(type, name) ?? current;
            if (type.IsClass && (Serialized.IsSerializableClass(type) || type.Namespace == "UnityEngine.Events"))
            {
                var value = current ?? Create(type);
                if (value != null && Serialized.IsGameType(type) && depth < MaxDepth) Fill(value, holder, depth + 1);
                return value;
            }
            return current;
        }

        // A prefab of a kind of view is that kind's component, as the art makes it: the one subclass of the field's type
        // named after the prefab (its name less "Prefab", else its last word: a RegionPrefab or SubRegionPrefab of
        // IsoItemView is an IsoItemRegionView); the field's type where no single subclass is so named.
        static Type PrefabKind(Type type, string name)
        {
            var kind = name.Substring(0, name.Length - "Prefab".Length);
            var lastWord = kind.Substring(Math.Max(0, Array.FindLastIndex(kind.ToCharArray(), char.IsUpper)));
            foreach (var word in new[] { kind, lastWord })
            {
                if (word.Length == 0) continue;
                var named = Array.FindAll(type.Assembly.GetTypes(), t => t.IsSubclassOf(type) && !t.IsAbstract && t.Name.Contains(word));
                if (named.Length == 1) return named[0];
            }
            return type;
        }

        static bool DrawnInWorld(object view) =>
            Array.Exists(Serialized.Fields(view.GetType()), f => f.GetValue(view) is Renderer r && r || f.GetValue(view) is TMPro.TextMeshPro t && t);

        // The asset's data from the Resources text named after its CreateAssetMenu fileName, where the game ships one.
        static ScriptableObject Asset(Type type)
        {
            var menu = (CreateAssetMenuAttribute)Attribute.GetCustomAttribute(type, typeof(CreateAssetMenuAttribute));
            var text = string.IsNullOrEmpty(menu?.fileName) ? null : Resources.Load<TextAsset>(menu.fileName);
            return text == null ? null : (ScriptableObject)JsonUtility.FromJson(text.text, type);
        }

        // A scene's list of game components of several kinds holds one of each kind: one per value of the element's
        // serialized enum field (the one named "Type" where there are several; as the HUD's groups, the flocks of each
        // bird, the map's mini islands; the "no kind" values None and Undefined aside), or one of each concrete type of
        // an abstract element (as the doobers' prefabs). Null for other lists.
        static object OnePerKind(Type type, string name, GameObject holder, int depth)
        {
            var element = Serialized.ListElement(type);
            if (!typeof(Component).IsAssignableFrom(element) || !Serialized.IsGameType(element)) return null;
            var kinds = Array.FindAll(Serialized.Fields(element), f => f.FieldType.IsEnum);
            var kind = Array.Find(kinds, f => f.Name == "Type") ?? (kinds.Length > 0 ? kinds[0] : null);
            var items = new List<object>();
            if (element.IsAbstract)
            {
                foreach (var t in element.Assembly.GetTypes())
                    if (!t.IsAbstract && element.IsAssignableFrom(t)) items.Add(Beside(Blank(t, t.Name, null, holder, depth), items.Count));
            }
            else if (kind != null)
            {
                foreach (var value in Enum.GetValues(kind.FieldType))
                {
                    if (value.ToString() == "None" || value.ToString() == "Undefined") continue;
                    var item = Blank(element, name + value, null, holder, depth);
                    kind.SetValue(item, value);
                    items.Add(Beside(item, items.Count));
                }
            }
            else return null;
            if (items.Count > 0 && SceneArt.Extra.TryGetValue(SceneArt.PathOf(holder, name), out var extra))
                items.Add(Beside(Blank(items[0].GetType(), extra, null, holder, depth), items.Count));
            return ListOf(type, items);
        }

        // How many blank elements a scene's other lists of views, slots, cards, tabs and art hold: a page of the daily login
        // bonus's cards (its days a page), which is as many as any list of the bundled config needs.
        const int ListLength = 5;

        // A scene's other list of components or objects (views, slots, cards, tabs), of art (sprites, textures, materials) or
        // of colours holds ListLength blank elements. Null for lists of other values.
        static object Several(Type type, string name, GameObject holder, int depth)
        {
            var element = Serialized.ListElement(type);
            var items = new List<object>();
            if (!SceneArt.Lengths.TryGetValue(SceneArt.PathOf(holder, name), out var length)) length = ListLength;
            for (var i = 0; i < length; i++)
            {
                if (element == typeof(Color)) items.Add(Color.white);
                else if (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element) && !element.IsAbstract) items.Add(Beside(Blank(element, name + i, null, holder, depth), i));
                else if (typeof(Object).IsAssignableFrom(element) && !typeof(ScriptableObject).IsAssignableFrom(element) && !element.IsAbstract)
                    items.Add(Placeholder(element == typeof(Texture) ? typeof(Texture2D) : element, name + i));
                else return null;
            }
            return ListOf(type, items);
        }

        // The elements of a blank list stand side by side, a hundred units apart (an element's default width), as the art
        // lays a list out, so that each shows at its own place.
        static object Beside(object item, int index)
        {
            var t = item is GameObject go ? go.transform : item is Component c && c ? c.transform : null;
            if (t != null) t.localPosition = new Vector3(index * 100f, 0f, 0f);
            return item;
        }

        static object ListOf(Type type, List<object> items)
        {
            var element = Serialized.ListElement(type);
            var list = type.IsArray ? Array.CreateInstance(element, items.Count) : (System.Collections.IList)Activator.CreateInstance(type);
            for (var i = 0; i < items.Count; i++)
                if (type.IsArray) list[i] = items[i]; else list.Add(items[i]);
            return list;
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

        static Type FullestKind(Type type)
        {
            var fullest = type;
            foreach (var t in type.Assembly.GetTypes())
                if (!t.IsAbstract && type.IsAssignableFrom(t) && (fullest.IsAbstract || Serialized.Fields(t).Length > Serialized.Fields(fullest).Length)) fullest = t;
            return fullest;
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
