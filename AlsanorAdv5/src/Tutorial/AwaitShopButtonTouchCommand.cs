/*
 * Tutorial step that waits for a touch on the funnel island's shop button, passing the button and
 * its animator to an injected touch-await command. It then records the ShopOpened funnel step,
 * chained as a continuation so it follows the touch coroutine.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial {

    public class AwaitShopButtonTouchCommand : ICommandAsync {

        [Inject]
        public FunnelIslandUIController FunnelIslandUIController { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        public IEnumerator Execute() {
            return Coroutines.Coroutines.ContinueWith(
                InjectionService.Inject(
                    new AwaitTouchCommand(
                        FunnelIslandUIController.SceneRoot.ShopButton,
                        FunnelIslandUIController.SceneRoot.ShopButtonAnimator
                    )
                ).Execute(),
                () => TrackingService.TrackFunnel(FunnelTrackingStep.ShopOpened)
            );
        }
    }
}
