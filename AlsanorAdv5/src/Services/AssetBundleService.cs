using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;
using Alsanor.Services.AssetBundleManager;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Loads asset bundles, their assets and scenes from the CDN. The CDN is a folder on this
    /// machine: the environment variable ADV5_CDN, else the CDN config's host where that is a local
    /// folder, else "cdn" in the data folder. A bundle is the folder (or zip file) of its name
    /// under the platform's folder of the CDN, e.g. "cdn/Linux/music/music-intro". The bundles
    /// that ship with the game (the bundled locales) are read from the game's Resources first.
    /// A bundle that cannot be loaded fails the routine with a WwwErrorException (404), and is
    /// not tried again until PrepareToRetryFailedDownloads.
    /// </summary>
    public class AssetBundleService : IDisposable
    {
        public const string CdnFolderVariable = "ADV5_CDN";
        public const string DefaultCdnFolderName = "cdn";

        private readonly NLog.Log Log = NLog.Log.Logger<AssetBundleService>();
        private readonly Dictionary<string, Exception> failedBundles = new Dictionary<string, Exception>();

        [Inject] public CDNConfigService CDNConfigService { private get; set; }

        public bool IsInitialised { get; private set; }

        /// <summary>
        /// True once Init ran for the funnel only (a new player before the second chapter).
        /// </summary>
        public bool IsFunnelOnly { get; private set; }

        /// <summary>
        /// The CDN's folder for this platform, where the bundles are.
        /// </summary>
        public string BundleFolder
        {
            get { return Path.Combine(CdnFolder(), Platform.GetPlatformName()); }
        }

        /// <summary>
        /// Before the configs are loaded: makes sure the downloaded bundle cache has its folder.
        /// </summary>
        public IEnumerator PreInit()
        {
            Directory.CreateDirectory(Alsanor.AssetBundles.Management.Storage.BundleStorage.Folder);
            Log.Info("asset bundles from {0}", BundleFolder);
            return Coroutines.Coroutines.Empty();
        }

        public IEnumerator Init()
        {
            return Initialise(false);
        }

        public IEnumerator InitForFunnel()
        {
            return Initialise(true);
        }

        public void PrepareToRetryFailedDownloads()
        {
            failedBundles.Clear();
        }

        public AccumulatedDownloadMonitor CreateDownloadMonitor(string bundleName)
        {
            return new AccumulatedDownloadMonitor(bundleName);
        }

        public AccumulatedDownloadMonitor CreateDownloadMonitor(IEnumerable<string> bundleNames)
        {
            return new AccumulatedDownloadMonitor(bundleNames);
        }

        /// <summary>
        /// The address of the asset: the file or folder of that name in the CDN. A missing one
        /// fails the routine.
        /// </summary>
        public IEnumerator<OptionalResult<string>> GetUrlForAsset(string assetName)
        {
            return Coroutines.Coroutines.Empty().ContinueWith(() =>
            {
                var path = PathOf(assetName);
                if (!File.Exists(path) && !Directory.Exists(path))
                {
                    throw NotFound(assetName, path);
                }

                return OptionalResult.Create(new Uri(path).AbsoluteUri);
            });
        }

        /// <summary>
        /// The bundle, loaded once and kept in the AssetBundleCache; the monitor hears its progress
        /// under the bundle's name.
        /// </summary>
        public IEnumerator<AssetBundle> LoadAssetBundle(string bundleName, DownloadMonitor monitor = null)
        {
            return Coroutines.Coroutines.Empty().ContinueWith(() => Load(bundleName, monitor)).Cast<AssetBundle>();
        }

        public IEnumerator PreloadAssetBundle(string bundleName, DownloadMonitor monitor = null)
        {
            return LoadAssetBundle(bundleName, monitor).ContinueWith((AssetBundle bundle) => { });
        }

        public IEnumerator<T> LoadAssetAsync<T>(string bundleName, string assetName, DownloadMonitor monitor = null) where T : UnityEngine.Object
        {
            return LoadAssetBundle(bundleName, monitor).ContinueWith((AssetBundle bundle) =>
            {
                var asset = bundle.LoadAsset<T>(assetName);
                if (asset == null)
                {
                    throw new Exception(string.Format("no {0} {1} in the asset bundle {2}", typeof(T).Name, assetName, bundleName));
                }

                return asset;
            });
        }

        /// <summary>
        /// Hands the asset to onLoaded where the bundle and the asset are there; else the routine
        /// ends without it (and without failing).
        /// </summary>
        public IEnumerator LoadAssetAsyncIfAvailable<T>(string bundleName, string assetName, Action<T> onLoaded) where T : UnityEngine.Object
        {
            return LoadAssetAsync<T>(bundleName, assetName)
                .ContinueWith((T asset) => onLoaded(asset))
                .Catch(exception => Log.Warn("{0} not available: {1}", assetName, exception.Message));
        }

        /// <summary>
        /// Loads the scene bundle and then the scene of that id from it (added to the open scenes,
        /// or in their place).
        /// </summary>
        public IEnumerator LoadScene(string bundleName, string sceneId, bool additive, DownloadMonitor monitor = null)
        {
            return LoadAssetBundle(bundleName, monitor).ContinueWith((AssetBundle bundle) =>
            {
                var hasScene = bundle.GetAllScenePaths().Any(path => Path.GetFileNameWithoutExtension(path) == sceneId);
                if (!hasScene)
                {
                    throw new Exception(string.Format("no scene {0} in the asset bundle {1}", sceneId, bundleName));
                }

                return (IEnumerator)Coroutines.Coroutines.Yield(
                    SceneManager.LoadSceneAsync(sceneId, additive ? LoadSceneMode.Additive : LoadSceneMode.Single));
            });
        }

        /// <summary>
        /// A locale file as JSON: from the game's Resources where the bundle ships with the game,
        /// else from the bundle in the CDN.
        /// </summary>
        public IEnumerator<JSONNode> LoadLocalisation(string bundleName, string assetName, DownloadMonitor monitor = null)
        {
            var bundled = Resources.Load<TextAsset>(ResourcePath(bundleName, assetName));
            if (bundled != null)
            {
                if (monitor != null)
                {
                    monitor.OnProgress(bundleName, 1f);
                }

                return Coroutines.Coroutines.Yield(JSON.Deserialize(bundled.text));
            }

            return LoadAssetAsync<TextAsset>(bundleName, assetName, monitor)
                .ContinueWith((TextAsset asset) => JSON.Deserialize(asset.text));
        }

        /// <summary>
        /// Unloads every bundle with its assets (a restart loads them again).
        /// </summary>
        public void Dispose()
        {
            failedBundles.Clear();
            AssetBundleCache.Clear();
            IsInitialised = false;
        }

        private IEnumerator Initialise(bool funnelOnly)
        {
            IsFunnelOnly = funnelOnly;
            failedBundles.Clear();
            if (!Directory.Exists(BundleFolder))
            {
                Log.Warn("the CDN folder {0} is missing: no asset bundle can load", BundleFolder);
            }

            IsInitialised = true;
            return Coroutines.Coroutines.Empty();
        }

        private IEnumerator Load(string bundleName, DownloadMonitor monitor)
        {
            AssetBundle bundle;
            if (AssetBundleCache.TryGet(bundleName, out bundle))
            {
                Report(monitor, bundleName, 1f);
                yield return bundle;
                yield break;
            }

            Exception failure;
            if (failedBundles.TryGetValue(bundleName, out failure))
            {
                throw failure;
            }

            Report(monitor, bundleName, 0f);
            var path = PathOf(bundleName);
            if (!File.Exists(path) && !Directory.Exists(path))
            {
                failure = NotFound(bundleName, path);
                failedBundles[bundleName] = failure;
                Log.Warn("asset bundle {0} failed: {1}", bundleName, failure.Message);
                throw failure;
            }

            var request = AssetBundle.LoadFromFileAsync(path);
            yield return request;

            if (request.assetBundle == null)
            {
                failure = new WwwErrorException(HttpStatusCode.UnprocessableEntity, "not an asset bundle", path);
                failedBundles[bundleName] = failure;
                throw failure;
            }

            AssetBundleCache.Add(bundleName, request.assetBundle);
            Report(monitor, bundleName, 1f);
            yield return request.assetBundle;
        }

        private static void Report(DownloadMonitor monitor, string bundleName, float progress)
        {
            if (monitor != null)
            {
                monitor.OnProgress(bundleName, progress);
            }
        }

        private static WwwErrorException NotFound(string name, string path)
        {
            return new WwwErrorException(HttpStatusCode.NotFound, "not in the CDN: " + name, path);
        }

        private string PathOf(string name)
        {
            return Path.Combine(BundleFolder, name.Replace('\\', '/').TrimStart('/'));
        }

        /// <summary>
        /// Where a shipped bundle's asset is in the Resources: the bundle's folder with the asset's
        /// path in it, without the extension.
        /// </summary>
        private static string ResourcePath(string bundleName, string assetName)
        {
            var asset = assetName.Replace('\\', '/');
            var extension = Path.GetExtension(asset);
            if (!string.IsNullOrEmpty(extension))
            {
                asset = asset.Substring(0, asset.Length - extension.Length);
            }

            return bundleName.TrimEnd('/') + "/" + asset.TrimStart('/');
        }

        private string CdnFolder()
        {
            var folder = Environment.GetEnvironmentVariable(CdnFolderVariable);
            if (!string.IsNullOrEmpty(folder))
            {
                return folder;
            }

            var host = CDNConfigService != null ? CDNConfigService.BaseUrls(string.Empty).FirstOrDefault() : null;
            if (!string.IsNullOrEmpty(host))
            {
                host = host.TrimEnd('/');
                if (host.StartsWith("file://", StringComparison.Ordinal))
                {
                    host = new Uri(host).LocalPath;
                }

                if (Path.IsPathRooted(host) && Directory.Exists(host))
                {
                    return host;
                }
            }

            return Path.Combine(Application.persistentDataPath, DefaultCdnFolderName);
        }
    }
}
