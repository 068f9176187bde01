/*
 * Builds a tutorial step as a chained coroutine. It first awaits the island context menu's
 * animation. An injected touch-await command then watches the placement view's confirm button.
 * After that, the PlaceChairs funnel step is tracked.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial {

    /// Waits for the placement confirmation button to be pressed
    public class AwaitGardenChairPlacementTouchCommand : ICommandAsync {

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public IslandContextMenuController IslandContextMenuController { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        public IEnumerator Execute() {
            // The nesting sets the order: the inner chain pairs the animation with the touch wait,
            // and the outer continuation appends the funnel tracking after both.
            return Alsanor.Coroutines.Coroutines.ContinueWith(
                Alsanor.Coroutines.Coroutines.ContinueWith(
                    IslandContextMenuController.AwaitAnimation(),
                    () => InjectionService.Inject(
                        new AwaitTouchCommand(IslandContextMenuController.SceneRoot.PlacementView.ConfirmButton)
                    ).Execute()
                ),
                () => TrackingService.TrackFunnel(FunnelTrackingStep.PlaceChairs)
            );
        }
    }
}
