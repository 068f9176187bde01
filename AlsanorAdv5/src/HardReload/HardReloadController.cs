/*
 * Runs the full teardown in the Init of the hard reload scene's controller. It destroys every
 * DontDestroyOnLoad object, disposes the services in a fixed order, ends the crash report session,
 * clears with a warning any asset bundles left in the cache, shuts down the coroutine runner and
 * requests the Start scene, then returns the base scene init.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Services.ErrorAnalytics;
using Alsanor.Coroutines;
using Alsanor.Core.Utilities;

#pragma warning disable 0649

namespace Alsanor.Adv5.HardReload
{
    /// <summary>
    /// Loaded by HardReloadCommand when the new hard reload switch is off.
    /// </summary>
    public class HardReloadController : SceneController<HardReloadController, HardReloadRoot>
    {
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

        public override IEnumerator Init()
        {

            {
                // Persistent objects go first, ahead of the service disposals below.
                UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType<DontDestroyOnLoad>();
                foreach (DontDestroyOnLoad obj in objects)
                {
                    obj.DestroyOwnerImmediate();
                }
            }
            
            // The disposal sequence is the same as in HardReloadCommand's in-place reload, so both
            // paths tear down the same services in the same order.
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
            // Runs after AssetBundleService is disposed; bundles still cached at that point are
            // logged as a warning and cleared.
            DoubleCheckAssetBundleCacheCleared();
            GlobalErrorHandler.Instance.SafeDispose();
            AudioService.SafeDispose();
            EnergyStateService.SafeDispose();
            SeasonalStateService.SafeDispose();
            VisitFriendsStateService.SafeDispose();
            LoadingController.SafeDispose();
            TrackingService.SafeDispose();
            CoroutineRunner.Shutdown();

            // Unity completes a LoadScene request in a later frame, so this method still goes on
            // to return base.Init.
            UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
            return base.Init();
        }

        /// <summary>
        /// Does the same check as HardReloadCommand, and also logs a warning when leftover bundles
        /// are found.
        /// </summary>
        private void DoubleCheckAssetBundleCacheCleared()
        {
            if (Alsanor.Services.AssetBundleManager.AssetBundleCache.HasBundles())
            {
                Log.Warning("AssetBundles not cleared");
                Alsanor.Services.AssetBundleManager.AssetBundleCache.Clear();
            }
        }
    }
}
