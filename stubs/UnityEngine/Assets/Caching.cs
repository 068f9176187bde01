// Stands in for the Unity engine's asset bundle cache: bundles downloaded with a hash or version are kept
// as files <persistentDataPath>/UnityCache/<bundle name>/<hash>/__data, where later requests find them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct CachedAssetBundle
    {
        public CachedAssetBundle(string name, Hash128 hash) { this.name = name; this.hash = hash; }
        public string name { get; set; }
        public Hash128 hash { get; set; }
    }

    // A handle on a cache folder: settings written through a copy hold for the folder.
    public struct Cache
    {
        static readonly Dictionary<string, long> maxSpace = new Dictionary<string, long>();
        readonly string folder;
        internal Cache(string folder) { this.folder = folder; }

        public bool valid => folder != null;
        public long maximumAvailableStorageSpace { get => maxSpace.TryGetValue(folder, out var v) ? v : long.MaxValue; set => maxSpace[folder] = value; }

        public bool ClearCache()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            return true;
        }
    }

    public static class Caching
    {
        static string Root => Path.Combine(Application.persistentDataPath, "UnityCache");

        public static Cache defaultCache => new Cache(Root);

        public static bool ClearCache() => defaultCache.ClearCache();

        // The engine names a cached bundle after the last part of its URL.
        internal static string NameOf(string url)
        {
            string path = Uri.TryCreate(url, UriKind.Absolute, out var u) ? u.AbsolutePath : url.Split('?')[0];
            return Path.GetFileName(path.TrimEnd('/'));
        }

        internal static string FileOf(string name, Hash128 hash) => Path.Combine(Root, name, hash.ToString(), "__data");

        internal static void Store(string name, Hash128 hash, byte[] bytes)
        {
            string file = FileOf(name, hash);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, bytes);
        }
    }
}
