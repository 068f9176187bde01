/*
 * Presents the volume browser as scene browser content. Display reads the active volume, loads the
 * VolumeBrowserRoot scene additively, keeps the returned controller and runs its Init. Hide plays
 * the controller's hide and AfterNewContentDisplayed ends it, so the calls go Display, Hide, then
 * AfterNewContentDisplayed. Direction arguments are ignored, and boost, volume and chapter
 * navigation all report hidden.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Services;
using Alsanor.Utils;

namespace Alsanor.Adv5.SceneBrowser
{
    public class VolumeBrowserEmptyController : ISceneBrowserContent
    {
        private VolumeBrowserController volumeBrowserController;

        [Inject]
        public SceneLoader SceneLoader{ private get; set; }

        [Inject]
        public SceneStateService SceneStateService { private get; set; }
        
        public IEnumerator Display(SceneBrowserTransition direction)
        {
            // Read before loading starts, so a change during the load does not alter the
            // selection.
            var activeVolume = SceneStateService.GetActiveVolume();
            return SceneLoader.Load<VolumeBrowserController>(typeof(VolumeBrowserRoot), LoadSceneMode.Additive, true)
                .ContinueWith(controller => volumeBrowserController = controller)
                .ContinueWith(() => volumeBrowserController.Init(activeVolume));
        }

        public IEnumerator Hide(SceneBrowserTransition direction)
        {
            // Needs Display to have finished, since only that assigns the controller.
            return volumeBrowserController.Hide();
        }

        public void AfterNewContentDisplayed()
        {
            volumeBrowserController.EndHide();
        }

        public bool HasBoostButtonsVisible { get { return false; } }
        public bool HasVolumeButtonsVisible { get { return false; } }
        public bool HasChapterNavigationVisible { get { return false; } }

        public void SetBackgroundPosition(SceneBrowserBackgroundController sceneBrowserBackgroundController)
        {
            // Fixed position whatever the transition.
            sceneBrowserBackgroundController.SetPosition(0f, 1f);
        }
    }
}
