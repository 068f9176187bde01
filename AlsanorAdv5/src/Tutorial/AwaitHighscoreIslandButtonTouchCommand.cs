/*
 * Tutorial step that waits for the island button on the highscore screen to be touched, using an
 * injected touch-await command, and then records the GoToIsland funnel step. That tracking is
 * conditional on the tutorial state service.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial {

    public class AwaitHighscoreIslandButtonTouchCommand : ICommandAsync {

        [Inject]
        public SceneHighscoreController SceneHighscoreController { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        [Inject]
        public TutorialStateService TutorialStateService { private get; set; }

        public IEnumerator Execute() {
            return Coroutines.Coroutines.ContinueWith(
                InjectionService.Inject(
                    new AwaitTouchCommand(SceneHighscoreController.SceneRoot.IslandButton)
                ).Execute(),
                () => TrackFunnel()
            );
        }

        /// <summary>
        /// Runs as the continuation after the touch wait. Outside the guided funnel the touch is
        /// still awaited, but no funnel event is sent.
        /// </summary>
        private void TrackFunnel() {
            if (TutorialStateService.IsInGuidedFunnel()) {
                TrackingService.TrackFunnel(FunnelTrackingStep.GoToIsland);
            }
        }
    }
}
