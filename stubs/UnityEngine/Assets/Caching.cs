// Stands in for the Unity engine's asset bundle cache: its folder <persistentDataPath>/UnityCache, which
// ClearCache empties (the game downloads its bundles without a hash, so none is kept there).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // A handle on a cache folder: settings written through a copy hold for the folder.
    public struct Cache
    {
        static readonly Dictionary<string, long> maxSpace = new Dictionary<string, long>();
        readonly string folder;
        internal Cache(string folder) { this.folder = folder; }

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
    }
}
