// Stands in for the Unity engine's AssetBundle. A bundle here is a folder on this machine, or a zip
// file (or zip bytes) with the same layout:
//   <bundle>/assets/...        every file is an asset, named by its lower-case path inside the bundle
//                              (e.g. "assets/characters/june.prefab"); LoadAsset also finds it by its
//                              file name with or without the extension, case-insensitively;
//   <bundle>/.../<name>.unity  a scene file (a streamed-scene bundle): the scene <name>, which SceneManager loads by
//                              its name while the bundle is loaded (the file's form: SceneManagement/SceneFile.cs).
// Text files (.txt .json .bytes .xml .csv .html .htm .yaml .fnt) come back as TextAsset, .asset files as the
// ScriptableObject asked for (its fields read from the file's JSON, if any), images as Texture2D/Sprite
// (PNG decoded), .prefab as a blank GameObject (kept inactive under a hidden holder, so that copies made
// with Instantiate are live), other art (.mat .anim .controller, audio, video) as blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine.Video;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".gif", ".bmp" };
        static readonly string[] AudioExtensions = { ".wav", ".ogg", ".mp3", ".aif", ".aiff" };
        static readonly string[] VideoExtensions = { ".mp4", ".webm", ".mov", ".m4v" };
        static GameObject holder;

        readonly Dictionary<string, Func<byte[]>> entries = new Dictionary<string, Func<byte[]>>();
        readonly Dictionary<(string, Type), Object> made = new Dictionary<(string, Type), Object>();
        readonly Dictionary<string, Func<byte[]>> scenes = new Dictionary<string, Func<byte[]>>();

        AssetBundle() { }

        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset = 0)
        {
            AssetBundle bundle;
            if (Directory.Exists(path)) bundle = FromFolder(path);
            else if (File.Exists(path)) bundle = FromZip(File.ReadAllBytes(path));
            else bundle = null;
            if (bundle == null) { Debug.LogError("Unable to open archive file: " + path); return null; }
            bundle.name = Path.GetFileName(path.TrimEnd('/', '\\'));
            return Loaded(bundle);
        }

        public static AssetBundle LoadFromMemory(byte[] binary, uint crc = 0)
        {
            var bundle = FromZip(binary);
            if (bundle == null) { Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'."); return null; }
            return Loaded(bundle);
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc = 0, ulong offset = 0) => new AssetBundleCreateRequest(LoadFromFile(path, crc, offset));

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() { loaded.RemoveAll(b => b == null); return loaded.ToArray(); }
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (var b in loaded.ToArray()) if (b != null) b.Unload(unloadAllObjects); }

        static AssetBundle Loaded(AssetBundle bundle) { loaded.Add(bundle); return bundle; }

        static AssetBundle FromFolder(string dir)
        {
            var bundle = new AssetBundle();
            foreach (var file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                string rel = Path.GetRelativePath(dir, file).Replace('\\', '/');
                bundle.Add(rel, () => File.ReadAllBytes(file));
            }
            return bundle;
        }

        static AssetBundle FromZip(byte[] data)
        {
            try
            {
                var bundle = new AssetBundle();
                using var zip = new ZipArchive(new MemoryStream(data ?? new byte[0]), ZipArchiveMode.Read);
                foreach (var e in zip.Entries.Where(e => e.Name != "").OrderBy(e => e.FullName, StringComparer.Ordinal))
                {
                    var bytes = new MemoryStream();
                    using (var s = e.Open()) s.CopyTo(bytes);
                    byte[] content = bytes.ToArray();
                    string rel = e.FullName.Replace('\\', '/');
                    bundle.Add(rel, () => content);
                }
                return bundle;
            }
            catch (InvalidDataException) { return null; }
        }

        void Add(string rel, Func<byte[]> content)
        {
            if (rel.EndsWith(".unity", StringComparison.OrdinalIgnoreCase)) scenes[rel] = content;
            else entries[rel.ToLowerInvariant()] = content;
        }

        public string[] GetAllScenePaths() => scenes.Keys.ToArray();

        // The scene file of the scene of that name (a path's file name without ".unity"); null where the bundle has none.
        internal byte[] SceneFile(string sceneName)
        {
            foreach (var pair in scenes)
                if (pair.Key == sceneName || Path.GetFileNameWithoutExtension(pair.Key) == sceneName) return pair.Value();
            return null;
        }

        string Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string n = name.Replace('\\', '/').ToLowerInvariant();
            if (entries.ContainsKey(n)) return n;
            return entries.Keys.FirstOrDefault(k => Path.GetFileName(k) == n)
                ?? entries.Keys.FirstOrDefault(k => Path.GetFileNameWithoutExtension(k) == n);
        }

        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name, Type type)
        {
            string key = Find(name);
            return key == null ? null : Make(key, type);
        }

        public T[] LoadAllAssets<T>() where T : Object => LoadAllAssets(typeof(T)).Cast<T>().ToArray();
        public Object[] LoadAllAssets() => LoadAllAssets(typeof(Object));
        public Object[] LoadAllAssets(Type type) => entries.Keys.Select(k => Make(k, type)).Where(o => o != null).ToArray();

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var o in made.Values) if (o != null) DestroyImmediate(o);
            made.Clear();
            loaded.Remove(this);
            DestroyImmediate(this);
        }

        // The asset of the entry as the asked type, made once per bundle; null where the entry can't be one.
        Object Make(string key, Type type)
        {
            if (made.TryGetValue((key, type), out var known) && known != null) return known;
            var o = Convert(key, type);
            if (o != null) made[(key, type)] = o;
            return o;
        }

        Object Convert(string key, Type type)
        {
            string ext = Path.GetExtension(key), title = Path.GetFileNameWithoutExtension(key);
            if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject) && (ext == ".asset" || TextExtensions.Contains(ext)))
            {
                string json = System.Text.Encoding.UTF8.GetString(entries[key]()).Trim();
                var so = json.StartsWith("{") ? (ScriptableObject)JsonUtility.FromJson(json, type) : ScriptableObject.CreateInstance(type);
                so.name = title;
                return so;
            }
            if (typeof(Component).IsAssignableFrom(type) && ext == ".prefab")
            {
                var prefab = (GameObject)Make(key, typeof(GameObject));
                return prefab.GetComponent(type) ?? prefab.AddComponent(type);
            }
            Object natural = null;
            if (TextExtensions.Contains(ext)) natural = new TextAsset(title, entries[key]());
            else if (ImageExtensions.Contains(ext))
            {
                if (type == typeof(Sprite))
                {
                    var tex = (Texture2D)Make(key, typeof(Texture2D));
                    var sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    sprite.name = title;
                    return sprite;
                }
                var t = new Texture2D(2, 2) { name = title };
                t.LoadImage(entries[key]());
                natural = t;
            }
            else if (ext == ".prefab") natural = Prefab(title);
            else if (AudioExtensions.Contains(ext)) natural = AudioClip.Create(title, 0, 1, 44100, false);
            else if (VideoExtensions.Contains(ext)) natural = new VideoClip { name = title };
            else if (ext == ".mat") natural = new Material(Shader.Find("Standard")) { name = title };
            else if (ext == ".anim") natural = new AnimationClip { name = title };
            else if (ext == ".controller" || ext == ".overridecontroller") natural = new RuntimeAnimatorController { name = title };
            else if (ext == ".asset" && type == typeof(Object)) natural = ScriptableObject.CreateInstance(typeof(ScriptableObject));
            if (natural != null) natural.name = title;
            return natural != null && type.IsInstanceOfType(natural) ? natural : null;
        }

        static GameObject Prefab(string name)
        {
            if (holder == null)
            {
                holder = new GameObject("AssetBundle assets");
                holder.SetActive(false);
                DontDestroyOnLoad(holder);
            }
            var go = new GameObject(name);
            go.transform.SetParent(holder.transform, false);
            return go;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            assetBundle = bundle;
            Engine.pending.Add(() => { Complete(); return true; });
        }

        public AssetBundle assetBundle { get; }
    }
}
