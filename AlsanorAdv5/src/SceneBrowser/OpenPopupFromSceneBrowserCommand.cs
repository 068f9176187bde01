/*
 * Base async command that opens a popup from the scene browser. Subclasses pick the popup through
 * GetPopupType, OpenPopupOnIsland and OpenPopupFromEndRound. Execute checks whether an
 * IslandController is loaded and picks a path. On the island, it disables input, closes the
 * browser, runs the subclass step and re-enables input. Otherwise it shows the loading screen,
 * skips feature triggers, loads the island scene, then waits until the popup type's controller is
 * loaded before running the subclass step.
 */
using System;
using System.Collections;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.SceneBrowser
{
    public class OpenPopupFromSceneBrowserCommand : ICommandAsync
    {
        [Inject] public SceneBrowserController SceneBrowserController { protected get; set; }
        [Inject] public InjectionService InjectionService { protected get; set; }
        [Inject] public EventSystemService EventSystemService { protected get; set; }
        [Inject] public IBackButtonService BackButtonService { protected get; set; }
        [Inject] public SceneLoader SceneLoader { protected get; set; }
        [Inject] public LoadingController LoadingController { protected get; set; }
        [Inject] public FeatureTriggerController FeatureTriggerController { protected get; set; }

        public virtual IEnumerator Execute()
        {
            // The path is chosen when Execute is called, not when the returned enumerator starts
            // running.
            return IsOnTheIsland() ? OpenOnIsland() : OpenFromEndRound();
        }

        private IEnumerator OpenOnIsland()
        {
            // Input stays off while the browser closes and the popup opens, so taps and the back
            // button can't act on a screen in transition. It is switched back on only after
            // OpenPopupOnIsland finishes.
            return Coroutines.Coroutines.Empty()
                .ContinueWith(() => { SetInputActive(active: false); })
                .ContinueWith(() => { SceneBrowserController.Close(); })
                .ContinueWith(OpenPopupOnIsland)
                .ContinueWith(() => { SetInputActive(active: true); });
        }

        protected virtual IEnumerator OpenPopupOnIsland()
        {
            return Coroutines.Coroutines.Empty();
        }

        private IEnumerator OpenFromEndRound()
        {
            // The island load comes before the wait, so the wait's controller lookup polls only
            // after loading has been started.
            return LoadingController.Display(false, 0.2f)
                .ContinueWith(() => FeatureTriggerController.SkipTriggers())
                .ContinueWith(() => SceneLoader.Load<IslandController>(typeof(IslandRoot)))
                .ContinueWith(WaitForPopupBeingLoaded)
                .ContinueWith(OpenPopupFromEndRound);
        }

        protected virtual IEnumerator OpenPopupFromEndRound()
        {
            return Coroutines.Coroutines.Empty();
        }

        /// <summary>
        /// The base returns null, so WaitForPopupBeingLoaded depends on a subclass naming a
        /// controller type.
        /// </summary>
        protected virtual Type GetPopupType()
        {
            return null;
        }

        /// <summary>
        /// Polls once per frame until SceneLoader reports a controller of the popup type, with no
        /// timeout.
        /// </summary>
        protected IEnumerator WaitForPopupBeingLoaded()
        {
            while (SceneLoader.GetLoadedController(GetPopupType()) == null)
            {
                yield return null;
            }
        }

        protected bool IsOnTheIsland()
        {
            return SceneLoader.GetLoadedController(typeof(IslandController)) != null;
        }

        /// <summary>
        /// Event system and back button are always switched together.
        /// </summary>
        protected void SetInputActive(bool active)
        {
            if (active)
            {
                EventSystemService.EnableEventSystem();
                BackButtonService.Enable();
            }
            else
            {
                EventSystemService.DisableEventSystem();
                BackButtonService.Disable();
            }
        }
    }
}
