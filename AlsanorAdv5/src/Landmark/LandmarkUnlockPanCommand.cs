/*
 * Shows a newly unlocked landmark on the island and then pans the camera to it. Both steps run as
 * separate injected commands, in that order, so the item is visible before the pan begins.
 */
using Features.Island.Commands;
using Alsanor.Adv5.Aviary;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Landmark {
    public class LandmarkUnlockPanCommand : ICommand {
        /// <summary>
        /// These three values are passed to the pan command as its zoom level, zoom speed and
        /// centring speed.
        /// </summary>
        const float ZoomNormalized = 0.3f;
        const float ZoomSpeed = 1f;
        const float CenterSpeed = 1.5f;
        readonly IsoItemState targetLandmark;

        public LandmarkUnlockPanCommand(IsoItemState target) {
            targetLandmark = target;
        }

        [Inject]
        public InjectionService InjectionService {
            private get; set;
        }

        public void Execute() {
            InjectionService.Inject(new ToggleIsoItemVisibilityCommand(targetLandmark, true)).Execute();
            InjectionService.Inject(new PanToIsoItemWhenIslandLoadedCommand(targetLandmark, ZoomNormalized, ZoomSpeed, CenterSpeed)).Execute();
        }
    }
}
