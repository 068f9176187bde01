/*
 * Runs the playable time attack scene. Init returns a coroutine that downloads music, the chapter
 * locales and the scene bundle in parallel. All three report into one progress monitor registered
 * with the loading controller. SetCameraSizeAndInitBlur fits the camera to the background sprite
 * and then creates or clears the blur. SetupTouchInteraction sends taps to a PointerClickCommand
 * and pan, pinch and drag to the gesture controller. Dispose removes those listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Features.Shared;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;

namespace Alsanor.Adv5.TimeAttack
{
    public class TimeAttackSceneController : SceneController<TimeAttackSceneController, TimeAttackSceneRoot>
    {
        private BlurCameraSnapshotController blurCameraSnapshotController;

        [Inject]
        public AssetBundleService AssetBundleService { get; private set; }

        [Inject]
        public LoadingController LoadingController { get; private set; }

        [Inject]
        public HiddenObjectSceneGestureController SceneGestureController { get; set; }

        [Inject]
        public TimeAttackSession Session { get; private set; }

        public override IEnumerator Init()
        {
            return DownloadAssets();
        }

        public override void Dispose()
        {
            RemoveTouchInteraction();
        }

        public void SetCameraSizeAndInitBlur()
        {
            CalculateCameraSize();
            // The blur controller is created once. Later calls reuse it.
            if (blurCameraSnapshotController == null)
            {
                blurCameraSnapshotController = new BlurCameraSnapshotController();
                blurCameraSnapshotController.Init(SceneRoot.BlurEffect);
            }

            // If the blur is already set up, it is cleared at once. Otherwise only its components
            // are created.
            if (blurCameraSnapshotController.isInitialized)
            {
                blurCameraSnapshotController.Unblur(true).StartAndCatch();
            }
            else
            {
                blurCameraSnapshotController.CreateComponents();
            }
        }

        public void SetupTouchInteraction()
        {
            // Removing the listeners first means a repeated call does not register duplicate
            // listeners.
            RemoveTouchInteraction();
            SceneRoot.TouchInteractionReceiver.OnPointerClickAction.AddListener(OnPointerClick);
            SceneRoot.TouchInteractionReceiver.OnScrollAction.AddListener(SceneGestureController.OnScroll);
            SceneRoot.TouchInteractionReceiver.OnPinchAction.AddListener(SceneGestureController.OnPinch);
            SceneRoot.TouchInteractionReceiver.OnDragAction.AddListener(SceneGestureController.OnDrag);
        }

        public Material GetFindItemMaterial() => SceneRoot.FindItemMaterial;

        private void RemoveTouchInteraction()
        {
            SceneRoot.TouchInteractionReceiver.OnPointerClickAction.RemoveListener(OnPointerClick);
            SceneRoot.TouchInteractionReceiver.OnScrollAction.RemoveListener(SceneGestureController.OnScroll);
            SceneRoot.TouchInteractionReceiver.OnPinchAction.RemoveListener(SceneGestureController.OnPinch);
            SceneRoot.TouchInteractionReceiver.OnDragAction.RemoveListener(SceneGestureController.OnDrag);
        }

        private IEnumerator DownloadAssets()
        {
            SceneConfig config = Session.SceneConfig;
            var sceneDownloader = InjectionService.Inject(new SceneDownloader(config.SceneId));
            // Each key is a bundle or asset name and is handed back to its own task. Keys must be
            // distinct, or the initializer throws ArgumentException.
            var downloadTasks = new Dictionary<string, Func<AccumulatedDownloadMonitor, string, IEnumerator>>
            {
                { config.Music, DownloadMusic },
                { config.ChapterLocalesAssetBundleName(), DownloadLocales },
                { config.SceneAssetBundleName(), sceneDownloader.DownloadScene }
            };

            // The monitor is built over all three keys, so the loading progress covers every
            // download together.
            var monitor = AssetBundleService.CreateDownloadMonitor(downloadTasks.Keys);
            LoadingController.RegisterLoadingProgressReporter(LoadingID.TimeAttack, monitor);
            return Coroutines.Coroutines.StartAllAndAwait(downloadTasks, pair => pair.Value(monitor, pair.Key));
        }

        private void CalculateCameraSize()
        {
            // The size comes from the background sprite's bounds, and the position comes from its
            // transform.
            SceneRoot.Camera.ApplySceneCameraSettings(GetSceneSize(), GetScenePos());
        }

        private Vector2 GetScenePos()
        {
            Transform backTransform = GetBackgroundSpriteRenderer().transform;
            return backTransform.position;
        }

        private Vector3 GetSceneSize()
        {
            SpriteRenderer backSpriteRenderer = GetBackgroundSpriteRenderer();
            Bounds backBounds = backSpriteRenderer.bounds;

            return backBounds.size;
        }

        private IEnumerator DownloadMusic(AccumulatedDownloadMonitor downloadMonitor, string musicName)
        {
            return InjectionService.Inject(new DownloadAndPlayMusicCommand(musicName, downloadMonitor, true)).Execute().Await();
        }

        private IEnumerator DownloadLocales(AccumulatedDownloadMonitor downloadMonitor, string bundleName)
        {
            // The locale file is chosen by the current bundle locale. Once loaded, its JSON
            // replaces the scene's localized texts.
            var languageFile = Session.SceneConfig.LocalesHiddenObjectSceneItemsAssetName(LocalisationService.CurrentBundleLocale);
            return AssetBundleService.LoadLocalisation(bundleName, languageFile, downloadMonitor)
                .ContinueWith((JSONNode json) =>
                {
                    LocalisationService.ReplaceSceneLocales(json);
                });
        }

        private void OnPointerClick(PointerEventData eventData)
        {
            // The transforms the camera reports at the touch point go, together with the screen
            // position, to a PointerClickCommand.
            IEnumerable<Transform> intersectingTransforms = SceneRoot.Camera.TransformsAtTouch(eventData.position);
            PointerClickCommand pointerClickCommand = InjectionService.Inject(new PointerClickCommand(intersectingTransforms, eventData.position));
            pointerClickCommand.Execute();
        }

        private SpriteRenderer GetBackgroundSpriteRenderer()
        {
            // The first child of SceneParent must have a child named "background" with a
            // SpriteRenderer. Otherwise Find returns null and GetComponent throws.
            var backgroundTransform = SceneRoot.SceneParent.GetChild(0).Find("background");
            var backSpriteRenderer = backgroundTransform.GetComponent<SpriteRenderer>();
            return backSpriteRenderer;
        }
    }
}
