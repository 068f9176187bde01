/*
 * Builds a horizontally scrolled browser of volumes and drives its show and hide. Init runs a
 * coroutine chain in a fixed order: block input, run base init, track the open event, activate the
 * root, build one VolumeController per VolumeView, wire the close button, then unblock input.
 * Controllers are kept in the volumes list in view order, so volume n is always at index n - 1.
 * Hide centres the active volume and then hides every controller together, and EndHide deactivates
 * the root and disposes them. Choosing a volume runs an OpenVolumeCommand for that volume's scene
 * config.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Alsanor.Adv5.SceneBrowser
{
    public class VolumeBrowserController : SceneController<VolumeBrowserController, VolumeBrowserRoot>
    {
        /// <summary>
        /// Seconds of centring per DistanceBetweenBooks units of scroll distance.
        /// </summary>
        private const float CenterTime = 0.3f;
        private const float DistanceBetweenBooks = 1000f;

        /// <summary>
        /// Filled by Display in view order and emptied by Dispose, so the one-based volume
        /// accessors only work between Init and EndHide.
        /// </summary>
        private readonly List<VolumeController> volumes = new List<VolumeController>();
        
        [Inject]
        public VolumeStateService VolumeStateService { private get; set; }
        
        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        [Inject]
        public SceneConfigService SceneConfigService { private get; set; }

        /// <summary>
        /// activeVolume is one-based. Input stays blocked until the last step, and listeners are
        /// added only after Display, so the close button cannot act on half-built views.
        /// </summary>
        public IEnumerator Init(int activeVolume)
        {
            return Alsanor.Coroutines.Coroutines.Empty()
                .ContinueWith(
                    () => {
                        SetInteractable(false);
                    })
                .ContinueWith(
                    () => base.Init())
                .ContinueWith(
                    () => {
                        TrackVolumeBrowserOpened();
                    })
                .ContinueWith(
                    () => {
                        SceneRoot.gameObject.SetActive(true);
                    })
                .ContinueWith(
                    () => Display(activeVolume))
                .ContinueWith(
                    () => {
                        AddListeners(); 
                    })
                .ContinueWith(
                    () => {
                        SetInteractable(true);
                    });
        }

        private void SetInteractable(bool isInteractable)
        {
            SceneRoot.RootCanvasGroup.interactable = isInteractable;
        }

        /// <summary>
        /// The loop runs as soon as this method is called, and only the one-second wait is
        /// deferred. Volume numbers are index + 1; with activeVolume 3, the view at index 2 is
        /// shown selected and centred, and a value outside 1..count selects none.
        /// </summary>
        private IEnumerator Display(int activeVolume)
        {
            for (int index = 0; index < SceneRoot.Volumes.Count; index++)
            {
                var volumeShownIndex = index + 1;
                var sceneConfig = GetSceneConfigForVolume(volumeShownIndex);
                var volumeView = SceneRoot.Volumes[index];
                // OpenVolume is handed in as the callback for when this volume is chosen.
                var volumeController = InjectionService.Inject(new VolumeController(volumeView, volumeShownIndex, sceneConfig, OpenVolume));
                volumeController.Init();

                //the selected volume is displayed as selected
                if ((activeVolume - 1) == index)
                {
                    volumeController.DisplaySelected();
                    SceneRoot.ScrollRect.CenterObject(volumeView.transform);
                }
                else
                {
                    volumeController.Display();
                }

                volumes.Add(volumeController);
            }
            return Alsanor.Coroutines.Coroutines.Yield(AwaitConstants.WaitOneSecond);
        }

        public IEnumerator Hide()
        {
            // Centring finishes first, then all controllers' Hide coroutines start together and
            // this waits for every one of them.
            return CenterOnSelectedVolume().ContinueWith(() => { return volumes.StartAllAndAwait(controller => controller.Hide()); });
        }

        public override void Dispose()
        {
            // Controllers are disposed before the base dispose.
            volumes.ForEach(volumeController => volumeController.SafeDispose());
            volumes.Clear();
            
            base.Dispose();
        }

        /// <summary>
        /// One-based: volume 1 maps to index 0, and 0 or a value above the count throws.
        /// </summary>
        public VolumeView GetVolumeView(int volume)
        {
            return volumes[volume -1].View;
        }

        /// <summary>
        /// After this the volumes list is empty, so the volume accessors need a new Init.
        /// </summary>
        public void EndHide()
        {
            SceneRoot.gameObject.SetActive(false);
            Dispose();
        }

        private void OpenVolume(VolumeController controller, SceneConfig sceneConfig)
        {
            InjectionService.Inject(new OpenVolumeCommand(sceneConfig))
                .Execute().StartAndCatch();
        } 
        
        /// <summary>
        /// Reads the active volume from SceneStateService instead of the Init argument. The
        /// duration scales with distance: 2000 units away gives 2000 / 1000 * 0.3 = 0.6 s, and an
        /// already centred volume gives 0.
        /// </summary>
        private IEnumerator CenterOnSelectedVolume()
        {
            var activeVolume = SceneStateService.GetActiveVolume();
            var volumeTransform = volumes[activeVolume - 1].GetViewTransform();
            var distanceToCenter = Mathf.Abs(SceneRoot.ScrollRect.GetDistanceToCenter(volumeTransform));
            
            var transitionDuration = distanceToCenter / DistanceBetweenBooks * CenterTime;
            return SceneRoot.ScrollRect.CenterObject(target: volumeTransform, duration: transitionDuration);
        }

        /// <summary>
        /// Same one-based mapping as GetVolumeView, but the caller sets the duration.
        /// </summary>
        public IEnumerator ScrollToVolume(int volume, float duration)
        {
            return SceneRoot.ScrollRect.CenterObject(
                target: volumes[volume - 1].GetViewTransform(), 
                duration: duration);
        }

        public IEnumerator PlayVolumeUnlock(int volume)
        {
            return volumes[volume - 1].PlayVolumeUnlock();
        }

        private void AddListeners()
        {
            SceneRoot.CloseButton.onClick.AddListener(OnClose);
        }

        /// <summary>
        /// Unlike EndHide, only deactivates the root, so controllers and listeners remain.
        /// </summary>
        private void OnClose()
        {
            SceneRoot.gameObject.SetActive(false);
        }

        /// <summary>
        /// Order of preference: the scene id VolumeStateService last recorded, then the latest
        /// scene state in SceneStateService, then the volume's first scene.
        /// </summary>
        private SceneConfig GetSceneConfigForVolume(int volume)
        {
            var result = GetLastPlayedSceneConfig(volume);
            return result.HasValue ? result.Value : SceneConfigService.GetFirstSceneInVolume(volume);
        }

        private OptionalResult<SceneConfig> GetLastPlayedSceneConfig(int volume)
        {
            var lastPlayedSceneId = VolumeStateService.GetLastPlayedSceneIdForVolume(volume);
            if (lastPlayedSceneId.HasValue)
            {
                return new OptionalResult<SceneConfig>(SceneConfigService.GetConfig(lastPlayedSceneId.Value));
            }
            else
            {
                var latestSceneState = SceneStateService.GetLatestSceneInVolume(volume);
                return latestSceneState != null ? new OptionalResult<SceneConfig>(latestSceneState.Config): OptionalResult<SceneConfig>.None;
            }
        }

        private void TrackVolumeBrowserOpened()
        {
            // st2 carries the one-based active volume.
            TrackingService.Track("journal",
                new Dictionary<string, object>
                {
                    { "user_action", "open" },
                    { "st1", "vol_browser" },
                    { "st2", SceneStateService.GetActiveVolume() }
                }
            );
        }
    }
}
