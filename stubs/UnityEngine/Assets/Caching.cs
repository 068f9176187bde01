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

        public string path => folder;
        public bool valid => folder != null;
        public bool ready => true;
        public bool readOnly => false;
        public long maximumAvailableStorageSpace { get => maxSpace.TryGetValue(folder, out var v) ? v : long.MaxValue; set => maxSpace[folder] = value; }
        public int expirationDelay { get; set; }
        public long spaceFree => maximumAvailableStorageSpace - spaceOccupied;
        public long spaceOccupied
        {
            get
            {
                if (!Directory.Exists(folder)) return 0;
                long total = 0;
                foreach (var f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories)) total += new FileInfo(f).Length;
                return total;
            }
        }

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
        public static Cache currentCacheForWriting { get => defaultCache; set { } }
        public static bool ready => true;
        public static bool compressionEnabled { get; set; }

        public static bool ClearCache() => defaultCache.ClearCache();
        public static bool ClearCache(int expiration) => ClearCache();
        public static bool IsVersionCached(string url, Hash128 hash) => File.Exists(FileOf(NameOf(url), hash));
        public static bool IsVersionCached(string url, int version) => IsVersionCached(url, new Hash128(0, (ulong)version));
        public static bool IsVersionCached(CachedAssetBundle bundle) => File.Exists(FileOf(bundle.name, bundle.hash));
        public static bool ClearCachedVersion(string assetBundleName, Hash128 hash) => Delete(Path.GetDirectoryName(FileOf(assetBundleName, hash)));
        public static bool ClearAllCachedVersions(string assetBundleName) => Delete(Path.Combine(Root, assetBundleName));

        public static bool ClearOtherCachedVersions(string assetBundleName, Hash128 hash)
        {
            string dir = Path.Combine(Root, assetBundleName);
            if (!Directory.Exists(dir)) return true;
            foreach (var d in Directory.GetDirectories(dir)) if (Path.GetFileName(d) != hash.ToString()) Directory.Delete(d, true);
            return true;
        }

        public static void GetCachedVersions(string assetBundleName, List<Hash128> outCachedVersions)
        {
            outCachedVersions.Clear();
            string dir = Path.Combine(Root, assetBundleName);
            if (Directory.Exists(dir)) foreach (var d in Directory.GetDirectories(dir)) outCachedVersions.Add(Hash128.Parse(Path.GetFileName(d)));
        }

        static bool Delete(string dir)
        {
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            return true;
        }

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
