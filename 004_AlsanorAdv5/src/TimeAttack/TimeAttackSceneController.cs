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
    /// <summary>
    /// Owns the playable scene: downloads its assets, sizes the camera to the background and routes
    /// touches to gameplay and gestures.
    /// </summary>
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
            // Init only downloads; camera sizing and touch setup are triggered separately once the
            // scene content exists.
            return DownloadAssets();
        }

        public override void Dispose()
        {
            RemoveTouchInteraction();
        }

        /// <summary>
        /// The blur controller is created once; on later calls an initialized blur is removed
        /// immediately instead of rebuilding its components.
        /// </summary>
        public void SetCameraSizeAndInitBlur()
        {
            CalculateCameraSize();
            if (blurCameraSnapshotController == null)
            {
                blurCameraSnapshotController = new BlurCameraSnapshotController();
                blurCameraSnapshotController.Init(SceneRoot.BlurEffect);
            }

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
            // Listeners are removed first so repeated calls never register the same handler twice.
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

        /// <summary>
        /// Music, chapter locales and the scene bundle download in parallel; the monitor is keyed
        /// by the same names so the loading screen reports their combined progress.
        /// </summary>
        private IEnumerator DownloadAssets()
        {
            SceneConfig config = Session.SceneConfig;
            var sceneDownloader = InjectionService.Inject(new SceneDownloader(config.SceneId));
            // Keys are the bundle or asset names; two tasks resolving to the same name would
            // collide in this dictionary.
            var downloadTasks = new Dictionary<string, Func<AccumulatedDownloadMonitor, string, IEnumerator>>
            {
                { config.Music, DownloadMusic },
                { config.ChapterLocalesAssetBundleName(), DownloadLocales },
                { config.SceneAssetBundleName(), sceneDownloader.DownloadScene }
            };

            var monitor = AssetBundleService.CreateDownloadMonitor(downloadTasks.Keys);
            LoadingController.RegisterLoadingProgressReporter(LoadingID.TimeAttack, monitor);
            // The bundle's scene is built from its layout asset "<scene id>.json" (as the
            // hidden-object scene builds it): the items of every star level under the scene root.
            return Coroutines.Coroutines.StartAllAndAwait(downloadTasks, pair => pair.Value(monitor, pair.Key))
                .ContinueWith(() => AssetBundleService.LoadAssetAsync<TextAsset>(config.SceneAssetBundleName(), config.SceneId + ".json"))
                .ContinueWith((TextAsset asset) => BuildScene(Newtonsoft.Json.JsonConvert.DeserializeObject<SceneLayout>(asset.text)));
        }

        /// <summary>
        /// The scene root with a background the size of the screen and the layout's items laid
        /// out in rows over it, each with its picture and a collider that takes taps.
        /// </summary>
        private void BuildScene(SceneLayout layout)
        {
            const float itemSize = 120f;
            var scene = new GameObject(AssetBundleConstants.SceneRootName);
            var background = new GameObject("background");
            background.transform.SetParent(scene.transform, false);
            background.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 1f);
            var texture = new Texture2D(Screen.width, Screen.height);
            background.AddComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0, 0, Screen.width, Screen.height), new Vector2(0.5f, 0.5f), 1f);
            for (var i = 0; i < layout.Items.Count; i++)
            {
                var difficulty = layout.Items[i].Difficulty;
                SceneItemRows.Create(scene.transform, layout.Items[i].Name, SceneItemRows.Place(i, Screen.width, itemSize), itemSize,
                    root => { var item = root.AddComponent<HiddenObjectSceneItem>(); item.Difficulty = difficulty; return item; });
            }
        }

        private void CalculateCameraSize()
        {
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
            // The locale file is chosen by the current bundle locale, and its contents replace the
            // scene's texts when loaded.
            var languageFile = Session.SceneConfig.LocalesHiddenObjectSceneItemsAssetName(LocalisationService.CurrentBundleLocale);
            return AssetBundleService.LoadLocalisation(bundleName, languageFile, downloadMonitor)
                .ContinueWith((JSONNode json) =>
                {
                    LocalisationService.ReplaceSceneLocales(json);
                })
                // Without the chapter's item names the round is played with their keys.
                .Catch(e => NLog.Log.Logger<TimeAttackSceneController>().Warn("no item names for {0}: {1}", Session.SceneConfig.SceneId, e.Message));
        }

        /// <summary>
        /// Every transform under the touch point is passed on, so the command decides which item,
        /// if any, was hit.
        /// </summary>
        private void OnPointerClick(PointerEventData eventData)
        {
            IEnumerable<Transform> intersectingTransforms = SceneRoot.Camera.TransformsAtTouch(eventData.position);
            PointerClickCommand pointerClickCommand = InjectionService.Inject(new PointerClickCommand(intersectingTransforms, eventData.position));
            pointerClickCommand.Execute();
        }

        private SpriteRenderer GetBackgroundSpriteRenderer()
        {
            // Assumes the first child of SceneParent holds a child named "background" with a
            // SpriteRenderer; its bounds define camera size and position.
            var backgroundTransform = SceneRoot.SceneParent.GetChild(0).Find("background");
            var backSpriteRenderer = backgroundTransform.GetComponent<SpriteRenderer>();
            return backSpriteRenderer;
        }

        /// <summary>
        /// The layout asset of a scene bundle.
        /// </summary>
        private class SceneLayout
        {
            [Newtonsoft.Json.JsonProperty("items")]
            public List<LayoutItem> Items = new List<LayoutItem>();
        }

        private class LayoutItem
        {
            [Newtonsoft.Json.JsonProperty("name")]
            public string Name;

            [Newtonsoft.Json.JsonProperty("difficulty")]
            public int Difficulty;
        }
    }
}
