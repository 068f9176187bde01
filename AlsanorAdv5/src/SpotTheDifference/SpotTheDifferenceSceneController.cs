/*
 * Controls the mode's play area. Init downloads the scene's music and asset bundle, first
 * registering one shared download monitor with the loading controller so that other loading waits
 * on it. SetupTouchInteraction routes taps to hit-testing and routes scroll, pinch and drag to the
 * gesture controller. Each tap is resolved through the left or right camera, depending on the half
 * of the screen touched, and then passed to a new PointerClickCommand. Dispose unhooks the input,
 * disposes every command created for taps and resets the drag threshold.
 */
using strange.extensions.injector.api;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Features.Shared;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class SpotTheDifferenceSceneController : SceneController<SpotTheDifferenceSceneController,
        SpotTheDifferenceSceneRoot>
    {
        private BlurCameraSnapshotController blurCameraSnapshotController;
        private readonly List<IDisposable> pointerClickCommandList = new List<IDisposable>();

        [Inject]
        public SpotTheDifferenceSession Session { get; set; }

        [Inject]
        public LoadingController LoadingController { get; set; }

        [Inject]
        public AssetBundleService AssetBundleService { get; set; }

        [Inject]
        public SpotTheDifferenceSceneGestureController SceneGestureController { get; set; }

        /// <summary>
        /// Empty override: nothing is set up for the camera here, and hit-testing uses SceneRoot's
        /// LeftCamera and RightCamera directly.
        /// </summary>
        public override void SetupCamera()
        {
        }

        public override IEnumerator Init()
        {
            var sceneConfig = Session.SceneConfig;
            var sceneDownloader = InjectionService.Inject<SceneDownloader>(new SceneDownloader(sceneConfig.SceneId));
            // Keys are the asset names the monitor tracks; each value downloads its asset and
            // receives the shared monitor and its own key.
            var downloadFunctions = new Dictionary<string, Func<AccumulatedDownloadMonitor, string, IEnumerator>>
            {
                {sceneConfig.Music, DownloadMusic},
                {SceneConfigExtensions.SceneAssetBundleName(sceneConfig), sceneDownloader.DownloadScene},
            };

            // Register with LoadingController, so when another view is loading it will wait until we are done downloading
            var monitor = AssetBundleService.CreateDownloadMonitor(downloadFunctions.Keys);
            LoadingController.RegisterLoadingProgressReporter(LoadingID.SpotTheDifference, monitor);

            // Runs each entry's function with the shared monitor and its key; the monitor was
            // built from the same keys, so progress is tracked per asset.
            return Coroutines.Coroutines.StartAllAndAwait(downloadFunctions,
                                                          pair => pair.Value(monitor, pair.Key));
        }

        public void SetupTouchInteraction()
        {
            // Removing the listeners first stops repeated calls from adding the same listener
            // twice, since UnityEvent accepts duplicates and each tap or gesture would then be
            // handled twice.
            RemoveTouchInteraction();

            SceneRoot.TouchInteractionReceiver.OnPointerClickAction.AddListener(OnPointerClick);
            SceneRoot.TouchInteractionReceiver.OnScrollAction.AddListener(SceneGestureController.OnScroll);
            SceneRoot.TouchInteractionReceiver.OnPinchAction.AddListener(SceneGestureController.OnPinch);
            SceneRoot.TouchInteractionReceiver.OnDragAction.AddListener(SceneGestureController.OnDrag);
        }

        public Material GetFindItemMaterial()
        {
            return SceneRoot.FindItemMaterial;
        }

        public override void Dispose()
        {
            RemoveTouchInteraction();

            // Each tap creates a command that is kept in this list, so all of them are disposed
            // here with the scene.
            foreach (var pointerClickCommand in pointerClickCommandList)
            {
                pointerClickCommand.SafeDispose();
            }

            // Guarded so that disposal still completes when no EventSystemService is set.
            if (EventSystemService != null)
            {
                EventSystemService.ResetDragThreshold();
            }

            base.Dispose();
        }

        private void RemoveTouchInteraction()
        {
            SceneRoot.TouchInteractionReceiver.OnPointerClickAction.RemoveListener(OnPointerClick);
            SceneRoot.TouchInteractionReceiver.OnScrollAction.RemoveListener(SceneGestureController.OnScroll);
            SceneRoot.TouchInteractionReceiver.OnPinchAction.RemoveListener(SceneGestureController.OnPinch);
            SceneRoot.TouchInteractionReceiver.OnDragAction.RemoveListener(SceneGestureController.OnDrag);
        }

        private void OnPointerClick(PointerEventData eventData)
        {
            IEnumerable<Transform> hitTransforms = null;

            // A touch left of the screen centre is hit-tested through LeftCamera; anything else,
            // including the exact midpoint, goes through RightCamera. For example, on a 1920-wide
            // screen x = 959 goes left and x = 960 goes right.
            var middleX = Screen.width / 2f;
            if (eventData.position.x < middleX)
            {
                hitTransforms = SceneRoot.LeftCamera.TransformsAtTouch(eventData.position);
            }
            else
            {
                hitTransforms = SceneRoot.RightCamera.TransformsAtTouch(eventData.position);
            }

            var command = InjectionService.Inject<PointerClickCommand>(new PointerClickCommand(hitTransforms, eventData.position));
            pointerClickCommandList.Add(command);
            command.Execute();
        }

        private IEnumerator DownloadMusic(AccumulatedDownloadMonitor downloadMonitor, string musicName)
        {
            // Wraps the command so that music download and playback form one awaited step within
            // Init's set of downloads.
            return InjectionService.Inject<DownloadAndPlayMusicCommand>(
                                            new DownloadAndPlayMusicCommand(musicName, downloadMonitor, true))
                                   .Execute().Await();
        }
    }
}
