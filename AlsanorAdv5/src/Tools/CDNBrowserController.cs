/*
 * Drives a tool scene that browses CDN asset bundles across three views. Picking an environment
 * downloads its config and initializes CDNConfigService from it. It then downloads the main
 * manifest, lists its entries, and loads and lists the first sub manifest. Clicking a main entry
 * lists that sub manifest, and clicking a bundle entry switches to the asset view, where
 * AssetBundleViewerFactory shows the bundle's contents. Manifest item views are hidden and
 * reactivated instead of destroyed. SBSCDNUtils builds the config URL and unwraps its config
 * object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Testing;
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;
using Alsanor.Services.AssetBundleManager;
using Object = UnityEngine.Object;
using AssetBundleManager = Alsanor.Services.AssetBundleManager;

namespace Alsanor.Adv5.Tools
{
    public class CDNBrowserController : SceneController<CDNBrowserController, CDNBrowserRoot>
    {
        /// <summary>
        /// Asset variant requested when looking up the main manifest URL.
        /// </summary>
        private const string variant = "hd";

        private readonly Log Log = Log.Logger<CDNBrowserController>();

        [Inject] public AssetBundleService AssetBundleService { private get; set; }

        [Inject] public CDNConfigService CDNConfigService { private get; set; }

        [Inject] public BlurController BlurController { private get; set; }

        /// <summary>
        /// Platform name used to pick both the manifest URLs and the base URLs.
        /// </summary>
        private readonly string platform = AssetBundleManager.Platform.GetPlatformName();

        private AssetBundleViewerFactory assetBundleViewerFactory;

        /// <summary>
        /// Blurs the UI behind the browser, wires all buttons and shows the scene. All loading
        /// starts later from button clicks, so an empty coroutine is returned.
        /// </summary>
        public override IEnumerator Init()
        {
            BlurController.Blur(BlurCamera.UI, GetType());
            Setup();
            SceneRoot.gameObject.SetActive(true);
            return Coroutines.Coroutines.Empty();
        }

        /// <summary>
        /// Each step runs on the previous step's result. CDNConfigService.Init comes before
        /// DownloadMainManifest because that step reads ManifestUrls from the service.
        /// CreateMainManifestItems returns the manifest so the first sub manifest can be taken from
        /// it.
        /// </summary>
        private IEnumerator InitManifests(AppEnvironment env)
        {
            var mainManifestUrl = SBSCDNUtils.GetUrl(env);

            return DownloadJSON(mainManifestUrl)
                .ContinueWith(json => SBSCDNUtils.ExtractGameConfigFromOldConfigJson(json).CDN)
                .ContinueWith(cdn => CDNConfigService.Init(cdn))
                .ContinueWith(DownloadMainManifest)
                .ContinueWith(manifest => CreateMainManifestItems(manifest))
                .ContinueWith(manifest => GetFirstSubManifest(manifest))
                .ContinueWith(subManifest => DownloadAndDisplaySubManifest(subManifest));
        }

        private void Setup()
        {
            // This button closes the whole browser, not just the manifest view.
            SceneRoot.ManifestCloseButton.onClick.AddListener(Close);

            // Starts on the environment picker; the other canvases stay hidden until an
            // environment is chosen.
            SetViewMode(CDNBrowserViewMode.Environment);

            SetupEnvironmentView();
            SetupAssetView();
        }

        private void SetupEnvironmentView()
        {
            SceneRoot.EnvironmentCIButton.onClick.AddListener(() => SwitchEnvironmentAndLoadManifests(AppEnvironment.CI));
            SceneRoot.EnvironmentStagingButton.onClick.AddListener(() => SwitchEnvironmentAndLoadManifests(AppEnvironment.Staging));
            SceneRoot.EnvironmentProductionButton.onClick.AddListener(() => SwitchEnvironmentAndLoadManifests(AppEnvironment.Production));
        }

        private void SwitchEnvironmentAndLoadManifests(AppEnvironment env)
        {
            // The view switches before downloading starts, so the manifest canvas is already
            // visible while its items arrive.
            SetViewMode(CDNBrowserViewMode.Manifests);
            InitManifests(env).StartAndCatch();
        }

        private void SetupAssetView()
        {
            // Returns to the manifest lists, which keep their items.
            SceneRoot.AssetBundleCloseButton.onClick.AddListener(() => SetViewMode(CDNBrowserViewMode.Manifests));
            assetBundleViewerFactory = new AssetBundleViewerFactory(SceneRoot.AssetBundleContainer,
                                                                    SceneRoot.CharacterCamera,
                                                                    SceneRoot.AssetBundleViewerCard,
                                                                    SceneRoot.AssetBundleViewerButton);
        }

        private IEnumerator<JSONAssetBundleLookup> DownloadMainManifest()
        {
            // Only the first manifest URL for this platform and variant is used.
            return DownloadJSON(CDNConfigService.ManifestUrls(platform, variant).First())
                   .ContinueWith(manifest => new JSONAssetBundleLookup(manifest));
        }

        private void DownloadAndDisplaySubManifest(string subManifestUrl)
        {
            // Sub manifest URLs are relative; each is appended to the first base URL under
            // /manifests/.
            var url = CDNConfigService.BaseUrls(platform)[0] + "/manifests/" + subManifestUrl;
            // Hides the previous sub manifest's items so that CreateOrActivateManifestItem reuses
            // them for the new list instead of adding more.
            SceneRoot.SubMainManifestScrollContainer.SetChildrenActive(false);
            DownloadJSON(url)
                .ContinueWith(json => new JSONAssetBundleLookup(json))
                .ContinueWith(manifest => CreateSubManifestItems(manifest))
                .StartAndCatch();
        }

        private JSONAssetBundleLookup CreateMainManifestItems(JSONAssetBundleLookup manifest)
        {
            // Clicking a main entry loads the sub manifest at that entry's Url. The manifest is
            // returned so that the InitManifests chain can continue with it.
            CreateManifestItems(manifest,
                                SceneRoot.MainManifestScrollContainer,
                                kv => { var subManifestUrl = kv.Value.Url; DownloadAndDisplaySubManifest(subManifestUrl); });
            return manifest;
        }

        private void CreateSubManifestItems(JSONAssetBundleLookup manifest)
        {
            // Sub manifest entries show their file size, and clicking one opens the bundle named
            // by the entry's key.
            CreateManifestItems(manifest, SceneRoot.SubMainManifestScrollContainer, kv =>
                                                                                    {
                                                                                        var bundle = kv.Key;
                                                                                        OnAssetBundleClicked(bundle);
                                                                                    }, true);
        }

        private void CreateManifestItems(JSONAssetBundleLookup manifest, Transform container,
                                         Action<KeyValuePair<string, JSONManifestEntry>> action,
                                         bool showFilesize = false)
        {
            // Creates one view per asset entry, in the manifest's enumeration order.
            manifest.Assets.ToList().ForEach(kv =>
                                             {
                                                 var view = CreateOrActivateManifestItem(container, SceneRoot.ManifestItemViewPrefab);
                                                 new ManifestItemController(view, kv, action, showFilesize);
                                             });
        }

        private void OnAssetBundleClicked(string bundle)
        {
            SetViewMode(CDNBrowserViewMode.Assets);
            // Clears the previous bundle's cards and cameras before loading, so only the new
            // bundle is shown.
            assetBundleViewerFactory.DestroyAll();
            LoadAssetBundle(bundle);
        }

        private void LoadAssetBundle(string bundleName)
        {
            var coroutine = AssetBundleService.LoadAssetBundle(bundleName, null);

            // Every asset in the loaded bundle is loaded and passed to the factory as one array.
            coroutine.ContinueWith(assetBundle => assetBundle.LoadAllAssets().ToList())
                     .ContinueWith(assets => assetBundleViewerFactory.InstantiateAll(assets.ToArray())).StartAndCatch();
        }

        private string GetFirstSubManifest(JSONAssetBundleLookup manifest)
        {
            // First throws when the manifest lists no URLs.
            return manifest.Urls.Values.ToList().First();
        }

        private void SetViewMode(CDNBrowserViewMode cdnBrowserViewMode)
        {
            // Exactly one of the three canvases is active after each call.
            SceneRoot.EnvironmentCanvas.gameObject.SetActive(cdnBrowserViewMode == CDNBrowserViewMode.Environment);
            SceneRoot.AssetBundleViewerCanvas.gameObject.SetActive(cdnBrowserViewMode == CDNBrowserViewMode.Assets);
            SceneRoot.ManifestCanvas.gameObject.SetActive(cdnBrowserViewMode == CDNBrowserViewMode.Manifests);
        }

        private IEnumerator<string> DownloadJSON(string url)
        {
            Log.Info($"download json: {url}");
            return DownloadHelper.DownloadText(url);
        }

        private ManifestItemView CreateOrActivateManifestItem(Transform container, ManifestItemView prefab)
        {
            ManifestItemView view = null;
            // Takes the last inactive child found. A new view is instantiated only when every
            // child is active or the container is empty.
            foreach (Transform item in container)
            {
                if (!item.gameObject.activeInHierarchy)
                {
                    view = item.GetComponent<ManifestItemView>();
                }
            }

            if (view == null) view = Object.Instantiate(prefab, container);

            view.gameObject.SetActive(true);

            return view;
        }

        /// <summary>
        /// Undoes Init: it removes the listeners, hides the scene, then removes the blur.
        /// </summary>
        private void Close()
        {
            RemoveListeners();
            SceneRoot.gameObject.SetActive(false);
            BlurController.Unblur();
        }
    }

    /// <summary>
    /// Inspector references, grouped by the three views the controller switches between.
    /// </summary>
    public class CDNBrowserRoot : SceneRoot<CDNBrowserRoot, CDNBrowserController>
    {
        [Header("Views")]
        public Transform EnvironmentCanvas;

        [Header("Environment")]
        public Button EnvironmentCIButton;
        public Button EnvironmentStagingButton;
        public Button EnvironmentProductionButton;

        [Header("Manifests")]
        public Transform ManifestCanvas;
        public Transform MainManifestScrollContainer;
        public Transform SubMainManifestScrollContainer;

        /// <summary>
        /// Template cloned for a manifest entry when no inactive item can be reused.
        /// </summary>
        public ManifestItemView ManifestItemViewPrefab;
        public Button ManifestCloseButton;

        [Header("Assets")]
        public Transform AssetBundleViewerCanvas;

        public Transform AssetBundleContainer;
        public AssetBundleViewerButton AssetBundleViewerButton;
        public AssetBundleViewerCard AssetBundleViewerCard;
        public Button AssetBundleCloseButton;
        /// <summary>
        /// Camera cloned once per character; each clone renders one Spine prefab into its own
        /// texture.
        /// </summary>
        public Camera CharacterCamera;
    }

    public class ManifestItemController
    {
        public ManifestItemController(ManifestItemView view, KeyValuePair<string, JSONManifestEntry> itemData, Action<KeyValuePair<string, JSONManifestEntry>> onClick, bool showFilesize)
        {
            view.Text.text = itemData.Key;
            if (showFilesize)
            {
                // Divides the size by one million, giving decimal megabytes: 2500000 shows as
                // 2.500 MB.
                var filesize = (float)itemData.Value.Size / 1000000;
                view.Text.text = $"{itemData.Key} [{filesize:0.000} MB]";
            }
            // Views are reused across lists, so the old click handlers are removed before this
            // entry's handler is added.
            view.RemoveAllButtonListeners();
            view.Button.onClick.AddListener(() => onClick.Invoke(itemData));
        }
    }

    public class ManifestItemView : MonoBehaviour
    {
        public Text Text;
        public Button Button;
    }

    public static class SBSCDNUtils
    {
        public static string GetUrl(AppEnvironment appEnvironment)
        {

            var sceneName = appEnvironment.SBSGameId;
            // Appends the current UTC tick count as a query, so each request URL differs and is
            // not answered from a cache.
            return $"https://cdn-sbs-config.example/ab_config/{sceneName}.json?time{DateTime.UtcNow.Ticks}";
        }
        public static Config ExtractGameConfigFromOldConfigJson(string json)
        {
            // The config sits inside a wrapping object. It is read from the config key, turned
            // back into a string and then deserialized as Config.
            var jsonObject = JSON.Deserialize(json);
            var configJson = jsonObject["config"];
            return JSON.Deserialize<Config>(configJson.ToString());
        }
    }
}
