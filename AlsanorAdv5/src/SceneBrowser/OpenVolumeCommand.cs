/*
 * Handles a tap on a volume in the scene browser and returns a coroutine for the caller to run. A
 * volume other than the active one is tracked, made the last active scene and displayed at the
 * scene's chapter. If that scene opens a fresh volume, the new-volume sequence runs first and the
 * display is told so through its flag. Tapping the volume that is already active just hides the
 * volume browser.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.SceneBrowser
{
    public class OpenVolumeCommand : ICommandAsync
    {
        private readonly SceneConfig sceneConfig;

        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public SceneBrowserController SceneBrowserController { private get; set; }

        [Inject]
        public Alsanor.Adv5.Services.ITrackingService TrackingService { private get; set; }

        public OpenVolumeCommand(SceneConfig sceneConfig)
        {
            this.sceneConfig = sceneConfig;
        }

        public IEnumerator Execute()
        {
            var activeVolume = SceneStateService.GetActiveVolume();

            if (activeVolume != sceneConfig.GetVolume())
            {
                TrackVolumeOpened();

                SceneStateService.SetLastActiveScene(sceneConfig);

                // The new-volume sequence must finish before the display starts, so its reward and
                // intro movie play first.
                if (IsUnlockingFirstSceneInNewVolume(sceneConfig))
                {
                    return Coroutines.Coroutines.ContinueWith(InjectionService.Inject(new StartNewVolumeCommand(sceneConfig.GetVolume())).Execute(),
                        () => SceneBrowserController.DisplayVolumeAndChapter(sceneConfig.ChapterNumber, true));
                }

                return SceneBrowserController.DisplayVolumeAndChapter(sceneConfig.ChapterNumber, false);
            }

            return SceneBrowserController.HideVolumeBrowserAsync();
        }

        private bool IsUnlockingFirstSceneInNewVolume(SceneConfig unlockedScene)
        {
            // True only when the scene is not yet unlocked and its chapter, counted within its
            // volume, is the first one.
            return !SceneStateService.HasUnlocked(unlockedScene.SceneId) && unlockedScene.ChapterNumber.TotalChapterNumberToVolumeRelative() == 1;
        }

        private void TrackVolumeOpened()
        {
            TrackingService.Track("journal",
                new Dictionary<string, object> { { "user_action", "open" }, { "st1", "vol" }, { "st2", sceneConfig.GetVolume() } });
        }
    }
}
