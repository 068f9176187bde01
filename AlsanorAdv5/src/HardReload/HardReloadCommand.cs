/*
 * Restarts the game from scratch. When the feature switch is on, it tears everything down in
 * place: it destroys persistent objects, disposes the injected services in a fixed order, shuts
 * down the coroutine runner and loads the Start scene. Otherwise it loads the hard reload scene,
 * whose HardReloadController performs the same teardown. Either path first leaves a breadcrumb in
 * error analytics if that service is initialised.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine;

using Object = UnityEngine.Object;

#pragma warning disable 0649

namespace Alsanor.Adv5.HardReload
{
    public class HardReloadCommand : ICommandAsync
    {
        [Inject]
        public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

        [Inject]
        public AssetBundleService AssetBundleService { private get; set; }

        [Inject]
        public EnergyStateService EnergyStateService { private get; set; }

        [Inject]
        public SeasonalStateService SeasonalStateService { private get; set; }

        [Inject]
        public VisitFriendsStateService VisitFriendsStateService { private get; set; }

        [Inject]
        public InAppPurchasingService InAppPurchasingService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public IPersistenceStoreProxy PersistenceStoreProxy { private get; set; }

        [Inject]
        public IVideoAdsService VideoAdsService { private get; set; }

        [Inject]
        public CrashReportService CrashReportService { private get; set; }

        [Inject]
        public LoadingController LoadingController { private get; set; }

        [Inject]
        public IPushNotificationService PushNotificationService { private get; set; }

        [Inject]
        public LifeCycleService LifeCycleService { private get; set; }

        [Inject]
        public PubSubService PubSubService { private get; set; }

        [Inject]
        public IFirebaseService FirebaseService { private get; set; }

        [Inject]
        public IHelpshiftService HelpshiftService { private get; set; }

        [Inject]
        public IScheduler Scheduler { private get; set; }

        [Inject]
        public AudioService AudioService { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        [Inject]
        public FeatureSwitchesConfigService FeatureSwitchesConfigService { private get; set; }

        [Inject]
        public SceneLoader SceneLoader { private get; set; }
        
        /// <summary>
        /// The new path finishes its work synchronously and returns an empty coroutine; the old
        /// path returns the scene load for the caller to run.
        /// </summary>
        public IEnumerator Execute()
        {
            if(FeatureSwitchesConfigService.IsUsingNewHardReload())
            {
                TryAddBreadcrumb("start new hard reload");
                NewHardReload();

                return Coroutines.Coroutines.Empty();
            }

            TryAddBreadcrumb("start hard reload");

            // Single mode unloads every open scene when the hard reload scene loads.
            return SceneLoader.Load<global::Alsanor.Adv5.HardReload.HardReloadController>(typeof(HardReloadRoot), LoadSceneMode.Single);
        }

        private void NewHardReload()
        {
            {
                // Objects kept across scene loads would outlive the scene change below, so they
                // are destroyed first, before any service.
                DontDestroyOnLoad[] objects = Object.FindObjectsOfType<DontDestroyOnLoad>();
                foreach (DontDestroyOnLoad obj in objects)
                {
                    obj.DestroyOwnerImmediate();
                }
            }
            
            HelpshiftService.SafeDispose();
            FirebaseService.SafeDispose();
            PubSubService.SafeDispose();
            LifeCycleService.SafeDispose();
            GameStateService.SafeDispose();
            CrashReportService.EndSession();
            PushNotificationService.SafeDispose();
            VideoAdsService.SafeDispose();
            PersistenceStoreProxy.SafeDispose();
            InAppPurchasingService.SafeDispose();
            Scheduler.SafeDispose();
            AssetBundleService.SafeDispose();
            // Runs after AssetBundleService is disposed, so it catches bundles still held in the
            // shared cache.
            DoubleCheckAssetBundleCacheCleared();
            GlobalErrorHandler.Instance.SafeDispose();
            AudioService.SafeDispose();
            EnergyStateService.SafeDispose();
            SeasonalStateService.SafeDispose();
            VisitFriendsStateService.SafeDispose();
            LoadingController.SafeDispose();
            TrackingService.SafeDispose();
            CoroutineRunner.Shutdown();

            // Loads the Start scene by name in Unity's default single mode, which replaces every
            // open scene.
            UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
        }

        private void DoubleCheckAssetBundleCacheCleared()
        {
            // The cache is cleared only when it still holds bundles; an empty cache is left alone.
            if (Alsanor.Services.AssetBundleManager.AssetBundleCache.HasBundles())
            {
                Alsanor.Services.AssetBundleManager.AssetBundleCache.Clear();
            }
        }

        private void TryAddBreadcrumb(string message)
        {
            // Breadcrumbs are dropped, not queued, while error analytics is uninitialised.
            if (ErrorAnalyticsService.IsInitialized())
            {
                ErrorAnalyticsService.AddBreadcrumb(message);
            }
        }
    }
}
