/*
 * Readies the island for the funnel. The HUD root is switched on at once. Then, in a chained
 * coroutine, a touch-blocking command runs, the spotlight and speech bubble scenes are loaded, and
 * finally the island UI is swapped.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial {

    /// Prepares the island for use in the funnel
    public class PrepareIslandForFunnelCommand : ICommandAsync {

        [Inject]
        public HudController HudController { private get; set; }

        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        public IEnumerator Execute() {
            // This happens synchronously before the coroutine is returned, reactivating the same
            // HUD root that the highscore customisation deactivates.
            this.HudController.SceneRoot.gameObject.SetActive(true);
            return Alsanor.Coroutines.Coroutines.ContinueWith(
                Alsanor.Coroutines.Coroutines.ContinueWith(
                    InjectionService.Inject(new BlockTouchCommand()).Execute(),
                    () => this.LoadFunnelDependencies()
                ),
                () => InjectionService.Inject(new SwapIslandUICommand()).Execute()
            );
        }

        /// <summary>
        /// The spotlight scene loads first and the speech bubble load is chained after it. Both use
        /// additive mode, so the scenes already open stay loaded.
        /// </summary>
        private IEnumerator LoadFunnelDependencies() {
            return Alsanor.Coroutines.Coroutines.ContinueWith<SpeechBubbleController>(
                SceneLoader.Load<SpotlightController>(typeof(SpotlightRoot), UnityEngine.SceneManagement.LoadSceneMode.Additive, true),
                () => SceneLoader.Load<SpeechBubbleController>(typeof(SpeechBubbleRoot), UnityEngine.SceneManagement.LoadSceneMode.Additive, false)
            );
        }
    }
}
