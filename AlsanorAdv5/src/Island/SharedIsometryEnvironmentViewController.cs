/*
 * Prepares the parts of an isometry island scene that all islands share. Init first downloads the
 * island's background prefab from an asset bundle, reporting progress to the loading screen, and
 * places it in the background container. It then copies the interaction bounds and camera settings
 * from reference objects in the view, sets up water and regions, and hooks OnUpdate into the
 * view's per-frame Update. Dispose releases the download, unhooks the update and disposes the
 * regions controller.
 */
using System;
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public class SharedIsometryEnvironmentViewController : IDisposable
    {
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IslandIsometryController IslandIsometryController { private get; set; }
        [Inject] public IsometryRegionsController IsometryRegionsController { private get; set; }
        [Inject] public AssetBundleService AssetBundleService { private get; set; }
        [Inject] public LoadingController LoadingController { private get; set; }
        [Inject] public IslandViewConfigService IslandViewConfigService { private get; set; }
        
        private readonly SharedIsometryEnvironmentView view;
        private IsometryWaterController isometryWaterController;
        /// <summary>
        /// Kept so Dispose can release a download that is still pending when the scene is torn
        /// down.
        /// </summary>
        private Future<object> downloadFuture;
        
        
        public SharedIsometryEnvironmentViewController(SharedIsometryEnvironmentView view)
        {
            this.view = view;
        }

        public IEnumerator Init(IslandId island)
        {
            return LoadIslandBackground(island).ContinueWith(() =>
            {
                InitInteractionBounds();
                InitCamera();
                InitWater();
                InitRegions();

                // Hooked last, so the per-frame water and cloud updates never run before their
                // controllers are initialised.
                view.UpdateAction = OnUpdate;                
            });
        }

        public void Dispose()
        {
            downloadFuture.SafeDispose();
            // Resetting to a no-op stops the view's Update from calling into this controller after
            // disposal.
            view.UpdateAction = () => { };
            IsometryRegionsController.SafeDispose();
        }
        
        private void InitWater()
        {
            isometryWaterController = InjectionService.Inject(new IsometryWaterController());
            isometryWaterController.Init(view.IsometryWaterView);
        }

        private void InitRegions()
        {
            IsometryRegionsController.Init(view.IsometryRegionsView, IslandIsometryController.SceneRoot.IsoCamera);
        }

        private void InitInteractionBounds()
        {
            // The reference collider's shape is copied onto the shared boundary before
            // DestroyOwner is called on it, so these lines must stay in this order.
            IslandIsometryController.SceneRoot.InteractionBoundary.size = view.InteractionBoundsReference.size;
            IslandIsometryController.SceneRoot.InteractionBoundary.offset = view.InteractionBoundsReference.offset;
            IslandIsometryController.SceneRoot.InteractionBoundary.edgeRadius = view.InteractionBoundsReference.edgeRadius;
            view.InteractionBoundsReference.DestroyOwner();
        }

        private void InitCamera()
        {
            IslandIsometryController.SceneRoot.IsoCamera.transform.position = view.CameraReference.transform.position;
            IslandIsometryController.SceneRoot.IsoCamera.orthographicSize = view.CameraReference.orthographicSize;
            view.CameraReference.DestroyOwner();
        }

        private IEnumerator LoadIslandBackground(IslandId island)
        {
            var mapParameters = IslandViewConfigService.GetMapParameters(island);
            var bundleName = island.ToAssetBundleName(mapParameters.Version);
            var monitor = AssetBundleService.CreateDownloadMonitor(bundleName);
            // Registering the monitor under IslandBackground lets the loading controller report
            // this download's progress.
            LoadingController.RegisterLoadingProgressReporter(LoadingID.IslandBackground, monitor);
            downloadFuture = AssetBundleService.LoadAssetAsync<GameObject>(bundleName, island.ToAssetName(), monitor).ContinueWith(prefab =>
            {
                // Old children are removed first, so the container holds only this island's
                // background.
                IslandIsometryController.SceneRoot.BackgroundContainer.RemoveChildren();
                UnityEngine.Object.Instantiate(prefab, IslandIsometryController.SceneRoot.BackgroundContainer);
            }).StartAndCatch();
            // Init's continuation waits on this enumerator, so the scene setup runs only once the
            // load chain has completed.
            return downloadFuture.Await();
        }

        private void OnUpdate()
        {   
            // These checks guard against an update arriving before InitWater or InitRegions has
            // run.
            if (isometryWaterController != null)
            {
                isometryWaterController.UpdateWater();
            }

            if (IsometryRegionsController != null)
            {
                IsometryRegionsController.UpdateClouds();
            }
        }
    }
}
