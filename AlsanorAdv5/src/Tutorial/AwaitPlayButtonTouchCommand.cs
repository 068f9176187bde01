/*
 * Tutorial step that waits for the funnel island's play button to be touched. It passes the button
 * and its animator to an injected touch-await command and returns that command's coroutine.
 */
using System.Collections;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial {

    public class AwaitPlayButtonTouchCommand : ICommandAsync {

        [Inject]
        public FunnelIslandUIController FunnelIslandUIController { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        public IEnumerator Execute() {
            return InjectionService.Inject(
                new AwaitTouchCommand(
                    FunnelIslandUIController.SceneRoot.PlayButton,
                    FunnelIslandUIController.SceneRoot.PlayButtonAnimator
                )
            ).Execute();
        }
    }
}
