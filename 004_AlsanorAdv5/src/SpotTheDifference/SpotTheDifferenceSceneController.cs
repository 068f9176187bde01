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
using Alsanor.Adv5.HiddenObject;
using Newtonsoft.Json;

namespace Alsanor.Adv5.SpotTheDifference
{
    /// <summary>
    /// Sub-scene that shows the two camera views, downloads its content and turns taps on either
    /// half into pointer commands.
    /// </summary>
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
        public EventSystemService EventSystemService { get; set; }

        [Inject]
        public AssetBundleService AssetBundleService { get; set; }

        [Inject]
        public SpotTheDifferenceSceneGestureController SceneGestureController { get; set; }

        /// <summary>
        /// Left empty on purpose; the left and right cameras come from the scene root.
        /// </summary>
        public override void SetupCamera()
        {
        }

        /// <summary>
        /// Music and the scene bundle download in parallel, and both report progress through one
        /// shared monitor.
        /// </summary>
        public override IEnumerator Init()
        {
            var sceneConfig = Session.SceneConfig;
            var sceneDownloader = InjectionService.Inject<SceneDownloader>(new SceneDownloader(sceneConfig.SceneId));
            // Keys are the download names, so the music and the bundle name must differ or the
            // initializer throws on a duplicate key.
            var downloadFunctions = new Dictionary<string, Func<AccumulatedDownloadMonitor, string, IEnumerator>>
            {
                {sceneConfig.Music, DownloadMusic},
                {SceneConfigExtensions.SceneAssetBundleName(sceneConfig), sceneDownloader.DownloadScene},
            };

            // Register with LoadingController, so when another view is loading it will wait until we are done downloading
            var monitor = AssetBundleService.CreateDownloadMonitor(downloadFunctions.Keys);
            LoadingController.RegisterLoadingProgressReporter(LoadingID.SpotTheDifference, monitor);

            // The bundle's scene is built from its layout asset "<scene id>.json" (as the
            // hidden-object scene builds it): the items of every star level under the scene root.
            var bundleName = SceneConfigExtensions.SceneAssetBundleName(sceneConfig);
            return Coroutines.Coroutines.StartAllAndAwait(downloadFunctions,
                                                          pair => pair.Value(monitor, pair.Key))
                .ContinueWith(() => AssetBundleService.LoadAssetAsync<TextAsset>(bundleName, sceneConfig.SceneId + ".json"))
                .ContinueWith((TextAsset asset) => BuildScene(JsonConvert.DeserializeObject<SceneLayout>(asset.text)));
        }

        /// <summary>
        /// The scene root with its background and the layout's items laid out in rows, each with its picture, its
        /// shadow and a collider that takes taps.
        /// </summary>
        private void BuildScene(SceneLayout layout)
        {
            const float itemSize = 120f;
            // Both cameras show the picture one to one, each in its half of the screen.
            PointCamera(SceneRoot.LeftCamera, Screen.width / 2f);
            PointCamera(SceneRoot.RightCamera, 0f);
            var scene = new GameObject(AssetBundleConstants.SceneRootName);
            var background = new GameObject("background");
            background.transform.SetParent(scene.transform, false);
            background.AddComponent<SpriteRenderer>();
            for (var i = 0; i < layout.Items.Count; i++)
            {
                var difficulty = layout.Items[i].Difficulty;
                var sceneItem = SceneItemRows.Create(scene.transform, layout.Items[i].Name, SceneItemRows.Place(i, Screen.width / 2, itemSize), itemSize,
                    root => { var item = root.AddComponent<HiddenObjectSceneItem>(); item.Difficulty = difficulty; return item; });
                sceneItem.Cast = new GameObject("cast");
                sceneItem.Cast.transform.SetParent(sceneItem.Root.transform, false);
            }
        }

        /// <summary>
        /// Removing listeners first makes repeated calls safe, so each handler stays registered
        /// only once.
        /// </summary>
        public void SetupTouchInteraction()
        {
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

        /// <summary>
        /// Listeners come off before the commands are disposed, so no new click command can be
        /// added while the list is being walked.
        /// </summary>
        public override void Dispose()
        {
            RemoveTouchInteraction();

            foreach (var pointerClickCommand in pointerClickCommandList)
            {
                pointerClickCommand.SafeDispose();
            }

            // Restores the drag threshold that the gesture controller changes while zooming.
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

        /// <summary>
        /// The left half of the screen is tested against the left camera and the right half against
        /// the right one; a tap exactly at the midpoint goes to the right.
        /// </summary>
        private void OnPointerClick(PointerEventData eventData)
        {
            IEnumerable<Transform> hitTransforms = null;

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
            // Commands are kept so Dispose can release any that are still running.
            pointerClickCommandList.Add(command);
            command.Execute();
        }

        private static void PointCamera(Camera camera, float x)
        {
            camera.orthographic = true;
            camera.orthographicSize = Screen.height / 2f;
            camera.transform.position = new Vector3(x, Screen.height / 2f, -10f);
        }

        private IEnumerator DownloadMusic(AccumulatedDownloadMonitor downloadMonitor, string musicName)
        {
            return InjectionService.Inject<DownloadAndPlayMusicCommand>(
                                            new DownloadAndPlayMusicCommand(musicName, downloadMonitor, true))
                                   .Execute().Await();
        }

        /// <summary>
        /// The layout asset of a scene bundle.
        /// </summary>
        private class SceneLayout
        {
            [JsonProperty("items")]
            public List<LayoutItem> Items = new List<LayoutItem>();
        }

        private class LayoutItem
        {
            [JsonProperty("name")]
            public string Name;

            [JsonProperty("difficulty")]
            public int Difficulty;
        }
    }
}
