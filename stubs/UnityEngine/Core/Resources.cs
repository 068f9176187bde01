// Stands in for the Unity engine's UnityEngine.Resources: text data read from Resources/ folders beside the game's assemblies, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };

        // AppContext.BaseDirectory/Resources and a Resources folder beside each loaded assembly.
        static IEnumerable<string> Roots()
        {
            var dirs = new List<string> { AppContext.BaseDirectory };
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                if (!a.IsDynamic && !string.IsNullOrEmpty(a.Location)) dirs.Add(Path.GetDirectoryName(a.Location));
            return dirs.Select(d => Path.GetFullPath(Path.Combine(d, "Resources"))).Distinct().Where(Directory.Exists);
        }

        static bool IsText(string file) => TextExtensions.Contains(Path.GetExtension(file).ToLowerInvariant());

        static TextAsset Read(string file) => new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));

        static Object Placeholder(Type type, string path)
        {
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type == typeof(TextAsset) || type == typeof(Object)) return null;
            return SceneManagement.SceneBuilder.Placeholder(type, Path.GetFileName(path));
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                foreach (var root in Roots())
                {
                    var dir = Path.GetDirectoryName(Path.Combine(root, path));
                    if (!Directory.Exists(dir)) continue;
                    var file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Where(IsText).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
                    if (file != null) return Read(file);
                }
            // Art types get a placeholder here even when no file matches, where Unity returns null
            // for an asset it cannot find.
            return Placeholder(systemTypeInstance, path);
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var found = new List<Object>();
            // Any type but text always gives an empty array here, while Unity also returns assets
            // of other types.
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return found.ToArray();
            foreach (var root in Roots())
            {
                var dir = Path.Combine(root, path);
                if (!Directory.Exists(dir)) continue;
                foreach (var file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(IsText).OrderBy(f => f, StringComparer.Ordinal))
                    found.Add(Read(file));
            }
            return found.ToArray();
        }
    }
}
